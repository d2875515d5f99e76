using System.Drawing;
using System.Windows.Forms;

namespace BitmapBmpLibraryControl
{
    public partial class BitmapBmpControl : UserControl
    {
        /// <summary>
        /// Returns the Image of the picture box on this control that stands for the given
        /// identifier. Several identifiers pick a different picture box when appType is
        /// AppType.Primary. The result can be null, so callers must check for it before drawing.
        /// </summary>
        public Image GetImage(BitmapLibrary index)
        {
            Image bitmapImage = null;

            // Identifiers whose numeric value is 320000 or more skip the switch entirely and get
            // null back. That check runs before appType is read.
            if ((int)index >= 320000)
                return bitmapImage;

            try
            {
                // This is set to true here and never changed. As a result SplashLogo always comes
                // from picSplashLogo, and AboutLogo depends only on appType.
                bool isVirtualTeacher = true;
                // There is no default case. An identifier below 320000 that is not listed here
                // leaves bitmapImage null. A new BitmapLibrary member therefore needs its own
                // case, or it will quietly yield no image.
                switch (index)
                {
                    case BitmapLibrary.MuteUE: bitmapImage = picMuteUE.Image; break;
                    case BitmapLibrary.MuteUH: bitmapImage = picMuteUH.Image; break;
                    case BitmapLibrary.MuteUP: bitmapImage = picMuteUP.Image; break;

                    case BitmapLibrary.IntercomGray: bitmapImage = picIntercomGray.Image; break;

                    case BitmapLibrary.ModelStudentGray: bitmapImage = picModelStudentGray.Image; break;

                    case BitmapLibrary.TeacherControlGray: bitmapImage = picTeacherControlGray.Image; break;

                    case BitmapLibrary.VolumeSlider: bitmapImage = picVolumeSlider.Image; break;
                    case BitmapLibrary.VolumeSliderH: bitmapImage = picVolumeSliderH.Image; break;
                    case BitmapLibrary.VolumeSliderD: bitmapImage = picVolumeSliderD.Image; break;

                    case BitmapLibrary.RepeatButtonUE: bitmapImage = picRepeatButtonUE.Image; break;
                    case BitmapLibrary.RepeatButtonUH: bitmapImage = picRepeatButtonUH.Image; break;
                    case BitmapLibrary.RepeatButtonUP: bitmapImage = picRepeatButtonUP.Image; break;
                    case BitmapLibrary.RepeatButtonUD: bitmapImage = picRepeatButtonUD.Image; break;

                    case BitmapLibrary.RepeatButtonDE: bitmapImage = picRepeatButtonDE.Image; break;
                    case BitmapLibrary.RepeatButtonDE2: bitmapImage = picRepeatButtonDE2.Image; break;
                    case BitmapLibrary.RepeatButtonDH: bitmapImage = picRepeatButtonDH.Image; break;
                    case BitmapLibrary.RepeatButtonDP: bitmapImage = picRepeatButtonDP.Image; break;
                    case BitmapLibrary.RepeatButtonDD: bitmapImage = picRepeatButtonDD.Image; break;

                    case BitmapLibrary.RecapButtonUE: bitmapImage = picRecapButtonUE.Image; break;
                    case BitmapLibrary.RecapButtonUH: bitmapImage = picRecapButtonUH.Image; break;
                    case BitmapLibrary.RecapButtonUP: bitmapImage = picRecapButtonUP.Image; break;
                    case BitmapLibrary.RecapButtonUD: bitmapImage = picRecapButtonUD.Image; break;

                    case BitmapLibrary.RecapButtonDE: bitmapImage = picRecapButtonDE.Image; break;
                    case BitmapLibrary.RecapButtonDH: bitmapImage = picRecapButtonDH.Image; break;
                    case BitmapLibrary.RecapButtonDP: bitmapImage = picRecapButtonDP.Image; break;
                    case BitmapLibrary.RecapButtonDD: bitmapImage = picRecapButtonDD.Image; break;

                    // The SetClearButton identifiers read the picClearButton boxes, while the
                    // ClearButtonD identifiers have no Set prefix. The identifier names and the
                    // picture box names do not match one for one in this group.
                    case BitmapLibrary.SetClearButtonUE: bitmapImage = picClearButtonUE.Image; break;
                    case BitmapLibrary.SetClearButtonUH: bitmapImage = picClearButtonUH.Image; break;
                    case BitmapLibrary.SetClearButtonUP: bitmapImage = picClearButtonUP.Image; break;

                    case BitmapLibrary.ClearButtonDE: bitmapImage = picClearButtonDE.Image; break;
                    case BitmapLibrary.ClearButtonDH: bitmapImage = picClearButtonDH.Image; break;
                    case BitmapLibrary.ClearButtonDP: bitmapImage = picClearButtonDP.Image; break;

                    case BitmapLibrary.SetClearButtonDisabled: bitmapImage = picClearButtonDisabled.Image; break;

                    case BitmapLibrary.BMLeftArrowE: bitmapImage = picBMLeftArrowE.Image; break;
                    case BitmapLibrary.BMLeftArrowH: bitmapImage = picBMLeftArrowH.Image; break;
                    case BitmapLibrary.BMLeftArrowP: bitmapImage = picBMLeftArrowP.Image; break;
                    case BitmapLibrary.BMLeftArrowD: bitmapImage = picBMLeftArrowD.Image; break;

                    // BMRightArrow identifiers read picRightArrow boxes, which have no BM prefix.
                    // The left arrow boxes do keep the prefix.
                    case BitmapLibrary.BMRightArrowE: bitmapImage = picRightArrowE.Image; break;
                    case BitmapLibrary.BMRightArrowH: bitmapImage = picRightArrowH.Image; break;
                    case BitmapLibrary.BMRightArrowP: bitmapImage = picRightArrowP.Image; break;
                    case BitmapLibrary.BMRightArrowD: bitmapImage = picRightArrowD.Image; break;

                    case BitmapLibrary.BMAreaEmpty: bitmapImage = picBMAreaEmpty.Image; break;
                    case BitmapLibrary.BMArea: bitmapImage = picBMArea.Image; break;

                    case BitmapLibrary.BMHalfMarkLeft: bitmapImage = picBMHalfMarkLEft.Image; break;
                    case BitmapLibrary.BMHalfMarkRight: bitmapImage = picBMHalfMarkRight.Image; break;
                    case BitmapLibrary.BMMarkE: bitmapImage = picBMMarkE.Image; break;
                    case BitmapLibrary.BMMarkH: bitmapImage = picBMMarkH.Image; break;
                    case BitmapLibrary.BMMarkP: bitmapImage = picBMMarkP.Image; break;

                    // appType is read on every call, so the edition in effect at call time decides
                    // these branches. For Primary, each button of this group shares four primary
                    // images. For other editions, each identifier has its own picture box.
                    case BitmapLibrary.PlayButtonUE: bitmapImage = appType == AppType.Primary ? primaryNormalPlay.Image : picPlayButtonUpEnabled.Image; break;
                    case BitmapLibrary.PlayButtonUH: bitmapImage = appType == AppType.Primary ? primaryHoverPlay.Image : pictureBox92.Image; break;
                    case BitmapLibrary.PlayButtonUP: bitmapImage = appType == AppType.Primary ? primaryActivePlay.Image : pictureBox93.Image; break;
                    case BitmapLibrary.PlayButtonUD: bitmapImage = appType == AppType.Primary ? primaryDisabledPlay.Image : pictureBox94.Image; break;

                    // In the Primary branch, PlayButtonDE shows the Active image and DH and DP
                    // show the Normal image, unlike the U entries above. Changing one primary
                    // image alters several identifiers at once.
                    case BitmapLibrary.PlayButtonDE: bitmapImage = appType == AppType.Primary ? primaryActivePlay.Image : pictureBox95.Image; break;
                    case BitmapLibrary.PlayButtonDH: bitmapImage = appType == AppType.Primary ? primaryNormalPlay.Image : pictureBox96.Image; break;
                    case BitmapLibrary.PlayButtonDP: bitmapImage = appType == AppType.Primary ? primaryNormalPlay.Image : pictureBox97.Image; break;
                    case BitmapLibrary.PlayButtonDD: bitmapImage = appType == AppType.Primary ? primaryDisabledPlay.Image : pictureBox98.Image; break;

                    case BitmapLibrary.RecordButtonUE: bitmapImage = appType == AppType.Primary ? primaryNormalRec.Image : pictureBox99.Image; break;
                    case BitmapLibrary.RecordButtonUH: bitmapImage = appType == AppType.Primary ? primaryHoverRec.Image : pictureBox100.Image; break;
                    case BitmapLibrary.RecordButtonUP: bitmapImage = appType == AppType.Primary ? primaryActiveRec.Image : pictureBox101.Image; break;
                    case BitmapLibrary.RecordButtonUD: bitmapImage = appType == AppType.Primary ? primaryDisabledRec.Image : pictureBox102.Image; break;

                    // This follows the same Primary pattern as Play: DE takes the Active image,
                    // while DH and DP take the Normal image.
                    case BitmapLibrary.RecordButtonDE: bitmapImage = appType == AppType.Primary ? primaryActiveRec.Image : pictureBox103.Image; break;
                    case BitmapLibrary.RecordButtonDH: bitmapImage = appType == AppType.Primary ? primaryNormalRec.Image : pictureBox104.Image; break;
                    case BitmapLibrary.RecordButtonDP: bitmapImage = appType == AppType.Primary ? primaryNormalRec.Image : pictureBox105.Image; break;
                    case BitmapLibrary.RecordButtonDD: bitmapImage = appType == AppType.Primary ? primaryDisabledRec.Image : pictureBox106.Image; break;


                    // For Primary, Speak buttons reuse the Record images. Editing any primary Rec
                    // picture box changes Record, Speak and StopSpeak together.
                    case BitmapLibrary.SpeakButtonUE: bitmapImage = appType == AppType.Primary ? primaryNormalRec.Image : pictureBox107.Image; break;
                    case BitmapLibrary.SpeakButtonUH: bitmapImage = appType == AppType.Primary ? primaryHoverRec.Image : pictureBox108.Image; break;
                    case BitmapLibrary.SpeakButtonUP: bitmapImage = appType == AppType.Primary ? primaryActiveRec.Image : pictureBox109.Image; break;
                    case BitmapLibrary.SpeakButtonUD: bitmapImage = appType == AppType.Primary ? primaryDisabledRec.Image : pictureBox110.Image; break;

                    case BitmapLibrary.SpeakButtonDE: bitmapImage = appType == AppType.Primary ? primaryActiveRec.Image : pictureBox111.Image; break;
                    case BitmapLibrary.SpeakButtonDH: bitmapImage = appType == AppType.Primary ? primaryNormalRec.Image : pictureBox112.Image; break;
                    case BitmapLibrary.SpeakButtonDP: bitmapImage = appType == AppType.Primary ? primaryNormalRec.Image : pictureBox113.Image; break;
                    case BitmapLibrary.SpeakButtonDD: bitmapImage = appType == AppType.Primary ? primaryDisabledRec.Image : pictureBox114.Image; break;

                    // Only D variants exist for StopSpeak here. Under Primary they also come from
                    // the Record images.
                    case BitmapLibrary.StopSpeakButtonDE: bitmapImage = appType == AppType.Primary ? primaryActiveRec.Image : pictureBox281.Image; break;
                    case BitmapLibrary.StopSpeakButtonDH: bitmapImage = appType == AppType.Primary ? primaryNormalRec.Image : pictureBox287.Image; break;
                    case BitmapLibrary.StopSpeakButtonDP: bitmapImage = appType == AppType.Primary ? primaryNormalRec.Image : pictureBox288.Image; break;
                    case BitmapLibrary.StopSpeakButtonDD: bitmapImage = appType == AppType.Primary ? primaryDisabledRec.Image : pictureBox289.Image; break;

                    case BitmapLibrary.StopButtonUE: bitmapImage = appType == AppType.Primary ? primaryNormalStop.Image : pictureBox115.Image; break;
                    case BitmapLibrary.StopButtonUH: bitmapImage = appType == AppType.Primary ? primaryHoverStop.Image : pictureBox116.Image; break;
                    case BitmapLibrary.StopButtonUP: bitmapImage = appType == AppType.Primary ? primaryActiveStop.Image : pictureBox117.Image; break;
                    case BitmapLibrary.StopButtonUD: bitmapImage = appType == AppType.Primary ? primaryDisabledStop.Image : pictureBox118.Image; break;

                    // For Primary, the New File buttons reuse the Stop images. A change to any
                    // primary Stop picture box also changes how New File looks in that edition.
                    case BitmapLibrary.NewFileButtonUE: bitmapImage = appType == AppType.Primary ? primaryNormalStop.Image : pictureBox45.Image; break;
                    case BitmapLibrary.NewFileButtonUH: bitmapImage = appType == AppType.Primary ? primaryHoverStop.Image : pictureBox46.Image; break;
                    case BitmapLibrary.NewFileButtonUP: bitmapImage = appType == AppType.Primary ? primaryActiveStop.Image : pictureBox66.Image; break;
                    case BitmapLibrary.NewFileButtonUD: bitmapImage = appType == AppType.Primary ? primaryDisabledStop.Image : pictureBox67.Image; break;

                    // Open and Save have their own primary images, unlike New File.
                    case BitmapLibrary.OpenFileButtonUE: bitmapImage = appType == AppType.Primary ? primaryNormalOpen.Image : pictureBox212.Image; break;
                    case BitmapLibrary.OpenFileButtonUH: bitmapImage = appType == AppType.Primary ? primaryHoverOpen.Image : pictureBox271.Image; break;
                    case BitmapLibrary.OpenFileButtonUP: bitmapImage = appType == AppType.Primary ? primaryActiveOpen.Image : pictureBox272.Image; break;
                    case BitmapLibrary.OpenFileButtonUD: bitmapImage = appType == AppType.Primary ? primaryDisabledOpen.Image : pictureBox273.Image; break;

                    case BitmapLibrary.SaveFileButtonUE: bitmapImage = appType == AppType.Primary ? primaryNormalSave.Image : pictureBox274.Image; break;
                    case BitmapLibrary.SaveFileButtonUH: bitmapImage = appType == AppType.Primary ? primaryHoverSave.Image : pictureBox275.Image; break;
                    case BitmapLibrary.SaveFileButtonUP: bitmapImage = appType == AppType.Primary ? primaryActiveSave.Image : pictureBox276.Image; break;
                    case BitmapLibrary.SaveFileButtonUD: bitmapImage = appType == AppType.Primary ? primaryDisabledSave.Image : pictureBox277.Image; break;


                    // From here on, each identifier maps to one picture box whatever the edition
                    // is. The only exceptions are SplashLogo and AboutLogo further down.
                    case BitmapLibrary.CDButtonUE: bitmapImage = pictureBox290.Image; break;
                    case BitmapLibrary.CDButtonUH: bitmapImage = pictureBox291.Image; break;
                    case BitmapLibrary.CDButtonUP: bitmapImage = pictureBox292.Image; break;
                    case BitmapLibrary.CDButtonUD: bitmapImage = pictureBox293.Image; break;

                    // The picture box numbers run downward here: UE is 297 and UD is 294. That
                    // differs from the CD group above, so the next box number cannot be inferred
                    // by counting up.
                    case BitmapLibrary.DvdButtonUE: bitmapImage = pictureBox297.Image; break;
                    case BitmapLibrary.DvdButtonUH: bitmapImage = pictureBox296.Image; break;
                    case BitmapLibrary.DvdButtonUP: bitmapImage = pictureBox295.Image; break;
                    case BitmapLibrary.DvdButtonUD: bitmapImage = pictureBox294.Image; break;

                    // Only UE uses a named box. The others use numbered boxes that run downward:
                    // UH is 137, UP is 136, UD is 135.
                    case BitmapLibrary.MYFilesButtonUE: bitmapImage = picMyFilesButtonUE.Image; break;
                    case BitmapLibrary.MYFilesButtonUH: bitmapImage = pictureBox137.Image; break;
                    case BitmapLibrary.MYFilesButtonUP: bitmapImage = pictureBox136.Image; break;
                    case BitmapLibrary.MYFilesButtonUD: bitmapImage = pictureBox135.Image; break;

                    // This uses the same layout as MYFiles. UE is named, and UH through UD run
                    // 133, 132, 131.
                    case BitmapLibrary.GroupFilesButtonUE: bitmapImage = picGroupFilesButtonUE.Image; break;
                    case BitmapLibrary.GroupFilesButtonUH: bitmapImage = pictureBox133.Image; break;
                    case BitmapLibrary.GroupFilesButtonUP: bitmapImage = pictureBox132.Image; break;
                    case BitmapLibrary.GroupFilesButtonUD: bitmapImage = pictureBox131.Image; break;


                    // MuteUD and the D variants read numbered boxes, while MuteUE, UH and UP at
                    // the top read named picMute boxes.
                    case BitmapLibrary.MuteUD: bitmapImage = pictureBox163.Image; break;
                    case BitmapLibrary.MuteDE: bitmapImage = pictureBox213.Image; break;
                    case BitmapLibrary.MuteDH: bitmapImage = pictureBox214.Image; break;
                    case BitmapLibrary.MuteDP: bitmapImage = pictureBox215.Image; break;
                    case BitmapLibrary.MuteDD: bitmapImage = pictureBox216.Image; break;


                    case BitmapLibrary.OpenLessonFilesButtonUE: bitmapImage = picOpenLessonFilesButtonUE.Image; break;
                    case BitmapLibrary.OpenLessonFilesButtonUH: bitmapImage = pictureBox148.Image; break;
                    case BitmapLibrary.OpenLessonFilesButtonUP: bitmapImage = pictureBox149.Image; break;
                    case BitmapLibrary.OpenLessonFilesButtonUD: bitmapImage = pictureBox150.Image; break;

                    case BitmapLibrary.CloseLessonFilesButtonUE: bitmapImage = picCloseLessonFilesButtonUE.Image; break;
                    case BitmapLibrary.CloseLessonFilesButtonUH: bitmapImage = pictureBox152.Image; break;
                    case BitmapLibrary.CloseLessonFilesButtonUP: bitmapImage = pictureBox153.Image; break;
                    case BitmapLibrary.CloseLessonFilesButtonUD: bitmapImage = pictureBox154.Image; break;

                    case BitmapLibrary.GrayButtonUE: bitmapImage = picGrayButtonUE.Image; break;
                    case BitmapLibrary.GrayButtonUH: bitmapImage = pictureBox156.Image; break;
                    case BitmapLibrary.GrayButtonUP: bitmapImage = pictureBox157.Image; break;
                    case BitmapLibrary.GrayButtonUD: bitmapImage = pictureBox158.Image; break;
                    case BitmapLibrary.GrayButtonDE: bitmapImage = pictureBox159.Image; break;
                    case BitmapLibrary.GrayButtonDH: bitmapImage = pictureBox160.Image; break;
                    case BitmapLibrary.GrayButtonDP: bitmapImage = pictureBox161.Image; break;
                    case BitmapLibrary.GrayButtonDD: bitmapImage = pictureBox162.Image; break;


                    // HeadsetButtonActiveUE is an extra entry beside the usual eight states and
                    // has its own box, pictureBox280.
                    case BitmapLibrary.HeadsetButtonUE: bitmapImage = pictureBox139.Image; break;
                    case BitmapLibrary.HeadsetButtonActiveUE: bitmapImage = pictureBox280.Image; break;
                    case BitmapLibrary.HeadsetButtonUH: bitmapImage = pictureBox140.Image; break;
                    case BitmapLibrary.HeadsetButtonUP: bitmapImage = pictureBox141.Image; break;
                    case BitmapLibrary.HeadsetButtonUD: bitmapImage = pictureBox142.Image; break;
                    case BitmapLibrary.HeadsetButtonDE: bitmapImage = pictureBox143.Image; break;
                    case BitmapLibrary.HeadsetButtonDH: bitmapImage = pictureBox144.Image; break;
                    case BitmapLibrary.HeadsetButtonDP: bitmapImage = pictureBox145.Image; break;
                    case BitmapLibrary.HeadsetButtonDD: bitmapImage = pictureBox146.Image; break;


                    // Each Down box is the matching Up box plus 24. For example, PlayerTabLeftUE
                    // is 164 and PlayerTabRightUE is 188. Likewise PlayerPointerStopUpUE is 168
                    // and PlayerPointerStopDownUE is 192.
                    case BitmapLibrary.PlayerTabLeftUE: bitmapImage = pictureBox164.Image; break;
                    case BitmapLibrary.PlayerTabLeftUH: bitmapImage = pictureBox165.Image; break;
                    case BitmapLibrary.PlayerTabLeftUP: bitmapImage = pictureBox166.Image; break;
                    case BitmapLibrary.PlayerTabLeftUD: bitmapImage = pictureBox167.Image; break;

                    case BitmapLibrary.PlayerTabRightUE: bitmapImage = pictureBox188.Image; break;
                    case BitmapLibrary.PlayerTabRightUH: bitmapImage = pictureBox189.Image; break;
                    case BitmapLibrary.PlayerTabRightUP: bitmapImage = pictureBox190.Image; break;
                    case BitmapLibrary.PlayerTabRightUD: bitmapImage = pictureBox191.Image; break;

                    case BitmapLibrary.PlayerPointerStopUpUE: bitmapImage = pictureBox168.Image; break;
                    case BitmapLibrary.PlayerPointerStopUpUH: bitmapImage = pictureBox169.Image; break;
                    case BitmapLibrary.PlayerPointerStopUpUP: bitmapImage = pictureBox170.Image; break;
                    case BitmapLibrary.PlayerPointerStopUpUD: bitmapImage = pictureBox171.Image; break;
                    case BitmapLibrary.PlayerPointerStopDownUE: bitmapImage = pictureBox192.Image; break;
                    case BitmapLibrary.PlayerPointerStopDownUH: bitmapImage = pictureBox193.Image; break;
                    case BitmapLibrary.PlayerPointerStopDownUP: bitmapImage = pictureBox194.Image; break;
                    case BitmapLibrary.PlayerPointerStopDownUD: bitmapImage = pictureBox195.Image; break;

                    // With the same offset, PlayerPointerPlayUpUE is 172 and
                    // PlayerPointerPlayDownUE is 196. 172 + 24 = 196.
                    case BitmapLibrary.PlayerPointerPlayUpUE: bitmapImage = pictureBox172.Image; break;
                    case BitmapLibrary.PlayerPointerPlayUpUH: bitmapImage = pictureBox173.Image; break;
                    case BitmapLibrary.PlayerPointerPlayUpUP: bitmapImage = pictureBox174.Image; break;
                    case BitmapLibrary.PlayerPointerPlayUpUD: bitmapImage = pictureBox175.Image; break;
                    case BitmapLibrary.PlayerPointerPlayDownUE: bitmapImage = pictureBox196.Image; break;
                    case BitmapLibrary.PlayerPointerPlayDownUH: bitmapImage = pictureBox197.Image; break;
                    case BitmapLibrary.PlayerPointerPlayDownUP: bitmapImage = pictureBox198.Image; break;
                    case BitmapLibrary.PlayerPointerPlayDownUD: bitmapImage = pictureBox199.Image; break;

                    case BitmapLibrary.PlayerPointerPauseUpUE: bitmapImage = pictureBox176.Image; break;
                    case BitmapLibrary.PlayerPointerPauseUpUH: bitmapImage = pictureBox177.Image; break;
                    case BitmapLibrary.PlayerPointerPauseUpUP: bitmapImage = pictureBox178.Image; break;
                    case BitmapLibrary.PlayerPointerPauseUpUD: bitmapImage = pictureBox179.Image; break;
                    case BitmapLibrary.PlayerPointerPauseDownUE: bitmapImage = pictureBox200.Image; break;
                    case BitmapLibrary.PlayerPointerPauseDownUH: bitmapImage = pictureBox201.Image; break;
                    case BitmapLibrary.PlayerPointerPauseDownUP: bitmapImage = pictureBox202.Image; break;
                    case BitmapLibrary.PlayerPointerPauseDownUD: bitmapImage = pictureBox203.Image; break;

                    case BitmapLibrary.PlayerPointerRecordUpUE: bitmapImage = pictureBox180.Image; break;
                    case BitmapLibrary.PlayerPointerRecordUpUH: bitmapImage = pictureBox181.Image; break;
                    case BitmapLibrary.PlayerPointerRecordUpUP: bitmapImage = pictureBox182.Image; break;
                    case BitmapLibrary.PlayerPointerRecordUpUD: bitmapImage = pictureBox183.Image; break;
                    case BitmapLibrary.PlayerPointerRecordDownUE: bitmapImage = pictureBox204.Image; break;
                    case BitmapLibrary.PlayerPointerRecordDownUH: bitmapImage = pictureBox205.Image; break;
                    case BitmapLibrary.PlayerPointerRecordDownUP: bitmapImage = pictureBox206.Image; break;
                    case BitmapLibrary.PlayerPointerRecordDownUD: bitmapImage = pictureBox207.Image; break;

                    // The Up and Down identifiers of this pair are spelled differently
                    // (RevUpFastForward and RevFastForwardDown). Both spellings must be used as
                    // they stand.
                    case BitmapLibrary.PlayerPointerRevUpFastForwardUE: bitmapImage = pictureBox184.Image; break;
                    case BitmapLibrary.PlayerPointerRevUpFastForwardUH: bitmapImage = pictureBox185.Image; break;
                    case BitmapLibrary.PlayerPointerRevUpFastForwardUP: bitmapImage = pictureBox186.Image; break;
                    case BitmapLibrary.PlayerPointerRevUpFastForwardUD: bitmapImage = pictureBox187.Image; break;
                    case BitmapLibrary.PlayerPointerRevFastForwardDownUE: bitmapImage = pictureBox208.Image; break;
                    case BitmapLibrary.PlayerPointerRevFastForwardDownUH: bitmapImage = pictureBox209.Image; break;
                    case BitmapLibrary.PlayerPointerRevFastForwardDownUP: bitmapImage = pictureBox210.Image; break;
                    case BitmapLibrary.PlayerPointerRevFastForwardDownUD: bitmapImage = pictureBox211.Image; break;

                    case BitmapLibrary.SplashLogo: bitmapImage = isVirtualTeacher ? picSplashLogo.Image : pictureBox29.Image; break;
                    // With isVirtualTeacher true, the CyreTec edition gets pictureBox22 and every
                    // other edition gets picAboutLogo.
                    case BitmapLibrary.AboutLogo: bitmapImage = isVirtualTeacher ? (appType == AppType.CyreTec ? pictureBox22.Image : picAboutLogo.Image) : pictureBox30.Image; break;

                    // ApplicationLogo is the same picture box for every edition.
                    case BitmapLibrary.ApplicationLogo: bitmapImage = picApplicationLogo.Image; break;


                    // Previous counts upward from 222 to 225, while Next counts downward from 229
                    // to 226. Both still cover the four boxes from UE to UD.
                    case BitmapLibrary.PreviousUE: bitmapImage = pictureBox222.Image; break;
                    case BitmapLibrary.PreviousUH: bitmapImage = pictureBox223.Image; break;
                    case BitmapLibrary.PreviousUP: bitmapImage = pictureBox224.Image; break;
                    case BitmapLibrary.PreviousUD: bitmapImage = pictureBox225.Image; break;

                    case BitmapLibrary.NextUE: bitmapImage = pictureBox229.Image; break;
                    case BitmapLibrary.NextUH: bitmapImage = pictureBox228.Image; break;
                    case BitmapLibrary.NextUP: bitmapImage = pictureBox227.Image; break;
                    case BitmapLibrary.NextUD: bitmapImage = pictureBox226.Image; break;

                    // The Dvd navigation boxes also count downward. DvdPrevious runs from 305 to
                    // 302, and DvdNext runs from 301 to 298.
                    case BitmapLibrary.DvdPreviousUE: bitmapImage = pictureBox305.Image; break;
                    case BitmapLibrary.DvdPreviousUH: bitmapImage = pictureBox304.Image; break;
                    case BitmapLibrary.DvdPreviousUP: bitmapImage = pictureBox303.Image; break;
                    case BitmapLibrary.DvdPreviousUD: bitmapImage = pictureBox302.Image; break;

                    case BitmapLibrary.DvdNextUE: bitmapImage = pictureBox301.Image; break;
                    case BitmapLibrary.DvdNextUH: bitmapImage = pictureBox300.Image; break;
                    case BitmapLibrary.DvdNextUP: bitmapImage = pictureBox299.Image; break;
                    case BitmapLibrary.DvdNextUD: bitmapImage = pictureBox298.Image; break;

                    case BitmapLibrary.BalanceBackground: bitmapImage = pictureBox28.Image; break;
                    case BitmapLibrary.BalanceBackgroundDisabled: bitmapImage = pictureBox27.Image; break;

                    // P and D are out of numeric order here: P is pictureBox235 and D is
                    // pictureBox234.
                    case BitmapLibrary.BalanceSliderE: bitmapImage = pictureBox232.Image; break;
                    case BitmapLibrary.BalanceSliderH: bitmapImage = pictureBox233.Image; break;
                    case BitmapLibrary.BalanceSliderP: bitmapImage = pictureBox235.Image; break;
                    case BitmapLibrary.BalanceSliderD: bitmapImage = pictureBox234.Image; break;

                    // Each sized button takes eight consecutive boxes in the order UE, UH, UP, UD,
                    // DE, DH, DP, DD. Button50 starts at 236, Button75 at 244 (236 + 8), Button120
                    // at 252, and Button150 at 260.
                    case BitmapLibrary.Button50UE: bitmapImage = pictureBox236.Image; break;
                    case BitmapLibrary.Button50UH: bitmapImage = pictureBox237.Image; break;
                    case BitmapLibrary.Button50UP: bitmapImage = pictureBox238.Image; break;
                    case BitmapLibrary.Button50UD: bitmapImage = pictureBox239.Image; break;
                    case BitmapLibrary.Button50DE: bitmapImage = pictureBox240.Image; break;
                    case BitmapLibrary.Button50DH: bitmapImage = pictureBox241.Image; break;
                    case BitmapLibrary.Button50DP: bitmapImage = pictureBox242.Image; break;
                    case BitmapLibrary.Button50DD: bitmapImage = pictureBox243.Image; break;

                    case BitmapLibrary.Button75UE: bitmapImage = pictureBox244.Image; break;
                    case BitmapLibrary.Button75UH: bitmapImage = pictureBox245.Image; break;
                    case BitmapLibrary.Button75UP: bitmapImage = pictureBox246.Image; break;
                    case BitmapLibrary.Button75UD: bitmapImage = pictureBox247.Image; break;
                    case BitmapLibrary.Button75DE: bitmapImage = pictureBox248.Image; break;
                    case BitmapLibrary.Button75DH: bitmapImage = pictureBox249.Image; break;
                    case BitmapLibrary.Button75DP: bitmapImage = pictureBox250.Image; break;
                    case BitmapLibrary.Button75DD: bitmapImage = pictureBox251.Image; break;

                    case BitmapLibrary.Button120UE: bitmapImage = pictureBox252.Image; break;
                    case BitmapLibrary.Button120UH: bitmapImage = pictureBox253.Image; break;
                    case BitmapLibrary.Button120UP: bitmapImage = pictureBox254.Image; break;
                    case BitmapLibrary.Button120UD: bitmapImage = pictureBox255.Image; break;
                    case BitmapLibrary.Button120DE: bitmapImage = pictureBox256.Image; break;
                    case BitmapLibrary.Button120DH: bitmapImage = pictureBox257.Image; break;
                    case BitmapLibrary.Button120DP: bitmapImage = pictureBox258.Image; break;
                    case BitmapLibrary.Button120DD: bitmapImage = pictureBox259.Image; break;

                    case BitmapLibrary.Button150UE: bitmapImage = pictureBox260.Image; break;
                    case BitmapLibrary.Button150UH: bitmapImage = pictureBox261.Image; break;
                    case BitmapLibrary.Button150UP: bitmapImage = pictureBox262.Image; break;
                    case BitmapLibrary.Button150UD: bitmapImage = pictureBox263.Image; break;
                    case BitmapLibrary.Button150DE: bitmapImage = pictureBox264.Image; break;
                    case BitmapLibrary.Button150DH: bitmapImage = pictureBox265.Image; break;
                    case BitmapLibrary.Button150DP: bitmapImage = pictureBox266.Image; break;
                    case BitmapLibrary.Button150DD: bitmapImage = pictureBox267.Image; break;

                    case BitmapLibrary.PleaseWaitOpen: bitmapImage = pictureBox268.Image; break;
                    case BitmapLibrary.PleaseWaitSave: bitmapImage = pictureBox269.Image; break;
                    case BitmapLibrary.PleaseWaitAnimation: bitmapImage = pictureBox270.Image; break;

                    case BitmapLibrary.SliderSpeedUE: bitmapImage = pictureBox283.Image; break;
                    case BitmapLibrary.SliderSpeedUH: bitmapImage = pictureBox284.Image; break;
                    case BitmapLibrary.SliderSpeedUP: bitmapImage = pictureBox285.Image; break;
                    case BitmapLibrary.SliderSpeedUD: bitmapImage = pictureBox286.Image; break;

                    // UE is a named box. The rest count downward: UH, UP and UD are 3, 2 and 1,
                    // and DE through DD are 8, 7, 6 and 5.
                    case BitmapLibrary.MarkToSpeakUE: bitmapImage = picMarkToSpeakUE.Image; break;
                    case BitmapLibrary.MarkToSpeakUH: bitmapImage = pictureBox3.Image; break;
                    case BitmapLibrary.MarkToSpeakUP: bitmapImage = pictureBox2.Image; break;
                    case BitmapLibrary.MarkToSpeakUD: bitmapImage = pictureBox1.Image; break;
                    case BitmapLibrary.MarkToSpeakDE: bitmapImage = pictureBox8.Image; break;
                    case BitmapLibrary.MarkToSpeakDH: bitmapImage = pictureBox7.Image; break;
                    case BitmapLibrary.MarkToSpeakDP: bitmapImage = pictureBox6.Image; break;
                    case BitmapLibrary.MarkToSpeakDD: bitmapImage = pictureBox5.Image; break;

                    case BitmapLibrary.HomeworkBackbackUE: bitmapImage = pictureBox9.Image; break;
                    // The round-table microphone images use Up, Hover and Down in their names
                    // instead of the two-letter suffixes used elsewhere.
                    case BitmapLibrary.RoundTableRequestMicUp: bitmapImage = pictureBox10.Image; break;
                    case BitmapLibrary.RoundTableRequestMicHover: bitmapImage = pictureBox11.Image; break;
                    case BitmapLibrary.RoundTableRequestMicDown: bitmapImage = pictureBox12.Image; break;

                    case BitmapLibrary.RichtextBold: bitmapImage = pictureBoxBold.Image; break;
                    case BitmapLibrary.RichtextItalic: bitmapImage = pictureBoxItalic.Image; break;
                    case BitmapLibrary.RichtextUnderline: bitmapImage = pictureBoxUnderline.Image; break;

                    // The this. qualifier does not change which field is read; these are ordinary
                    // fields of the control like the other picture boxes.
                    case BitmapLibrary.ModeButtonUE: bitmapImage = this.pictureBox13.Image; break;
                    case BitmapLibrary.ModeButtonUH: bitmapImage = this.pictureBox14.Image; break;
                    case BitmapLibrary.ModeButtonUP: bitmapImage = this.pictureBox18.Image; break;
                    case BitmapLibrary.ModeButtonUD: bitmapImage = this.pictureBox20.Image; break;
                    case BitmapLibrary.RecWWWButtonUE: bitmapImage = WWW_REC_UP.Image; break;
                    case BitmapLibrary.RecWWWButtonUH: bitmapImage = WWW_REC_HOVER.Image; break;
                    case BitmapLibrary.RecWWWButtonUP: bitmapImage = WWW_REC_PRESSED.Image; break;
                    case BitmapLibrary.RecWWWButtonUD: bitmapImage = WWW_REC_DISABLED.Image; break;
                    case BitmapLibrary.RecAuxButtonUE: bitmapImage = AUX_REC_UP.Image; break;
                    case BitmapLibrary.RecAuxButtonUH: bitmapImage = AUX_REC_HOVER.Image; break;
                    case BitmapLibrary.RecAuxButtonUP: bitmapImage = AUX_REC_PRESSED.Image; break;
                    case BitmapLibrary.RecAuxButtonUD: bitmapImage = AUX_REC_DISABLED.Image; break;
                }
            }
            catch
            {
                throw;
            }
            // Null comes back when the identifier has no case here or when the chosen picture box
            // has no Image set.
            return bitmapImage;
        }
    }
}
