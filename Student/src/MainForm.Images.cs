/*
 * Assigns the artwork for the main student window: the title bar logo and buttons, the volume bar,
 * the status area, the tab-style button area, the player controls, the chat close button and two
 * phone icons. Images come from two sources: GetBrandData, keyed by a BrandPropertyType that is
 * often a start value plus an offset, and bmpLibrary, looked up by BitmapLibrary constants. Most
 * controls take a fixed number of image slots in one call, with null in the slots a control is not
 * given. When bmpLibrary is null, only the title bar items are set, and the method logs an error
 * and returns. The speak button and the two position sliders take no explicit image list; they go
 * through setPlayerBitmap with a status value.
 */
using System.IO.Ports;
using System.Windows.Forms;
using System.Runtime;
using System.Drawing;
using System.ServiceModel;
using GUICommon;
using BitmapsStudy;
using Brand;
using TTSSettings;


using ButtonToggleControl;
using System.Collections.Concurrent;


using ButtonControl;
using BitmapBmpLibraryControl;
using Subtitle;
using SubtitleEditor;

using STM;
using NCommon;
using MixerControl;
using PollQuery;
using StudentApplication.Properties;



using System.Management;

using StudentApplication.Forms;


namespace StudentApplication
{
    public partial class MainForm : StudentApplication.Forms.LockNotificationForm, Subtitle.PlayerInterface
    {
        /// <summary>
        /// Reads only from GetBrandData, bmpLibrary and the helpers called below, and writes only
        /// to the form's controls. It logs one information entry at the start and one at the end.
        /// </summary>
        private void loadComponentImages()
        {
            // The matching "done" entry at the end is written only on the full path. When
            // bmpLibrary is null, the log holds this entry and the error entry instead.
            Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "Loading images..." });

            // The logo comes from brand data, not from bmpLibrary, so it can be set before the
            // null check below.
            pictureTitleLogo.Image = GetBrandData(BrandPropertyType.BrandLogoStart);
            // Keeps the current X and centres the logo vertically in the title panel with integer
            // division. A 40-pixel panel and a 24-pixel logo give Y = (40 - 24) / 2 = 8. A
            // 41-pixel panel gives 17 / 2 = 8 as well. A logo taller than the panel gives a
            // negative Y.
            pictureTitleLogo.Location = new System.Drawing.Point(pictureTitleLogo.Location.X, (panelWindowTitle.Height - pictureTitleLogo.Height) / 2);
            // Adds 0 to 3 to BrandToolbarMininmizeStart, so the four minimize images must be
            // consecutive entries in BrandPropertyType. SetImages receives them in array order.
            Image[] timg = { GetBrandData(BrandPropertyType.BrandToolbarMininmizeStart), GetBrandData(BrandPropertyType.BrandToolbarMininmizeStart + 1), GetBrandData(BrandPropertyType.BrandToolbarMininmizeStart + 2), GetBrandData(BrandPropertyType.BrandToolbarMininmizeStart + 3) };
            minimizeButton.SetImages(timg);

            // Same four-consecutive-entries pattern for the close button, starting from
            // BrandToolbarCloseStart.
            Image[] timg2 = { GetBrandData(BrandPropertyType.BrandToolbarCloseStart), GetBrandData(BrandPropertyType.BrandToolbarCloseStart + 1), GetBrandData(BrandPropertyType.BrandToolbarCloseStart + 2), GetBrandData(BrandPropertyType.BrandToolbarCloseStart + 3) };
            closeButton.SetImages(timg2);

