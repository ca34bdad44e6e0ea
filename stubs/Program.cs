/*
 * The example host: a short stand-in for the host program, which is not on these machines. It does
 * the host's part and no more: it reads a project file, builds the consumer for the gallery task,
 * loads the add-in named by that task, hands it the task's saved state, and then either shows it
 * (open) or runs it without dialogs (run), writing the state, the links, the labels and the
 * recorded execution time back into the project file.
 *
 *   GarretraHost.exe open PROJECT [TASKID]
 *   GarretraHost.exe run PROJECT [TASKID]
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GARRETRA.Shared.AddIns;

namespace GARRETRA.Host
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2 || (args[0] != "open" && args[0] != "run"))
            {
                Console.Error.WriteLine("usage: GarretraHost.exe open|run PROJECT [TASKID]");
                return 2;
            }
            HostProject project = HostProject.Load(args[1]);
            HostTask task = args.Length > 2
                ? project.Flow.Tasks.Single(t => t.Id == args[2])
                : project.Flow.Tasks.First(t => !string.IsNullOrEmpty(t.AddIn));
            ISASTaskAddIn addIn = LoadAddIn(task.AddIn);
            addIn.Connect(new HostConsumer(project, task));
            addIn.XmlState = task.InternalState;

            if (args[0] == "open")
            {
                Application.EnableVisualStyles();
                DialogResult result = addIn.Show(null);
                Console.WriteLine("result: {0}", result);
                if (result != DialogResult.OK)
                {
                    return 1;
                }
            }
            else
            {
                Console.WriteLine("log: {0}", addIn.Run());
            }
            task.InternalState = addIn.XmlState;
            project.Save();
            return 0;
        }

        /// <summary>Creates the add-in task class of the named assembly.</summary>
        public static ISASTaskAddIn LoadAddIn(string assemblyName)
        {
            Type type = Assembly.Load(assemblyName).GetTypes()
                .First(t => typeof(ISASTaskAddIn).IsAssignableFrom(t) && !t.IsAbstract);
            return (ISASTaskAddIn)Activator.CreateInstance(type);
        }
    }
}
