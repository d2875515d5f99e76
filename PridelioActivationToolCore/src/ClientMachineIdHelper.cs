/*
 * Builds a machine fingerprint from WMI: the baseboard serial number, every processor's ID and the
 * computer system product UUID are joined in that order, encoded as UTF-16, hashed with MD5 and
 * written as lowercase hex. GetCMID is the only entry point that is not private. It caches the hex
 * string per instance and turns any failure, including a missing UUID, into an ErrorCodeException.
 * Because the hash covers the exact joined text, changing the query order, the encoding or the hex
 * format changes the id on every machine.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Management;
using System.Globalization;
using Pridelio.ActivationTool.Exceptions;

namespace Pridelio.ActivationTool.Core
{
	class ClientMachineIdHelper
	{
		#region Fields
		private static readonly string wmiNamespace = @"root\CIMV2";
		private static readonly string baseBoardQueryFormat = @"SELECT {0} FROM Win32_BaseBoard";
		private static readonly string baseBoardParameter = @"SerialNumber";
		private static readonly string processorQueryFormat = @"SELECT {0} FROM Win32_Processor";
		private static readonly string processorParameter = @"ProcessorId";
		private static readonly string uuidQueryFormat = @"SELECT {0} FROM Win32_ComputerSystemProduct";
		private static readonly string uuidParameter = @"UUID";
		/// <summary>
		/// Stays empty until the first successful GetCMID call, so a call that failed is simply
		/// tried again next time.
		/// </summary>
		private string cmidMD5;
		#endregion Fields

		#region Methods
		internal virtual string GetCMID()
		{
			try
			{
				if (string.IsNullOrEmpty(this.cmidMD5))
				{
					this.cmidMD5 = ClientMachineIdHelper.GetCMIDString(new MD5CryptoServiceProvider());
				}
				return this.cmidMD5;
			}
			catch (Exception e)
			{
				throw new ErrorCodeException(5, 506, @"Can not read Client Machine Id.", e);
			}
		}
		#endregion Methods

		#region Methods
		private static string GetCMIDString(HashAlgorithm hashAlgorithm)
		{
			// MD5 gives 16 bytes, so the hex string is always 32 characters; Encoding.Unicode is
			// UTF-16 little-endian, two bytes per character.
			byte[] hash = hashAlgorithm.ComputeHash(Encoding.Unicode.GetBytes(GetParametersString()));
			StringBuilder stringBuilder = new StringBuilder();
			foreach (byte num in hash)
			{
				// x2 pads each byte to two lowercase digits, e.g. 10 becomes 0a and 255 becomes
				// ff.
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, @"{0:x2}", num));
			}
			return stringBuilder.ToString();
		}

		private static string GetParametersString()
		{
			// The values are joined with no separator, and their order is part of the hash input.
			return string.Concat(
				ClientMachineIdHelper.GetMotherboardId(),
				ClientMachineIdHelper.GetProcessorsIDs(),
				ClientMachineIdHelper.GetUUID());
		}

		private static string GetMotherboardId()
		{
			string motherboardId = ClientMachineIdHelper.GetParameter(ClientMachineIdHelper.baseBoardQueryFormat, ClientMachineIdHelper.baseBoardParameter);
			if (string.IsNullOrEmpty(motherboardId))
			{
				return string.Empty;
			}
			return motherboardId;
		}

		private static string GetProcessorsIDs()
		{
			return ClientMachineIdHelper.GetParameter(ClientMachineIdHelper.processorQueryFormat, ClientMachineIdHelper.processorParameter);
		}

		private static string GetUUID()
		{
			string uuid = ClientMachineIdHelper.GetParameter(ClientMachineIdHelper.uuidQueryFormat, ClientMachineIdHelper.uuidParameter);
			if (string.IsNullOrEmpty(uuid))
			{
				// A missing UUID aborts the whole id, while an empty baseboard or processor value
				// is just left out of the text.
				throw new Exception(@"UUID can't be obtained.");
			}
			return uuid;
		}

		private static string GetParameter(string query, string parameterName)
		{
			ManagementObjectSearcher searcher = new ManagementObjectSearcher(
				ClientMachineIdHelper.wmiNamespace,
				string.Format(CultureInfo.InvariantCulture, query, parameterName));
			List<string> results = new List<string>();
			// Each returned instance adds one value, so a machine with several processors
			// contributes each ProcessorId in the order WMI returns them.
			foreach (ManagementObject managementObject in searcher.Get())
			{
				results.Add(managementObject[parameterName].ToString());
			}
			string[] resultsArray = new string[results.Count];
			for (int i = 0; i < results.Count; i++)
			{
				resultsArray[i] = results[i];
			}
			return string.Concat(resultsArray);
		}
		#endregion Methods
	}
}
