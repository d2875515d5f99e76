/*
 * Stores license files through AccessibleFileStorage and turns any exception from directory
 * creation into ErrorCodeException(5, 507), without the inner exception.
 */
using System;
using Pridelio.ActivationTool.Exceptions;

namespace Pridelio.ActivationTool.Core
{
    public class LicenseStorage : AccessibleFileStorage
    {
        protected override void EnsureDirectoryExistence(string path, bool isFile)
        {
            try
            {
                base.EnsureDirectoryExistence(path, isFile);
            }
            catch (Exception)
            {
                throw new ErrorCodeException(5, 507);
            }
        }
    }
}
