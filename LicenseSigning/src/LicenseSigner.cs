/*
 * A console tool signs an XML license file in place with an enveloped XML digital signature, using
 * an RSA key pair kept in a named machine-level key container. Main builds one LicenseSigner, then
 * signs the file, then widens the file's access rights. The constructor makes sure the machine key
 * directory exists and starts a FileSystemWatcher on it before opening the key container. Creating
 * the container writes a key file, and the watcher's handler gives that file broader read/write
 * access. The two signing overloads, AddXmlSignature and the permission helpers are called only in
 * that sequence.
 */
using System;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using Microsoft.Win32.Security;

[assembly: System.Reflection.AssemblyVersion("5.31.10509.0")]
namespace LicenseSigning
{
	class LicenseSigner
	{
        /// <summary>
        /// Begins with a backslash so plain concatenation onto the CommonApplicationData path gives
        /// a full directory path.
        /// </summary>
        private const string MACHINE_KEY_STORE_PATH = "\\Microsoft\\Crypto\\RSA\\MachineKeys";
        /// <summary>
        /// The same container name is opened on every run, so every license is signed with the same
        /// persisted key pair.
        /// </summary>
        private const string KEY_CONTAINER_NAME = "PRIDELIOLicenseClient";

		/// <summary>
		/// Enabled in the constructor and disabled by OnKeyCreate after the first created file
		/// owned by the process token's owner.
		/// </summary>
		FileSystemWatcher watcher;
		private RSA rsa; // The RSA Key used to sign the license file

        [STAThread]
        static int Main(string[] args)
		{
			System.Console.WriteLine("");
			System.Console.WriteLine("PRIDELIO License Signing Tool");
			System.Console.WriteLine("Copyright (C) 2008 PRIDELIO Corporation. All rights reserved.");

			// Exit codes are 1 for missing arguments, 2 for any failure while constructing or
			// signing, and 0 for success.
			if (args.Length == 0)
			{
				System.Console.WriteLine("");
				System.Console.WriteLine("Usage: SignLicense xmlfile");
				System.Console.WriteLine("");
				return 1;
			}

			try
			{
				System.Console.WriteLine("-------------------------------------------------------------");

				LicenseSigner signVerify = new LicenseSigner();

				signVerify.SignXmlFile(args[0]);

				// Runs only after the signed file has been saved. It grants World GENERIC_ALL on
				// the license file. This step catches its own errors, so it never sends Main to
				// the failure path.
				signVerify.SetFileAccessPermission(args[0]);
			}
			catch
			{
				System.Console.WriteLine("");
				System.Console.WriteLine("SignLicense execution failed.");
				System.Console.WriteLine("");
				return 2;
			}

			System.Console.WriteLine("");
			System.Console.WriteLine("SignLicense execution completed.");
			System.Console.WriteLine("");
			return 0;
		}

