/*
 * Fills the student client's popup windows with localized text from the resource manager rm, and
 * reads and writes the user's culture and a few stored settings. loadPopUpWindowTexts takes a
 * window kind from PopUpWindowTypes and pushes resource strings into the matching form field; most
 * cases do nothing when that field is still null, so it can be called before or after a window is
 * built. The culture methods work as a chain: writeCulture stores a culture through myDataReader
 * and mirrors it into a shared registry key, readCulture applies the stored value to the current
 * thread's UI culture, and exportCulture passes that thread culture to UpdateCultures and then to
 * the state manager through cApi. The remaining readers return a stored value from myDataReader,
 * or a fixed default when no reader exists.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Text;
using System.Data;
using System.Windows.Forms;
using Brand;
using System.Threading;
using System.Globalization;
using System.Web;
using Microsoft.Win32;
using Microsoft.VisualBasic;
using System.IO;
using System.Security.AccessControl;


using PlayerControl;
using GUICommon;
using RegistryReader;
using StudentApplication.Class;
using StudentApplication.Forms;
using Subtitle;
using Logger;

using File = System.IO.File;

namespace StudentApplication
{
    public partial class MainForm
    {
        #region PopUpWindowTexts
        /// <summary>
        /// Selects which popup loadPopUpWindowTexts fills. Every member below has its own case in
        /// that switch, so a new member needs a matching case there, or the call falls to the
        /// default branch and changes nothing.
        /// </summary>
        private enum PopUpWindowTypes
        {
            MessgeToTutor,
            MessgeFromTutor,
            PersonalData,
            Settings,
            BookmarkName,
            VideoWindow,
            ImageWindow,
            WaitSavingPopup,
            WaitOpeningPopup,
            WaitSubtitleLoadPopup,
            GroupMembers,
            DoYouWantToSave,
            DoYouWantToClearStudentTracks,
            WmaProfileSelection,
            AdminSettings,
            OpenStreamWindow,
            ServerQueryWindow,
            ServerChangeWindow,
            LiteServerQueryWindow,
            TutorSelectionWindow,
            HomeworkReturnWindow,
        }

        /// <summary>
        /// Sets titles, labels, button texts and tooltips on the popup named by type. Strings come
        /// from rm under the UI culture in force when this runs, so calling it again after a
        /// culture change refreshes a window that is already open. popupForm is read only by the
        /// PersonalData case; every other case works on its own MainForm field and ignores it.
        /// </summary>
        private void loadPopUpWindowTexts(PopUpWindowTypes type, Form popupForm)
        {
            // Each case reads a different form field, so this method never creates a window; it
            // only fills one that already exists.
            switch (type)
            {
                case PopUpWindowTypes.MessgeToTutor:
                    if (frmStudentMessage != null)
                    {
                        // The title is built from two resource strings joined by one space, so a
                        // translation of mwSendMessageTitleText must read naturally when followed
                        // by the translated tutorText.
                        frmStudentMessage.SetControlText(MessageWindowControlType.TitleText,
                                                         rm.GetString("mwSendMessageTitleText") + " " + rm.GetString("tutorText"));
                        frmStudentMessage.SetControlText(MessageWindowControlType.SendButton, rm.GetString("mwSendButtonText"));
                        frmStudentMessage.SetControlText(MessageWindowControlType.CancelButton, rm.GetString("mwCancelButtonText"));
                        frmStudentMessage.SetControlTooltip(MessageWindowControlType.SendButton, rm.GetString("tooltipMessageWindowSendButton"));
                        frmStudentMessage.SetControlTooltip(MessageWindowControlType.CancelButton, rm.GetString("tooltipMessageWindowCancelButton"));
                        frmStudentMessage.SetControlTooltip(MessageWindowControlType.TextArea, rm.GetString("tooltipMessageWindowTextarea"));
                    }
                    break;
                case PopUpWindowTypes.MessgeFromTutor:
                    if (frmTutorMessage != null)
                    {
                        // Same two-part title scheme as the outgoing message window, with the
                        // receive-title key in front of tutorText.
                        frmTutorMessage.SetControlText(MessageWindowControlType.TitleText,
                                                   rm.GetString("mwReceiveMessageTitleText") + " " + rm.GetString("tutorText"));
                        // In the received-message window the CancelButton slot carries the close
                        // text, and the reply button is set here in place of a send button.
                        frmTutorMessage.SetControlText(MessageWindowControlType.CancelButton, rm.GetString("mwCloseButtonText"));
                        frmTutorMessage.SetControlText(MessageWindowControlType.ReplyButton, rm.GetString("mwReplyButtonText"));
                        frmTutorMessage.SetControlTooltip(MessageWindowControlType.CancelButton, rm.GetString("tooltipMessageWindowCloseButton"));
                        frmTutorMessage.SetControlTooltip(MessageWindowControlType.ReplyButton, rm.GetString("tooltipMessageWindowReplyButton"));
                        frmTutorMessage.SetControlTooltip(MessageWindowControlType.TextArea, rm.GetString("tooltipMessageWindowTextarea"));
                    }
                    break;
                case PopUpWindowTypes.PersonalData:
                    // Only the given form, otherwise all personal data windows
                    List<PersonalDataWindow> pdWindows = new List<PersonalDataWindow>();
                    // With a null popupForm, every personal data window held in
                    // frmPersonaldataList is refreshed; if that collection is empty the loop below
                    // does nothing.
                    if (popupForm == null)
                    {
                        pdWindows.AddRange(frmPersonaldataList.Values);
                    }
                    else
                    {
                        // The cast throws InvalidCastException if a form of any other type is
                        // passed with the PersonalData kind.
                        pdWindows.Add((PersonalDataWindow)popupForm);
                    }

                    foreach (PersonalDataWindow pdWindow in pdWindows)
                    {
                        pdWindow.SetControlText(PersonalDataWindowControlType.TitleText, rm.GetString("pdwTitleText"));
                        pdWindow.SetControlText(PersonalDataWindowControlType.UserNameText, rm.GetString("pdwNameText"));
                        pdWindow.SetControlText(PersonalDataWindowControlType.UserClassroomPositionText, rm.GetString("pdwPositionText"));
                        // The name and position boxes are filled from cApi's current values each
                        // time this runs, not only the labels.
                        pdWindow.SetControlText(PersonalDataWindowControlType.UserNameTextBox, cApi.GetMyName());
                        pdWindow.SetControlText(PersonalDataWindowControlType.UserClassroomPositionTextBox, cApi.GetMyPosition());
                        pdWindow.SetControlText(PersonalDataWindowControlType.ApplyButton, rm.GetString("pdwApplyButtonText"));
                        pdWindow.SetControlText(PersonalDataWindowControlType.CancelButton, rm.GetString("pdwCancelButtonText"));
                        pdWindow.SetControlTooltip(PersonalDataWindowControlType.ApplyButton, rm.GetString("tooltipPersonaldataWindowApplyButton"));
                        pdWindow.SetControlTooltip(PersonalDataWindowControlType.CancelButton, rm.GetString("tooltipPersonaldataWindowCancelButton"));
                    }
                    break;
                case PopUpWindowTypes.Settings:
                    if (settingsControlWindow != null)
                    {
                        settingsControlWindow.SetControlText(SettingsWindowControlType.TitleText, rm.GetString("swTitleText"));
                        settingsControlWindow.SetControlText(SettingsWindowControlType.LanguageText, rm.GetString("swLanguageText"));
                        settingsControlWindow.SetControlText(SettingsWindowControlType.SettingsText, rm.GetString("swSettingsText"));
                        settingsControlWindow.SetControlText(SettingsWindowControlType.AlwaysOnTopText, rm.GetString("swOnTopText"));
                        settingsControlWindow.SetControlText(SettingsWindowControlType.ApplyButton, rm.GetString("swApplyButtonText"));
                        settingsControlWindow.SetControlText(SettingsWindowControlType.CancelButton, rm.GetString("swCancelButtonText"));
                        settingsControlWindow.SetControlText(SettingsWindowControlType.AudioGraphText, rm.GetString("swAudioGraphText"));
                        // The file-saving controls get text only when this module has at least one
                        // of the MP3, WAV or WMA save features; otherwise those labels keep
                        // whatever text they already had.
                        if (InThisModule(moduleFeatureTypes.saveAsMP3) || InThisModule(moduleFeatureTypes.saveAsWAV) || InThisModule(moduleFeatureTypes.saveAsWMA))
                        {
                            settingsControlWindow.SetProperty(SettingsWindowPropertyType.TextSavingOption, rm.GetString("swFileSaveOptions"));
                            settingsControlWindow.SetProperty(SettingsWindowPropertyType.TextSampleRate, rm.GetString("swSampleRate"));
                            settingsControlWindow.SetProperty(SettingsWindowPropertyType.TextBitsPerSample, rm.GetString("swBitsPerSample"));
                            settingsControlWindow.SetProperty(SettingsWindowPropertyType.TextChannel, rm.GetString("swChannels"));
                            settingsControlWindow.SetProperty(SettingsWindowPropertyType.TextMono, rm.GetString("swMono"));
                            settingsControlWindow.SetProperty(SettingsWindowPropertyType.TextStereo, rm.GetString("swStereo"));
                            // Without myDataReader the format labels are set but the current
                            // selections are left untouched.
                            if (myDataReader != null)
                            {
                                // Each stored value goes through Convert.ToString before reaching
                                // the window, so a null read arrives as an empty string, not null.
                                object readData = myDataReader.Get(DataReader.ReaderDataType.SaveSampleRate, null);
                                settingsControlWindow.SetProperty(SettingsWindowPropertyType.SelectedSampleRate, Convert.ToString(readData));
                                readData = myDataReader.Get(DataReader.ReaderDataType.SaveBitsPerSample, null);
                                settingsControlWindow.SetProperty(SettingsWindowPropertyType.SelectedBitsPerSecond, Convert.ToString(readData));
                                readData = myDataReader.Get(DataReader.ReaderDataType.SaveChannel, null);
                                // Mono is the fallback: only a stored channel value that equals
                                // the string "2" selects the stereo text.
                                String channelText = rm.GetString("swMono");
                                // object.Equals compares type as well as value, so a boxed integer
                                // 2 would not match "2" here and would fall back to mono.
                                if (readData != null && readData.Equals("2")) channelText = rm.GetString("swStereo");
                                settingsControlWindow.SetProperty(SettingsWindowPropertyType.SelectedChannel, Convert.ToString(channelText));
                            }
                        }
                        settingsControlWindow.SetControlTooltip(SettingsWindowControlType.ApplyButton, rm.GetString("tooltipSettingsWindowApplyButton"));
                        settingsControlWindow.SetControlTooltip(SettingsWindowControlType.CancelButton, rm.GetString("tooltipSettingsWindowCancelButton"));
                    }
                    break;
                case PopUpWindowTypes.BookmarkName:
                    //Set Culture and decimal informaiton to localize.
                    NumberFormatInfo numberInfo = new NumberFormatInfo();
                    numberInfo.NumberDecimalDigits = 0; 

                    if (this.BookmarkNameWindowControl != null)
                    {
                        this.BookmarkNameWindowControl.SetControlText(BookmarkNameWindowControlType.TitleText, rm.GetString("bmnwTitleText"));
                        // The label shows a one-based number: with uiData.BookmarkIndex equal to 0
                        // the label ends in ":1", and with 4 it ends in ":5".
                        this.BookmarkNameWindowControl.SetControlText(BookmarkNameWindowControlType.BookmarkNameText, rm.GetString("bmnwNameText") + ":" + ((this.uiData.BookmarkIndex+1).ToString(numberInfo)));
                        // The text box starts with the current title of the bookmark at the same
                        // zero-based index, taken from playerUI.
                        this.BookmarkNameWindowControl.SetControlText(BookmarkNameWindowControlType.BookmarkNameTextBox,
                                                                  playerUI.GetPropertyString(PlayerControl.PropertyType.CurrentBookmarkTitle, uiData.BookmarkIndex));
                        this.BookmarkNameWindowControl.SetControlText(BookmarkNameWindowControlType.ApplyButton, rm.GetString("bmnwApplyButtonText"));
                        this.BookmarkNameWindowControl.SetControlText(BookmarkNameWindowControlType.CancelButton, rm.GetString("bmnwCancelButtonText"));
                        // The Apply and Cancel tooltips use the same resource keys as the personal
                        // data window's buttons.
                        this.BookmarkNameWindowControl.SetControlTooltip(BookmarkNameWindowControlType.ApplyButton, rm.GetString("tooltipPersonaldataWindowApplyButton"));
                        this.BookmarkNameWindowControl.SetControlTooltip(BookmarkNameWindowControlType.CancelButton, rm.GetString("tooltipPersonaldataWindowCancelButton"));
                    }
                    break;
                case PopUpWindowTypes.VideoWindow:
                    if (playerHandler != null)
                    {
                        // One call fills both titles the visual player uses, for video and for the
                        // slide show, on playerHandler.
                        playerHandler.SetProperty(VisualPlayer.VisualPlayerProperty.TitleVideo, rm.GetString("vsTitleText"));
                        playerHandler.SetProperty(VisualPlayer.VisualPlayerProperty.TitleSlideShow, rm.GetString("scTitleText"));
                    }
                    break;
                case PopUpWindowTypes.ImageWindow:
                    if (playerHandler != null)
                    {
                        // The image title goes to the same playerHandler, so the video and image
                        // cases both need it to exist.
                        playerHandler.SetProperty(VisualPlayer.VisualPlayerProperty.TitleImage, rm.GetString("iwTitleText"));                    
                    }
                    break;
                case PopUpWindowTypes.WaitSavingPopup:
                    // The three wait cases share the one frmWaitPopup and differ only in the main
                    // text, so the case called last decides what the popup says.
                    if (frmWaitPopup != null)
                    {
                        frmWaitPopup.SetPropertyString(WaitEventWindowProperty.MainText, rm.GetString("wepSavingText"));
                    }
                    break;
                case PopUpWindowTypes.WaitOpeningPopup:
                    if (frmWaitPopup != null)
                    {
                        frmWaitPopup.SetPropertyString(WaitEventWindowProperty.MainText, rm.GetString("wepOpeningText"));
                    }
                    break;
                case PopUpWindowTypes.WaitSubtitleLoadPopup:
                    if (frmWaitPopup != null)
                    {
                        frmWaitPopup.SetPropertyString(WaitEventWindowProperty.MainText, rm.GetString("wepLoadingSubtitlesText"));
                    }
                    break;
                case PopUpWindowTypes.GroupMembers:
                    if (this.GroupMemberWindow != null)
                    {
                        this.GroupMemberWindow.SetProperty(GMessageWindowProperty.TitleText, rm.GetString("gmwTitleText"));
                        // The default user name fills in for group members that have no name of
                        // their own.
                        this.GroupMemberWindow.SetProperty(GMessageWindowProperty.DefaultUserName, rm.GetString("userDefaultName"));
                        this.GroupMemberWindow.SetProperty(GMessageWindowProperty.GroupMembersTooltip, rm.GetString("tooltipGroupMembersArea"));
                    }
                    break;
                case PopUpWindowTypes.DoYouWantToSave:
                    if (frmDoYouWantToSave != null)
                    {
                        frmDoYouWantToSave.SetProperty(WantSaveWindowProperty.DoYouWantToSaveText, rm.GetString("doYouWantToSaveText"));
                        frmDoYouWantToSave.SetProperty(WantSaveWindowProperty.YesText, rm.GetString("yesText"));
                        frmDoYouWantToSave.SetProperty(WantSaveWindowProperty.NoText, rm.GetString("noText"));
                        frmDoYouWantToSave.SetProperty(WantSaveWindowProperty.YesTooltipText, rm.GetString("tooltipYesText"));
                        frmDoYouWantToSave.SetProperty(WantSaveWindowProperty.NoTooltipText, rm.GetString("tooltipNoText"));
                    }
                    break;
                case PopUpWindowTypes.DoYouWantToClearStudentTracks:
                    if (frmDoYouWantToClearStudentTracks != null)
                    {
                        // The clear-tracks dialog uses the save dialog's property set; its
                        // question goes into the DoYouWantToSaveText slot, and the yes/no texts
                        // and tooltips use the same keys as the save dialog.
                        frmDoYouWantToClearStudentTracks.SetProperty(WantSaveWindowProperty.DoYouWantToSaveText, rm.GetString("doYouWantToClearStudentTracksText"));
                        frmDoYouWantToClearStudentTracks.SetProperty(WantSaveWindowProperty.YesText, rm.GetString("yesText"));
                        frmDoYouWantToClearStudentTracks.SetProperty(WantSaveWindowProperty.NoText, rm.GetString("noText"));
                        frmDoYouWantToClearStudentTracks.SetProperty(WantSaveWindowProperty.YesTooltipText, rm.GetString("tooltipYesText"));
                        frmDoYouWantToClearStudentTracks.SetProperty(WantSaveWindowProperty.NoTooltipText, rm.GetString("tooltipNoText"));
                    }
                    break;
                case PopUpWindowTypes.WmaProfileSelection:
                    if (frmWmaProfileSelection != null)
                    {
                        // The WMA profile window gets only its title, help text and the two button
                        // captions.
                        frmWmaProfileSelection.SetProperty(ProfileSelectionWindow.ProfileWindowProperty.TitleText, rm.GetString("profselTitleText"));
                        frmWmaProfileSelection.SetProperty(ProfileSelectionWindow.ProfileWindowProperty.HelpText, rm.GetString("profselHelpText"));
                        frmWmaProfileSelection.SetProperty(ProfileSelectionWindow.ProfileWindowProperty.OkButtonText, rm.GetString("profselApplyButtonText"));
                        frmWmaProfileSelection.SetProperty(ProfileSelectionWindow.ProfileWindowProperty.CancelButtonText, rm.GetString("profselCancelButtonText"));
                    }
                    break;
                case PopUpWindowTypes.AdminSettings:
                    if (frmAdminSettings != null)
                    {
                        // The administrator window takes every caption and tooltip through a
                        // single SetProperty entry point, keyed by
                        // AdminSettingsWindowPropertyType.
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TextTitle, rm.GetString("adminSettingsTitleText"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TextOk, rm.GetString("adminSettingsApplyButtonText"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TextCancel, rm.GetString("adminSettingsCancelButtonText"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TextTitleGroupBox, rm.GetString("adminSettingsAudioAdjustementText"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TextPlaybackVolume, rm.GetString("adminSettingsPlaybackVolumeControlText"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TextRecordingMicrophone, rm.GetString("adminSettingsRecordingMicrophoneText"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TextRecordingWaveOutMix, rm.GetString("adminSettingsRecordingWaveOutMixText"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TextExportRegistryButton, rm.GetString("adminSettingsRegistryExportButtonText"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TextTitleGroupBoxStartup, rm.GetString("adminSettingsTitleStartupText"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TextAssociate, rm.GetString("adminSettingsAssociateText"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TextTitleGroupBoxTutorSelection, rm.GetString("adminSettingsTitleTutorSelectionText"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TextTutorSelection, rm.GetString("adminSettingsTutorSelectionText"));
                        // The registry export save dialog takes its title and file filter from
                        // here, so the REGTypeText resource must hold a filter string in the form
                        // the dialog accepts.
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TextSaveRegistryTitle, rm.GetString("filesavedialogRegistryTitleText"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TextSaveRegistryFilter, rm.GetString("REGTypeText"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TooltipPlaybackVolumeControlTrackbar, rm.GetString("tooltipPlaybackVolumeControlTrackbar"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TooltipPlaybackVolumeControlLabel, rm.GetString("tooltipPlaybackVolumeControlLabel"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TooltipRecordingMicrophoneTrackbar, rm.GetString("tooltipRecordingMicrophoneTrackbar"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TooltipRecordingMicrophoneLabel, rm.GetString("tooltipRecordingMicrophoneLabel"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TooltipRecordingWaveOutMixTrackbar, rm.GetString("tooltipRecordingWaveOutMixTrackbar"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TooltipRecordingWaveOutMixLabel, rm.GetString("tooltipRecordingWaveOutMixLabel"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TooltipApplyButton, rm.GetString("tooltipAdministrativeWindowApplyButton"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TooltipCancelButton, rm.GetString("tooltipAdministrativeWindowCancelButton"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TooltipExportRegistryButton, rm.GetString("tooltipAdministrativeWindowRegistryExportButton"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TooltipAssociateCheckBox, rm.GetString("tooltipAssociateCheckBox"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TooltipTutorSelectionCheckBox, rm.GetString("tooltipTutorSelectionCheckBox"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TextMyFilesGroupBox, rm.GetString("adminSettingsMyFilesGroupBoxText"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.TextMyFiles, rm.GetString("adminSettingsMyFilesLabelText"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.PrimaryContentGroupText, rm.GetString("adminSettingsPrimaryContentGroupText"));
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.PrimaryContentText, rm.GetString("adminSettingsPrimaryContentText"));
                    }
                    break;
                case PopUpWindowTypes.OpenStreamWindow:
                    if (frmOpenStreamWindow != null)
                    {
                        // The title and help text are fixed English literals that do not come from
                        // rm, while OK and Cancel use the license window's button keys.
                        frmOpenStreamWindow.SetProperty(OpenStreamWindowPropertyType.TitleText, "Open stream");
                        frmOpenStreamWindow.SetProperty(OpenStreamWindowPropertyType.HelpText, "Enter stream name:");
                        frmOpenStreamWindow.SetProperty(OpenStreamWindowPropertyType.OkText, rm.GetString("licenseWindowApplyButtonText"));
                        frmOpenStreamWindow.SetProperty(OpenStreamWindowPropertyType.CancelText, rm.GetString("licenseWindowCancelButtonText"));
                    }
                    break;
                case PopUpWindowTypes.HomeworkReturnWindow:
                    if (frmHomeworkReturnWindow != null)
                    {
                        // Besides captions and column headers, this passes the status words and
                        // message box texts the homework window shows later, so they follow the
                        // culture in force at this call.
                        frmHomeworkReturnWindow.SetProperty(HRControlType.WindowTitleText, rm.GetString("homeworkWindowTitle"));
                        frmHomeworkReturnWindow.SetProperty(HRControlType.BrowseButtonText, rm.GetString("homeworkBrowseButton"));
                        frmHomeworkReturnWindow.SetProperty(HRControlType.columnNameText, rm.GetString("columnName"));
                        frmHomeworkReturnWindow.SetProperty(HRControlType.columnSizeText, rm.GetString("columnSize"));
                        frmHomeworkReturnWindow.SetProperty(HRControlType.columnModifiedText, rm.GetString("columnModified"));
                        frmHomeworkReturnWindow.SetProperty(HRControlType.columnStatusText, rm.GetString("columnStatus"));
                        frmHomeworkReturnWindow.SetProperty(HRControlType.groupBoxText, rm.GetString("homeworkTabTitle"));
                        frmHomeworkReturnWindow.SetProperty(HRControlType.StatusUndelivered, rm.GetString("statusUndelivered"));
                        frmHomeworkReturnWindow.SetProperty(HRControlType.StatusSending, rm.GetString("statusSending"));
                        frmHomeworkReturnWindow.SetProperty(HRControlType.StatusDelivered, rm.GetString("statusDelivered"));
                        frmHomeworkReturnWindow.SetProperty(HRControlType.StatusError, rm.GetString("statusError"));
                        frmHomeworkReturnWindow.SetProperty(HRControlType.ReplaceMessageBoxText, rm.GetString("lessonfilesReplaceFile"));
                        // The replace-file message box uses the homework tab title as its caption.
                        frmHomeworkReturnWindow.SetProperty(HRControlType.ReplaceMessageBoxTitleText, rm.GetString("homeworkTabTitle"));
                        frmHomeworkReturnWindow.SetProperty(HRControlType.CannotReplaceText, rm.GetString("cannotReplaceDeliveredFile"));
                        frmHomeworkReturnWindow.SetProperty(HRControlType.SendButtonText, rm.GetString("mwSendButtonText"));
                        frmHomeworkReturnWindow.SetProperty(HRControlType.CouldNotDeleteText, rm.GetString("couldNotDeleteFiles"));
                        frmHomeworkReturnWindow.SetProperty(HRControlType.ContextMenuDeleteText, rm.GetString("contextMenuRemove"));
                    }
                    break;
                case PopUpWindowTypes.TutorSelectionWindow:
                    if (frmTutorSelectionWindow != null)
                    {
                        frmTutorSelectionWindow.SetProperty(TutorSelectionWindowPropertyType.TitleText, rm.GetString("tutorSelectionWindowTitleText"));
                        frmTutorSelectionWindow.SetProperty(TutorSelectionWindowPropertyType.HelpText, rm.GetString("tutorSelectionWindowInfoText"));
                        frmTutorSelectionWindow.SetProperty(TutorSelectionWindowPropertyType.OkText, rm.GetString("tutorSelectionWindowApplyButtonText"));
                        frmTutorSelectionWindow.SetProperty(TutorSelectionWindowPropertyType.CancelText, rm.GetString("tutorSelectionWindowCancelButtonText"));
                        frmTutorSelectionWindow.SetProperty(TutorSelectionWindowPropertyType.TutorNameText, rm.GetString("tutorSelectionWindowTutorNameText"));
                        frmTutorSelectionWindow.SetProperty(TutorSelectionWindowPropertyType.ClassroomNameText, rm.GetString("tutorSelectionWindowTutorClassroomText"));
                        // Besides its texts, the tutor selection window receives the corridor name
                        // from GetCorridorName each time this case runs.
                        frmTutorSelectionWindow.CorridorName = GetCorridorName();
                    }
                    break;
                case PopUpWindowTypes.LiteServerQueryWindow:
                    // Use StudentLocalization since MainForm doesn't support the downloaded culture strings
                    StudentLocalization.Localization Lsl = new StudentLocalization.Localization();
                    Lsl.Culture = (String)(myDataReader.Get(DataReader.ReaderDataType.Culture, null));
                    // Init gets the default translation file and the application's startup folder.
                    Lsl.Init(defaultTranslationFile, Application.StartupPath);
                    if (frmLiteQueryWindow != null)
                    {
                        // Title, prompt and help come from rm as in the other cases; only the two
                        // buttons below are read through Lsl.
                        frmLiteQueryWindow.SetProperty(QueryWindowPropertyType.TitleText, rm.GetString("liteConnectionTitle"));
                        frmLiteQueryWindow.SetProperty(QueryWindowPropertyType.PromptText, rm.GetString("liteConnectionPrompt"));
                        frmLiteQueryWindow.SetProperty(QueryWindowPropertyType.HelpText, rm.GetString("liteConnectionServerBoxLabel"));
                        // Each button key is passed with an English literal as the second argument
                        // to Lsl.GetString.
                        frmLiteQueryWindow.SetProperty(QueryWindowPropertyType.OkText, Lsl.GetString("liteConnectionConnectButton", "Connect"));
                        frmLiteQueryWindow.SetProperty(QueryWindowPropertyType.CancelText, Lsl.GetString("liteConnectionSkipButton", "Skip"));
                    }
                    break;
                case PopUpWindowTypes.ServerQueryWindow:
                    // The missing-server and change-server cases fill the same frmQueryWindow;
                    // only the resource keys differ, plus the default text set in the change case.
                    if (frmQueryWindow != null)
                    {
                        frmQueryWindow.SetProperty(QueryWindowPropertyType.TitleText, rm.GetString("missingServerTitle"));
                        frmQueryWindow.SetProperty(QueryWindowPropertyType.HelpText, rm.GetString("missingServerBoxLabel"));
                        frmQueryWindow.SetProperty(QueryWindowPropertyType.PromptText, rm.GetString("missingServerPrompt"));
                        frmQueryWindow.SetProperty(QueryWindowPropertyType.OkText, rm.GetString("buttonQueryOK"));
                        frmQueryWindow.SetProperty(QueryWindowPropertyType.CancelText, rm.GetString("buttonQueryCancel"));
                    }
                    break;
                case PopUpWindowTypes.ServerChangeWindow:
                    if (frmQueryWindow != null)
                    {
                        frmQueryWindow.SetProperty(QueryWindowPropertyType.TitleText, rm.GetString("changeServerTitle"));
                        frmQueryWindow.SetProperty(QueryWindowPropertyType.HelpText, rm.GetString("changeServerBoxLabel"));
                        frmQueryWindow.SetProperty(QueryWindowPropertyType.PromptText, rm.GetString("changeServerPrompt"));
                        frmQueryWindow.SetProperty(QueryWindowPropertyType.OkText, rm.GetString("buttonQueryOK"));
                        frmQueryWindow.SetProperty(QueryWindowPropertyType.CancelText, rm.GetString("buttonQueryCancel"));
                        // For a server change, the text box starts with the server name currently
                        // stored in myDataReader.
                        frmQueryWindow.SetProperty(QueryWindowPropertyType.TextBoxDefault, myDataReader.Get(DataReader.ReaderDataType.ServerName, null));
                    }
                    break;
                default:
                    break;
            }// switch-case
        }// loadPopUpWindowTexts
        #endregion

        /// <summary>
        /// Stores the chosen culture in two places: the myDataReader settings and, through
        /// WriteUtilityCulture, the shared registry key. It does not change the running thread's
        /// culture; readCulture applies a stored value.
        /// </summary>
        private void writeCulture(Object culture)
        {
            // Brand3 should always be default
            if (Brand.Brand.BrandId == BrandType.Brand3)
            {
                // For the Brand3 brand the argument is replaced by the brand's default culture, so
                // a caller's choice is not stored.
                culture = Brand.Brand.DefaultCulture;
            }

            // With no myDataReader nothing is written, including the registry copy.
            if (myDataReader != null)
            {
                myDataReader.Set(DataReader.ReaderDataType.Culture, culture);
                WriteUtilityCulture(culture);
            }
        }// writeCulture

        /// <summary>
        /// Writes the culture as a string value named Culture under the shared components registry
        /// root in HKEY_CURRENT_USER, so other programs that read that root see the same language.
        /// </summary>
        private void WriteUtilityCulture(Object culture)
        {
            try
            {
                // Use SYNEVELCommon library to get the shared components registry root
                RegistryKey rk = null;
                // The key is opened writable; when it does not exist yet, OpenSubKey returns null
                // and the key is created instead.
                rk = Registry.CurrentUser.OpenSubKey(SYNEVELCommon.SYNEVELCommonDefs.GetSharedComponentsRegistryRoot(), true);
                if (rk == null)
                {
                    rk = Registry.CurrentUser.CreateSubKey(SYNEVELCommon.SYNEVELCommonDefs.GetSharedComponentsRegistryRoot());
                }

                // culture.ToString() throws on a null culture; that exception is caught below and
                // only logged.
                rk.SetValue("Culture", (Object)culture.ToString());

                rk.Flush();
                // The value is written a second time through a newly opened handle to the same
                // key, and that handle is then flushed and closed.
                rk = Registry.CurrentUser.OpenSubKey(SYNEVELCommon.SYNEVELCommonDefs.GetSharedComponentsRegistryRoot(), true);

                rk.SetValue("Culture", (Object)culture.ToString());

                rk.Flush();
                rk.Close();
                rk = null;
            }
            catch (System.Exception e)
            {
                // Every exception in this method ends here: it is logged with its message and not
                // rethrown, so a failed registry write leaves the culture stored only in
                // myDataReader.
                LoggerClient.Log.LogError("Student_main", new String[] { "Student: WriteUtilityCulture caused exception: " + e.Message });
            }
        }// writeUtilityCulture

        /// <summary>
        /// Sets the current thread's UI culture from the stored culture, and from that point rm
        /// lookups on this thread resolve against it.
        /// </summary>
        private void readCulture()
        {
            string culture = null;
            if (myDataReader != null)
                culture = Convert.ToString(myDataReader.Get(DataReader.ReaderDataType.Culture, null));

            // The brand default is used when no culture has been read, for example when
            // myDataReader is null.
            if (culture == null)
                culture = Brand.Brand.DefaultCulture;

            try
            {
                // An unknown culture name makes the CultureInfo constructor throw an
                // ArgumentException (CultureNotFoundException derives from it); the empty catch
                // leaves the thread's previous UI culture in place.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            }
            catch (ArgumentException)
            {

            }
        }

        /// <summary>
        /// Passes a culture name to the parts of the student UI that keep their own language: the
        /// vocabulary, the subtitle client and the two instruction forms.
        /// </summary>
        private void UpdateCultures(String a_strCulture)
        {
            // A null or empty name is logged as a warning and stops the method, so none of the
            // parts below changes.
            if (a_strCulture == null || a_strCulture == "")
            {
                LoggerClient.Log.LogWarning("Student_main", new String[] { "UpdateCultures NULL" });
                return;
            }

            LoggerClient.Log.LogInformation("Student_main", new String[] { "UpdateCultures: " + a_strCulture });

            if (a_strCulture != null)
            {
                // The vocabulary is rebuilt before the subtitle client and instruction forms are
                // given the new culture.
                initializeVocab(a_strCulture);
            }

            if (SubtitleClient != null && a_strCulture != null)
            {
                SubtitleClient.Culture = a_strCulture;
            }

            // Each instruction form is updated only while it exists and is not disposed; setting a
            // property on a disposed form is skipped this way.
            if (frmInstructionsShow != null && !frmInstructionsShow.IsDisposed)
            {
                frmInstructionsShow.Culture = a_strCulture;
            }

            if (frmInstructions != null && !frmInstructions.IsDisposed)
            {
                frmInstructions.Culture = a_strCulture;
            }
        }

        /// <summary>
        /// Pushes the thread's current UI culture outward: first to the local components through
        /// UpdateCultures, then to the state manager as the user poll query culture.
        /// </summary>
        private void exportCulture()
        {
            LoggerClient.Log.LogInformation("Student_main", new String[] { "exportCulture()" });
            // The local update runs before the connectivity check, so the local components change
            // language even when cApi is null.
            UpdateCultures(System.Threading.Thread.CurrentThread.CurrentUICulture.Name);

            // Without cApi the state manager is not told the culture; an error is logged and the
            // method returns.
            if (cApi == null)
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", new String[] { "exportCulture: no connectivity." });
                return;
            }
            cApi.SetStmProperty(StateManagerApi.StmProperty.UserPollQueryCulture, System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
        }

        /// <summary>
        /// Returns the stored ExitFake flag; with no myDataReader the result is true.
        /// </summary>
        private bool readExitFake()
        {
            bool exitFake = true;
            if (myDataReader != null)
            {
                // The stored value is turned into a string and then into a bool by
                // stringToBoolean, so its text form decides the result.
                exitFake = this.stringToBoolean(Convert.ToString(myDataReader.Get(DataReader.ReaderDataType.ExitFake, null)));
            }
            return exitFake;
        }

        /// <summary>
        /// Returns the stored context name, or the configured default context when none is stored.
        /// </summary>
        private String readContext()
        {
            String context = null;
            if (myDataReader != null)
            {
                context = Convert.ToString(myDataReader.Get(DataReader.ReaderDataType.ContextName, null));
            }
            // IsNullOrEmpty also catches the empty string Convert.ToString returns for a null
            // read, so a missing value falls back to config's default entry too.
            if (string.IsNullOrEmpty(context))
            {
                context = config.GetDefaultEntry(StudentRegistryEntry.Context);
            }
            return context;
        }

        /// <summary>
        /// Returns whether the audio graph should show; false when there is no myDataReader.
        /// </summary>
        private bool readAudioGraphState()
        {
            bool audioGraphIsVisible = false;
            if (myDataReader != null)
            {
                audioGraphIsVisible = this.stringToBoolean(Convert.ToString(myDataReader.Get(DataReader.ReaderDataType.AudioGraph, null)));
            }
            return audioGraphIsVisible;
        }

        /// <summary>
        /// Stores the audio graph visibility for readAudioGraphState to read later; with no
        /// myDataReader nothing is saved.
        /// </summary>
        private void writeAudioGraphState(bool show)
        {
            if (myDataReader != null)
            {
                // The flag is passed as a bool, while readAudioGraphState reads it back as text
                // through stringToBoolean.
                myDataReader.Set(DataReader.ReaderDataType.AudioGraph, show);
            }
        }
    }// class MainForm Load controls
}
