using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

// There is no error handling in the application beyond displaying exceptions to the user
// and hoping the user knows what to do with them

public sealed partial class RegistryLaunchForm : Form
{
    private void mnuExitItem_Click(object sender, EventArgs e)
    {
        try
        {
            // Set the return value on exit
            var regKey1 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(StringLookup.Get(745044840), true);
            regKey1.SetValue(StringLookup.Get(745044829), ReturnValue, Microsoft.Win32.RegistryValueKind.DWord);
            regKey1.Flush();
            regKey1.Close();
            regKey1.Dispose();

            if (ReturnValue == 2)
            {
                var regKey2 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(StringLookup.Get(745044840), true);
                regKey2.SetValue(StringLookup.Get(745044774), StringLookup.Get(745044789), Microsoft.Win32.RegistryValueKind.String);
                regKey2.Flush();
                regKey2.Close();
                regKey2.Dispose();

                var p = new Process
                {
                    StartInfo =
                    {
                        FileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + StringLookup.Get(745044744),
                        WorkingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)
                    }
                };
                p.Start();
                p.WaitForExit();
            }
        }
        catch (Exception ex)
        {
            Trace.WriteLine(ex.ToString());
        }

        // Failsafe
        Application.Exit();
    }
}
