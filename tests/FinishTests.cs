/*
 * Writing the report definition to the metadata server: Finish for a new and an existing name, the
 * batch run from the example host, and the task's state kept by the host.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using GARRETRA.Tasks.ItrmGallery;
using Xunit;

namespace ITRMGallery.Tests
{
    /// <summary>
    /// Each test builds its own TestHost, drives the wizard through its buttons and then reads the
    /// repository and host.Messages; the Messages arrays are compared in order, so each test pins
    /// both which messages appear and their sequence.
    /// </summary>
    public class FinishTests
    {
        /// <summary>
        /// Looks the definition up by Name among the Members of the Tree named ITRM; the name goes
        /// between apostrophes in the XPath, and the names these tests pass hold none.
        /// </summary>
        static XmlElement Document(TestHost host, string name)
        {
            return (XmlElement)host.Repository().SelectSingleNode(string.Format("//Tree[@Name='ITRM']/Members/Document[@Name='{0}']", name));
        }

        /// <summary>
        /// The lookup is cast and used directly, so a missing Extension ends in a
        /// NullReferenceException rather than a failed assertion.
        /// </summary>
        static string Extension(XmlElement document, string name)
        {
            return ((XmlElement)document.SelectSingleNode(string.Format("Extensions/Extension[@Name='{0}']", name))).GetAttribute("Value");
        }

        /// <summary>
        /// The optional callback runs on the tasks page before Finish is clicked, so whatever it
        /// changes there reaches the written definition.
        /// </summary>
        static void Finish(TestHost host, Action<GalleryWizard> onTasksPage = null)
        {
            host.Ui(() =>
            {
                GalleryWizard wizard = WizardTests.OpenOnTasksPage(host);
                if (onTasksPage != null) onTasksPage(wizard);
                wizard.ButtonFinish.PerformClick();
                wizard.Close();
            });
        }

        [Fact]
        public void FinishAddsADocumentWithTheProgramOfTheCheckedTasks()
        {
            TestHost host = new TestHost();
            Finish(host);
            Assert.Equal(new[] { Strings.GalleryWizard_ConfirmAddFinish, Strings.GalleryWizard_FinishedAddMessage }, host.Messages);
            XmlElement document = Document(host, "CPU Daily");
            // The description keeps its apostrophes and ampersand as typed, while the program
            // below gets it wrapped in %nrstr with a percent sign before each apostrophe.
            Assert.Equal("Busy 'CPU' & disk", document.GetAttribute("Desc"));
            string program = ((XmlElement)document.SelectSingleNode("Notes/TextStore")).GetAttribute("StoredText");
            Assert.Contains("%let GalleryTask=%str(CPU_Daily);", program);
            Assert.Contains("%let Description=%nrstr(Busy %'CPU%' & disk);", program);
            // The map location is referred to only through the DataPath_1 macro variable, so the
            // literal map folder and name must not show up anywhere in the stored program.
            Assert.Contains("mappath=\"&DataPath_1\"", program);
            Assert.DoesNotContain("/Shared Data/Maps/CPU Map", program);
            Assert.Contains("%RMPkgEnd(&LargeDev, &Project, &ProcessFlow, &GalleryTask);", program);
            Assert.DoesNotContain("/*", program);
            // The count of 11 pins the whole set of extensions, so adding or dropping one breaks
            // this line even when DataSource and Project still match.
            Assert.Equal(11, document.SelectNodes("Extensions/Extension").Count);
            Assert.Equal("CPU Map", Extension(document, "DataSource"));
            Assert.Equal("Capacity_Reports", Extension(document, "Project"));
            Assert.True(host.Task.ExecutionTime > TimeSpan.Zero);
            // The Id of the newly written document is kept in the task's state.
            Assert.Equal(document.GetAttribute("Id"), host.Model.GalleryTaskState.GalleryTaskReportMetadataID);
        }

        [Fact]
        public void FinishCapturesAOneLineOdsHtmlStatementAndEscapesTheCategory()
        {
            // Task 101's ODS HTML statement is joined onto one line and followed by a WEBLINK_LIST
            // line, which the header checks below expect to be dropped.
            TestHost host = new TestHost(doc =>
            {
                XmlNode code = doc.SelectSingleNode("//Task[@Id='101']/Code");
                code.InnerText = code.InnerText.Replace("ODS HTML FILE=\"cpubusy.html\"\n    STYLE=Statistical;",
                                                        "ODS HTML FILE=\"cpubusy.html\" STYLE=Statistical;\n%let WEBLINK_LIST=cpubusy.html;");
            });
            // The category has to be in the settings list before the wizard opens; its unbalanced
            // parenthesis shows the escaping: inside %nrstr the parenthesis gains a percent sign,
            // the ampersand does not.
            host.WriteSettings(settings => settings.DomainCategoryList.Add("R&D (EU"));
            Finish(host, wizard =>
            {
                WizardTests.Find<ComboBox>(wizard, "uiDomainCategoryCombo").Text = "R&D (EU";
                OptionsTests.Leave(wizard);
            });
            Assert.Equal(new[] { Strings.GalleryWizard_ConfirmAddFinish, Strings.GalleryWizard_FinishedAddMessage }, host.Messages);
            XmlElement document = Document(host, "CPU Daily");
            Assert.Equal("R&D (EU", Extension(document, "DomainCategory"));
            string program = ((XmlElement)document.SelectSingleNode("Notes/TextStore")).GetAttribute("StoredText");
            Assert.Contains("%let DomainCategory=%nrstr(R&D %(EU);", program);
            // The header is everything before %RMPkgIni; the expected text has CRLF endings
            // although the task's code was edited with LF.
            string header = program.Substring(0, program.IndexOf("%RMPkgIni"));
            Assert.Contains("ODS HTML FILE=\"cpubusy.html\" STYLE=Statistical;\r\nODS HTML CLOSE;\r\n", header);
            Assert.DoesNotContain("WEBLINK_LIST", header);
        }

        [Fact]
        public void FinishWithAnExistingNameRewritesThatDocument()
        {
            // Task 102 gets a second ODS HTML block with PARAMETERS, which the program later
            // exposes as GTILEPARAMETERS.
            TestHost host = new TestHost(doc => doc.SelectSingleNode("//Task[@Id='102']/Code").InnerText +=
                "ODS HTML FILE=\"tile.html\" PARAMETERS=(\"drill\"=\"no\");\nproc gtile data=work.rates; tile reads tileby=(month); run;\nODS HTML CLOSE;\n");
            host.WriteSettings(settings => settings.JobScheduleList.Add("Mon & Thu"));
            Finish(host);
            // The first Finish adds the document; clearing the messages leaves only the second
            // Finish's messages to check.
            host.Messages.Clear();
            Finish(host, wizard =>
            {
                // Checking the second task as well brings the GBARLINE and gplot code and the
                // DISKRATE data source into the rewritten definition.
                WizardTests.Find<ListView>(wizard, "uiTaskListView").Items[1].Checked = true;
                WizardTests.Find<ComboBox>(wizard, "uiJobScheduleCombo").Text = "Mon & Thu";
                OptionsTests.Leave(wizard);
            });
            // For an existing name the confirmation is two strings joined by a line feed, the
            // first filled with the name and the metadata path.
            string confirm = string.Format("{0}\n{1}", string.Format(Strings.GalleryWizard_ConfirmUpdateFinish1, "CPU Daily", "/Shared Data/Reports/ITRM"), Strings.GalleryWizard_ConfirmUpdateFinish2);
            Assert.Equal(new[] { confirm, Strings.GalleryWizard_FinishedUpdateMessage }, host.Messages);
            // Exactly one Document afterwards shows the second Finish rewrote the first one rather
            // than adding another.
            Assert.Single(host.Repository().SelectNodes("//Document"));
            XmlElement document = Document(host, "CPU Daily");
            string program = ((XmlElement)document.SelectSingleNode("Notes/TextStore")).GetAttribute("StoredText");
            Assert.Contains("%let GBARLINE=TRUE;", program);
            Assert.Contains("proc gplot data=work.cpu;", program);
            Assert.Contains("%let GTILEPARAMETERS=(\"drill\"=\"no\");", program);
            Assert.Contains("DISKRATE", Extension(document, "DataSource"));
            Assert.Equal("Mon & Thu", Extension(document, "ScheduleFrequency"));
        }

        [Fact]
        public void CancellingTheConfirmationWritesNothing()
        {
            TestHost host = new TestHost();
            host.Ui(() =>
            {
                GalleryWizard wizard = WizardTests.OpenOnTasksPage(host);
                wizard.ButtonFinish.PerformClick();
                // DialogResult still None shows that Finish stopped at the confirmation without
                // closing the wizard.
                Assert.Equal(DialogResult.None, wizard.DialogResult);
                wizard.Close();
            }, DialogResult.Cancel);
            Assert.Equal(new[] { Strings.GalleryWizard_ConfirmAddFinish }, host.Messages);
            Assert.Null(host.Repository().SelectSingleNode("//Document"));
        }

        /// <summary>Saves a report definition in the task's state, as the wizard's Save does.</summary>
        static void SaveDefinition(TestHost host)
        {
            host.Ui(() =>
            {
                GalleryWizard wizard = WizardTests.OpenOnTasksPage(host);
                wizard.ButtonSave.PerformClick();
                wizard.Close();
            });
            // Saving and reopening makes the batch run below work from the stored state rather
            // than from the objects the wizard left behind.
            host.Save();
            host.Reopen();
        }

        [Fact]
        public void BatchRunWritesTheDefinitionWhenTheSettingIsOn()
        {
            TestHost host = new TestHost();
            SaveDefinition(host);
            host.WriteSettings(settings => settings.RunReportRegistrationInBatch = true);
            string log = null;
            // With the setting on, Run writes the document and returns the finished message inside
            // the run-log format, showing no message boxes.
            host.Ui(() => log = host.AddIn.Run());
            Assert.Equal(string.Format(Strings.GalleryModel_RunLogMessage, Strings.GalleryWizard_FinishedAddMessage), log);
            Assert.Empty(host.Messages);
            Assert.NotNull(Document(host, "CPU Daily"));
        }

        [Fact]
        public void BatchRunWritesNothingWhenTheSettingIsOff()
        {
            TestHost host = new TestHost();
            SaveDefinition(host);
            host.WriteSettings(settings => settings.RunReportRegistrationInBatch = false);
            string log = null;
            host.Ui(() => log = host.AddIn.Run());
            // With the setting off, Run returns an empty log and the repository stays without any
            // Document.
            Assert.Equal("", log);
            Assert.Null(host.Repository().SelectSingleNode("//Document"));
        }

        [Fact]
        public void ReopenedTaskShowsWhatWasSaved()
        {
            TestHost host = new TestHost();
            host.Ui(() =>
            {
                GalleryWizard wizard = WizardTests.OpenOnTasksPage(host);
                WizardTests.Find<ComboBox>(wizard, "uiGraphFormatCombo").Text = Strings.GalleryGalleryTasksPage_GraphFormat_Java;
                WizardTests.Find<NumericUpDown>(wizard, "uiAgingUpDown").Value = 30;
                ListView available = WizardTests.Find<ListView>(wizard, "uiKeywordsAvailableListView");
                available.Items[Strings.Keyword_CPU].Selected = true;
                WizardTests.Find<Button>(wizard, "uiSelectButton").PerformClick();
                // Leave runs before Save, as a real button click would move the focus first, so
                // the page's options reach the state that Save stores.
                OptionsTests.Leave(wizard);
                wizard.ButtonSave.PerformClick();
                wizard.Close();
            });
            host.Save();
            host.Reopen();
            host.Ui(() =>
            {
                GalleryWizard wizard = new GalleryWizard(host.Model);
                wizard.Show();
                // DoEvents lets the newly shown form handle its pending messages before its
                // controls are read.
                Application.DoEvents();
                Assert.Equal("CPU Daily", WizardTests.Find<TextBox>(wizard, "uiNameText").Text);
                Assert.Equal("/Shared Data/Reports/ITRM", WizardTests.Find<TextBox>(wizard, "uiMetadataPathText").Text);
                Assert.True(wizard.ButtonNext.Enabled);
                wizard.ButtonNext.PerformClick();
                Assert.True(WizardTests.Find<ListView>(wizard, "uiTaskListView").Items[0].Checked);
                Assert.Equal(Strings.GalleryGalleryTasksPage_GraphFormat_Java, WizardTests.Find<ComboBox>(wizard, "uiGraphFormatCombo").Text);
                Assert.Equal(30, WizardTests.Find<NumericUpDown>(wizard, "uiAgingUpDown").Value);
                Assert.Equal(new[] { Strings.Keyword_CPU }, WizardTests.Find<ListView>(wizard, "uiKeywordsSelectedListView").Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.True(wizard.ButtonFinish.Enabled);
                wizard.Close();
            });
        }
    }
}
