/*
 * Drives license processes through one activation tool form and turns its validation results into
 * License objects for subscribers. The constructor creates the form, passing this helper as its
 * IApplicationSharedAction along with the app settings. Each Start method forwards to the form
 * with the stored SWIDs and a language ID, falling back to the LanguageId setting. When a
 * ValidationResult arrives through LicenseValidationResult, each listed license file is parsed,
 * expired or unreadable ones are dropped, and the rest are raised in eOnLicensesAvailable. Dispose
 * closes the form and clears the reference, after which the guarded methods do nothing.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Logger;
using Pridelio.Shared;
using Pridelio.ActivationTool;
using System.Configuration;
using System.Threading;
using System.Globalization;


namespace Pridelio.Licensing
{
	/// <summary>
	/// Runs license processes and reports the available licenses.
	/// </summary>
	public class LicenseHelper : IApplicationSharedAction, IDisposable
	{
		/// <summary>
		/// Created once in the constructor and cleared only by Dispose; the guarded methods check
		/// it for null or disposal before use.
		/// </summary>
		private ActivationToolForm activationToolForm;
		/// <summary>
		/// SWIDs given at construction; passed unchanged to each activation-tool process.
		/// </summary>
		private string[] mySwids;

		public delegate void LicensesAvailableHandler(ValidationResult result, List<License> availableLicenses);
        /// <summary>
        /// Raised only from LicenseValidationResult; with no subscriber the license files are not
        /// parsed at all.
        /// </summary>
        public event LicensesAvailableHandler eOnLicensesAvailable;

		public LicenseHelper(string[] swids)
		{
			mySwids = swids;
            activationToolForm = ActivationToolForm.CreateActivationToolInstance(this,
                                                                        ConfigurationManager.AppSettings);
		}

        /// <summary>
        /// Updates licenses from the Internet
        /// </summary>
        public void StartUpdateLicenseFromInternet()
        {
            if (activationToolForm == null || activationToolForm.IsDisposed)
                return;
            activationToolForm.StartUpdateLicensesProcess();
        }

        /// <summary>
        /// Starts a GUI generic validation process
        /// </summary>
        public void StartGUIGenericValidationProcess()
        { 
            if (activationToolForm == null || activationToolForm.IsDisposed)
                return;

            activationToolForm.Show();
            activationToolForm.Hide();
        }

        /// <summary>
        /// Starts generic validation process
        /// </summary>
        public void StartGenericValidationProcess()
        {
            if (activationToolForm == null || activationToolForm.IsDisposed)
                return;
            activationToolForm.PerformGenericValidation();
        }

        /// <summary>
        /// Shows the activation tool form and brings it to front
        /// </summary>
        private void StartActivationToolForm()
        {
            if (activationToolForm == null || activationToolForm.IsDisposed)
                return;
            activationToolForm.Show();
            activationToolForm.BringToFront();
        }

		/// <summary>
		/// starts an activation process
		/// </summary>
		public void StartActivationProcess()
		{
			// Reads LanguageId from the app settings on each call; if the key is absent the
			// indexer yields null, which is passed on unchanged.
			StartActivationProcess(ConfigurationManager.AppSettings["LanguageId"]);
		}

		/// <summary>
		/// starts an activation process with specified language
		/// </summary>
        /// <param name="LanguageID">Product Language ID</param>
		public void StartActivationProcess(string LanguageID)
		{
            // Shows the form and brings it to the front before the process is started on it.
            StartActivationToolForm();
			activationToolForm.StartActivationProcess(mySwids, LanguageID);
		}

		/// <summary>
		/// starts a reactivation process
		/// </summary>
		public void StartReActivationProcess()
		{
			StartReActivationProcess(ConfigurationManager.AppSettings["LanguageId"]);
		}

		/// <summary>
		/// starts a reactivation process with specified language
		/// </summary>
        /// <param name="LanguageID">Product Language ID</param>
		public void StartReActivationProcess(string LanguageID)
		{
            StartActivationToolForm();
            activationToolForm.StartReactivationProcess(mySwids, LanguageID);
		}

		/// <summary>
		/// starts a cancelation process
		/// </summary>
		public void StartCancellationProcess()
		{
			StartCancellationProcess(ConfigurationManager.AppSettings["LanguageId"]);
		}

		/// <summary>
		/// starts a cancelation process with specified language
		/// </summary>
        /// <param name="LanguageID">Product Language ID</param>
		public void StartCancellationProcess(string LanguageID)
		{
            StartActivationToolForm();
            activationToolForm.StartCancellationProcess(mySwids, LanguageID);
		}

        /// <summary>
        /// starts a binding process
        /// </summary>
        public void StartBindingProcess()
        {
            StartBindingProcess(ConfigurationManager.AppSettings["LanguageId"]);
        }

        /// <summary>
        /// starts a binding process with specified language
        /// </summary>
        /// <param name="LanguageID">Product Language ID</param>
        public void StartBindingProcess(string LanguageID)
        {
            StartActivationToolForm();
            activationToolForm.StartBindingProcess(mySwids, LanguageID);
        }

        /// <summary>
        /// starts an uninstallation process
        /// </summary>
        public void StartUninstallationProcess()
        {
            StartUninstallationProcess(ConfigurationManager.AppSettings["LanguageId"]);
        }

        /// <summary>
        /// starts an uninstallation process with specified language
        /// </summary>
        /// <param name="LanguageID">Product Language ID</param>
        public void StartUninstallationProcess(string LanguageID)
        {
            StartActivationToolForm();
            activationToolForm.StartUninstallationProcess(mySwids, LanguageID);
        }

		/// <summary>
		/// queries for installed lisenece
		/// </summary>
		public void QueryLicenses()
		{
			//before quering for licences it is a good idea to validate the currently installed licences
			if (activationToolForm == null || activationToolForm.IsDisposed)
				return;
			// Same call as StartUpdateLicenseFromInternet.
			activationToolForm.StartUpdateLicensesProcess();
		}

		#region XML Parsing
		/// <summary>
		/// Builds one License per path in result.Licenses, in list order. A file that fails to
		/// load, or that lacks a required node, throws inside the loop; the catch logs it and moves
		/// on, so one bad file never stops the rest. Expired licenses are skipped as well, so the
		/// list can be shorter than the input or empty, but it is never null.
		/// </summary>
		private List<License> XmlToListLicenses(ValidationResult result)
		{
			List<License> availableLicenses = new List<License>();
			LoggerClient.Log.LogInformation("LicHelper", "Today is "+DateTime.Now.ToString()+".");
			//set locale to en-US in order to make parsing our dates in different locales
			System.Globalization.CultureInfo culture;
			// The current culture is only read for logging; the thread culture is never changed.
			try
			{
				System.Globalization.CultureInfo cCurrentCulture;
				cCurrentCulture = Thread.CurrentThread.CurrentCulture;
				LoggerClient.Log.LogInformation("LicHelper", "Current culture is "+cCurrentCulture+".");
			}
			catch(Exception e)
			{
				LoggerClient.Log.LogError("LicHelper", "Reading current culture failed.");
				LoggerClient.Log.LogError("LicHelper", "Exception: "+e.ToString());
			}
			
			LoggerClient.Log.LogInformation("LicHelper", "Setting en-US culture");
			// Used only as the format provider for DateTime.Parse below, so dates parse the same
			// way whatever the machine locale is.
			culture = new System.Globalization.CultureInfo("en-US");
			// A null list yields an empty list rather than null, so subscribers are still called.
			if (result.Licenses == null)
			{
				LoggerClient.Log.LogInformation("LicHelper", "No licenses! Probably server communication error.");
				return availableLicenses;
			}

			LoggerClient.Log.LogInformation("LicHelper", "Looping through licenses Count: "+result.Licenses.Count.ToString());
			foreach (string xmlLicense in result.Licenses)
			{
				License tempLicense = new License();
				try
				{
					XmlDocument doc = new XmlDocument();
					// With no resolver, external resources referenced by the document are not
					// fetched.
					doc.XmlResolver = null;
					// Each entry is loaded as a path, not as XML text; its file name later
					// supplies InstallationId.
					doc.Load(xmlLicense);

					//read identifiers list
					XmlNode contentNode = doc.SelectSingleNode("/license/attributes/content");
					if (contentNode != null && contentNode.InnerText != "")
					{
						// Splits on '|' and drops empty pieces, e.g. "a||b|" becomes ["a","b"].
						// Without the node the field stays null.
						tempLicense.hashList = contentNode.InnerText.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
					}

					//pronounce client features
					XmlNode pronounceClientFeature = doc.SelectSingleNode(
						"/license/attributes/clientfeature");
					if(pronounceClientFeature != null && pronounceClientFeature.InnerText != "")
					{
						try
						{
							// A non-numeric value is swallowed by the empty catch, leaving the
							// field at 0.
							tempLicense.pronounceClientFeature = int.Parse(
								pronounceClientFeature.InnerText);		
						}
						catch
						{}
					}

					// Only the exact text "false" means no time limit; any other text, such as
					// "False" or an empty value, counts as time-limited. A missing node throws and
					// the license is dropped.
					if (doc.SelectSingleNode("/license/timelimited").InnerText == "false")
					{
						tempLicense.IsTimeLimited = false;
					}
					else
					{
						tempLicense.IsTimeLimited = true;
						string sDate = doc.SelectSingleNode("/license/expires").InnerText;
						//I don't know why I need to do this, but without this the format stopped working after compiling in .Net64bit
						//I think that the /license/expires node has a space between "T" and " " but only after compiling in 64 bit
						sDate = sDate.Replace("T", " ");

						// Example: "2030-05-01T00:00:00" becomes "2030-05-01 00:00:00" and parses
						// with en-US rules to 1 May 2030 at midnight.
						tempLicense.ExpirationDate = DateTime.Parse(sDate, culture);
						LoggerClient.Log.LogInformation("LicHelper",
							"License expiration date: " + tempLicense.ExpirationDate.ToString() +
							" (" + sDate + ").");
						// a trial period of one day after the expiration date is allowed
						if (tempLicense.ExpirationDate.AddDays(1) < DateTime.Now)
						{
							// Reached once now is past expiry plus one day: with expiry on 1 May
							// 00:00, the license is kept until 2 May 00:00. continue skips adding
							// it without logging an error.
							LoggerClient.Log.LogInformation("LicHelper",
								"License has expired " + tempLicense.ExpirationDate.ToString() +
								" (" + sDate + ").");
							continue;
						}
					}

					XmlNode clientsNode = doc.SelectSingleNode("/license/numberofclients");
					// Parsed as base 10; 999 is the one value treated as no user limit, and every
					// other value sets IsUserLimited.
					tempLicense.AllowedUsers = Convert.ToInt32(clientsNode.InnerText, 10);
					if (tempLicense.AllowedUsers == 999)
					{
						tempLicense.IsUserLimited = false;
					}
					else
					{
						tempLicense.IsUserLimited = true;
					}

					XmlNode swidNode = doc.SelectSingleNode("/license/swid");
					// The swid, code, name and user nodes must all exist; any missing one throws
					// and drops the license.
					tempLicense.ProductId = swidNode.InnerText;
					XmlNode codeNode = doc.SelectSingleNode("/license/code");
					tempLicense.ProductCode = codeNode.InnerText;
					XmlNode nameNode = doc.SelectSingleNode("/license/name");
					tempLicense.LicenseName = nameNode.InnerText;
					XmlNode userNode = doc.SelectSingleNode("/license/user");
					tempLicense.LicenseUser = userNode.InnerText;
					System.IO.FileInfo fInfo = new System.IO.FileInfo(xmlLicense);
					// Taken from the file name without its extension, e.g. "12.xml" gives 12; a
					// non-numeric name throws and drops the license.
					tempLicense.InstallationId = int.Parse(fInfo.Name.Replace(fInfo.Extension, ""));
					LoggerClient.Log.LogInformation("LicHelper", "License found: " + tempLicense.ProductId);
					availableLicenses.Add(tempLicense);
				}
				catch (Exception e)
				{
					LoggerClient.Log.LogError("LicHelper", "Reading license information failed.");
					LoggerClient.Log.LogError("LicHelper", "Exception: " + e.ToString());
				}
			}
			return availableLicenses;
		}
		#endregion




		#region IApplicationSharedAction interface

		/// <summary>
		/// Implementation of the instance of the interface
		/// </summary>
		/// <param name="result">Validation result</param>
		public void LicenseValidationResult(ValidationResult result)
		{
			// Parsing runs here, synchronously, and only when there is a subscriber; the raw
			// result and the parsed list are passed together.
			if (eOnLicensesAvailable != null)
				eOnLicensesAvailable(result, XmlToListLicenses(result));
		}

        /// <summary>
        /// return the SWIDs of this license helper
        /// </summary>
        /// <returns>an array of string representing the SWIDs</returns>
        public string[] GetSWIDs()
        {
            // Returns the same array held since construction, so a caller that changes its items
            // changes the helper's SWIDs.
            return mySwids;
        }

		#endregion

		#region IDisposable

		/// <summary>
		/// Closes and disposes the activation tool form
		/// </summary>
		public void Dispose()
		{
			// Repeat calls do nothing, because the first call leaves the field null.
			if (activationToolForm == null || activationToolForm.IsDisposed)
				return;
			activationToolForm.Close();
			activationToolForm.Dispose();
			// Clearing the field makes the guarded methods return early from now on.
			activationToolForm = null;
		}

		#endregion
	}


}
