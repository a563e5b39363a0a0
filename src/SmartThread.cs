using System;
using System.Threading;

using System.Windows.Forms;
using Gartelix.Logging;

namespace Gartelix
{
    /// <summary>
    /// Runs a user function in a loop on a dedicated thread, with pause, stop and self-termination
    /// when the function returns true.
    /// </summary>
    public class SmartThread
    {
        //meta data
        private String str_threadName;      //informational name to identify this thread at runtime/run-context
        
        //status and control flags for this thread
        private Boolean flg_threadActive;       //is the thread active?
        /// <summary>
        /// Starts true so that the first Start is allowed; it reads as "not running" as well as
        /// "stop requested".
        /// </summary>
        private Boolean flg_threadTerminate;    //should the thread be terminated?
        /// <summary>
        /// Pausing skips calls to the function but keeps the loop and its sleep running.
        /// </summary>
        private Boolean flg_paused;             //should the thread be paused?

        //sleep timer for this thread
        private UInt32 u32_sleepPeriod;         //create a sleeping time interval for this thread in milliseconds, set to 0 to have the thread's function loop as a tight
                                                //memory access only situation

        //thread objects and delegates
        private Thread thread_activeThread;
        /// <summary>
        /// Called once per loop pass with obj_toUse; a true return ends the loop.
        /// </summary>
        private SmartThreadFunction delegate_function; //allow external access to a thread function, but wrap it in thread_execution to manage the state of the thread

        public String Name
        {
            get
            {
                return this.str_threadName;
            }
        }

        public Boolean Active
        {
            get
            {
                return this.flg_threadActive;
            }
        }

        public Boolean Terminating
        {
            get
            {
                return this.flg_threadTerminate;
            }
        }

        public Boolean Paused
        {
            get
            {
                return this.flg_paused;
            }
        }

        public UInt32 Sleep
        {
            get
            {
                return this.u32_sleepPeriod;
            }
        }

        /// <summary>
        /// Primary constructor for a smart thread
        /// </summary>
        /// <param name="str_name">The string name of the thread to be used for log entries and diagnostics</param>
        /// <param name="u32_sleep">Time in milliseconds to sleep between iterations of the thread function</param>
        public SmartThread(String str_name, UInt32 u32_sleep)
        {
            this.str_threadName = str_name;

            this.flg_threadActive = false;
            // True here means idle, which is the state Start checks before creating a thread.
            this.flg_threadTerminate = true;
            this.flg_paused = false;

            this.thread_activeThread = null;
            this.delegate_function = null;

            this.u32_sleepPeriod = u32_sleep;
        }

        // object handed to the thread function on each iteration
        private object obj_toUse = null;

