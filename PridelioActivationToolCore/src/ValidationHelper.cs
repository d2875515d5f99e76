namespace Pridelio.ActivationTool.Core
{
    /// <summary>
    /// Checks of what the user types before it goes into a request.
    /// </summary>
    internal class ValidationHelper
    {
        /// <summary>
        /// A token is accepted when it holds any non-blank text; the web service judges the rest.
        /// </summary>
        internal virtual bool IsTokenValid(string token)
        {
            return !string.IsNullOrWhiteSpace(token);
        }
    }
}
