/*
 * What the tests share: a copy of the example host's sample project in a fresh folder with its own
 * user settings folder, the add-in loaded and connected the way the example host does it, one UI
 * thread for every form, and a driver that answers the message boxes a form shows.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using GARRETRA.Host;
using GARRETRA.Shared.AddIns;
using GARRETRA.Tasks.ItrmGallery;

namespace ITRMGallery.Tests
{
    public class TestHost
    {
        static readonly BlockingCollection<Action> _uiQueue = new BlockingCollection<Action>();

        static TestHost()
        {
            Thread thread = new Thread(() => { foreach (Action action in _uiQueue.GetConsumingEnumerable()) action(); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        public string Folder { get; private set; }
        public HostProject Project { get; private set; }
        public HostTask Task { get; private set; }
        public ISASTaskAddIn AddIn { get; private set; }
        /// <summary>The texts of the message boxes answered so far.</summary>
        public List<string> Messages { get; private set; } = new List<string>();

        /// <summary>Copies the sample project, gives it its own settings folder, and opens the
        /// gallery task (Id 100) as the example host does.</summary>
        public TestHost(Action<XmlDocument> editProject = null)
        {
            Folder = Path.Combine(Path.GetTempPath(), "itrm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            string sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample");
            foreach (string file in Directory.GetFiles(sample))
            {
                File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
            }
            if (editProject != null)
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(ProjectFile);
                editProject(doc);
                doc.Save(ProjectFile);
            }
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Folder, "config"));
            Reopen();
        }

        public string ProjectFile { get { return Path.Combine(Folder, "project.xml"); } }
        public string SettingsFile { get { return Path.Combine(Folder, "config", "ITRMGallery", "ITRMGallery.Config.xml"); } }
        public GalleryModel Model { get { return (GalleryModel)typeof(GalleryAddIn).GetField("_galleryTaskModel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AddIn); } }

        /// <summary>Loads the project file again and connects a new add-in to the gallery task.</summary>
        public void Reopen()
        {
            Project = HostProject.Load(ProjectFile);
            Task = Project.Flow.Tasks.Find(t => t.Id == "100");
            AddIn = Program.LoadAddIn(Task.AddIn);
            AddIn.Connect(new HostConsumer(Project, Task));
            AddIn.XmlState = Task.InternalState;
        }

        /// <summary>Hands the state back to the host and saves the project, as the example host
        /// does after OK.</summary>
        public void Save()
        {
            Task.InternalState = AddIn.XmlState;
            Project.Save();
        }

        /// <summary>The sample metadata repository file as it is now.</summary>
        public XmlDocument Repository()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(Folder, "metadata.xml"));
            return doc;
        }

        /// <summary>Writes a user settings file with the given settings.</summary>
        public void WriteSettings(Action<GalleryUserSettings> edit)
        {
            GalleryUserSettings settings = new GalleryUserSettings();
            edit(settings);
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            File.WriteAllText(SettingsFile, settings.GetXmlSettings());
        }

        /// <summary>Hands the next form of type T that is shown during Ui to handle.</summary>
        public void WhenShown<T>(Action<T> handle) where T : Form
        {
            _formHandlers.Enqueue(form =>
            {
                if (!(form is T)) return false;
                handle((T)form);
                return true;
            });
        }

        readonly Queue<Func<Form, bool>> _formHandlers = new Queue<Func<Form, bool>>();

        /// <summary>Runs action on the one UI thread. Each message box shown meanwhile is answered
        /// with the next of answers (OK once they run out) and its text kept in Messages.</summary>
        public void Ui(Action action, params DialogResult[] answers)
        {
            Queue<DialogResult> pending = new Queue<DialogResult>(answers);
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                _uiQueue.Add(() =>
                {
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                    timer.Interval = 50;
                    timer.Tick += delegate { AnswerMessageBoxes(pending); };
                    timer.Start();
                    try { action(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { timer.Dispose(); done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
            {
                error.Throw();
            }
        }

        void AnswerMessageBoxes(Queue<DialogResult> pending)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form.GetType().Name == "MessageBoxForm" && form.Visible)
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Messages.Add((string)text.GetValue(form));
                    form.DialogResult = pending.Count > 0 ? pending.Dequeue() : DialogResult.OK;
                    return;
                }
                if (form.Visible && _formHandlers.Count > 0 && _formHandlers.Peek()(form))
                {
                    _formHandlers.Dequeue();
                    return;
                }
            }
        }
    }

    /// <summary>Answers the host's file dialogs with a fixed file, as a user choosing it would.</summary>
    public class ChosenFile : IFileChooser
    {
        readonly string _path;

        public ChosenFile(string path)
        {
            _path = path;
        }

        public DialogResult ChooseFileToOpen(string initialPath, out string path)
        {
            path = _path;
            return DialogResult.OK;
        }

        public DialogResult ChooseFileToSave(out string path)
        {
            path = _path;
            return DialogResult.OK;
        }
    }
}
