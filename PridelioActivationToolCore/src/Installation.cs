using System;

namespace Pridelio.ActivationTool.Core
{
    /// <summary>
    /// One activated token on this machine: its installation id and the path of its licence file.
    /// Kept in the installations file with the BinaryFormatter.
    /// </summary>
    [Serializable]
    public class Installation
    {
        public Installation(int installationId, string path)
        {
            InstallationId = installationId;
            Path = path;
        }

        public int InstallationId { get; set; }

        public string Path { get; set; }
    }
}
