/*
 * The rules of ITRMHelper that the jobs rest on, called as the pages and the wizard call them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GARRETRA.EG.ProjectElements;
using GARRETRA.Host;
using GARRETRA.Shared.AddIns;
using GARRETRA.Tasks.ItrmGallery;
using Xunit;

namespace ITRMGallery.Tests
{
    /// <summary>
    /// These tests call ITRMHelper directly, building it the ways the pages and the wizard do.
    /// </summary>
    public class HelperTests
    {
        [Fact]
        public void CodeOfInformationMapAndGbarlineTasksIsSplitForTheMacroProgram()
        {
            TestHost host = new TestHost();
            // Here the helper is built over the host's project and task; the second test uses the
            // parameterless constructor.
            ITRMHelper helper = new ITRMHelper(new HostConsumer(host.Project, host.Task));
            List<ISASProjectTask> tasks = host.Project.Flow.GetTasks().Take(2).ToList();
            string gbarlineCode = "";
            string code = "";
            List<string> dataSources = null;
            List<string> dataPaths = null;
            int numberOfTasks = 0;
            // Paths and sources come back one per task, in task order; the second task has no map,
            // so its path is empty. The GBARLINE data step with its datalines moves into
            // gbarlineCode, while code keeps the PROC GBARLINE step, refers to the path as
            // DataPath_1 and loses metacredentials.
            helper.GenerateITRMSASCode(tasks, true, ref gbarlineCode, ref code, ref dataSources, ref dataPaths, ref numberOfTasks);

            Assert.Equal(2, numberOfTasks);
            Assert.Equal(new[] { "/Shared Data/Maps", "" }, dataPaths);
            Assert.Equal(new[] { "CPU Map", "DISKRATE" }, dataSources);
            Assert.Contains("mappath=\"&DataPath_1\"\r\naggregate=yes\r\n", code);
            Assert.DoesNotContain("metacredentials", code);
            Assert.Contains("%goto RptDefErr;", code);
            Assert.StartsWith("data work.rates;", gbarlineCode);
            Assert.Contains("Mar 90 12\r\n;", gbarlineCode);
            Assert.DoesNotContain("datalines", code);
            Assert.Contains("PROC GBARLINE data=work.rates;", code);
        }

        [Fact]
        public void CodeWithoutGbarlineKeepsItsDataSteps()
        {
            TestHost host = new TestHost(doc =>
            {
                System.Xml.XmlNode code = doc.SelectSingleNode("//Task[@Id='102']/Code");
                // Renaming the procedure leaves no GBARLINE step, so gbarlineCode stays empty and
                // the task's code comes back unchanged.
                code.InnerText = code.InnerText.Replace("PROC GBARLINE", "proc gchart");
            });
            string gbarlineCode = "";
            string code = "";
            List<string> dataSources = null;
            List<string> dataPaths = null;
            int numberOfTasks = 0;
            new ITRMHelper().GenerateITRMSASCode(new List<ISASProjectTask> { host.Project.Flow.Tasks[1] }, false, ref gbarlineCode, ref code, ref dataSources, ref dataPaths, ref numberOfTasks);
            Assert.Equal("", gbarlineCode);
            Assert.Equal(host.Project.Flow.Tasks[1].GetSASCode(), code);
        }

        [Fact]
        public void FileDescriptorSurvivesTheUserSettingsFile()
        {
            // The file name holds an ampersand, apostrophes and angle brackets, all of which need
            // escaping in XML.
            string path = Path.Combine(Path.GetTempPath(), "a&b 'x' <y>.xml");
            ITRMHelper helper = new ITRMHelper();
            string selected = "";
            try
            {
                SASHost.FileChooser = new ChosenFile(path);
                helper.ShowFileOpenDialog(null, ref selected);
            }
            finally
            {
                // Restored in finally so later tests get the dialog-backed chooser even if the
                // call throws.
                SASHost.FileChooser = new FileDialogChooser();
            }
            GalleryUserSettings settings = new GalleryUserSettings();
            settings.LastImportedSettingsFile = selected;
            GalleryUserSettings restored = new GalleryUserSettings();
            restored.RestoreSettingsFromXml(settings.GetXmlSettings());
            // The descriptor ShowFileOpenDialog produced survives the settings XML round trip and
            // still resolves to the original path.
            Assert.Equal(path, helper.GetExternalFileLocalFilePath(restored.LastImportedSettingsFile));
        }
    }
}
