using Gartelix.Errors;
using Gartelix;
using System.IO;
using System;
using System.Windows.Forms;
using System.Collections.Generic;


namespace Gartelix.Logging
{
    /// <summary>
    /// Defines a static log object to use and display log information for the application
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// When null, entries go only to the buffer and the file.
        /// </summary>
        private static RichTextBox rtb_log = null;
        /// <summary>
        /// Flushed on every write, so the file holds each entry as it is recorded.
        /// </summary>
        private static StreamWriter sw_streamOutput = null;
        /// <summary>
        /// Set by EnableTimestamps but never read by this class; Record always stamps the entry.
        /// </summary>
        private static Boolean flg_timestampsEnabled = false;
        /// <summary>
        /// Keeps the last 100000 entries; older ones are overwritten once it wraps.
        /// </summary>
        private static CircularBuffer<String> circular_str_logStrings = new CircularBuffer<String>(100000);

        /// <summary>
        /// Enable or disable timestamps in the log output
        /// </summary>
        /// <param name="flg_enable">Enabled with true, disabled with false</param>
        public static void EnableTimestamps(Boolean flg_enable)
        {
            flg_timestampsEnabled = flg_enable;
        }

        /// <summary>
        /// Clear the log window
        /// </summary>
        public static void Clear()
        {
            // Replacing the buffer discards all queued entries; the file keeps everything and only
            // gets a marker line. The field is never null, so a Record on another thread still
            // has a buffer.
            circular_str_logStrings = new CircularBuffer<string>(100000);

            if (rtb_log != null)
            {
                // ClearText comes from RichTextBoxExtensions.
                rtb_log.ClearText();
            }

            if (sw_streamOutput != null)
            {
                // Timestamped as a short time, unlike Record's full date stamp.
                sw_streamOutput.WriteLine("[" + DateTime.Now.ToShortTimeString() + "] CLEAR LOG CALLED BY OWNER, FOOLISH MONKEY");
            }
        }

        /// <summary>
        /// Set the richtextbox control to record logging too
        /// </summary>
        /// <param name="rtb_newlog">the richtextbox to set</param>
        public static void SetLogTextbox(RichTextBox rtb_newlog)
        {
            // Passing null turns off window output.
            rtb_log = rtb_newlog;
        }

        /// <summary>
        /// Set the file to stream output to on the local machine
        /// </summary>
        /// <param name="str_file">The path and file to the new log output file</param>
        public static void SetLogFile(String str_file)
        {
            //open the file and set a stream object for it - logs should always be in read/write mode
            try
            {
                // Opens in append mode, so earlier runs' logs are kept; the previous writer, if
                // any, is replaced without being closed.
                sw_streamOutput = new StreamWriter(str_file, true) { AutoFlush = true };
            }
            catch(Exception er)
            {
                // A failure leaves the earlier writer, or none, in place and only informs the
                // user.
                MessageBox.Show("Raised an exception trying to open the file [" + str_file + "] for an output log\n\n" + er.Message, "Error");
            }
        }

        /// <summary>
        /// Record a new log entry in the control options expressed for this static log object
        /// </summary>
        /// <param name="str_logString">The string of text to record for logging</param>
        public static void Record(String str_logString)
        {
            // Example stamp: "[05032024.14:07:09] --> text".
            String str_temp = "[" + DateTime.Now.ToString("ddMMyyyy.HH:mm:ss") + "] --> " + str_logString;

            // log to the queue
            circular_str_logStrings.Add(str_temp);

            //log to the window if possible
            if (rtb_log != null)
            {

                // Record is called from worker threads, and AppendText must run on the control's
                // thread.
                if (rtb_log.InvokeRequired)
                {
                    // Invoke blocks the logging thread until the text has been appended; an empty
                    // message cannot reach the index check because the prefix is always present.
                    rtb_log.Invoke(new Action(() => { rtb_log.AppendText(str_temp); if (str_temp[str_temp.Length - 1] != '\n') { rtb_log.AppendText("\r\n"); } }));
                }
                else
                {
                    // The check on the last character adds exactly one line break only when the
                    // caller did not end the message with a line feed.
                    rtb_log.AppendText(str_temp);
                    if (str_temp[str_temp.Length - 1] != '\n')
                    {
                        rtb_log.AppendText("\r\n");
                    }
                }


            }

            //log to the file if possible
            if (sw_streamOutput != null)
            {
                // Files get WriteLine, so a message ending in "\r\n" leaves a blank line in the
                // file.
                sw_streamOutput.WriteLine(str_temp);
            }
        }

