/*
 * The task the host program loads. It connects a GalleryModel to the host's consumer, hands the
 * task's GalleryState to the host and back as XML, shows GalleryWizard, and runs the batch
 * registration.
 */
using System;
using System.Windows.Forms;
using GARRETRA.Shared.AddIns;

namespace GARRETRA.Tasks.ItrmGallery
{
    public class GalleryAddIn : ISASTaskAddIn
    {
        GalleryModel _galleryTaskModel;

        public void Connect(ISASTaskConsumer consumer)
        {
            _galleryTaskModel = new GalleryModel(consumer, new GalleryState());
        }

        /// <summary>
        /// The state the host keeps as the task's InternalState. An empty value, as for a new
        /// task, leaves the fresh state; any other replaces it, since restoring appends to lists.
        /// </summary>
        public string XmlState
        {
            get { return _galleryTaskModel.GalleryTaskState.GetXmlState(); }
            set
            {
                GalleryState state = new GalleryState();
                if (!string.IsNullOrEmpty(value))
                {
                    state.RestoreStateFromXml(value);
                }
                _galleryTaskModel.GalleryTaskState = state;
            }
        }

        public DialogResult Show(IWin32Window owner)
        {
            using (GalleryWizard wizard = new GalleryWizard(_galleryTaskModel))
            {
                return wizard.ShowDialog(owner);
            }
        }

        public string Run()
        {
            return _galleryTaskModel.RunBatch();
        }
    }
}
