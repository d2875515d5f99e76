using System;
using System.Windows.Forms;

internal static class Program
{
    /// <summary> 
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    private static void Main()
    {
        Application.EnableVisualStyles();
        // Must run before any window is created, or it throws.
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new MainForm());
    }
}
