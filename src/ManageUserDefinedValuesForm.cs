/*
 * Lets the user edit four lists of short text values held in a GalleryUserSettings object and keep
 * them in an XML file under the helper's application data folder. The constructor labels the five
 * tree nodes, loads any existing settings file and hides the value editors. Selecting a node
 * either shows the import and export controls (node 0) or fills the list view from the list
 * matching the node index (1 to 4). Add and Delete change both the list view and the same list in
 * _settings and set _settingsChanged, and saving writes the whole settings XML back and clears
 * that flag. Import and export first offer to save pending edits, then leave the choice of file to
 * ITRMHelper, and both end by rewriting the local settings file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using GARRETRA.EG.ProjectElements;
using GARRETRA.Tasks.Toolkit;

namespace GARRETRA.Tasks.ItrmGallery
{
    /// <summary>
    /// Every write of the settings file sets DialogResult to OK, and only the Cancel button sets
    /// Cancel. Setting DialogResult on a modally shown form closes it.
    /// </summary>
    public class ManageUserDefinedValuesForm : Form
    {
        /// <summary>
        /// Holds all four value lists plus the last import and export file names. The list view
        /// only shows one of these lists, so every add or delete must change both.
        /// </summary>
        private GalleryUserSettings _settings;
        /// <summary>
        /// Name of the per-user settings file, joined to the helper's application data folder with
        /// a backslash in both load and save.
        /// </summary>
        private const string SETTINGS_FILE = "ITRMGallery.Config.xml";
        /// <summary>
        /// True after any add or delete since the settings file was last written. Import and export
        /// read it to ask whether to save first.
        /// </summary>
        private bool _settingsChanged;

        public ManageUserDefinedValuesForm()
        {
            InitializeComponent();
            this.Icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("GARRETRA.Tasks.ItrmGallery.ItrmGallery.ico"));
            // Every switch below relies on node indexes 0 to 4, so the node order here and in
            // InitializeComponent must stay in step.
            uiValuesGroupTree.SelectedNode = uiValuesGroupTree.Nodes[0];
            uiValuesGroupTree.Nodes[0].Text = Strings.ManageUserDefinedValuesForm_GeneralNode;
            uiValuesGroupTree.Nodes[1].Text = Strings.ManageUserDefinedValuesForm_DomainCategoryNode;
            uiValuesGroupTree.Nodes[2].Text = Strings.ManageUserDefinedValuesForm_DomainSubcategoryNode;
            uiValuesGroupTree.Nodes[3].Text = Strings.ManageUserDefinedValuesForm_JobScheduleNode;
            uiValuesGroupTree.Nodes[4].Text = Strings.ManageUserDefinedValuesForm_KeywordsNode;
            this.Text = Strings.ManageUserDefinedValuesForm_FormTitle;
            // Makes the one headerless column span the control, less 4 pixels; the SizeChanged
            // handler repeats this on every resize.
            uiValuesListView.Columns[0].Width = uiValuesListView.Width - 4;
            // Settings must exist before any node other than General is shown, because those cases
            // read their lists from _settings.
            LoadGallerySettings();
            // hide all controls
            uiValuesText.Visible = false;
            uiValuesAddButton.Visible = false;
            uiValuesDeleteButton.Visible = false;
            uiValuesListView.Visible = false;
            // Add and Delete start disabled; only the text box and list selection handlers enable
            // them.
            uiValuesAddButton.Enabled = false;
            uiValuesDeleteButton.Enabled = false;
        }

        /// <summary>
        /// Always replaces _settings with a new object, so when no file is on disk the dialog
        /// starts from GalleryUserSettings defaults. If the file exists, XmlDocument parses it and
        /// its outer XML goes to RestoreSettingsFromXml.
        /// </summary>
        private void LoadGallerySettings()
        {
            ITRMHelper helper = new ITRMHelper();
            _settings = new GalleryUserSettings();
            string filename = string.Format("{0}\\{1}", helper.ApplicationDataFolder(), SETTINGS_FILE);
            XmlDocument doc = new XmlDocument();
            if (File.Exists(filename))
            {
                doc.Load(filename);
                _settings.RestoreSettingsFromXml(doc.OuterXml);
            }
        }

        /// <summary>
        /// Rebuilds the view from list, setting Name as well as Text so items can be found by key.
        /// The ascending Sorting set in the designer reorders the display, so view positions do not
        /// match list indexes.
        /// </summary>
        private void LoadListView(List<string> list)
        {
            uiValuesListView.Items.Clear();
            foreach (string s in list)
            {
                ListViewItem item = new ListViewItem();
                item.Text = s;
                item.Name = s;
                uiValuesListView.Items.Add(item);
            }
        }

        /// <summary>
        /// Compares exactly and case-sensitively with the shown items, so with "Daily" listed,
        /// typing "daily" counts as a new value.
        /// </summary>
        private bool DoesItemAlreadyExist()
        {
            for (int i = 0; i < uiValuesListView.Items.Count; i++)
            {
                if (uiValuesText.Text == uiValuesListView.Items[i].Text)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true for any non-empty value, e.g. "abc" gives true and "" gives false.
        /// </summary>
        private bool ValidateNewItem(string value)
        {
            // cannot be blank
            bool isValid = false;
            if (value.Length > 0)
            {
                isValid = true;
            }
            return isValid;
        }

        /// <summary>
        /// Writes the exported settings through ITRMHelper to fileName and records that name as
        /// the last export. It then rewrites the local settings file so the recorded name is kept
        /// as well.
        /// </summary>
        private void SaveSettingsFile(string fileName)
        {
            string settings = _settings.ExportSettings();
            ITRMHelper helper = new ITRMHelper();
            helper.SaveSettingsFile(fileName, settings);
            // save last file name
            _settings.LastExportedSettingsFile = fileName;
            SaveChangesToSettings();
        }

        /// <summary>
        /// Serializes all of _settings, passes it through XmlDocument and overwrites the settings
        /// file in the application data folder. Because it sets DialogResult, a modally shown form
        /// closes once the current handler returns.
        /// </summary>
        private void SaveChangesToSettings()
        {
            ITRMHelper helper = new ITRMHelper();
            string filename = string.Format("{0}\\{1}", helper.ApplicationDataFolder(), SETTINGS_FILE);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(_settings.GetXmlSettings());
            doc.Save(filename);
            DialogResult = DialogResult.OK;
            _settingsChanged = false;
        }

        #region Event Handlers

        private void uiSaveButton_Click(object sender, EventArgs e)
        {
            SaveChangesToSettings();
        }

        /// <summary>
        /// Only sets DialogResult, so edits made to _settings since the last save are not written
        /// to the file.
        /// </summary>
        private void uiCancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Clears the text box and disables Add and Delete on every selection, so a value typed for
        /// one list is not added to another. Case 0 shows import and export; the other cases show
        /// the editors and load their list.
        /// </summary>
        private void uiValuesGroupTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            uiGroupBox.Text = e.Node.Text;
            uiValuesAddButton.Enabled = false;
            uiValuesDeleteButton.Enabled = false;
            uiValuesText.Text = "";
            switch (e.Node.Index)
            {
                case 0:
                    // show import export stuff
                    uiImportSettingsLabel.Visible = true;
                    uiImportSettingsButton.Visible = true;
                    uiExportSettingsLabel.Visible = true;
                    uiExportSettingsButton.Visible = true;
                    // hide all other stuff
                    uiValuesText.Visible = false;
                    uiValuesAddButton.Visible = false;
                    uiValuesDeleteButton.Visible = false;
                    uiValuesListView.Visible = false;
                    // The top panel is docked to the top and the list panel fills the space below
                    // it, so here almost the whole height goes to the import and export controls.
                    uiRightTopPanel.Height = uiRightPanel.Height - 20;
                    break;
                case 1:
                    // hide import export stuff
                    uiImportSettingsLabel.Visible = false;
                    uiImportSettingsButton.Visible = false;
                    uiExportSettingsLabel.Visible = false;
                    uiExportSettingsButton.Visible = false;
                    // show all other stuff
                    uiValuesText.Visible = true;
                    uiValuesAddButton.Visible = true;
                    uiValuesDeleteButton.Visible = true;
                    uiValuesListView.Visible = true;
                    // At 45 pixels the top panel just holds the text box and buttons, placed at y
                    // 18 to 41, and the docked list view fills the rest.
                    uiRightTopPanel.Height = 45;
                    LoadListView(_settings.DomainCategoryList);
                    break;
                case 2:
                    // hide import export stuff
                    uiImportSettingsLabel.Visible = false;
                    uiImportSettingsButton.Visible = false;
                    uiExportSettingsLabel.Visible = false;
                    uiExportSettingsButton.Visible = false;
                    // show all other stuff
                    uiValuesText.Visible = true;
                    uiValuesAddButton.Visible = true;
                    uiValuesDeleteButton.Visible = true;
                    uiValuesListView.Visible = true;
                    uiRightTopPanel.Height = 45;
                    LoadListView(_settings.DomainSubcategoryList);
                    break;
                case 3:
                    // hide import export stuff
                    uiImportSettingsLabel.Visible = false;
                    uiImportSettingsButton.Visible = false;
                    uiExportSettingsLabel.Visible = false;
                    uiExportSettingsButton.Visible = false;
                    // show all other stuff
                    uiValuesText.Visible = true;
                    uiValuesAddButton.Visible = true;
                    uiValuesDeleteButton.Visible = true;
                    uiValuesListView.Visible = true;
                    uiRightTopPanel.Height = 45;
                    LoadListView(_settings.JobScheduleList);
                    break;
                case 4:
                    // hide import export stuff
                    uiImportSettingsLabel.Visible = false;
                    uiImportSettingsButton.Visible = false;
                    uiExportSettingsLabel.Visible = false;
                    uiExportSettingsButton.Visible = false;
                    // show all other stuff
                    uiValuesText.Visible = true;
                    uiValuesAddButton.Visible = true;
                    uiValuesDeleteButton.Visible = true;
                    uiValuesListView.Visible = true;
                    uiRightTopPanel.Height = 45;
                    LoadListView(_settings.KeywordsList);
                    break;
            }
        }

        /// <summary>
        /// Adds the text box value to the view and to the list chosen by the selected node index.
        /// Index 0 has no list, so only the view would change there.
        /// </summary>
        private void uiValuesAddButton_Click(object sender, EventArgs e)
        {
            // add item to list box
            ListViewItem item = new ListViewItem();
            item.Text = uiValuesText.Text;
            uiValuesListView.Items.Add(item);
            // Clearing raises TextChanged, which disables Add until a new value is typed, so
            // repeated clicks cannot add the same value twice. val is read from item, which kept
            // the text.
            uiValuesText.Clear();
            // add to temp list depending on which group it is for
            string val = item.Text;
            switch (uiValuesGroupTree.SelectedNode.Index)
            {
                case 1:
                    _settings.DomainCategoryList.Add(val);
                    break;
                case 2:
                    _settings.DomainSubcategoryList.Add(val);
                    break;
                case 3:
                    _settings.JobScheduleList.Add(val);
                    break;
                case 4:
                    _settings.KeywordsList.Add(val);
                    break;
            }
            _settingsChanged = true;
        }

        private void uiValuesListView_SizeChanged(object sender, EventArgs e)
        {
            uiValuesListView.Columns[0].Width = uiValuesListView.Width - 4;
        }

        /// <summary>
        /// Removes the value currently in the text box, not the selected item. List.Remove deletes
        /// only the first match and does nothing when the value is absent, and the loop likewise
        /// removes one view item.
        /// </summary>
        private void uiValuesDeleteButton_Click(object sender, EventArgs e)
        {
            switch (uiValuesGroupTree.SelectedNode.Index)
            {
                case 1:
                    _settings.DomainCategoryList.Remove(uiValuesText.Text);
                    break;
                case 2:
                    _settings.DomainSubcategoryList.Remove(uiValuesText.Text);
                    break;
                case 3:
                    _settings.JobScheduleList.Remove(uiValuesText.Text);
                    break;
                case 4:
                    _settings.KeywordsList.Remove(uiValuesText.Text);
                    break;
            }
            foreach (ListViewItem item in uiValuesListView.Items)
            {
                if (item.Text == uiValuesText.Text)
                {
                    uiValuesListView.Items.Remove(item);
                    break;
                }
            }
            // select the first item and set the textbox to that value
            if (uiValuesListView.Items.Count > 0)
            {
                // Selecting the first remaining item raises SelectedIndexChanged, which copies its
                // text into the box and re-enables Delete. With ascending sorting this is the
                // alphabetically first value.
                uiValuesListView.Items[0].Selected = true;
                uiValuesListView.Select();
            }
            else
            {
                uiValuesDeleteButton.Enabled = false;
                uiValuesText.Text = "";
            }
            _settingsChanged = true;
        }

        /// <summary>
        /// Offers to save pending edits before the import replaces them, and cancelling leaves
        /// everything unchanged. The last imported file name is passed to the open dialog when it
        /// is non-empty, and null otherwise.
        /// </summary>
        private void uiImportSettingsButton_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // first thing, ask if the user wants to save any changes to current settings, before they overwrite any changes.
            if (_settingsChanged)
            {
                DialogResult dr = MessageBox.Show(Strings.ManageUserDefinedValuesForm_MustSaveChanges, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (dr == DialogResult.OK)
                {
                    SaveChangesToSettings();
                }
                else
                {
                    Cursor = Cursors.Default;
                    return;
                }
            }
            string lastImportedFile = null;
            if (_settings.LastImportedSettingsFile!= null && 
                _settings.LastImportedSettingsFile != "")
            {
                lastImportedFile = _settings.LastImportedSettingsFile;
            }
            string selectedFile = "";
            ITRMHelper help = new ITRMHelper();
            if (help.ShowFileOpenDialog(lastImportedFile, ref selectedFile) == DialogResult.OK)
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, the document does not fetch external DTDs or entities while
                // loading.
                doc.XmlResolver = null;
                doc.Load(help.GetExternalFileLocalFilePath(selectedFile));
                _settings.ImportSettings(doc.OuterXml);
                // Recorded before the save so the next import starts from this file name.
                _settings.LastImportedSettingsFile = selectedFile;
                SaveChangesToSettings();
                MessageBox.Show(this, Strings.ManageUserDefinedValuesForm_SettingsImported);
            }
            Cursor = Cursors.Default;
            _settingsChanged = false;
        }

        /// <summary>
        /// Follows the same save-first prompt as import, then asks ITRMHelper for a target name and
        /// exports there.
        /// </summary>
        private void uiExportSettingsButton_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // first thing, ask if the user wants to save any changes to current settings, before they overwrite any changes.
            if (_settingsChanged)
            {
                DialogResult dr = MessageBox.Show(Strings.ManageUserDefinedValuesForm_MustSaveChanges, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (dr == DialogResult.OK)
                {
                    SaveChangesToSettings();
                }
                else
                {
                    Cursor = Cursors.Default;
                    return;
                }
            }
            string selectedFile = "";
            ITRMHelper help = new ITRMHelper();
            if (help.ShowFileSaveDialog(ref selectedFile) == DialogResult.OK)
            {
                SaveSettingsFile(selectedFile);
                MessageBox.Show(this, Strings.ManageUserDefinedValuesForm_SettingsExported);
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Runs on every change to the text, including those made in code by selection, Clear and
        /// node changes.
        /// </summary>
        private void uiAddValuesText_TextChanged(object sender, EventArgs e)
        {
            if (uiValuesText.Text.Length > 0)
            {
                // As more text is entered, we want to check to see if the entered text is the same
                // as any of the items in the listview.  If it IS, then we want to show the Delete 
                // button.  However, we also want to be sure that the Add button isn't enabled.  That
                // way, if the user clicks Delete, the value will be deleted.  However if the user clicks
                // Add, a new entry will be added, which is incorrect.
                if (!DoesItemAlreadyExist())
                {
                    uiValuesAddButton.Enabled = true;
                    uiValuesDeleteButton.Enabled = false;
                }
                else
                {
                    uiValuesDeleteButton.Enabled = true;
                    uiValuesAddButton.Enabled = false;
                }
            }
            else
            {
                uiValuesAddButton.Enabled = false;
            }
        }

        /// <summary>
        /// MultiSelect is off, so the count is 0 or 1. Putting the item's text in the box fires
        /// TextChanged, which finds the value and keeps Add disabled.
        /// </summary>
        private void uiValuesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (uiValuesListView.SelectedItems.Count == 1)
            {
                uiValuesDeleteButton.Enabled = true;
                uiValuesText.Text = uiValuesListView.SelectedItems[0].Text;
                uiValuesAddButton.Enabled = false;
            }
            else
            {
                uiValuesDeleteButton.Enabled = false;
            }
        }

        /// <summary>
        /// Lets through letters, digits, control keys such as Backspace, '-' and '_', and blocks
        /// everything else. For example, '.' is not a letter, control or whitespace and is blocked;
        /// ' ' is blocked by its own test; '-' is first blocked, then let through by the second
        /// test.
        /// </summary>
        private void uiValuesText_KeyPress(object sender, KeyPressEventArgs e)
        {
            // first, remove any disallowed Keychars
            bool stopKey = false;
            if (!Char.IsLetterOrDigit(e.KeyChar) && !Char.IsControl(e.KeyChar) && 
                !Char.IsWhiteSpace(e.KeyChar) || e.KeyChar == ' ')
            {
                stopKey = true;
            }
            if (e.KeyChar == '-' || e.KeyChar == '_')
            {
                stopKey = false;
            }
            e.Handled = stopKey;
        }

        /// <summary>
        /// Points the helper at itrm_gallerytask.chm in a custom folder under the application base
        /// directory, shows the user-defined values topic, then restores the path and name it read
        /// first. BaseDirectory ends in a backslash, so "...\Bin\" gives "...\Bin\custom".
        /// </summary>
        private void uiHelpButton_Click(object sender, EventArgs e)
        {
            ITRMHelper tempHelper = new ITRMHelper();
            string helpFilePath = tempHelper.GetHelpFilePath();
            string helpFileName = tempHelper.GetHelpFileName();
            String customPath = String.Format("{0}custom", AppDomain.CurrentDomain.BaseDirectory);
            String fName = "itrm_gallerytask.chm";
            tempHelper.SetHelpFilePath(customPath);
            tempHelper.SetHelpFileName(fName);
            tempHelper.ShowHelpTopic(this, @"itrm_gallerytask.chm::/taskhelp/ITRM_GalleryTask_UDValues.html", true);
            tempHelper.SetHelpFilePath(helpFilePath);
            tempHelper.SetHelpFileName(helpFileName);
        }

        #endregion



        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private Panel uiBottomPanel;
        private Panel uiLeftPanel;
        private Splitter uiVerticalSplitter;
        private Button uiCancelButton;
        private Button uiSaveButton;
        private TreeView uiValuesGroupTree;
        private Panel uiRightPanel;
        private GroupBox uiGroupBox;
        private Panel uiRightBottomPanel;
        /// <summary>
        /// Its height is switched at runtime between nearly the full panel for import and export
        /// and 45 pixels for the value editors.
        /// </summary>
        private Panel uiRightTopPanel;
        private TextBox uiValuesText;
        private Button uiValuesDeleteButton;
        private Button uiValuesAddButton;
        /// <summary>
        /// Sorted ascending, single select and full-row select, with one column whose header is
        /// hidden.
        /// </summary>
        private ListView uiValuesListView;
        private ColumnHeader valueHeader;
        private Label uiImportSettingsLabel;
        private Button uiExportSettingsButton;
        private Button uiImportSettingsButton;
        private Label uiExportSettingsLabel;
        private Button uiHelpButton;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit Dispose, not from a finalizer;
            // the base Form disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageUserDefinedValuesForm));
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("General");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Domain Category");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Domain Subcategory");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Job Schedule Frequency");
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Keywords");
            this.uiBottomPanel = new System.Windows.Forms.Panel();
            this.uiHelpButton = new System.Windows.Forms.Button();
            this.uiCancelButton = new System.Windows.Forms.Button();
            this.uiSaveButton = new System.Windows.Forms.Button();
            this.uiLeftPanel = new System.Windows.Forms.Panel();
            this.uiValuesGroupTree = new System.Windows.Forms.TreeView();
            this.uiVerticalSplitter = new System.Windows.Forms.Splitter();
            this.uiRightPanel = new System.Windows.Forms.Panel();
            this.uiGroupBox = new System.Windows.Forms.GroupBox();
            this.uiRightBottomPanel = new System.Windows.Forms.Panel();
            this.uiValuesListView = new System.Windows.Forms.ListView();
            this.valueHeader = new System.Windows.Forms.ColumnHeader();
            this.uiRightTopPanel = new System.Windows.Forms.Panel();
            this.uiExportSettingsLabel = new System.Windows.Forms.Label();
            this.uiImportSettingsLabel = new System.Windows.Forms.Label();
            this.uiExportSettingsButton = new System.Windows.Forms.Button();
            this.uiImportSettingsButton = new System.Windows.Forms.Button();
            this.uiValuesDeleteButton = new System.Windows.Forms.Button();
            this.uiValuesAddButton = new System.Windows.Forms.Button();
            this.uiValuesText = new System.Windows.Forms.TextBox();
            this.uiBottomPanel.SuspendLayout();
            this.uiLeftPanel.SuspendLayout();
            this.uiRightPanel.SuspendLayout();
            this.uiGroupBox.SuspendLayout();
            this.uiRightBottomPanel.SuspendLayout();
            this.uiRightTopPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // uiBottomPanel
            // 
            this.uiBottomPanel.Controls.Add(this.uiHelpButton);
            this.uiBottomPanel.Controls.Add(this.uiCancelButton);
            this.uiBottomPanel.Controls.Add(this.uiSaveButton);
            this.uiBottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.uiBottomPanel.Location = new System.Drawing.Point(0, 325);
            this.uiBottomPanel.Name = "uiBottomPanel";
            this.uiBottomPanel.Size = new System.Drawing.Size(592, 51);
            this.uiBottomPanel.TabIndex = 0;
            // 
            // uiHelpButton
            // 
            resources.ApplyResources(this.uiHelpButton, "uiHelpButton");
            this.uiHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uiHelpButton.Location = new System.Drawing.Point(494, 16);
            this.uiHelpButton.Name = "uiHelpButton";
            this.uiHelpButton.Size = new System.Drawing.Size(85, 23);
            this.uiHelpButton.TabIndex = 2;
            this.uiHelpButton.UseVisualStyleBackColor = true;
            this.uiHelpButton.Click += new System.EventHandler(this.uiHelpButton_Click);
            // 
            // uiCancelButton
            // 
            resources.ApplyResources(this.uiCancelButton, "uiCancelButton");
            this.uiCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uiCancelButton.Location = new System.Drawing.Point(403, 16);
            this.uiCancelButton.Name = "uiCancelButton";
            this.uiCancelButton.Size = new System.Drawing.Size(85, 23);
            this.uiCancelButton.TabIndex = 1;
            this.uiCancelButton.UseVisualStyleBackColor = true;
            this.uiCancelButton.Click += new System.EventHandler(this.uiCancelButton_Click);
            // 
            // uiSaveButton
            // 
            resources.ApplyResources(this.uiSaveButton, "uiSaveButton");
            this.uiSaveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uiSaveButton.Location = new System.Drawing.Point(312, 16);
            this.uiSaveButton.Name = "uiSaveButton";
            this.uiSaveButton.Size = new System.Drawing.Size(85, 23);
            this.uiSaveButton.TabIndex = 0;
            this.uiSaveButton.UseVisualStyleBackColor = true;
            this.uiSaveButton.Click += new System.EventHandler(this.uiSaveButton_Click);
            // 
            // uiLeftPanel
            // 
            this.uiLeftPanel.Controls.Add(this.uiValuesGroupTree);
            this.uiLeftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.uiLeftPanel.Location = new System.Drawing.Point(0, 0);
            this.uiLeftPanel.Name = "uiLeftPanel";
            this.uiLeftPanel.Size = new System.Drawing.Size(170, 325);
            this.uiLeftPanel.TabIndex = 1;
            // 
            // uiValuesGroupTree
            // 
            this.uiValuesGroupTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiValuesGroupTree.Location = new System.Drawing.Point(0, 0);
            this.uiValuesGroupTree.Name = "uiValuesGroupTree";
            treeNode1.Name = "GeneralNode";
            treeNode1.Text = "General";
            treeNode2.Name = "DomainCategoryNode";
            treeNode2.Text = "Domain Category";
            treeNode3.Name = "DomainSubcategoryNode";
            treeNode3.Text = "Domain Subcategory";
            treeNode4.Name = "JobScheduleNode";
            treeNode4.Text = "Job Schedule Frequency";
            treeNode5.Name = "keywordsNode";
            treeNode5.Text = "Keywords";
            this.uiValuesGroupTree.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4,
            treeNode5});
            this.uiValuesGroupTree.Size = new System.Drawing.Size(170, 325);
            this.uiValuesGroupTree.TabIndex = 4;
            this.uiValuesGroupTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.uiValuesGroupTree_AfterSelect);
            // 
            // uiVerticalSplitter
            // 
            this.uiVerticalSplitter.Location = new System.Drawing.Point(170, 0);
            this.uiVerticalSplitter.Name = "uiVerticalSplitter";
            this.uiVerticalSplitter.Size = new System.Drawing.Size(3, 325);
            this.uiVerticalSplitter.TabIndex = 2;
            this.uiVerticalSplitter.TabStop = false;
            // 
            // uiRightPanel
            // 
            this.uiRightPanel.Controls.Add(this.uiGroupBox);
            this.uiRightPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiRightPanel.Location = new System.Drawing.Point(173, 0);
            this.uiRightPanel.Name = "uiRightPanel";
            this.uiRightPanel.Size = new System.Drawing.Size(419, 325);
            this.uiRightPanel.TabIndex = 3;
            // 
            // uiGroupBox
            // 
            this.uiGroupBox.Controls.Add(this.uiRightBottomPanel);
            this.uiGroupBox.Controls.Add(this.uiRightTopPanel);
            this.uiGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiGroupBox.ForeColor = System.Drawing.Color.Blue;
            this.uiGroupBox.Location = new System.Drawing.Point(0, 0);
            this.uiGroupBox.Name = "uiGroupBox";
            this.uiGroupBox.Size = new System.Drawing.Size(419, 325);
            this.uiGroupBox.TabIndex = 0;
            this.uiGroupBox.TabStop = false;
            // 
            // uiRightBottomPanel
            // 
            this.uiRightBottomPanel.Controls.Add(this.uiValuesListView);
            this.uiRightBottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiRightBottomPanel.Location = new System.Drawing.Point(3, 278);
            this.uiRightBottomPanel.Name = "uiRightBottomPanel";
            this.uiRightBottomPanel.Size = new System.Drawing.Size(413, 44);
            this.uiRightBottomPanel.TabIndex = 1;
            // 
            // uiValuesListView
            // 
            this.uiValuesListView.AutoArrange = false;
            this.uiValuesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.valueHeader});
            this.uiValuesListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiValuesListView.FullRowSelect = true;
            this.uiValuesListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.uiValuesListView.Location = new System.Drawing.Point(0, 0);
            this.uiValuesListView.MultiSelect = false;
            this.uiValuesListView.Name = "uiValuesListView";
            this.uiValuesListView.Size = new System.Drawing.Size(413, 44);
            this.uiValuesListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.uiValuesListView.TabIndex = 1;
            this.uiValuesListView.UseCompatibleStateImageBehavior = false;
            this.uiValuesListView.View = System.Windows.Forms.View.Details;
            this.uiValuesListView.SelectedIndexChanged += new System.EventHandler(this.uiValuesListView_SelectedIndexChanged);
            this.uiValuesListView.SizeChanged += new System.EventHandler(this.uiValuesListView_SizeChanged);
            // 
            // uiRightTopPanel
            // 
            this.uiRightTopPanel.Controls.Add(this.uiExportSettingsLabel);
            this.uiRightTopPanel.Controls.Add(this.uiImportSettingsLabel);
            this.uiRightTopPanel.Controls.Add(this.uiExportSettingsButton);
            this.uiRightTopPanel.Controls.Add(this.uiImportSettingsButton);
            this.uiRightTopPanel.Controls.Add(this.uiValuesDeleteButton);
            this.uiRightTopPanel.Controls.Add(this.uiValuesAddButton);
            this.uiRightTopPanel.Controls.Add(this.uiValuesText);
            this.uiRightTopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.uiRightTopPanel.Location = new System.Drawing.Point(3, 16);
            this.uiRightTopPanel.Name = "uiRightTopPanel";
            this.uiRightTopPanel.Size = new System.Drawing.Size(413, 262);
            this.uiRightTopPanel.TabIndex = 0;
            // 
            // uiExportSettingsLabel
            // 
            resources.ApplyResources(this.uiExportSettingsLabel, "uiExportSettingsLabel");
            this.uiExportSettingsLabel.ForeColor = System.Drawing.Color.Black;
            this.uiExportSettingsLabel.Location = new System.Drawing.Point(3, 73);
            this.uiExportSettingsLabel.Name = "uiExportSettingsLabel";
            this.uiExportSettingsLabel.Size = new System.Drawing.Size(258, 45);
            this.uiExportSettingsLabel.TabIndex = 6;
            // 
            // uiImportSettingsLabel
            // 
            resources.ApplyResources(this.uiImportSettingsLabel, "uiImportSettingsLabel");
            this.uiImportSettingsLabel.ForeColor = System.Drawing.Color.Black;
            this.uiImportSettingsLabel.Location = new System.Drawing.Point(3, 18);
            this.uiImportSettingsLabel.Name = "uiImportSettingsLabel";
            this.uiImportSettingsLabel.Size = new System.Drawing.Size(258, 45);
            this.uiImportSettingsLabel.TabIndex = 5;
            // 
            // uiExportSettingsButton
            // 
            resources.ApplyResources(this.uiExportSettingsButton, "uiExportSettingsButton");
            this.uiExportSettingsButton.ForeColor = System.Drawing.Color.Black;
            this.uiExportSettingsButton.Location = new System.Drawing.Point(267, 73);
            this.uiExportSettingsButton.Name = "uiExportSettingsButton";
            this.uiExportSettingsButton.Size = new System.Drawing.Size(120, 23);
            this.uiExportSettingsButton.TabIndex = 4;
            this.uiExportSettingsButton.UseVisualStyleBackColor = true;
            this.uiExportSettingsButton.Click += new System.EventHandler(this.uiExportSettingsButton_Click);
            // 
            // uiImportSettingsButton
            // 
            resources.ApplyResources(this.uiImportSettingsButton, "uiImportSettingsButton");
            this.uiImportSettingsButton.ForeColor = System.Drawing.Color.Black;
            this.uiImportSettingsButton.Location = new System.Drawing.Point(267, 18);
            this.uiImportSettingsButton.Name = "uiImportSettingsButton";
            this.uiImportSettingsButton.Size = new System.Drawing.Size(120, 23);
            this.uiImportSettingsButton.TabIndex = 3;
            this.uiImportSettingsButton.UseVisualStyleBackColor = true;
            this.uiImportSettingsButton.Click += new System.EventHandler(this.uiImportSettingsButton_Click);
            // 
            // uiValuesDeleteButton
            // 
            resources.ApplyResources(this.uiValuesDeleteButton, "uiValuesDeleteButton");
            this.uiValuesDeleteButton.ForeColor = System.Drawing.Color.Black;
            this.uiValuesDeleteButton.Location = new System.Drawing.Point(277, 18);
            this.uiValuesDeleteButton.Name = "uiValuesDeleteButton";
            this.uiValuesDeleteButton.Size = new System.Drawing.Size(85, 23);
            this.uiValuesDeleteButton.TabIndex = 2;
            this.uiValuesDeleteButton.UseVisualStyleBackColor = true;
            this.uiValuesDeleteButton.Click += new System.EventHandler(this.uiValuesDeleteButton_Click);
            // 
            // uiValuesAddButton
            // 
            resources.ApplyResources(this.uiValuesAddButton, "uiValuesAddButton");
            this.uiValuesAddButton.ForeColor = System.Drawing.Color.Black;
            this.uiValuesAddButton.Location = new System.Drawing.Point(186, 18);
            this.uiValuesAddButton.Name = "uiValuesAddButton";
            this.uiValuesAddButton.Size = new System.Drawing.Size(85, 23);
            this.uiValuesAddButton.TabIndex = 1;
            this.uiValuesAddButton.UseVisualStyleBackColor = true;
            this.uiValuesAddButton.Click += new System.EventHandler(this.uiValuesAddButton_Click);
            // 
            // uiValuesText
            // 
            this.uiValuesText.Location = new System.Drawing.Point(0, 21);
            this.uiValuesText.Name = "uiValuesText";
            this.uiValuesText.Size = new System.Drawing.Size(180, 20);
            this.uiValuesText.TabIndex = 0;
            this.uiValuesText.TextChanged += new System.EventHandler(this.uiAddValuesText_TextChanged);
            this.uiValuesText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.uiValuesText_KeyPress);
            // 
            // ManageUserDefinedValuesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 376);
            this.Controls.Add(this.uiRightPanel);
            this.Controls.Add(this.uiVerticalSplitter);
            this.Controls.Add(this.uiLeftPanel);
            this.Controls.Add(this.uiBottomPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManageUserDefinedValuesForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Manage User-Defined Settings";
            this.uiBottomPanel.ResumeLayout(false);
            this.uiLeftPanel.ResumeLayout(false);
            this.uiRightPanel.ResumeLayout(false);
            this.uiGroupBox.ResumeLayout(false);
            this.uiRightBottomPanel.ResumeLayout(false);
            this.uiRightTopPanel.ResumeLayout(false);
            this.uiRightTopPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
