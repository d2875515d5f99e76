/*
 * Issues the asynchronous player and annotation requests whose results arrive in the callbacks,
 * and applies settings that depend on brand and display options. Request methods only pass a
 * callback to `cApi` and return; the UI and `uiData` change later when the callback runs.
 * Annotation lists fetched from the API drive two things. One is a set of per-type "exists" flags.
 * The other is the rebuilt player view: bookmarks, subtitle and note visibility, instruction
 * windows and exercises. The timeline rebuild always ends by refreshing the exists flags from the
 * same list.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;

using Brand;
using Logger;
using Log = Logger.LoggerClient.Log;
using Microsoft.Win32;
using NCommon;
using GUICommon.Enums;
using Subtitle;
using StudentApplication.Class;
using StudentApplication.Forms;
using StudentApplication;

namespace StudentApplication
{
    public partial class MainForm : LockNotificationForm, PlayerInterface
    {
        private void updateModuleNameIn(MNProperty property)
        {
            // Only the about-dialog module list is handled, and only when the about window exists
            // and the brand is `Dsll`; every other case returns without changes.
            if (property == MNProperty.AboutDialogModuleNames)
            {
                if (this.aboutWindowControl == null)
                {
                    return;
                }
                if (Brand.Brand.BrandId == BrandType.Dsll)
                {
                    int n = 0;
                    // Nine slots cover the nine tested bits. Names are placed in bit order with no
                    // gaps, and unused trailing slots stay null. For example, a type value of 5
                    // (bits 1 and 4) yields the basic-module text, then the player-module text,
                    // followed by seven nulls.
                    string[] sa = new string[9];
                    n = 0;
                    ModuleTypesDSLL type = this.uiData.DSLLModuleType;
                    if (((int)type & 1) == 1)
                    {
                        sa[n++] = this.rm.GetString("_DSLLBasicModule");
                    }
                    if (((int)type & 2) == 2)
                    {
                        sa[n++] = this.rm.GetString("_DSLLGroupingModule");
                    }
                    if (((int)type & 4) == 4)
                    {
                        sa[n++] = this.rm.GetString("_DSLLPlayerModule");
                    }
                    if (((int)type & 8) == 8)
                    {
                        sa[n++] = this.rm.GetString("_DSLLVideoModule");
                    }
                    if (((int)type & 16) == 16)
                    {
                        sa[n++] = this.rm.GetString("_DSLLWhiteboardModule");
                    }
                    if (((int)type & 32) == 32)
                    {
                        sa[n++] = this.rm.GetString("_DSLLExamModule");
                    }
                    if (((int)type & 64) == 64)
                    {
                        sa[n++] = this.rm.GetString("_DSLLVideoLiveModule");
                    }
                    if (((int)type & 128) == 128)
                    {
                        sa[n++] = this.rm.GetString("_DSLLBlackboardModule");
                    }
                    if (((int)type & 256) == 256)
                    {
                        sa[n++] = this.rm.GetString("_DSLLVotingModule");
                    }
                    this.aboutWindowControl.SetProperty(AboutWindowControlType.ModuleTexts, sa);
                }
            }
        }

        private void playerUiOptions()
        {
            if (this.playerUI != null)
            {
                // The graphs view is selected when the audio graph is enabled; otherwise the view
                // with the position bar hidden is used.
                this.playerUI.SetProperty((this.uiData.AudioGraphShowing) ? PlayerControl.DisplayType.graphs : PlayerControl.DisplayType.positionbarHidden);
            }
        }

        // this function updates the end position of the range in the AudioGraph
        private void updateUiEndPosition()
        {
            // The end, graph, start and length requests below return immediately. Their callbacks
            // apply the results later. The start and end callbacks skip their update while no
            // positive file length has been stored.
            this.cApi.PlayerGetRealEndPosition(new Action<object>(this.updateUiEndPositionCallback));
        }

        // this function updates the data of the AudioGraph
        private void updateUiGraphData()
        {
            this.cApi.GetGraphData(new Action<object>(this.updateUiGraphDataCallback));
        }

        // this function updates the start position of the range in the AudioGraph
        private void updateUiStartPosition()
        {
            this.cApi.PlayerGetRealStartPosition(new Action<object>(this.updateUiStartPositionCallback));
        }

        private void updateUiCurrentFileLength()
        {
            this.cApi.PlayerGetLength(new Action<object>(this.playerUpdateLengthCallback));
        }

        /// <summary>
        /// This method requests the annotations of the current file and updates
        /// the values of the annotation exists variables from them.
        /// </summary>
        private void InitializeAnnotationExistsStates()
        {
            Log.LogInformation(logIdPrefix + "_action", "MainForm Initialize annotation exists states");
            this.cApi.GetAnnotations(new Action<object>(this.setAnnotationExistsStatesCallback));
        }

        /// <summary>
        /// This method updates the values of the annotation exists variables using
        /// the given annotation list.
        /// </summary>
        private void InitializeAnnotationExistsStates(List<IPlayerAnnotation> aList)
        {
            // The seven flags are reset first so that types missing from this list read as false.
            // A null list therefore leaves all of them false.
            List<IPlayerAnnotation> annotationList = aList;

            // Initialize to false all annotation exists variables
            this.m_bProgramTrackExists = false;
            this.m_bStudentTrackExists = false;
            this.m_bBookmarkExists = false;
            this.m_bInstructionExists = false;
            this.m_bSubtitleExists = false;
            this.m_bHtmlExists = false;
            this.m_bImageExists = false;

            if (annotationList != null)
            {
                // Each annotation can set only the flag for its own type, and repeated annotations
                // of one type simply set the same flag again.
                foreach (IPlayerAnnotation annotation in annotationList)
                {
                    // If program track exists
                    if (annotation.iType == TAnnotationType.EProgramAudioTrack)
                    {
                        this.m_bProgramTrackExists = true;
                    }

                    // If student track exists
                    if (annotation.iType == TAnnotationType.EStudentAudioTrack)
                    {
                        this.m_bStudentTrackExists = true;
                    }

                    // If bookmark exists
                    if (annotation.iType == TAnnotationType.EBookmark)
                    {
                        this.m_bBookmarkExists = true;
                    }

                    // If instruction exists
                    if (annotation.iType == TAnnotationType.EInstruction)
                    {
                        this.m_bInstructionExists = true;
                    }

                    // If subtitle exists
                    if (annotation.iType == TAnnotationType.ESubtitle)
                    {
                        this.m_bSubtitleExists = true;
                    }

                    // If html exists
                    if (annotation.iType == TAnnotationType.EHtml)
                    {
                        this.m_bHtmlExists = true;
                    }

                    // If image exists
                    if (annotation.iType == TAnnotationType.EImage)
                    {
                        this.m_bImageExists = true;
                    }
                }
            }
        }

        /// <summary>
        /// This method requests the annotations of the current file and updates
        /// the user interface and visual player from them.
        /// </summary>
        private void InitializeVisualPlayerFromTimeline()
        {
            Log.LogInformation(logIdPrefix + "_action", "MainForm Initialize visual player from timeline");
            this.cApi.GetAnnotations(new Action<object>(this.setVisualPlayerStateFromTimelineCallback));
        }

        /// <summary>
        /// This method updates the user interface and visual player using
        /// the given annotation list.
        /// </summary>
        private void InitializeVisualPlayerFromTimeline(List<IPlayerAnnotation> annotationList)
        {
            // Flags gathered while scanning are applied only after the loop, so one annotation of
            // a type is enough to switch that feature on.
            bool subtitles = false, bookmarks = false;
            int max_index = -1;
            subtitles = false;
            bookmarks = false;
            max_index = -1;
            bool notes = false;
            if (annotationList == null)
            {
                Log.LogError(logIdPrefix + "_error", "Error InitializeVisualPlayerFromTimeline this.cApi.GetAnnotations: list is empty(null)!");
            }
            else
            {
                String annotationDetails = null;
                foreach (IPlayerAnnotation a in annotationList)
                {
                    // The first switch only builds the log text for each annotation. Types without
                    // a case log the prefix with no details.
                    switch (a.iType)
                    {
                        case TAnnotationType.EProgramAudioTrack:
                        case TAnnotationType.EImage:
                        case TAnnotationType.EPage:
                            annotationDetails = "Annotation:" + a.iId.ToString() + ") type:" + a.iType.ToString() + " id:" + a.iId.ToString() + " start:" + a.iStartPos.ToString() + " stop:" + (a.iStartPos + a.iPeriod).ToString();
                            break;
                        case TAnnotationType.EStudentAudioTrack:
                            annotationDetails = "Annotation:" + a.iId.ToString() + ") type:" + a.iType.ToString() + " id:" + a.iId.ToString() + " start:" + a.iStartPos.ToString() + " stop:" + (a.iStartPos + a.iPeriod).ToString();
                            break;
                        case TAnnotationType.ESubtitle:
                            annotationDetails = "Annotation:" + a.iId.ToString() + ") type:" + a.iType.ToString() + " start:" + a.iStartPos.ToString() + " stop:" + (a.iStartPos + a.iPeriod).ToString() + " data:" + a.iData;

                            // Initialize the duration and not initialized values of the all subtitle annotations (used for empty subtitles during player start)
                            if (this.playerHandler != null)
                            {
                                this.playerHandler.InitializeSubtitleWindow();
                            }
                            break;
                        case TAnnotationType.EText:
                            annotationDetails = "Annotation:" + a.iId.ToString() + ") type:" + a.iType.ToString() + " start:" + a.iStartPos.ToString() + " stop:" + (a.iStartPos + a.iPeriod).ToString() + " data:" + a.iData;

                            // Initialize the duration and not initialized values of the all subtitle annotations (used for empty subtitles during player start)
                            if (this.playerHandler != null)
                            {
                                this.playerHandler.InitializeSubtitleWindow();
                            }
                            break;
                        case TAnnotationType.EBookmark:
                            annotationDetails = "Annotation:" + a.iId.ToString() + ") type:" + a.iType.ToString() + " id:" + a.iId.ToString() + " start:" + a.iStartPos.ToString() + " index:" + a.iGuiSlot.ToString() + " name:" + a.iLabel;
                            break;
                        case TAnnotationType.ENote:
                            annotationDetails = "Annotation:" + a.iId.ToString() + ") type:" + a.iType.ToString() + " start:" + a.iStartPos.ToString() + " text:" + a.iData;
                            break;
                        case TAnnotationType.ENA:
                            annotationDetails = "Annotation:" + a.iId.ToString() + ") type:" + a.iType.ToString();
                            break;
                        case TAnnotationType.EHtml:
                            annotationDetails = "Annotation:" + a.iId.ToString() + ") type:" + a.iType.ToString();
                            break;
                        default:
                            annotationDetails = null;
                            break;
                    }
                    Log.LogInformation(logIdPrefix + "_action", "MainForm getAnnotationsCallback " + annotationDetails);
                    switch (a.iType)
                    {
                        // Bookmarks are added to the player control at their GUI slot and start
                        // position. The highest slot seen is tracked for the view switch after the
                        // loop.
                        case TAnnotationType.EBookmark:
                            bookmarks = true;
                            max_index = Math.Max(max_index, (int)a.iGuiSlot);
                            this.playerUI.SetCommand(PlayerControl.CommandType.AddBookmark, (int)a.iGuiSlot, a.iStartPos, a.iLabel);
                            break;
                        case TAnnotationType.EText:
                        case TAnnotationType.ESubtitle:
                            subtitles = true;
                            break;
                        case TAnnotationType.EInstruction:
                            bool onTop = true;
                            try
                            {
                                // The annotation data must parse as a Boolean giving the on-top
                                // setting. If parsing fails, the `break` leaves the switch and no
                                // instructions window is shown for that annotation.
                                onTop = Boolean.Parse(a.iData);
                            }
                            catch
                            {
                                break;
                            }
                            ShowInstuctionsWindow(a.iFilename, onTop);
                            break;
                        case TAnnotationType.EHtml:

                            //Open the exercise only if html annotation is added externaly, not after player stop
                            if (bHandleHtmlAnnotationEvent)
                                LoadExerciseFromAnnotations(annotationList);

                            // The flag is set to true after every HTML annotation, so a false
                            // value suppresses exactly one exercise load. Each later HTML
                            // annotation passes the whole list to `LoadExerciseFromAnnotations`.
                            bHandleHtmlAnnotationEvent = true;
                            break;
                        case TAnnotationType.ENote:
                            notes = true;
                            break;
                    }
                }
            }
            if (this.playerHandler != null)
            {
                this.playerHandler.ShowSubtitle = subtitles;
                this.playerHandler.ShowNote = notes;
            }
            // The view is switched when bookmarks exist but none sits above slot 0. For example, a
            // single bookmark at slot 0 triggers the switch, while one at slot 2 does not.
            if (bookmarks && max_index <= 0)
            {
                playerUI.SetCommand(PlayerControl.CommandType.SwitchView);
            }
            // The exists flags are refreshed from the same list, including the null case, which
            // clears them all.
            this.InitializeAnnotationExistsStates(annotationList);
        }

        private void getOpenedFileName()
        {

            this.cApi.PlayerGetFile(new Action<object>(this.getOpenedFileNameCallback));
        }

        private void readNewStreamDimensions()
        {
            // Width and height are requested separately, and each result arrives through its own
            // callback.
            this.cApi.GetFeatureProperty(new Action<object>(this.playerGetStreamWidthPropertyCallback), TProperty.EStreamWidth);
            this.cApi.GetFeatureProperty(new Action<object>(this.playerGetStreamHeightPropertyCallback), TProperty.EStreamHeight);
        }

        private void LockVoiceInsert(bool lockVI)
        {
            // The flag is forwarded as is to lock or unlock the voice-insert track buttons.
            playerUI.SetCommand(PlayerControl.CommandType.LockVITrackButtons, lockVI);
        }
    }
}
