/*
 * Records a first-run date on the local machine and reads it back. The date is encrypted with a
 * 256-bit Rijndael key derived by PBKDF2 from the machine's manufacturer and model, so the key
 * depends on the hardware. Encryption and decryption must use the same salt, IV, padding, mode and
 * sizes through the PridelioCrypto helpers.
 */
using System;
using System.Management;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Text;
using System.Globalization;
using SYNEVELCommon;

namespace CryptoTools
{
	public static class Crypto
	{
		/// <summary>
		/// Serves both as the PBKDF2 salt and, zero-extended to 32 bytes, as the cipher IV;
		/// changing it leaves earlier stored values undecryptable.
		/// </summary>
		private const string ID_VECTOR = "PRIDELIO_ROCKS";
		private const string REG_TIMEFIELD_NAME = "Torivilurema";
		private const int PASSWORD_ITERATION_COUNT = 20;
		private static string REG_PATH { get { return SYNEVELCommonDefs.GetSharedComponentsRegistryRoot() + "\\Server"; } }

        public static void EncryptTrialLicenseAndSaveToRegistry()
		{
            // An existing value is kept, so the stored date is from the first successful call, not
            // the latest.
            if (DecryptTrialLicenseFromRegistry() != null)
            {
                return;
            }

            // The invariant short date pattern gives MM/dd/yyyy whatever the user's locale.
            string tmpCurrentTime              = DateTime.Now.ToString("d", CultureInfo.InvariantCulture);
			string tmpMachineIdentifier        = GetMachineIdentifier();
			// 32 bytes gives the 256-bit key matching the keySize argument; this derivation must
			// stay identical to the one in DecryptTrialLicenseFromRegistry.
			byte[] rfcDeriveBytesKey           = new Rfc2898DeriveBytes(Encoding.ASCII.GetBytes(tmpMachineIdentifier), Encoding.ASCII.GetBytes(ID_VECTOR), PASSWORD_ITERATION_COUNT).GetBytes(32);
			byte[] cipherTimeFieldRIJNDAEL256 = DigitalContent.PridelioCrypto.EncryptRIJNDAEL256(tmpCurrentTime, rfcDeriveBytesKey, ID_VECTOR, PaddingMode.Zeros, CipherMode.CBC, 256, 256);
			RegistryKey localKey               = Registry.LocalMachine.CreateSubKey(REG_PATH, RegistryKeyPermissionCheck.ReadWriteSubTree);
			localKey.SetValue(REG_TIMEFIELD_NAME, cipherTimeFieldRIJNDAEL256, RegistryValueKind.Binary);
			localKey.Flush();
			localKey.Close();
		}

		public static string DecryptTrialLicenseFromRegistry()
		{
			string tmpDecipheredTimeString = null;
			RegistryKey localKey = null;

			try
			{
				localKey          = Registry.LocalMachine.OpenSubKey(REG_PATH, false);
				// If the key is absent, OpenSubKey returns null and this line throws; the empty
				// catch turns that, and any decryption error, into a null result.
				byte[] encbytes   = (byte[])localKey.GetValue(REG_TIMEFIELD_NAME);
				if (encbytes != null)
				{
					byte[] idVectorBytes      = System.Text.ASCIIEncoding.ASCII.GetBytes(ID_VECTOR);
					byte[] machineIdentifierByte = System.Text.ASCIIEncoding.ASCII.GetBytes(GetMachineIdentifier());
					byte[] rfcDeriveBytesKey     = new Rfc2898DeriveBytes(machineIdentifierByte, idVectorBytes, PASSWORD_ITERATION_COUNT).GetBytes(32);
					tmpDecipheredTimeString      = DigitalContent.PridelioCrypto.DecryptRIJNDAEL(encbytes, rfcDeriveBytesKey, idVectorBytes, PaddingMode.Zeros, CipherMode.CBC, 256, 256);
					// The plaintext keeps the zero padding and the line break added by WriteLine
					// during encryption, so both are stripped here.
					tmpDecipheredTimeString      = tmpDecipheredTimeString.Replace("\0", "");
					tmpDecipheredTimeString      = tmpDecipheredTimeString.Replace("\r\n", "");
				}
			}
			catch (Exception) { }
			finally
			{
				if (localKey != null)
				{
					localKey.Flush();
					localKey.Close();
				}
			}
			return tmpDecipheredTimeString;
		}

		/// <summary>
        /// Returns a unique identifier for the machine that is running the code. Used to generate a key for the encrypted info in the registry.
		/// </summary>
		private static string GetMachineIdentifier()
		{
			// Each Win32_ComputerSystem instance with both properties appends
			// "Manufacturer;Model;"; a WMI failure leaves the string empty instead of throwing.
			string tmpMachineId = "";

			try
			{
				foreach (ManagementObject tmpItem in new ManagementObjectSearcher(new WqlObjectQuery("SELECT * FROM Win32_ComputerSystem")).Get())
				{
					string tmpManufacturer = tmpItem.Properties["Manufacturer"].Value as string;
					string tmpModel        = tmpItem.Properties["Model"].Value as string;
					if (tmpManufacturer != null && tmpModel != null)
					{
						tmpMachineId = tmpMachineId + tmpManufacturer.Trim() + ";" + tmpModel.Trim() + ";";
					}
				}
			}
			catch (Exception) { }

			return tmpMachineId;
		}
	}
}
