using System;
using System.IO;

namespace Pridelio.ActivationTool.Core
{
    /// <summary>
    /// File access for the licence store. Writing creates the file's folder first; the folder
    /// checks report whether this process may create files there.
    /// </summary>
    public class AccessibleFileStorage
    {
        internal virtual string ReadAllText(string path)
        {
            return File.ReadAllText(path);
        }

        internal virtual byte[] ReadAllBytes(string path)
        {
            return File.ReadAllBytes(path);
        }

        internal virtual void WriteAllText(string path, string contents)
        {
            EnsureDirectoryExistence(path, true);
            File.WriteAllText(path, contents);
        }

        internal virtual void WriteAllBytes(string path, byte[] bytes)
        {
            EnsureDirectoryExistence(path, true);
            File.WriteAllBytes(path, bytes);
        }

        internal virtual bool Exists(string path)
        {
            return File.Exists(path);
        }

        internal virtual void Delete(string path)
        {
            File.Delete(path);
        }

        internal virtual bool CreateDirectoryAndCheckAccessRights(string directory)
        {
            EnsureDirectoryExistence(directory, false);
            return CanWrite(directory);
        }

        internal virtual bool CreateDirectoryForFileAndCheckDirectoryAccessRights(string filePath)
        {
            EnsureDirectoryExistence(filePath, true);
            return CanWrite(Path.GetDirectoryName(Path.GetFullPath(filePath)));
        }

        protected virtual void EnsureDirectoryExistence(string path, bool isFile)
        {
            Directory.CreateDirectory(isFile ? Path.GetDirectoryName(Path.GetFullPath(path)) : path);
        }

        /// <summary>
        /// Creates and deletes a probe file in the folder.
        /// </summary>
        private static bool CanWrite(string directory)
        {
            string probe = Path.Combine(directory, Guid.NewGuid().ToString("N") + ".tmp");
            try
            {
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
