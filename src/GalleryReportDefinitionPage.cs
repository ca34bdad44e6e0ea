/*
 * The wizard's first page: the report definition's name and description, the metadata folder it
 * is written to, and whether the data paths are stored with it. BeforeDisplay fills the controls
 * from the task state, or the folder from the user's default metadata path when the state holds
 * none. Each edit writes the control's value into the state and raises the state-changed
 * notification, so the wizard checks the name and the folder again.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

using GARRETRA.SharedUI;
using GARRETRA.EG.ProjectElements;

namespace GARRETRA.Tasks.ItrmGallery
{
	/// <summary>
	/// GalleryTaskModel must be assigned before BeforeDisplay does any work; the wizard hands it
	/// over when the page becomes visible.
	/// </summary>
	public class GalleryReportDefinitionPage : Page
	{
		#region Declarations

		/// <summary>
		/// Null until the wizard sets GalleryTaskModel; the edit handlers do nothing while it is.
		/// </summary>
		GalleryModel _galleryTaskModel;

		private System.Windows.Forms.Label uiNameLabel;
		private System.Windows.Forms.TextBox uiNameText;
		private System.Windows.Forms.Label uiDescriptionLabel;
		private System.Windows.Forms.TextBox uiDescriptionText;
		private System.Windows.Forms.Label uiMetadataPathLabel;
		private System.Windows.Forms.TextBox uiMetadataPathText;
		private System.Windows.Forms.CheckBox uiIncludeDataPathCheck;

		#endregion // Declarations

		#region Constructors

		public GalleryReportDefinitionPage()
		{
			InitializeComponent();
		}

		#endregion // Constructors

		#region Properties

		/// <summary>
		/// Hidden from the property grid. The wizard assigns it in code before the page is shown.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public GalleryModel GalleryTaskModel
		{
			get { return _galleryTaskModel; }
			set { _galleryTaskModel = value; }
		}

		#endregion // Properties

		#region Public Methods

		/// <summary>
		/// Called each time the page is about to be shown. Setting the texts raises their edit
		/// handlers, so a default path taken from the settings file reaches the state too.
		/// </summary>
		public override void BeforeDisplay()
		{
			base.BeforeDisplay();

			if (GalleryTaskModel != null)
			{
				GalleryState state = GalleryTaskModel.GalleryTaskState;
				string metadataPath = state.GalleryReportMetadataPath;
				if (string.IsNullOrEmpty(metadataPath))
				{
					metadataPath = LoadDefaultMetadataPath();
				}
				uiNameText.Text = state.GalleryReportDefinitionName;
				uiDescriptionText.Text = state.GalleryTaskDescription;
				uiIncludeDataPathCheck.Checked = state.GalleryIncludeDataPath;
				uiMetadataPathText.Text = metadataPath;
			}
		}

		#endregion // Public Methods

		/// <summary>
		/// The default metadata path of the user's settings file, or an empty string when there is
		/// no file yet.
		/// </summary>
		private string LoadDefaultMetadataPath()
		{
			ITRMHelper helper = new ITRMHelper();
			string configFileFullName = string.Format("{0}\\{1}.Config.xml", helper.ApplicationDataFolder(), Assembly.GetExecutingAssembly().GetName().Name);
			GalleryUserSettings settings = new GalleryUserSettings();
			if (File.Exists(configFileFullName))
			{
				XmlDocument xdoc = new XmlDocument();
				xdoc.XmlResolver = null;
				xdoc.Load(configFileFullName);
				settings.RestoreSettingsFromXml(xdoc.OuterXml);
			}
			return settings.DefaultMetadataPath;
		}

		private void uiNameText_TextChanged(object sender, EventArgs e)
		{
			if (_galleryTaskModel != null)
			{
				_galleryTaskModel.GalleryTaskState.GalleryReportDefinitionName = uiNameText.Text;
				FireStateChanged(this, null);
			}
		}

		private void uiDescriptionText_TextChanged(object sender, EventArgs e)
		{
			if (_galleryTaskModel != null)
			{
				_galleryTaskModel.GalleryTaskState.GalleryTaskDescription = uiDescriptionText.Text;
				FireStateChanged(this, null);
			}
		}

		private void uiMetadataPathText_TextChanged(object sender, EventArgs e)
		{
			if (_galleryTaskModel != null)
			{
				_galleryTaskModel.GalleryTaskState.GalleryReportMetadataPath = uiMetadataPathText.Text;
				FireStateChanged(this, null);
			}
		}

		private void uiIncludeDataPathCheck_CheckedChanged(object sender, EventArgs e)
		{
			if (_galleryTaskModel != null)
			{
				_galleryTaskModel.GalleryTaskState.GalleryIncludeDataPath = uiIncludeDataPathCheck.Checked;
				FireStateChanged(this, null);
			}
		}

		#region Component Designer generated code

		/// <summary>
		/// Lays out the labels, the three text boxes and the check box, and wires their edit
		/// handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.uiNameLabel = new System.Windows.Forms.Label();
			this.uiNameText = new System.Windows.Forms.TextBox();
			this.uiDescriptionLabel = new System.Windows.Forms.Label();
			this.uiDescriptionText = new System.Windows.Forms.TextBox();
			this.uiMetadataPathLabel = new System.Windows.Forms.Label();
			this.uiMetadataPathText = new System.Windows.Forms.TextBox();
			this.uiIncludeDataPathCheck = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// uiNameLabel
			// 
			this.uiNameLabel.AutoSize = true;
			this.uiNameLabel.Location = new System.Drawing.Point(16, 20);
			this.uiNameLabel.Name = "uiNameLabel";
			this.uiNameLabel.TabIndex = 0;
			this.uiNameLabel.Text = "Report definition name:";
			// 
			// uiNameText
			// 
			this.uiNameText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.uiNameText.Location = new System.Drawing.Point(16, 40);
			this.uiNameText.Name = "uiNameText";
			this.uiNameText.Size = new System.Drawing.Size(700, 20);
			this.uiNameText.TabIndex = 1;
			this.uiNameText.TextChanged += new System.EventHandler(this.uiNameText_TextChanged);
			// 
			// uiDescriptionLabel
			// 
			this.uiDescriptionLabel.AutoSize = true;
			this.uiDescriptionLabel.Location = new System.Drawing.Point(16, 76);
			this.uiDescriptionLabel.Name = "uiDescriptionLabel";
			this.uiDescriptionLabel.TabIndex = 2;
			this.uiDescriptionLabel.Text = "Description:";
			// 
			// uiDescriptionText
			// 
			this.uiDescriptionText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.uiDescriptionText.Location = new System.Drawing.Point(16, 96);
			this.uiDescriptionText.Multiline = true;
			this.uiDescriptionText.Name = "uiDescriptionText";
			this.uiDescriptionText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.uiDescriptionText.Size = new System.Drawing.Size(700, 120);
			this.uiDescriptionText.TabIndex = 3;
			this.uiDescriptionText.TextChanged += new System.EventHandler(this.uiDescriptionText_TextChanged);
			// 
			// uiMetadataPathLabel
			// 
			this.uiMetadataPathLabel.AutoSize = true;
			this.uiMetadataPathLabel.Location = new System.Drawing.Point(16, 232);
			this.uiMetadataPathLabel.Name = "uiMetadataPathLabel";
			this.uiMetadataPathLabel.TabIndex = 4;
			this.uiMetadataPathLabel.Text = "Metadata folder path (for example /Shared Data/Reports):";
			// 
			// uiMetadataPathText
			// 
			this.uiMetadataPathText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.uiMetadataPathText.Location = new System.Drawing.Point(16, 252);
			this.uiMetadataPathText.Name = "uiMetadataPathText";
			this.uiMetadataPathText.Size = new System.Drawing.Size(700, 20);
			this.uiMetadataPathText.TabIndex = 5;
			this.uiMetadataPathText.TextChanged += new System.EventHandler(this.uiMetadataPathText_TextChanged);
			// 
			// uiIncludeDataPathCheck
			// 
			this.uiIncludeDataPathCheck.AutoSize = true;
			this.uiIncludeDataPathCheck.Location = new System.Drawing.Point(16, 288);
			this.uiIncludeDataPathCheck.Name = "uiIncludeDataPathCheck";
			this.uiIncludeDataPathCheck.TabIndex = 6;
			this.uiIncludeDataPathCheck.Text = "Store the data paths with the report definition";
			this.uiIncludeDataPathCheck.CheckedChanged += new System.EventHandler(this.uiIncludeDataPathCheck_CheckedChanged);
			// 
			// GalleryReportDefinitionPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.uiNameLabel);
			this.Controls.Add(this.uiNameText);
			this.Controls.Add(this.uiDescriptionLabel);
			this.Controls.Add(this.uiDescriptionText);
			this.Controls.Add(this.uiMetadataPathLabel);
			this.Controls.Add(this.uiMetadataPathText);
			this.Controls.Add(this.uiIncludeDataPathCheck);
			this.Name = "GalleryReportDefinitionPage";
			this.Size = new System.Drawing.Size(732, 440);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
