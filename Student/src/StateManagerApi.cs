/*
 * Acts as the student form's gateway to the state manager, turning its property, send and driver
 * requests into calls on cdApi, commonOperations and the workstation operations. It also turns
 * state manager change notifications into its own events. Change handlers at the bottom fill and
 * clear the shared fields myClassroom, myClassroomUser, mySession, myDiscussionGroup,
 * myPreviousSession and Tutor. The setters, getters and senders above read those fields, so until
 * a classroom and user are known they return error codes, false or null instead of acting. Main
 * sessions and discussion groups arrive through the same notification and are told apart only by
 * SessionId length. Driver enable/disable requests run on their own threads and are serialized by
 * a lock on the instance.
 */
using System;
using System.Configuration.Install;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using STM;
using STM.OperationInterfaces;
using STM.Objects;
using STM.Enums;
using Logger;

namespace StudentApplication
{
  /// <summary>
  /// API of the state manager, to minimize the number of lines in the form
  /// </summary>
  public partial class StateManagerApi
  {
    #region Private classes and enums, members, functions:

    /// <summary>
    /// Checks readiness in the order cdApi, commonOperations, myClassroom, and each failing check
    /// overwrites the previous code. With several missing, the last one wins: if cdApi and
    /// myClassroom are both null, the result is NotConnectedClassroom, not
    /// NotInitializedCommonDataApi.
    /// </summary>
    private ReturnValueType setProperty(StmProperty property, IUser user, Object downValue)
    {
      // Starts as success so that a property with no case in the switch below returns NoError
      // without doing anything.
      ReturnValueType rValue = ReturnValueType.NoError;
      bool response = true;

      if (this.cdApi == null)
        rValue = ReturnValueType.NotInitializedCommonDataApi;
      if (this.commonOperations == null)
        rValue = ReturnValueType.NotInitializedStm;
      if (this.myClassroom == null)
        rValue = ReturnValueType.NotConnectedClassroom;
      if (rValue != ReturnValueType.NoError)
        return rValue;

      // Most cases map an StmProperty one-to-one onto a CommonDataApi.UserProperty and pass
      // downValue through untouched; cdApi decides how the value is interpreted and whether the
      // set succeeds.
      switch (property)
      {
        case StmProperty.UserHelpStatus:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.HelpStatus, downValue);
          break;
        case StmProperty.UserName:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.Name, downValue);
          break;
        case StmProperty.UserClassroomPosition:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.ClassroomPosition, downValue);
          break;
        case StmProperty.UserHiddenStatus:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.IsHidden, downValue);
          break;
        case StmProperty.UserPlayerState:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.PlayerState, downValue);
          break;
        case StmProperty.UserPlayerPosition:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.PlayerPosition, downValue);
          break;
        case StmProperty.UserPlayerErrorErrorCode:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.PlayerErrorErrorCode, downValue);
          break;
        case StmProperty.UserPlayerErrorErrorText:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.PlayerErrorErrorText, downValue);
          break;
        case StmProperty.UserPlayerFileState:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.PlayerFileState, downValue);
          break;
        case StmProperty.UserPlayerProgramTrackPlaying:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.ProgramTrackPlaying, downValue);
          break;
        case StmProperty.UserTestResponse:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.TestResponse, downValue);
          break;
        case StmProperty.UserInterfaceVisible:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.Visible, downValue);
          break;
        case StmProperty.UserInterfacePlayerOpen:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.PlayerOpen, downValue);
          break;
        case StmProperty.UserInterfaceChatOpen:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.ChatOpen, downValue);
          break;
        case StmProperty.UserMixerMonitorInput:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.MixerMonitorInput, downValue);
          break;
        case StmProperty.UserPlayerFileFileInfo:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.PlayerFileFileInfo, downValue);
          break;
        // The form-side name differs from the CommonDataApi name here:
        // UserPlayerFileOpenReturnValue writes PlayerFileFileInfoOpenReturnValue.
        case StmProperty.UserPlayerFileOpenReturnValue:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.PlayerFileFileInfoOpenReturnValue, downValue);
          break;
        case StmProperty.UserMixerMicrophoneRecordingVolume:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.MixerMicrophoneRecordingVolume, downValue);
          break;
        case StmProperty.UserMixerWaveOutMixRecordingVolume:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.MixerWaveOutMixRecordingVolume, downValue);
          break;
        case StmProperty.UserMixerSelectedRecordingLine:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.MixerSelectedRecordingLine, downValue);
          break;
        case StmProperty.UserWhiteBoardCulture:
          // The result of setWhiteBoardCulture is not captured, so response stays true and this
          // case always reports NoError.
          setWhiteBoardCulture(ref user, ref myClassroom, downValue);
          break;
        case StmProperty.UserPollQueryCulture:
          // Applied locally to the poll object rather than through cdApi; with no poll the value
          // is dropped silently, and a non-string downValue throws InvalidCastException from the
          // cast.
          if (myPoll != null)
          {
            myPoll.Culture = (string)downValue;
          }
          break;
        case StmProperty.UserWantedClassroom:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.ClassroomNameIWantToJoin, downValue);
          break;
        // this is for login operations
        case StmProperty.UserMadeClassroomSelection:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.ClassroomSelectable, downValue);
          break;
        case StmProperty.UserFollowStatus:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.FollowStatus, downValue);
          break;
        //// this is for the Filecollector operation from the student
        case StmProperty.PlayerCollectStatus:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.PlayerCollectStatus, downValue);
          break;
        // this is for student message reply
        case StmProperty.StudentMessageReplyText:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.StudentMessageReplyText, downValue);
          break;
        // this is for device log files collection
        case StmProperty.LogFilesCollectState:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.LogFilesCollectState, downValue);
          break;
        // this is for device log files collection exception
        case StmProperty.LogFilesCollectException:
          response = cdApi.SetUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.LogFilesCollectException, downValue);
          break;
      }

      // A false reply from cdApi is the only way to get UserPropertySetFail; any guard failure has
      // already returned its own code above.
      if (!response)
        rValue = ReturnValueType.UserPropertySetFail;
      return rValue;
    }

    /// <summary>
    /// Uses the same guard order and overwrite rule as setProperty, then supports removal of the
    /// player file info property only; any other property returns NoError with no call made.
    /// </summary>
    private ReturnValueType removeProperty(StmProperty property, IUser user)
    {
      ReturnValueType rValue = ReturnValueType.NoError;
      bool response = true;

      if (this.cdApi == null)
        rValue = ReturnValueType.NotInitializedCommonDataApi;
      if (this.commonOperations == null)
        rValue = ReturnValueType.NotInitializedStm;
      if (this.myClassroom == null)
        rValue = ReturnValueType.NotConnectedClassroom;
      if (rValue != ReturnValueType.NoError)
        return rValue;

      switch (property)
      {
        case StmProperty.UserPlayerFileFileInfo:
          response = cdApi.RemoveUserProperty(ref commonOperations, ref user, ref myClassroom, CommonDataApi.UserProperty.PlayerFileFileInfo);
          break;
      }

      // A failed removal is reported as UserPropertyDeleteFail, distinct from the set failure
      // code.
      if (!response)
        rValue = ReturnValueType.UserPropertyDeleteFail;
      return rValue;
    }

    /// <summary>
    /// Sets a single user property
    /// </summary>
    /// <param name="property">StateManagerApi.StmProperty</param>
    /// <param name="downValue">IUser, values:see other functions</param>
    /// <returns>StateManagerApi.ReturnValueType.UserPropertySetFail for failure</returns>
    public ReturnValueType SetProperty(StmProperty property, object downValue)
    {
      // myUser is checked before setProperty's own guards, so a missing user yields
      // NotConnectedStateManager even when the classroom or APIs are also missing.
      ReturnValueType rValue = ReturnValueType.NoError;
      if (this.myUser == null)
        rValue = ReturnValueType.NotConnectedStateManager;

      if (rValue == ReturnValueType.NoError)
        rValue = setProperty(property, myUser, downValue);
      return rValue;
    }

    /// <summary>
    /// Expects arg to be an object[] holding a UserInterfaceEvent followed by a driver name string,
    /// as packed by SetProperty(target, dev); any other shape throws on the casts. Events other
    /// than DisableDriver and EnableDriver do nothing.
    /// </summary>
    public void SetDriverProperty(object arg)
    {
      // The lock serializes worker threads started by SetProperty(target, dev), so list updates
      // and driver state calls for concurrent requests do not interleave.
      lock (this)
      {
        object[] args = (object[])arg;

        UserInterfaceEvent target = (UserInterfaceEvent)args[0];
        string driver = (string)args[1];

        switch (target)
        {
          case UserInterfaceEvent.DisableDriver:
          {

            // The driver is recorded before it is disabled, and the Contains check keeps a single
            // entry per driver name even when disable is requested twice.
            if (!devicesDisabledDuringRunTime.Contains(driver))
              devicesDisabledDuringRunTime.Add(driver);
            STM.Helper.Client.DriverState.Disable(driver);
            break;
          }

          case UserInterfaceEvent.EnableDriver:
          {
            // The driver is enabled first and then dropped from the run-time disabled list;
            // enabling a driver never recorded just skips the removal.
            STM.Helper.Client.DriverState.Enable(driver);
            if (devicesDisabledDuringRunTime.Contains(driver))
              devicesDisabledDuringRunTime.Remove(driver);
            break;
          }

        } // end of switch(target)
      } // END lock(this)
    }

    public void SetProperty(UserInterfaceEvent target, string dev)
    {
      // Each request gets its own thread, so the caller returns at once. Two quick requests are
      // serialized by the lock in SetDriverProperty, but nothing fixes which of them runs first.
      Thread thread = new Thread(delegate(object arg)
      {
        try
        {
          SetDriverProperty(arg);
        }
        catch (Exception e)
        {
          // Exceptions are logged and swallowed here because an unhandled exception on a worker
          // thread terminates the .NET process.
          Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "SetProperty driver " + e);
        }
      });
      thread.Start(new object[] { target, dev });
    }

    /// <summary>
    /// Forwards mouse and keyboard lock and unlock requests straight to iWorkstationOperations; any
    /// other UserInterfaceEvent is ignored without error.
    /// </summary>
    public void SetProperty(UserInterfaceEvent target)
    {
      switch (target)
      {
        case UserInterfaceEvent.LockMouse:
          {
            iWorkstationOperations.LockMouse();
            break;
          }

        case UserInterfaceEvent.LockKeyboard:
          {
            iWorkstationOperations.LockKeyboard();
            break;
          }

        case UserInterfaceEvent.UnlockMouse:
          {
            iWorkstationOperations.UnlockMouse();
            break;
          }

        case UserInterfaceEvent.UnlockKeyboard:
          {
            iWorkstationOperations.UnlockKeyboard();
            break;
          }
      }
    }
    /// <summary>
    /// Removes a single user property
    /// </summary>
    /// <param name="property">StateManagerApi.StmProperty</param>
    public ReturnValueType RemoveProperty(StmProperty property)
    {
      // Mirrors SetProperty: the myUser check comes first, then removeProperty applies its own
      // guards.
      ReturnValueType rValue = ReturnValueType.NoError;
      if (this.myUser == null)
        rValue = ReturnValueType.NotConnectedStateManager;

      if (rValue == ReturnValueType.NoError)
        rValue = removeProperty(property, myUser);
      return rValue;
    }

    /// <summary>
    /// Only myClassroom and myUser are checked, even though the property is read for the user
    /// argument. That user is resolved through the classroom's user list before cdApi reads the
    /// value.
    /// </summary>
    private object getProperty(StmProperty property, IUser user)
    {
      bool response = false;
      object downValue = null;
      if (myClassroom == null || myUser == null)
        return downValue;

      // Only five properties can be read; for any other, response stays false and the method
      // returns null.
      switch (property)
      {
        case StmProperty.UserHelpStatus:
          response = cdApi.GetUserProperty(myClassroom.UserListInterface.GetUserInterface(user), CommonDataApi.UserProperty.HelpStatus, ref downValue);
          break;
        case StmProperty.UserHiddenStatus:
          response = cdApi.GetUserProperty(myClassroom.UserListInterface.GetUserInterface(user), CommonDataApi.UserProperty.IsHidden, ref downValue);
          break;
        case StmProperty.UserName:
          response = cdApi.GetUserProperty(myClassroom.UserListInterface.GetUserInterface(user), CommonDataApi.UserProperty.Name, ref downValue);
          break;
        case StmProperty.UserPlayerState:
          response = cdApi.GetUserProperty(myClassroom.UserListInterface.GetUserInterface(user), CommonDataApi.UserProperty.PlayerState, ref downValue);
          break;
        case StmProperty.UserClassroomPosition:
          response = cdApi.GetUserProperty(myClassroom.UserListInterface.GetUserInterface(user), CommonDataApi.UserProperty.ClassroomPosition, ref downValue);
          break;
      }

      // A failed read is reported as null, so callers cannot tell a failure from a stored null
      // value.
      if (!response)
        downValue = null;
      return downValue;
    }

    /// <summary>
    /// Gets a single user property
    /// </summary>
    /// <param name="property"></param>
    /// <returns>the property value, or null</returns>
    public object GetProperty(StmProperty property)
    {
      // Errors from the lookup are logged with the exception text and rethrown, so callers still
      // see them.
      object downValue = null;
      try
      {
        downValue = getProperty(property, myUser);
      }
      catch (Exception e)
      {
        Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "GetProperty" + e);
        throw;
      }
      return downValue;
    }

    /// <summary>
    /// Both name lookups delegate to cdApi, which turns the enum value into the string key used by
    /// the state list getters below.
    /// </summary>
    public string GetPropertyName(CommonDataApi.SessionProperty property)
    {
      return cdApi.GetSessionPropertyName(property);
    }

    public string GetPropertyName(CommonDataApi.UserProperty property)
    {
      return cdApi.GetUserPropertyName(property);
    }

    /// <summary>
    /// Reads a value by its string name from this user's own classroom state list, held in
    /// myClassroomUser. It returns null when the name is null or when either myUser or
    /// myClassroomUser has not been set.
    /// </summary>
    public object GetUserProperty(string propertyName)
    { // property name, ex:CommonDataApi.UserProperty.PlayerPosition
      if (propertyName == null)
        return null;

      if (this.myUser == null || this.myClassroomUser == null)
        return null;
      try
      {
        // The catch only rethrows, so exceptions from the state list reach the caller unchanged.
        return myClassroomUser.StateListInterface.GetProperty(propertyName);
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// Same lookup as GetUserProperty, but against the current main session's state list; null
    /// until mySession has been set by the session change handler.
    /// </summary>
    public object GetSessionProperty(string propertyName)
    { // property name, ex:CommonDataApi.UserProperty.PlayerPosition
      if (propertyName == null)
        return null;

      if (this.mySession == null)
        return null;
      try
      {
        return mySession.StateListInterface.GetProperty(propertyName);
      }
      catch
      {
        throw;
      }
    }
    /// <summary>
    /// No classroom property names are resolved; every input yields null.
    /// </summary>
    public string GetPropertyName(CommonDataApi.ClassroomProperty property)
    {
      return null;
    }

    /// <summary>
    /// Reads from the classroom state list by name; null when no name is given or before a
    /// classroom is set.
    /// </summary>
    public object GetClassroomProperty(string propertyName)
    { // property name, ex:CommonDataApi.UserProperty.PlayerPosition
      if (propertyName == null)
        return null;

      if (this.myClassroom == null)
        return null;
      try
      {
        return myClassroom.StateListInterface.GetProperty(propertyName);
      }
      catch
      {
        throw;
      }
    }


    /// <returns>string[] with the values of the property from all the users in the session. NULL if there are no properties to return.</returns>
    public string[] GetPropertyStringList(StmProperty property)
    {
      // Builds the array in two passes over the chosen group's user list. The first counts
      // students so the array can be sized, and the second fills it with their names. Example: a
      // teacher plus students A and B gives count 3, nIndex 2 and an array of two names.
      int count, nIndex;
      string[] downValue = null;
      IUser iUser;
      ISession session = null;

      try
      {
        // Only UsersInSession and UsersInDiscussionGroup select a group. Any other property, or a
        // group not yet known, leaves session null and returns null.
        switch (property)
        {
          case StmProperty.UsersInSession:
            session = mySession;
            break;
          case StmProperty.UsersInDiscussionGroup:
            session = myDiscussionGroup;
            break;
        }
        if (session == null)
          return downValue;
        if ((session != null) && (property == StmProperty.UsersInSession || property == StmProperty.UsersInDiscussionGroup))
        {
          count = session.UserListInterface.Count;
          nIndex = 0;
          for (int i = 0; i < count; i++)
          {
            iUser = session.UserListInterface.GetUserInterface(i);

            if (iUser.Type == UserType.Student)
              nIndex++;
          }

          downValue = new string[nIndex];
          nIndex = 0;

          for (int i = 0; i < count; i++)
          {
            iUser = session.UserListInterface.GetUserInterface(i);
            if (iUser.Type == UserType.Student)
              downValue[nIndex++] = (string)this.getProperty(StmProperty.UserName, iUser);
          }
        }
      }
      catch
      {
        // The exception detail is not included in this log entry; the rethrow passes it to the
        // caller.
        Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "GetPropertyStringList");
        throw;
      }
      return downValue;
    }


    /// <param name="property">Values: UsersInSession,AllClassrooms</param>
    public bool AskPropertyStringList(StmProperty property)
    {
      // Issues a request through commonOperations and returns its result, not the list itself. The
      // result is false when the needed fields are unset or the property is not one of the three
      // handled.
      bool rValue = false;
      try
      {
        switch (property)
        {
          case StmProperty.UsersInSession:
          {
            if (this.myClassroom != null && this.commonOperations != null && this.mySession != null)
            { // search for students
              PropertyBag pBag = new PropertyBag();
              // The search properties are filled by cdApi to filter on student users, so the same
              // student-only restriction applies to both session and discussion group requests.
              cdApi.InitializeSessionUserSearchProperties(ref pBag, UserType.Student);
              rValue = this.commonOperations.GetSessionUserList(myClassroom, mySession, pBag);
            }
            break;
          }
          case StmProperty.UsersInDiscussionGroup:
          {
            if (this.myClassroom != null && this.commonOperations != null && this.myDiscussionGroup != null)
            { // search for students
              PropertyBag pBag = new PropertyBag();
              cdApi.InitializeSessionUserSearchProperties(ref pBag, UserType.Student);
              rValue = this.commonOperations.GetSessionUserList(myClassroom, myDiscussionGroup, pBag);
            }
            break;
          }
          case StmProperty.AllClassrooms:
          {
            if (this.commonOperations != null)
            {
              PropertyBag properties = new PropertyBag();
              // The classroom list request passes null as the first argument together with an
              // empty property bag.
              rValue = this.commonOperations.GetClassRoomList(null, properties);
              Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "  StateManager AskPropertyStringList AllClassrooms commonOperations.GetClassRoomList");
            }
            break;
          }
        }
      }
      catch
      {
        Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "AskPropertyStringList this.commonOperations.GetSession");
        throw;
      }
      return rValue;
    }

    /// <summary>
    /// Sends an object to a classroom, session or to the tutor in specific.
    /// </summary>
    /// <param name="type">SendTargetType (Classroom, Session, Tutor, User)</param>
    /// <param name="user"></param>
    /// <param name="objParameter"></param>
    /// <returns></returns>
    public bool SendData(SendTargetType type, IUser user, object objParameter, bool loopback)
    {
      // Resolves the target from the type and returns false for None, a null payload, a User
      // target with no user, or a target field that is still null. myClassroom is always passed as
      // the classroom, whatever the target.
      bool response = false;
      STM.Objects.IItem target = null;

      if (type == SendTargetType.None || objParameter == null)
        return response;

      switch (type)
      {
        case SendTargetType.Classroom:
          target = myClassroom;
          break;
        case SendTargetType.Session:
          target = mySession;
          break;
        case SendTargetType.Tutor:
          target = myTutor;
          break;
        case SendTargetType.User:
          if (user == null)
            return response;
          target = user;
          break;
      }
      if (target == null)
        return false;
      try
      {
        // loopback is inverted before being passed, so loopback true sends false as the fourth
        // argument.
        response = commonOperations.SendObject(myClassroom, target, objParameter, !loopback);
      }
      catch
      {
        Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "SendData to :" + target.ToString() + " objParameter:" + objParameter.ToString());
        throw;
      }
      return response;
    }

    /// <summary>
    /// Sends an object to a classroom,  in specific.
    /// </summary>
    /// <param name="classroom">IClassRoom</param>
    /// <param name="target">IItem</param>
    /// <param name="objParameter"></param>
    /// <returns></returns>
    public bool SendObject(IClassRoom classroom, STM.Objects.IItem target, object objParameter)
    {
      // Unlike SendData, the caller supplies the classroom and target directly, and the
      // three-argument SendObject overload is used with no loopback flag.
      bool response = false;

      if (classroom == null || objParameter == null || target == null)
        return response;

      try
      {
        response = commonOperations.SendObject(classroom, target, objParameter);
      }
      catch
      {
        Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "SendObject to :" + target.ToString() + " objParameter:" + objParameter.ToString());
        throw;
      }

      return response;
    }
    #endregion

    #region Event Handlers:
    /// <summary>
    /// Each raiser below checks for subscribers first, because invoking an event with none attached
    /// throws NullReferenceException.
    /// </summary>
    protected virtual void StateManagerEvent(StmEventArgs e)
    {
      if (EventsStateManager != null)
        EventsStateManager(this, e);
    }

    protected virtual void CommonEvents(StateManagerCommonEventArgs e)
    {
      if (EventsCommon != null)
        EventsCommon(this, e);
    }

    protected virtual void AudioEventHandler(UserInterfaceAudioEventArgs e)
    {
      if (EventsAudio != null)
        EventsAudio(this, e);
    }

    protected virtual void PlayerCallbackEvents(PlayerCallbackEventArgs e)
    {
      if (EventsPlayerCallback != null)
        EventsPlayerCallback(this, e);
    }

    protected virtual void PlayerAnnotationCallbackEvents(PlayerAnnotationEventArgs e)
    {
      if (EventsPlayerAnnotationCallback != null)
        EventsPlayerAnnotationCallback(this, e);
    }

    protected virtual void PlayerTimelineInfoEvents(PlayerTimelineInfoEventArgs e)
    {
      if (EventsPlayerTimelineInfo != null)
        EventsPlayerTimelineInfo(this, e);
    }

    protected virtual void ScreenEvent(ScreenEventArgs e)
    {
      // The screen event is raised with the event's user as sender rather than this instance.
      if (EventsScreen != null)
        EventsScreen(e.User, e);
    }

    protected virtual void UserInterfaceNotifyEvents(UserInterfaceNotifyEventArgs e)
    {
      if (NotifyEvent != null)
        NotifyEvent(this, e);
    }
    protected virtual void UserMessageEvents(UserInterfaceMessageEventArgs e)
    {
      if (UserMessageEvent != null)
        UserMessageEvent(this, e);
    }

    protected virtual void SessionMessageEvents(UserInterfaceSessionEventArgs e)
    {
      if (SessionEvent != null)
        SessionEvent(this, e);
    }

    /// <summary>
    /// License subscribers receive only the reply object, with no sender argument.
    /// </summary>
    protected virtual void LicenseEvents(STM.Events.LicenseReply e)
    {
      // Prevents Null Reference Exceptions on subscriberless events.
      if (EventsLicense != null)
        EventsLicense(e);
    }


    /// <summary>
    /// A callback function for the file list (FileCollector) interaction. The object given to this function describes
    /// the response for the 'get file list' command.    
    /// </summary>
    /// <param name="a_Args">A command response</param>
    protected virtual void FileListReceivedEvent(STM.Events.FileListReceivedEventArgs a_Args)
    {
      // Invokes the file list delegate directly with the command response; unlike the raisers
      // above, there is no subscriber check here.
      EventsFileListReceived(a_Args);
    }

    protected virtual void FileFolderUpdated(STM.Events.FolderUpdatedEventArgs a_Args)
    {
      // Invokes the folder update delegate directly with the update arguments, likewise without a
      // subscriber check.
      EventsFileFolderUpdated(a_Args);
    }

    #endregion

    #region private functions

    // Classroom
    private void StateManagerEvents_eventClassroomChanged(STM.Objects.IClassRoom classroom, STM.Enums.StateOperation operation)
    {
      // If writing the log entry throws, the error is logged and rethrown, so the operation is not
      // processed.
      try
      {
        Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--StateManagerEvents_eventClassroomChanged operation:" + operation.ToString());
      }
      catch
      {
        Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "StateManagerEvents_eventClassroomChanged this.eventLog.WriteLine");
        throw;
      }

      switch (operation)
      {
        // Set stores the classroom that every setter, getter and sender above depends on, then
        // tells the form the classroom changed.
        case StateOperation.Set:
          { // classroom created
            myClassroom = classroom;
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " My classroom set!");

            this.UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.ClassroomChanged));
            break;
          }
        case StateOperation.Delete:
        case StateOperation.MultipleCastDelete:
          {
            // Deleting the classroom also clears every field that belongs to it: user, session,
            // previous session, tutor and discussion group. This keeps later calls from acting on
            // a classroom that is gone.
            myClassroom = null;
            myClassroomUser = null;
            mySession = null;
            myPreviousSession = null;
            Tutor = null;
            myDiscussionGroup = null;
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "StateManagerEvents_eventClassroomChanged: My classroom set to null.");
            Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "StateManagerEvents_eventClassroomChanged: My classroom set to null.");
            this.UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.Tutor, false));
            // we need to check that this is not a classroom change (i.e in case the teacher change class from AM to PM.)
            // otherwise we don't want to display sorry transfer corridor. because there is going to be the console with the wait message.
            if (!ClassroomChange)
              this.UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.GoToCorridor));

            break;
          }
      }
    }

    /// <summary>
    /// Needs a non-null session, because it calls session.Equals. A session equal to both fields is
    /// reported as DiscussionGroup, since that check runs second.
    /// </summary>
    private GroupType getGroup(STM.Objects.ISession session)
    {
      GroupType response = GroupType.None;
      if (session.Equals(mySession))
        response = GroupType.Session;
      if (session.Equals(myDiscussionGroup))
        response = GroupType.DiscussionGroup;

      return response;
    }
    // classroom<->session
    private void StateManagerEvents_eventClassroomSessionChanged(STM.Objects.IClassRoom classroom, STM.Objects.ISession session, STM.Enums.StateOperation operation)
    {
      try
      {
        Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--StateManagerEvents_eventClassroomSessionChanged operation:" + operation.ToString());      
      }
      catch
      {
        Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "StateManagerEvents_eventClassroomSessionChanged this.eventLog.WriteLine");
        throw;
      }
      switch (operation)
      {
        // Addition notices for other classrooms are ignored. For this classroom, the event sent to
        // the form depends on which stored field the session matches; a match with neither raises
        // nothing.
        case StateOperation.MultipleCastAdditionToParent:
          {
            if (classroom.Equals(myClassroom))
            {
              GroupType curGroup = getGroup(session);
              switch (curGroup)
              {
                case GroupType.Session:
                  SessionMessageEvents(new UserInterfaceSessionEventArgs(UserInterfaceEvent.GetSession, session));
                  break;
                case GroupType.DiscussionGroup:
                  SessionMessageEvents(new UserInterfaceSessionEventArgs(UserInterfaceEvent.GetDiscussionGroup, session));
                  break;
              }
            }
            // else Ignore 
          }
          break;
        case StateOperation.MultipleCastDelete:
          {
            // The stored fields are updated first, and OutOfMainSession is raised only when the
            // deleted session is a main session, not a discussion group.
            if (classroom.Equals(myClassroom))
            {
              if (sessionOrGroupChange(ref session, operation) == sessionType.MainSession)
              {
                SessionMessageEvents(new UserInterfaceSessionEventArgs(UserInterfaceEvent.OutOfMainSession, session));
              }
            }
          }
          break;
        // Get, Set and Delete update the stored fields without checking which classroom the notice
        // came from.
        case StateOperation.Get:
          {
            sessionOrGroupChange(ref session, operation);
          }
          break;
        case StateOperation.Delete:
        case StateOperation.Set:
          {
            sessionOrGroupChange(ref session, operation);
            break;
          }
      }
    }

    /// <summary>
    /// A SessionId of three or more characters is treated as a discussion group and a shorter one
    /// as the main session; for example "12" is a main session and "123" a group. The returned
    /// classification depends only on that length, not on the operation.
    /// </summary>
    private sessionType sessionOrGroupChange(ref STM.Objects.ISession session, StateOperation operation)
    {
      // for changing group i need to check maybe there is an old group
      switch (operation)
      {
        case StateOperation.Delete:
        case StateOperation.MultipleCastDelete:
          {
            // Deleting a group just clears it. Deleting the main session first keeps it in
            // myPreviousSession, so the last session stays available after mySession becomes null.
            if (session.SessionId.Length >= 3)
            {
              myDiscussionGroup = null;
            }
            else
            {
              myPreviousSession = mySession;
              mySession = null;
            }

            break;
          }
        case StateOperation.Set:
        case StateOperation.Get:
          {
            // Set and Get both store the session, replacing any group or main session held before.
            if (session.SessionId.Length >= 3)
            {
              myDiscussionGroup = session;
            }
            else
            {
              mySession = session;
            }
              
            break;
          }

      }
      sessionType response ;
      if (session.SessionId.Length >= 3)
        response = sessionType.DiscussionGroup;
      else
        response = sessionType.MainSession;
      return response;
    }

    // classroom<->classroomstate
    private void StateManagerEvents_eventClassroomStateChanged(IClassRoom classroom, IStateList stateList)
    {
      // Only changes to the Tutor classroom property act here; cdApi extracts which property
      // changed and its new value from the state list.
      CommonDataApi.ClassroomProperty changedProperty = CommonDataApi.ClassroomProperty.None;
      Object changedValue = null;
      try
      {
        Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--StateManagerEvents_eventClassroomStateChanged operation:" + stateList.Operation.ToString());
      }
      catch
      {
        Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "StateManagerEvents_eventClassroomStateChanged this.eventLog.WriteLine");
        throw;
      }
      switch (stateList.Operation)
      {
        case StateOperation.Set:
          {
            // On Set, the changed value is taken as the tutor user and the form is told a tutor is
            // present.
            if (cdApi.GetChangedClassroomProperty(stateList.Operation, ref stateList, ref changedProperty, ref changedValue) && changedProperty == CommonDataApi.ClassroomProperty.Tutor)
            {
              Tutor = (IUser)changedValue;
              Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "  StateManager :ClassroomProperty TUTOR was SET: Tutor identified itself.");
              Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "  StateManagerEvents_eventClassroomStateChanged IUser:" + myTutor.ToString());
              Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "StateManagerEvents_eventClassroomStateChanged IUser:" + myTutor.ToString());
              Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "StateManagerEvents_eventClassroomStateChanged IUser:" + myTutor.ToString());
              this.UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.Tutor, true));
            }

            break;
          }
        case StateOperation.Delete:
          {
            // On Delete, the tutor leaving is only logged. Tutor is cleared in the classroom user
            // handler when the tutor user itself is removed.
            if (cdApi.GetChangedClassroomProperty(stateList.Operation, ref stateList, ref changedProperty, ref changedValue) && changedProperty == CommonDataApi.ClassroomProperty.Tutor)
            {
              Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "  StateManager :ClassroomProperty TUTOR was DELETE's: Tutor left.");
            }
            break;
          }
      }
    }


    // classroom<->classroomuser
    private void StateManagerEvents_eventClassroomUserChanged(IClassRoom classroom, IUser user, StateOperation operation)
    {

      try
      {
        Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--StateManagerEvents_eventClassroomUserChanged operation:" + operation.ToString());
      }
      catch
      {
        Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "StateManagerEvents_eventClassroomUserChanged this.eventLog.WriteLine");
        throw;
      }
      switch (operation)
      {
        // Runs only when this client is a student. When the added user is this user, it records
        // myClassroomUser, ends any classroom change and searches for the tutor. When it is
        // another user and no tutor is known yet, it searches again, since the newcomer may be the
        // tutor.
        case StateOperation.Set:
          {
            if (AmIStudent())
            {
              if (IsItMe(user))
              {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "  It's me.");
                ClassroomChange = false;
                myClassroomUser = user;
                findAndInformAboutMyTutor();
                if (Tutor == null)
                {
                  Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "StateManagerEvents_eventClassroomUserChanged I am the user, there is no Tutor.");
                }
              }
              else
              {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "  Not me.");
                if (Tutor == null)
                { // Thus tutor connected after me...
                  findAndInformAboutMyTutor();
                  if (Tutor == null)
                  {
                    Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "StateManagerEvents_eventClassroomUserChanged user changed (SET), there is no Tutor.");
                  }
                }
              }
            }
            break;
          }
        case StateOperation.Delete:
          {
            // A removal clears Tutor only when the removed user equals the stored tutor. The form
            // is then told the tutor is gone, and it is sent to the corridor unless a classroom
            // change is in progress.
            if (AmIStudent())
            {
              if (myTutor != null)
              {
                if (myTutor.Equals(user))
                {
                  Tutor = null;
                  Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "  StateManager :Classroom user changed, Tutor left!");
                  Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "StateManager :Classroom user changed, Tutor left!");
                  // we need to check that this is not a classroom change (i.e in case the teacher change class from AM to PM.)
                  // otherwise we don't want to display sorry transfer corridor. because there is going to be the console with the wait message.
                  if (!ClassroomChange)
                    this.UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.GoToCorridor));
                  this.UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.Tutor, false));
                }
              }
            }
            break;
          }
      }
    }

    #endregion
  }
}
