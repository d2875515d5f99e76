/*
 * Registers the application's name as an event log source in the Application log;
 * RunInstaller(true) lets an install tool find this class and run it.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.Windows.Forms;

[RunInstaller(true)]
public class MyEventLogInstaller : Installer
{
    private System.Diagnostics.EventLogInstaller myEventLogInstaller;

    public MyEventLogInstaller()
    {
        // Create an instance of an EventLogInstaller.
        myEventLogInstaller = new System.Diagnostics.EventLogInstaller();


        // Set the Source of the event log, to be created.

        myEventLogInstaller.Source = Brand.Brand.ApplicationName;

        // Set the non-localized name of the event log, to be created.
        myEventLogInstaller.Log = "Application";
        // Add myEventLogInstaller to the Installers collection.

        Installers.Add(myEventLogInstaller);

    }
}
