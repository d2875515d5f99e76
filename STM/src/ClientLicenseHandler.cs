/*
 * Connects to a license server through a ConnectivityClient and its "License" extension, forwards
 * acquire, release, count and list requests, and turns the extension's callbacks into one
 * LicenseEvent that carries an Events.LicenseReply and the client address taken from the callback
 * tag. Start must come before any request, because requests are sent only while mConnected is
 * true; CommConnected sets that flag and CommDisconnected clears it. While mStarted is true, every
 * disconnect triggers a reconnect to the stored address. Stop, also reached through Dispose, ends
 * this cycle and tears the connection down for good.
 */
using SYNEVELCommon;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Pridelio.Licensing;
using Pridelio.Licensing.ServerClientCommon;
using Roundabout;
    
namespace STM
{
internal class LicenseQuery
{
    public SYNEVELClientAddress Client;
    public string Id;
    public Command Action;
} //  Class LicenseQuery

internal class ClientLicenseHandler : IDisposable
{
  public delegate void LicenseEventHandler(Events.LicenseReply reply, SYNEVELClientAddress client);

  public event LicenseEventHandler LicenseEvent
  {
      // Synchronized locks on the instance, so concurrent subscribe and unsubscribe calls cannot
      // lose each other's Delegate.Combine or Delegate.Remove result.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        mLicenseEvent = (LicenseEventHandler)Delegate.Combine(mLicenseEvent, value);
        System.GC.KeepAlive(this);
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        mLicenseEvent = (LicenseEventHandler)Delegate.Remove(mLicenseEvent, value);
        System.GC.KeepAlive(this);
      }
  }

  [System.Runtime.CompilerServices.SpecialName]
  protected void raise_LicenseEvent(Events.LicenseReply value0, SYNEVELClientAddress value1)
  {
      // The handler is copied to a local first, so a handler removed on another thread between the
      // null check and the call cannot leave a null delegate to be invoked.
      LicenseEventHandler eventHandlerCopy = mLicenseEvent;
      if (eventHandlerCopy == null)
      {
          return;
      }
      eventHandlerCopy(value0, value1);
      
  }

  public ClientLicenseHandler()
  {
      mQueryQueue = new List<LicenseQuery>();
      mCommCln = new ConnectivityClient();
      mCommCln.UserCustomInfo = "LicenseServer";
      mCommCln.Disconnected += new ClientEvents.DisconnectedCallback(this.CommDisconnected);
      mCommCln.Connected += new ClientEvents.ConnectedCallback(this.CommConnected);
      mCln = new ClientExtension(mCommCln.GetExtensionInterface("License"));
      mCln.LicenseResult += new ClientExtension.LicenseResultHandler(this.LicenseResult);
      mCln.LicenseSWIDs += new ClientExtension.LicenseSWIDsHandler(this.LicenseSWIDs);
      mCln.LicenseSWIDCount += new ClientExtension.LicenseSWIDCountHandler(this.LicenseSWIDcount);
      mStarted = false;
  }

  public void Start(string serverAddress)
  {
      mServerAddress = serverAddress;
      // mStarted is set before Connect, so a disconnect reported during the first attempt already
      // triggers the reconnect in CommDisconnected.
      mStarted = true;
      mCommCln.Connect(serverAddress);
      System.GC.KeepAlive(this);
  }

  public void Stop()
  {
      // Cleared first so that CommDisconnected, if it runs for the Disconnect below, does not
      // reconnect.
      mStarted = false;
      mQueryQueue.Clear();
      if (mCommCln != null)
      {
          mCommCln.Disconnect();
      }
      if (mCommCln != null)
      {
          mCommCln.Disconnected -= new ClientEvents.DisconnectedCallback(this.CommDisconnected);
          mCommCln.Connected -= new ClientEvents.ConnectedCallback(this.CommConnected);
      }
      if (mCln != null)
      {
          mCln.LicenseResult -= new ClientExtension.LicenseResultHandler(this.LicenseResult);
          mCln.LicenseSWIDs -= new ClientExtension.LicenseSWIDsHandler(this.LicenseSWIDs);
          mCln.LicenseSWIDCount -= new ClientExtension.LicenseSWIDCountHandler(this.LicenseSWIDcount);
      }
      if (mCommCln != null)
      {
          mCommCln.Dispose();
      }
      // After these nulls the instance cannot be started again, because only the constructor
      // creates the connection and the extension. A second Stop, such as Dispose after Stop,
      // passes the null checks without touching them.
      mCommCln = null;
      mCln = null;
  }

  public void QueryLicense(SYNEVELClientAddress user, string a_ProductId)
  {
      // A request made while disconnected is dropped, and no LicenseEvent reply follows.
      if (mConnected)
      {
          mCln.AquireLicense(a_ProductId, user);
          System.GC.KeepAlive(this);
      }
  }

