/*
 * Holds the settings of one gallery registration task and converts them to and from an XML string.
 * GetXmlState writes every field under a single Gallery root. Each report keyword becomes its own
 * repeated element, and each tracked report task becomes a nested GalleryReportTask block.
 * RestoreStateFromXml reads the same element names back by XPath, so the two methods must agree on
 * every name. Report tasks are identified by their hash code string, which GetGalleryReportTask
 * and UpdateGalleryReportTask use to find and replace entries, while the remaining members are
 * plain accessors over the fields.
 */
using log4net;
using log4net.Config;
using log4net.Core;
using GARRETRA.Shared.AddIns;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace GARRETRA.Tasks.ItrmGallery
{
    public class GalleryState
    {
        /// <summary>
        /// Two spellings of the task name that differ only in letter case.
        /// </summary>
        public const string ITRMGALLERY_TASKNAME1 = "ITRMGallery";
        public const string ITRMGALLERY_TASKNAME2 = "ItrmGallery";

        bool _reportExists;
        string _reportMetadataID;
        string _reportRepositoryID;
        string _reportFolderID;
        string _projectName;
        string _processFlowName;
        string _egUserName;
        /// <summary>
        /// Written and read as an integer; it stays 0 until it is set or restored.
        /// </summary>
        int _reportAgingPeriod;
        string _reportJobSchedule;
        /// <summary>
        /// Each entry becomes a separate GalleryReportKeywords element directly under Gallery, in
        /// list order.
        /// </summary>
        List<string> _reportKeywordsList;
        GarretraGraphDevice _reportGraphDevice;
        string _reportDomainCategory;
        string _reportDomainSubcategory;
        string _taskName;
        string _taskDescription;
        string _reportDefinitionName;
        string _reportMetadataPath;
        bool _includeDataPath;
        /// <summary>
        /// Entries are matched by their ReportTaskHashCode in the lookup and update methods below.
        /// </summary>
        List<GalleryReportTask> _reportTaskList;
        /// <summary>
        /// Written as the last child of Gallery and required when restoring.
        /// </summary>
        bool _hasReportMetadata;
        bool _taskSaved;

        /// <summary>
        /// Both lists start empty rather than null because GetXmlState iterates them and
        /// RestoreStateFromXml appends to them; the list setters replace these instances, so
        /// anything assigned there must not be null either.
        /// </summary>
        public GalleryState()
        {
            _reportTaskList = new List<GalleryReportTask>();
            _reportKeywordsList = new List<string>();
        }

        public string GetXmlState()
        {
            StringWriter writer = new StringWriter();
            // The writer's formatting is left at its default, so the newline and tab strings
            // written between elements are the only layout; no XML declaration is written because
            // WriteStartDocument is never called.
            XmlTextWriter xml = new XmlTextWriter(writer);
            xml.WriteStartElement("Gallery");
            // Records the full display name of the assembly running this code; RestoreStateFromXml
            // doesn't read this attribute back.
            xml.WriteAttributeString("TaskAssembly", Assembly.GetExecutingAssembly().FullName);

            xml.WriteString("\n");
            xml.WriteString("\t");
            // Booleans are written through bool.ToString, giving True or False, which
            // Convert.ToBoolean accepts on restore.
            xml.WriteElementString("GalleryTaskSaved", _taskSaved.ToString());

            xml.WriteString("\n");
            xml.WriteString("\t");
            xml.WriteElementString("GalleryTaskReportExists", _reportExists.ToString());
            xml.WriteString("\n");
            xml.WriteString("\t");
            // A null string field is written as an empty element, so after a round trip it comes
            // back as an empty string rather than null.
            xml.WriteElementString("GalleryTaskReportMetadataID", _reportMetadataID);
            xml.WriteString("\n");
            xml.WriteString("\t");
            xml.WriteElementString("GalleryTaskReportRepositoryID", _reportRepositoryID);
            xml.WriteString("\n");
            xml.WriteString("\t");
            xml.WriteElementString("GalleryTaskReportFolderID", _reportFolderID);
            xml.WriteString("\n");
            xml.WriteString("\t");
            xml.WriteElementString("GalleryTaskEGUserName", _egUserName);
            xml.WriteString("\n");
            xml.WriteString("\t");
            xml.WriteElementString("GalleryTaskProjectName", _projectName);
            xml.WriteString("\n");
            xml.WriteString("\t");
            xml.WriteElementString("GalleryTaskProcessFlowName", _processFlowName);
            xml.WriteString("\n");
            xml.WriteString("\t");
            xml.WriteElementString("GalleryTaskName", _taskName);
            xml.WriteString("\n");
            xml.WriteString("\t");
            xml.WriteElementString("GalleryTaskDescription", _taskDescription);
            xml.WriteString("\n");
            xml.WriteString("\t");
            xml.WriteElementString("GalleryReportDefinitionName", _reportDefinitionName);
            xml.WriteString("\n");
            xml.WriteString("\t");
            // Written with int.ToString; on restore, text that fails Int32.TryParse leaves the
            // field as it was.
            xml.WriteElementString("GalleryReportAgingPeriod", _reportAgingPeriod.ToString());
            xml.WriteString("\n");
            xml.WriteString("\t");
            xml.WriteElementString("GalleryReportJobSchedule", _reportJobSchedule);
            xml.WriteString("\n");
            // Keywords are written as siblings of the scalar fields with no wrapping element, so
            // restoring selects every GalleryReportKeywords child of Gallery; for example, the
            // keywords sales and q1 give two elements in that order.
            foreach (string reportKeyword in _reportKeywordsList)
            {
                xml.WriteString("\t\t\t");
                xml.WriteElementString("GalleryReportKeywords", reportKeyword);
                xml.WriteString("\n");
            }
            xml.WriteString("\t");
            // The enum member name is written, such as GarretraEmf, and ConvertToGarretraGraphDevice maps
            // that text back to the enum.
            xml.WriteElementString("GalleryReportGraphDevice", _reportGraphDevice.ToString());
            xml.WriteString("\n");
            xml.WriteString("\t");
            xml.WriteElementString("GalleryReportDomainCategory", _reportDomainCategory);
            xml.WriteString("\n");
            xml.WriteString("\t");
            xml.WriteElementString("GalleryReportDomainSubcategory", _reportDomainSubcategory);
            xml.WriteString("\n");
            xml.WriteString("\t");
            xml.WriteElementString("GalleryReportMetadataPath", _reportMetadataPath);
            xml.WriteString("\n");
            xml.WriteString("\t");
            xml.WriteElementString("GalleryIncludeDataPath", _includeDataPath.ToString());
            xml.WriteString("\n");
            xml.WriteString("\t");
            // Container for the tracked tasks; an empty list still writes an empty
            // GalleryReportTaskList element.
            xml.WriteStartElement("GalleryReportTaskList");
            xml.WriteString("\n");
            for (int i = 0; i < _reportTaskList.Count; i++)
            {
                xml.WriteString("\t\t");
                xml.WriteStartElement("GalleryReportTask");
                xml.WriteString("\n");
                xml.WriteString("\t\t\t");
                // Dates use DateTime.ToString with the current culture and are parsed back with
                // DateTime.TryParse under the current culture, so a state written under one
                // culture's date format may not parse under another.
                xml.WriteElementString("ReportTaskCreatedOnDateTime", _reportTaskList[i].ReportTaskCreatedOnDateTime.ToString());
                xml.WriteString("\n");
                xml.WriteString("\t\t\t");
                xml.WriteElementString("ReportTaskLastModifiedOnDateTime", _reportTaskList[i].ReportTaskLastModifiedOnDateTime.ToString());
                xml.WriteString("\n");
                xml.WriteString("\t\t\t");
                xml.WriteElementString("ReportTaskModifiedByEGUserID", _reportTaskList[i].ReportTaskModifiedByEGUserID);
                xml.WriteString("\n");
                xml.WriteString("\t\t\t");
                xml.WriteElementString("ReportTaskHashCode", _reportTaskList[i].ReportTaskHashCode);
                xml.WriteString("\n");
                xml.WriteString("\t\t\t");
                xml.WriteElementString("ReportTaskName", _reportTaskList[i].ReportTaskName);
                xml.WriteString("\n");
                xml.WriteString("\t\t\t");
                xml.WriteElementString("ReportTaskChecked", _reportTaskList[i].ReportTaskChecked.ToString());
                xml.WriteString("\n");
                xml.WriteString("\t\t");
                xml.WriteEndElement();
                xml.WriteString("\n");
            }
            xml.WriteString("\t");
            // Closes GalleryReportTaskList; the last WriteEndElement below closes the Gallery
            // root, after which the StringWriter holds the complete document.
            xml.WriteEndElement();
            xml.WriteString("\n");
            xml.WriteString("\t");
            xml.WriteElementString("HasReportMetadata", _hasReportMetadata.ToString());
            xml.WriteString("\n");
            xml.WriteEndElement();
            return writer.ToString();
        }



        /// <summary>
        /// Loads the whole string into an XmlDocument, so malformed XML throws XmlException before
        /// any field changes. Each scalar element is optional, and when one is missing its field
        /// keeps its current value. Keywords and report tasks are appended to the existing lists,
        /// so restoring into a fresh instance reproduces the saved lists, while restoring into an
        /// instance that already holds entries adds to them.
        /// </summary>
        public void RestoreStateFromXml(string xmlState)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xmlState);


            XmlNode dt_taskSaved = document.SelectSingleNode("/Gallery/GalleryTaskSaved");
            if (dt_taskSaved != null)
            {
                // Convert.ToBoolean accepts True or False in any letter case and throws
                // FormatException on any other text, including an empty element.
                _taskSaved = Convert.ToBoolean(dt_taskSaved.InnerText);
            }


            XmlNode dt_reportExists = document.SelectSingleNode("/Gallery/GalleryTaskReportExists");
            if (dt_reportExists != null)
            {
                _reportExists = Convert.ToBoolean(dt_reportExists.InnerText);
            }
            XmlNode dt_reportMetadataID = document.SelectSingleNode("/Gallery/GalleryTaskReportMetadataID");
            if (dt_reportMetadataID != null)
            {
                _reportMetadataID = dt_reportMetadataID.InnerText;
            }
            XmlNode dt_reportRepositoryID = document.SelectSingleNode("/Gallery/GalleryTaskReportRepositoryID");
            if (dt_reportRepositoryID != null)
            {
                _reportRepositoryID = dt_reportRepositoryID.InnerText;
            }
            XmlNode dt_reportFolderID = document.SelectSingleNode("/Gallery/GalleryTaskReportFolderID");
            if (dt_reportFolderID != null)
            {
                _reportFolderID = dt_reportFolderID.InnerText;
            }
            XmlNode dt_egUserName = document.SelectSingleNode("/Gallery/GalleryTaskEGUserName");
            if (dt_egUserName != null)
            {
                _egUserName = dt_egUserName.InnerText;
            }
            XmlNode dt_projectName = document.SelectSingleNode("/Gallery/GalleryTaskProjectName");
            if (dt_projectName != null)
            {
                _projectName = dt_projectName.InnerText;
            }
            XmlNode dt_processFlowName = document.SelectSingleNode("/Gallery/GalleryTaskProcessFlowName");
            if (dt_processFlowName != null)
            {
                _processFlowName = dt_processFlowName.InnerText;
            }
            XmlNode dt_taskName = document.SelectSingleNode("/Gallery/GalleryTaskName");
            if (dt_taskName != null)
            {
                _taskName = dt_taskName.InnerText;
            }
            XmlNode dt_taskDescription = document.SelectSingleNode("/Gallery/GalleryTaskDescription");
            if (dt_taskDescription != null)
            {
                _taskDescription = dt_taskDescription.InnerText;
            }
            XmlNode dt_reportDefinitionName = document.SelectSingleNode("/Gallery/GalleryReportDefinitionName");
            if (dt_reportDefinitionName != null)
            {
                _reportDefinitionName = dt_reportDefinitionName.InnerText;
            }
            XmlNode dt_reportMetadataPath = document.SelectSingleNode("/Gallery/GalleryReportMetadataPath");
            if (dt_reportMetadataPath != null)
            {
                _reportMetadataPath = dt_reportMetadataPath.InnerText;
            }
            XmlNode dt_includeDataPath = document.SelectSingleNode("/Gallery/GalleryIncludeDataPath");
            if (dt_includeDataPath != null)
            {
                _includeDataPath = Convert.ToBoolean(dt_includeDataPath.InnerText);
            }
            // This path has no leading slash, so it is evaluated relative to the document node and
            // still reaches the child of the Gallery root.
            XmlNode dt_reportAgingPeriod = document.SelectSingleNode("Gallery/GalleryReportAgingPeriod");
            int agingPeriod;
            // TryParse turns empty or non-numeric text into a skipped assignment, so the previous
            // _reportAgingPeriod stays rather than becoming zero.
            if (dt_reportAgingPeriod != null && Int32.TryParse(dt_reportAgingPeriod.InnerText, out agingPeriod))
            {
                _reportAgingPeriod = agingPeriod;
            }
            XmlNode dt_reportJobSchedule = document.SelectSingleNode("/Gallery/GalleryReportJobSchedule");
            if (dt_reportJobSchedule != null)
            {
                _reportJobSchedule = dt_reportJobSchedule.InnerText;
            }
            // SelectNodes returns an empty list rather than null when no keyword is present, so
            // the loop then adds nothing.
            XmlNodeList dt_reportKeywordsList = document.SelectNodes("/Gallery/GalleryReportKeywords");
            for (int i = 0; i < dt_reportKeywordsList.Count; i++)
            {
                _reportKeywordsList.Add(dt_reportKeywordsList[i].InnerText);
            }
            XmlNode dt_reportGraphDevice = document.SelectSingleNode("/Gallery/GalleryReportGraphDevice");
            if (dt_reportGraphDevice != null)
            {
                // Unknown or empty text maps to ActiveX through the default case of the converter.
                _reportGraphDevice = this.ConvertToGarretraGraphDevice(dt_reportGraphDevice.InnerText);
            }
            XmlNode dt_reportDomainCategory = document.SelectSingleNode("/Gallery/GalleryReportDomainCategory");
            if (dt_reportDomainCategory != null)
            {
                _reportDomainCategory = dt_reportDomainCategory.InnerText;
            }
            XmlNode dt_reportDomainSubcategory = document.SelectSingleNode("/Gallery/GalleryReportDomainSubcategory");
            if (dt_reportDomainSubcategory != null)
            {
                _reportDomainSubcategory = dt_reportDomainSubcategory.InnerText;
            }
            // GetElementsByTagName finds GalleryReportTask elements at any depth, which covers
            // those nested inside GalleryReportTaskList.
            XmlNodeList tasks = document.GetElementsByTagName("GalleryReportTask");
            foreach (XmlNode task in tasks)
            {
                XmlDocument taskDoc = new XmlDocument();
                // Each task is copied into its own small document so that the absolute XPath
                // expressions below, rooted at /GalleryReportTask, select within this one task
                // only.
                taskDoc.LoadXml(task.OuterXml);
                XmlNode dt_reportTaskCreatedOnDateTime = taskDoc.SelectSingleNode("/GalleryReportTask/ReportTaskCreatedOnDateTime");
                XmlNode dt_reportTaskLastModifiedOnDateTime = taskDoc.SelectSingleNode("/GalleryReportTask/ReportTaskLastModifiedOnDateTime");
                // Defaults for absent elements: both dates fall back to the moment of restoring,
                // the strings to empty and the checked flag to false.
                DateTime created = DateTime.Now;
                DateTime lastModified = DateTime.Now;
                string userId = string.Empty;
                string hashCode = string.Empty;
                string name = string.Empty;
                bool isChecked = false;

                if (dt_reportTaskCreatedOnDateTime != null)
                {
                    // When the element exists but doesn't parse, TryParse sets created to
                    // DateTime.MinValue rather than the current-time default; only a missing
                    // element keeps DateTime.Now, and the same holds for lastModified below.
                    DateTime.TryParse(dt_reportTaskCreatedOnDateTime.InnerText, out created);
                }
                if (dt_reportTaskLastModifiedOnDateTime != null)
                {
                    DateTime.TryParse(dt_reportTaskLastModifiedOnDateTime.InnerText, out lastModified);
                }
                XmlNode dt_reportTaskModifiedByEGUserID = taskDoc.SelectSingleNode("/GalleryReportTask/ReportTaskModifiedByEGUserID");
                if (dt_reportTaskModifiedByEGUserID != null)
                {
                    userId = dt_reportTaskModifiedByEGUserID.InnerText;
                }

                XmlNode dt_reportTaskHashCode = taskDoc.SelectSingleNode("/GalleryReportTask/ReportTaskHashCode");
                if (dt_reportTaskHashCode != null)
                {
                    hashCode = dt_reportTaskHashCode.InnerText;
                }

                XmlNode dt_reportTaskName = taskDoc.SelectSingleNode("/GalleryReportTask/ReportTaskName");
                if (dt_reportTaskName != null)
                {
                    name = dt_reportTaskName.InnerText;
                }

                XmlNode dt_reportTaskChecked = taskDoc.SelectSingleNode("/GalleryReportTask/ReportTaskChecked");
                if (dt_reportTaskChecked != null)
                {
                    // Text other than True or False in any case leaves isChecked false, since
                    // bool.TryParse sets its output to false on failure.
                    bool.TryParse(dt_reportTaskChecked.InnerText, out isChecked);
                }

                // The hash code and name go through the constructor, and the other properties are
                // then set from the parsed values.
                GalleryReportTask reportTask = new GalleryReportTask(hashCode, name);
                reportTask.ReportTaskCreatedOnDateTime = created;
                reportTask.ReportTaskLastModifiedOnDateTime = lastModified;
                reportTask.ReportTaskModifiedByEGUserID = userId;
                reportTask.ReportTaskChecked = isChecked;
                _reportTaskList.Add(reportTask);
            }
            // This element is read without a null check, so the XML must contain
            // HasReportMetadata; GetXmlState always writes it as the last child of Gallery.
            _hasReportMetadata = Convert.ToBoolean(document.SelectSingleNode("/Gallery/HasReportMetadata").InnerText);
        }

        /// <summary>
        /// Maps saved graph device text back to the enum. Both ActiveXImage and GarretraActiveXImage
        /// give GarretraActiveXImage, and the two Java image names likewise give GarretraJavaImage. The
        /// names the tasks page stores, activex, java and pngMagick, give their own members. The match
        /// is case-sensitive, so, for example, png falls to the default and returns ActiveX.
        /// </summary>
        GarretraGraphDevice ConvertToGarretraGraphDevice(string value)
        {
            switch (value)
            {
                case "ActiveX":
                    return GarretraGraphDevice.ActiveX;
                case "Gif":
                    return GarretraGraphDevice.Gif;
                case "Java":
                    return GarretraGraphDevice.Java;
                case "Jpeg":
                    return GarretraGraphDevice.Jpeg;
                case "ActiveXImage":
                case "GarretraActiveXImage":
                    return GarretraGraphDevice.GarretraActiveXImage;
                case "JavaImage":
                case "GarretraJavaImage":
                    return GarretraGraphDevice.GarretraJavaImage;
                case "GarretraEmf":
                    return GarretraGraphDevice.GarretraEmf;
                case "Png":
                    return GarretraGraphDevice.Png;
                case "activex":
                    return GarretraGraphDevice.activex;
                case "java":
                    return GarretraGraphDevice.java;
                case "pngMagick":
                    return GarretraGraphDevice.pngMagick;
                default:
                    return GarretraGraphDevice.ActiveX;
            }
        }

        public bool HasReportMetadata
        {
            get { return _hasReportMetadata; }
            set { _hasReportMetadata = value; }
        }

        public bool GalleryTaskSaved
        {
            get { return _taskSaved; }
            set { _taskSaved = value; }
        }

        public bool GalleryTaskReportExists
        {
            get { return _reportExists; }
            set { _reportExists = value; }
        }

        public string GalleryTaskReportMetadataID
        {
            get { return _reportMetadataID; }
            set { _reportMetadataID = value; }
        }

        public string GalleryTaskReportRepositoryID
        {
            get { return _reportRepositoryID; }
            set { _reportRepositoryID = value; }
        }

        public string GalleryTaskReportFolderID
        {
            get { return _reportFolderID; }
            set { _reportFolderID = value; }
        }

        public string GalleryTaskEGUserName
        {
            get { return _egUserName; }
            set { _egUserName = value; }
        }

        public string GalleryTaskProjectName
        {
            get { return _projectName; }
            set { _projectName = value; }
        }
        
        public string GalleryTaskProcessFlowName
        {
            get { return _processFlowName; }
            set { _processFlowName = value; }
        }

        public string GalleryTaskName
        {
            get { return _taskName; }
            set { _taskName = value; }
        }

        public string GalleryTaskDescription
        {
            get { return _taskDescription; }
            set { _taskDescription = value; }
        }

        public int GalleryReportAgingPeriod
        {
            get { return _reportAgingPeriod; }
            set { _reportAgingPeriod = value; }
        }

        public string GalleryReportJobSchedule
        {
            get { return _reportJobSchedule; }
            set { _reportJobSchedule = value; }
        }

        public List<string> GalleryReportKeywordsList
        {
            get { return _reportKeywordsList; }
            set { _reportKeywordsList = value; }
        }
        
        public GarretraGraphDevice GalleryReportGraphDevice
        {
            get { return _reportGraphDevice; }
            set { _reportGraphDevice = value; }
        }

        public string GalleryReportDomainCategory
        {
            get { return _reportDomainCategory; }
            set { _reportDomainCategory = value; }
        }

        public string GalleryReportDomainSubcategory
        {
            get { return _reportDomainSubcategory; }
            set { _reportDomainSubcategory = value; }
        }

        public string GalleryReportDefinitionName
        {
            get { return _reportDefinitionName; }
            set { _reportDefinitionName = value; }
        }

        public string GalleryReportMetadataPath
        {
            get { return _reportMetadataPath; }
            set { _reportMetadataPath = value; }
        }

        public bool GalleryIncludeDataPath
        {
            get { return _includeDataPath; }
            set { _includeDataPath = value; }
        }

        public List<GalleryReportTask> GalleryReportTaskList
        {
            get { return _reportTaskList; }
            set { _reportTaskList = value; }
        }

        /// <summary>
        /// Linear scan that returns the first task whose hash code equals taskHashCode by ordinal
        /// string comparison, or null when no task matches.
        /// </summary>
        public GalleryReportTask GetGalleryReportTask(string taskHashCode)
        {
            foreach (GalleryReportTask reportTask in _reportTaskList)
            {
                if (reportTask.ReportTaskHashCode == taskHashCode)
                {
                    return reportTask;
                }
            }
            return null;
        }

        //Returns false if no item with that hash code could be found in the list
        public bool UpdateGalleryReportTask(GalleryReportTask updatedTask)
        {
            // Only the first entry with a matching hash code is replaced, keeping its position in
            // the list; any later entry with the same hash code stays as it was. The list then
            // holds the passed object itself, so later changes to it show up in the saved state.
            for (int counter = 0; counter < _reportTaskList.Count; counter++)
            {
                if (updatedTask.ReportTaskHashCode == _reportTaskList[counter].ReportTaskHashCode)
                {
                    _reportTaskList[counter] = updatedTask;
                    return true;
                }
            }
            return false;
        }
    }
}
