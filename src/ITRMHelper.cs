/*
 * The add-in's own wrapper around the host. Pages and dialogs create a new ITRMHelper for each use,
 * with the task consumer when they need the project, the flow or this task, and without it for the
 * host-wide services. Everything that must outlive one helper (help settings, graph device, file
 * dialogs) is read from and written to SASHost, so the helper itself keeps only the consumer. It
 * answers which flow tasks the gallery may list, reads and updates task properties, shows help,
 * chooses and writes settings files, and gathers the SAS code of the checked tasks for the wizard.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using GARRETRA.Shared.AddIns;
using GARRETRA.Tasks.ItrmGallery;

namespace GARRETRA.EG.ProjectElements
{
    /// <summary>
    /// Members that need the flow or this task use the consumer given to the constructor; the
    /// parameterless constructor is only for the host-wide members.
    /// </summary>
    public class ITRMHelper
    {
        #region Declarations

        /// <summary>Null when the helper was created without a consumer.</summary>
        private ISASTaskConsumer _consumer;

        /// <summary>A line that starts a DATA step: data followed by a blank, in any case.</summary>
        private static readonly Regex _dataStepStart = new Regex(@"^\s*data\s", RegexOptions.IgnoreCase);

        /// <summary>A DATALINES or CARDS statement (also the 4 forms) anywhere in a line.</summary>
        private static readonly Regex _datalinesStatement = new Regex(@"(^|;)\s*(datalines|cards)4?\s*;", RegexOptions.IgnoreCase);

        /// <summary>A RUN statement anywhere in a line.</summary>
        private static readonly Regex _runStatement = new Regex(@"(^|;)\s*run\s*;", RegexOptions.IgnoreCase);

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a helper for the host-wide members only.
        /// </summary>
        public ITRMHelper()
        {
        }

        /// <summary>
        /// Creates a helper that reaches the project, the flow and this task through consumer.
        /// </summary>
        public ITRMHelper(ISASTaskConsumer consumer)
        {
            _consumer = consumer;
        }

        #endregion

        #region Process flow and tasks

        /// <summary>
        /// True when the current flow holds at least one task that the gallery tasks page would
        /// list: it makes graphs or lists or holds custom code, its first input is not a list, its
        /// internal state does not name one of names as its /Gallery TaskAssembly, and it is not
        /// this task.
        /// </summary>
        public bool ProcessFlowHasValidTaskForITRMGallery(List<string> names)
        {
            int thisTaskHash = _consumer.GetThisTask().GetHashCode();
            foreach (ISASProjectTask task in _consumer.GetThisProcessFlow().GetTasks())
            {
                bool isCustomTask = task.TaskType == TaskType.Custom.ToString();
                bool hasCustomCode = false;
                bool hasListResource = false;
                IsCustomTaskOrGeneratesListOutput(task, ref hasCustomCode, ref hasListResource);
                if (!isCustomTask && !hasCustomCode && !hasListResource)
                {
                    continue;
                }

                List<ISASProjectData> inputs = task.GetInputDataList();
                if (inputs.Count > 0 && inputs[0].InputType == InputResourceType.List)
                {
                    continue;
                }

                if (IsGalleryTask(task, names) || task.GetHashCode() == thisTaskHash)
                {
                    continue;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets hasCustomCode for a task of user-written code and hasListResource when one of the
        /// task's outputs is a list; a flag that does not apply keeps the value passed in.
        /// </summary>
        public void IsCustomTaskOrGeneratesListOutput(ISASProjectTask task, ref bool hasCustomCode, ref bool hasListResource)
        {
            if (task.TaskType == TaskType.Code.ToString())
            {
                hasCustomCode = true;
            }
            foreach (ISASProjectData output in task.GetOutputDataList())
            {
                if (output.InputType == InputResourceType.List)
                {
                    hasListResource = true;
                }
            }
        }

        /// <summary>
        /// Reads the task's creation time, last modification time and last modifying user.
        /// </summary>
        public void EGTaskProperties(ISASProjectTask task, ref DateTime created, ref DateTime modified, ref string modifiedBy)
        {
            created = task.CreatedOn;
            modified = task.ModifiedOn;
            modifiedBy = task.ModifiedBy;
        }

        /// <summary>
        /// Gives this task the report definition name as its label when the name is not empty and
        /// differs from the current label.
        /// </summary>
        public void CheckForTaskLabelChange(string reportDefinitionName)
        {
            ISASProjectTask thisTask = _consumer.GetThisTask();
            if (!string.IsNullOrEmpty(reportDefinitionName) && thisTask.Name != reportDefinitionName)
            {
                thisTask.Name = reportDefinitionName;
            }
        }

        /// <summary>
        /// Records span as this task's execution time.
        /// </summary>
        public void SetExecutionTimeSpan(TimeSpan span)
        {
            _consumer.GetThisTask().ExecutionTime = span;
        }

        /// <summary>
        /// The metadata server connection from the host, a SASOMI.IOMI.
        /// </summary>
        public object GetOMIConnection()
        {
            return _consumer.GetOMIConnection();
        }

        /// <summary>
        /// True when the task's internal state is XML with a /Gallery root whose TaskAssembly
        /// attribute contains one of names.
        /// </summary>
        private static bool IsGalleryTask(ISASProjectTask task, List<string> names)
        {
            if (string.IsNullOrEmpty(task.InternalState))
            {
                return false;
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(task.InternalState);
            XmlNode node = doc.SelectSingleNode("/Gallery[@TaskAssembly]");
            if (node != null)
            {
                string assemblyName = node.Attributes["TaskAssembly"].InnerText;
                foreach (string name in names)
                {
                    if (assemblyName.Contains(name))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region Help

        /// <summary>The folder of the host's current help file.</summary>
        public string GetHelpFilePath()
        {
            return SASHost.HelpFilePath;
        }

        /// <summary>The name of the host's current help file.</summary>
        public string GetHelpFileName()
        {
            return SASHost.HelpFileName;
        }

        /// <summary>Sets the folder of the host's help file.</summary>
        public void SetHelpFilePath(string path)
        {
            SASHost.HelpFilePath = path;
        }

        /// <summary>Sets the name of the host's help file.</summary>
        public void SetHelpFileName(string name)
        {
            SASHost.HelpFileName = name;
        }

        /// <summary>
        /// Opens the host's help viewer on topic, or on the help file alone when showTopic is
        /// false.
        /// </summary>
        public void ShowHelpTopic(IWin32Window owner, string topic, bool showTopic)
        {
            SASHost.ShowHelp(owner, showTopic ? topic : "");
        }

        #endregion

        #region Options and resources

        /// <summary>
        /// The per-user folder of ITRMGallery.Config.xml, created when missing.
        /// </summary>
        public string ApplicationDataFolder()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ITRMGallery");
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>The graph device chosen in the host's options.</summary>
        public GarretraGraphDevice GetEGOptionsGarretraGraphDevice()
        {
            return SASHost.GraphDevice;
        }

        /// <summary>A 16x16 arrow pointing right, for the add button.</summary>
        public Image GetArrowRightAdd()
        {
            return DrawArrow(true);
        }

        /// <summary>A 16x16 arrow pointing left, for the remove button.</summary>
        public Image GetArrowLeftRemove()
        {
            return DrawArrow(false);
        }

        /// <summary>
        /// Draws a filled black triangle on a transparent 16x16 bitmap.
        /// </summary>
        private static Image DrawArrow(bool pointRight)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                Point[] points = pointRight
                    ? new Point[] { new Point(5, 3), new Point(11, 8), new Point(5, 13) }
                    : new Point[] { new Point(10, 3), new Point(4, 8), new Point(10, 13) };
                g.FillPolygon(Brushes.Black, points);
            }
            return bitmap;
        }

        #endregion

        #region Settings files

        /// <summary>
        /// Lets the user choose a settings file to read, starting at the file described by last
        /// (may be null). On OK, selected receives the descriptor of the chosen file.
        /// </summary>
        public DialogResult ShowFileOpenDialog(string last, ref string selected)
        {
            string path;
            DialogResult result = SASHost.FileChooser.ChooseFileToOpen(DescriptorToPath(last), out path);
            if (result == DialogResult.OK)
            {
                selected = PathToDescriptor(path);
            }
            return result;
        }

        /// <summary>
        /// Lets the user choose a settings file to write. On OK, selected receives the descriptor
        /// of the chosen file.
        /// </summary>
        public DialogResult ShowFileSaveDialog(ref string selected)
        {
            string path;
            DialogResult result = SASHost.FileChooser.ChooseFileToSave(out path);
            if (result == DialogResult.OK)
            {
                selected = PathToDescriptor(path);
            }
            return result;
        }

        /// <summary>
        /// The local path of the file described by selected.
        /// </summary>
        public string GetExternalFileLocalFilePath(string selected)
        {
            return DescriptorToPath(selected);
        }

        /// <summary>
        /// Writes the settings XML to the file described by selected.
        /// </summary>
        public void SaveSettingsFile(string selected, string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            doc.Save(DescriptorToPath(selected));
        }

        /// <summary>
        /// A file descriptor is the XML-escaped path, so that it can be stored as XML content.
        /// </summary>
        private static string PathToDescriptor(string path)
        {
            return System.Security.SecurityElement.Escape(path);
        }

        /// <summary>
        /// Turns a descriptor back into its path; null or empty gives an empty path.
        /// </summary>
        private static string DescriptorToPath(string descriptor)
        {
            if (string.IsNullOrEmpty(descriptor))
            {
                return "";
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml("<f>" + descriptor + "</f>");
            return doc.DocumentElement.InnerText;
        }

        #endregion

        #region SAS code

        /// <summary>
        /// Gathers the SAS code of tasks in order into code, with one data source and one data path
        /// per task. A task read from an information map gets the map's folder and name, and its
        /// libname statement is rewritten to use &amp;DataPath_N (N counted from 1); other tasks
        /// get an empty path and their first input's name. From tasks that run PROC GBARLINE, the
        /// DATA steps with DATALINES or CARDS move to gbarlineCode, since they cannot sit inside
        /// the execution macros.
        /// </summary>
        public void GenerateITRMSASCode(List<ISASProjectTask> tasks, bool useAggregatedDataItems, ref string gbarlineCode, ref string code, ref List<string> dataSources, ref List<string> dataPaths, ref int numberOfTasks)
        {
            StringBuilder allCode = new StringBuilder();
            StringBuilder movedCode = new StringBuilder();
            dataSources = new List<string>();
            dataPaths = new List<string>();

            for (int i = 0; i < tasks.Count; i++)
            {
                string taskCode = tasks[i].GetSASCode() ?? "";
                List<ISASProjectData> inputs = tasks[i].GetInputDataList();
                ISASProjectData input = inputs.Count > 0 ? inputs[0] : null;

                if (input != null && input.InputType == InputResourceType.InformationMap
                    && input.FullPath != null && input.FullPath.Contains("/"))
                {
                    dataPaths.Add(GalleryWizard.RemoveMapName(input.FullPath));
                    dataSources.Add(GalleryWizard.RemoveMapPath(input.FullPath));
                    taskCode = GalleryWizard.ReformatInfoMapDataStep(taskCode, i + 1, useAggregatedDataItems);
                }
                else
                {
                    dataPaths.Add("");
                    dataSources.Add(input != null ? input.Name : "");
                }

                if (taskCode.Contains("PROC GBARLINE"))
                {
                    taskCode = MoveDatalinesSteps(taskCode, movedCode);
                }
                allCode.Append(taskCode);
            }

            gbarlineCode = movedCode.ToString();
            code = allCode.ToString();
            numberOfTasks = tasks.Count;
        }

        /// <summary>
        /// Returns taskCode without its DATA steps that hold a DATALINES or CARDS statement and
        /// appends those steps to moved. A step runs from its data line through the RUN statement
        /// that ends it or, after DATALINES or CARDS, through the line holding only semicolons
        /// that ends the data lines; a new data line also ends a step.
        /// </summary>
        private static string MoveDatalinesSteps(string taskCode, StringBuilder moved)
        {
            string[] lines = taskCode.Replace("\r\n", "\n").Split('\n');
            List<string> kept = new List<string>();
            int i = 0;
            while (i < lines.Length)
            {
                if (!_dataStepStart.IsMatch(lines[i]))
                {
                    kept.Add(lines[i]);
                    i++;
                    continue;
                }

                List<string> step = new List<string>();
                bool hasDatalines = false;
                bool inDataLines = false;
                while (i < lines.Length)
                {
                    string line = lines[i];
                    string trimmed = line.Trim();
                    if (inDataLines)
                    {
                        step.Add(line);
                        i++;
                        if (trimmed.Length > 0 && trimmed.Trim(';').Length == 0)
                        {
                            break;
                        }
                        continue;
                    }
                    if (step.Count > 0 && _dataStepStart.IsMatch(line))
                    {
                        break;
                    }
                    step.Add(line);
                    i++;
                    if (_datalinesStatement.IsMatch(line))
                    {
                        hasDatalines = true;
                        inDataLines = true;
                    }
                    else if (_runStatement.IsMatch(line))
                    {
                        break;
                    }
                }

                if (hasDatalines)
                {
                    moved.Append(string.Join("\r\n", step.ToArray()));
                    moved.Append("\r\n");
                }
                else
                {
                    kept.AddRange(step);
                }
            }
            return string.Join("\r\n", kept.ToArray());
        }

        #endregion
    }
}
