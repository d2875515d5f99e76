/*
 * Acts as a command-line license tool that picks an action from its first argument: it saves a
 * trial license to the registry, restarts the StudyServer Windows service, or uninstalls license
 * tokens through a LicenseHelper. Token uninstallation runs through events. Main creates the
 * helper, subscribes to its result event and enters a message loop. The handler then shows results
 * in message boxes and ends the process once deactivation completes or is cancelled. Error codes
 * and subcodes in a result are turned into readable text by a two-level lookup.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Configuration;
using System.IO;

using Logger;
using SYNEVELCommon;
using Pridelio.Shared;
using Pridelio.Licensing;
using Microsoft.Win32;
using System.ServiceProcess;

namespace LicenseActivationGUI
{
	static class Program
	{
		/// <summary>
		/// Assigned only in the DEACTIVATE_ALL branch, but the event handler dereferences it, so
		/// events are expected only after Main has set it.
		/// </summary>
		private static LicenseHelper licenseHelper;

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			// With no arguments nothing runs and the process ends at once.
			if (args.Length == 0)
				return;
                
			// Checked before the switch because an argument matching no case reaches
			// Application.Run, which would keep a windowless process alive.
			if (args.Length == 1 && args[0].StartsWith("SILENTINSTALL="))
				// (parameter format  "SILENTINSTALL=<dll list>") e.g. "SILENTINSTALL=LicHelper.dll,Pridelio.Shared.dll")
				// Silent install mode
				return;

			// Matching trims whitespace and ignores case, so " make_trial " selects MAKE_TRIAL.
			switch (args[0].Trim().ToUpperInvariant())
			{   
				case "MAKE_TRIAL":
                    // No exception handling here, so a failure ends the process with an unhandled
                    // exception before anything is logged.
                    CryptoTools.Crypto.EncryptTrialLicenseAndSaveToRegistry();
                    LoggerClient.Log.LogInformation("LicenseActivation.exe", new string[] { "Trial activated" });
					return; // activate trial license.

				case "DEACTIVATE_ALL":
					try
					{
						// OpenSubKey returns null for a missing key, so the next line throws and
						// the catch below logs and exits. The same happens if IsUpgrade holds a
						// non-integer value, since the cast fails; an absent value reads as 0.
						RegistryKey key = Registry.LocalMachine.OpenSubKey(SYNEVELCommonDefs.GetStudyRegistryRoot(), false);
                        int upgrade = (int)key.GetValue("IsUpgrade", 0);
                        key.Flush();
                        key.Close();

						if (upgrade > 0)
						{
                            // if it's an upgrade install - do nothing - just close
							Application.Exit();
							// Returning here keeps control from reaching Application.Run, so the
							// process ends.
							return;
						}
						else
						{
                            //Run this version of LicenseActivation application with uninstall abilities.
                            LoggerClient.Log.LogInformation("LicenseActivation.exe", new string[] { "Creating LicenseHelper" });
							// args[1] is a comma-separated list with empty entries dropped, so
							// "a.dll,,b.dll" yields two names. A missing second argument throws
							// and is caught below.
							licenseHelper = new LicenseHelper(args[1].Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                            // Subscribed before the uninstallation starts, so results it raises
                            // are delivered to licenseHelper_OnLicensesAvailable.
                            licenseHelper.eOnLicensesAvailable += new LicenseHelper.LicensesAvailableHandler(licenseHelper_OnLicensesAvailable);

							LoggerClient.Log.LogInformation("LicenseActivation.exe", new string[] { "Starting token Uninstallation process" });
							licenseHelper.StartUninstallationProcess();
						}
					}
					catch (Exception e)
					{
						LoggerClient.Log.LogInformation("LicenseActivation.exe", new string[] { "Exception occured during token uninstallation: " + e.ToString() });
						Application.Exit();
						return;
					}
					// Breaking instead of returning falls through to Application.Run, keeping the
					// process alive until the handler calls Environment.Exit.
					break;

                case "RESTART_SERVER":
                    // Stop runs before start; both swallow their own exceptions, so a failed stop
                    // is still followed by a start attempt.
                    StopStudyServer();
                    StartStudyServer();
                    return;

				case "/BIND":
					// This option passed when windows runs the file after reboot - we don't have a gui for this
					return;
			}

			// Runs a message loop with no form; it ends only through Application.Exit or
			// Environment.Exit, which in the deactivation path happens in the handler.
			Application.Run();
		}

        static void licenseHelper_OnLicensesAvailable(ValidationResult result, List<License> availableLicenses)
		{
			// Code 5 with subcode 510 is the cancelled offline flow in GetError; the process exits
			// with code 0 and shows no dialog.
			if (result.Result == false && result.ErrorCode == 5 && result.ErrorSubCode == 510)
			{
				LoggerClient.Log.LogInformation("LicenseActivation.exe", new string[] { "Uninstallation process was cancelled." });
				System.Environment.Exit(0);
			}
			switch (result.ProcessType)
			{
				// These activation kinds share one path, and results whose status is not Complete
				// are ignored.
				case LicenseProcessType.ActivationLocalFile:
				case LicenseProcessType.ActivationWS:
				case LicenseProcessType.Offline:
                case LicenseProcessType.LocalRegistration:
					if (result.ProcessStatus == ProcessStatus.Complete)
					{
						if (result.Result)
						{
							ShowResult(result);
						}
						else
						{
							//Running validation process after the activation failed.
							licenseHelper.StartGenericValidationProcess();
							// After a failed activation, generic validation starts before the
							// failure dialog appears; for GetTokenDetails the order is reversed.
							ShowResult(result);
						}
					}
					break;

				case LicenseProcessType.Deactivate:
					// A completed deactivation always ends the process from the finally block,
					// even when Dispose throws.
					if (result.ProcessStatus == ProcessStatus.Complete)
					{
						try
						{
                            LoggerClient.Log.LogInformation("LicenseActivation.exe", new string[] { "Uninstallation process succeeded." });
							LoggerClient.Log.LogInformation("LicenseActivation.exe", new string[] { "Disposing LicenseHelper." });
							licenseHelper.Dispose();
						}
						catch(Exception e)
						{
                            LoggerClient.Log.LogInformation("LicenseActivation.exe", new string[] { "Problem occured while disposing the LicenseHelper: " + e.ToString() });
						}
						finally
						{
                            LoggerClient.Log.LogInformation("LicenseActivation.exe", new string[] { "Exiting token tool." });
							System.Environment.Exit(0);
						}
					}
					else if (!result.Result)
					{
						// A failed, unfinished deactivation shows the error, starts validation,
						// and leaves the process running in the message loop.
						ShowResult(result);
						licenseHelper.StartGenericValidationProcess();
					}
					break;

				case LicenseProcessType.GetTokenDetails:
					if (result.ProcessStatus == ProcessStatus.Complete)
					{
						if (result.Result)
						{
							ShowResult(result);
						}
						else
						{
							ShowResult(result);
							licenseHelper.StartGenericValidationProcess();
						}
					}
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Title and message both start from the process type name. For example, a successful
		/// ActivationWS with ID 42 gives title "ActivationWS Complete" and message "ActivationWS
		/// was successful.\nYour InstallationID was 42." Every outcome uses the Information icon.
		/// </summary>
		private static void ShowResult(ValidationResult result)
		{
			string title, message;
			title = result.ProcessType.ToString();
			message = result.ProcessType.ToString();
			if (result.Result)
			{
				title += " Complete";
				switch (result.ProcessType)
				{
					case LicenseProcessType.ActivationLocalFile:
					case LicenseProcessType.Offline:
						message += " was successful.\nYour InstallationID is " + result.InstallationID.ToString() + ". Please store this ID. You may need it later.";
						break;
                    case LicenseProcessType.ActivationWS:
                        message += " was successful.\nYour InstallationID was " + result.InstallationID.ToString() + ".";
                        break;
					case LicenseProcessType.Deactivate:
					case LicenseProcessType.LocalRegistration:
						message += " was successful.";
						break;
					case LicenseProcessType.GetTokenDetails:
						// Assigned rather than appended, so this message does not begin with the
						// process type name.
						message = "Retrieve token details completed succesfully.";
						if (result.Licenses != null)
							message += " " + result.Licenses.Count.ToString() + " license(s) retrieved.";
						break;
				}
			}
			else
			{
				title += " Failed";
				// Failure text is the process type, " failed.", a blank line, then GetError's
				// heading and detail on two lines.
				message += " failed.\n\n" + GetError(result.ErrorCode, result.ErrorSubCode);
			}
			MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information); 
		}

		/// <summary>
		/// Looks up a heading by error code, then a detail by subcode, where subcodes are the code
		/// times 100 plus an index, such as code 2 with 203. Pairs not listed leave empty strings,
		/// so the result can be just "\n". Codes 5 and 6 set no heading, and code 6 ignores the
		/// subcode.
		/// </summary>
		private static string GetError(int errorCode, int errorSubCode)
		{
			string res = "";
			string resMsg = "";
			switch (errorCode)
			{
				case 0:
					res = "Common Error";
					switch (errorSubCode)
					{
						case 0:
							resMsg = "No error occured";
							break;

						case 1:
							resMsg = "Unspecified error occured.";
							break;

						case 2:
							resMsg = "Invalid credentials";
							break;
					}
					break;

				case 1:
					res = "Token Error";
					switch (errorSubCode)
					{
						case 100:
							resMsg = "Token isn't valid";
							break;
						case 101:
							resMsg = "Token doesn't exist";
							break;
						case 102:
							resMsg = "Token is empty";
							break;
						case 103:
							resMsg = "Token activitation limit has been exceeded";
							break;
						case 104:
							resMsg = "Token is not valid for the product";
							break;
						case 105:
							resMsg = "Token is already in use for another user";
							break;
						case 106:
							resMsg = "Token already bound to user";
							break;
						case 107:
							resMsg = "Token is blocked";
							break;
					}
					break;

				case 2:
					res = "Installation Code Error";
					switch (errorSubCode)
					{
						case 200:
							resMsg = "This token is already activated";
							break;
						case 201:
							resMsg = "Installation doesn't exist";
							break;
						case 202:
							resMsg = "More than one installations exists";
							break;
						case 203:
							resMsg = "Installation is already signed to another machine";
							break;
						case 204:
							resMsg = "Installation signing failed";
							break;
						case 205:
							resMsg = "Installation is already cancelled";
							break;
					}
					break;

				case 3:
					res = "Resigning License Error";
					switch (errorSubCode)
					{
						case 300:
							resMsg = "Installation license xml isn't valid";
							break;
						case 301:
							resMsg = "Installation license xml is empty";
							break;
					}
					break;

				case 4:
					res = "User Code Error";
					switch (errorSubCode)
					{
						case 400:
							resMsg = "User name is empty";
							break;
						case 401:
							resMsg = "Password is empty";
							break;
						case 402:
							resMsg = "User authentication failed";
							break;
						case 403:
							resMsg = "Invalid user name or account is deleted";
							break;
						case 404:
							resMsg = "User name is invalid";
							break;
					}
					break;

				case 5:
					switch (errorSubCode)
					{
						case 500:
							resMsg = "Connection to webservice cannot be established";
							break;
						case 501:
							resMsg = "There's a problem accessing the license file";
							break;
						case 502:
							resMsg = "License file cannot be deleted";
							break;
                        case 503:
                            resMsg = "There's a problem verifying the license";
                            break;
						case 504:
							resMsg = "Installation file cannot be deleted";
							break;
						case 505:
							resMsg = "Installation file is missing";
							break;
						case 506:
							resMsg = "Cannot read CMID";
							break;
						case 507:
							// Reports the parent directory of the LicensesFolder app setting; if
							// the setting is absent, GetDirectoryName returns null and the message
							// ends without a path.
							resMsg = "Cannot create license folder file folder at " + Path.GetDirectoryName(ConfigurationManager.AppSettings["LicensesFolder"]);
							break;
						case 508:
							resMsg = "There's a problem updating the installations file";
							break;
                        case 509:
                            resMsg = "Request file generated";
                            break;
						case 510:
							resMsg = "Offline mode flow was cancelled";
							break;
						case 511:
							resMsg = "Invalid response from Web Service";
							break;
						case 512:
							resMsg = "CMID verification failed";
							break;
						case 513:
							resMsg = "Cannot parse installation id";
							break;
						case 514:
							resMsg = "Invalid XML in license";
							break;
                        case 515:
                            resMsg = "XML signature verification failed";
                            break;
                        case 516:
                            // Like 507, but the path comes from the InstallationsFilePath setting.
                            resMsg = "Cannot create installations file folder at " + Path.GetDirectoryName(ConfigurationManager.AppSettings["InstallationsFilePath"]);
                            break;
                        case 517:
                            resMsg = "There's a problem writing the license file";
                            break;
                        case 518:
                            resMsg = "Access to licenses folder was denied";
                            break;
                        case 519:
                            resMsg = "Access to installation file folder was denied";
                            break;
					}
					break;

				case 6:
					resMsg = "Undefined Offline error";
					break;
			}
			return res + "\n" + resMsg;
		}

		/// <summary>
		/// Acts only when the service reports Running, waiting up to 20 seconds for Stopped. Any
		/// exception, including a missing service or the wait timing out, is written to trace
		/// output and not rethrown.
		/// </summary>
		public static void StopStudyServer()
		{
			try
			{
				ServiceController svc = new ServiceController("StudyServer");
				if (svc.Status == ServiceControllerStatus.Running)
				{
					svc.Stop();
					svc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 20));
					// If the service still reports Running or StopPending here, every process
					// named StudyServer is killed.
					if (svc.Status == ServiceControllerStatus.Running || svc.Status == ServiceControllerStatus.StopPending)
					{
						Process[] processes = Process.GetProcessesByName("StudyServer");
						foreach (Process p in processes)
						{
							p.Kill();
						}
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.ToString());
			}
		}

		/// <summary>
		/// Start is requested without waiting, so the method can return before the service is
		/// running; errors go to trace output only.
		/// </summary>
		public static void StartStudyServer()
		{
			try
			{
				ServiceController svc = new ServiceController("StudyServer");
				if (svc.Status != ServiceControllerStatus.Running)
				{
					svc.Start();
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.ToString());
			}
		}

	}
}
