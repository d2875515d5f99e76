namespace Pridelio.Shared
{
    /// <summary>
    /// What the activation tool calls back on the application that started it.
    /// </summary>
    public interface IApplicationSharedAction
    {
        /// <summary>
        /// Receives the result of each licence process the tool ran.
        /// </summary>
        void LicenseValidationResult(ValidationResult result);

        /// <summary>
        /// The product SWIDs the application asks the tool about.
        /// </summary>
        string[] GetSWIDs();
    }
}
