/*
 * Stand-in for the host program's add-in API (GARRETRA.Shared.AddIns). The host program is not on
 * these machines; these are the interfaces and enumerations that ITRM Gallery and its helper call,
 * with the members they use, so that the add-in can be loaded and run by the example host.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GARRETRA.Shared.AddIns
{
    /// <summary>Graph devices the host knows; the names are the ones the add-in stores.</summary>
    public enum GarretraGraphDevice
    {
        ActiveX,
        Gif,
        Java,
        Jpeg,
        GarretraActiveXImage,
        GarretraJavaImage,
        GarretraEmf,
        Png,
        activex,
        java,
        pngMagick
    }

    /// <summary>Kinds of data that flow into or out of a task.</summary>
    public enum InputResourceType
    {
        Data,
        List,
        InformationMap,
        File,
        Report
    }

    /// <summary>Kinds of task in a process flow; TaskType values are compared by their names.</summary>
    public enum TaskType
    {
        Custom,
        Code,
        Query,
        Graph,
        Report,
        Analysis,
        Data
    }

    /// <summary>Anything that sits in a process flow.</summary>
    public interface ISASProjectItem
    {
        /// <summary>The label shown in the flow.</summary>
        string Name { get; set; }
        Icon GetIcon(bool small);
    }

    /// <summary>One data resource read or written by a task.</summary>
    public interface ISASProjectData
    {
        InputResourceType InputType { get; }
        string Name { get; }
        /// <summary>Full path of the resource, such as /Shared Data/Maps/CPU Map.</summary>
        string FullPath { get; }
    }

    /// <summary>A task of a process flow. Its hash code is stable across runs of the host.</summary>
    public interface ISASProjectTask : ISASProjectItem
    {
        /// <summary>The name of a TaskType member.</summary>
        string TaskType { get; }
        string InternalState { get; set; }
        List<ISASProjectData> GetInputDataList();
        List<ISASProjectData> GetOutputDataList();
        /// <summary>The SAS code the host generates for the task.</summary>
        string GetSASCode();
        DateTime CreatedOn { get; }
        DateTime ModifiedOn { get; }
        string ModifiedBy { get; }
        TimeSpan ExecutionTime { get; set; }
    }

    public interface ISASProjectProcessFlow
    {
        string Name { get; }
        List<ISASProjectTask> GetTasks();
        bool CanLink(ISASProjectItem from, ISASProjectItem to);
        void AddLink(ISASProjectItem from, ISASProjectItem to);
        bool AreLinked(ISASProjectItem from, ISASProjectItem to);
        void RemoveLink(ISASProjectItem from, ISASProjectItem to);
    }

    public interface ISASProject
    {
        string Name { get; }
        string ModifiedByUserId { get; }
    }

    /// <summary>What the host hands to an add-in task: its project, flow and own task.</summary>
    public interface ISASTaskConsumer
    {
        ISASProject GetProject();
        ISASProjectProcessFlow GetThisProcessFlow();
        ISASProjectTask GetThisTask();
        /// <summary>The metadata server connection, a SASOMI.IOMI.</summary>
        object GetOMIConnection();
    }

    /// <summary>What the host calls on an add-in task.</summary>
    public interface ISASTaskAddIn
    {
        void Connect(ISASTaskConsumer consumer);
        /// <summary>The task's saved state, kept by the host as the task's InternalState.</summary>
        string XmlState { get; set; }
        DialogResult Show(IWin32Window owner);
        /// <summary>Runs the task without dialogs and returns its log text.</summary>
        string Run();
    }

    /// <summary>Chooses files for the host's file dialogs.</summary>
    public interface IFileChooser
    {
        DialogResult ChooseFileToOpen(string initialPath, out string path);
        DialogResult ChooseFileToSave(out string path);
    }

    /// <summary>
    /// Host-wide settings and services that outlive one add-in call: the options, the help settings
    /// and viewer, and the file dialogs.
    /// </summary>
    public static class SASHost
    {
        public static GarretraGraphDevice GraphDevice = GarretraGraphDevice.pngMagick;
        public static string HelpFilePath = "";
        public static string HelpFileName = "";
        public static IFileChooser FileChooser = new FileDialogChooser();

        /// <summary>The stand-in help viewer reports the file and topic it was asked for.</summary>
        public static void ShowHelp(IWin32Window owner, string topic)
        {
            Console.WriteLine("help: {0} {1} {2}", HelpFilePath, HelpFileName, topic);
        }
    }

    /// <summary>The host's file dialogs for XML files.</summary>
    public class FileDialogChooser : IFileChooser
    {
        public DialogResult ChooseFileToOpen(string initialPath, out string path)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
                dialog.FileName = initialPath ?? "";
                DialogResult result = dialog.ShowDialog();
                path = dialog.FileName;
                return result;
            }
        }

        public DialogResult ChooseFileToSave(out string path)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
                DialogResult result = dialog.ShowDialog();
                path = dialog.FileName;
                return result;
            }
        }
    }
}
