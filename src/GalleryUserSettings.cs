/*
 * Extends the GallerySettings base with per-user values and with an import that merges lists from
 * another settings file. GetXmlSettings takes the base's XML and appends the user elements to its
 * root. RestoreSettingsFromXml restores the base part first and then reads those same elements
 * from /GallerySettings, so a round trip needs the base root to be named GallerySettings.
 * ExportSettings hands out only the base part, while ImportSettings takes the default metadata
 * path and adds only list entries not already held. Initialize feeds the base's initial settings
 * through the same restore path.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using log4net;

namespace GARRETRA.Tasks.ItrmGallery
{
    public class GalleryUserSettings : GallerySettings
    {
        /// <summary>
        /// Stored as XML markup rather than text: GetXmlSettings assigns it through InnerXml, so it
        /// must be a well-formed fragment, and the restore method reads it back with InnerXml.
        /// </summary>
        string _lastImportedSettingsFile;
        string _lastExportedSettingsFile;
        string _lastDomainCategory;
        string _lastDomainSubcategory;
        string _lastJobSchedule;
        bool _runReportRegistrationInBatch;
        bool _useSuppliedAuthor;
        string _suppliedAuthor;

        public GalleryUserSettings() : base()
        {
        }

        public string LastImportedSettingsFile
        {
            get { return _lastImportedSettingsFile; }
            set { _lastImportedSettingsFile = value; }
        }

        public string LastExportedSettingsFile
        {
            get { return _lastExportedSettingsFile; }
            set { _lastExportedSettingsFile = value; }
        }

        public string LastDomainCategory
        {
            get { return _lastDomainCategory; }
            set { _lastDomainCategory = value; }
        }

        public string LastDomainSubcategory
        {
            get { return _lastDomainSubcategory; }
            set { _lastDomainSubcategory = value; }
        }

        public string LastJobSchedule
        {
            get { return _lastJobSchedule; }
            set { _lastJobSchedule = value; }
        }

        public bool RunReportRegistrationInBatch
        {
            get { return _runReportRegistrationInBatch; }
            set { _runReportRegistrationInBatch = value; }
        }

        public bool UseSuppliedAuthor
        {
            get { return _useSuppliedAuthor; }
            set { _useSuppliedAuthor = value; }
        }

        public string SuppliedAuthor
        {
            get { return _suppliedAuthor; }
            set { _suppliedAuthor = value; }
        }

        /// <summary>
        /// Get the user and default settings as an xml string
        /// </summary>
        /// <returns>xml string containing both default settings and user settings</returns>
        public override string GetXmlSettings()
        {
            XmlDocument document = new XmlDocument();
            // The user elements below are appended to ChildNodes[0], which must be the root
            // element, so the base XML can't begin with a declaration or comment.
            document.LoadXml(base.GetXmlSettings());
            XmlElement importedSettings = document.CreateElement("LastImportedSettingsFile");
            XmlElement exportedSettings = document.CreateElement("LastExportedSettingsFile");
            XmlElement domainCategory = document.CreateElement("LastDomainCategory");
            XmlElement domainSubcategory = document.CreateElement("LastDomainSubcategory");
            XmlElement jobSchedule = document.CreateElement("LastJobSchedule");
            XmlElement runReportsInBatch = document.CreateElement("RunReportRegistrationInBatch");
            XmlElement useSuppliedAuthor = document.CreateElement("UseSuppliedAuthor");
            XmlElement suppliedAuthor = document.CreateElement("SuppliedAuthor");

            // A null value leaves the element empty; any other value is parsed as markup, and text
            // that isn't well-formed makes InnerXml throw XmlException.
            if (LastImportedSettingsFile != null)
            {
                importedSettings.InnerXml = LastImportedSettingsFile;
            }
            if (LastExportedSettingsFile != null)
            {
                exportedSettings.InnerXml = LastExportedSettingsFile;
            }

            // InnerText escapes characters such as < and &, so these values come back unchanged
            // through InnerText on restore.
            domainCategory.InnerText = LastDomainCategory;
            domainSubcategory.InnerText = LastDomainSubcategory;
            jobSchedule.InnerText = LastJobSchedule;
            runReportsInBatch.InnerText = RunReportRegistrationInBatch.ToString();
            useSuppliedAuthor.InnerText = UseSuppliedAuthor.ToString();
            suppliedAuthor.InnerText = this.SuppliedAuthor;

            document.ChildNodes[0].AppendChild(importedSettings);
            document.ChildNodes[0].AppendChild(exportedSettings);
            document.ChildNodes[0].AppendChild(domainCategory);
            document.ChildNodes[0].AppendChild(domainSubcategory);
            document.ChildNodes[0].AppendChild(jobSchedule);
            document.ChildNodes[0].AppendChild(runReportsInBatch);
            document.ChildNodes[0].AppendChild(useSuppliedAuthor);
            document.ChildNodes[0].AppendChild(suppliedAuthor);
            // OuterXml returns the whole document as one string with no added indentation.
            return document.OuterXml;
        }

        /// <summary>
        /// Retrieve saved settings from xml string
        /// </summary>
        /// <param name="xmlSettings">xml string containing user settings</param>
        public override void RestoreSettingsFromXml(string xmlSettings)
        {
            // The base fields are restored first from the same string; each user element below is
            // optional, and a missing one leaves its field unchanged.
            base.RestoreSettingsFromXml(xmlSettings);
            XmlDocument document = new XmlDocument();
            document.LoadXml(xmlSettings);
            //Get the settings
            XmlNode dt_importSettings = document.SelectSingleNode("/GallerySettings/LastImportedSettingsFile");
            XmlNode dt_exportSettings = document.SelectSingleNode("/GallerySettings/LastExportedSettingsFile");
            XmlNode dt_domainCategory = document.SelectSingleNode("/GallerySettings/LastDomainCategory");
            XmlNode dt_domainSubcategory = document.SelectSingleNode("/GallerySettings/LastDomainSubcategory");
            XmlNode dt_jobSchedule = document.SelectSingleNode("/GallerySettings/LastJobSchedule");
            XmlNode dt_runReportsInBatch = document.SelectSingleNode("/GallerySettings/RunReportRegistrationInBatch");
            XmlNode dt_useSuppliedAuthor = document.SelectSingleNode("/GallerySettings/UseSuppliedAuthor");
            XmlNode dt_suppliedAuthor = document.SelectSingleNode("/GallerySettings/SuppliedAuthor");

            // An element holding no text, such as one written from a null value, is skipped so the
            // field keeps its current value instead of becoming empty markup.
            if (dt_importSettings != null && ! String.IsNullOrEmpty(dt_importSettings.InnerText))
            {
                _lastImportedSettingsFile = dt_importSettings.InnerXml;
            }
            if (dt_exportSettings != null && ! String.IsNullOrEmpty(dt_exportSettings.InnerText))
            {
                _lastExportedSettingsFile = dt_exportSettings.InnerXml;
            }
            if (dt_domainCategory != null)
            {
                _lastDomainCategory = dt_domainCategory.InnerText;
            }
            if (dt_domainSubcategory != null)
            {
                _lastDomainSubcategory = dt_domainSubcategory.InnerText;
            }
            if (dt_jobSchedule != null)
            {
                _lastJobSchedule = dt_jobSchedule.InnerText;
            }
            if (dt_runReportsInBatch != null)
            {
                // Convert.ToBoolean accepts True or False in any case and throws FormatException
                // otherwise, so a malformed flag ends the restore with the earlier fields already
                // set.
                this.RunReportRegistrationInBatch = Convert.ToBoolean(dt_runReportsInBatch.InnerText);
            }
            if (dt_useSuppliedAuthor != null)
            {
                this.UseSuppliedAuthor = Convert.ToBoolean(dt_useSuppliedAuthor.InnerText);
            }
            if (dt_suppliedAuthor != null)
            {
                this.SuppliedAuthor = dt_suppliedAuthor.InnerText;
            }
        }

        #region Export/Import

        /// <summary>
        /// Returns only the base settings; the user-specific elements that GetXmlSettings adds are
        /// left out of an export.
        /// </summary>
        public string ExportSettings()
        {
            return base.GetXmlSettings();
        }

        public void ImportSettings(string xmlSettings)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xmlSettings);
            // DefaultMetadataPath is required: without it SelectSingleNode returns null and the
            // next line throws before any list is merged.
            XmlNode dt_defaultMetadataPath = document.SelectSingleNode("/GallerySettings/DefaultMetadataPath");
            _defaultMetadataPath = dt_defaultMetadataPath.InnerText;
            // GetElementsByTagName matches items at any depth, so the names of their parent
            // elements don't matter.
            XmlNodeList dt_domainCategories = document.GetElementsByTagName("DomainCategoryItem");
            XmlNodeList dt_domainSubcategories = document.GetElementsByTagName("DomainSubcategoryItem");
            XmlNodeList dt_jobSchedules = document.GetElementsByTagName("JobScheduleItem");
            XmlNodeList dt_keywords = document.GetElementsByTagName("KeywordsItem");
            AddAdditionalSettings(ref _domainCategoryList, dt_domainCategories);
            AddAdditionalSettings(ref _domainSubcategoryList, dt_domainSubcategories);
            AddAdditionalSettings(ref _jobScheduleList, dt_jobSchedules);
            AddAdditionalSettings(ref _keywordsList, dt_keywords);
        }
        /// <summary>
        /// Adds any new settings from xml item list to the list under current settings
        /// </summary>
        /// <param name="list">the current list to check against</param>
        /// <param name="xml">the new list to check for new settings to add</param>
        private void AddAdditionalSettings(ref List<string> list, XmlNodeList xml)
        {
            // The comparison is exact and case-sensitive. Each accepted item joins the list before
            // the next one is checked, so repeats within the import collapse too: list {A, B} with
            // imported items B, C, C becomes {A, B, C}. Existing order is kept and new items go at
            // the end.
            bool foundDuplicate;  //check if xml settings item already exists
            //loop through new settings import
            foreach (XmlNode xmlNode in xml)
            {
                foundDuplicate = false;         //reset
                foreach (string listItem in list)
                {
                    if (listItem == xmlNode.InnerText)
                    {
                        foundDuplicate = true;
                        break;
                    }
                }
                if (!foundDuplicate)
                {
                    list.Add(xmlNode.InnerText);
                }
            }
        }

        #endregion //Export/Import

        public void Initialize()
        {
            // Runs the same restore path as saved settings, so user fields absent from the XML
            // that GetInitialSettings returns keep their current values.
            this.RestoreSettingsFromXml(this.GetInitialSettings());
        }

    }
}
