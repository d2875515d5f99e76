/*
 * Starts the student application as a single-instance Windows Forms program through the Visual
 * Basic application model. The constructor strips the /newinstance and /debug switches from the
 * arguments, keeps the rest for the main form, and hooks the next-instance and unhandled-exception
 * events. When a later launch is forwarded to this instance, its command line either closes the
 * running form on /KILLME or is joined into one path, which is opened if the form allows it and
 * the file exists. OnCreateMainForm builds the main form once, from the arguments kept by the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;


namespace StudentApplication {
    internal class StudentApplicationBase : WindowsFormsApplicationBase{
        private string[] initialArguments;

        public StudentApplicationBase(string[] args) {
            int currentpid = Process.GetCurrentProcess().Id;

            Logger.LoggerClient.Log.LogInformation("StudentApplicationBase", new string[] { string.Format("Constructor called pid={0} args=", currentpid) + string.Join(";",args)});

            // Check that we're a "new instance"
            IsSingleInstance = true;

            // Arguments that are not switches are kept in order; for example "/debug report.txt"
            // leaves only "report.txt".
            List<string> items = new List<string>();
                                                                                        
            foreach (var oneParam in args) {
                // Switches are matched case-insensitively, so "/NewInstance" also turns
                // single-instance mode off, and this launch then runs as its own process instead
                // of handing its arguments to a running one.
                if (oneParam.ToLowerInvariant().Equals("/newinstance")) {
                    //We're definitely not "single instance"
                    IsSingleInstance = false;

                    Logger.LoggerClient.Log.LogInformation("StudentApplicationBase", new string[] { "IsSingleInstance=" + IsSingleInstance });
                }
                else if (oneParam.ToLowerInvariant().Equals("/debug")) {

                    // /debug only starts a debugger when none is attached; it does not change
                    // IsSingleInstance.
                    Logger.LoggerClient.Log.LogInformation("StudentApplicationBase", new string[] { "Debug=True" });

                    //Launch Debugger (like /newinstance! obviously)
                    if (!Debugger.IsAttached)
                        Debugger.Launch();
                }
                else {
                    items.Add(oneParam);
                }
            }

            initialArguments = items.ToArray();

            StartupNextInstance += this_StartupNextInstance;
            UnhandledException += this_UnhandledException;
            
            Logger.LoggerClient.Log.LogInformation("StudentApplicationBase", new string[] { "Constructor finished IsSingleInstance=" + IsSingleInstance });
        }

        /// <summary>
        /// Logs only the exception message, then throws the same exception again from inside the
        /// handler.
        /// </summary>
        private static void this_UnhandledException(object sender, Microsoft.VisualBasic.ApplicationServices.UnhandledExceptionEventArgs e) {
            //Write unhandled excption to log
            Logger.LoggerClient.Log.LogError("StudentApplicationBase", new string[] { "Unhandled Exception: " + e.Exception.Message });
            throw (e.Exception);
        }

        /// <summary>
        /// Runs in the first instance when a later launch is forwarded to it; nothing happens
        /// unless MainForm is a MainForm.
        /// </summary>
        private void this_StartupNextInstance(object sender, StartupNextInstanceEventArgs e) {
            Logger.LoggerClient.Log.LogInformation("StudentApplicationBase", new string[] { "this_StartupNextInstance called" });

            MainForm mf = this.MainForm as MainForm;
            if (this.MainForm is MainForm) {
                Logger.LoggerClient.Log.LogInformation("StudentApplicationBase", new string[] { "MainForm exists OK" });

                this.MainForm.Visible = true;
                this.MainForm.BringToFront();

                try {
                    MainForm frm = this.MainForm as MainForm;
                    StringBuilder stringBuilder = new StringBuilder();
                    foreach (var item in e.CommandLine) {

                        // This match is case-sensitive, unlike the switch tests in the
                        // constructor, and it ends the handler before any file is opened.
                        if (item == "/KILLME") {
                            //Close App
                            frm.Exit();
                            mf.Exit();
                            return;
                        }
                    }

                    // Each argument is followed by one space and the last one is dropped, as
                    // Windows drops it from a path, so "a" and "b" give "a b". The whole string is
                    // then tested as a single path.
                    foreach (var param in e.CommandLine) {
                        stringBuilder.Append(param);
                        stringBuilder.Append(" ");
                    }

                    // An empty command line gives an empty string, which File.Exists reports as
                    // missing, so only the not-found message is logged.
                    string commandLine = stringBuilder.ToString().TrimEnd();

                    Logger.LoggerClient.Log.LogInformation("StudentApplicationBase", new string[] { "Command line: " + commandLine });

                    //Can we open a file?
                    if (frm.CanOpenFile) {
                        //Open this file and add it to the recent file list
                        if (System.IO.File.Exists(commandLine)) {
                            Logger.LoggerClient.Log.LogInformation("StudentApplicationBase", new string[] { "Opening file " + commandLine });
                            
                            mf.LoadFile(commandLine);

                            Logger.LoggerClient.Log.LogInformation("StudentApplicationBase", new string[] { "File " + commandLine + " opened." });
                        }
                        else {
                            Logger.LoggerClient.Log.LogInformation("StudentApplicationBase", new string[] { "Command line does not represent an existing file." });
                        }
                    }
                    else {
                        Logger.LoggerClient.Log.LogInformation("StudentApplicationBase", new string[] { "Student is in such a state that a file cannot be opened." });
                    }
                    
                }
                catch (Exception ex) {
                    // Errors from exiting or loading are logged in full here and do not reach the
                    // unhandled-exception handler.
                    Logger.LoggerClient.Log.LogError("StudentApplicationBase", new string[] { ex.ToString() });
                }
            }                        
        }

        /// <summary>
        /// Called by the base class during startup; the guard keeps an existing main form and logs
        /// a stack trace showing where the repeated call came from.
        /// </summary>
        protected override void OnCreateMainForm() {
            
            if (this.MainForm == null) {
                Logger.LoggerClient.Log.LogInformation("StudentApplicationBase", new string[] { "Creating main form..." });
                // The form gets the arguments without /newinstance and /debug.
                this.MainForm = new MainForm(initialArguments);
                Logger.LoggerClient.Log.LogInformation("StudentApplicationBase", new string[] { "Main form created." });
            }
            else {
                Logger.LoggerClient.Log.LogInformation("StudentApplicationBase", new string[] { "Main form already exists." });
                Logger.LoggerClient.Log.LogInformation("StudentApplicationBase", new string[] { new StackTrace().ToString() });
            }
        }
    }
}
