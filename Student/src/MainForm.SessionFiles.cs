/*
 * Drives the student window's player file list, switching it between handout, session-folder and
 * personal file sources. It also sets player control bitmaps, batches error reports into one
 * dialog and holds small formatting and conversion helpers. Each source switch follows one
 * pattern: clear the player's list, set playerUI's list type, then refill it, because
 * actionReadFiles and selectedLFDirectoryPath read that list type back to choose a folder. Session
 * folders are either probed directly through config or listed and listened to through cApi, and
 * uiData.SessionFolder is shared by the watcher, the error display and folder removal. Errors are
 * recorded by errorFound into errorTable and errorMessage and shown later, all together, by
 * errorTimer_Tick.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Globalization;
using System.ServiceModel;
using System.Runtime.InteropServices;

using NCommon;
using Logger;
using StudentApplication.Class;
using RegistryReader;
using STM;
using ButtonControl;
using PlayerControl;

namespace StudentApplication
{
    public partial class MainForm : StudentApplication.Forms.LockNotificationForm, Subtitle.PlayerInterface 
    {
        #region Properties, HandOut activation
        /// <summary>
        /// Switches the player list into or out of handout mode. On activation each entry of
        /// sParameter is added as a file or path, in list order; the foreach casts every element to
        /// string, so a non-string element throws InvalidCastException. On deactivation the list
        /// returns to MyFiles and is refilled from the personal folder. Both branches end by
        /// refreshing the enabled and disabled texts.
        /// </summary>
        private void activateHandoutFiles(bool activate, ArrayList sParameter)
        {
            if (activate)
            {
                // The student track is unloaded before the list type changes, so no track from the
                // replaced source stays loaded.
                playerUI.SetCommand(CommandType.UnloadStudent);
                playerUI.SetProperty(PropertyType.LFFileListDirectory, PlayerControl.LFFileListDirectory.Handout);
                // Clearing after the type change keeps the handout entries from being appended to
                // the previous source's files.
                playerUI.SetCommand(CommandType.RemoveAllFilesFromList);
                // Update file list
                playerUI.SetCommand(CommandType.UpdateFileList);
                foreach (string file in sParameter)
                {
                    playerUI.SetProperty(PropertyType.FileOrPath, file);
                }
                // The trash button is hidden while handouts are listed, so handout entries can't
                // be deleted from this list.
                buttonTrashFile.Visible = false;
            }
            else
            {
                // The list is emptied first so handout entries don't remain when
                // readMyFilesDirectory refills it.
                playerUI.SetCommand(CommandType.RemoveAllFilesFromList);
                // Required for file to be played
                playerUI.SetCommand(CommandType.UnloadProgram);
                // Required for file list to be updated
                playerUI.SetProperty(PropertyType.LFFileListDirectory, PlayerControl.LFFileListDirectory.MyFiles);
                // At deactivation,  copy all files from my program path into player
                readMyFilesDirectory();
            }
            // Runs after either branch, so the texts match the new list type and loaded state.
            loadEnabledDisabledTexts();
        }
        #endregion
        #region Properties, Session activation
        /// <summary>
        /// Turns session-file mode on or off for the folder in sParameter. The setting is written
        /// before the branch, in both cases, so selectedLFDirectoryPath returns this folder from
        /// then on. Activation reads the folder in one of two ways and always registers it with
        /// cApi.ListenFolder. Deactivation unregisters the stored uiData.SessionFolder, not
        /// sParameter, falls back to the personal file list and stops the watcher.
        /// </summary>
        private void activateSessionFiles(bool activate, string sParameter)
        {
            // Memorize user-defined session file folder
            writeSessionFilesDirectorySetting(sParameter);
            if (activate)
            {
                // The tab is added and the list type switched before any read starts, so entries
                // that arrive from the read land in the session list.
                playerUI.SetCommand(CommandType.AddSessionFilesTabToFile);
                this.menuItem10.Visible = true;
                this.menuItem10.Enabled = true;
                // Setting the list type here is what makes selectedLFDirectoryPath return the
                // session folder setting for later reads.
                playerUI.SetProperty(PropertyType.LFFileListDirectory, PlayerControl.LFFileListDirectory.SessionFiles);

                // Read session files - also listen to the folder
                if (isUncFilePath(sParameter) || (IsTutorPlayer() && !isStmFilePath(sParameter)))
                {
                    // UNC paths, and non-STM paths on a tutor player, are probed directly through
                    // config. tryAccessSessionFilesDirectory discards the result, so nothing here
                    // depends on whether the folder exists.
                    tryAccessSessionFilesDirectory(sParameter);
                }
                else
                {
                    Logger.LoggerClient.Log.LogInformation("Student_main", "Student: listing files for share " + sParameter);
                    // Other paths are listed through cApi; the listing is not returned to this
                    // method.
                    cApi.ListShareFiles(sParameter);
                }
                // Listening is registered for both kinds of path, after the read has been
                // requested.
                cApi.ListenFolder(sParameter);
            }
            else
            {
                // No need to listen the folder anymore
                if (uiData.SessionFolder != null && isStmFilePath(uiData.SessionFolder))
                {
                    // Removal uses the folder stored by the earlier activation, and only when it
                    // is non-null and an STM path.
                    cApi.RemoveListenFolder(uiData.SessionFolder);
                }
                playerUI.SetCommand(CommandType.RemoveAllFilesFromList);
                playerUI.SetCommand(CommandType.DisableSessionFilesTab);
                // The menu item is disabled but left visible.
                this.menuItem10.Enabled = false;
                // Required for not trying to read unreachable session folder after session deactivation
                // Also required for file list to be updated
                playerUI.SetProperty(PropertyType.LFFileListDirectory, PlayerControl.LFFileListDirectory.MyFiles);
                // Copy all files from mine
                readMyFilesDirectory();
                // And stop the watcher
                toggleSessionFilesWatcher(false);

            }
            // Runs after either branch, so the texts match the final list type.
            loadEnabledDisabledTexts();
        }
        #endregion
        /// <summary>
        /// Rebuilds the list from uiData.HandoutFiles rather than from a folder. It clears the list
        /// first so repeated calls don't double the entries, and unlike actionReadFiles it does not
        /// consult the list type.
        /// </summary>
        private void actionReadHandoutFiles()
        {
            playerUI.SetCommand(CommandType.RemoveAllFilesFromList);
            foreach (string file in uiData.HandoutFiles)
            {
                playerUI.SetProperty(PropertyType.FileOrPath, file);
            }
        }
        // Actual file copy to file list happens here
        private void actionReadFiles()
        {
            // Returns without touching the list when there is no data reader, or when the current
            // list type has no folder setting. In those cases the previous entries stay visible.
            string action = null;
            if (myDataReader == null)
            {
                return;
            }
            action = selectedLFDirectoryPath();
            if (action == null)
            {
                return;
            }

            // The list type and the folder go to config together, and config resolves the entries
            // for that source.
            LFFileListDirectory lfFolder = playerUI.ListType;
            string[] list = config.GetFilesAndPaths(lfFolder, action);

            // The list is cleared before the null check, so a null result leaves it empty and only
            // an error is logged.
            playerUI.SetCommand(CommandType.RemoveAllFilesFromList);
            if(list != null)
            {
                foreach (string file in list)
                {
                    // Only the name part returned by config.GetFileName is shown, not the full
                    // path from the list.
                    playerUI.SetProperty(PropertyType.FileOrPath, config.GetFileName(file));
                }
            }
            else
            {
                Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "actionReadFiles: No files found!");
            }
        }
        /// <summary>
        /// Maps the current list type to its stored folder setting. MyFiles and SessionFiles each
        /// read their own setting; every other type, such as Handout or LocalFiles, yields null,
        /// and that null makes actionReadFiles stop early.
        /// </summary>
        private string selectedLFDirectoryPath()
        {
            string res = null;
            switch (playerUI.ListType)
            {
                case PlayerControl.LFFileListDirectory.MyFiles:
                    res = readMyFilesDirectorySetting();
                    break;
                case PlayerControl.LFFileListDirectory.SessionFiles:
                    res = readSessionFilesDirectorySetting();
                    break;
                default:
                    break;
            }
            return res;
        }
        /// <summary>
        /// Stores the session folder parameter in uiData and replaces null or empty input with
        /// uiData.Empty, so later code sees one fixed value for no folder. The value is logged in
        /// quotes so that an empty result still shows in the log.
        /// </summary>
        private void testSessionFolderParameterOk(string path)
        {
            if (path != null && path.Length > 0)
            {
                uiData.SessionFolder = path;
            }
            else
            {
                uiData.SessionFolder = uiData.Empty;
            }
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm testSessionFolderParameterOk: folder parameter:\"" + uiData.SessionFolder + "\"");
        }
        /// <summary>
        /// Starts or stops the session folder watcher. Nothing happens when no watcher exists, or
        /// when asked to stop a watcher whose events are already off. Starting points the watcher
        /// at the current uiData.SessionFolder before enabling events.
        /// </summary>
        private void toggleSessionFilesWatcher(bool toggleValue)
        {
            if (sessionFilesWatcher == null)
            {
                return;
            }
            if (!toggleValue && !sessionFilesWatcher.EnableRaisingEvents)
            {
                return;
            }
            if (toggleValue)
            {
                // Path is assigned before events are enabled, so the watcher follows the folder
                // stored last rather than a previous one.
                sessionFilesWatcher.Path = uiData.SessionFolder;
            }
            sessionFilesWatcher.EnableRaisingEvents = (toggleValue) ? true : false;
        }
        /// <summary>
        /// Logs the stored folder, switches the list type to SessionFiles and then reads the
        /// session folder into the list.
        /// </summary>
        private void showSessionFilesDirectory()
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm showSessionFilesDirectory Folder:\"" + uiData.SessionFolder + "\"");
            playerUI.SetProperty(PropertyType.LFFileListDirectory, PlayerControl.LFFileListDirectory.SessionFiles);
            readSessionFilesDirectory();
        }
        /// <summary>
        /// Shows an access failure inside the file list itself. The list type moves to LocalFiles
        /// and two entries are added: the localized error text, then the session folder followed by
        /// the backslash resource string, so the user sees which folder failed.
        /// </summary>
        private void showSessionFilesError()
        {
            playerUI.SetProperty(PropertyType.LFFileListDirectory, PlayerControl.LFFileListDirectory.LocalFiles);
            playerUI.SetProperty(PropertyType.FileOrPath, rm.GetString("errorNoAccessDirectory"));
            playerUI.SetProperty(PropertyType.FileOrPath, uiData.SessionFolder + rm.GetString("backslash"));
        }
        /// <summary>
        /// Calls config.DirectoryExists only for the access and ignores its return value, so this
        /// method reports neither success nor failure.
        /// </summary>
        private void tryAccessSessionFilesDirectory(string path)
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm tryAccessSessionFilesDirectory Folder:\"" + path + "\"");
            // Just access the folder, no need to receive results
            config.DirectoryExists(path);
        }
        /// <summary>
        /// Formats a millisecond count as [h:]mm:ss. Adding 500 first rounds to the nearest second:
        /// 65499 becomes 65999 ms and shows 01:05, while 65500 becomes 66000 and shows 01:06. Hours
        /// appear only when nonzero, so 3725400 ms gives 1:02:05. TimeSpan.Hours ranges from 0 to
        /// 23, so a day or more shows only the hours beyond whole days.
        /// </summary>
        private string longTimetoString(long time)
        {
            TimeSpan timeLength = new TimeSpan((time+500) * TimeSpan.TicksPerMillisecond);
            NumberFormatInfo nfint = new NumberFormatInfo();
            nfint.NumberDecimalDigits = 0;
            // Minutes and seconds are padded to two digits by hand: values above 9 print as they
            // are, 1 to 9 get a leading 0, and 0 prints as 00, so 2 minutes and 0 seconds shows
            // 02:00.
            return (string)((timeLength.Hours > 0 ? timeLength.Hours.ToString(nfint) + ":" : "")
                     + (timeLength.Minutes > 9 ? timeLength.Minutes.ToString(nfint) + ":" : (timeLength.Minutes > 0 ? "0" + timeLength.Minutes.ToString(nfint) + ":" : "00:"))
                     + (timeLength.Seconds > 9 ? timeLength.Seconds.ToString(nfint) : (timeLength.Seconds > 0 ? "0" + timeLength.Seconds.ToString(nfint) : "00")));
        }
        /// <summary>
        /// Returns the configured minor version with at least two digits, so 7 becomes 07 and 12
        /// stays 12, and returns null when config is not yet set. The first append works on the
        /// null string because C# concatenation treats null as empty.
        /// </summary>
        private string minorversionToString()
        {
            if (config == null)
            {
                return null;
            }
            string strMinute = null;
            int intMinute = config.GetPropertyInt(ConfigEntry.MinorVersion);
            if (intMinute < 10) strMinute += "0";
            NumberFormatInfo nfint = new NumberFormatInfo();
            nfint.NumberDecimalDigits = 0;
            strMinute += intMinute.ToString(nfint);
            return strMinute;
        }
        /// <summary>
        /// Treats exactly 1, True, true and TRUE as true, and any other text, such as yes or tRUE,
        /// as false. A null argument throws when Equals is called on it; the failure is logged and
        /// the exception is rethrown to the caller.
        /// </summary>
        private bool stringToBoolean(string str)
        {
            bool result = false;
            try
            {
                if (str.Equals("1") || str.Equals("True") || str.Equals("true") || str.Equals("TRUE"))
                {
                    result = true;
                }
            }
            catch
            {
                Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "stringToBoolean");
                throw;
            }
            return result;
        }
        /// <summary>
        /// Narrows a long to int with Convert.ToInt32, which throws OverflowException outside the
        /// Int32 range, for example at 2147483648. The failure is logged and rethrown, so callers
        /// never receive a truncated value.
        /// </summary>
        private int longToInt32(long longValue)
        {
            int result = 0;
            try
            {
                result = Convert.ToInt32(longValue);
            }
            catch
            {
                Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "longToInt32");
                throw;
            }
            return result;
        }
        /// <summary>
        /// Picks four slider images for the Program or Student control that match the play state,
        /// and sends them to the player. Images named Down fill the first two arguments and images
        /// named Up the next two, and the last four arguments are null. Any other control or state
        /// leaves upFirst null, and the method returns without changing any image.
        /// </summary>
        private void setPlayerBitmap(PlayerControl.ControlType control, bitmapStatus bmStatus)
        {
            System.Drawing.Image upFirst = null;
            System.Drawing.Image upSecond = null;
            System.Drawing.Image downFirst = null;
            System.Drawing.Image downSecond = null;
            switch (control)
            {
                case ControlType.Program:
                    // Each branch logs the control and the state before it chooses images.
                    Logger.LoggerClient.Log.LogInformation("Student_main", "  > Slider PROGRAM " + bmStatus);
                    switch (bmStatus)
                    {
                        case bitmapStatus.Stopped:     
                            upFirst     = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Prog_Stop_Down);
                            upSecond    = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Prog_Stop_Down_First);
                            downFirst   = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Prog_Stop_Up);
                            downSecond  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Prog_Stop_Up_First);
                            break;
                        case bitmapStatus.Playing:     
                            upFirst     = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Prog_Play_Down);
                            upSecond    = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Prog_Play_Down_First);
                            downFirst   = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Prog_Play_Up);
                            downSecond  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Prog_Play_Up_First);
                            break;
                        case bitmapStatus.Paused:      
                            upFirst     = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Prog_Pause_Down);
                            upSecond    = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Prog_Pause_Down_First);
                            downFirst   = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Prog_Pause_Up);
                            downSecond  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Prog_Pause_Up_First);
                            break;
                        case bitmapStatus.Recording:   
                            upFirst     = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Prog_Rec_Down);
                            upSecond    = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Prog_Rec_Down_First);
                            downFirst   = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Prog_Rec_Up);
                            downSecond  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Prog_Rec_Up_First);
                            break;
                        default:
                            break;
                    }
                    break;
                case ControlType.Student:
                    Logger.LoggerClient.Log.LogInformation("Student_main", "  > Slider STUDENT " + bmStatus);
                    switch (bmStatus)
                    {
                        case bitmapStatus.Stopped:
                            upFirst     = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Student_Stop_Down);
                            upSecond    = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Student_Stop_Down_First);
                            downFirst   = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Student_Stop_Up);
                            downSecond  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Student_Stop_Up_First);
                            break;
                        case bitmapStatus.Playing:
                            upFirst     = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Student_Play_Down);
                            upSecond    = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Student_Play_Down_First);
                            downFirst   = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Student_Play_Up);
                            downSecond  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Student_Play_Up_First);
                            break;
                        case bitmapStatus.Paused:    
                            upFirst     = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Student_Pause_Down);
                            upSecond    = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Student_Pause_Down_First);
                            downFirst   = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Student_Pause_Up);
                            downSecond  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Student_Pause_Up_First);
                            break;
                        case bitmapStatus.Recording:     
                            upFirst     = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Student_Rec_Down);
                            upSecond    = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Student_Rec_Down_First);
                            downFirst   = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Student_Rec_Up);
                            downSecond  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Slider_Student_Rec_Up_First);
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            // A null upFirst means no case matched, because every matching case sets all four
            // images together.
            if (upFirst == null)
            {
                return;
            }
            playerUI.SetControlImage(control, upFirst, upSecond, downFirst, downSecond, null, null, null, null);
        }
        /// <summary>
        /// Updates registry of button specified
        /// </summary>
        /// <param name="button">DiscButton</param>
        /// <param name="type">SpeakButtonUpdateType speakButtonUpdateTypeNone or SpeakButtonUpdateTypeTexts</param>
        private void updateButton(discButton button, speakButtonUpdateType type)
        {
            // Only the None update type does anything. AudioCD and DVD both go to the
            // bitmapButtonStatus overload on the PlayAudioCD control, so the two disc kinds share
            // one control and the latest call sets its image. Any other button falls through the
            // switch unchanged.
            switch (button)
            {
                case discButton.AudioCD:
                    if (type == speakButtonUpdateType.None)
                    {
                        {
                            setPlayerBitmap(ControlType.PlayAudioCD, bitmapButtonStatus.CD);
                        }
                    }
                    break;
                case discButton.DVD:
                    if (type == speakButtonUpdateType.None)
                    {
                        setPlayerBitmap(ControlType.PlayAudioCD, bitmapButtonStatus.DVD);
                    }
                    break;
            }
        }

        /// <summary>
        /// Updates registry of button specified
        /// </summary>
        /// <param name="control">PlayerControl.ControlType</param>
        /// <param name="type">SpeakButtonUpdateType speakButtonUpdateTypeNone or SpeakButtonUpdateTypeTexts</param>
        private void updateButton(PlayerControl.ControlType control, speakButtonUpdateType type)
        {
            // Speak and SpeakStudent share the Speak control image, and the Texts type refreshes
            // that control's texts instead of its image. PlayAudioCD and the two record controls
            // respond only to None.
            switch (control)
            {
                case ControlType.Speak:
                case ControlType.SpeakStudent:
                    if (type == speakButtonUpdateType.None)
                    {
                        setPlayerBitmap(ControlType.Speak, bitmapButtonStatus.Speak);
                    }
                    if (type == speakButtonUpdateType.Texts)
                    {
                        updatePlayerTexts(playerControlType.Speak);
                    }
                    break;
                case ControlType.PlayAudioCD:
                    if (type == speakButtonUpdateType.None)
                    {
                        // The status is chosen from the current AudioCD.Enabled state each time
                        // this runs.
                        setPlayerBitmap(control, AudioCD.Enabled ? bitmapButtonStatus.CD_Enabled : bitmapButtonStatus.CD_Disabled);
                    }
                    break;
                case ControlType.RecordStudent1:
                case ControlType.RecordStudent2:
                    // Both record controls ask for the Record status, and setPlayerBitmap gives
                    // each one its own image set.
                    if (type == speakButtonUpdateType.None)
                    {
                        // Find correct control image
                        setPlayerBitmap(control, bitmapButtonStatus.Record);
                    }
                    break;
            }
        }
        /// <summary>
        /// Fills up to eight images for a button and sends them to the player in slot order. The
        /// Speak case shows that order: normal, F, Mo, Mo_F, then the four disabled variants. The
        /// two student record controls use their own enabled images with shared disabled ones and
        /// are drawn on the Speak control. PlayAudioCD fills four images and leaves the rest null.
        /// If slot 0 stays empty, as with Speak and a CD status, nothing is sent.
        /// </summary>
        private void setPlayerBitmap(PlayerControl.ControlType control, bitmapButtonStatus bmStatus)
        {
            // Slots that no case sets stay null and are passed on as null arguments.
            System.Drawing.Image[] bitmapArray = new System.Drawing.Image[8];

            // Normal buttons
            if (control == ControlType.Speak)
            {
                switch (bmStatus)
                {
                    case bitmapButtonStatus.Speak:
                        bitmapArray[0]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Speak);
                        bitmapArray[1]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Speak_F);
                        bitmapArray[2]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Speak_Mo);
                        bitmapArray[3]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Speak_Mo_F);
                        bitmapArray[4]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Speak_Disabled);
                        bitmapArray[5]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Speak_Disabled_F);
                        bitmapArray[6]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Speak_Disabled_Mo);
                        bitmapArray[7]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Speak_Disabled_Mo_F);
                        break;
                    case bitmapButtonStatus.Record:
                        bitmapArray[0]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BookmarkRecord);
                        bitmapArray[1]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BookmarkRecord_F);
                        bitmapArray[2]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BookmarkRecord_Mo);
                        bitmapArray[3]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BookmarkRecord_Mo_F);
                        bitmapArray[4]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BookmarkRecord_Disabled);
                        bitmapArray[5]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BookmarkRecord_Disabled_F);
                        bitmapArray[6]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BookmarkRecord_Disabled_Mo);
                        bitmapArray[7]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BookmarkRecord_Disabled_Mo_F);
                        break;
                    default:
                        break;
                }
            }
            else if (control == ControlType.RecordStudent1)
            {
                // Any status other than Record returns at once and leaves the control unchanged.
                if (bmStatus == bitmapButtonStatus.Record)
                {
                    // Special bitmaps used
                    bitmapArray[0]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Speak_Student_Record);
                    bitmapArray[1]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Speak_Student_Record_F);
                    bitmapArray[2]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Speak_Student_Record_Mo);
                    bitmapArray[3]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.Speak_Student_Record_Mo_F);
                    bitmapArray[4]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BookmarkRecord_Disabled);
                    bitmapArray[5]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BookmarkRecord_Disabled_F);
                    bitmapArray[6]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BookmarkRecord_Disabled_Mo);
                    bitmapArray[7]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BookmarkRecord_Disabled_Mo_F);
                    // Same control as "Speak", use it
                    control = ControlType.Speak;
                }
                else
                {
                    return;
                }
            }
            else if (control == ControlType.RecordStudent2)
            {
                if (bmStatus == bitmapButtonStatus.Record)
                {
                    // Special bitmaps used
                    bitmapArray[0]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BookmarkRecord_Student2);
                    bitmapArray[1]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BookmarkRecord_Student2_F);
                    bitmapArray[2]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BookmarkRecord_Student2_Mo);
                    bitmapArray[3]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BookmarkRecord_Student2_Mo_F);
                    bitmapArray[4]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BookmarkRecord_Disabled);
                    bitmapArray[5]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BookmarkRecord_Disabled_F);
                    bitmapArray[6]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BookmarkRecord_Disabled_Mo);
                    bitmapArray[7]  = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BookmarkRecord_Disabled_Mo_F);
                    // Same control as "Speak", use it
                    control = ControlType.Speak;
                }
                else
                {
                    return;
                }
            }
            // This check runs after the record branches have already switched control to Speak, so
            // a record control never reaches the disc images.
            if (control == ControlType.PlayAudioCD)
            {
                switch (bmStatus)
                {
                    case bitmapButtonStatus.CD:
                        // "Play audio CD", toolbar icon
                        bitmapArray[0] = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.AudioCD_Enabled);
                        bitmapArray[1] = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.AudioCD_Over_Enabled);
                        bitmapArray[2] = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.AudioCD_Down_Enabled);
                        bitmapArray[3] = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.AudioCD_Gray_Enabled);
                        bitmapArray[4] = null;
                        bitmapArray[5] = null;
                        bitmapArray[6] = null;
                        bitmapArray[7] = null;
                        break;

                    case bitmapButtonStatus.DVD:                          
                        // "DVD Player", standard toolbar icon
                        bitmapArray[0] = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.DVD_Player);
                        bitmapArray[1] = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.DVD_Player_F);
                        bitmapArray[2] = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.DVD_Player_Mo);
                        bitmapArray[3] = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.DVD_Player_Mo_F);
                        bitmapArray[4] = null;
                        bitmapArray[5] = null;
                        bitmapArray[6] = null;
                        bitmapArray[7] = null;
                        break;
                    default:
                        // An unknown status returns here directly, while the Speak switch relies
                        // on the slot-0 check below.
                        return;
                }
            }
            // Slot 0 is empty only when no case filled the array, so a half-filled set is never
            // sent.
            if (bitmapArray[0] == null)
            {
                return;
            }
            playerUI.SetControlImage(control, bitmapArray[0], bitmapArray[1], bitmapArray[2], bitmapArray[3], bitmapArray[4], bitmapArray[5], bitmapArray[6], bitmapArray[7]);
        }
        /// <summary>
        /// Shows all pending errors in one message box and may then exit the application. The timer
        /// is stopped first so it cannot tick again while the modal box is open. Each index from 0
        /// to 1025 of errorTable is scanned. Every set entry adds its localized text, then its
        /// stored detail message, and is cleared so it is reported only once.
        /// </summary>
        private void errorTimer_Tick(object obj, System.EventArgs args)
        {
            // Starts empty with an initial capacity of 512 characters and grows if the texts are
            // longer.
            StringBuilder messageBoxText = new StringBuilder(null, 512);
            // 1026 is above every scanned index, so it stays 1026 only when no entry was set.
            int exit = 1026;
            errorTimer.Stop();
            for (int i=0; i < 1026;i++)
            {
                if (errorTable[i] == true)
                {
                    switch (i)
                    {
                        case (int)ErrorType.MissingRegistryEntry:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorMissingLocalMachineRegistryEntryText"));
                            break;
                        case (int)ErrorType.WindowCreate:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorScreenTransferWindowCreateText"));
                            break;
                        case (int)ErrorType.WindowShow:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorScreenTransferWindowShowText"));
                            break;
                        case (int)ErrorType.FileOpen:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorFileOpenText"));
                            break;
                        case (int)ErrorType.FileNew:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorFileNewText"));
                            break;
                        case (int)ErrorType.FileSave:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorFileSaveText"));
                            break;
                        case (int)ErrorType.FileDoesNotExist:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorFileDoesNotExistText"));
                            break;
                        case (int)ErrorType.PlayerStart:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorPlayerStartText"));
                            break;
                        case (int)ErrorType.PlayerStop:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorPlayerStopText"));
                            break;
                        case (int)ErrorType.PlayerStopSpeak:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorPlayerStopSpeakText"));
                            break;
                        case (int)ErrorType.PlayerStopRecord:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorPlayerStopRecordText"));
                            break;
                        case (int)ErrorType.PlayerPause:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorPlayerPauseText"));
                            break;
                        case (int)ErrorType.PlayerSpeak:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorPlayerStartSpeakText"));
                            break;
                        case (int)ErrorType.PlayerRecord:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorPlayerStartRecordingText"));
                            break;
                        case (int)ErrorType.PlayerRecap:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorPlayerRecapText"));
                            break;
                        case (int)ErrorType.PlayerNear:
                        case (int)ErrorType.PlayerMiddle:
                        case (int)ErrorType.PlayerFar:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorPlayerSetPositionText"));
                            break;
                        case (int)ErrorType.PlayerBookmark:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorPlayerCreateBookmarkText"));
                            break;
                        case (int)ErrorType.PlayerBookmarkDelete:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorPlayerDeleteBookmarkText"));
                            break;
                        case (int)ErrorType.MultipleApplication:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorLinkSpplicationStartedText"));
                            break;
                        case (int)ErrorType.WizardAudio:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorAudioWizard"));
                            break;
                        case (int)ErrorType.WizardMicSelection:
                            messageBoxText.Append(uiData.LineFeed);
                            messageBoxText.Append(rm.GetString("errorSelectRecordingDevice"));
                            break;
                        case (int)ErrorType.FileMissingFromFileExplorer:
                        case (int)ErrorType.NoFileList:
                        case (int)ErrorType.NoReadAccess:
                        // These types add no general text; for them only a stored detail message,
                        // if any, is shown.
                        case (int)ErrorType.Unknown:
                            break;
                    }
                    errorTable[i] = false;
                    // A detail message gets the errorTypetext label first, except for
                    // FileDoesNotExist, whose detail follows its own heading without the label.
                    if (errorMessage[i] != null)
                    {
                        messageBoxText.Append(uiData.LineFeed);
                        if (i != (int)ErrorType.FileDoesNotExist)
                        {
                            messageBoxText.Append(rm.GetString("errorTypetext"));
                        }
                        messageBoxText.Append(errorMessage[i]);
                        errorMessage[i] = null;
                    }
                    // Use smallest error value
                    if (i < exit) {
                        // The smallest set index decides the exit below; for example, with indices
                        // 4 and 12 set, exit becomes 4.
                        exit = i;
                    }
                }
            }
            if (messageBoxText != null)
            {
                // The caption joins the brand's application name with the localized caption, and
                // the content text comes before the gathered lines, each of which starts with
                // uiData.LineFeed.
                MessageBox.Show(rm.GetString("errorContentText") + messageBoxText.ToString(), Brand.Brand.ApplicationName + ":" + rm.GetString("errorCaptionText"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                // The application exits when the smallest reported index is below
                // ErrorType.FatalError, so the order of the ErrorType values decides which errors
                // end the program.
                if (exit < (int)ErrorType.FatalError)
                {
                    actionApplicationExit();
                }
            }
        }
        /// <summary>
        /// Records an error for errorTimer_Tick and starts the timer. The flag and the message are
        /// stored at the ErrorType value's index. A second report of the same type before the tick
        /// replaces its message, even with null, while reports of different types are all shown
        /// together in one dialog.
        /// </summary>
        private void errorFound(StudentApplication.Class.ErrorType et, string message = null)
        {
            this.errorTable[(int)et] = true;
            this.errorMessage[(int)et] = message;
            // Reports that arrive before the tick all go into the same dialog, because the tick
            // reads every set flag.
            this.errorTimer.Enabled = true;
            this.errorTimer.Start();
        }
        /// <summary>
        /// Maps a player TError to a localized message. The DRM license case uses
        /// GetLocalizedString with an extra argument, and any unlisted TError returns null.
        /// </summary>
        private string getErrorText(TError errorIndex)
        {
            string str = null;
            switch (errorIndex)
            {
                case TError.ErrFileMissing:
                    str = rm.GetString("errorNoStudentTracks"); 
                    break;
                case TError.ErrFileNoDataStream:
                    str = rm.GetString("errorNoProgramTracks"); 
                    break;
                case TError.ErrorCodecMissing:
    					str = rm.GetString("errorCodecMissing");
                    break;
                case TError.ErrorDRMLicense:
						str = GetLocalizedString("errorContentLicense", "DRM");
					break;
            }
            return str;
        }
        /// <summary>
        /// Starts the command on a new named thread and returns 0 at once, so the return value says
        /// nothing about the outcome. Results come back through threadClass_CallbackEvent, which is
        /// subscribed before the thread starts so that an early callback is not missed.
        /// </summary>
        private int actionProcess(string processCommand)
        {
			int result = 0;
			ProcessThread threadClass = new ProcessThread(logIdPrefix, processCommand);
			threadClass.CallbackEvent += new ProcessThreadCallbackEventHandler(threadClass_CallbackEvent);
			Thread threadHelp = new Thread(new ThreadStart(threadClass.ProcessThreadProc));
			// The thread name includes the command text, which helps tell these threads apart
			// while debugging.
			threadHelp.Name = "actionProcess:" + processCommand.ToString();
			threadHelp.Start();
			return result;
        }
        /// <summary>
        /// Works like the single-argument overload but passes the argument and runs
        /// ProcessArgumentThreadProc; this thread is not named.
        /// </summary>
        private int actionProcess(string processCommand, string argument)
        {
			int result = 0;
			ProcessThread threadClass = new ProcessThread(logIdPrefix, processCommand, argument);
			threadClass.CallbackEvent += new ProcessThreadCallbackEventHandler(threadClass_CallbackEvent);
			Thread threadHelp = new Thread(new ThreadStart(threadClass.ProcessArgumentThreadProc));
			threadHelp.Start();
			return result;
        }
        /// <summary>
        /// Opens the fixed help address with Process.Start, which hands it to the system's
        /// registered handler.
        /// </summary>
        private void showHelp()
        {
            string uri = "https://vendor.example/help/category/study/";
            System.Diagnostics.Process.Start(uri);
        }
        #region AmIIncorridor

        /// <summary>
        /// Returns true when the context name read by readContext is the current context according
        /// to cApi.
        /// </summary>
        private bool AmIInCorridor()
        {
            string corridorName = readContext();
            return cApi.IsCurrentContext(corridorName);
        }
        #endregion

        #region GetCorridorName

        /// <summary>
        /// Returns the same readContext value that AmIInCorridor compares, without checking it.
        /// </summary>
        private string GetCorridorName()
        {
            return readContext();
        }
        #endregion
        /// <summary>
        /// Flashes the given window through the Win32 FlashWindowEx call. cbSize must hold the
        /// structure's marshalled size for the call to accept it, and uCount sets how many times
        /// the window flashes. The flags come from the form's FLASHW_ALL field, and a timeout of 0
        /// makes the flashing use the default cursor blink rate.
        /// </summary>
        private void flashWindow(System.IntPtr windowHandle, int flashCount)
        {
            FLASHWINFO fwi = new FLASHWINFO();
            fwi.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(fwi);
            fwi.hwnd = windowHandle;
            fwi.uCount = flashCount;
            fwi.dwFlags = this.FLASHW_ALL;
            fwi.dwTimeout = 0;
            MainForm.FlashWindowEx(ref fwi);
        }
    }
}