        /// <summary>
        /// Start an instance of this thread
        /// </summary>
        /// <param name="delegate_threadFunction">An anonymous delegated function to use as the thread function</param>
        /// <returns>true on success, or failure otherwise</returns>
        public Boolean Start(SmartThreadFunction delegate_threadFunction, Object obj_passedIn = null, ThreadPriority e_priority = ThreadPriority.BelowNormal)
        {
            try
            {
                /* should we terminate? */
                if (this.flg_threadTerminate)
                {
                    /* yes */
                    /* first safety cleanup */
                    if (this.thread_activeThread != null)
                    {
                        // Drops the reference only; a previous thread still in its sleep or call
                        // sees that it was replaced and ends without another call.
                        this.thread_activeThread = null;
                    }

                    /* reset the thread function */
                    this.delegate_function = delegate_threadFunction;
                    this.obj_toUse = obj_passedIn;
                    // A new Thread is built on every Start because a Thread object cannot be
                    // started twice.
                    this.thread_activeThread = new Thread(this.thread_Execution);
                    this.thread_activeThread.Priority = e_priority;
                    
                }
                else
                {
                    /* no, we don't want to terminate the thread, so don't do anything with this at all! */
                    Log.Record("SmartThread::Start() -- Start called on an already running thread named [" + this.str_threadName + "]\r\n");
                    // Start is refused while the terminate flag is clear, that is while the loop
                    // is considered running.
                    return false;
                }

                // Flags are cleared before the thread starts, so its first check of the loop
                // condition sees "run".
                this.flg_paused = false;
                // Clearing this flag is what makes later Start calls return false until Stop or
                // the function ends the loop.
                this.flg_threadTerminate = false;
                this.thread_activeThread.Start();


            }
            catch(Exception er)
            {
                //what happened?
                Log.Record("EXCEPTION : SmartThread::Start() -- Exeception received ==> " + er.Message + "\r\n");
                // Shows a modal box on whatever thread called Start, in addition to the log entry.
                MessageBox.Show("EXCEPTION : SmartThread::Start() -- Exeception received ==> " + er.Message + "\r\n", "EXCEPTION (SmartThread)");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stop this thread
        /// </summary>
        public void Stop()
        {
            // Only sets the flag; the loop ends after the current sleep and call finish, so Stop
            // does not wait.
            this.flg_threadTerminate = true;
        }

        /// <summary>
        /// Pause this thread, note that this can cause deadlocks, if releases may not come in wise situations
        /// </summary>
        public void Pause()
        {
            // Takes effect at the next pass; a call already running is not interrupted.
            this.flg_paused = true;
        }

        /// <summary>
        /// Resume a thread once paused
        /// </summary>
        public void Resume()
        {
            this.flg_paused = false;
        }

        /// <summary>
        /// Basic Destructor
        /// </summary>
        ~SmartThread()
        {
            // Asks the loop to end, then spins until the worker clears its active flag.
            this.flg_threadTerminate = true;
            // Spins for as long as the worker thread is still running.
            while (this.flg_threadActive)
            {
                /* busy loop */
            }
        }

        /// <summary>
        /// This function is internal to the class but actually calls the delegated functions, all safety and exception handling occurs here
        /// The thread ends when the delegated function returns true
        /// </summary>
        private void thread_Execution()
        {
            // Marks the loop as running before the first pass.
            this.flg_threadActive = true;
            // Sleep comes before each call, so the first call is delayed by one period and a sleep
            // of 0 loops without pausing. A thread that a later Start has replaced stops here.
            while (!this.flg_threadTerminate && Thread.CurrentThread == this.thread_activeThread)
            {
                try
                {
                    if (this.u32_sleepPeriod != 0)
                    {
                        // The cast to int assumes the period is at most Int32.MaxValue
                        // milliseconds.
                        Thread.Sleep((int)this.u32_sleepPeriod);
                    }

                    if (!this.flg_paused && Thread.CurrentThread == this.thread_activeThread)
                    {

                        // The function receives the object Start was given.
                        if (this.delegate_function(obj_toUse) && Thread.CurrentThread == this.thread_activeThread)
                        {
                            // Ends the loop after this pass and leaves the terminate flag set, so
                            // Start may be called again; a replaced thread leaves it alone.
                            this.flg_threadTerminate = true;
                        }
                    }
                    
                }
                catch (Exception er)
                {
                    /* exception occurred - what happened?  :( */

                    //log the exception and output an error
                    Log.Record("EXCEPTION : SmartThread::thread_Execution() -- Exeception received ==> " + er.Message + "\r\n");
                    // Any exception from the function ends the thread and sets the terminate flag,
                    // so Start may be called again; a replaced thread leaves both flags alone.
                    if (Thread.CurrentThread == this.thread_activeThread)
                    {
                        this.flg_threadTerminate = true;
                        this.flg_threadActive = false;
                    }
                    return; //no Exception rethrow as this is a breaking possibility and will crash the application
                }

            }
            // Cleared on a normal exit so the finalizer's wait can finish; a replaced thread
            // leaves it to the thread that replaced it.
            if (Thread.CurrentThread == this.thread_activeThread)
                this.flg_threadActive = false;
        }
    }
}
