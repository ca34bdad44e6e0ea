namespace GARRETRA.Tasks.ItrmGallery
{
    partial class KeywordSelector
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KeywordSelector));
            this.uiBackPanel = new System.Windows.Forms.Panel();
            this.uiDeselectButton = new GARRETRA.SharedUI.Controls.GARRETRAImagePushButton();
            this.uiSelectButton = new GARRETRA.SharedUI.Controls.GARRETRAImagePushButton();
            this.uiRightPanel = new System.Windows.Forms.Panel();
            this.uiKeywordsSelectedListView = new System.Windows.Forms.ListView();
            this.uiKeywordsSelectedColumn = new System.Windows.Forms.ColumnHeader();
            this.uiKeywordsSelectedLabel = new System.Windows.Forms.Label();
            this.uiLeftPanel = new System.Windows.Forms.Panel();
            this.uiKeywordsAvailableListView = new System.Windows.Forms.ListView();
            this.uiKeywordsAvailableColumn = new System.Windows.Forms.ColumnHeader();
            this.uiKeywordsAvailableLabel = new System.Windows.Forms.Label();
            this.uiBackPanel.SuspendLayout();
            this.uiRightPanel.SuspendLayout();
            this.uiLeftPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // uiBackPanel
            // 
            this.uiBackPanel.Controls.Add(this.uiDeselectButton);
            this.uiBackPanel.Controls.Add(this.uiSelectButton);
            this.uiBackPanel.Controls.Add(this.uiRightPanel);
            this.uiBackPanel.Controls.Add(this.uiLeftPanel);
            this.uiBackPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiBackPanel.Location = new System.Drawing.Point(0, 0);
            this.uiBackPanel.Name = "uiBackPanel";
            this.uiBackPanel.Size = new System.Drawing.Size(263, 128);
            this.uiBackPanel.TabIndex = 0;
            // 
            // uiDeselectButton
            // 
            this.uiDeselectButton.AccessibleName = "Deselect";
            this.uiDeselectButton.Enabled = false;
            this.uiDeselectButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.uiDeselectButton.Location = new System.Drawing.Point(120, 67);
            this.uiDeselectButton.Name = "uiDeselectButton";
            this.uiDeselectButton.Size = new System.Drawing.Size(24, 24);
            this.uiDeselectButton.TabIndex = 5;
            this.uiDeselectButton.ThemesEnabled = true;
            this.uiDeselectButton.Click += new System.EventHandler(this.uiDeselectButton_Click);
            // 
            // uiSelectButton
            // 
            this.uiSelectButton.AccessibleName = "Select";
            this.uiSelectButton.Enabled = false;
            this.uiSelectButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.uiSelectButton.Location = new System.Drawing.Point(120, 37);
            this.uiSelectButton.Name = "uiSelectButton";
            this.uiSelectButton.Size = new System.Drawing.Size(24, 24);
            this.uiSelectButton.TabIndex = 4;
            this.uiSelectButton.ThemesEnabled = true;
            this.uiSelectButton.Click += new System.EventHandler(this.uiSelectButton_Click);
            // 
            // uiRightPanel
            // 
            this.uiRightPanel.Controls.Add(this.uiKeywordsSelectedListView);
            this.uiRightPanel.Controls.Add(this.uiKeywordsSelectedLabel);
            this.uiRightPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.uiRightPanel.Location = new System.Drawing.Point(152, 0);
            this.uiRightPanel.Name = "uiRightPanel";
            this.uiRightPanel.Size = new System.Drawing.Size(111, 128);
            this.uiRightPanel.TabIndex = 2;
            // 
            // uiKeywordsSelectedListView
            // 
            this.uiKeywordsSelectedListView.AllowDrop = true;
            this.uiKeywordsSelectedListView.AutoArrange = false;
            this.uiKeywordsSelectedListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.uiKeywordsSelectedColumn});
            this.uiKeywordsSelectedListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiKeywordsSelectedListView.FullRowSelect = true;
            this.uiKeywordsSelectedListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.uiKeywordsSelectedListView.Location = new System.Drawing.Point(0, 13);
            this.uiKeywordsSelectedListView.Name = "uiKeywordsSelectedListView";
            this.uiKeywordsSelectedListView.Size = new System.Drawing.Size(111, 115);
            this.uiKeywordsSelectedListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.uiKeywordsSelectedListView.TabIndex = 1;
            this.uiKeywordsSelectedListView.UseCompatibleStateImageBehavior = false;
            this.uiKeywordsSelectedListView.View = System.Windows.Forms.View.Details;
            this.uiKeywordsSelectedListView.SelectedIndexChanged += new System.EventHandler(this.uiKeywordsSelectedListView_SelectedIndexChanged);
            this.uiKeywordsSelectedListView.SizeChanged += new System.EventHandler(this.uiKeywordsSelectedListView_SizeChanged);
            this.uiKeywordsSelectedListView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.uiKeywordsSelectedListView_ItemDrag);
            this.uiKeywordsSelectedListView.DragEnter += new System.Windows.Forms.DragEventHandler(this.uiKeywordsSelectedListView_DragEnter);
            this.uiKeywordsSelectedListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.uiKeywordsSelectedListView_DragDrop);
            // 
            // uiKeywordsSelectedColumn
            // 
            this.uiKeywordsSelectedColumn.Text = "";
            // 
            // uiKeywordsSelectedLabel
            // 
            resources.ApplyResources(this.uiKeywordsSelectedLabel, "uiKeywordsSelectedLabel");
            this.uiKeywordsSelectedLabel.AutoSize = true;
            this.uiKeywordsSelectedLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.uiKeywordsSelectedLabel.Location = new System.Drawing.Point(0, 0);
            this.uiKeywordsSelectedLabel.Name = "uiKeywordsSelectedLabel";
            this.uiKeywordsSelectedLabel.Size = new System.Drawing.Size(101, 13);
            this.uiKeywordsSelectedLabel.TabIndex = 0;
            // 
            // uiLeftPanel
            // 
            this.uiLeftPanel.Controls.Add(this.uiKeywordsAvailableListView);
            this.uiLeftPanel.Controls.Add(this.uiKeywordsAvailableLabel);
            this.uiLeftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.uiLeftPanel.Location = new System.Drawing.Point(0, 0);
            this.uiLeftPanel.Name = "uiLeftPanel";
            this.uiLeftPanel.Size = new System.Drawing.Size(111, 128);
            this.uiLeftPanel.TabIndex = 0;
            // 
            // uiKeywordsAvailableListView
            // 
            this.uiKeywordsAvailableListView.AllowDrop = true;
            this.uiKeywordsAvailableListView.AutoArrange = false;
            this.uiKeywordsAvailableListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.uiKeywordsAvailableColumn});
            this.uiKeywordsAvailableListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiKeywordsAvailableListView.FullRowSelect = true;
            this.uiKeywordsAvailableListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.uiKeywordsAvailableListView.Location = new System.Drawing.Point(0, 13);
            this.uiKeywordsAvailableListView.Name = "uiKeywordsAvailableListView";
            this.uiKeywordsAvailableListView.Size = new System.Drawing.Size(111, 115);
            this.uiKeywordsAvailableListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.uiKeywordsAvailableListView.TabIndex = 1;
            this.uiKeywordsAvailableListView.UseCompatibleStateImageBehavior = false;
            this.uiKeywordsAvailableListView.View = System.Windows.Forms.View.Details;
            this.uiKeywordsAvailableListView.SelectedIndexChanged += new System.EventHandler(this.uiKeywordsAvailableListView_SelectedIndexChanged);
            this.uiKeywordsAvailableListView.SizeChanged += new System.EventHandler(this.uiKeywordsAvailableListView_SizeChanged);
            this.uiKeywordsAvailableListView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.uiKeywordsAvailableListView_ItemDrag);
            this.uiKeywordsAvailableListView.DragEnter += new System.Windows.Forms.DragEventHandler(this.uiKeywordsAvailableListView_DragEnter);
            this.uiKeywordsAvailableListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.uiKeywordsAvailableListView_DragDrop);
            // 
            // uiKeywordsAvailableColumn
            // 
            this.uiKeywordsAvailableColumn.Text = "";
            // 
            // uiKeywordsAvailableLabel
            // 
            this.uiKeywordsAvailableLabel.AutoSize = true;
            resources.ApplyResources(this.uiKeywordsAvailableLabel, "uiKeywordsAvailableLabel");
            this.uiKeywordsAvailableLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.uiKeywordsAvailableLabel.Location = new System.Drawing.Point(0, 0);
            this.uiKeywordsAvailableLabel.Name = "uiKeywordsAvailableLabel";
            this.uiKeywordsAvailableLabel.Size = new System.Drawing.Size(102, 13);
            this.uiKeywordsAvailableLabel.TabIndex = 0;
            // 
            // KeywordSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.uiBackPanel);
            this.MinimumSize = new System.Drawing.Size(263, 128);
            this.Name = "KeywordSelector";
            this.Size = new System.Drawing.Size(263, 128);
            this.Resize += new System.EventHandler(this.KeywordSelector_Resize);
            this.uiBackPanel.ResumeLayout(false);
            this.uiRightPanel.ResumeLayout(false);
            this.uiRightPanel.PerformLayout();
            this.uiLeftPanel.ResumeLayout(false);
            this.uiLeftPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel uiBackPanel;
        private System.Windows.Forms.Panel uiLeftPanel;
        private System.Windows.Forms.Panel uiRightPanel;
        private System.Windows.Forms.ListView uiKeywordsSelectedListView;
        private System.Windows.Forms.Label uiKeywordsSelectedLabel;
        private System.Windows.Forms.ListView uiKeywordsAvailableListView;
        private System.Windows.Forms.Label uiKeywordsAvailableLabel;
        private GARRETRA.SharedUI.Controls.GARRETRAImagePushButton uiDeselectButton;
        private GARRETRA.SharedUI.Controls.GARRETRAImagePushButton uiSelectButton;
        private System.Windows.Forms.ColumnHeader uiKeywordsAvailableColumn;
        private System.Windows.Forms.ColumnHeader uiKeywordsSelectedColumn;
    }
}
