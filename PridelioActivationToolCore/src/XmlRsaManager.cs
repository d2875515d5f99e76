using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace Pridelio.ActivationTool.Core
{
    /// <summary>
    /// The vendor's RSA key on this side: licences must carry an XML signature made with the
    /// vendor's private key, and offline request files are encrypted for the vendor.
    /// </summary>
    internal class XmlRsaManager
    {
        /// <summary>
        /// The vendor's RSA public key as an &lt;RSAKeyValue&gt; string. The commit does not hold
        /// it; while it is empty no signature verifies and no request can be encrypted.
        /// </summary>
        private const string VendorPublicKey = "";

        /// <summary>
        /// True only for a document whose one enveloped signature checks out against the vendor's
        /// key; a missing key, a missing or extra signature, or any error gives false.
        /// </summary>
        internal virtual bool VerifyXmlSignature(XmlDocument xmlDocument)
        {
            if (string.IsNullOrEmpty(VendorPublicKey))
                return false;
            try
            {
                XmlNodeList signatures = xmlDocument.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
                if (signatures.Count != 1)
                    return false;
                SignedXml signedXml = new SignedXml(xmlDocument);
                signedXml.LoadXml((XmlElement)signatures[0]);
                using (RSA key = CreateVendorKey())
                {
                    return signedXml.CheckSignature(key);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the document to the stream with its root element encrypted: AES-256 with a new
        /// session key, which is itself encrypted with the vendor's public key.
        /// </summary>
        internal virtual void Encrypt(XmlDocument xmlDocument, Stream stream)
        {
            if (string.IsNullOrEmpty(VendorPublicKey))
                throw new InvalidOperationException("The vendor's public key is not available.");
            using (RSA key = CreateVendorKey())
            using (RijndaelManaged sessionKey = new RijndaelManaged { KeySize = 256 })
            {
                EncryptedData encryptedData = new EncryptedData
                {
                    Type = EncryptedXml.XmlEncElementUrl,
                    EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncAES256Url)
                };
                EncryptedKey encryptedKey = new EncryptedKey
                {
                    CipherData = new CipherData(EncryptedXml.EncryptKey(sessionKey.Key, key, false)),
                    EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncRSA15Url)
                };
                encryptedData.KeyInfo.AddClause(new KeyInfoEncryptedKey(encryptedKey));
                encryptedData.CipherData.CipherValue = new EncryptedXml().EncryptData(xmlDocument.DocumentElement, sessionKey, false);
                EncryptedXml.ReplaceElement(xmlDocument.DocumentElement, encryptedData, false);
                xmlDocument.Save(stream);
            }
        }

        private static RSA CreateVendorKey()
        {
            RSACryptoServiceProvider key = new RSACryptoServiceProvider();
            key.FromXmlString(VendorPublicKey);
            return key;
        }
    }
}
