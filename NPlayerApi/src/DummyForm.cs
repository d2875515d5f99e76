/*
 * Runs queued requests one at a time on the thread that owns this hidden form. Callers add
 * TEventCall values to eventcalls: Calls and EventCallback add to the tail, and CallsOnTop adds to
 * the head. On each tick of the WinForms timer, FireNext passes the head item to iOpenDelegate.
 * The item is removed only if the delegate returns something other than TError.edelayed, so a
 * delayed request is retried on later ticks. All access to the queue goes through
 * lock(eventcalls).
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using NCommon;

namespace NPlayerApi
{    
    public partial class DummyForm : System.Windows.Forms.Form
    {
        private bool iOpen;
        public bool iOpened;
        public bool resetting;
        /// <summary>
        /// Holds boxed TEventCall values in firing order. Index 0 is the next one passed to
        /// iOpenDelegate.
        /// </summary>
        public System.Collections.ArrayList eventcalls;
        static Mutex mtx = new Mutex();
        /// <summary>
        /// FireNext calls this handler with the head of the queue, and its TError result decides
        /// whether the item is dequeued.
        /// </summary>
        public eventcalldelegate iOpenDelegate;
        public System.Windows.Forms.Timer open_timer;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Starts or stops the timer, and with it the draining of the queue. Calls queued while it
        /// is stopped stay in eventcalls until it is enabled again.
        /// </summary>
        public void setresetting(bool aresetting) {
            open_timer.Enabled = aresetting;
        }

        public DummyForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.resetting=false;
            eventcalls=new System.Collections.ArrayList();
            System.Collections.ArrayList.Synchronized(eventcalls);     
  	    }

        /// <summary>
        /// Ignores the passed callback and queues TEventCall.eeventcallback at the tail, so it
        /// fires after everything already waiting.
        /// </summary>
        public void EventCallback(TEventCallback aEventCallback)
            {            
                Exception e = null;      
                Object tTEventCall=new Object();
                tTEventCall=TEventCall.eeventcallback;                               
                lock (eventcalls)
                    {
                        try {
                            eventcalls.Add(tTEventCall);
                        } catch(Exception me) {
                            e = me;
                            Debug.WriteLine(e.ToString());
                            throw(e);
                        } finally {
                        }
                    }
            }
        public void Calls(TEventCall aEventcall)
            {            
                Exception e = null;      
                Object tTEventCall=new Object();
                tTEventCall=aEventcall;                               
                lock (eventcalls)
                    {
                        try {
                            eventcalls.Add(tTEventCall);
                        } catch(Exception me) {
                            e = me;
                            Debug.WriteLine(e.ToString());
                            throw(e);
                        } finally {
                        }
                    }
            }
        /// <summary>
        /// Inserting at index 0 makes the next FireNext fire this call before anything queued
        /// earlier. Two calls in a row leave the later one first.
        /// </summary>
        public void CallsOnTop(TEventCall aEventcall)
            {            
                Exception e = null;      
                Object tTEventCall=new Object();
                tTEventCall=aEventcall;                               
                lock (eventcalls)
                    {
                        try {
                            eventcalls.Insert(0, tTEventCall);
                        } catch(Exception me) {
                            e = me;
                            Debug.WriteLine(e.ToString());
                            throw(e);
                        } finally {
                        }
                    }
            }
        public void FireNext() {
            Exception e = null;
            lock (eventcalls)
                {
                    try {
                            if (eventcalls.Count > 0)
                            {
                                TError r;
                                TEventCall p;
                                // The item is a boxed enum value, so converting it to Int64 and
                                // casting back gives the TEventCall value.
                                p = (TEventCall)Convert.ToInt64(eventcalls[0]);        
                                // The delegate runs while the lock is held, so other threads
                                // adding calls wait until it returns. A null delegate throws here,
                                // and the exception is logged and rethrown.
                                r=iOpenDelegate(p);
                                // Example: with a queue of [A, B], if A returns edelayed the queue
                                // stays [A, B] and A is retried on the next tick. Any other result
                                // removes A, leaving [B].
                                if (r!=TError.edelayed)
                                        eventcalls.RemoveAt(0);                                    
                            }
                        } catch(Exception me) {
                            e = me;
                            Debug.WriteLine(e.ToString());
                            throw(e);
                        } finally {
                        }
               }
        }
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.open_timer = new System.Windows.Forms.Timer(this.components);
            //
            // open_timer
            //
            this.open_timer.Interval = 1;
            this.open_timer.Start();
            this.open_timer.Tick += new System.EventHandler(this.open_timer_Tick);
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "DummyForm";
            this.Text = "DummyForm";
            this.Load += new System.EventHandler(this.DummyForm_Load);
        }

        private void open_timer_Tick(object sender, System.EventArgs e)
        {
            // Hands the oldest queued request over on each tick, on the thread that owns the form.
            FireNext();
        }

        private void DummyForm_Load(object sender, System.EventArgs e)
        {
            // Keeps the form hidden, since it only serves to own the timer and its thread.
            this.Visible = false;
        }

    }
}
