/*
 * The wizard as the example host opens it: opening, the two pages, help, save and finish.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using GARRETRA.Shared.AddIns;
using GARRETRA.Tasks.ItrmGallery;
using Xunit;

namespace ITRMGallery.Tests
{
    /// <summary>
    /// Each test builds its own TestHost, so it works on a fresh copy of the sample project. Form
    /// code runs through host.Ui, on the one STA thread that TestHost keeps for every form.
    /// </summary>
    public class WizardTests
    {
        /// <summary>
        /// Controls.Find with true searches every nested control. Single throws when no control or
        /// more than one control has the name, and the cast throws when the control is of another
        /// type. Either way the test fails at this point.
        /// </summary>
        internal static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        /// <summary>Shows the wizard without a modal loop, fills the first page and moves to the
        /// tasks page, where the first listed task is checked.</summary>
        internal static GalleryWizard OpenOnTasksPage(TestHost host, string name = "CPU Daily")
        {
            // The wizard is shown without its modal loop, so the test can go on driving it from
            // the same UI thread. DoEvents lets the messages that Show queued run before any field
            // is set.
            GalleryWizard wizard = new GalleryWizard(host.Model);
            wizard.Show();
            Application.DoEvents();
            Find<TextBox>(wizard, "uiNameText").Text = name;
            Find<TextBox>(wizard, "uiDescriptionText").Text = "Busy 'CPU' & disk";
            Find<TextBox>(wizard, "uiMetadataPathText").Text = "/Shared Data/Reports/ITRM";
            // NextNeedsANameAndAFolderTheServerResolves shows that this name and path leave Next
            // enabled, so the click reaches the tasks page.
            wizard.ButtonNext.PerformClick();
            // CheckingATaskLinksItAndEnablesFinish shows that this check links the first flow task
            // to the gallery task and enables Finish.
            Find<ListView>(wizard, "uiTaskListView").Items[0].Checked = true;
            return wizard;
        }

        [Fact]
        public void OpenShowsBothPagesAndEndsWithCancel()
        {
            TestHost host = new TestHost();
            string[] pages = null;
            DialogResult result = DialogResult.None;
            host.Ui(() =>
            {
                // AddIn.Show blocks in a modal loop. A UI-thread timer is how the test reaches the
                // open wizard from inside that loop. The timer is stopped first so a later tick
                // cannot look up or close the wizard a second time.
                Timer close = new Timer { Interval = 300 };
                close.Tick += delegate
                {
                    close.Stop();
                    Form wizard = Application.OpenForms.Cast<Form>().Single(f => f is GalleryWizard);
                    // The parent of the name box stands for the first page, and the list view
                    // stands for the tasks page. Both are found in the same open wizard.
                    pages = new[] { Find<TextBox>(wizard, "uiNameText").Parent.Name, Find<ListView>(wizard, "uiTaskListView").Name };
                    // The wizard is closed without Save or Finish, so Show returns Cancel, as the
                    // first assertion checks.
                    wizard.Close();
                };
                close.Start();
                result = host.AddIn.Show(null);
            });
            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal(new[] { "GalleryReportDefinitionPage", "uiTaskListView" }, pages);
            Assert.Empty(host.Messages);
        }

        [Fact]
        public void FlowWithoutUsableTaskShowsMessageAndCancels()
        {
            // The project XML is edited before the host loads it. Tasks 101 and 102 are removed,
            // so the flow has no usable task for the wizard.
            TestHost host = new TestHost(doc =>
            {
                foreach (XmlElement task in doc.SelectNodes("//Task[@Id='101' or @Id='102']"))
                {
                    task.ParentNode.RemoveChild(task);
                }
            });
            DialogResult result = DialogResult.None;
            host.Ui(() => result = host.AddIn.Show(null));
            Assert.Equal(DialogResult.Cancel, result);
            // The test host answers each message box and records its text. Exactly one box, the
            // need-a-valid-task message, must have been shown.
            Assert.Equal(new[] { Strings.GalleryWizard_NeedValidTaskMessage }, host.Messages);
        }

        [Fact]
        public void NextNeedsANameAndAFolderTheServerResolves()
        {
            TestHost host = new TestHost();
            // The state is fetched once, before any text changes. The assertions below then read
            // it after each edit, so the wizard must write each change into this same object.
            GalleryState state = host.Model.GalleryTaskState;
            host.Ui(() =>
            {
                GalleryWizard wizard = new GalleryWizard(host.Model);
                wizard.Show();
                Application.DoEvents();
                TextBox name = Find<TextBox>(wizard, "uiNameText");
                TextBox path = Find<TextBox>(wizard, "uiMetadataPathText");
                // For each folder, a name together with the folder enables Next and sets a folder
                // ID. Clearing the name disables Next but keeps the recorded path, so the two
                // inputs are checked independently.
                foreach (string folder in new[] { "/Shared Data", "/Shared Data/Reports", "/Shared Data/Reports/ITRM" })
                {
                    name.Text = "CPU Daily";
                    path.Text = folder;
                    Assert.True(wizard.ButtonNext.Enabled, folder);
                    Assert.False(string.IsNullOrEmpty(state.GalleryTaskReportFolderID));
                    name.Text = "";
                    Assert.False(wizard.ButtonNext.Enabled);
                    Assert.Equal(folder, state.GalleryReportMetadataPath);
                }
                name.Text = "CPU Daily";
                path.Text = "/Shared Data/Nowhere";
                // A folder that does not resolve disables Next and sets the recorded path to null.
                Assert.False(wizard.ButtonNext.Enabled);
                Assert.Null(state.GalleryReportMetadataPath);
                path.Text = "/Reports";
                Assert.False(wizard.ButtonNext.Enabled);
                wizard.Close();
            });
        }

        [Fact]
        public void CheckingATaskLinksItAndEnablesFinish()
        {
            TestHost host = new TestHost();
            host.Ui(() =>
            {
                GalleryWizard wizard = OpenOnTasksPage(host);
                ListView rows = Find<ListView>(wizard, "uiTaskListView");
                Assert.Equal(new[] { "CPU Busy Graph", "Disk Rates" }, rows.Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.True(wizard.ButtonFinish.Enabled);
                // Tasks[0] is the first flow task, here "CPU Busy Graph". Unchecking its row must
                // remove the link again and disable Finish.
                Assert.True(host.Project.Flow.AreLinked(host.Project.Flow.Tasks[0], host.Task));
                rows.Items[0].Checked = false;
                Assert.False(wizard.ButtonFinish.Enabled);
                Assert.False(host.Project.Flow.AreLinked(host.Project.Flow.Tasks[0], host.Task));
                wizard.Close();
            });
        }

        [Fact]
        public void ACheckedTaskGoneFromTheFlowDoesNotEnableFinish()
        {
            TestHost host = new TestHost();
            host.Ui(() =>
            {
                GalleryWizard wizard = OpenOnTasksPage(host);
                // Saving with task 101 checked stores that check in the state. host.Save then
                // writes the state into the project file.
                wizard.ButtonSave.PerformClick();
                wizard.Close();
            });
            host.Save();
            XmlDocument project = new XmlDocument();
            project.Load(host.ProjectFile);
            // The XPath union selects task 101 together with every link from or to it. Removing
            // them before Reopen gives a project whose saved state still names a task that is no
            // longer in the flow.
            foreach (XmlNode node in project.SelectNodes("//Task[@Id='101'] | //Link[@From='101' or @To='101']"))
            {
                node.ParentNode.RemoveChild(node);
            }
            project.Save(host.ProjectFile);
            host.Reopen();
            host.Ui(() =>
            {
                GalleryWizard wizard = new GalleryWizard(host.Model);
                wizard.Show();
                Application.DoEvents();
                wizard.ButtonNext.PerformClick();
                // No row is checked after reopening, so the saved check for the removed task is
                // not restored, and Finish stays disabled.
                Assert.Empty(Find<ListView>(wizard, "uiTaskListView").CheckedItems);
                Assert.False(wizard.ButtonFinish.Enabled);
                wizard.Close();
            });
        }

        [Fact]
        public void HelpAsksForThePageTopicAndRestoresTheHelpFile()
        {
            TestHost host = new TestHost();
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            // The requested help topics show up on the console, so output is captured here. It is
            // restored in finally, so a failure rethrown by Ui leaves later tests with the real
            // console.
            Console.SetOut(output);
            try
            {
                host.Ui(() =>
                {
                    GalleryWizard wizard = OpenOnTasksPage(host);
                    // OnHelp is not public, so it is invoked through reflection for the tasks
                    // page.
                    typeof(GalleryWizard).GetMethod("OnHelp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wizard, null);
                    wizard.Close();
                    ManageUserDefinedValuesForm dialog = new ManageUserDefinedValuesForm();
                    dialog.Show();
                    Find<Button>(dialog, "uiHelpButton").PerformClick();
                    dialog.Close();
                });
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("custom itrm_gallerytask.chm itrm_gallerytask.chm::/taskhelp/ITRM_GalleryTask_Options.html", output.ToString());
            Assert.Contains("custom itrm_gallerytask.chm itrm_gallerytask.chm::/taskhelp/ITRM_GalleryTask_UDValues.html", output.ToString());
            // After both help requests, the help path and file name must hold these values again.
            Assert.Equal("/opt/host/help", SASHost.HelpFilePath);
            Assert.Equal("host.chm", SASHost.HelpFileName);
        }

        [Fact]
        public void SaveMarksTheTaskSavedAndRenamesItsLabel()
        {
            TestHost host = new TestHost();
            DialogResult result = DialogResult.None;
            host.Ui(() =>
            {
                GalleryWizard wizard = OpenOnTasksPage(host);
                wizard.ButtonSave.PerformClick();
                // DialogResult is read before Close, and Save must have set it to OK.
                result = wizard.DialogResult;
                wizard.Close();
            });
            host.Save();
            Assert.Equal(DialogResult.OK, result);
            // Reopening loads the file again with a new add-in, so the checks below see only what
            // was saved. The task label takes the wizard name, the saved flag is set, and the
            // checked report task is kept.
            host.Reopen();
            Assert.Equal("CPU Daily", host.Task.Name);
            Assert.True(host.Model.GalleryTaskState.GalleryTaskSaved);
            Assert.Equal("True", host.Model.GalleryTaskState.GalleryReportTaskList.Single(t => t.ReportTaskName == "CPU Busy Graph").ReportTaskChecked.ToString());
        }
    }
}
