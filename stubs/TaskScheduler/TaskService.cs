// Stand-in for Microsoft.Win32.TaskScheduler (the Windows Task Scheduler is a host that this
// machine lacks, and the served wrapper cannot start on Mono): only the members that 003's
// SqlExpressInstaller calls. Tasks are registered in this process; Run really starts each
// ExecAction ("cmd.exe /C x" runs as "/bin/sh -c x") and State reports Running until it ends.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.Win32.TaskScheduler
{
    public enum TaskState { Unknown, Disabled, Queued, Ready, Running }

    public class TaskService : IDisposable
    {
        /// <summary>
        /// Static and in memory: registrations last only as long as this process, unlike the real
        /// Task Scheduler, which stores them on the machine.
        /// </summary>
        static readonly Dictionary<string, Task> _tasks = new Dictionary<string, Task>();

        public TaskFolder RootFolder { get { return new TaskFolder(_tasks); } }

        public TaskDefinition NewTask() { return new TaskDefinition(); }

        public Task FindTask(string name, bool searchAllFolders)
        {
            Task task;
            return _tasks.TryGetValue(name, out task) ? task : null;
        }

        public void Dispose() { }
    }

    public class TaskFolder
    {
        readonly Dictionary<string, Task> _tasks;

        internal TaskFolder(Dictionary<string, Task> tasks) { _tasks = tasks; }

        public void DeleteTask(string name, bool exceptionOnNotExists)
        {
            if (!_tasks.Remove(name) && exceptionOnNotExists)
                throw new System.IO.FileNotFoundException("Task '" + name + "' does not exist.");
        }

        public Task RegisterTaskDefinition(string path, TaskDefinition definition)
        {
            return _tasks[path] = new Task(definition);
        }
    }

    public class TaskDefinition
    {
        public RegistrationInfo RegistrationInfo { get; } = new RegistrationInfo();
        public TaskSettings Settings { get; } = new TaskSettings();
        public List<ExecAction> Actions { get; } = new List<ExecAction>();
    }

    public class RegistrationInfo { public string Description { get; set; } }

    public class TaskSettings
    {
        public bool StopIfGoingOnBatteries { get; set; }
        public bool DisallowStartIfOnBatteries { get; set; }
    }

    public class ExecAction
    {
        public ExecAction(string path, string arguments, string workingDirectory)
        {
            Path = path;
            Arguments = arguments;
            WorkingDirectory = workingDirectory;
        }

        public string Path { get; set; }
        public string Arguments { get; set; }
        public string WorkingDirectory { get; set; }
    }

    public class Task
    {
        readonly TaskDefinition _definition;
        readonly List<Process> _running = new List<Process>();

        internal Task(TaskDefinition definition) { _definition = definition; }

        public TaskState State
        {
            get { return _running.Any(p => !p.HasExited) ? TaskState.Running : TaskState.Ready; }
        }

        /// <summary>
        /// parameters are ignored here; the real library substitutes them into the actions'
        /// arguments as $(Arg0) onward.
        /// </summary>
        public Task Run(params string[] parameters)
        {
            foreach (ExecAction action in _definition.Actions)
            {
                string file = action.Path, arguments = action.Arguments;
                if (String.Equals(file, "cmd.exe", StringComparison.OrdinalIgnoreCase) && arguments.StartsWith("/C "))
                {
                    file = "/bin/sh";
                    arguments = "-c \"" + arguments.Substring(3).Replace("\"", "\\\"") + "\"";
                }
                ProcessStartInfo info = new ProcessStartInfo(file, arguments) { UseShellExecute = false };
                if (!String.IsNullOrEmpty(action.WorkingDirectory))
                    info.WorkingDirectory = action.WorkingDirectory;
                _running.Add(Process.Start(info));
            }
            return this;
        }
    }
}
