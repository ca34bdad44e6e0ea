/*
 * The settings shared by everyone who registers gallery reports: the default metadata folder path
 * and the user-defined domain categories, subcategories, job schedules and keywords. GetXmlSettings
 * writes them under a GallerySettings root, each list entry as its own repeated item element, and
 * RestoreSettingsFromXml reads the same names back. GalleryUserSettings extends both.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace GARRETRA.Tasks.ItrmGallery
{
    public class GallerySettings
    {
        protected string _defaultMetadataPath;
        protected List<string> _domainCategoryList;
        protected List<string> _domainSubcategoryList;
        protected List<string> _jobScheduleList;
        protected List<string> _keywordsList;

        /// <summary>
        /// The lists start empty, so settings that were never restored can be read and added to.
        /// </summary>
        public GallerySettings()
        {
            _defaultMetadataPath = "";
            _domainCategoryList = new List<string>();
            _domainSubcategoryList = new List<string>();
            _jobScheduleList = new List<string>();
            _keywordsList = new List<string>();
        }

        public string DefaultMetadataPath
        {
            get { return _defaultMetadataPath; }
            set { _defaultMetadataPath = value; }
        }

        public List<string> DomainCategoryList
        {
            get { return _domainCategoryList; }
            set { _domainCategoryList = value; }
        }

        public List<string> DomainSubcategoryList
        {
            get { return _domainSubcategoryList; }
            set { _domainSubcategoryList = value; }
        }

        public List<string> JobScheduleList
        {
            get { return _jobScheduleList; }
            set { _jobScheduleList = value; }
        }

        public List<string> KeywordsList
        {
            get { return _keywordsList; }
            set { _keywordsList = value; }
        }

        /// <summary>
        /// Get the settings as an xml string whose first node is the GallerySettings root
        /// </summary>
        /// <returns>xml string containing the default settings</returns>
        public virtual string GetXmlSettings()
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("GallerySettings");
            document.AppendChild(root);
            XmlElement defaultMetadataPath = document.CreateElement("DefaultMetadataPath");
            defaultMetadataPath.InnerText = _defaultMetadataPath;
            root.AppendChild(defaultMetadataPath);
            AppendItems(root, "DomainCategoryItem", _domainCategoryList);
            AppendItems(root, "DomainSubcategoryItem", _domainSubcategoryList);
            AppendItems(root, "JobScheduleItem", _jobScheduleList);
            AppendItems(root, "KeywordsItem", _keywordsList);
            return document.OuterXml;
        }

        /// <summary>
        /// Retrieve saved settings from xml string; the lists are replaced by the items it holds
        /// </summary>
        /// <param name="xmlSettings">xml string containing the settings</param>
        public virtual void RestoreSettingsFromXml(string xmlSettings)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xmlSettings);
            XmlNode dt_defaultMetadataPath = document.SelectSingleNode("/GallerySettings/DefaultMetadataPath");
            if (dt_defaultMetadataPath != null)
            {
                _defaultMetadataPath = dt_defaultMetadataPath.InnerText;
            }
            _domainCategoryList = ReadItems(document, "DomainCategoryItem");
            _domainSubcategoryList = ReadItems(document, "DomainSubcategoryItem");
            _jobScheduleList = ReadItems(document, "JobScheduleItem");
            _keywordsList = ReadItems(document, "KeywordsItem");
        }

        /// <summary>
        /// The XML of settings with no default path and empty lists.
        /// </summary>
        public string GetInitialSettings()
        {
            return new GallerySettings().GetXmlSettings();
        }

        private void AppendItems(XmlElement root, string itemName, List<string> list)
        {
            foreach (string value in list)
            {
                XmlElement item = root.OwnerDocument.CreateElement(itemName);
                item.InnerText = value;
                root.AppendChild(item);
            }
        }

        private List<string> ReadItems(XmlDocument document, string itemName)
        {
            List<string> list = new List<string>();
            foreach (XmlNode item in document.SelectNodes("/GallerySettings/" + itemName))
            {
                list.Add(item.InnerText);
            }
            return list;
        }
    }
}
