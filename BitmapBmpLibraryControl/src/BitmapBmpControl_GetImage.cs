/*
 * Supplies artwork to the rest of the program by mapping each BitmapLibrary identifier to the
 * Image held in one of this control's picture box fields. GetImage first turns away identifiers at
 * or above 320000, then one switch reads the matching field. For the Play, Record, Speak,
 * StopSpeak, Stop, NewFile, OpenFile and SaveFile buttons, and for AboutLogo, the choice also
 * reads the appType field at call time. One identifier can therefore give different images if
 * appType changes between calls. The method keeps no state of its own, so calls can come in any
 * order; the picture box fields and appType are the only shared data it reads.
 */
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
            // Every exit returns this one variable, so the early return, an identifier with no
            // case, and a case whose box holds no Image all hand back the same null default. Cases
            // only assign it and none returns directly, which leaves the single return after the
            // try block as the one place the result leaves.
            Image bitmapImage = null;

            // Identifiers whose numeric value is 320000 or more skip the switch entirely and get
            // null back. That check runs before appType is read.
            if ((int)index >= 320000)
                return bitmapImage;

            // The catch rethrows with a bare throw, which keeps the original stack trace, so an
            // exception raised inside the switch reaches the caller unchanged. If a field read by
            // a case were null, reading its Image would throw NullReferenceException instead of
            // producing a null result.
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
                    // Each case assigns and then breaks, and C# allows no fall-through out of a
                    // non-empty case, so one identifier reads exactly one field. Matching is by
                    // value, not by position, so cases of one family can sit apart, as the Mute
                    // cases do here and further down. Two case labels with the same constant value
                    // do not compile, so if two BitmapLibrary members ever share a number only one
                    // of them can be listed.
                    case BitmapLibrary.MuteUE: bitmapImage = picMuteUE.Image; break;
                    case BitmapLibrary.MuteUH: bitmapImage = picMuteUH.Image; break;
                    case BitmapLibrary.MuteUP: bitmapImage = picMuteUP.Image; break;

                    // IntercomGray, ModelStudentGray and TeacherControlGray each have a single
                    // case with no state suffix, so a caller gets the same image for them whatever
                    // state it is drawing.
                    case BitmapLibrary.IntercomGray: bitmapImage = picIntercomGray.Image; break;

                    case BitmapLibrary.ModelStudentGray: bitmapImage = picModelStudentGray.Image; break;

                    case BitmapLibrary.TeacherControlGray: bitmapImage = picTeacherControlGray.Image; break;

                    // The volume slider has three entries here: a plain one, H and D. Unlike
                    // BalanceSlider further down, no E or P entry is listed, so callers of this
                    // method have only these three slider images to draw from.
                    case BitmapLibrary.VolumeSlider: bitmapImage = picVolumeSlider.Image; break;
                    case BitmapLibrary.VolumeSliderH: bitmapImage = picVolumeSliderH.Image; break;
                    case BitmapLibrary.VolumeSliderD: bitmapImage = picVolumeSliderD.Image; break;

                    // The Repeat button has four U entries and five D entries, and each reads its
                    // own named box whose name is pic followed by the identifier.
                    case BitmapLibrary.RepeatButtonUE: bitmapImage = picRepeatButtonUE.Image; break;
                    case BitmapLibrary.RepeatButtonUH: bitmapImage = picRepeatButtonUH.Image; break;
                    case BitmapLibrary.RepeatButtonUP: bitmapImage = picRepeatButtonUP.Image; break;
                    case BitmapLibrary.RepeatButtonUD: bitmapImage = picRepeatButtonUD.Image; break;

                    case BitmapLibrary.RepeatButtonDE: bitmapImage = picRepeatButtonDE.Image; break;
                    // RepeatButtonDE2 is an extra D entry with its own box. RecapButton below has
                    // no second DE entry, so code that treats Repeat and Recap alike cannot count
                    // on a DE2 image for Recap.
                    case BitmapLibrary.RepeatButtonDE2: bitmapImage = picRepeatButtonDE2.Image; break;
                    case BitmapLibrary.RepeatButtonDH: bitmapImage = picRepeatButtonDH.Image; break;
                    case BitmapLibrary.RepeatButtonDP: bitmapImage = picRepeatButtonDP.Image; break;
                    case BitmapLibrary.RepeatButtonDD: bitmapImage = picRepeatButtonDD.Image; break;

                    // Recap follows the Repeat layout without the extra entry: four U entries and
                    // four D entries, each in a box named pic followed by the identifier.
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

                    // ClearButtonDE, DH and DP have no DD partner in this switch; the only
                    // disabled clear image listed is SetClearButtonDisabled below.
                    case BitmapLibrary.ClearButtonDE: bitmapImage = picClearButtonDE.Image; break;
                    case BitmapLibrary.ClearButtonDH: bitmapImage = picClearButtonDH.Image; break;
                    case BitmapLibrary.ClearButtonDP: bitmapImage = picClearButtonDP.Image; break;

                    // This is the single disabled entry for the clear button group, and its box
                    // drops the Set prefix in the same way as the SetClearButtonU entries above.
                    case BitmapLibrary.SetClearButtonDisabled: bitmapImage = picClearButtonDisabled.Image; break;

                    // The BM arrows use the single-letter suffixes E, H, P and D instead of the
                    // two-letter U and D forms used by most buttons, giving four entries per
                    // arrow.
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

                    // BMAreaEmpty and BMArea read two separate boxes, so the two area images can
                    // be changed independently.
                    case BitmapLibrary.BMAreaEmpty: bitmapImage = picBMAreaEmpty.Image; break;
                    case BitmapLibrary.BMArea: bitmapImage = picBMArea.Image; break;

                    // C# names are case-sensitive, so this field has to be written
                    // picBMHalfMarkLEft, with the capital E, exactly as it stands; the matching
                    // right-hand box is spelled normally.
                    case BitmapLibrary.BMHalfMarkLeft: bitmapImage = picBMHalfMarkLEft.Image; break;
                    case BitmapLibrary.BMHalfMarkRight: bitmapImage = picBMHalfMarkRight.Image; break;
                    // The mark has three cases, E, H and P, with no D entry here, unlike the BM
                    // arrows above, which have four.
                    case BitmapLibrary.BMMarkE: bitmapImage = picBMMarkE.Image; break;
                    case BitmapLibrary.BMMarkH: bitmapImage = picBMMarkH.Image; break;
                    case BitmapLibrary.BMMarkP: bitmapImage = picBMMarkP.Image; break;

                    // appType is read on every call, so the edition in effect at call time decides
                    // these branches. For Primary, each button of this group shares four primary
                    // images. For other editions, each identifier has its own picture box.
                    case BitmapLibrary.PlayButtonUE: bitmapImage = appType == AppType.Primary ? primaryNormalPlay.Image : picPlayButtonUpEnabled.Image; break;
                    // Outside Primary, only PlayButtonUE uses a named box; UH through DD read
                    // numbered boxes in order, pictureBox92 for UH up to pictureBox98 for DD. For
                    // example, PlayButtonDE outside Primary is 92 + 3 = 95.
                    case BitmapLibrary.PlayButtonUH: bitmapImage = appType == AppType.Primary ? primaryHoverPlay.Image : pictureBox92.Image; break;
                    case BitmapLibrary.PlayButtonUP: bitmapImage = appType == AppType.Primary ? primaryActivePlay.Image : pictureBox93.Image; break;
                    // Under Primary, PlayButtonUD and PlayButtonDD both give primaryDisabledPlay,
                    // while outside Primary they read different boxes, pictureBox94 and
                    // pictureBox98.
                    case BitmapLibrary.PlayButtonUD: bitmapImage = appType == AppType.Primary ? primaryDisabledPlay.Image : pictureBox94.Image; break;

                    // In the Primary branch, PlayButtonDE shows the Active image and DH and DP
                    // show the Normal image, unlike the U entries above. Changing one primary
                    // image alters several identifiers at once.
                    case BitmapLibrary.PlayButtonDE: bitmapImage = appType == AppType.Primary ? primaryActivePlay.Image : pictureBox95.Image; break;
                    case BitmapLibrary.PlayButtonDH: bitmapImage = appType == AppType.Primary ? primaryNormalPlay.Image : pictureBox96.Image; break;
                    case BitmapLibrary.PlayButtonDP: bitmapImage = appType == AppType.Primary ? primaryNormalPlay.Image : pictureBox97.Image; break;
                    // In the Primary branch the eight Play identifiers fall onto four images:
                    // Normal serves UE, DH and DP; Hover serves UH; Active serves UP and DE;
                    // Disabled serves UD and DD. So with appType Primary, PlayButtonDP and
                    // PlayButtonUE return the same image.
                    case BitmapLibrary.PlayButtonDD: bitmapImage = appType == AppType.Primary ? primaryDisabledPlay.Image : pictureBox98.Image; break;

                    // Outside Primary, the Record numbers carry on from Play: RecordButtonUE reads
                    // pictureBox99, one past PlayButtonDD at 98, and the eight entries run up to
                    // pictureBox106 for DD.
                    case BitmapLibrary.RecordButtonUE: bitmapImage = appType == AppType.Primary ? primaryNormalRec.Image : pictureBox99.Image; break;
                    case BitmapLibrary.RecordButtonUH: bitmapImage = appType == AppType.Primary ? primaryHoverRec.Image : pictureBox100.Image; break;
                    case BitmapLibrary.RecordButtonUP: bitmapImage = appType == AppType.Primary ? primaryActiveRec.Image : pictureBox101.Image; break;
                    case BitmapLibrary.RecordButtonUD: bitmapImage = appType == AppType.Primary ? primaryDisabledRec.Image : pictureBox102.Image; break;

                    // This follows the same Primary pattern as Play: DE takes the Active image,
                    // while DH and DP take the Normal image.
                    case BitmapLibrary.RecordButtonDE: bitmapImage = appType == AppType.Primary ? primaryActiveRec.Image : pictureBox103.Image; break;
                    // Under Primary, RecordButtonDH gives primaryNormalRec, the same image as
                    // RecordButtonUE, so in that edition these two identifiers cannot be drawn
                    // differently.
                    case BitmapLibrary.RecordButtonDH: bitmapImage = appType == AppType.Primary ? primaryNormalRec.Image : pictureBox104.Image; break;
                    case BitmapLibrary.RecordButtonDP: bitmapImage = appType == AppType.Primary ? primaryNormalRec.Image : pictureBox105.Image; break;
                    case BitmapLibrary.RecordButtonDD: bitmapImage = appType == AppType.Primary ? primaryDisabledRec.Image : pictureBox106.Image; break;


                    // For Primary, Speak buttons reuse the Record images. Editing any primary Rec
                    // picture box changes Record, Speak and StopSpeak together.
                    case BitmapLibrary.SpeakButtonUE: bitmapImage = appType == AppType.Primary ? primaryNormalRec.Image : pictureBox107.Image; break;
                    case BitmapLibrary.SpeakButtonUH: bitmapImage = appType == AppType.Primary ? primaryHoverRec.Image : pictureBox108.Image; break;
                    case BitmapLibrary.SpeakButtonUP: bitmapImage = appType == AppType.Primary ? primaryActiveRec.Image : pictureBox109.Image; break;
                    case BitmapLibrary.SpeakButtonUD: bitmapImage = appType == AppType.Primary ? primaryDisabledRec.Image : pictureBox110.Image; break;

                    // Under Primary, SpeakButtonDE returns primaryActiveRec, the same image as
                    // RecordButtonDE and StopSpeakButtonDE, so these three identifiers look the
                    // same in that edition.
                    case BitmapLibrary.SpeakButtonDE: bitmapImage = appType == AppType.Primary ? primaryActiveRec.Image : pictureBox111.Image; break;
                    case BitmapLibrary.SpeakButtonDH: bitmapImage = appType == AppType.Primary ? primaryNormalRec.Image : pictureBox112.Image; break;
                    case BitmapLibrary.SpeakButtonDP: bitmapImage = appType == AppType.Primary ? primaryNormalRec.Image : pictureBox113.Image; break;
                    // With appType not Primary, SpeakButtonDD reads pictureBox114. With Primary it
                    // reads primaryDisabledRec, which it shares with RecordButtonUD,
                    // RecordButtonDD, SpeakButtonUD and StopSpeakButtonDD.
                    case BitmapLibrary.SpeakButtonDD: bitmapImage = appType == AppType.Primary ? primaryDisabledRec.Image : pictureBox114.Image; break;

                    // Only D variants exist for StopSpeak here. Under Primary they also come from
                    // the Record images.
                    case BitmapLibrary.StopSpeakButtonDE: bitmapImage = appType == AppType.Primary ? primaryActiveRec.Image : pictureBox281.Image; break;
                    case BitmapLibrary.StopSpeakButtonDH: bitmapImage = appType == AppType.Primary ? primaryNormalRec.Image : pictureBox287.Image; break;
                    case BitmapLibrary.StopSpeakButtonDP: bitmapImage = appType == AppType.Primary ? primaryNormalRec.Image : pictureBox288.Image; break;
                    case BitmapLibrary.StopSpeakButtonDD: bitmapImage = appType == AppType.Primary ? primaryDisabledRec.Image : pictureBox289.Image; break;

                    // Outside Primary, Stop continues from Speak: StopButtonUE is pictureBox115,
                    // one past SpeakButtonDD at 114, and UD is 118. Only U entries are listed for
                    // Stop, so under Primary its four images are reached through these four
                    // identifiers and the four New File ones.
                    case BitmapLibrary.StopButtonUE: bitmapImage = appType == AppType.Primary ? primaryNormalStop.Image : pictureBox115.Image; break;
                    case BitmapLibrary.StopButtonUH: bitmapImage = appType == AppType.Primary ? primaryHoverStop.Image : pictureBox116.Image; break;
                    case BitmapLibrary.StopButtonUP: bitmapImage = appType == AppType.Primary ? primaryActiveStop.Image : pictureBox117.Image; break;
                    case BitmapLibrary.StopButtonUD: bitmapImage = appType == AppType.Primary ? primaryDisabledStop.Image : pictureBox118.Image; break;

                    // For Primary, the New File buttons reuse the Stop images. A change to any
                    // primary Stop picture box also changes how New File looks in that edition.
                    case BitmapLibrary.NewFileButtonUE: bitmapImage = appType == AppType.Primary ? primaryNormalStop.Image : pictureBox45.Image; break;
                    case BitmapLibrary.NewFileButtonUH: bitmapImage = appType == AppType.Primary ? primaryHoverStop.Image : pictureBox46.Image; break;
                    case BitmapLibrary.NewFileButtonUP: bitmapImage = appType == AppType.Primary ? primaryActiveStop.Image : pictureBox66.Image; break;
                    // Under Primary, NewFileButtonUD and StopButtonUD both return
                    // primaryDisabledStop.
                    case BitmapLibrary.NewFileButtonUD: bitmapImage = appType == AppType.Primary ? primaryDisabledStop.Image : pictureBox67.Image; break;

                    // Open and Save have their own primary images, unlike New File.
                    case BitmapLibrary.OpenFileButtonUE: bitmapImage = appType == AppType.Primary ? primaryNormalOpen.Image : pictureBox212.Image; break;
                    case BitmapLibrary.OpenFileButtonUH: bitmapImage = appType == AppType.Primary ? primaryHoverOpen.Image : pictureBox271.Image; break;
                    case BitmapLibrary.OpenFileButtonUP: bitmapImage = appType == AppType.Primary ? primaryActiveOpen.Image : pictureBox272.Image; break;
                    case BitmapLibrary.OpenFileButtonUD: bitmapImage = appType == AppType.Primary ? primaryDisabledOpen.Image : pictureBox273.Image; break;

                    case BitmapLibrary.SaveFileButtonUE: bitmapImage = appType == AppType.Primary ? primaryNormalSave.Image : pictureBox274.Image; break;
                    case BitmapLibrary.SaveFileButtonUH: bitmapImage = appType == AppType.Primary ? primaryHoverSave.Image : pictureBox275.Image; break;
                    case BitmapLibrary.SaveFileButtonUP: bitmapImage = appType == AppType.Primary ? primaryActiveSave.Image : pictureBox276.Image; break;
                    // For example, with appType Primary, SaveFileButtonUD returns
                    // primaryDisabledSave; with any other value it returns pictureBox277.Image.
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


                    // Unlike MYFiles and GroupFiles, which count down, OpenLessonFiles counts up:
                    // UE is named, then UH, UP and UD are 148, 149 and 150.
                    case BitmapLibrary.OpenLessonFilesButtonUE: bitmapImage = picOpenLessonFilesButtonUE.Image; break;
                    case BitmapLibrary.OpenLessonFilesButtonUH: bitmapImage = pictureBox148.Image; break;
                    case BitmapLibrary.OpenLessonFilesButtonUP: bitmapImage = pictureBox149.Image; break;
                    case BitmapLibrary.OpenLessonFilesButtonUD: bitmapImage = pictureBox150.Image; break;

                    // CloseLessonFiles also counts up, 152 to 154 for UH to UD, with UE in a named
                    // box.
                    case BitmapLibrary.CloseLessonFilesButtonUE: bitmapImage = picCloseLessonFilesButtonUE.Image; break;
                    case BitmapLibrary.CloseLessonFilesButtonUH: bitmapImage = pictureBox152.Image; break;
                    case BitmapLibrary.CloseLessonFilesButtonUP: bitmapImage = pictureBox153.Image; break;
                    case BitmapLibrary.CloseLessonFilesButtonUD: bitmapImage = pictureBox154.Image; break;

                    // Gray has all eight states: a named box for UE, then seven consecutive boxes,
                    // from 156 for UH through 162 for DD. For example, GrayButtonDE is 156 + 3 =
                    // 159.
                    case BitmapLibrary.GrayButtonUE: bitmapImage = picGrayButtonUE.Image; break;
                    case BitmapLibrary.GrayButtonUH: bitmapImage = pictureBox156.Image; break;
                    case BitmapLibrary.GrayButtonUP: bitmapImage = pictureBox157.Image; break;
                    case BitmapLibrary.GrayButtonUD: bitmapImage = pictureBox158.Image; break;
                    case BitmapLibrary.GrayButtonDE: bitmapImage = pictureBox159.Image; break;
                    case BitmapLibrary.GrayButtonDH: bitmapImage = pictureBox160.Image; break;
                    case BitmapLibrary.GrayButtonDP: bitmapImage = pictureBox161.Image; break;
                    // GrayButtonDD reads pictureBox162, the last box of the Gray run; the next
                    // box, 163, belongs to MuteUD.
                    case BitmapLibrary.GrayButtonDD: bitmapImage = pictureBox162.Image; break;


                    // HeadsetButtonActiveUE is an extra entry beside the usual eight states and
                    // has its own box, pictureBox280.
                    case BitmapLibrary.HeadsetButtonUE: bitmapImage = pictureBox139.Image; break;
                    case BitmapLibrary.HeadsetButtonActiveUE: bitmapImage = pictureBox280.Image; break;
                    // Apart from HeadsetButtonActiveUE, the eight Headset states use consecutive
                    // boxes, 139 for UE through 146 for DD. For example, HeadsetButtonDP is 139 +
                    // 6 = 145.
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

                    // The Up groups start four apart, at 164 + 4k for k from 0 to 5 in the order
                    // TabLeft, PointerStopUp, PlayUp, PauseUp, RecordUp, RevUpFastForward, and
                    // each Down group starts 24 later. Within a group the order is UE, UH, UP, UD,
                    // so PlayerTabRightUD is 188 + 3 = 191.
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

                    // Pause is k = 3 in that rule: PlayerPointerPauseUpUE is 164 + 12 = 176, and
                    // its Down counterpart is 176 + 24 = 200.
                    case BitmapLibrary.PlayerPointerPauseUpUE: bitmapImage = pictureBox176.Image; break;
                    case BitmapLibrary.PlayerPointerPauseUpUH: bitmapImage = pictureBox177.Image; break;
                    case BitmapLibrary.PlayerPointerPauseUpUP: bitmapImage = pictureBox178.Image; break;
                    case BitmapLibrary.PlayerPointerPauseUpUD: bitmapImage = pictureBox179.Image; break;
                    case BitmapLibrary.PlayerPointerPauseDownUE: bitmapImage = pictureBox200.Image; break;
                    case BitmapLibrary.PlayerPointerPauseDownUH: bitmapImage = pictureBox201.Image; break;
                    case BitmapLibrary.PlayerPointerPauseDownUP: bitmapImage = pictureBox202.Image; break;
                    case BitmapLibrary.PlayerPointerPauseDownUD: bitmapImage = pictureBox203.Image; break;

                    // Record is k = 4: the Up group starts at 164 + 16 = 180 and the Down group at
                    // 180 + 24 = 204, whose UD is 207.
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
                    // The Down group for this pair starts at 184 + 24 = 208 and ends at 211 for
                    // UD, the highest box of the player pointer block.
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
                    // DvdNextUD reads pictureBox298, the lowest Dvd navigation box. Together with
                    // the Dvd button boxes 294 to 297, the Dvd entries cover every box from 294 to
                    // 305.
                    case BitmapLibrary.DvdNextUD: bitmapImage = pictureBox298.Image; break;

                    // The balance background counts down as well: the plain image is pictureBox28
                    // and the disabled one is pictureBox27.
                    case BitmapLibrary.BalanceBackground: bitmapImage = pictureBox28.Image; break;
                    case BitmapLibrary.BalanceBackgroundDisabled: bitmapImage = pictureBox27.Image; break;

                    // P and D are out of numeric order here: P is pictureBox235 and D is
                    // pictureBox234.
                    case BitmapLibrary.BalanceSliderE: bitmapImage = pictureBox232.Image; break;
                    case BitmapLibrary.BalanceSliderH: bitmapImage = pictureBox233.Image; break;
                    case BitmapLibrary.BalanceSliderP: bitmapImage = pictureBox235.Image; break;
                    // Counting up from E at 232 gives the right box for H at 233, but it swaps P
                    // and D, which read 235 and 234.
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

                    // Button75 starts eight boxes after Button50, at 236 + 8 = 244, so Button75DD
                    // is 244 + 7 = 251.
                    case BitmapLibrary.Button75UE: bitmapImage = pictureBox244.Image; break;
                    case BitmapLibrary.Button75UH: bitmapImage = pictureBox245.Image; break;
                    case BitmapLibrary.Button75UP: bitmapImage = pictureBox246.Image; break;
                    case BitmapLibrary.Button75UD: bitmapImage = pictureBox247.Image; break;
                    case BitmapLibrary.Button75DE: bitmapImage = pictureBox248.Image; break;
                    case BitmapLibrary.Button75DH: bitmapImage = pictureBox249.Image; break;
                    case BitmapLibrary.Button75DP: bitmapImage = pictureBox250.Image; break;
                    case BitmapLibrary.Button75DD: bitmapImage = pictureBox251.Image; break;

                    // Button120 spans 252 to 259: UE at 252, DE at 252 + 4 = 256, and DD at 259.
                    case BitmapLibrary.Button120UE: bitmapImage = pictureBox252.Image; break;
                    case BitmapLibrary.Button120UH: bitmapImage = pictureBox253.Image; break;
                    case BitmapLibrary.Button120UP: bitmapImage = pictureBox254.Image; break;
                    case BitmapLibrary.Button120UD: bitmapImage = pictureBox255.Image; break;
                    case BitmapLibrary.Button120DE: bitmapImage = pictureBox256.Image; break;
                    case BitmapLibrary.Button120DH: bitmapImage = pictureBox257.Image; break;
                    case BitmapLibrary.Button120DP: bitmapImage = pictureBox258.Image; break;
                    case BitmapLibrary.Button120DD: bitmapImage = pictureBox259.Image; break;

                    // Button150 spans 260 to 267, and PleaseWaitOpen picks up at 268, the next
                    // box.
                    case BitmapLibrary.Button150UE: bitmapImage = pictureBox260.Image; break;
                    case BitmapLibrary.Button150UH: bitmapImage = pictureBox261.Image; break;
                    case BitmapLibrary.Button150UP: bitmapImage = pictureBox262.Image; break;
                    case BitmapLibrary.Button150UD: bitmapImage = pictureBox263.Image; break;
                    case BitmapLibrary.Button150DE: bitmapImage = pictureBox264.Image; break;
                    case BitmapLibrary.Button150DH: bitmapImage = pictureBox265.Image; break;
                    case BitmapLibrary.Button150DP: bitmapImage = pictureBox266.Image; break;
                    case BitmapLibrary.Button150DD: bitmapImage = pictureBox267.Image; break;

                    // The three PleaseWait entries take boxes 268, 269 and 270 in order;
                    // OpenFileButtonUH's box, 271, follows straight after.
                    case BitmapLibrary.PleaseWaitOpen: bitmapImage = pictureBox268.Image; break;
                    case BitmapLibrary.PleaseWaitSave: bitmapImage = pictureBox269.Image; break;
                    case BitmapLibrary.PleaseWaitAnimation: bitmapImage = pictureBox270.Image; break;

                    // SliderSpeed has four U entries in ascending boxes 283 to 286, and no D
                    // entries are listed.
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

                    // Only a UE entry is listed for HomeworkBackback, spelled as it stands. It
                    // reads pictureBox9, one past MarkToSpeakDE at 8.
                    case BitmapLibrary.HomeworkBackbackUE: bitmapImage = pictureBox9.Image; break;
                    // The round-table microphone images use Up, Hover and Down in their names
                    // instead of the two-letter suffixes used elsewhere.
                    case BitmapLibrary.RoundTableRequestMicUp: bitmapImage = pictureBox10.Image; break;
                    case BitmapLibrary.RoundTableRequestMicHover: bitmapImage = pictureBox11.Image; break;
                    // RoundTableRequestMicDown reads pictureBox12, so boxes 9 through 12 run
                    // upward from HomeworkBackbackUE through the three mic entries, the opposite
                    // direction to MarkToSpeak just above.
                    case BitmapLibrary.RoundTableRequestMicDown: bitmapImage = pictureBox12.Image; break;

                    // The three Richtext entries read named boxes with no state variants, so bold,
                    // italic and underline each have a single image here.
                    case BitmapLibrary.RichtextBold: bitmapImage = pictureBoxBold.Image; break;
                    case BitmapLibrary.RichtextItalic: bitmapImage = pictureBoxItalic.Image; break;
                    case BitmapLibrary.RichtextUnderline: bitmapImage = pictureBoxUnderline.Image; break;

                    // The this. qualifier does not change which field is read; these are ordinary
                    // fields of the control like the other picture boxes.
                    case BitmapLibrary.ModeButtonUE: bitmapImage = this.pictureBox13.Image; break;
                    case BitmapLibrary.ModeButtonUH: bitmapImage = this.pictureBox14.Image; break;
                    // The Mode boxes are not consecutive: UE and UH are 13 and 14, UP is 18 and UD
                    // is 20.
                    case BitmapLibrary.ModeButtonUP: bitmapImage = this.pictureBox18.Image; break;
                    case BitmapLibrary.ModeButtonUD: bitmapImage = this.pictureBox20.Image; break;
                    // The field suffix does not follow the identifier suffix. RecWWWButtonUE reads
                    // WWW_REC_UP, while RecWWWButtonUP reads WWW_REC_PRESSED, so UP in an
                    // identifier and _UP in a field name point to different boxes. UH reads _HOVER
                    // and UD reads _DISABLED.
                    case BitmapLibrary.RecWWWButtonUE: bitmapImage = WWW_REC_UP.Image; break;
                    case BitmapLibrary.RecWWWButtonUH: bitmapImage = WWW_REC_HOVER.Image; break;
                    case BitmapLibrary.RecWWWButtonUP: bitmapImage = WWW_REC_PRESSED.Image; break;
                    case BitmapLibrary.RecWWWButtonUD: bitmapImage = WWW_REC_DISABLED.Image; break;
                    // The Aux entries use the same field suffixes as the WWW ones: UE reads
                    // AUX_REC_UP, UH reads _HOVER, UP reads _PRESSED and UD reads _DISABLED.
                    case BitmapLibrary.RecAuxButtonUE: bitmapImage = AUX_REC_UP.Image; break;
                    case BitmapLibrary.RecAuxButtonUH: bitmapImage = AUX_REC_HOVER.Image; break;
                    case BitmapLibrary.RecAuxButtonUP: bitmapImage = AUX_REC_PRESSED.Image; break;
                    // None of the WWW or Aux record entries reads appType, unlike the RecordButton
                    // entries higher up, so they give the same images in every edition.
                    case BitmapLibrary.RecAuxButtonUD: bitmapImage = AUX_REC_DISABLED.Image; break;

                    // From here to the end of the switch, every field is named pic followed by the
                    // identifier exactly, case included, and no entry reads appType. The entries
                    // are sorted by identifier name, with names that start in uppercase before
                    // those that start in lowercase, so a new case can be placed by its name.
                    case BitmapLibrary.BookmarkRecord: bitmapImage = picBookmarkRecord.Image; break;
                    case BitmapLibrary.BookmarkRecord_Disabled: bitmapImage = picBookmarkRecord_Disabled.Image; break;
                    case BitmapLibrary.BookmarkRecord_Disabled_F: bitmapImage = picBookmarkRecord_Disabled_F.Image; break;
                    case BitmapLibrary.BookmarkRecord_Disabled_Mo: bitmapImage = picBookmarkRecord_Disabled_Mo.Image; break;
                    case BitmapLibrary.BookmarkRecord_Disabled_Mo_F: bitmapImage = picBookmarkRecord_Disabled_Mo_F.Image; break;
                    case BitmapLibrary.BookmarkRecord_F: bitmapImage = picBookmarkRecord_F.Image; break;
                    case BitmapLibrary.BookmarkRecord_Mo: bitmapImage = picBookmarkRecord_Mo.Image; break;
                    case BitmapLibrary.BookmarkRecord_Mo_F: bitmapImage = picBookmarkRecord_Mo_F.Image; break;
                    // BookmarkRecord has twelve entries in three sets of four: the base name,
                    // _Disabled and _Student2, each plain and with _F, _Mo and _Mo_F. Speak below
                    // has the same shape, with _Student_Record as its third set.
                    case BitmapLibrary.BookmarkRecord_Student2: bitmapImage = picBookmarkRecord_Student2.Image; break;
                    case BitmapLibrary.BookmarkRecord_Student2_F: bitmapImage = picBookmarkRecord_Student2_F.Image; break;
                    case BitmapLibrary.BookmarkRecord_Student2_Mo: bitmapImage = picBookmarkRecord_Student2_Mo.Image; break;
                    case BitmapLibrary.BookmarkRecord_Student2_Mo_F: bitmapImage = picBookmarkRecord_Student2_Mo_F.Image; break;
                    case BitmapLibrary.ButtonControl_VistaStandard_L: bitmapImage = picButtonControl_VistaStandard_L.Image; break;
                    // DVD_Player has the four-entry form: plain, _F, _Mo and _Mo_F. These are
                    // separate from the Dvd button and DvdPrevious and DvdNext entries above,
                    // which read numbered boxes.
                    case BitmapLibrary.DVD_Player: bitmapImage = picDVD_Player.Image; break;
                    case BitmapLibrary.DVD_Player_F: bitmapImage = picDVD_Player_F.Image; break;
                    case BitmapLibrary.DVD_Player_Mo: bitmapImage = picDVD_Player_Mo.Image; break;
                    case BitmapLibrary.DVD_Player_Mo_F: bitmapImage = picDVD_Player_Mo_F.Image; break;
                    // The popup textures form a 2 × 2 × 4 grid: Medium and Small buttons, each
                    // with Medium and Wide textures numbered 1 to 4, giving sixteen entries in
                    // all.
                    case BitmapLibrary.PopupMediumButtonTextureMedium1: bitmapImage = picPopupMediumButtonTextureMedium1.Image; break;
                    case BitmapLibrary.PopupMediumButtonTextureMedium2: bitmapImage = picPopupMediumButtonTextureMedium2.Image; break;
                    case BitmapLibrary.PopupMediumButtonTextureMedium3: bitmapImage = picPopupMediumButtonTextureMedium3.Image; break;
                    case BitmapLibrary.PopupMediumButtonTextureMedium4: bitmapImage = picPopupMediumButtonTextureMedium4.Image; break;
                    case BitmapLibrary.PopupMediumButtonTextureWide1: bitmapImage = picPopupMediumButtonTextureWide1.Image; break;
                    case BitmapLibrary.PopupMediumButtonTextureWide2: bitmapImage = picPopupMediumButtonTextureWide2.Image; break;
                    case BitmapLibrary.PopupMediumButtonTextureWide3: bitmapImage = picPopupMediumButtonTextureWide3.Image; break;
                    case BitmapLibrary.PopupMediumButtonTextureWide4: bitmapImage = picPopupMediumButtonTextureWide4.Image; break;
                    case BitmapLibrary.PopupSmallButtonTextureMedium1: bitmapImage = picPopupSmallButtonTextureMedium1.Image; break;
                    case BitmapLibrary.PopupSmallButtonTextureMedium2: bitmapImage = picPopupSmallButtonTextureMedium2.Image; break;
                    case BitmapLibrary.PopupSmallButtonTextureMedium3: bitmapImage = picPopupSmallButtonTextureMedium3.Image; break;
                    case BitmapLibrary.PopupSmallButtonTextureMedium4: bitmapImage = picPopupSmallButtonTextureMedium4.Image; break;
                    case BitmapLibrary.PopupSmallButtonTextureWide1: bitmapImage = picPopupSmallButtonTextureWide1.Image; break;
                    case BitmapLibrary.PopupSmallButtonTextureWide2: bitmapImage = picPopupSmallButtonTextureWide2.Image; break;
                    case BitmapLibrary.PopupSmallButtonTextureWide3: bitmapImage = picPopupSmallButtonTextureWide3.Image; break;
                    case BitmapLibrary.PopupSmallButtonTextureWide4: bitmapImage = picPopupSmallButtonTextureWide4.Image; break;
                    // The three mic icon entries each read their own box, and the field names keep
                    // the EnumVar ending of the identifiers.
                    case BitmapLibrary.RedRoundableGreenMicIconEnumVar: bitmapImage = picRedRoundableGreenMicIconEnumVar.Image; break;
                    case BitmapLibrary.RedRoundableRedMicIconEnumVar: bitmapImage = picRedRoundableRedMicIconEnumVar.Image; break;
                    case BitmapLibrary.RedRoundableRedMicOffIconEnumVar: bitmapImage = picRedRoundableRedMicOffIconEnumVar.Image; break;
                    // The Slider_Prog entries cover four actions, Pause, Play, Rec and Stop, each
                    // with _Down and _Up, and each of those plain or _First: 4 × 2 × 2 = 16
                    // entries.
                    case BitmapLibrary.Slider_Prog_Pause_Down: bitmapImage = picSlider_Prog_Pause_Down.Image; break;
                    case BitmapLibrary.Slider_Prog_Pause_Down_First: bitmapImage = picSlider_Prog_Pause_Down_First.Image; break;
                    case BitmapLibrary.Slider_Prog_Pause_Up: bitmapImage = picSlider_Prog_Pause_Up.Image; break;
                    case BitmapLibrary.Slider_Prog_Pause_Up_First: bitmapImage = picSlider_Prog_Pause_Up_First.Image; break;
                    case BitmapLibrary.Slider_Prog_Play_Down: bitmapImage = picSlider_Prog_Play_Down.Image; break;
                    case BitmapLibrary.Slider_Prog_Play_Down_First: bitmapImage = picSlider_Prog_Play_Down_First.Image; break;
                    case BitmapLibrary.Slider_Prog_Play_Up: bitmapImage = picSlider_Prog_Play_Up.Image; break;
                    case BitmapLibrary.Slider_Prog_Play_Up_First: bitmapImage = picSlider_Prog_Play_Up_First.Image; break;
                    case BitmapLibrary.Slider_Prog_Rec_Down: bitmapImage = picSlider_Prog_Rec_Down.Image; break;
                    case BitmapLibrary.Slider_Prog_Rec_Down_First: bitmapImage = picSlider_Prog_Rec_Down_First.Image; break;
                    case BitmapLibrary.Slider_Prog_Rec_Up: bitmapImage = picSlider_Prog_Rec_Up.Image; break;
                    case BitmapLibrary.Slider_Prog_Rec_Up_First: bitmapImage = picSlider_Prog_Rec_Up_First.Image; break;
                    case BitmapLibrary.Slider_Prog_Stop_Down: bitmapImage = picSlider_Prog_Stop_Down.Image; break;
                    case BitmapLibrary.Slider_Prog_Stop_Down_First: bitmapImage = picSlider_Prog_Stop_Down_First.Image; break;
                    case BitmapLibrary.Slider_Prog_Stop_Up: bitmapImage = picSlider_Prog_Stop_Up.Image; break;
                    case BitmapLibrary.Slider_Prog_Stop_Up_First: bitmapImage = picSlider_Prog_Stop_Up_First.Image; break;
                    // Slider_Student repeats the same sixteen-entry grid as Slider_Prog; for
                    // example, Slider_Student_Rec_Up_First reads picSlider_Student_Rec_Up_First.
                    case BitmapLibrary.Slider_Student_Pause_Down: bitmapImage = picSlider_Student_Pause_Down.Image; break;
                    case BitmapLibrary.Slider_Student_Pause_Down_First: bitmapImage = picSlider_Student_Pause_Down_First.Image; break;
                    case BitmapLibrary.Slider_Student_Pause_Up: bitmapImage = picSlider_Student_Pause_Up.Image; break;
                    case BitmapLibrary.Slider_Student_Pause_Up_First: bitmapImage = picSlider_Student_Pause_Up_First.Image; break;
                    case BitmapLibrary.Slider_Student_Play_Down: bitmapImage = picSlider_Student_Play_Down.Image; break;
                    case BitmapLibrary.Slider_Student_Play_Down_First: bitmapImage = picSlider_Student_Play_Down_First.Image; break;
                    case BitmapLibrary.Slider_Student_Play_Up: bitmapImage = picSlider_Student_Play_Up.Image; break;
                    case BitmapLibrary.Slider_Student_Play_Up_First: bitmapImage = picSlider_Student_Play_Up_First.Image; break;
                    case BitmapLibrary.Slider_Student_Rec_Down: bitmapImage = picSlider_Student_Rec_Down.Image; break;
                    case BitmapLibrary.Slider_Student_Rec_Down_First: bitmapImage = picSlider_Student_Rec_Down_First.Image; break;
                    case BitmapLibrary.Slider_Student_Rec_Up: bitmapImage = picSlider_Student_Rec_Up.Image; break;
                    case BitmapLibrary.Slider_Student_Rec_Up_First: bitmapImage = picSlider_Student_Rec_Up_First.Image; break;
                    case BitmapLibrary.Slider_Student_Stop_Down: bitmapImage = picSlider_Student_Stop_Down.Image; break;
                    case BitmapLibrary.Slider_Student_Stop_Down_First: bitmapImage = picSlider_Student_Stop_Down_First.Image; break;
                    case BitmapLibrary.Slider_Student_Stop_Up: bitmapImage = picSlider_Student_Stop_Up.Image; break;
                    case BitmapLibrary.Slider_Student_Stop_Up_First: bitmapImage = picSlider_Student_Stop_Up_First.Image; break;
                    // These Speak entries do not read appType, unlike SpeakButtonUE and its
                    // siblings above, so they return the same images in every edition.
                    case BitmapLibrary.Speak: bitmapImage = picSpeak.Image; break;
                    case BitmapLibrary.Speak_Disabled: bitmapImage = picSpeak_Disabled.Image; break;
                    case BitmapLibrary.Speak_Disabled_F: bitmapImage = picSpeak_Disabled_F.Image; break;
                    case BitmapLibrary.Speak_Disabled_Mo: bitmapImage = picSpeak_Disabled_Mo.Image; break;
                    case BitmapLibrary.Speak_Disabled_Mo_F: bitmapImage = picSpeak_Disabled_Mo_F.Image; break;
                    case BitmapLibrary.Speak_F: bitmapImage = picSpeak_F.Image; break;
                    case BitmapLibrary.Speak_Mo: bitmapImage = picSpeak_Mo.Image; break;
                    case BitmapLibrary.Speak_Mo_F: bitmapImage = picSpeak_Mo_F.Image; break;
                    case BitmapLibrary.Speak_Student_Record: bitmapImage = picSpeak_Student_Record.Image; break;
                    case BitmapLibrary.Speak_Student_Record_F: bitmapImage = picSpeak_Student_Record_F.Image; break;
                    case BitmapLibrary.Speak_Student_Record_Mo: bitmapImage = picSpeak_Student_Record_Mo.Image; break;
                    case BitmapLibrary.Speak_Student_Record_Mo_F: bitmapImage = picSpeak_Student_Record_Mo_F.Image; break;
                    // VoiceMixbar64_Slider has three entries: plain, _over and _pressed.
                    case BitmapLibrary.VoiceMixbar64_Slider: bitmapImage = picVoiceMixbar64_Slider.Image; break;
                    case BitmapLibrary.VoiceMixbar64_Slider_over: bitmapImage = picVoiceMixbar64_Slider_over.Image; break;
                    case BitmapLibrary.VoiceMixbar64_Slider_pressed: bitmapImage = picVoiceMixbar64_Slider_pressed.Image; break;
                    // attach has four entries: plain, _newfile, _over and _pressed.
                    case BitmapLibrary.attach: bitmapImage = picattach.Image; break;
                    case BitmapLibrary.attach_newfile: bitmapImage = picattach_newfile.Image; break;
                    case BitmapLibrary.attach_over: bitmapImage = picattach_over.Image; break;
                    case BitmapLibrary.attach_pressed: bitmapImage = picattach_pressed.Image; break;
                    // audio1, audio2 and audio3 each have the same four forms, plain, _disable,
                    // _off and _on, so this block holds twelve entries.
                    case BitmapLibrary.audio1: bitmapImage = picaudio1.Image; break;
                    case BitmapLibrary.audio1_disable: bitmapImage = picaudio1_disable.Image; break;
                    case BitmapLibrary.audio1_off: bitmapImage = picaudio1_off.Image; break;
                    case BitmapLibrary.audio1_on: bitmapImage = picaudio1_on.Image; break;
                    case BitmapLibrary.audio2: bitmapImage = picaudio2.Image; break;
                    case BitmapLibrary.audio2_disable: bitmapImage = picaudio2_disable.Image; break;
                    case BitmapLibrary.audio2_off: bitmapImage = picaudio2_off.Image; break;
                    case BitmapLibrary.audio2_on: bitmapImage = picaudio2_on.Image; break;
                    case BitmapLibrary.audio3: bitmapImage = picaudio3.Image; break;
                    case BitmapLibrary.audio3_disable: bitmapImage = picaudio3_disable.Image; break;
                    case BitmapLibrary.audio3_off: bitmapImage = picaudio3_off.Image; break;
                    case BitmapLibrary.audio3_on: bitmapImage = picaudio3_on.Image; break;
                    // close has four forms: plain, _disable, _on and _pb.
                    case BitmapLibrary.close: bitmapImage = picclose.Image; break;
                    case BitmapLibrary.close_disable: bitmapImage = picclose_disable.Image; break;
                    case BitmapLibrary.close_on: bitmapImage = picclose_on.Image; break;
                    case BitmapLibrary.close_pb: bitmapImage = picclose_pb.Image; break;
                    // hot_norm and looking_norm below share one set of forms: plain, _on, _pb and
                    // _pb_d.
                    case BitmapLibrary.hot_norm: bitmapImage = pichot_norm.Image; break;
                    case BitmapLibrary.hot_norm_on: bitmapImage = pichot_norm_on.Image; break;
                    case BitmapLibrary.hot_norm_pb: bitmapImage = pichot_norm_pb.Image; break;
                    case BitmapLibrary.hot_norm_pb_d: bitmapImage = pichot_norm_pb_d.Image; break;
                    // key_opened and network_bad are single entries with no variants.
                    case BitmapLibrary.key_opened: bitmapImage = pickey_opened.Image; break;
                    case BitmapLibrary.logossissa_app_off_w: bitmapImage = piclogossissa_app_off_w.Image; break;
                    case BitmapLibrary.logossissa_app_onpb_w: bitmapImage = piclogossissa_app_onpb_w.Image; break;
                    case BitmapLibrary.logossissa_app_w: bitmapImage = piclogossissa_app_w.Image; break;
                    case BitmapLibrary.looking_norm: bitmapImage = piclooking_norm.Image; break;
                    case BitmapLibrary.looking_norm_on: bitmapImage = piclooking_norm_on.Image; break;
                    case BitmapLibrary.looking_norm_pb: bitmapImage = piclooking_norm_pb.Image; break;
                    case BitmapLibrary.looking_norm_pb_d: bitmapImage = piclooking_norm_pb_d.Image; break;
                    // magnifier1 has plain, _disabled, _on and _pb. The ending is _disabled here
                    // but _disable for audio and close, and each spelling has to be used as it
                    // stands.
                    case BitmapLibrary.magnifier1: bitmapImage = picmagnifier1.Image; break;
                    case BitmapLibrary.magnifier1_disabled: bitmapImage = picmagnifier1_disabled.Image; break;
                    case BitmapLibrary.magnifier1_on: bitmapImage = picmagnifier1_on.Image; break;
                    case BitmapLibrary.magnifier1_pb: bitmapImage = picmagnifier1_pb.Image; break;
                    // mic has three entries: mic_speak, mic_talk and mic_talk_speak.
                    case BitmapLibrary.mic_speak: bitmapImage = picmic_speak.Image; break;
                    case BitmapLibrary.mic_talk: bitmapImage = picmic_talk.Image; break;
                    case BitmapLibrary.mic_talk_speak: bitmapImage = picmic_talk_speak.Image; break;
                    case BitmapLibrary.network_bad: bitmapImage = picnetwork_bad.Image; break;
                    // All four out entries end in _pb: out_disable_pb, out_on_pb, out_pb and
                    // out_pressed_pb.
                    case BitmapLibrary.out_disable_pb: bitmapImage = picout_disable_pb.Image; break;
                    case BitmapLibrary.out_on_pb: bitmapImage = picout_on_pb.Image; break;
                    case BitmapLibrary.out_pb: bitmapImage = picout_pb.Image; break;
                    case BitmapLibrary.out_pressed_pb: bitmapImage = picout_pressed_pb.Image; break;
                    // rec_disabled_button stands alone. norm has three forms (plain, over, pb),
                    // while paus, start and stop have four each (plain, disabled, over, pb),
                    // making sixteen rec_ entries. They are separate from RecordButton above and
                    // do not read appType.
                    case BitmapLibrary.rec_disabled_button: bitmapImage = picrec_disabled_button.Image; break;
                    case BitmapLibrary.rec_norm_button: bitmapImage = picrec_norm_button.Image; break;
                    case BitmapLibrary.rec_norm_over_button: bitmapImage = picrec_norm_over_button.Image; break;
                    case BitmapLibrary.rec_norm_pb_button: bitmapImage = picrec_norm_pb_button.Image; break;
                    case BitmapLibrary.rec_paus_button: bitmapImage = picrec_paus_button.Image; break;
                    case BitmapLibrary.rec_paus_disabled_button: bitmapImage = picrec_paus_disabled_button.Image; break;
                    case BitmapLibrary.rec_paus_over_button: bitmapImage = picrec_paus_over_button.Image; break;
                    case BitmapLibrary.rec_paus_pb_button: bitmapImage = picrec_paus_pb_button.Image; break;
                    case BitmapLibrary.rec_start_button: bitmapImage = picrec_start_button.Image; break;
                    case BitmapLibrary.rec_start_disabled_button: bitmapImage = picrec_start_disabled_button.Image; break;
                    case BitmapLibrary.rec_start_over_button: bitmapImage = picrec_start_over_button.Image; break;
                    case BitmapLibrary.rec_start_pb_button: bitmapImage = picrec_start_pb_button.Image; break;
                    case BitmapLibrary.rec_stop_button: bitmapImage = picrec_stop_button.Image; break;
                    case BitmapLibrary.rec_stop_disabled_button: bitmapImage = picrec_stop_disabled_button.Image; break;
                    case BitmapLibrary.rec_stop_over_button: bitmapImage = picrec_stop_over_button.Image; break;
                    case BitmapLibrary.rec_stop_pb_button: bitmapImage = picrec_stop_pb_button.Image; break;
                    // The eight set_pb entries build on set_pb with _dis, _onn and _onp endings,
                    // and each reads its own box.
                    case BitmapLibrary.set_pb: bitmapImage = picset_pb.Image; break;
                    case BitmapLibrary.set_pb_dis: bitmapImage = picset_pb_dis.Image; break;
                    case BitmapLibrary.set_pb_onn_pb: bitmapImage = picset_pb_onn_pb.Image; break;
                    case BitmapLibrary.set_pb_onn_pb_pb: bitmapImage = picset_pb_onn_pb_pb.Image; break;
                    case BitmapLibrary.set_pb_onn_pp: bitmapImage = picset_pb_onn_pp.Image; break;
                    case BitmapLibrary.set_pb_onn_pp_dis: bitmapImage = picset_pb_onn_pp_dis.Image; break;
                    case BitmapLibrary.set_pb_onn_pp_pp: bitmapImage = picset_pb_onn_pp_pp.Image; break;
                    case BitmapLibrary.set_pb_onp: bitmapImage = picset_pb_onp.Image; break;
                    // slides has eight entries: plain, _d, _hover, _mouse, _on, _on_hover,
                    // _on_html and _pressed.
                    case BitmapLibrary.slides: bitmapImage = picslides.Image; break;
                    case BitmapLibrary.slides_d: bitmapImage = picslides_d.Image; break;
                    case BitmapLibrary.slides_hover: bitmapImage = picslides_hover.Image; break;
                    case BitmapLibrary.slides_mouse: bitmapImage = picslides_mouse.Image; break;
                    case BitmapLibrary.slides_on: bitmapImage = picslides_on.Image; break;
                    case BitmapLibrary.slides_on_hover: bitmapImage = picslides_on_hover.Image; break;
                    case BitmapLibrary.slides_on_html: bitmapImage = picslides_on_html.Image; break;
                    case BitmapLibrary.slides_pressed: bitmapImage = picslides_pressed.Image; break;
                    // tool_repeat has eight entries. Some add their ending with no underscore,
                    // such as tool_repeatd and tool_repeatp, and some with one, such as
                    // tool_repeatonpb_d.
                    case BitmapLibrary.tool_repeat: bitmapImage = pictool_repeat.Image; break;
                    case BitmapLibrary.tool_repeatd: bitmapImage = pictool_repeatd.Image; break;
                    case BitmapLibrary.tool_repeatonn: bitmapImage = pictool_repeatonn.Image; break;
                    case BitmapLibrary.tool_repeatonpb: bitmapImage = pictool_repeatonpb.Image; break;
                    case BitmapLibrary.tool_repeatonpb_d: bitmapImage = pictool_repeatonpb_d.Image; break;
                    case BitmapLibrary.tool_repeatonpb_onn: bitmapImage = pictool_repeatonpb_onn.Image; break;
                    case BitmapLibrary.tool_repeatonpb_p: bitmapImage = pictool_repeatonpb_p.Image; break;
                    case BitmapLibrary.tool_repeatp: bitmapImage = pictool_repeatp.Image; break;
                    // wind_microbg has nine entries: plain, _disable, _nof, _over and _pressed,
                    // plus an _on set made of _on, _on_disable, _on_over and _on_pressed.
                    case BitmapLibrary.wind_microbg: bitmapImage = picwind_microbg.Image; break;
                    case BitmapLibrary.wind_microbg_disable: bitmapImage = picwind_microbg_disable.Image; break;
                    case BitmapLibrary.wind_microbg_nof: bitmapImage = picwind_microbg_nof.Image; break;
                    case BitmapLibrary.wind_microbg_on: bitmapImage = picwind_microbg_on.Image; break;
                    case BitmapLibrary.wind_microbg_on_disable: bitmapImage = picwind_microbg_on_disable.Image; break;
                    case BitmapLibrary.wind_microbg_on_over: bitmapImage = picwind_microbg_on_over.Image; break;
                    case BitmapLibrary.wind_microbg_on_pressed: bitmapImage = picwind_microbg_on_pressed.Image; break;
                    case BitmapLibrary.wind_microbg_over: bitmapImage = picwind_microbg_over.Image; break;
                    case BitmapLibrary.wind_microbg_pressed: bitmapImage = picwind_microbg_pressed.Image; break;
                    // wind_next has seven entries: plain, _disable, _on, _on_over, _on_pressed,
                    // _over and _pressed. There is no _on_disable, unlike wind_microbg.
                    case BitmapLibrary.wind_next: bitmapImage = picwind_next.Image; break;
                    case BitmapLibrary.wind_next_disable: bitmapImage = picwind_next_disable.Image; break;
                    case BitmapLibrary.wind_next_on: bitmapImage = picwind_next_on.Image; break;
                    case BitmapLibrary.wind_next_on_over: bitmapImage = picwind_next_on_over.Image; break;
                    case BitmapLibrary.wind_next_on_pressed: bitmapImage = picwind_next_on_pressed.Image; break;
                    case BitmapLibrary.wind_next_over: bitmapImage = picwind_next_over.Image; break;
                    case BitmapLibrary.wind_next_pressed: bitmapImage = picwind_next_pressed.Image; break;
                    // wind_puff2 holds twelve entries: ff and rew each with plain, _disable, _over
                    // and _pressed; play with plain and _over; and single pause and stop entries,
                    // 4 + 4 + 2 + 1 + 1 = 12.
                    case BitmapLibrary.wind_puff2_ff: bitmapImage = picwind_puff2_ff.Image; break;
                    case BitmapLibrary.wind_puff2_ff_disable: bitmapImage = picwind_puff2_ff_disable.Image; break;
                    case BitmapLibrary.wind_puff2_ff_over: bitmapImage = picwind_puff2_ff_over.Image; break;
                    case BitmapLibrary.wind_puff2_ff_pressed: bitmapImage = picwind_puff2_ff_pressed.Image; break;
                    case BitmapLibrary.wind_puff2_pause: bitmapImage = picwind_puff2_pause.Image; break;
                    case BitmapLibrary.wind_puff2_play: bitmapImage = picwind_puff2_play.Image; break;
                    case BitmapLibrary.wind_puff2_play_over: bitmapImage = picwind_puff2_play_over.Image; break;
                    case BitmapLibrary.wind_puff2_rew: bitmapImage = picwind_puff2_rew.Image; break;
                    case BitmapLibrary.wind_puff2_rew_disable: bitmapImage = picwind_puff2_rew_disable.Image; break;
                    case BitmapLibrary.wind_puff2_rew_over: bitmapImage = picwind_puff2_rew_over.Image; break;
                    case BitmapLibrary.wind_puff2_rew_pressed: bitmapImage = picwind_puff2_rew_pressed.Image; break;
                    case BitmapLibrary.wind_puff2_stop: bitmapImage = picwind_puff2_stop.Image; break;
                    // wind_time has four parts, c, he, l and r, each plain and with a d ending,
                    // giving eight entries.
                    case BitmapLibrary.wind_time_c: bitmapImage = picwind_time_c.Image; break;
                    case BitmapLibrary.wind_time_cd: bitmapImage = picwind_time_cd.Image; break;
                    case BitmapLibrary.wind_time_he: bitmapImage = picwind_time_he.Image; break;
                    case BitmapLibrary.wind_time_hed: bitmapImage = picwind_time_hed.Image; break;
                    case BitmapLibrary.wind_time_l: bitmapImage = picwind_time_l.Image; break;
                    case BitmapLibrary.wind_time_ld: bitmapImage = picwind_time_ld.Image; break;
                    case BitmapLibrary.wind_time_r: bitmapImage = picwind_time_r.Image; break;
                    // This is the last case. After it, control leaves the switch and reaches the
                    // return below, so an identifier with no case gets the null that was set at
                    // the start.
                    case BitmapLibrary.wind_time_rd: bitmapImage = picwind_time_rd.Image; break;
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
