/*
 * Stores the installation registry through AccessibleFileStorage and turns any exception from
 * directory creation into ErrorCodeException(5, 516), without the inner exception.
 */
using System;
using Pridelio.ActivationTool.Exceptions;

namespace Pridelio.ActivationTool.Core
{
    public class InstallationStorage : AccessibleFileStorage
    {
        protected override void EnsureDirectoryExistence(string path, bool isFile)
        {
            try
            {
                base.EnsureDirectoryExistence(path, isFile);
            }
            catch (Exception)
            {
                throw new ErrorCodeException(5, 516);
            }
        }
    }
}