            // A null library stops the method here, so none of the settings below are applied.
            // That includes the ones that use only brand data, such as the volume bar background
            // and every button area tab. The title logo and the two title bar buttons set above
            // keep their new images.
            if (bmpLibrary == null)
            {
                // The error entry's log id is built from logIdPrefix, while both information
                // entries use the fixed "Student_main" id.
                Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] { "loadComponentImages bmpLibrary is null." });
                return;
            }

            //Set the properties of the Volumebar class.
            volumebar1.SetProperty(VolumeBarProperty.BackgroundImage, GetBrandData(BrandPropertyType.VolumeBarBackground));
            // Eight mute images in two groups of four: the plain set, then the "on" set. Within
            // each group the names follow the order plain, over, pressed, disable.
            volumebar1.SetProperty(VolumeBarProperty.MuteImages,
                bmpLibrary.GetImage(BitmapLibrary.VoiceMixbar64_Mute),
                bmpLibrary.GetImage(BitmapLibrary.VoiceMixbar64_Mute_over),
                bmpLibrary.GetImage(BitmapLibrary.VoiceMixbar64_Mute_pressed),
                bmpLibrary.GetImage(BitmapLibrary.VoiceMixbar64_Mute_disable),
                bmpLibrary.GetImage(BitmapLibrary.VoiceMixbar64_Mute_on),
                bmpLibrary.GetImage(BitmapLibrary.VoiceMixbar64_Mute_on_over),
                bmpLibrary.GetImage(BitmapLibrary.VoiceMixbar64_Mute_on_pressed),
                bmpLibrary.GetImage(BitmapLibrary.VoiceMixbar64_Mute_on_disable));
            // The slider gets only four images, so the last four slots are null. The pressed image
            // is passed in both the third and the fourth slot.
            volumebar1.SetProperty(VolumeBarProperty.SliderImages,
                bmpLibrary.GetImage(BitmapLibrary.VoiceMixbar64_Slider),
                bmpLibrary.GetImage(BitmapLibrary.VoiceMixbar64_Slider_over),
                bmpLibrary.GetImage(BitmapLibrary.VoiceMixbar64_Slider_pressed),
                bmpLibrary.GetImage(BitmapLibrary.VoiceMixbar64_Slider_pressed),
                null, null, null, null);
            // The side-tone button takes eight images from the set_pb family through the same
            // eight-slot SetProperty shape as the mute images.
            volumebar1.SetProperty(VolumeBarProperty.ButtonSideTone,
                bmpLibrary.GetImage(BitmapLibrary.set_pb),
                bmpLibrary.GetImage(BitmapLibrary.set_pb_onn_pb),
                bmpLibrary.GetImage(BitmapLibrary.set_pb_onn_pb_pb),
                bmpLibrary.GetImage(BitmapLibrary.set_pb_dis),
                bmpLibrary.GetImage(BitmapLibrary.set_pb_onp),
                bmpLibrary.GetImage(BitmapLibrary.set_pb_onn_pp),
                bmpLibrary.GetImage(BitmapLibrary.set_pb_onn_pp_pp),
                bmpLibrary.GetImage(BitmapLibrary.set_pb_onn_pp_dis));

            //Set the properties of the StatusAreaWindow class.
            StatusAreaWindow1.SetImages(
                GetBrandData(BrandPropertyType.TalkingMicStart),
                bmpLibrary.GetImage(BitmapLibrary.mic_speak),
                GetBrandData(BrandPropertyType.SpeakingMicStart),
                bmpLibrary.GetImage(BitmapLibrary.mic_talk),

                GetBrandData(BrandPropertyType.TalkSpeakMicStart),
                bmpLibrary.GetImage(BitmapLibrary.mic_talk_speak));

            //Set the properties of the ButtonAreaControl class.
            ButtonAreaControl1.SetImages(ButtonareaButton.PlayerButton,
                GetBrandData(BrandPropertyType.TabsBackground),
                GetBrandData(BrandPropertyType.TabControlStart),
                GetBrandData(BrandPropertyType.TabControlStart + 1),
                GetBrandData(BrandPropertyType.TabsEdge),
                GetBrandData(BrandPropertyType.TabControlStart + 2),
                GetBrandData(BrandPropertyType.TabControlStart + 3),
                GetBrandData(BrandPropertyType.TabControlStart + 4),
                GetBrandData(BrandPropertyType.TabsEdge));

            // The chat tab uses exactly the same eight brand entries as the player tab above. The
            // order is background, TabControlStart + 0 and + 1, edge, then + 2 to + 4 and edge
            // again.
            ButtonAreaControl1.SetImages(ButtonareaButton.ChatButton,
                GetBrandData(BrandPropertyType.TabsBackground),
                GetBrandData(BrandPropertyType.TabControlStart),
                GetBrandData(BrandPropertyType.TabControlStart + 1),
                GetBrandData(BrandPropertyType.TabsEdge),
                GetBrandData(BrandPropertyType.TabControlStart + 2),
                GetBrandData(BrandPropertyType.TabControlStart + 3),
                GetBrandData(BrandPropertyType.TabControlStart + 4),
                GetBrandData(BrandPropertyType.TabsEdge));

            // The call tab uses its own offsets, + 6 to + 12. Offset + 12 fills the fourth and
            // eighth slots, where the player and chat tabs use TabsEdge.
            ButtonAreaControl1.SetImages(ButtonareaButton.CallButton,
                GetBrandData(BrandPropertyType.TabControlStart + 6),
                GetBrandData(BrandPropertyType.TabControlStart + 7),
                GetBrandData(BrandPropertyType.TabControlStart + 8),
                GetBrandData(BrandPropertyType.TabControlStart + 12),
                GetBrandData(BrandPropertyType.TabControlStart + 9),
                GetBrandData(BrandPropertyType.TabControlStart + 10),
                GetBrandData(BrandPropertyType.TabControlStart + 11),
                GetBrandData(BrandPropertyType.TabControlStart + 12));

            // The message tab has four images, offsets + 13 to + 16, and null in the last four
            // slots.
            ButtonAreaControl1.SetImages(ButtonareaButton.MessageButton,
                GetBrandData(BrandPropertyType.TabControlStart + 13),
                GetBrandData(BrandPropertyType.TabControlStart + 14),
                GetBrandData(BrandPropertyType.TabControlStart + 15),
                GetBrandData(BrandPropertyType.TabControlStart + 16),
                null,
                null,
                null,
                null);

            // Each follow button uses a block of four offsets, 23–26, 27–30 and 31–34, laid out
            // the same way. The block's first offset goes in slots four and eight, the second in
            // slots one and seven, the third in slot two, and the fourth in slots three, five and
            // six. For FollowLeft that gives 24, 25, 26, 23, 26, 26, 24, 23.
            ButtonAreaControl1.SetImages(ButtonareaButton.FollowLeft,
                GetBrandData(BrandPropertyType.TabControlStart + 24),
                GetBrandData(BrandPropertyType.TabControlStart + 25),
                GetBrandData(BrandPropertyType.TabControlStart + 26),
                GetBrandData(BrandPropertyType.TabControlStart + 23),
                GetBrandData(BrandPropertyType.TabControlStart + 26),
                GetBrandData(BrandPropertyType.TabControlStart + 26),
                GetBrandData(BrandPropertyType.TabControlStart + 24),
                GetBrandData(BrandPropertyType.TabControlStart + 23));

            // Same layout moved up by four: 28, 29, 30, 27, 30, 30, 28, 27.
            ButtonAreaControl1.SetImages(ButtonareaButton.FollowCenter,
               GetBrandData(BrandPropertyType.TabControlStart + 28),
               GetBrandData(BrandPropertyType.TabControlStart + 29),
               GetBrandData(BrandPropertyType.TabControlStart + 30),
               GetBrandData(BrandPropertyType.TabControlStart + 27),
               GetBrandData(BrandPropertyType.TabControlStart + 30),
               GetBrandData(BrandPropertyType.TabControlStart + 30),
               GetBrandData(BrandPropertyType.TabControlStart + 28),
               GetBrandData(BrandPropertyType.TabControlStart + 27));

            // Moved up by four again, using the block 31 to 34: 32, 33, 34, 31, 34, 34, 32, 31.
            ButtonAreaControl1.SetImages(ButtonareaButton.FollowRight,
                GetBrandData(BrandPropertyType.TabControlStart + 32),
                GetBrandData(BrandPropertyType.TabControlStart + 33),
                GetBrandData(BrandPropertyType.TabControlStart + 34),
                GetBrandData(BrandPropertyType.TabControlStart + 31),
                GetBrandData(BrandPropertyType.TabControlStart + 34),
                GetBrandData(BrandPropertyType.TabControlStart + 34),
                GetBrandData(BrandPropertyType.TabControlStart + 32),
                GetBrandData(BrandPropertyType.TabControlStart + 31));
            //Set the properties of the Player class.
            Image tmpBarBackground = GetBrandData(BrandPropertyType.PlayerButtonAreas);
            // The player's button strip background comes from brand data. Of the player controls
            // below, only the two progress indicators also use brand data. The controls set
            // through setPlayerBitmap get their images from that helper.
            playerUI.SetButtonBackground(tmpBarBackground);

            // Eight wind_next images. wind_next_on_pressed appears twice, in the fourth and the
            // eighth slot.
            playerUI.SetControlImage(PlayerControl.ControlType.jumpForwardButton,
                bmpLibrary.GetImage(BitmapLibrary.wind_next),
                bmpLibrary.GetImage(BitmapLibrary.wind_next_over),
                bmpLibrary.GetImage(BitmapLibrary.wind_next_pressed),
                bmpLibrary.GetImage(BitmapLibrary.wind_next_on_pressed),
                bmpLibrary.GetImage(BitmapLibrary.wind_next_disable),
                bmpLibrary.GetImage(BitmapLibrary.wind_next_on),
                bmpLibrary.GetImage(BitmapLibrary.wind_next_on_over),
                bmpLibrary.GetImage(BitmapLibrary.wind_next_on_pressed));

            // The jump-back button gets the same eight wind_next images, in the same order, as the
            // jump-forward button.
            playerUI.SetControlImage(PlayerControl.ControlType.jumpBackButton,
                bmpLibrary.GetImage(BitmapLibrary.wind_next),
                bmpLibrary.GetImage(BitmapLibrary.wind_next_over),
                bmpLibrary.GetImage(BitmapLibrary.wind_next_pressed),
                bmpLibrary.GetImage(BitmapLibrary.wind_next_on_pressed),
                bmpLibrary.GetImage(BitmapLibrary.wind_next_disable),
                bmpLibrary.GetImage(BitmapLibrary.wind_next_on),
                bmpLibrary.GetImage(BitmapLibrary.wind_next_on_over),
                bmpLibrary.GetImage(BitmapLibrary.wind_next_on_pressed));

            // Only two images, plain and over; the other six slots are null.
            playerUI.SetControlImage(PlayerControl.ControlType.puffMainButton,
                bmpLibrary.GetImage(BitmapLibrary.wind_puff2_play),
                bmpLibrary.GetImage(BitmapLibrary.wind_puff2_play_over),
                null, null, null, null, null, null);

            // Four images named plain, over, pressed and disable, with the "on" slots null.
            playerUI.SetControlImage(PlayerControl.ControlType.rewindBackButton,
                bmpLibrary.GetImage(BitmapLibrary.wind_puff2_rew),
                bmpLibrary.GetImage(BitmapLibrary.wind_puff2_rew_over),
                bmpLibrary.GetImage(BitmapLibrary.wind_puff2_rew_pressed),
                bmpLibrary.GetImage(BitmapLibrary.wind_puff2_rew_disable),
                null, null, null, null);

            // Same four-image layout as the rewind-back button, using the wind_puff2_ff images.
            playerUI.SetControlImage(PlayerControl.ControlType.rewindForwardButton,
                bmpLibrary.GetImage(BitmapLibrary.wind_puff2_ff),
                bmpLibrary.GetImage(BitmapLibrary.wind_puff2_ff_over),
                bmpLibrary.GetImage(BitmapLibrary.wind_puff2_ff_pressed),
                bmpLibrary.GetImage(BitmapLibrary.wind_puff2_ff_disable),
                null, null, null, null);

            // One image only; all seven other slots are null.
            playerUI.SetControlImage(PlayerControl.ControlType.stopButton,
                bmpLibrary.GetImage(BitmapLibrary.wind_puff2_stop),
                null, null, null, null, null, null, null);

            // One image only, like the stop button.
            playerUI.SetControlImage(PlayerControl.ControlType.pauseButton,
                bmpLibrary.GetImage(BitmapLibrary.wind_puff2_pause),
                null, null, null, null, null, null, null);

            // Three images; the remaining five slots are null.
            playerUI.SetControlImage(PlayerControl.ControlType.specialButton,
                bmpLibrary.GetImage(BitmapLibrary.logossissa_app_w),
                bmpLibrary.GetImage(BitmapLibrary.logossissa_app_off_w),
                bmpLibrary.GetImage(BitmapLibrary.logossissa_app_onpb_w),
                null, null, null, null, null);

            // A full set of eight: four plain-state images, then four "on" images, each group in
            // the order plain, over, pressed, disable.
            playerUI.SetControlImage(PlayerControl.ControlType.microphone,
                bmpLibrary.GetImage(BitmapLibrary.wind_microbg),
                bmpLibrary.GetImage(BitmapLibrary.wind_microbg_over),
                bmpLibrary.GetImage(BitmapLibrary.wind_microbg_pressed),
                bmpLibrary.GetImage(BitmapLibrary.wind_microbg_disable),
                bmpLibrary.GetImage(BitmapLibrary.wind_microbg_on),
                bmpLibrary.GetImage(BitmapLibrary.wind_microbg_on_over),
                bmpLibrary.GetImage(BitmapLibrary.wind_microbg_on_pressed),
                bmpLibrary.GetImage(BitmapLibrary.wind_microbg_on_disable));

            // Eight images from the slides family. Their slot order differs from the other
            // buttons: the second slot holds slides_on_html, and hover comes third.
            playerUI.SetControlImage(PlayerControl.ControlType.presentationModeButton,
                bmpLibrary.GetImage(BitmapLibrary.slides),
                bmpLibrary.GetImage(BitmapLibrary.slides_on_html),
                bmpLibrary.GetImage(BitmapLibrary.slides_hover),
                bmpLibrary.GetImage(BitmapLibrary.slides_pressed),
                bmpLibrary.GetImage(BitmapLibrary.slides_d),
                bmpLibrary.GetImage(BitmapLibrary.slides_on),
                bmpLibrary.GetImage(BitmapLibrary.slides_mouse),
                bmpLibrary.GetImage(BitmapLibrary.slides_on_hover));

            // This overload sets a single property, noFocusImage, on the microphone control after
            // its eight-image call above.
            playerUI.SetControlImage(PlayerControl.ControlType.microphone,
                    PlayerControl.PropertyType.noFocusImage, bmpLibrary.GetImage(BitmapLibrary.wind_microbg_nof));

            // Four images; the "on" slots are null.
            playerUI.SetControlImage(PlayerControl.ControlType.closeButton,
                bmpLibrary.GetImage(BitmapLibrary.close),
                bmpLibrary.GetImage(BitmapLibrary.close_on),
                bmpLibrary.GetImage(BitmapLibrary.close_pb),
                bmpLibrary.GetImage(BitmapLibrary.close_disable),
                null, null, null, null);

            // Four images from the out_*_pb family, in the order plain, on, pressed, disable.
            playerUI.SetControlImage(PlayerControl.ControlType.outButton,
                bmpLibrary.GetImage(BitmapLibrary.out_pb),
                bmpLibrary.GetImage(BitmapLibrary.out_on_pb),
                bmpLibrary.GetImage(BitmapLibrary.out_pressed_pb),
                bmpLibrary.GetImage(BitmapLibrary.out_disable_pb),
                null, null, null, null);

            // Eight images: tool_repeat variants first, then the tool_repeatonpb variants.
            playerUI.SetControlImage(PlayerControl.ControlType.repeatButton,
                bmpLibrary.GetImage(BitmapLibrary.tool_repeat),
               bmpLibrary.GetImage(BitmapLibrary.tool_repeatonn),
               bmpLibrary.GetImage(BitmapLibrary.tool_repeatp),
               bmpLibrary.GetImage(BitmapLibrary.tool_repeatd),
               bmpLibrary.GetImage(BitmapLibrary.tool_repeatonpb),
               bmpLibrary.GetImage(BitmapLibrary.tool_repeatonpb_onn),
               bmpLibrary.GetImage(BitmapLibrary.tool_repeatonpb_p),
               bmpLibrary.GetImage(BitmapLibrary.tool_repeatonpb_d));

            // The speak button gets no explicit image list. It goes through setPlayerBitmap with
            // the Speak value of bitmapButtonStatus. The sliders use a different enum,
            // bitmapStatus.
            setPlayerBitmap(PlayerControl.ControlType.speakButton, MainForm.bitmapButtonStatus.Speak);

            // The four recording controls (record, start, stop, playback) each take four images
            // named normal, over, pb and disabled, with the last four slots null.
            playerUI.SetControlImage(PlayerControl.ControlType.recordButton,
               bmpLibrary.GetImage(BitmapLibrary.rec_norm_button),
               bmpLibrary.GetImage(BitmapLibrary.rec_norm_over_button),
               bmpLibrary.GetImage(BitmapLibrary.rec_norm_pb_button),
               bmpLibrary.GetImage(BitmapLibrary.rec_disabled_button),
               null, null, null, null);

            // Start uses the rec_start images in the same four-slot layout.
            playerUI.SetControlImage(PlayerControl.ControlType.recordStartButton,
                bmpLibrary.GetImage(BitmapLibrary.rec_start_button),
                bmpLibrary.GetImage(BitmapLibrary.rec_start_over_button),
                bmpLibrary.GetImage(BitmapLibrary.rec_start_pb_button),
                bmpLibrary.GetImage(BitmapLibrary.rec_start_disabled_button),
                null, null, null, null);

            // Stop uses the rec_stop images in the same four-slot layout.
            playerUI.SetControlImage(PlayerControl.ControlType.recordStopButton,
                bmpLibrary.GetImage(BitmapLibrary.rec_stop_button),
                bmpLibrary.GetImage(BitmapLibrary.rec_stop_over_button),
                bmpLibrary.GetImage(BitmapLibrary.rec_stop_pb_button),
                bmpLibrary.GetImage(BitmapLibrary.rec_stop_disabled_button),
                null, null, null, null);

            // The playback control is given the rec_paus images.
            playerUI.SetControlImage(PlayerControl.ControlType.recordPlaybackButton,
                bmpLibrary.GetImage(BitmapLibrary.rec_paus_button),
                bmpLibrary.GetImage(BitmapLibrary.rec_paus_over_button),
                bmpLibrary.GetImage(BitmapLibrary.rec_paus_pb_button),
                bmpLibrary.GetImage(BitmapLibrary.rec_paus_disabled_button),
                null, null, null, null);

            // The light status label takes four wind_time pieces: r, c, l, he.
            playerUI.SetControlImage(PlayerControl.ControlType.StatusLabelLigth,
                bmpLibrary.GetImage(BitmapLibrary.wind_time_r),
                bmpLibrary.GetImage(BitmapLibrary.wind_time_c),
                bmpLibrary.GetImage(BitmapLibrary.wind_time_l),
                bmpLibrary.GetImage(BitmapLibrary.wind_time_he),
                null, null,
                null, null);

            // The dark label mirrors the light one with the "d"-suffixed variants, in the same
            // slot order.
            playerUI.SetControlImage(PlayerControl.ControlType.StatusLabelDark,
                bmpLibrary.GetImage(BitmapLibrary.wind_time_rd),
                bmpLibrary.GetImage(BitmapLibrary.wind_time_cd),
                bmpLibrary.GetImage(BitmapLibrary.wind_time_ld),
                bmpLibrary.GetImage(BitmapLibrary.wind_time_hed),
                null, null,
                null, null);

            // Both position sliders are set through setPlayerBitmap with the Stopped status, not
            // through an explicit image list.
            initCurrentPositionSliders();

            // One image, key_opened; the other seven slots are null.
            playerUI.SetControlImage(PlayerControl.ControlType.lockSettingsButton,
                bmpLibrary.GetImage(BitmapLibrary.key_opened),
                null, null, null,
                null, null, null, null);

            // The fourth slot holds attach_newfile. Most other four-image buttons put a disabled
            // image there.
            playerUI.SetControlImage(PlayerControl.ControlType.attachedFilesButton,
                bmpLibrary.GetImage(BitmapLibrary.attach),
                bmpLibrary.GetImage(BitmapLibrary.attach_over),
                bmpLibrary.GetImage(BitmapLibrary.attach_pressed),
               bmpLibrary.GetImage(BitmapLibrary.attach_newfile),
                null, null, null, null);

            // The progress indicator image comes from brand data, not from bmpLibrary.
            playerUI.SetControlImage(PlayerControl.ControlType.moduleProgressIndicator,
                GetBrandData(BrandPropertyType.PlayerProgressIndicator),
                null, null, null,
                null, null, null, null);

            // The module indicator also comes from brand data, with one image and seven null
            // slots.
            playerUI.SetControlImage(PlayerControl.ControlType.minModuleIndicator,
                GetBrandData(BrandPropertyType.PlayerModuleProgress),
                null, null, null,
                null, null, null, null);

            // kelaAudio1, kelaAudio2 and kelaAudio3 share one layout: plain, on, off, disable from
            // their numbered audio set.
            playerUI.SetControlImage(PlayerControl.ControlType.kelaAudio1,
                bmpLibrary.GetImage(BitmapLibrary.audio1),
                bmpLibrary.GetImage(BitmapLibrary.audio1_on),
                bmpLibrary.GetImage(BitmapLibrary.audio1_off),
                bmpLibrary.GetImage(BitmapLibrary.audio1_disable),
                null, null, null, null);

            // Same layout as kelaAudio1, using the audio2 images.
            playerUI.SetControlImage(PlayerControl.ControlType.kelaAudio2,
                bmpLibrary.GetImage(BitmapLibrary.audio2),
                bmpLibrary.GetImage(BitmapLibrary.audio2_on),
                bmpLibrary.GetImage(BitmapLibrary.audio2_off),
                bmpLibrary.GetImage(BitmapLibrary.audio2_disable),
                null, null, null, null);

            // Same layout again, using the audio3 images.
            playerUI.SetControlImage(PlayerControl.ControlType.kelaAudio3,
                bmpLibrary.GetImage(BitmapLibrary.audio3),
                bmpLibrary.GetImage(BitmapLibrary.audio3_on),
                bmpLibrary.GetImage(BitmapLibrary.audio3_off),
                bmpLibrary.GetImage(BitmapLibrary.audio3_disable),
                null, null, null, null);

            // Four magnifier1 images: plain, on, pb, disabled.
            playerUI.SetControlImage(PlayerControl.ControlType.screenMagnifyButton,
                bmpLibrary.GetImage(BitmapLibrary.magnifier1),
                bmpLibrary.GetImage(BitmapLibrary.magnifier1_on),
                bmpLibrary.GetImage(BitmapLibrary.magnifier1_pb),
                bmpLibrary.GetImage(BitmapLibrary.magnifier1_disabled),
                null, null,
                null, null);

            // The slot order here is norm, norm_pb_d, norm_on, norm_pb. The hot-here button below
            // uses the same order.
            playerUI.SetControlImage(PlayerControl.ControlType.munificentsmilenormImage,
                bmpLibrary.GetImage(BitmapLibrary.looking_norm),
                bmpLibrary.GetImage(BitmapLibrary.looking_norm_pb_d),
                bmpLibrary.GetImage(BitmapLibrary.looking_norm_on),
                bmpLibrary.GetImage(BitmapLibrary.looking_norm_pb),
                null, null, null, null);

            // Same slot order as munificentsmilenormImage, using the hot_norm images.
            playerUI.SetControlImage(PlayerControl.ControlType.hotHereButton,
                bmpLibrary.GetImage(BitmapLibrary.hot_norm),
                bmpLibrary.GetImage(BitmapLibrary.hot_norm_pb_d),
                bmpLibrary.GetImage(BitmapLibrary.hot_norm_on),
                bmpLibrary.GetImage(BitmapLibrary.hot_norm_pb),
                null, null, null, null);

           // The same network_bad bitmap fills all four slots, so the control shows one image in
           // whichever of those slots it draws.
           playerUI.SetControlImage(PlayerControl.ControlType.badNetwork,
                bmpLibrary.GetImage(BitmapLibrary.network_bad),
                bmpLibrary.GetImage(BitmapLibrary.network_bad),
                bmpLibrary.GetImage(BitmapLibrary.network_bad),
                bmpLibrary.GetImage(BitmapLibrary.network_bad),
                null, null, null, null);

            // The chat close button takes four images. They are the same four wind_next images
            // used in the first four slots of the player jump buttons.
            chatUI.SetControlImage(ChatControl.ControlType.closeButton,
                bmpLibrary.GetImage(BitmapLibrary.wind_next), bmpLibrary.GetImage(BitmapLibrary.wind_next_over),
                bmpLibrary.GetImage(BitmapLibrary.wind_next_pressed),
                bmpLibrary.GetImage(BitmapLibrary.wind_next_on_pressed));

            // Phone controls take icons, not images. Each call builds a new System.Drawing.Icon
            // from what is returned for the named .ico resource.
            phoneUI.SetControlIcon(PhoneControl.ControlType.callButton, new System.Drawing.Icon(GetObfuscatedResource("Icons.Mic.ico")));
            // Same icon construction as the call button, using the "Icons.Request.ico" resource.
            phoneUI.SetControlIcon(PhoneControl.ControlType.requestButton, new System.Drawing.Icon(GetObfuscatedResource("Icons.Request.ico")));

            // Reached only when bmpLibrary is not null, so this entry marks a completed run.
            Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "...loading images done." });
        }

        /// <summary>
        /// Groups the two current-position slider controls so both get the Stopped status together.
        /// loadComponentImages calls it between the status labels and the lock settings button.
        /// </summary>
        private void initCurrentPositionSliders()
        {
            // The green microphone slider and the side-tone slider both receive
            // bitmapStatus.Stopped; no explicit images are passed here.
            setPlayerBitmap(PlayerControl.ControlType.currentPositionMicSliderGreen, MainForm.bitmapStatus.Stopped);
            setPlayerBitmap(PlayerControl.ControlType.currentPositionSideToneSlider, MainForm.bitmapStatus.Stopped);
        }
    }
}
