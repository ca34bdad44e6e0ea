/*
 * The data model the wizard and its pages share: the host's consumer of this task and the task's
 * GalleryState. RunBatch registers the report definition without dialogs when the user's settings
 * file turns RunReportRegistrationInBatch on.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using GARRETRA.EG.ProjectElements;
using GARRETRA.Shared.AddIns;

namespace GARRETRA.Tasks.ItrmGallery
{
    public class GalleryModel
    {
        ISASTaskConsumer _consumer;
        GalleryState _galleryTaskState;

        public GalleryModel(ISASTaskConsumer consumer, GalleryState galleryTaskState)
        {
            _consumer = consumer;
            _galleryTaskState = galleryTaskState;
        }

        public ISASTaskConsumer Consumer
        {
            get { return _consumer; }
            set { _consumer = value; }
        }

        public GalleryState GalleryTaskState
        {
            get { return _galleryTaskState; }
            set { _galleryTaskState = value; }
        }

        /// <summary>
        /// Writes the report definition through a wizard that is never shown; its constructor
        /// checks the stored path against the metadata server. Returns the run log message with
        /// the outcome, or an empty string when batch registration is off and nothing is written.
        /// </summary>
        public string RunBatch()
        {
            ITRMHelper itrmutil = new ITRMHelper(_consumer);
            string configFileFullName = string.Format(@"{0}\{1}.Config.xml", itrmutil.ApplicationDataFolder(), Assembly.GetExecutingAssembly().GetName().Name);
            GalleryUserSettings settings = new GalleryUserSettings();
            if (File.Exists(configFileFullName))
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(configFileFullName);
                settings.RestoreSettingsFromXml(xdoc.OuterXml);
            }
            if (!settings.RunReportRegistrationInBatch)
            {
                return "";
            }

            bool runningInBatchSuccess = false;
            string errorMessage = "";
            string successMessage = "";
            using (GalleryWizard wizard = new GalleryWizard(this))
            {
                wizard.RunBatchWriteReportDefinitionToMetadata(ref runningInBatchSuccess, ref errorMessage, ref successMessage);
            }
            return string.Format(Strings.GalleryModel_RunLogMessage, runningInBatchSuccess ? successMessage : errorMessage);
        }
    }
}
