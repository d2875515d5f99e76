using System.Collections.Generic;

namespace Pridelio.Shared
{
    /// <summary>
    /// The outcome of one licence process, as the activation tool hands it to the application.
    /// A new result counts as successful with no error (0/0) until a step sets otherwise.
    /// </summary>
    public class ValidationResult
    {
        public LicenseProcessType ProcessType { get; set; }

        public ProcessStatus ProcessStatus { get; set; }

        public bool Result { get; set; }

        public int ErrorCode { get; set; }

        public int ErrorSubCode { get; set; }

        public int InstallationID { get; set; }

        /// <summary>
        /// Paths of the licence files that passed every check.
        /// </summary>
        public List<string> Licenses { get; set; }

        public ValidationResult()
        {
            Result = true;
        }
    }
}
