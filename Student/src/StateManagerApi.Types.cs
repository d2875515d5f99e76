/*
 * Declares the nested enums, delegate and events of the StateManagerApi partial class, and runs
 * its background state-manager loop. Each pass of the loop snapshots the threadStatus bit flags
 * and works through the requested connect, disconnect, login, join, context-change and test steps,
 * in a fixed order. Steps that succeed or must not repeat reset their own flag through
 * resetThreadStatus. Other flags stay set, so the step is tried again after the next
 * STM_THREAD_INTERVAL sleep. The rest of the file forwards STM callbacks to this class's own
 * events and handlers, and wraps stateManager audio and screen operations.
 */
using System;
using System.Linq;
using System.Threading;

using Logger;



using STM;
using STM.Events;


using Log = Logger.LoggerClient.Log;
using System.Runtime.CompilerServices;

using DRM;
using System.Windows.Forms;


namespace StudentApplication
{
    public partial class StateManagerApi
    {
        public enum StmProperty
        {
            None,
            UsersInClassroom,
            SessionsInClassroom,
            UsersInSession,
            UsersInDiscussionGroup,
            UserHelpStatus,
            UserName,
            UserClassroomPosition,
            UserHiddenStatus,
            UserPlayerState,
            UserPlayerPosition,
            /// <summary>
            /// UserPlayerFileState resets the numbering to 11, so the members after it count up
            /// from 11 rather than from 51. Inserting or reordering a member here shifts the value
            /// of every member that follows it.
            /// </summary>
            UserPlayerProgramTrackPlaying = 50,
            UserPlayerFileState = 11,
            UserPlayerFileFileInfo,
            UserPlayerErrorErrorCode,
            UserPlayerErrorErrorText,
            UserTestResponse,
            UserInterfaceVisible,
            UserInterfacePlayerOpen,
            UserInterfaceChatOpen,
            SessionChatEnable,
            SessionChatDisable,
            SessionActivityId,
            SessionActivityState,
            SessionLabel,
            SessionHidden,
            SessionDirectory,
            PlayerLocked,
            ClassroomModuleInfo,
            ClassroomProductIdInfo,
            UserMixerMonitorInput,
            SessionPlayerFileFileInfo,
            UserPlayerFileOpenReturnValue,
            UserMixerMicrophoneRecordingVolume,
            UserMixerWaveOutMixRecordingVolume,
            UserMixerSelectedRecordingLine,
            UserWhiteBoardCulture,
            AllClassrooms,
            UserWantedClassroom,
            UserMadeClassroomSelection,
            UserFollowStatus,
            SessionPlayerFilePostCommand,
            PlayerCollectStatus,
            TutorMessageText,
            TutorMessageShowTime,
            TutorMessageID,
            StudentMessageReplyText,
            APExamID,
            UserPollQueryCulture,
            LogFilesCollectState,
            LogFilesCollectException,
            ActivityRecordMode
        };

        public enum SendTargetType
        {
            None,
            Classroom,
            Session,
            Tutor,
            User
        };

        public enum TestCommandType
        {
            Leave,
            Join
        }

        public enum ReturnValueType
        {
            None,
            NoError,
            NotConnectedStateManager,
            NotConnectedClassroom,
            NotInitializedCommonDataApi,
            NotInitializedStm,
            UserPropertySetFail,
            UserPropertyDeleteFail
        }

        public delegate void SelectRecordingDeviceFailHandler(string device);

        private enum GroupType
        {
            None,
            Session,
            DiscussionGroup
        }

        private enum preConnectLoginJoinTypes
        {
            none,
            connect,
            login,
            join
        }
        /// <summary>
        /// The values are distinct powers of two, so several requests can be OR-ed into
        /// threadStatus at once and tested separately with a bitwise AND. For example,
        /// Connect|Login (3) makes one pass connect and then log in.
        /// </summary>
        private enum stmConnectionThreadStatusType
        {
            None = 0,
            Connect = 1, //1
            Login = 2, //2
            Join = 4, //4
            Disconnect = 8, //8
            ContextChange = 256, //256
            TestUnjoin = 1024, //1024
            TestJoin = 2048 //2048
        }

        private enum unJoinResultType
        {
            none,
            okLeaveClassRoom,
            failLeaveClassRoom,
            failPrecondition,
            /// <summary>
            /// These two members are aliases of okLeaveClassRoom and failLeaveClassRoom. A switch
            /// on okLeaveClassRoom or failLeaveClassRoom therefore also matches success or
            /// failOther.
            /// </summary>
            success = okLeaveClassRoom,
            failOther = failLeaveClassRoom
        }
        private enum sessionType { MainSession, DiscussionGroup }