  public void AskLicensesInDB(SYNEVELClientAddress user)
  {
      if (mConnected)
      {
          mCln.QueryAvailableSWIDs(user);
          System.GC.KeepAlive(this);
      }
  }

  public void ReleaseLicense(SYNEVELClientAddress user, string a_ProductId)
  {
      if (mConnected)
      {
          mCln.ReleaseLicense(a_ProductId, user);
          System.GC.KeepAlive(this);
      }
  }

  public void QueryLicenseCount(SYNEVELClientAddress user, string a_ProductId)
  {
      mCln.QueryLicenseCount(user, a_ProductId);
      System.GC.KeepAlive(this);
  }

  private void CommDisconnected()
  {
      bool flag = true;
      mConnected = false;
      if (mCommCln != null)
      {
          // This is the reconnect loop: each disconnect while started reconnects to the address
          // given to Start.
          if (mStarted == flag)
          {
              mCommCln.Connect(mServerAddress);
          }
          System.GC.KeepAlive(this);
      }
  }

  private void CommConnected([MarshalAs(UnmanagedType.U1)] bool a_bReconnected)
  {
      // On a fresh rather than resumed connection, licenses from the old session are released and
      // subscribers receive a reply and a client that are both null, which every handler must
      // accept.
      if (!a_bReconnected)
      {
          mCln.ReleaseAllLicenses();
          LicenseEventHandler eventHandlerCopy = mLicenseEvent;
          if (eventHandlerCopy != null)
          {
              eventHandlerCopy(null, null);
          }
      }
      // Set only after the release and the event, so requests that handlers issue from inside that
      // event are still ignored.
      mConnected = true;
  }

  /// <summary>
  /// Builds the reply for a database query: no license, Command.LicensesQuery, always CommandOk,
  /// and the server's SWID list.
  /// </summary>
  private void LicenseSWIDs(List<SwidResult> SWIDs, object tag)
  {
      Events.LicenseReply pLicense = new Events.LicenseReply();
      pLicense.License = null;
      pLicense.Action = Command.LicensesQuery;
      pLicense.Result = Result.CommandOk;

      pLicense.AvailableSWIDs = SWIDs;
      LicenseEventHandler eventHandlerCopy = mLicenseEvent;
      if (eventHandlerCopy == null)
      {
          return;
      }
      // The tag comes back from the extension; `as` yields a null client when the tag is not a
      // SYNEVELClientAddress.
      eventHandlerCopy(pLicense, tag as SYNEVELClientAddress);
      
  }

  /// <summary>
  /// Serves acquire and release results alike: command and result pass through unchanged and
  /// AvailableSWIDs is null.
  /// </summary>
  private void LicenseResult(Command command, string SWID, License license, Result result, object tag)
  {
      Events.LicenseReply pLicense = new Events.LicenseReply();
      pLicense.License = license;
      pLicense.Action = command;
      pLicense.Result = result;
      pLicense.AvailableSWIDs = null;
      LicenseEventHandler eventHandlerCopy = mLicenseEvent;
      if (eventHandlerCopy == null)
      {
          return;
      }
      eventHandlerCopy(pLicense, tag as SYNEVELClientAddress);
      
  }

  private void LicenseSWIDcount(SwidResult swidResult, object tag)
  {
      Events.LicenseReply pLicense = new Events.LicenseReply();
      pLicense.License = null;
      pLicense.Action = Command.LicenseCount;
      pLicense.Result = Result.CommandOk;
      
      // The single count result is wrapped in a one-element list, so subscribers read every SWID
      // reply from AvailableSWIDs.
      pLicense.AvailableSWIDs = new List<SwidResult>();
      pLicense.AvailableSWIDs.Add(swidResult);
      LicenseEventHandler eventHandlerCopy = mLicenseEvent;
      if (eventHandlerCopy == null)
      {
          return;
      }
      eventHandlerCopy(pLicense, tag as SYNEVELClientAddress);
      
  }

  /// <summary>
  /// Cleanup covers managed state only; with disposing false, nothing is released.
  /// </summary>
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
      if (disposing)
      {
          ReleaseResources();
      }
  }

  public void Dispose()
  {
      Dispose(true);
      System.GC.SuppressFinalize(this);
      System.GC.KeepAlive(this);
  }

  [MethodImpl((MethodImplOptions)0)]
  private void ReleaseResources()
  {
      Stop();
  }

  private LicenseEventHandler mLicenseEvent;
  /// <summary>
  /// Gates all outgoing requests; it is true from CommConnected until CommDisconnected.
  /// </summary>
  private bool mConnected;
  /// <summary>
  /// True from Start until Stop; it decides whether a disconnect reconnects.
  /// </summary>
  private bool mStarted;
  private ConnectivityClient mCommCln;
  private ClientExtension mCln;
  private string mServerAddress;
  private ExtensionInterface mExtInt;
  private List<LicenseQuery> mQueryQueue;
} //  Class ClientLicenseHandler
}
