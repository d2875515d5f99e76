using Pridelio.ActivationTool.Exceptions;
using Pridelio.Shared;

namespace Pridelio.ActivationTool.Extensions
{
    internal static class ValidationResultExtensions
    {
        /// <summary>
        /// Marks the result failed with the exception's codes.
        /// </summary>
        internal static void InitValidationResultFromException(this ValidationResult validationResult, ErrorCodeException exception)
        {
            validationResult.Result = false;
            validationResult.ErrorCode = exception.ErrorCode;
            validationResult.ErrorSubCode = exception.ErrorSubCode;
        }
    }
}
