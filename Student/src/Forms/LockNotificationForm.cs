/*
 * Abstract base form that registers its window for Windows session-change notifications and turns
 * each WM_WTSSESSION_CHANGE message into a call to one of seven empty virtual methods that derived
 * forms override. Registration happens when the handle is created, only on Windows NT 5.1 or
 * later, and is undone in Dispose if it succeeded. ReceivingLockNotifications tells derived forms
 * whether registration succeeded.
 */
namespace StudentApplication.Forms
{
  using System;
  using System.Windows.Forms;
  using System.Runtime.InteropServices;

  public abstract class LockNotificationForm : System.Windows.Forms.Form
  {
    /// <summary>
    /// Flag value 0 asks for events of the current session only.
    /// </summary>
    private const int NotifyForThisSession = 0;
    private const int WM_WTSSESSION_CHANGE = 0x2B1;
    private const int WTS_CONSOLE_CONNECT = 0x1;
    private const int WTS_CONSOLE_DISCONNECT = 0x2;
    private const int WTS_SESSION_LOGON = 0x5;
    private const int WTS_SESSION_LOGOFF = 0x6;
    private const int WTS_SESSION_LOCK = 0x7;
    private const int WTS_SESSION_UNLOCK = 0x8;
    private const int WTS_SESSION_REMOTE_CONTROL = 0x9;

    [DllImport("wtsapi32.dll")]
    private static extern bool WTSRegisterSessionNotification(IntPtr hWnd, int dwFlags);
    [DllImport("wtsapi32.dll")]
    private static extern bool WTSUnRegisterSessionNotification(IntPtr hWnd);

    /// <summary>
    /// Holds the result of WTSRegisterSessionNotification, so a failed call leaves it false and
    /// Dispose skips unregistering.
    /// </summary>
    private bool registered;
    protected bool ReceivingLockNotifications
    {
      get { return this.registered; }
    }


    #region Constructor, dispose, and handle creation handling

    /// <summary>
    /// Unregisters before base.Dispose tears the window down.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (this.registered)
      {
        WTSUnRegisterSessionNotification(this.Handle);
        this.registered = false;
      }

      base.Dispose(disposing);
    }

    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);

      // Version 5.1 and 6.0 pass the test, while 5.0 fails.
      if (Environment.OSVersion.Platform == PlatformID.Win32NT &&
          (Environment.OSVersion.Version.Major > 5 || 
          (Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor >= 1)))
      {
        // If the handle is recreated, this runs again and registers the new handle.
        this.registered = WTSRegisterSessionNotification(this.Handle, NotifyForThisSession);
      }
    }

    #endregion


    #region Lock notification member functions

    protected virtual void OnSessionLock()
    {
    }
    protected virtual void OnSessionUnlock()
    {
    }
    protected virtual void OnSessionLogon()
    {
    }
    protected virtual void OnSessionLogoff()
    {
    }
    protected virtual void OnSessionRemoteControl()
    {
    }
    protected virtual void OnConsoleConnect()
    {
    }
    protected virtual void OnConsoleDisconnect()
    {
    }

    #endregion

    #region WndProc override

    /// <summary>
    /// WParam carries the event code, and unlisted codes are ignored. base.WndProc is called for
    /// every message so normal processing continues.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
      if (m.Msg == WM_WTSSESSION_CHANGE)
      {
        switch (m.WParam.ToInt32())
        {
          case WTS_CONSOLE_CONNECT:
            this.OnConsoleConnect();
            break;
          case WTS_CONSOLE_DISCONNECT:
            this.OnConsoleDisconnect();
            break;
          case WTS_SESSION_LOCK:
            this.OnSessionLock();
            break;
          case WTS_SESSION_UNLOCK:
            this.OnSessionUnlock();
            break;
          case WTS_SESSION_LOGON:
            this.OnSessionLogon();
            break;
          case WTS_SESSION_LOGOFF:
            this.OnSessionLogoff();
            break;
          case WTS_SESSION_REMOTE_CONTROL:
            this.OnSessionRemoteControl();
            break;
        }
      }

      base.WndProc(ref m);
    }
    #endregion
  }
}
