/*
 * Runs a one-second repeating timer while a speaking period is active and reports its progress to
 * subscribers through one multicast event. A caller sets Active, Mode, TimePersentage and the two
 * timestamps, then calls StartSpeak to reset the elapsed counter and start the timer, and
 * StopSpeak to dispose it. Each tick compares the counter with a due time derived from the
 * timestamps and percentage, then raises a progress or due event. Tick events arrive on
 * thread-pool threads.
 */
using System;
using System.Threading;


namespace StudentApplication.Class
{
    public class MarkToSpeak 
    {
        /// <summary>
        /// Tick period in milliseconds; each tick also adds this value to timerCounter, so the
        /// counter advances in the same units.
        /// </summary>
        private const int TIMERINTERVAL = 1000;
        private MarkToSpeakCallbackEventHandler markToSpeakCallback;
        private System.Threading.Timer mtsTimer;
        private TimerCallback timerDelegate;
        private AutoResetEvent autoEvent;
        private bool speak;
        private bool markToSpeak;
        private MarkToSpeakMode mode;
        /// <summary>
        /// Share of Time, in percent, used as the due point in Proportional mode; defaults to 80
        /// and is not range-checked.
        /// </summary>
        private int modePersentage;
        private long lastTime;
        private long speakStartTime;
        /// <summary>
        /// Reset to zero by StartSpeak and advanced by TIMERINTERVAL after each tick, so the
        /// reported values run 0, 1000, 2000 and so on.
        /// </summary>
        private int timerCounter;

        public event MarkToSpeakCallbackEventHandler EventsMarkToSpeak
        {
            add
            {
                markToSpeakCallback += value;
            }
            remove
            {
                markToSpeakCallback -= value;
            }
        }

        public MarkToSpeak()
        {
            markToSpeak = false;
            mode = MarkToSpeakMode.None;
            modePersentage = 80;
            mtsTimer = null;
            timerDelegate = new TimerCallback(timerCallback);
            autoEvent = new AutoResetEvent(false);
            markToSpeakCallback = null;
            lastTime = 0;
            speakStartTime = 0;
            speak = false;
        }

        public bool Active
        {
            get { return markToSpeak; }
            set { markToSpeak = value; }
        }
        public MarkToSpeakMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }
        public int TimePersentage
        {
            get { return modePersentage; }
            set { modePersentage = value; }
        }
        /// <summary>
        /// Clamped to zero when speakStartTime is earlier than lastTime: speakStartTime 15000 with
        /// lastTime 5000 gives 10000, and the reverse gives 0.
        /// </summary>
        public long Time
        {
            get 
            {
                if (speakStartTime >= lastTime )
                    return (speakStartTime - lastTime);
                else 
                    return 0;
            }
        }
        public long TimeLastStart
        {
            get { return lastTime; }
            set { lastTime = value; }
        }
        public long TimeSpeakStart
        {
            get { return speakStartTime; }
            set { speakStartTime = value; }
        }
        public bool Speak
        {
            get { return speak; }
            set { speak = value; }
        }

        public delegate void MarkToSpeakCallbackEventHandler(object sender, MarkToSpeakCallbackEventArgs e);
        /// <summary>
        /// Carries the event kind plus whichever of elapsed time, due time and active flag the
        /// chosen constructor sets; the others stay zero or false.
        /// </summary>
        public class MarkToSpeakCallbackEventArgs : EventArgs
        {
            private MarkToSpeakEvent type;
            private long dueTime;
            private long currentTime;
            private bool markToSpeak;
            public MarkToSpeakCallbackEventArgs(MarkToSpeakEvent typeParameter)
            {
                type = typeParameter;
                dueTime = 0;
                currentTime = 0;
                markToSpeak = false;
            }
            public MarkToSpeakCallbackEventArgs(MarkToSpeakEvent typeParameter, long currentT)
            {
                type = typeParameter;
                currentTime = currentT;
                dueTime = 0;
                markToSpeak = false;
            }
            public MarkToSpeakCallbackEventArgs(MarkToSpeakEvent typeParameter, long currentT, long maxT)
            {
                type = typeParameter;
                currentTime = currentT;
                dueTime = maxT;
                markToSpeak = false;
            }
            public MarkToSpeakCallbackEventArgs(MarkToSpeakEvent typeParameter, bool active)
            {
                type = typeParameter;
                dueTime = 0;
                currentTime = 0;
                markToSpeak = active;
            }
            public MarkToSpeakEvent Event
            {
                get { return type; }
                set { type = value; }
            }
            public long DueTime
            {
                get { return dueTime; }
                set { dueTime = value; }
            }
            public long CurrentTime
            {
                get { return currentTime; }
                set { currentTime = value; }
            }
            public bool Active
            {
                get { return markToSpeak; }
                set { markToSpeak = value; }
            }
        }