        /// <summary>
        /// Skipping adding \n support for the applications custom error class for file qualification
        /// </summary>
        /// <param name="err_newError">The error object to call tostring on and record that information to the log mechanisms</param>
        public static void Record(AppError err_newError)
        {
            // The buffer keeps ToString's form, while the window and file get the meta line below.
            String str_temp = "[" + DateTime.Now.ToShortTimeString() + "] --> " + err_newError.ToString() + "\r\n";

            // log to the queue
            circular_str_logStrings.Add(str_temp);

            // Example: "<Main.cs> <Load> <timeout> <High>".
            String str_meta = String.Format("<{0}> <{1}> <{2}> <{3}>\r\n", err_newError.File, err_newError.Function, err_newError.Error, err_newError.Severity);

            //log to the window if possible
            if (rtb_log != null)
            {
                // Marshalled through ThreadLibrary instead of the inline Invoke used by the string
                // overload.
                ThreadLibrary.AppendText(rtb_log, str_meta);
            }

            //log to the file if possible
            if (sw_streamOutput != null)
            {
                sw_streamOutput.Write(str_meta);
            }
        }

        /// <summary>
        /// Concatenates the data logged to date and returns it as a list of strings
        /// </summary>
        /// <returns></returns>
        public static List<String> GetConcatenatedLog()
        {
            // Drains the buffer: every entry returned is removed, so a second call returns only
            // newer entries.
            List<String> lst_ret = new List<string>();

            while (true)
            {
                // The loop stops at the first empty slot, which is null when T is string.
                String str_retCheck = circular_str_logStrings.Remove();

                if (str_retCheck != null)
                {
                    lst_ret.Add(str_retCheck);
                }
                else
                {
                    // With a full buffer this stops at the slot for the next write, so the result
                    // is oldest to newest.
                    break;
                }
            }

            return lst_ret;
        }
    }

    /// <summary>
    /// Defines a log object to use and display log information for the application, its state is shared by all instances
    /// </summary>
    public class LocalLog
    {
        /// <summary>
        /// Static fields: every LocalLog instance shares one text box, one file and one buffer,
        /// separate from Log's.
        /// </summary>
        private static RichTextBox rtb_log = null;
        private static StreamWriter sw_streamOutput = null;
        private static Boolean flg_timestampsEnabled = false;
        private static CircularBuffer<String> circular_str_logStrings = new CircularBuffer<String>(100000);

        /// <summary>
        /// Each instance given arguments redirects output for all instances.
        /// </summary>
        public LocalLog(RichTextBox logBox = null, String outputFile = null)
        {
            // A null argument leaves the shared setting untouched rather than clearing it.
            if(logBox != null)
            {
                this.SetLogTextbox(logBox);
            }

            if(outputFile != null)
            {
                this.SetLogFile(outputFile);
            }
        }

        /// <summary>
        /// Enable or disable timestamps in the log output
        /// </summary>
        /// <param name="flg_enable">Enabled with true, disabled with false</param>
        public void EnableTimestamps(Boolean flg_enable)
        {
            LocalLog.flg_timestampsEnabled = flg_enable;
        }

        /// <summary>
        /// Clear the log window
        /// </summary>
        public void Clear()
        {
            LocalLog.circular_str_logStrings = new CircularBuffer<string>(100000);

            if (LocalLog.rtb_log != null)
            {
                LocalLog.rtb_log.ClearText();
            }

            if (LocalLog.sw_streamOutput != null)
            {
                LocalLog.sw_streamOutput.WriteLine("[" + DateTime.Now.ToShortTimeString() + "] CLEAR LOG CALLED BY OWNER, FOOLISH MONKEY");
            }
        }

        /// <summary>
        /// Set the richtextbox control to record logging too
        /// </summary>
        /// <param name="rtb_newlog">the richtextbox to set</param>
        public void SetLogTextbox(RichTextBox rtb_newlog)
        {
            LocalLog.rtb_log = rtb_newlog;
        }

        /// <summary>
        /// Set the file to stream output to on the local machine
        /// </summary>
        /// <param name="str_file">The path and file to the new log output file</param>
        public void SetLogFile(String str_file)
        {
            //open the file and set a stream object for it - logs should always be in read/write mode
            try
            {
                // Opens in overwrite mode, unlike Log, so each call truncates the file.
                LocalLog.sw_streamOutput = new StreamWriter(str_file, false) { AutoFlush = true };
            }
            catch (Exception er)
            {
                MessageBox.Show("Raised an exception trying to open the file [" + str_file + "] for an output log\n\n" + er.Message, "Error");
            }
        }

        /// <summary>
        /// Record a new log entry in the control options expressed for this static log object
        /// </summary>
        /// <param name="str_logString">The string of text to record for logging</param>
        public void Record(String str_logString)
        {
            // Only the buffer copy gets the prefix; the window and file versions are built
            // separately below.
            String str_temp = "[" + DateTime.Now.ToShortTimeString() + "] --> " + str_logString;

            // log to the queue
            circular_str_logStrings.Add(str_temp);

            //log to the window if possible
            if (rtb_log != null)
            {
                // Timestamps apply to the window only; the file never gets them.
                if (flg_timestampsEnabled)
                {
                    ThreadLibrary.AppendText(rtb_log, "[" + DateTime.Now.ToShortTimeString() + "] " + str_logString + "\r\n");
                }
                else
                {
                    ThreadLibrary.AppendText(rtb_log, str_logString + "\r\n");
                }
            }

            //log to the file if possible
            if (sw_streamOutput != null)
            {
                // The file gets the raw message, without time or prefix.
                sw_streamOutput.WriteLine(str_logString);
            }
        }

        /// <summary>
        /// Same output as Log's AppError overload but written to the shared LocalLog targets.
        /// </summary>
        public void Record(AppError err_newError)
        {
            // The buffer keeps ToString's form, while the window and file get the meta line below.
            String str_temp = "[" + DateTime.Now.ToShortTimeString() + "] --> " + err_newError.ToString() + "\r\n";

            // log to the queue
            circular_str_logStrings.Add(str_temp);

            // Example: "<Main.cs> <Load> <timeout> <High>".
            String str_meta = String.Format("<{0}> <{1}> <{2}> <{3}>\r\n", err_newError.File, err_newError.Function, err_newError.Error, err_newError.Severity);

            //log to the window if possible
            if (rtb_log != null)
            {
                // Marshalled through ThreadLibrary, since the caller may be a worker thread.
                ThreadLibrary.AppendText(rtb_log, str_meta);
            }

            //log to the file if possible
            if (sw_streamOutput != null)
            {
                // Write, not WriteLine, because the meta line already ends with "\r\n".
                sw_streamOutput.Write(str_meta);
            }
        }

        /// <summary>
        /// Concatenates the data logged to date and returns it as a list of strings
        /// </summary>
        /// <returns></returns>
        public List<String> GetConcatenatedLog()
        {
            // Empties the shared buffer, so entries read through one instance are gone for all of
            // them.
            List<String> lst_ret = new List<string>();

            while (true)
            {
                // Stops at the first empty slot, which is null when T is string.
                String str_retCheck = circular_str_logStrings.Remove();

                if (str_retCheck != null)
                {
                    lst_ret.Add(str_retCheck);
                }
                else
                {
                    // Reached once the buffer has no more entries to hand out.
                    break;
                }
            }

            return lst_ret;
        }
    }
}
