/*
 * Writes log text to the .NET trace with a timestamp and, when the current user's ExternalApp
 * registry key has Log set to 1, also to LoggerClient. The flag is read once in the static
 * constructor, so changing it takes effect only in a new process.
 */
using System;
using SYNEVELCommon;
using Logger;

namespace Pridelio.ExternalApplicationUtil
{
  public class ExternalApplicationUtilLogger
  {
    static ExternalApplicationUtilLogger()
    {
      loggingAllowed = IsLogWriteAllowed();
    }

    static bool loggingAllowed;

    static bool IsLogWriteAllowed()
    {
      int temp = 0;
      Microsoft.Win32.RegistryKey cuh = Microsoft.Win32.Registry.CurrentUser;
      Microsoft.Win32.RegistryKey cmckey = cuh.OpenSubKey( SYNEVELCommonDefs.GetSharedComponentsRegistryRoot() + "\\SYNEVEL\\ExternalApp", false );

      if( cmckey != null )
      {
        temp = (int)cmckey.GetValue( "Log", 0 );
        cmckey.Close();
      }

      cuh.Close();
      return (temp == 1 ? true : false);
    }


    /// <summary>
    /// Writes the message to log.
    /// </summary>
    /// <param name="logText">The text to log.</param>
    public static void WriteLog( string logText )
    {
      try
      {
        // Trace failures are swallowed so they do not break the caller.
        System.Diagnostics.Trace.WriteLine( DateTime.Now.ToString() + " " + logText );
      }
      catch
      { }

      if (loggingAllowed)
      {
        LoggerClient.Log.LogInformation("ExternalApplicationUtil", new string[]{logText});
      }
    }

  }
}
