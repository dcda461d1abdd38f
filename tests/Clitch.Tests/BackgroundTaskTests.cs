/*
 * Checks BackgroundTask<T> through its events: a run must execute its function off the calling
 * thread and report the result in Finished, and the static BaseTask.TasksRunning and
 * NoTasksRunning events must bracket the work. Each test attaches to those static events and
 * detaches in finally, since they outlive the test and would otherwise fire into later tests.
 */
using Clitch.Utils;
using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;

namespace Clitch.Tests
{
    public class BackgroundTaskTests
    {
        [Fact]
        public void FinishedCarriesTheResultAndTheRunningEventsBracketTheRun()
        {
            List<string> events = new List<string>();
            ManualResetEvent idle = new ManualResetEvent(false);
            // The handlers may run on other threads, so the list is locked.
            EventHandler running = (s, e) => { lock (events) events.Add("running"); };
            // NoTasksRunning is the last expected event, so the test waits on it.
            EventHandler none = (s, e) => { lock (events) events.Add("none"); idle.Set(); };
            BaseTask.TasksRunning += running;
            BaseTask.NoTasksRunning += none;
            try
            {
                BackgroundTask<int> task = new BackgroundTask<int>(() => Thread.CurrentThread.ManagedThreadId);
                int result = 0;
                task.Finished += (s, e) => { lock (events) events.Add("finished"); result = e.Result; };

                task.Start();

                Assert.True(idle.WaitOne(5000));
                Assert.Equal(new[] { "running", "finished", "none" }, events);
                // A different thread id shows that the function ran on a background thread.
                Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, result);
            }
            finally
            {
                BaseTask.TasksRunning -= running;
                BaseTask.NoTasksRunning -= none;
            }
        }

        [Fact]
        public void CancelDropsTheRunInProgressAndALaterStartRunsAfresh()
        {
            ManualResetEvent release = new ManualResetEvent(false);
            ManualResetEvent idle = new ManualResetEvent(false);
            int calls = 0, runningEvents = 0;
            List<int> results = new List<int>();
            EventHandler running = (s, e) => Interlocked.Increment(ref runningEvents);
            EventHandler none = (s, e) => idle.Set();
            BaseTask.TasksRunning += running;
            BaseTask.NoTasksRunning += none;
            try
            {
                BackgroundTask<int> task = new BackgroundTask<int>(() =>
                {
                    int call = Interlocked.Increment(ref calls);
                    // Holds the first run open so Cancel and the second Start happen while it is
                    // still in progress.
                    release.WaitOne(5000);
                    return call;
                });
                task.Finished += (s, e) => { lock (results) results.Add(e.Result); };

                task.Start();
                task.Cancel();
                task.Start();
                release.Set();

                // NoTasksRunning comes only once both runs, the cancelled one included, ended.
                Assert.True(idle.WaitOne(5000));
                Assert.Equal(2, calls);
                // A single TasksRunning shows that the second Start didn't begin a new busy
                // period.
                Assert.Equal(1, runningEvents);
                // Only one Finished: the cancelled run's result is dropped.
                Assert.Single(results);
            }
            finally
            {
                BaseTask.TasksRunning -= running;
                BaseTask.NoTasksRunning -= none;
            }
        }
    }
}