		/// <summary>
		/// Order matters here. The watcher must be raising events before GetRSAMachineKey runs, or
		/// the key file created for a new container would be missed.
		/// </summary>
		private LicenseSigner()
		{
            // The directory is created and given the World ACE only when it is missing. An
            // existing directory keeps its current rights.
            if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + MACHINE_KEY_STORE_PATH) == false)
            {
                try
                {
                    Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + MACHINE_KEY_STORE_PATH);
                    SetFileAccessPermission(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + MACHINE_KEY_STORE_PATH);
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("Directory setup failed. " + e.Message);
                    // Rethrown, so a setup failure reaches Main's catch and produces exit code 2.
                    throw;
                }
            }

            // Create a FileSystemWatcher object so that we can monitor what is happening to the key store
            watcher = new FileSystemWatcher(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + MACHINE_KEY_STORE_PATH);

            // Watch for create file
            watcher.Created += new FileSystemEventHandler(OnKeyCreate);

			// Begin watching.
            watcher.EnableRaisingEvents = true;

			// Get the key from the machine key container
			this.rsa = GetRSAMachineKey(KEY_CONTAINER_NAME);
		}
		
		/// <summary>
		/// Uses the machine key store and the signature key slot. Constructing the provider opens
		/// the named container, and creates it with a new key pair when it is absent.
		/// </summary>
		private RSA GetRSAMachineKey(string keyContainerName)
		{
            CspParameters csp = new CspParameters(1);
            csp.Flags = CspProviderFlags.UseMachineKeyStore;
            csp.KeyContainerName = keyContainerName;
            csp.KeyNumber = (int)KeyNumber.Signature;

            try
            {
                System.Console.WriteLine("Getting crypto keys ...");
                RSACryptoServiceProvider rsaKey = new RSACryptoServiceProvider(csp);
                return rsaKey;
            }
            catch (CryptographicException e)
            {
                System.Console.WriteLine("GetRSAMachineKey failed. " + e.Message);
                throw;
            }
        }
		
		// Sign the license file
		private void SignXmlFile(string xmlFile)
		{
			// Sign the xml file using the public/private key pairs
			this.SignXmlFile(xmlFile, this.rsa);
		}
		
		// Sign xml file using private key
		private void SignXmlFile(string xmlFile, RSA keyRSA)
		{
		    try
		    {
				System.Console.WriteLine("Adding signature to " + xmlFile + " ...");

                XmlDocument doc = new XmlDocument();
                // Whitespace is kept as loaded. The saved text then matches the bytes that were
                // digested, and a verifier loading with the same setting computes the same digest.
                doc.PreserveWhitespace = true;
                doc.Load(xmlFile);

				AddXmlSignature(doc, keyRSA);
                // Saving happens last, so a load or signing failure leaves the original file
                // unchanged. On success the file is overwritten in place.
                doc.Save(xmlFile);

				System.Console.WriteLine("Signature added.");
            }
			catch (Exception e)
			{
				System.Console.WriteLine("AddXmlSignature fails. " + e.Message.ToString());
				throw;
			}
		}

		// Create the XML signature element for the license file
        private void AddXmlSignature(XmlDocument Doc, RSA Key)
        {
			if (Doc == null)
				throw new ArgumentException("Doc");
			if (Key == null)
				throw new ArgumentException("Key");

			// The reference covers the whole document. The computed Signature element is imported
			// into Doc, because GetXml returns a node owned by another document, and is then
			// appended under the root element.
			System.Console.WriteLine("Creating XML signature element ...");

            // Create a SignedXml object.
            SignedXml signedXml = new SignedXml(Doc);
            signedXml.SigningKey = Key;
            
            // Create a reference to be signed.
            Reference reference = new Reference();
            // An empty URI selects the entire containing document.
            reference.Uri = "";  // pointing to this document

            // Add an enveloped transformation to the reference.
            XmlDsigEnvelopedSignatureTransform env = new XmlDsigEnvelopedSignatureTransform();
            // Leaves the Signature element out of the digest. It is added inside the very document
            // it signs, and without this transform the digest would change once it was appended.
            reference.AddTransform(env);

            // Add the reference to the SignedXml object.
            signedXml.AddReference(reference);

            // Compute the signature.
            signedXml.ComputeSignature();

            // Construct the signature element.
            XmlElement xmlDigitalSignature = signedXml.GetXml();

            // Append the element to the XML document.
            Doc.DocumentElement.AppendChild(Doc.ImportNode(xmlDigitalSignature, true));

			System.Console.WriteLine("XML signature element created.");
        }

        private void SetFileAccessPermission(string fileOrDirPath)
        {
            // Default grant is World with GENERIC_ALL.
            SetFileAccessPermission(fileOrDirPath, Sids.World, AccessType.GENERIC_ALL);
        }

        private void SetFileAccessPermission(string fileOrDirPath, Sid userOrGroupSid, AccessType grantedAccess)
        {
            // Reads the DACL, adds one allow ACE and writes it back. Any exception is only
            // printed, so callers never see a failure.
            try
            {
                // Get DACL
                SecurityDescriptor sd = SecurityDescriptor.GetFileSecurity(fileOrDirPath, SECURITY_INFORMATION.DACL);
                Dacl accessControlList = sd.Dacl;
                // The inheritance flags let children of a directory inherit the ACE. On a plain
                // file they have no inheriting children to affect.
                accessControlList.AddAce(new AceAccessAllowed(userOrGroupSid, grantedAccess, AceFlags.CONTAINER_INHERIT_ACE | AceFlags.OBJECT_INHERIT_ACE));
                sd.SetDacl(accessControlList);
                sd.SetFileSecurity(fileOrDirPath, SECURITY_INFORMATION.DACL);
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Failed setting file access permission. " + e.Message.ToString());
            }
        }

        private bool IsFileOwner(string fileOrDirPath)
        {
            try
            {
                // Get user/group owner of the file
                SecurityDescriptor securityDescriptor = SecurityDescriptor.GetFileSecurity(fileOrDirPath, SECURITY_INFORMATION.OWNER);
                Sid fileOwnerId = securityDescriptor.Owner;

                // Get owner of current app process
                AccessToken appToken = AccessTokenProcess.TryOpenToken(Process.GetCurrentProcess().Id, TokenAccessType.TOKEN_QUERY | TokenAccessType.TOKEN_QUERY_SOURCE);
                // The owner SID from the current process's access token is compared with the
                // file's owner SID.
                Sid runningUserId = appToken.Owner;

                // Compare the owners
                if (runningUserId.Equals(fileOwnerId) == true)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Failed detecting file owner for " + fileOrDirPath);
                System.Console.WriteLine(e.Message.ToString());
            }

            // Reached on a SID mismatch or on any exception, so an unreadable file counts as not
            // owned.
            return false;
        }

        // Define a Created event handler
        private void OnKeyCreate(object sender, FileSystemEventArgs e)
        {
            // Fires for any file created in the key directory, not only this container's file.
            // Files whose owner does not match are skipped and watching continues.
            System.Console.WriteLine("Detected key create " + e.Name.ToString());

            // Ensure that user can access created key if the file is own by the user
            if (IsFileOwner(e.FullPath) == true)
            {
                // Grant everyone read and write access to the key that has just been created
                SetFileAccessPermission(e.FullPath, Sids.World, AccessType.GENERIC_READ | AccessType.GENERIC_WRITE);
                
                // Stop watching to avoid an infinite loop
                watcher.EnableRaisingEvents = false;
            }
        }
	}
}
