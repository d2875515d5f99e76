/*
 * Runs delegates on one dedicated STA thread that starts in the constructor. Invoke queues a
 * delegate with its arguments and signals the event. The worker loop takes the queued items first
 * in, first out, under a lock on that event, runs them, and pumps window messages while idle.
 * Invoke returns false when called on the worker thread itself, which tells callers to do their
 * work inline instead of queuing it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

namespace VocabActivity.Common
{
    public class InvokeHelper
    {
        /// <summary>
        /// Pairs a delegate with the arguments later passed to DynamicInvoke.
        /// </summary>
        private class Action
        {
            public Delegate Delegate;
            public object[] Args;

            public Action(Delegate d, params object[] args)
            {
				Delegate = d;
				Args = args;
			}
        }

        private Thread thread;
        private bool run;
        /// <summary>
        /// Cleared by Close so that no further delegates are accepted.
        /// </summary>
        private bool addnew;
        private List<Action> actions;
        private ManualResetEvent sync;

        public InvokeHelper()
        {
            addnew = true;
            sync = new ManualResetEvent(false);
            actions = new List<Action>();

            run = true;
            thread = new Thread(proc);
            // This is a foreground thread, so it keeps the process alive until Close ends the
            // loop.
            thread.IsBackground = false;
            // The STA apartment lets the worker create and show Windows Forms windows.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public void Close()
        {
            lock (sync)
            {
                addnew = false;
                // Delegates still in the queue are dropped. Set wakes the worker so it sees that
                // run is false and exits.
                actions.Clear();
                run = false;
                sync.Set();
            }
        }

        public void WaitAll()
        {
            // Polls without locking until the worker has dequeued every action. The last action
            // dequeued may still be running when this returns.
            while (actions.Count != 0){
				Thread.Sleep(10);
			}
        }

        public bool Invoke(Delegate d, params object[] args)
        {
			if (!thread.IsAlive)
            {
				throw new InvalidOperationException("Worker thread is not alive!");
			}
			// On the worker thread the caller runs its body directly, instead of queuing itself
			// again.
			if (Thread.CurrentThread.Equals(thread))
			{
				return false;
			}

			lock (sync)
			{
				if (!run || !addnew)
				{
					return false;
				}

				actions.Add(new Action(d, args));
				sync.Set();
			}
			return true;
		}

        private void proc()
        {
            while (run)
            {
				// Waits up to 20 ms for the signal; on a timeout it processes pending window
				// messages so that forms owned by this thread keep responding.
				if (!sync.WaitOne(20))
                {
                    Application.DoEvents();//nix zu tun, ein bissl windowsnachrichten nachbearbeiten
					continue;
				}

				Action p = null;

				lock (sync)
				{
                    if (actions.Count == 0)
                    {
                        // The event is reset only once the queue is empty, so every action queued
                        // by several Invoke calls is still drained.
                        sync.Reset();
                        continue;
                    }
					p = actions[0];
					actions.RemoveAt(0);
				}

				try
				{
					if (p != null)
					{
						// Any exception from the delegate is swallowed, so one failing action does
						// not stop the loop.
						p.Delegate.DynamicInvoke(p.Args);
					}
				}
				catch (Exception)
				{
					//sonst steht alles
				}
			}
        }
    }
}
