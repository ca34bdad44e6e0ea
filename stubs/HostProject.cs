/*
 * Stand-in for the host program's project model: a project file holding one process flow, its
 * tasks and their links, and the host options. The classes implement the add-in API of AddIns.cs
 * over that file, and Save writes back what an add-in may change: task labels, internal states,
 * execution times and links.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using GARRETRA.Shared.AddIns;
using SASOMI;

namespace GARRETRA.Host
{
    /// <summary>A project file: Project (Name, ModifiedByUserId, Metadata, GraphDevice, HelpFilePath,
    /// HelpFileName) holding one ProcessFlow with Task and Link elements.</summary>
    public class HostProject : ISASProject
    {
        XmlDocument _document;
        string _path;

        public string Name { get; private set; }
        public string ModifiedByUserId { get; private set; }
        public HostFlow Flow { get; private set; }
        /// <summary>Full path of the metadata repository file, relative to the project file.</summary>
        public string MetadataPath { get; private set; }

        /// <summary>Reads the project and sets the host options it names.</summary>
        public static HostProject Load(string path)
        {
            HostProject project = new HostProject();
            project._path = Path.GetFullPath(path);
            project._document = new XmlDocument();
            project._document.Load(project._path);
            XmlElement root = project._document.DocumentElement;
            project.Name = root.GetAttribute("Name");
            project.ModifiedByUserId = root.GetAttribute("ModifiedByUserId");
            project.MetadataPath = Path.Combine(Path.GetDirectoryName(project._path), root.GetAttribute("Metadata"));
            project.Flow = new HostFlow((XmlElement)root.SelectSingleNode("ProcessFlow"));
            SASHost.GraphDevice = (GarretraGraphDevice)Enum.Parse(typeof(GarretraGraphDevice), root.GetAttribute("GraphDevice"));
            SASHost.HelpFilePath = root.GetAttribute("HelpFilePath");
            SASHost.HelpFileName = root.GetAttribute("HelpFileName");
            return project;
        }

        public void Save()
        {
            Flow.WriteBack();
            _document.Save(_path);
        }
    }

    public class HostFlow : ISASProjectProcessFlow
    {
        XmlElement _element;
        List<Tuple<HostTask, HostTask>> _links = new List<Tuple<HostTask, HostTask>>();

        public HostFlow(XmlElement element)
        {
            _element = element;
            Tasks = element.SelectNodes("Task").Cast<XmlElement>().Select(e => new HostTask(e)).ToList();
            foreach (XmlElement link in element.SelectNodes("Link"))
            {
                _links.Add(Tuple.Create(Find(link.GetAttribute("From")), Find(link.GetAttribute("To"))));
            }
        }

        public string Name { get { return _element.GetAttribute("Name"); } }
        public List<HostTask> Tasks { get; private set; }

        HostTask Find(string id)
        {
            return Tasks.Single(t => t.Id == id);
        }

        public List<ISASProjectTask> GetTasks()
        {
            return Tasks.Cast<ISASProjectTask>().ToList();
        }

        /// <summary>Two different tasks of this flow that are not linked yet can be linked.</summary>
        public bool CanLink(ISASProjectItem from, ISASProjectItem to)
        {
            return from != to && Tasks.Contains(from) && Tasks.Contains(to) && !AreLinked(from, to);
        }

        public void AddLink(ISASProjectItem from, ISASProjectItem to)
        {
            _links.Add(Tuple.Create((HostTask)from, (HostTask)to));
        }

        public bool AreLinked(ISASProjectItem from, ISASProjectItem to)
        {
            return _links.Any(l => l.Item1 == from && l.Item2 == to);
        }

        public void RemoveLink(ISASProjectItem from, ISASProjectItem to)
        {
            _links.RemoveAll(l => l.Item1 == from && l.Item2 == to);
        }

        public void WriteBack()
        {
            foreach (HostTask task in Tasks)
            {
                task.WriteBack();
            }
            foreach (XmlElement link in _element.SelectNodes("Link").Cast<XmlElement>().ToList())
            {
                _element.RemoveChild(link);
            }
            foreach (Tuple<HostTask, HostTask> link in _links)
            {
                XmlElement element = _element.OwnerDocument.CreateElement("Link");
                element.SetAttribute("From", link.Item1.Id);
                element.SetAttribute("To", link.Item2.Id);
                _element.AppendChild(element);
            }
        }
    }

    /// <summary>A Task element: Id, Label, Type, AddIn, Created, Modified, ModifiedBy,
    /// ExecutionTime attributes; Input (Type, Name, Path) and Output (Type) elements; Code and
    /// State texts.</summary>
    public class HostTask : ISASProjectTask
    {
        XmlElement _element;

        public HostTask(XmlElement element)
        {
            _element = element;
            Name = element.GetAttribute("Label");
            InternalState = Text("State");
            TimeSpan executionTime;
            TimeSpan.TryParse(element.GetAttribute("ExecutionTime"), out executionTime);
            ExecutionTime = executionTime;
        }

        public string Id { get { return _element.GetAttribute("Id"); } }
        /// <summary>The assembly of the add-in this task runs, empty for the host's own tasks.</summary>
        public string AddIn { get { return _element.GetAttribute("AddIn"); } }
        public string Name { get; set; }
        public string TaskType { get { return _element.GetAttribute("Type"); } }
        public string InternalState { get; set; }
        public TimeSpan ExecutionTime { get; set; }
        public DateTime CreatedOn { get { return DateTime.Parse(_element.GetAttribute("Created")); } }
        public DateTime ModifiedOn { get { return DateTime.Parse(_element.GetAttribute("Modified")); } }
        public string ModifiedBy { get { return _element.GetAttribute("ModifiedBy"); } }

        public Icon GetIcon(bool small)
        {
            return SystemIcons.Application;
        }

        public List<ISASProjectData> GetInputDataList()
        {
            return Data("Input");
        }

        public List<ISASProjectData> GetOutputDataList()
        {
            return Data("Output");
        }

        public string GetSASCode()
        {
            return Text("Code");
        }

        /// <summary>Taken from the task's saved id, so it is the same in every run of the host.</summary>
        public override int GetHashCode()
        {
            return int.Parse(Id);
        }

        List<ISASProjectData> Data(string kind)
        {
            return _element.SelectNodes(kind).Cast<XmlElement>()
                .Select(e => (ISASProjectData)new HostData(e)).ToList();
        }

        string Text(string child)
        {
            XmlNode node = _element.SelectSingleNode(child);
            return node == null ? "" : node.InnerText;
        }

        public void WriteBack()
        {
            _element.SetAttribute("Label", Name);
            _element.SetAttribute("ExecutionTime", ExecutionTime.ToString());
            XmlNode state = _element.SelectSingleNode("State");
            if (state == null)
            {
                state = _element.AppendChild(_element.OwnerDocument.CreateElement("State"));
            }
            state.InnerText = InternalState;
        }
    }

    public class HostData : ISASProjectData
    {
        XmlElement _element;

        public HostData(XmlElement element)
        {
            _element = element;
        }

        public InputResourceType InputType
        {
            get { return (InputResourceType)Enum.Parse(typeof(InputResourceType), _element.GetAttribute("Type")); }
        }

        public string Name { get { return _element.GetAttribute("Name"); } }
        public string FullPath { get { return _element.GetAttribute("Path"); } }
    }

    /// <summary>What the host hands to one add-in task.</summary>
    public class HostConsumer : ISASTaskConsumer
    {
        HostProject _project;
        HostTask _task;

        public HostConsumer(HostProject project, HostTask task)
        {
            _project = project;
            _task = task;
        }

        public ISASProject GetProject()
        {
            return _project;
        }

        public ISASProjectProcessFlow GetThisProcessFlow()
        {
            return _project.Flow;
        }

        public ISASProjectTask GetThisTask()
        {
            return _task;
        }

        /// <summary>A connection to the metadata repository file the project names.</summary>
        public object GetOMIConnection()
        {
            return new MetadataRepository(_project.MetadataPath);
        }
    }
}
