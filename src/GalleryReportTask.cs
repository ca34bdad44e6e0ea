/*
 * One task of the process flow as the gallery state tracks it: the task's hash code string, which
 * is the key GalleryState looks it up by, its label, whether the user checked it for the report,
 * and the creation and modification details read from the host.
 */
using System;

namespace GARRETRA.Tasks.ItrmGallery
{
    public class GalleryReportTask
    {
        string _reportTaskHashCode;
        string _reportTaskName;
        bool _reportTaskChecked;
        DateTime _reportTaskCreatedOnDateTime;
        DateTime _reportTaskLastModifiedOnDateTime;
        string _reportTaskModifiedByEGUserID;

        public GalleryReportTask(string hashCode, string name)
        {
            _reportTaskHashCode = hashCode;
            _reportTaskName = name;
        }

        public string ReportTaskHashCode
        {
            get { return _reportTaskHashCode; }
            set { _reportTaskHashCode = value; }
        }

        public string ReportTaskName
        {
            get { return _reportTaskName; }
            set { _reportTaskName = value; }
        }

        public bool ReportTaskChecked
        {
            get { return _reportTaskChecked; }
            set { _reportTaskChecked = value; }
        }

        public DateTime ReportTaskCreatedOnDateTime
        {
            get { return _reportTaskCreatedOnDateTime; }
            set { _reportTaskCreatedOnDateTime = value; }
        }

        public DateTime ReportTaskLastModifiedOnDateTime
        {
            get { return _reportTaskLastModifiedOnDateTime; }
            set { _reportTaskLastModifiedOnDateTime = value; }
        }

        public string ReportTaskModifiedByEGUserID
        {
            get { return _reportTaskModifiedByEGUserID; }
            set { _reportTaskModifiedByEGUserID = value; }
        }
    }
}
