using System;
using System.Threading;

namespace Clitch.Utils
{
    /// <summary>
    /// Counts the tasks whose function is running, so one loading indicator can cover them all.
    /// </summary>
    public abstract class BaseTask
    {
        private static readonly object CountLock = new object();
        private static int RunningCount = 0;

        /// <summary>
        /// Raised when a task starts while none was running.
        /// </summary>
        public static event EventHandler TasksRunning;

        /// <summary>
        /// Raised when the last running task ends, cancelled ones included.
        /// </summary>
        public static event EventHandler NoTasksRunning;

        protected static void TaskStarted()
        {
            bool first;
            lock (CountLock)
            {
                first = RunningCount++ == 0;
            }
            if (first && TasksRunning != null)
                TasksRunning(null, EventArgs.Empty);
        }

        protected static void TaskEnded()
        {
            bool last;
            lock (CountLock)
            {
                last = --RunningCount == 0;
            }
            if (last && NoTasksRunning != null)
                NoTasksRunning(null, EventArgs.Empty);
        }
    }

    public class BackgroundTaskFinishedEventArgs<T> : EventArgs
    {
        public T Result { get; private set; }

        public BackgroundTaskFinishedEventArgs(T result)
        {
            this.Result = result;
        }
    }

    /// <summary>
    /// Runs a function off the UI thread and raises Finished with its result on the thread that
    /// called Start.
    /// </summary>
    public class BackgroundTask<T> : BaseTask
    {
        private Func<T> Function;

        /// <summary>
        /// Increased by every Start and Cancel; a run whose number is no longer current was cancelled
        /// and its result is dropped.
        /// </summary>
        private int CurrentRun = 0;

        public event EventHandler<BackgroundTaskFinishedEventArgs<T>> Finished;

        public BackgroundTask(Func<T> function)
        {
            this.Function = function;
        }

        public void Start()
        {
            int run = ++this.CurrentRun;
            SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();

            TaskStarted();

            Thread thread = new Thread(() =>
            {
                T result = this.Function();
                context.Post(state =>
                {
                    if (run == this.CurrentRun && this.Finished != null)
                        this.Finished(this, new BackgroundTaskFinishedEventArgs<T>(result));
                    TaskEnded();
                }, null);
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void Cancel()
        {
            this.CurrentRun++;
        }
    }
}
