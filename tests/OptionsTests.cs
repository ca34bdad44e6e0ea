/*
 * The report options of the tasks page, the keyword selector, the user-defined values dialog with
 * its import and export, and the graph format kept in the task's state.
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
    /// Options are checked through the wizard's controls, through the task's state and through the
    /// user settings file the host writes.
    /// </summary>
    public class OptionsTests
    {
        /// <summary>Moves the focus out of the tasks page, as clicking a wizard button does.</summary>
        internal static void Leave(GalleryWizard wizard)
        {
            // Four Parent steps up from the task list reach the tasks page itself, as the
            // manage-lists test also assumes; OnLeave is protected on Control, so it is invoked
            // through reflection.
            Control page = WizardTests.Find<ListView>(wizard, "uiTaskListView").Parent.Parent.Parent.Parent;
            typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void LastOptionsAreRememberedForTheNextNewTask()
        {
            TestHost host = new TestHost();
            host.Ui(() =>
            {
                GalleryWizard wizard = WizardTests.OpenOnTasksPage(host);
                WizardTests.Find<ComboBox>(wizard, "uiDomainCategoryCombo").Text = Strings.DomainCategory_IBMSMF_CICS;
                ComboBox subcategories = WizardTests.Find<ComboBox>(wizard, "uiDomainSubcategoryCombo");
                // Picking the CICS category refills the subcategory list; its first three items
                // are compared with the blank entry and the two application subcategories, sorted
                // by the default string order.
                Assert.Equal(new[] { " ", Strings.DomainSubcategory_ApplicationId, Strings.DomainSubcategory_ApplicationIdTransactionId }.OrderBy(s => s),
                             subcategories.Items.Cast<string>().Take(3));
                subcategories.Text = Strings.DomainSubcategory_ApplicationId;
                WizardTests.Find<ComboBox>(wizard, "uiJobScheduleCombo").Text = Strings.GalleryGalleryTasksPage_JobSchedule_Weekly;
                Leave(wizard);
                wizard.Close();
            });
            GalleryState state = host.Model.GalleryTaskState;
            Assert.Equal(Strings.DomainCategory_IBMSMF_CICS, state.GalleryReportDomainCategory);
            // The graph device was never touched here, so it keeps pngMagick.
            Assert.Equal(GarretraGraphDevice.pngMagick, state.GalleryReportGraphDevice);
            GalleryUserSettings settings = new GalleryUserSettings();
            settings.RestoreSettingsFromXml(File.ReadAllText(host.SettingsFile));
            // The last job schedule is kept in the user settings file rather than in the task's
            // state.
            Assert.Equal(Strings.GalleryGalleryTasksPage_JobSchedule_Weekly, settings.LastJobSchedule);

            // Clearing XmlState makes the task look new, so the next wizard takes category,
            // subcategory and schedule from the remembered values.
            host.AddIn.XmlState = "";
            host.Ui(() =>
            {
                GalleryWizard wizard = WizardTests.OpenOnTasksPage(host);
                Assert.Equal(Strings.DomainCategory_IBMSMF_CICS, WizardTests.Find<ComboBox>(wizard, "uiDomainCategoryCombo").Text);
                Assert.Equal(Strings.DomainSubcategory_ApplicationId, WizardTests.Find<ComboBox>(wizard, "uiDomainSubcategoryCombo").Text);
                Assert.Equal(Strings.GalleryGalleryTasksPage_JobSchedule_Weekly, WizardTests.Find<ComboBox>(wizard, "uiJobScheduleCombo").Text);
                wizard.Close();
            });
        }

        [Fact]
        public void KeywordsMoveBetweenListsWithoutDuplicates()
        {
            TestHost host = new TestHost();
            host.Ui(() =>
            {
                KeywordSelector selector = new KeywordSelector();
                Form form = new Form();
                form.Controls.Add(selector);
                form.Show();
                // CPU appears twice in the input, yet after the selection below the available list
                // holds it only once.
                selector.KeywordsAvailableList = new System.Collections.Generic.List<string> { "CPU", "IO", "CPU" };
                ListView available = WizardTests.Find<ListView>(selector, "uiKeywordsAvailableListView");
                ListView selected = WizardTests.Find<ListView>(selector, "uiKeywordsSelectedListView");
                foreach (ListViewItem item in available.Items.Cast<ListViewItem>().Where(i => i.Text == "CPU"))
                {
                    item.Selected = true;
                }
                WizardTests.Find<Button>(selector, "uiSelectButton").PerformClick();
                Assert.Equal(new[] { "CPU" }, selector.KeywordsSelectedList);
                // Selecting both CPU items puts a single CPU into the selected list, and CPU still
                // stays in the available list.
                Assert.Equal(new[] { "CPU", "IO" }, selector.KeywordsAvailableList);

                available.Items[1].Selected = true;
                // A drag is imitated by setting the private drag source and calling the drop
                // handler with null sender and arguments, so the handler has to work from the drag
                // source alone.
                typeof(KeywordSelector).GetField("_dragSourceListView", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(selector, available);
                typeof(KeywordSelector).GetMethod("uiKeywordsSelectedListView_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(selector, new object[] { null, null });
                Assert.Equal(new[] { "CPU", "IO" }, selector.KeywordsSelectedList);

                selected.Items[1].Selected = true;
                // Deselecting IO, the second selected item, leaves only CPU selected.
                WizardTests.Find<Button>(selector, "uiDeselectButton").PerformClick();
                Assert.Equal(new[] { "CPU" }, selector.KeywordsSelectedList);
                form.Close();
            });
        }

        /// <summary>
        /// Selects the value group at the given index, types the value and clicks Add.
        /// </summary>
        static void AddValue(ManageUserDefinedValuesForm form, int node, string value)
        {
            WizardTests.Find<TreeView>(form, "uiValuesGroupTree").SelectedNode = WizardTests.Find<TreeView>(form, "uiValuesGroupTree").Nodes[node];
            WizardTests.Find<TextBox>(form, "uiValuesText").Text = value;
            WizardTests.Find<Button>(form, "uiValuesAddButton").PerformClick();
        }

        [Fact]
        public void ManagedValuesAreSavedAndReachThePageLists()
        {
            TestHost host = new TestHost();
            host.WhenShown<ManageUserDefinedValuesForm>(form =>
            {
                // Group 1 feeds the domain categories and group 3 the job schedules, as the combo
                // checks below show; Nightly is added, then removed by typing it and clicking
                // Delete.
                AddValue(form, 1, "Storage Arrays");
                AddValue(form, 3, "Hourly");
                AddValue(form, 3, "Nightly");
                WizardTests.Find<TextBox>(form, "uiValuesText").Text = "Nightly";
                WizardTests.Find<Button>(form, "uiValuesDeleteButton").PerformClick();
                WizardTests.Find<Button>(form, "uiSaveButton").PerformClick();
            });
            host.Ui(() =>
            {
                GalleryWizard wizard = WizardTests.OpenOnTasksPage(host);
                // Invoking the private link handler opens the dialog set up above; once it
                // returns, the page's combos already hold the saved values, with Hourly last among
                // the schedules.
                typeof(GalleryGalleryTasksPage).GetMethod("uiManageListsLink_LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(WizardTests.Find<ListView>(wizard, "uiTaskListView").Parent.Parent.Parent.Parent, new object[] { null, null });
                Assert.Contains("Storage Arrays", WizardTests.Find<ComboBox>(wizard, "uiDomainCategoryCombo").Items.Cast<string>());
                Assert.Equal("Hourly", WizardTests.Find<ComboBox>(wizard, "uiJobScheduleCombo").Items.Cast<string>().Last());
                wizard.Close();
            });
            // The saved file is kept so the cancelled edit below can be shown to leave it byte for
            // byte the same.
            string saved = File.ReadAllText(host.SettingsFile);
            Assert.Contains("<DomainCategoryItem>Storage Arrays</DomainCategoryItem>", saved);

            host.Ui(() =>
            {
                ManageUserDefinedValuesForm form = new ManageUserDefinedValuesForm();
                form.Show();
                AddValue(form, 4, "Latency");
                WizardTests.Find<Button>(form, "uiCancelButton").PerformClick();
                Assert.Equal(DialogResult.Cancel, form.DialogResult);
                form.Close();
            });
            Assert.Equal(saved, File.ReadAllText(host.SettingsFile));
        }

        [Fact]
        public void ExportWritesSharedSettingsAndImportMergesThem()
        {
            TestHost host = new TestHost();
            host.WriteSettings(settings =>
            {
                settings.KeywordsList.Add("Latency");
                settings.LastJobSchedule = "Weekly";
            });
            // The export name holds an apostrophe, an ampersand and angle brackets; the import
            // file repeats Latency and adds Queue Depth, a schedule and a default path.
            string exported = Path.Combine(host.Folder, "it's & <shared>.xml");
            string imported = Path.Combine(host.Folder, "import.xml");
            File.WriteAllText(imported, "<GallerySettings><DefaultMetadataPath>/Shared Data/Reports</DefaultMetadataPath>" +
                "<KeywordsItem>Latency</KeywordsItem><KeywordsItem>Queue Depth</KeywordsItem><JobScheduleItem>Hourly</JobScheduleItem></GallerySettings>");
            try
            {
                SASHost.FileChooser = new ChosenFile(exported);
                host.Ui(() =>
                {
                    ManageUserDefinedValuesForm form = new ManageUserDefinedValuesForm();
                    form.Show();
                    WizardTests.Find<Button>(form, "uiExportSettingsButton").PerformClick();
                    form.Close();
                });
                SASHost.FileChooser = new ChosenFile(imported);
                host.Ui(() =>
                {
                    ManageUserDefinedValuesForm form = new ManageUserDefinedValuesForm();
                    form.Show();
                    WizardTests.Find<Button>(form, "uiImportSettingsButton").PerformClick();
                    form.Close();
                });
            }
            finally
            {
                SASHost.FileChooser = new FileDialogChooser();
            }
            Assert.Equal(new[] { Strings.ManageUserDefinedValuesForm_SettingsExported, Strings.ManageUserDefinedValuesForm_SettingsImported }, host.Messages);
            string export = File.ReadAllText(exported);
            Assert.Contains("<KeywordsItem>Latency</KeywordsItem>", export);
            // The export carries the shared lists but not the per-user LastJobSchedule.
            Assert.DoesNotContain("LastJobSchedule", export);

            GalleryUserSettings settings = new GalleryUserSettings();
            settings.RestoreSettingsFromXml(File.ReadAllText(host.SettingsFile));
            // The import merges: Latency is not duplicated, Queue Depth is appended, Hourly
            // becomes the schedule list and the default path is replaced.
            Assert.Equal(new[] { "Latency", "Queue Depth" }, settings.KeywordsList);
            Assert.Equal(new[] { "Hourly" }, settings.JobScheduleList);
            Assert.Equal("/Shared Data/Reports", settings.DefaultMetadataPath);
            // The export location is remembered as a file descriptor that resolves back to the
            // path that was chosen.
            Assert.Equal(exported, new GARRETRA.EG.ProjectElements.ITRMHelper().GetExternalFileLocalFilePath(settings.LastExportedSettingsFile));

            host.Ui(() =>
            {
                GalleryWizard wizard = new GalleryWizard(host.Model);
                wizard.Show();
                Application.DoEvents();
                // A new wizard takes its metadata path from the imported default.
                Assert.Equal("/Shared Data/Reports", WizardTests.Find<TextBox>(wizard, "uiMetadataPathText").Text);
                wizard.Close();
            });
        }

        [Fact]
        public void GraphFormatChoicesSurviveTheSavedState()
        {
            // Each device is written by GetXmlState and read back into a fresh GalleryState.
            foreach (GarretraGraphDevice device in new[] { GarretraGraphDevice.activex, GarretraGraphDevice.java, GarretraGraphDevice.pngMagick })
            {
                GalleryState state = new GalleryState();
                state.GalleryReportGraphDevice = device;
                GalleryState restored = new GalleryState();
                restored.RestoreStateFromXml(state.GetXmlState());
                Assert.Equal(device, restored.GalleryReportGraphDevice);
            }
        }
    }
}