        public enum MarkToSpeakMode
        {
            None,
            Manual,
            Proportional
        }

        public enum MarkToSpeakEvent
        {
            None,
            SpeakTimerStart,
            SpeakTimerEnd,
            ProportionalSpeakTimerDue,
            ProportionalSpeakTimerCurrent,
            ManualSpeakTimerCurrent
        }

        #region Operations
        /// <summary>
        /// Does nothing unless Active is true. The timer's due time is zero, so its first tick runs
        /// at once on a pool thread and can reach subscribers before or alongside SpeakTimerStart.
        /// </summary>
        public void StartSpeak()
        {
            if (Active)
            {
                timerCounter = 0;
                mtsTimer = new Timer(timerDelegate, null, 0, TIMERINTERVAL);  
                Callback(new MarkToSpeakCallbackEventArgs(MarkToSpeakEvent.SpeakTimerStart)); 
            }
        }

        /// <summary>
        /// Raises SpeakTimerEnd even when no timer was started.
        /// </summary>
        public void StopSpeak()
        {
            if (mtsTimer != null)
                mtsTimer.Dispose();
            Callback(new MarkToSpeakCallbackEventArgs(MarkToSpeakEvent.SpeakTimerEnd));      
            
        }
        #endregion
        private void timerCallback(Object stateInfo)
        {
            long dueTime;
            
            // With Time 10000 and 80 percent, dueTime is 8000: ticks at 0 through 7000 report
            // ProportionalSpeakTimerCurrent with due 8000, and every tick from 8000 on reports
            // ProportionalSpeakTimerDue.
            if (Mode == MarkToSpeakMode.Proportional)
                dueTime = (int)(Time * TimePersentage / 100);                
            else
                dueTime = 0;

            if ((dueTime > 0) && (timerCounter >= dueTime))
            {
                Callback(new MarkToSpeakCallbackEventArgs(MarkToSpeakEvent.ProportionalSpeakTimerDue));                    
            }
            else
            {
                // A zero due time, from None or Manual mode or from a proportional product below
                // 100 that integer division truncates to zero, reports ManualSpeakTimerCurrent
                // with the counter only.
                if (dueTime == 0)
                    Callback(new MarkToSpeakCallbackEventArgs(MarkToSpeakEvent.ManualSpeakTimerCurrent, (long)timerCounter));
                else
                    Callback(new MarkToSpeakCallbackEventArgs(MarkToSpeakEvent.ProportionalSpeakTimerCurrent, (long)timerCounter, dueTime));
            }
            // Advanced after the event is raised, so the first tick reports 0.
            timerCounter += TIMERINTERVAL;
        }  

        /// <summary>
        /// Handlers run synchronously on the raising thread, so a slow handler delays that tick.
        /// </summary>
        private void Callback(MarkToSpeakCallbackEventArgs e)
        {
            // The event markToSpeakCallback is multicast, 
            // Each Callback event will be raised to all subscribed users.
            // Invocation raised only if someone is subscribed...
            if (markToSpeakCallback != null)
                markToSpeakCallback(this, e);
        }               
    }


}
