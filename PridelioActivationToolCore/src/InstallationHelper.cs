/*
 * Keeps the registry of installations, each pairing an InstallationId with the path of its license
 * file, as a binary-serialized List<Installation> stored Base64-encoded in the single file at
 * ConfigurationHelper.InstallationsFilePath. GetAll reads the whole registry afresh on every call
 * and SaveAll rewrites it whole, so AddOrUpdate, SaveAllForProducts and RemoveAll are each a read,
 * an in-memory change and a full write. Contains, RemoveIfContains, GetOneById and the projection
 * helpers work only on lists the caller passes in and save nothing. Product membership comes from
 * opening each installation's file and reading its swid element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using Pridelio.ActivationTool.Exceptions;

namespace Pridelio.ActivationTool.Core
{
    internal class InstallationHelper
    {
        private const string installationWasRemovedMessageTemplate = "Installation {0} was removed.";
        private readonly ConfigurationHelper configurationHelper;
        private readonly InstallationStorage installationStorage;

        internal InstallationHelper(ConfigurationHelper configurationHelper, InstallationStorage installationStorage)
        {
            this.configurationHelper = configurationHelper;
            this.installationStorage = installationStorage;
        }

        /// <summary>
        /// Reads the file as text, decodes Base64 and deserializes through the restricting binder.
        /// Any exception from reading, decoding, deserializing or the cast leaves the result empty,
        /// so a following SaveAll replaces an unreadable registry with a fresh list.
        /// </summary>
        internal virtual List<Installation> GetAll()
        {
            List<Installation> installations = new List<Installation>();
            try
            {
                using (MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(installationStorage.ReadAllText(configurationHelper.InstallationsFilePath))))
                {
                    BinaryFormatter binaryFormatter = new BinaryFormatter();
                    // Limits which types the stream may name; a foreign type throws
                    // SerializationException, which the catch below turns into an empty list.
                    binaryFormatter.Binder = new InstallationListBinder();
                    installations.AddRange((List<Installation>)binaryFormatter.Deserialize(memoryStream));
                }
            }
            catch (Exception) //инфу об ошибке не отдаем для того чтоб пользователь мог создать новую инсталляцию при поломке текущей
            {
            }

            return installations;
        }

        /// <summary>
        /// Keeps entries whose file's swid text is one of swids, in registry order. Each entry
        /// costs one file read and XML parse. An entry whose file cannot be read or lacks a swid
        /// element makes GetSWID throw ErrorCodeException, which aborts the whole call rather than
        /// skipping that entry.
        /// </summary>
        internal virtual List<Installation> GetAllForProduct(IEnumerable<string> swids)
        {
            var swidList = new List<string>(swids);
            List<Installation> installations = GetAll();
            List<Installation> productInstallations = new List<Installation>();

            foreach (Installation installation in installations)
            {
                if (swidList.Contains(GetSWID(installation)))
                    productInstallations.Add(installation);

            }

            return productInstallations;
        }

        /// <summary>
        /// Reads the registry once and returns one result per id, in the order of ids. An unmatched
        /// id yields a null at its position, and a repeated id yields the same object twice.
        /// </summary>
        internal virtual List<Installation> GetAllByIds(IEnumerable<int> ids)
        {
            List<Installation> installations = new List<Installation>();

            List<Installation> allInstallations = GetAll();
            foreach (int id in ids)
            {
                installations.Add(GetOneById(allInstallations, id));
            }

            return installations;
        }

        /// <summary>
        /// Linear search returning the first entry with this id, or null; a later entry with the
        /// same id is never returned.
        /// </summary>
        internal virtual Installation GetOneById(List<Installation> installations, int installationId)
        {
            Installation installation = null;
            foreach (Installation installation1 in installations)
            {
                if (installation1.InstallationId == installationId)
                {
                    installation = installation1;
                    break;
                }
            }

            return installation;
        }

        internal virtual List<int> GetAllIds(List<Installation> installations)
        {
            List<int> ids = new List<int>();
            foreach (Installation installation in installations)
            {
                ids.Add(installation.InstallationId);
            }

            return ids;
        }

        /// <summary>
        /// Replaces one product set's slice of the registry: entries whose swid is in swids are
        /// dropped, the given installations are appended and everything is saved. Example: registry
        /// {1:A, 2:B, 3:A}, swids {A}, installations {3', 4} gives {2, 3', 4}.
        /// </summary>
        internal virtual void SaveAllForProducts(IEnumerable<Installation> installations, IEnumerable<string> swids)
        {
            List<Installation> ignoreInstallations = GetAll();
            List<Installation> products = GetAllForProduct(swids);
            // Removal matches by InstallationId, so an entry of another product that shares an id
            // with a product entry is dropped as well.
            List<Installation> reducedInstallations = GetAllFromListExcept(ignoreInstallations, products);
            reducedInstallations.AddRange(installations);
            SaveAll(reducedInstallations);
        }

        /// <summary>
        /// Parses the installation's file as XML and returns the text of the first element named
        /// swid anywhere in it. When there is none, the node list indexer returns null and reading
        /// InnerText throws, which is wrapped like a read or parse failure.
        /// </summary>
        private string GetSWID(Installation installation)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(installationStorage.ReadAllText(installation.Path));
                return xmlDoc.GetElementsByTagName("swid")[0].InnerText;
            }
            catch (Exception ex)
            {
                throw new ErrorCodeException(5,
                    300,
                    "Can not read swid from installation file.",
                    ex);
            }
        }

        /// <summary>
        /// Serializes the sequence as passed. GetAll casts the result back to
        /// List&lt;Installation&gt;, and its binder admits only that list, Installation and
        /// Installation[], so every caller here passes a List&lt;Installation&gt;.
        /// </summary>
        internal virtual void SaveAll(IEnumerable<Installation> installations)
        {
            try
            {
                MemoryStream memoryStream = new MemoryStream();
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(memoryStream, installations);
                installationStorage.WriteAllText(configurationHelper.InstallationsFilePath, Convert.ToBase64String(memoryStream.GetBuffer()));
            }
            catch (ErrorCodeException)
            {
                // Lets codes raised by the storage keep their own values instead of being
                // rewrapped with 508.
                throw;
            }
            catch (Exception ex)
            {
                throw new ErrorCodeException(5, 508, "Can not save installation file.", ex);
            }
        }

        /// <summary>
        /// Copies only Path onto the first existing entry with the same id, or else appends the
        /// object itself, then rewrites the whole registry.
        /// </summary>
        internal virtual void AddOrUpdate(Installation installation)
        {
            List<Installation> installations = GetAll();
            Installation targetInstallation = GetOneById(installations, installation.InstallationId);
            if (targetInstallation != null)
            {
                targetInstallation.Path = installation.Path;
            }
            else
            {
                installations.Add(installation);
            }

            SaveAll(installations);
        }

        /// <summary>
        /// Deletes the registry file when GetAll finds no entries. This also covers an unreadable
        /// file, since GetAll then returns an empty list.
        /// </summary>
        internal virtual void ClearIfEmpty()
        {
            if (GetAll().Count == 0)
            {
                try
				{
                    installationStorage.Delete(configurationHelper.InstallationsFilePath);
                }
                catch (Exception ex)
                {
                    throw new ErrorCodeException(5, 504, "Can not delete installation file.", ex);
                }
            }
        }

        internal virtual bool Contains(List<Installation> installations, int installationId)
        {
            return GetOneById(installations, installationId) != null;
        }

        /// <summary>
        /// Removes only the first entry with this id from the caller's list in memory; nothing is
        /// written.
        /// </summary>
        internal virtual void RemoveIfContains(List<Installation> installations, int installationId)
        {
            Installation installation = GetOneById(installations, installationId); ;
            if (installation != null)
                installations.Remove(installation);
        }

        internal virtual List<string> GetPathes(IEnumerable<Installation> installations)
        {
            List<string> pathes = new List<string>();
            foreach (Installation installation in installations)
            {
                pathes.Add(installation.Path);
            }

            return pathes;
        }

        /// <summary>
        /// Set difference by InstallationId that keeps source order and compares each source entry
        /// against every exception. Example: source ids {1, 2, 3} and exception ids {2, 5} give {1,
        /// 3}; duplicate ids in source are all kept or all dropped together.
        /// </summary>
        internal virtual List<Installation> GetAllFromListExcept(IEnumerable<Installation> source, IEnumerable<Installation> exceptionInstallations)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (exceptionInstallations == null)
                throw new ArgumentNullException("exceptionInstallations");

            List<Installation> resultList = new List<Installation>();
            foreach (Installation installationSource in source)
            {
                bool isException = false;
                foreach (Installation installationException in exceptionInstallations)
                {
                    if (installationSource.InstallationId.Equals(installationException.InstallationId))
                    {
                        isException = true;
                        break;
                    }
                }

                if (!isException)
                    resultList.Add(installationSource);
            }
            return resultList;
        }

        /// <summary>
        /// Matches by id rather than by reference, so entries read in an earlier call can be
        /// passed; the registry is rewritten even when nothing matched.
        /// </summary>
        internal virtual void RemoveAll(IEnumerable<Installation> installations)
        {
            SaveAll(GetAllFromListExcept(GetAll(), installations));
        }

        internal virtual void CreateDirectoryAndCheckAccessRights()
        {
            if (!installationStorage.CreateDirectoryForFileAndCheckDirectoryAccessRights(configurationHelper.InstallationsFilePath))
                throw new ErrorCodeException(5, 519);
        }

        /// <summary>
        /// Resolves each type named in the stream with Type.GetType and accepts exactly three
        /// types. Anything else, including a name that resolves to null, throws
        /// SerializationException and stops deserialization.
        /// </summary>
        private sealed class InstallationListBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(string.Format(CultureInfo.InvariantCulture, "{0}, {1}", typeName, assemblyName));
                if (type == typeof(List<Installation>) || type == typeof(Installation) || type == typeof(Installation[]))
                    return type;

                throw new SerializationException(string.Format(CultureInfo.InvariantCulture, "Type {0} is not allowed.", typeName));
            }
        }
    }
}