        public event STMUpdateFileTransferStarted eUpdateStarted;
        public event STMUpdateFileTransferFinished eUpdateFinished;
        public event STMUpdateFileTransferError eUpdateError;
        public event STMKeyboardDriverError eKeyboardDriverError;

        #region private methods
        /// <summary>
        /// Runs until stmThreadLoop is false or an exception escapes. Any caught exception is
        /// logged, except ThreadAbortException, and ends the loop for good.
        /// </summary>
        private void StateManagerThreadRun()
        {
            try
            {
                while (stmThreadLoop)
                {
                    // Works from one snapshot, so flags set during this pass are not seen until
                    // the next pass. Within a pass the flags are handled in the order written
                    // below.
                    stmConnectionThreadStatusType oldStatus = threadStatus;
                    if (oldStatus != stmConnectionThreadStatusType.None)
                    {
                        if ((oldStatus & stmConnectionThreadStatusType.Connect) != 0)
                        {
                            // The Connect flag is reset before the attempt, so a failed
                            // connectStateManager is not retried by this flag itself; the failure
                            // path calls connect() instead.
                            resetThreadStatus(stmConnectionThreadStatusType.Connect);
                            if (!connectStateManager())
                            {
                                connect();
                            }
                        }
                        if ((oldStatus & stmConnectionThreadStatusType.Disconnect) != 0)
                        {
                            resetThreadStatus(stmConnectionThreadStatusType.Disconnect);
                            if (!disconnectStateManager())
                            {
                                disconnect();
                            }
                        }
                        if ((oldStatus & stmConnectionThreadStatusType.Login) != 0)
                        {
                            // The Login flag is reset only on success, so a failed login is
                            // retried on every pass until it succeeds.
                            if (loginStateManager())
                            {
                                resetThreadStatus(stmConnectionThreadStatusType.Login);
                            }
                        }
                        // On failure the Join flag is not reset here. The user is logged out with
                        // LogOffType.JoinFailure and the error is logged.
                        if ((oldStatus & stmConnectionThreadStatusType.Join) != 0)
                        {
                            if (joinStateManager())
                            {
                                resetThreadStatus(stmConnectionThreadStatusType.Join);
                            }
                            else
                            {
                                logout(LogOffType.JoinFailure);
                                Log.LogError(logIdPrefix + "_error", "StateManager StateManagerThreadRun: Join failed.");
                            }
                        }
                        if ((oldStatus & stmConnectionThreadStatusType.ContextChange) != 0)
                        {
                            // Leaves the current classroom before joining again. The result
                            // decides whether the ContextChange flag is kept for a retry.
                            unJoinResultType result = unJoinStateManager();

                            switch (result)
                            {
                                case unJoinResultType.okLeaveClassRoom:
                                    resetThreadStatus(stmConnectionThreadStatusType.ContextChange);
                                    Log.LogInformation(logIdPrefix + "_action", "  StateManager StateManagerThreadRun: unJoinStateManager ok, now joining.....");
                                    join();
                                    break;

                                // The flag stays set, so the unjoin is attempted again on the next
                                // pass and join() is not called.
                                case unJoinResultType.failLeaveClassRoom:
                                    Log.LogError(logIdPrefix + "_error", "StateManager StateManagerThreadRun: unJoinStateManager failed.");
                                    break;

                                // A failed precondition is not retried. The flag is cleared and a
                                // join is requested anyway.
                                case unJoinResultType.failPrecondition:
                                    resetThreadStatus(stmConnectionThreadStatusType.ContextChange);
                                    Log.LogError(logIdPrefix + "_error", "StateManager StateManagerThreadRun: unJoinStateManager precondition fail.");
                                    join();
                                    break;
                                // Covers unJoinResultType.none. The flag stays set, so the unjoin
                                // is tried again next pass.
                                default:
                                    break;
                            }
                        }
                        if ((oldStatus & stmConnectionThreadStatusType.TestUnjoin) != 0)
                        {
                            unJoinStateManager();
                            resetThreadStatus(stmConnectionThreadStatusType.TestUnjoin); // unjoin is called it if succeeds or not, so it would not be called again without the reset
                        }
                        if ((oldStatus & stmConnectionThreadStatusType.TestJoin) != 0)
                        {
                            // As with Login, TestJoin stays set and is retried every interval
                            // until joinStateManager succeeds.
                            if (joinStateManager())
                            {
                                resetThreadStatus(stmConnectionThreadStatusType.TestJoin);
                            }
                        }
                    }
                    // Sets the polling period. A request waits at most about one interval before
                    // it is acted on.
                    System.Threading.Thread.Sleep(STM_THREAD_INTERVAL);
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (NullReferenceException ex)
            {
                Log.LogError(logIdPrefix + "_error", "StateManagerThreadRun - caught NullReferenceException - " + ex.ToString());
            }
            catch (Exception ex)
            {
                Log.LogError(logIdPrefix + "_error", "StateManagerThreadRun - Exception occured " + ex.ToString());
                Log.LogInformation("Student_main", "StateManagerThreadRun - Exception occured: " + ex.ToString());
            }
        }

        /// <summary>
        /// Passes the license reply straight to LicenseEvents.
        /// </summary>
        private void iCommonEvents_eventLicense(LicenseReply e)
        {
            LicenseEvents(e);
        }

        /// <summary>
        /// Raises eKeyboardDriverError directly, without the null check that the update handlers
        /// below use.
        /// </summary>
        private void iKeyboardEvents_eventKeyboardDriverError()
        {
            eKeyboardDriverError();
        }

        /// <summary>
        /// Raises eUpdateStarted only when a handler is attached. With no subscriber the callback
        /// is silently dropped.
        /// </summary>
        private void iUpdateEvents_eventUpdateTransferStarted(string src, string dst)
        {
            if (eUpdateStarted != null)
            {
                eUpdateStarted(src, dst);
            }
        }

        /// <summary>
        /// Raises eUpdateFinished only when a handler is attached, passing the same source and
        /// destination.
        /// </summary>
        private void iUpdateEvents_eventUpdateTransferFinished(string src, string dst)
        {
            if (eUpdateFinished != null)
            {
                eUpdateFinished(src, dst);
            }
        }

        /// <summary>
        /// Raises eUpdateError only when a handler is attached, adding the error text to the source
        /// and destination.
        /// </summary>
        private void iUpdateEvents_eventUpdateTransferError(string src, string dst, string error)
        {
            if (eUpdateError != null)
            {
                eUpdateError(src, dst, error);
            }
        }

        private void iFileEvents_eventFileListReceived(FileListReceivedEventArgs a_Args)
        {
            FileListReceivedEvent(a_Args);
        }

        /// <summary>
        /// The only forwarding handler here that writes an information log before passing its
        /// arguments on.
        /// </summary>
        private void iFileEvents_eventFolderUpdated(FolderUpdatedEventArgs a_Args)
        {
            Log.LogInformation("Student_main", "Student: iFileEvents_eventFolderUpdated");
            FileFolderUpdated(a_Args);
        }

        private void iFileEvents_eventFileStartReceive(FileStartEventArgs a_Args)
        {
            EventsFileStartReceive(a_Args);
        }

        private void iFileEvents_eventFileStartSend(FileStartEventArgs a_Args)
        {
            EventsFileStartSend(a_Args);
        }

        private void iFileEvents_eventShareListReceived(ShareListReceivedEventArgs a_Args)
        {
            EventsFileShareListReceived(a_Args);
        }

        #endregion

        #region phone system methods

        /// <summary>
        /// Reads the flag live from stateManager.AudioOperations on each call, with no caching in
        /// this class.
        /// </summary>
        internal bool IsPhoneSystemEnabled()
        {
            return stateManager.AudioOperations.IsPhoneSystemEnabled;
        }
        #endregion

        #region screen recording

        /// <summary>
        /// Passes the filename to the state manager's screen operations. This class keeps no record
        /// of whether a recording is running.
        /// </summary>
        internal void StartScreenRecording(string filename)
        {
            stateManager.ScreenOperations.StartScreenRecord(filename);
        }

        /// <summary>
        /// Passes the filename to the state manager's screen operations. Whether a recording was
        /// started first is left to those operations.
        /// </summary>
        internal void SaveScreenRecording(string filename)
        {
            stateManager.ScreenOperations.SaveScreenRecord(filename);
        }

        /// <summary>
        /// Hands the cancel straight to the screen operations, without any check in this class that
        /// a recording exists.
        /// </summary>
        internal void CancelScreenRecording()
        {
            stateManager.ScreenOperations.CancelScreenRecord();
        }
        #endregion

        #region student custom lockwindow
        /// <summary>
        /// The control is passed by reference, so EventsLockWindowCreating can replace it. The
        /// replacement is then visible to the STM caller that supplied it.
        /// </summary>
        internal void STMLockWindowCreating(ref Object a_MainWindowControl)
        {
            EventsLockWindowCreating(ref a_MainWindowControl);
        }
        #endregion
    }
}
