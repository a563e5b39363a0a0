using System;

namespace Gartelix.Errors
{
    /// <summary>
    /// Define a class object that can hold on to information about an error or exception in the application, this should be the minimal requirement of information about an error to ensure highest level of fidelity in the log output
    /// </summary>
    public class AppError
    {
        /// <summary>
        /// Read-only after construction; there are no setters.
        /// </summary>
        private String str_file;          //File name with prototype macro usage
        private String str_function;      //localized function for debugging
        private String str_error;         //object to describe the error itself
        private errorSeverity_e e_severity;      //relative importance or sanity with which the error occurred
        private DateTime dt_errorTime;    //timestamp for the error itself

        public String File
        {
            get
            {
                return this.str_file;
            }
        }

        public String Function
        {
            get
            {
                return this.str_function;
            }
        }

        public String Error
        {
            get
            {
                return this.str_error;
            }
        }

        /// <summary>
        /// Returned as the enum's name, for example "High", not its number.
        /// </summary>
        public String Severity
        {
            get
            {
                return this.e_severity.ToString();
            }
        }

        /// <summary>
        /// Formatted with the current culture each time it is read.
        /// </summary>
        public String Time
        {
            get
            {
                return this.dt_errorTime.ToString();
            }
        }

        /// <summary>
        /// Primary constructor for the AppError object
        /// </summary>
        /// <param name="str_errorFile">Proper file name for the error to appear</param>
        /// <param name="str_errorFunction">Name of the logical function were this error occurred</param>
        /// <param name="str_errorCode">String describing the error, or what happened to cause it</param>
        /// <param name="e_errorSeverity">A value of errorSeverity_e defining the data importance of the error</param>
        public AppError(string str_errorFile, string str_errorFunction, string str_errorCode, errorSeverity_e e_errorSeverity)
        {
            this.str_file = str_errorFile;
            this.str_function = str_errorFunction;
            this.str_error = str_errorCode;
            this.e_severity = e_errorSeverity;
            // The time the AppError is created, which can be later than the moment the fault
            // happened.
            this.dt_errorTime = DateTime.Now; //timestamp immediately
        }

        /// <summary>
        /// One line with the error's time, file, function, error and severity
        /// </summary>
        public override string ToString()
        {
            return String.Format("<{0}> <{1}> <{2}> <{3}> <{4}>", this.Time, this.File, this.Function, this.Error, this.Severity);
        }
    }
}
