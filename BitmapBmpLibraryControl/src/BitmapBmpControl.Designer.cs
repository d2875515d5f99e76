using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BitmapBmpLibraryControl
{
    /// <summary>
    /// Provides access to all bitmaps for all buttons in a System
    /// by loading them as Bitmap resources using the designer.
    /// </summary>
    public partial class BitmapBmpControl : UserControl
    {
        #region Component Designer generated code
        /// <summary>
        /// Resource keys often differ from field names; keep each key string when renaming a field.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BitmapBmpControl));
            picRightArrowP = new System.Windows.Forms.PictureBox();
            picBMLeftArrowP = new System.Windows.Forms.PictureBox();
            picRightArrowH = new System.Windows.Forms.PictureBox();
            picBMLeftArrowH = new System.Windows.Forms.PictureBox();
            picBMMarkP = new System.Windows.Forms.PictureBox();
            picBMMarkH = new System.Windows.Forms.PictureBox();
            picBMMarkE = new System.Windows.Forms.PictureBox();
            picBMHalfMarkRight = new System.Windows.Forms.PictureBox();
            picBMHalfMarkLEft = new System.Windows.Forms.PictureBox();
            picBMAreaEmpty = new System.Windows.Forms.PictureBox();
            picRightArrowD = new System.Windows.Forms.PictureBox();
            picRightArrowE = new System.Windows.Forms.PictureBox();
            picBMLeftArrowD = new System.Windows.Forms.PictureBox();
            picBMLeftArrowE = new System.Windows.Forms.PictureBox();
            picClearButtonDisabled = new System.Windows.Forms.PictureBox();
            picClearButtonDP = new System.Windows.Forms.PictureBox();
            picClearButtonDH = new System.Windows.Forms.PictureBox();
            picClearButtonDE = new System.Windows.Forms.PictureBox();
            picClearButtonUP = new System.Windows.Forms.PictureBox();
            picClearButtonUH = new System.Windows.Forms.PictureBox();
            picClearButtonUE = new System.Windows.Forms.PictureBox();
            picVolumeSliderD = new System.Windows.Forms.PictureBox();
            picVolumeSliderH = new System.Windows.Forms.PictureBox();
            picVolumeSlider = new System.Windows.Forms.PictureBox();
            picTeacherControlGray = new System.Windows.Forms.PictureBox();
            picModelStudentGray = new System.Windows.Forms.PictureBox();
            picIntercomGray = new System.Windows.Forms.PictureBox();
            pictureBox162 = new System.Windows.Forms.PictureBox();
            pictureBox161 = new System.Windows.Forms.PictureBox();
            pictureBox160 = new System.Windows.Forms.PictureBox();
            pictureBox159 = new System.Windows.Forms.PictureBox();
            pictureBox158 = new System.Windows.Forms.PictureBox();
            pictureBox157 = new System.Windows.Forms.PictureBox();
            pictureBox156 = new System.Windows.Forms.PictureBox();
            picGrayButtonUE = new System.Windows.Forms.PictureBox();
            pictureBox146 = new System.Windows.Forms.PictureBox();
            pictureBox145 = new System.Windows.Forms.PictureBox();
            pictureBox144 = new System.Windows.Forms.PictureBox();
            pictureBox143 = new System.Windows.Forms.PictureBox();
            pictureBox142 = new System.Windows.Forms.PictureBox();
            pictureBox141 = new System.Windows.Forms.PictureBox();
            pictureBox140 = new System.Windows.Forms.PictureBox();
            pictureBox139 = new System.Windows.Forms.PictureBox();
            pictureBox195 = new System.Windows.Forms.PictureBox();
            pictureBox194 = new System.Windows.Forms.PictureBox();
            pictureBox193 = new System.Windows.Forms.PictureBox();
            pictureBox192 = new System.Windows.Forms.PictureBox();
            pictureBox191 = new System.Windows.Forms.PictureBox();
            pictureBox190 = new System.Windows.Forms.PictureBox();
            pictureBox189 = new System.Windows.Forms.PictureBox();
            pictureBox188 = new System.Windows.Forms.PictureBox();
            pictureBox171 = new System.Windows.Forms.PictureBox();
            pictureBox170 = new System.Windows.Forms.PictureBox();
            pictureBox169 = new System.Windows.Forms.PictureBox();
            pictureBox168 = new System.Windows.Forms.PictureBox();
            pictureBox167 = new System.Windows.Forms.PictureBox();
            pictureBox166 = new System.Windows.Forms.PictureBox();
            pictureBox165 = new System.Windows.Forms.PictureBox();
            pictureBox164 = new System.Windows.Forms.PictureBox();
            picRecapButtonDD = new System.Windows.Forms.PictureBox();
            picRecapButtonDP = new System.Windows.Forms.PictureBox();
            picRecapButtonDH = new System.Windows.Forms.PictureBox();
            picRecapButtonDE = new System.Windows.Forms.PictureBox();
            picRecapButtonUD = new System.Windows.Forms.PictureBox();
            picRecapButtonUP = new System.Windows.Forms.PictureBox();
            picRecapButtonUH = new System.Windows.Forms.PictureBox();
            picRecapButtonUE = new System.Windows.Forms.PictureBox();
            picRepeatButtonDD = new System.Windows.Forms.PictureBox();
            picRepeatButtonDP = new System.Windows.Forms.PictureBox();
            picRepeatButtonDH = new System.Windows.Forms.PictureBox();
            picRepeatButtonDE = new System.Windows.Forms.PictureBox();
            picRepeatButtonUD = new System.Windows.Forms.PictureBox();
            picRepeatButtonUP = new System.Windows.Forms.PictureBox();
            picRepeatButtonUH = new System.Windows.Forms.PictureBox();
            picRepeatButtonUE = new System.Windows.Forms.PictureBox();
            picBMArea = new System.Windows.Forms.PictureBox();
            pictureBox118 = new System.Windows.Forms.PictureBox();
            pictureBox117 = new System.Windows.Forms.PictureBox();
            pictureBox116 = new System.Windows.Forms.PictureBox();
            pictureBox115 = new System.Windows.Forms.PictureBox();
            pictureBox110 = new System.Windows.Forms.PictureBox();
            pictureBox109 = new System.Windows.Forms.PictureBox();
            pictureBox108 = new System.Windows.Forms.PictureBox();
            pictureBox107 = new System.Windows.Forms.PictureBox();
            pictureBox106 = new System.Windows.Forms.PictureBox();
            pictureBox105 = new System.Windows.Forms.PictureBox();
            pictureBox104 = new System.Windows.Forms.PictureBox();
            pictureBox103 = new System.Windows.Forms.PictureBox();
            pictureBox102 = new System.Windows.Forms.PictureBox();
            pictureBox101 = new System.Windows.Forms.PictureBox();
            pictureBox100 = new System.Windows.Forms.PictureBox();
            pictureBox99 = new System.Windows.Forms.PictureBox();
            pictureBox98 = new System.Windows.Forms.PictureBox();
            pictureBox97 = new System.Windows.Forms.PictureBox();
            pictureBox96 = new System.Windows.Forms.PictureBox();
            pictureBox95 = new System.Windows.Forms.PictureBox();
            pictureBox94 = new System.Windows.Forms.PictureBox();
            pictureBox93 = new System.Windows.Forms.PictureBox();
            pictureBox92 = new System.Windows.Forms.PictureBox();
            picPlayButtonUpEnabled = new System.Windows.Forms.PictureBox();
            pictureBox216 = new System.Windows.Forms.PictureBox();
            pictureBox215 = new System.Windows.Forms.PictureBox();
            pictureBox214 = new System.Windows.Forms.PictureBox();
            pictureBox213 = new System.Windows.Forms.PictureBox();
            pictureBox163 = new System.Windows.Forms.PictureBox();
            picMuteUP = new System.Windows.Forms.PictureBox();
            picMuteUH = new System.Windows.Forms.PictureBox();
            picMuteUE = new System.Windows.Forms.PictureBox();
            pictureBox154 = new System.Windows.Forms.PictureBox();
            pictureBox153 = new System.Windows.Forms.PictureBox();
            pictureBox152 = new System.Windows.Forms.PictureBox();
            picCloseLessonFilesButtonUE = new System.Windows.Forms.PictureBox();
            pictureBox150 = new System.Windows.Forms.PictureBox();
            pictureBox149 = new System.Windows.Forms.PictureBox();
            pictureBox148 = new System.Windows.Forms.PictureBox();
            picOpenLessonFilesButtonUE = new System.Windows.Forms.PictureBox();
            pictureBox131 = new System.Windows.Forms.PictureBox();
            pictureBox132 = new System.Windows.Forms.PictureBox();
            pictureBox133 = new System.Windows.Forms.PictureBox();
            picGroupFilesButtonUE = new System.Windows.Forms.PictureBox();
            pictureBox135 = new System.Windows.Forms.PictureBox();
            pictureBox136 = new System.Windows.Forms.PictureBox();
            pictureBox137 = new System.Windows.Forms.PictureBox();
            picMyFilesButtonUE = new System.Windows.Forms.PictureBox();
            pictureBox127 = new System.Windows.Forms.PictureBox();
            pictureBox128 = new System.Windows.Forms.PictureBox();
            pictureBox129 = new System.Windows.Forms.PictureBox();
            pictureBox130 = new System.Windows.Forms.PictureBox();
            pictureBox123 = new System.Windows.Forms.PictureBox();
            pictureBox124 = new System.Windows.Forms.PictureBox();
            pictureBox125 = new System.Windows.Forms.PictureBox();
            pictureBox126 = new System.Windows.Forms.PictureBox();
            pictureBox122 = new System.Windows.Forms.PictureBox();
            pictureBox121 = new System.Windows.Forms.PictureBox();
            pictureBox120 = new System.Windows.Forms.PictureBox();
            pictureBox119 = new System.Windows.Forms.PictureBox();
            picAboutLogo = new System.Windows.Forms.PictureBox();
            picSplashLogo = new System.Windows.Forms.PictureBox();
            picApplicationLogo = new System.Windows.Forms.PictureBox();
            pictureBox114 = new System.Windows.Forms.PictureBox();
            pictureBox113 = new System.Windows.Forms.PictureBox();
            pictureBox112 = new System.Windows.Forms.PictureBox();
            pictureBox111 = new System.Windows.Forms.PictureBox();
            pictureBox226 = new System.Windows.Forms.PictureBox();
            pictureBox227 = new System.Windows.Forms.PictureBox();
            pictureBox228 = new System.Windows.Forms.PictureBox();
            pictureBox229 = new System.Windows.Forms.PictureBox();
            pictureBox225 = new System.Windows.Forms.PictureBox();
            pictureBox224 = new System.Windows.Forms.PictureBox();
            pictureBox223 = new System.Windows.Forms.PictureBox();
            pictureBox222 = new System.Windows.Forms.PictureBox();
            pictureBox234 = new System.Windows.Forms.PictureBox();
            pictureBox235 = new System.Windows.Forms.PictureBox();
            pictureBox233 = new System.Windows.Forms.PictureBox();
            pictureBox232 = new System.Windows.Forms.PictureBox();
            pictureBox231 = new System.Windows.Forms.PictureBox();
            pictureBox230 = new System.Windows.Forms.PictureBox();
            pictureBox211 = new System.Windows.Forms.PictureBox();
            pictureBox210 = new System.Windows.Forms.PictureBox();
            pictureBox209 = new System.Windows.Forms.PictureBox();
            pictureBox208 = new System.Windows.Forms.PictureBox();
            pictureBox207 = new System.Windows.Forms.PictureBox();
            pictureBox206 = new System.Windows.Forms.PictureBox();
            pictureBox205 = new System.Windows.Forms.PictureBox();
            pictureBox204 = new System.Windows.Forms.PictureBox();
            pictureBox203 = new System.Windows.Forms.PictureBox();
            pictureBox202 = new System.Windows.Forms.PictureBox();
            pictureBox201 = new System.Windows.Forms.PictureBox();
            pictureBox200 = new System.Windows.Forms.PictureBox();
            pictureBox199 = new System.Windows.Forms.PictureBox();
            pictureBox198 = new System.Windows.Forms.PictureBox();
            pictureBox197 = new System.Windows.Forms.PictureBox();
            pictureBox196 = new System.Windows.Forms.PictureBox();
            pictureBox187 = new System.Windows.Forms.PictureBox();
            pictureBox186 = new System.Windows.Forms.PictureBox();
            pictureBox185 = new System.Windows.Forms.PictureBox();
            pictureBox184 = new System.Windows.Forms.PictureBox();
            pictureBox183 = new System.Windows.Forms.PictureBox();
            pictureBox182 = new System.Windows.Forms.PictureBox();
            pictureBox181 = new System.Windows.Forms.PictureBox();
            pictureBox180 = new System.Windows.Forms.PictureBox();
            pictureBox179 = new System.Windows.Forms.PictureBox();
            pictureBox178 = new System.Windows.Forms.PictureBox();
            pictureBox177 = new System.Windows.Forms.PictureBox();
            pictureBox176 = new System.Windows.Forms.PictureBox();
            pictureBox175 = new System.Windows.Forms.PictureBox();
            pictureBox174 = new System.Windows.Forms.PictureBox();
            pictureBox173 = new System.Windows.Forms.PictureBox();
            pictureBox172 = new System.Windows.Forms.PictureBox();
            pictureBox267 = new System.Windows.Forms.PictureBox();
            pictureBox266 = new System.Windows.Forms.PictureBox();
            pictureBox265 = new System.Windows.Forms.PictureBox();
            pictureBox264 = new System.Windows.Forms.PictureBox();
            pictureBox263 = new System.Windows.Forms.PictureBox();
            pictureBox262 = new System.Windows.Forms.PictureBox();
            pictureBox261 = new System.Windows.Forms.PictureBox();
            pictureBox260 = new System.Windows.Forms.PictureBox();
            pictureBox259 = new System.Windows.Forms.PictureBox();
            pictureBox258 = new System.Windows.Forms.PictureBox();
            pictureBox257 = new System.Windows.Forms.PictureBox();
            pictureBox256 = new System.Windows.Forms.PictureBox();
            pictureBox255 = new System.Windows.Forms.PictureBox();
            pictureBox254 = new System.Windows.Forms.PictureBox();
            pictureBox253 = new System.Windows.Forms.PictureBox();
            pictureBox252 = new System.Windows.Forms.PictureBox();
            pictureBox251 = new System.Windows.Forms.PictureBox();
            pictureBox250 = new System.Windows.Forms.PictureBox();
            pictureBox249 = new System.Windows.Forms.PictureBox();
            pictureBox248 = new System.Windows.Forms.PictureBox();
            pictureBox247 = new System.Windows.Forms.PictureBox();
            pictureBox246 = new System.Windows.Forms.PictureBox();
            pictureBox245 = new System.Windows.Forms.PictureBox();
            pictureBox244 = new System.Windows.Forms.PictureBox();
            pictureBox240 = new System.Windows.Forms.PictureBox();
            pictureBox241 = new System.Windows.Forms.PictureBox();
            pictureBox242 = new System.Windows.Forms.PictureBox();
            pictureBox243 = new System.Windows.Forms.PictureBox();
            pictureBox239 = new System.Windows.Forms.PictureBox();
            pictureBox238 = new System.Windows.Forms.PictureBox();
            pictureBox237 = new System.Windows.Forms.PictureBox();
            pictureBox236 = new System.Windows.Forms.PictureBox();
            pictureBox268 = new System.Windows.Forms.PictureBox();
            pictureBox269 = new System.Windows.Forms.PictureBox();
            pictureBox270 = new System.Windows.Forms.PictureBox();
            pictureBox283 = new System.Windows.Forms.PictureBox();
            pictureBox284 = new System.Windows.Forms.PictureBox();
            pictureBox285 = new System.Windows.Forms.PictureBox();
            pictureBox286 = new System.Windows.Forms.PictureBox();
            pictureBox45 = new System.Windows.Forms.PictureBox();
            pictureBox46 = new System.Windows.Forms.PictureBox();
            pictureBox66 = new System.Windows.Forms.PictureBox();
            pictureBox67 = new System.Windows.Forms.PictureBox();
            pictureBox212 = new System.Windows.Forms.PictureBox();
            pictureBox271 = new System.Windows.Forms.PictureBox();
            pictureBox272 = new System.Windows.Forms.PictureBox();
            pictureBox273 = new System.Windows.Forms.PictureBox();
            pictureBox274 = new System.Windows.Forms.PictureBox();
            pictureBox275 = new System.Windows.Forms.PictureBox();
            pictureBox276 = new System.Windows.Forms.PictureBox();
            pictureBox277 = new System.Windows.Forms.PictureBox();
            picRepeatButtonDE2 = new System.Windows.Forms.PictureBox();
            pictureBox280 = new System.Windows.Forms.PictureBox();
            pictureBox281 = new System.Windows.Forms.PictureBox();
            pictureBox287 = new System.Windows.Forms.PictureBox();
            pictureBox288 = new System.Windows.Forms.PictureBox();
            pictureBox289 = new System.Windows.Forms.PictureBox();
            pictureBox290 = new System.Windows.Forms.PictureBox();
            pictureBox291 = new System.Windows.Forms.PictureBox();
            pictureBox292 = new System.Windows.Forms.PictureBox();
            pictureBox293 = new System.Windows.Forms.PictureBox();
            pictureBox294 = new System.Windows.Forms.PictureBox();
            pictureBox295 = new System.Windows.Forms.PictureBox();
            pictureBox296 = new System.Windows.Forms.PictureBox();
            pictureBox297 = new System.Windows.Forms.PictureBox();
            pictureBox298 = new System.Windows.Forms.PictureBox();
            pictureBox299 = new System.Windows.Forms.PictureBox();
            pictureBox300 = new System.Windows.Forms.PictureBox();
            pictureBox301 = new System.Windows.Forms.PictureBox();
            pictureBox302 = new System.Windows.Forms.PictureBox();
            pictureBox303 = new System.Windows.Forms.PictureBox();
            pictureBox304 = new System.Windows.Forms.PictureBox();
            pictureBox305 = new System.Windows.Forms.PictureBox();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            pictureBox2 = new System.Windows.Forms.PictureBox();
            pictureBox3 = new System.Windows.Forms.PictureBox();
            picMarkToSpeakUE = new System.Windows.Forms.PictureBox();
            pictureBox5 = new System.Windows.Forms.PictureBox();
            pictureBox6 = new System.Windows.Forms.PictureBox();
            pictureBox7 = new System.Windows.Forms.PictureBox();
            pictureBox8 = new System.Windows.Forms.PictureBox();
            pictureBox9 = new System.Windows.Forms.PictureBox();
            pictureBox10 = new System.Windows.Forms.PictureBox();
            pictureBox11 = new System.Windows.Forms.PictureBox();
            pictureBox12 = new System.Windows.Forms.PictureBox();
            pictureBoxBold = new System.Windows.Forms.PictureBox();
            pictureBoxItalic = new System.Windows.Forms.PictureBox();
            pictureBoxUnderline = new System.Windows.Forms.PictureBox();
            pictureBox13 = new System.Windows.Forms.PictureBox();
            pictureBox14 = new System.Windows.Forms.PictureBox();
            pictureBox18 = new System.Windows.Forms.PictureBox();
            pictureBox20 = new System.Windows.Forms.PictureBox();
            WWW_REC_UP = new System.Windows.Forms.PictureBox();
            WWW_REC_HOVER = new System.Windows.Forms.PictureBox();
            WWW_REC_PRESSED = new System.Windows.Forms.PictureBox();
            AUX_REC_UP = new System.Windows.Forms.PictureBox();
            AUX_REC_HOVER = new System.Windows.Forms.PictureBox();
            AUX_REC_PRESSED = new System.Windows.Forms.PictureBox();
            WWW_REC_DISABLED = new System.Windows.Forms.PictureBox();
            AUX_REC_DISABLED = new System.Windows.Forms.PictureBox();
            primaryNormalStop = new System.Windows.Forms.PictureBox();
            primaryHoverStop = new System.Windows.Forms.PictureBox();
            primaryDisabledStop = new System.Windows.Forms.PictureBox();
            primaryActiveStop = new System.Windows.Forms.PictureBox();
            primaryNormalOpen = new System.Windows.Forms.PictureBox();
            primaryHoverOpen = new System.Windows.Forms.PictureBox();
            primaryDisabledOpen = new System.Windows.Forms.PictureBox();
            primaryActiveOpen = new System.Windows.Forms.PictureBox();
            primaryNormalSave = new System.Windows.Forms.PictureBox();
            primaryHoverSave = new System.Windows.Forms.PictureBox();
            primaryDisabledSave = new System.Windows.Forms.PictureBox();
            primaryActiveSave = new System.Windows.Forms.PictureBox();
            primaryNormalRec = new System.Windows.Forms.PictureBox();
            primaryHoverRec = new System.Windows.Forms.PictureBox();
            primaryDisabledRec = new System.Windows.Forms.PictureBox();
            primaryActiveRec = new System.Windows.Forms.PictureBox();
            primaryNormalPause = new System.Windows.Forms.PictureBox();
            primaryHoverPause = new System.Windows.Forms.PictureBox();
            primaryDisabledPause = new System.Windows.Forms.PictureBox();
            primaryActivePause = new System.Windows.Forms.PictureBox();
            primaryNormalPlay = new System.Windows.Forms.PictureBox();
            primaryHoverPlay = new System.Windows.Forms.PictureBox();
            primaryDisabledPlay = new System.Windows.Forms.PictureBox();
            primaryActivePlay = new System.Windows.Forms.PictureBox();
            pictureBox22 = new System.Windows.Forms.PictureBox();
            pictureBox27 = new System.Windows.Forms.PictureBox();
            pictureBox28 = new System.Windows.Forms.PictureBox();
            pictureBox29 = new System.Windows.Forms.PictureBox();
            pictureBox30 = new System.Windows.Forms.PictureBox();
            pictureBox31 = new System.Windows.Forms.PictureBox();
            pictureBox32 = new System.Windows.Forms.PictureBox();
            picBookmarkRecord = new System.Windows.Forms.PictureBox();
            picBookmarkRecord_Disabled = new System.Windows.Forms.PictureBox();
            picBookmarkRecord_Disabled_F = new System.Windows.Forms.PictureBox();
            picBookmarkRecord_Disabled_Mo = new System.Windows.Forms.PictureBox();
            picBookmarkRecord_Disabled_Mo_F = new System.Windows.Forms.PictureBox();
            picBookmarkRecord_F = new System.Windows.Forms.PictureBox();
            picBookmarkRecord_Mo = new System.Windows.Forms.PictureBox();
            picBookmarkRecord_Mo_F = new System.Windows.Forms.PictureBox();
            picBookmarkRecord_Student2 = new System.Windows.Forms.PictureBox();
            picBookmarkRecord_Student2_F = new System.Windows.Forms.PictureBox();
            picBookmarkRecord_Student2_Mo = new System.Windows.Forms.PictureBox();
            picBookmarkRecord_Student2_Mo_F = new System.Windows.Forms.PictureBox();
            picButtonControl_VistaStandard_L = new System.Windows.Forms.PictureBox();
            picDVD_Player = new System.Windows.Forms.PictureBox();
            picDVD_Player_F = new System.Windows.Forms.PictureBox();
            picDVD_Player_Mo = new System.Windows.Forms.PictureBox();
            picDVD_Player_Mo_F = new System.Windows.Forms.PictureBox();
            picPopupMediumButtonTextureMedium1 = new System.Windows.Forms.PictureBox();
            picPopupMediumButtonTextureMedium2 = new System.Windows.Forms.PictureBox();
            picPopupMediumButtonTextureMedium3 = new System.Windows.Forms.PictureBox();
            picPopupMediumButtonTextureMedium4 = new System.Windows.Forms.PictureBox();
            picPopupMediumButtonTextureWide1 = new System.Windows.Forms.PictureBox();
            picPopupMediumButtonTextureWide2 = new System.Windows.Forms.PictureBox();
            picPopupMediumButtonTextureWide3 = new System.Windows.Forms.PictureBox();
            picPopupMediumButtonTextureWide4 = new System.Windows.Forms.PictureBox();
            picPopupSmallButtonTextureMedium1 = new System.Windows.Forms.PictureBox();
            picPopupSmallButtonTextureMedium2 = new System.Windows.Forms.PictureBox();
            picPopupSmallButtonTextureMedium3 = new System.Windows.Forms.PictureBox();
            picPopupSmallButtonTextureMedium4 = new System.Windows.Forms.PictureBox();
            picPopupSmallButtonTextureWide1 = new System.Windows.Forms.PictureBox();
            picPopupSmallButtonTextureWide2 = new System.Windows.Forms.PictureBox();
            picPopupSmallButtonTextureWide3 = new System.Windows.Forms.PictureBox();
            picPopupSmallButtonTextureWide4 = new System.Windows.Forms.PictureBox();
            picRedRoundableGreenMicIconEnumVar = new System.Windows.Forms.PictureBox();
            picRedRoundableRedMicIconEnumVar = new System.Windows.Forms.PictureBox();
            picRedRoundableRedMicOffIconEnumVar = new System.Windows.Forms.PictureBox();
            picSlider_Prog_Pause_Down = new System.Windows.Forms.PictureBox();
            picSlider_Prog_Pause_Down_First = new System.Windows.Forms.PictureBox();
            picSlider_Prog_Pause_Up = new System.Windows.Forms.PictureBox();
            picSlider_Prog_Pause_Up_First = new System.Windows.Forms.PictureBox();
            picSlider_Prog_Play_Down = new System.Windows.Forms.PictureBox();
            picSlider_Prog_Play_Down_First = new System.Windows.Forms.PictureBox();
            picSlider_Prog_Play_Up = new System.Windows.Forms.PictureBox();
            picSlider_Prog_Play_Up_First = new System.Windows.Forms.PictureBox();
            picSlider_Prog_Rec_Down = new System.Windows.Forms.PictureBox();
            picSlider_Prog_Rec_Down_First = new System.Windows.Forms.PictureBox();
            picSlider_Prog_Rec_Up = new System.Windows.Forms.PictureBox();
            picSlider_Prog_Rec_Up_First = new System.Windows.Forms.PictureBox();
            picSlider_Prog_Stop_Down = new System.Windows.Forms.PictureBox();
            picSlider_Prog_Stop_Down_First = new System.Windows.Forms.PictureBox();
            picSlider_Prog_Stop_Up = new System.Windows.Forms.PictureBox();
            picSlider_Prog_Stop_Up_First = new System.Windows.Forms.PictureBox();
            picSlider_Student_Pause_Down = new System.Windows.Forms.PictureBox();
            picSlider_Student_Pause_Down_First = new System.Windows.Forms.PictureBox();
            picSlider_Student_Pause_Up = new System.Windows.Forms.PictureBox();
            picSlider_Student_Pause_Up_First = new System.Windows.Forms.PictureBox();
            picSlider_Student_Play_Down = new System.Windows.Forms.PictureBox();
            picSlider_Student_Play_Down_First = new System.Windows.Forms.PictureBox();
            picSlider_Student_Play_Up = new System.Windows.Forms.PictureBox();
            picSlider_Student_Play_Up_First = new System.Windows.Forms.PictureBox();
            picSlider_Student_Rec_Down = new System.Windows.Forms.PictureBox();
            picSlider_Student_Rec_Down_First = new System.Windows.Forms.PictureBox();
            picSlider_Student_Rec_Up = new System.Windows.Forms.PictureBox();
            picSlider_Student_Rec_Up_First = new System.Windows.Forms.PictureBox();
            picSlider_Student_Stop_Down = new System.Windows.Forms.PictureBox();
            picSlider_Student_Stop_Down_First = new System.Windows.Forms.PictureBox();
            picSlider_Student_Stop_Up = new System.Windows.Forms.PictureBox();
            picSlider_Student_Stop_Up_First = new System.Windows.Forms.PictureBox();
            picSpeak = new System.Windows.Forms.PictureBox();
            picSpeak_Disabled = new System.Windows.Forms.PictureBox();
            picSpeak_Disabled_F = new System.Windows.Forms.PictureBox();
            picSpeak_Disabled_Mo = new System.Windows.Forms.PictureBox();
            picSpeak_Disabled_Mo_F = new System.Windows.Forms.PictureBox();
            picSpeak_F = new System.Windows.Forms.PictureBox();
            picSpeak_Mo = new System.Windows.Forms.PictureBox();
            picSpeak_Mo_F = new System.Windows.Forms.PictureBox();
            picSpeak_Student_Record = new System.Windows.Forms.PictureBox();
            picSpeak_Student_Record_F = new System.Windows.Forms.PictureBox();
            picSpeak_Student_Record_Mo = new System.Windows.Forms.PictureBox();
            picSpeak_Student_Record_Mo_F = new System.Windows.Forms.PictureBox();
            picVoiceMixbar64_Slider = new System.Windows.Forms.PictureBox();
            picVoiceMixbar64_Slider_over = new System.Windows.Forms.PictureBox();
            picVoiceMixbar64_Slider_pressed = new System.Windows.Forms.PictureBox();
            picattach = new System.Windows.Forms.PictureBox();
            picattach_newfile = new System.Windows.Forms.PictureBox();
            picattach_over = new System.Windows.Forms.PictureBox();
            picattach_pressed = new System.Windows.Forms.PictureBox();
            picaudio1 = new System.Windows.Forms.PictureBox();
            picaudio1_disable = new System.Windows.Forms.PictureBox();
            picaudio1_off = new System.Windows.Forms.PictureBox();
            picaudio1_on = new System.Windows.Forms.PictureBox();
            picaudio2 = new System.Windows.Forms.PictureBox();
            picaudio2_disable = new System.Windows.Forms.PictureBox();
            picaudio2_off = new System.Windows.Forms.PictureBox();
            picaudio2_on = new System.Windows.Forms.PictureBox();
            picaudio3 = new System.Windows.Forms.PictureBox();
            picaudio3_disable = new System.Windows.Forms.PictureBox();
            picaudio3_off = new System.Windows.Forms.PictureBox();
            picaudio3_on = new System.Windows.Forms.PictureBox();
            picclose = new System.Windows.Forms.PictureBox();
            picclose_disable = new System.Windows.Forms.PictureBox();
            picclose_on = new System.Windows.Forms.PictureBox();
            picclose_pb = new System.Windows.Forms.PictureBox();
            pichot_norm = new System.Windows.Forms.PictureBox();
            pichot_norm_on = new System.Windows.Forms.PictureBox();
            pichot_norm_pb = new System.Windows.Forms.PictureBox();
            pichot_norm_pb_d = new System.Windows.Forms.PictureBox();
            pickey_opened = new System.Windows.Forms.PictureBox();
            piclogossissa_app_off_w = new System.Windows.Forms.PictureBox();
            piclogossissa_app_onpb_w = new System.Windows.Forms.PictureBox();
            piclogossissa_app_w = new System.Windows.Forms.PictureBox();
            piclooking_norm = new System.Windows.Forms.PictureBox();
            piclooking_norm_on = new System.Windows.Forms.PictureBox();
            piclooking_norm_pb = new System.Windows.Forms.PictureBox();
            piclooking_norm_pb_d = new System.Windows.Forms.PictureBox();
            picmagnifier1 = new System.Windows.Forms.PictureBox();
            picmagnifier1_disabled = new System.Windows.Forms.PictureBox();
            picmagnifier1_on = new System.Windows.Forms.PictureBox();
            picmagnifier1_pb = new System.Windows.Forms.PictureBox();
            picmic_speak = new System.Windows.Forms.PictureBox();
            picmic_talk = new System.Windows.Forms.PictureBox();
            picmic_talk_speak = new System.Windows.Forms.PictureBox();
            picnetwork_bad = new System.Windows.Forms.PictureBox();
            picout_disable_pb = new System.Windows.Forms.PictureBox();
            picout_on_pb = new System.Windows.Forms.PictureBox();
            picout_pb = new System.Windows.Forms.PictureBox();
            picout_pressed_pb = new System.Windows.Forms.PictureBox();
            picrec_disabled_button = new System.Windows.Forms.PictureBox();
            picrec_norm_button = new System.Windows.Forms.PictureBox();
            picrec_norm_over_button = new System.Windows.Forms.PictureBox();
            picrec_norm_pb_button = new System.Windows.Forms.PictureBox();
            picrec_paus_button = new System.Windows.Forms.PictureBox();
            picrec_paus_disabled_button = new System.Windows.Forms.PictureBox();
            picrec_paus_over_button = new System.Windows.Forms.PictureBox();
            picrec_paus_pb_button = new System.Windows.Forms.PictureBox();
            picrec_start_button = new System.Windows.Forms.PictureBox();
            picrec_start_disabled_button = new System.Windows.Forms.PictureBox();
            picrec_start_over_button = new System.Windows.Forms.PictureBox();
            picrec_start_pb_button = new System.Windows.Forms.PictureBox();
            picrec_stop_button = new System.Windows.Forms.PictureBox();
            picrec_stop_disabled_button = new System.Windows.Forms.PictureBox();
            picrec_stop_over_button = new System.Windows.Forms.PictureBox();
            picrec_stop_pb_button = new System.Windows.Forms.PictureBox();
            picset_pb = new System.Windows.Forms.PictureBox();
            picset_pb_dis = new System.Windows.Forms.PictureBox();
            picset_pb_onn_pb = new System.Windows.Forms.PictureBox();
            picset_pb_onn_pb_pb = new System.Windows.Forms.PictureBox();
            picset_pb_onn_pp = new System.Windows.Forms.PictureBox();
            picset_pb_onn_pp_dis = new System.Windows.Forms.PictureBox();
            picset_pb_onn_pp_pp = new System.Windows.Forms.PictureBox();
            picset_pb_onp = new System.Windows.Forms.PictureBox();
            picslides = new System.Windows.Forms.PictureBox();
            picslides_d = new System.Windows.Forms.PictureBox();
            picslides_hover = new System.Windows.Forms.PictureBox();
            picslides_mouse = new System.Windows.Forms.PictureBox();
            picslides_on = new System.Windows.Forms.PictureBox();
            picslides_on_hover = new System.Windows.Forms.PictureBox();
            picslides_on_html = new System.Windows.Forms.PictureBox();
            picslides_pressed = new System.Windows.Forms.PictureBox();
            pictool_repeat = new System.Windows.Forms.PictureBox();
            pictool_repeatd = new System.Windows.Forms.PictureBox();
            pictool_repeatonn = new System.Windows.Forms.PictureBox();
            pictool_repeatonpb = new System.Windows.Forms.PictureBox();
            pictool_repeatonpb_d = new System.Windows.Forms.PictureBox();
            pictool_repeatonpb_onn = new System.Windows.Forms.PictureBox();
            pictool_repeatonpb_p = new System.Windows.Forms.PictureBox();
            pictool_repeatp = new System.Windows.Forms.PictureBox();
            picwind_microbg = new System.Windows.Forms.PictureBox();
            picwind_microbg_disable = new System.Windows.Forms.PictureBox();
            picwind_microbg_nof = new System.Windows.Forms.PictureBox();
            picwind_microbg_on = new System.Windows.Forms.PictureBox();
            picwind_microbg_on_disable = new System.Windows.Forms.PictureBox();
            picwind_microbg_on_over = new System.Windows.Forms.PictureBox();
            picwind_microbg_on_pressed = new System.Windows.Forms.PictureBox();
            picwind_microbg_over = new System.Windows.Forms.PictureBox();
            picwind_microbg_pressed = new System.Windows.Forms.PictureBox();
            picwind_next = new System.Windows.Forms.PictureBox();
            picwind_next_disable = new System.Windows.Forms.PictureBox();
            picwind_next_on = new System.Windows.Forms.PictureBox();
            picwind_next_on_over = new System.Windows.Forms.PictureBox();
            picwind_next_on_pressed = new System.Windows.Forms.PictureBox();
            picwind_next_over = new System.Windows.Forms.PictureBox();
            picwind_next_pressed = new System.Windows.Forms.PictureBox();
            picwind_puff2_ff = new System.Windows.Forms.PictureBox();
            picwind_puff2_ff_disable = new System.Windows.Forms.PictureBox();
            picwind_puff2_ff_over = new System.Windows.Forms.PictureBox();
            picwind_puff2_ff_pressed = new System.Windows.Forms.PictureBox();
            picwind_puff2_pause = new System.Windows.Forms.PictureBox();
            picwind_puff2_play = new System.Windows.Forms.PictureBox();
            picwind_puff2_play_over = new System.Windows.Forms.PictureBox();
            picwind_puff2_rew = new System.Windows.Forms.PictureBox();
            picwind_puff2_rew_disable = new System.Windows.Forms.PictureBox();
            picwind_puff2_rew_over = new System.Windows.Forms.PictureBox();
            picwind_puff2_rew_pressed = new System.Windows.Forms.PictureBox();
            picwind_puff2_stop = new System.Windows.Forms.PictureBox();
            picwind_time_c = new System.Windows.Forms.PictureBox();
            picwind_time_cd = new System.Windows.Forms.PictureBox();
            picwind_time_he = new System.Windows.Forms.PictureBox();
            picwind_time_hed = new System.Windows.Forms.PictureBox();
            picwind_time_l = new System.Windows.Forms.PictureBox();
            picwind_time_ld = new System.Windows.Forms.PictureBox();
            picwind_time_r = new System.Windows.Forms.PictureBox();
            picwind_time_rd = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(picRightArrowP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBMLeftArrowP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRightArrowH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBMLeftArrowH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBMMarkP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBMMarkH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBMMarkE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBMHalfMarkRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBMHalfMarkLEft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBMAreaEmpty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRightArrowD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRightArrowE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBMLeftArrowD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBMLeftArrowE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picClearButtonDisabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picClearButtonDP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picClearButtonDH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picClearButtonDE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picClearButtonUP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picClearButtonUH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picClearButtonUE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picVolumeSliderD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picVolumeSliderH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picVolumeSlider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picTeacherControlGray)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picModelStudentGray)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picIntercomGray)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox162)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox161)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox160)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox159)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox158)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox157)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox156)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picGrayButtonUE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox146)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox145)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox144)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox143)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox142)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox141)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox140)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox139)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox195)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox194)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox193)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox192)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox191)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox190)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox189)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox188)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox171)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox170)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox169)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox168)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox167)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox166)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox165)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox164)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRecapButtonDD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRecapButtonDP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRecapButtonDH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRecapButtonDE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRecapButtonUD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRecapButtonUP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRecapButtonUH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRecapButtonUE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRepeatButtonDD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRepeatButtonDP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRepeatButtonDH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRepeatButtonDE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRepeatButtonUD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRepeatButtonUP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRepeatButtonUH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRepeatButtonUE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBMArea)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox118)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox117)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox116)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox115)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox110)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox109)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox108)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox107)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox106)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox105)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox104)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox103)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox102)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox101)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox100)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox99)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox98)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox97)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox96)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox95)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox94)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox93)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox92)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picPlayButtonUpEnabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox216)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox215)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox214)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox213)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox163)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picMuteUP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picMuteUH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picMuteUE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox154)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox153)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox152)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picCloseLessonFilesButtonUE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox150)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox149)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox148)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picOpenLessonFilesButtonUE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox131)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox132)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox133)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picGroupFilesButtonUE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox135)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox136)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox137)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picMyFilesButtonUE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox127)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox128)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox129)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox130)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox123)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox124)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox125)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox126)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox122)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox121)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox120)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox119)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picAboutLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSplashLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picApplicationLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox114)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox113)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox112)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox111)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox226)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox227)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox228)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox229)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox225)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox224)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox223)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox222)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox234)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox235)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox233)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox232)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox231)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox230)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox211)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox210)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox209)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox208)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox207)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox206)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox205)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox204)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox203)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox202)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox201)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox200)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox199)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox198)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox197)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox196)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox187)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox186)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox185)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox184)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox183)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox182)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox181)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox180)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox179)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox178)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox177)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox176)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox175)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox174)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox173)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox172)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox267)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox266)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox265)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox264)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox263)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox262)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox261)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox260)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox259)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox258)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox257)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox256)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox255)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox254)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox253)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox252)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox251)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox250)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox249)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox248)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox247)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox246)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox245)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox244)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox240)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox241)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox242)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox243)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox239)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox238)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox237)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox236)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox268)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox269)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox270)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox283)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox284)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox285)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox286)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox45)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox46)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox66)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox67)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox212)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox271)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox272)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox273)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox274)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox275)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox276)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox277)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRepeatButtonDE2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox280)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox281)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox287)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox288)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox289)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox290)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox291)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox292)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox293)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox294)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox295)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox296)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox297)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox298)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox299)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox300)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox301)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox302)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox303)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox304)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox305)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picMarkToSpeakUE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxBold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxItalic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxUnderline)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox20)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(WWW_REC_UP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(WWW_REC_HOVER)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(WWW_REC_PRESSED)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(AUX_REC_UP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(AUX_REC_HOVER)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(AUX_REC_PRESSED)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(WWW_REC_DISABLED)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(AUX_REC_DISABLED)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryNormalStop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryHoverStop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryDisabledStop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryActiveStop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryNormalOpen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryHoverOpen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryDisabledOpen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryActiveOpen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryNormalSave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryHoverSave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryDisabledSave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryActiveSave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryNormalRec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryHoverRec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryDisabledRec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryActiveRec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryNormalPause)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryHoverPause)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryDisabledPause)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryActivePause)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryNormalPlay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryHoverPlay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryDisabledPlay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(primaryActivePlay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox22)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox27)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox28)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox29)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox30)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox31)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox32)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_Disabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_Disabled_F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_Disabled_Mo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_Disabled_Mo_F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_Mo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_Mo_F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_Student2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_Student2_F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_Student2_Mo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_Student2_Mo_F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picButtonControl_VistaStandard_L)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picDVD_Player)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picDVD_Player_F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picDVD_Player_Mo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picDVD_Player_Mo_F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupMediumButtonTextureMedium1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupMediumButtonTextureMedium2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupMediumButtonTextureMedium3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupMediumButtonTextureMedium4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupMediumButtonTextureWide1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupMediumButtonTextureWide2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupMediumButtonTextureWide3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupMediumButtonTextureWide4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupSmallButtonTextureMedium1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupSmallButtonTextureMedium2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupSmallButtonTextureMedium3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupSmallButtonTextureMedium4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupSmallButtonTextureWide1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupSmallButtonTextureWide2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupSmallButtonTextureWide3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupSmallButtonTextureWide4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRedRoundableGreenMicIconEnumVar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRedRoundableRedMicIconEnumVar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picRedRoundableRedMicOffIconEnumVar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Pause_Down)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Pause_Down_First)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Pause_Up)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Pause_Up_First)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Play_Down)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Play_Down_First)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Play_Up)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Play_Up_First)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Rec_Down)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Rec_Down_First)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Rec_Up)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Rec_Up_First)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Stop_Down)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Stop_Down_First)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Stop_Up)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Stop_Up_First)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Pause_Down)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Pause_Down_First)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Pause_Up)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Pause_Up_First)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Play_Down)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Play_Down_First)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Play_Up)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Play_Up_First)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Rec_Down)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Rec_Down_First)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Rec_Up)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Rec_Up_First)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Stop_Down)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Stop_Down_First)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Stop_Up)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Stop_Up_First)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_Disabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_Disabled_F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_Disabled_Mo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_Disabled_Mo_F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_Mo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_Mo_F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_Student_Record)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_Student_Record_F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_Student_Record_Mo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_Student_Record_Mo_F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picVoiceMixbar64_Slider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picVoiceMixbar64_Slider_over)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picVoiceMixbar64_Slider_pressed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picattach)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picattach_newfile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picattach_over)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picattach_pressed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio1_disable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio1_off)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio1_on)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio2_disable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio2_off)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio2_on)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio3_disable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio3_off)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio3_on)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picclose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picclose_disable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picclose_on)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picclose_pb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pichot_norm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pichot_norm_on)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pichot_norm_pb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pichot_norm_pb_d)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pickey_opened)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(piclogossissa_app_off_w)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(piclogossissa_app_onpb_w)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(piclogossissa_app_w)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(piclooking_norm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(piclooking_norm_on)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(piclooking_norm_pb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(piclooking_norm_pb_d)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picmagnifier1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picmagnifier1_disabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picmagnifier1_on)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picmagnifier1_pb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picmic_speak)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picmic_talk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picmic_talk_speak)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picnetwork_bad)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picout_disable_pb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picout_on_pb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picout_pb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picout_pressed_pb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_disabled_button)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_norm_button)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_norm_over_button)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_norm_pb_button)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_paus_button)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_paus_disabled_button)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_paus_over_button)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_paus_pb_button)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_start_button)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_start_disabled_button)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_start_over_button)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_start_pb_button)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_stop_button)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_stop_disabled_button)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_stop_over_button)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_stop_pb_button)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picset_pb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picset_pb_dis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picset_pb_onn_pb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picset_pb_onn_pb_pb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picset_pb_onn_pp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picset_pb_onn_pp_dis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picset_pb_onn_pp_pp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picset_pb_onp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picslides)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picslides_d)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picslides_hover)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picslides_mouse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picslides_on)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picslides_on_hover)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picslides_on_html)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picslides_pressed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictool_repeat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictool_repeatd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictool_repeatonn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictool_repeatonpb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictool_repeatonpb_d)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictool_repeatonpb_onn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictool_repeatonpb_p)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictool_repeatp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_microbg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_microbg_disable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_microbg_nof)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_microbg_on)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_microbg_on_disable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_microbg_on_over)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_microbg_on_pressed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_microbg_over)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_microbg_pressed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_next)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_next_disable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_next_on)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_next_on_over)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_next_on_pressed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_next_over)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_next_pressed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_ff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_ff_disable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_ff_over)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_ff_pressed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_pause)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_play)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_play_over)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_rew)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_rew_disable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_rew_over)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_rew_pressed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_stop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_time_c)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_time_cd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_time_he)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_time_hed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_time_l)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_time_ld)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_time_r)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_time_rd)).BeginInit();
            SuspendLayout();
            // 
            // picRightArrowP
            // 
            picRightArrowP.Image = (Image)resources.GetObject("pictureBox89.Image");
            picRightArrowP.Location = new Point(872, 768);
            picRightArrowP.Name = "pictureBox89";
            picRightArrowP.Size = new Size(6, 11);
            picRightArrowP.TabIndex = 270;
            picRightArrowP.TabStop = false;
            // 
            // picBMLeftArrowP
            // 
            picBMLeftArrowP.Image = (Image)resources.GetObject("pictureBox90.Image");
            picBMLeftArrowP.Location = new Point(856, 768);
            picBMLeftArrowP.Name = "pictureBox90";
            picBMLeftArrowP.Size = new Size(6, 11);
            picBMLeftArrowP.TabIndex = 269;
            picBMLeftArrowP.TabStop = false;
            // 
            // picRightArrowH
            // 
            picRightArrowH.Image = (Image)resources.GetObject("pictureBox87.Image");
            picRightArrowH.Location = new Point(872, 752);
            picRightArrowH.Name = "pictureBox87";
            picRightArrowH.Size = new Size(6, 11);
            picRightArrowH.TabIndex = 268;
            picRightArrowH.TabStop = false;
            // 
            // picBMLeftArrowH
            // 
            picBMLeftArrowH.Image = (Image)resources.GetObject("pictureBox88.Image");
            picBMLeftArrowH.Location = new Point(856, 752);
            picBMLeftArrowH.Name = "pictureBox88";
            picBMLeftArrowH.Size = new Size(6, 11);
            picBMLeftArrowH.TabIndex = 267;
            picBMLeftArrowH.TabStop = false;
            // 
            // picBMMarkP
            // 
            picBMMarkP.Image = (Image)resources.GetObject("pictureBox86.Image");
            picBMMarkP.Location = new Point(904, 808);
            picBMMarkP.Name = "pictureBox86";
            picBMMarkP.Size = new Size(21, 16);
            picBMMarkP.TabIndex = 266;
            picBMMarkP.TabStop = false;
            // 
            // picBMMarkH
            // 
            picBMMarkH.Image = (Image)resources.GetObject("pictureBox85.Image");
            picBMMarkH.Location = new Point(904, 792);
            picBMMarkH.Name = "pictureBox85";
            picBMMarkH.Size = new Size(21, 16);
            picBMMarkH.TabIndex = 265;
            picBMMarkH.TabStop = false;
            // 
            // picBMMarkE
            // 
            picBMMarkE.Image = (Image)resources.GetObject("pictureBox84.Image");
            picBMMarkE.Location = new Point(904, 776);
            picBMMarkE.Name = "pictureBox84";
            picBMMarkE.Size = new Size(21, 16);
            picBMMarkE.TabIndex = 264;
            picBMMarkE.TabStop = false;
            // 
            // picBMHalfMarkRight
            // 
            picBMHalfMarkRight.Image = (Image)resources.GetObject("pictureBox83.Image");
            picBMHalfMarkRight.Location = new Point(904, 760);
            picBMHalfMarkRight.Name = "pictureBox83";
            picBMHalfMarkRight.Size = new Size(10, 16);
            picBMHalfMarkRight.TabIndex = 263;
            picBMHalfMarkRight.TabStop = false;
            // 
            // picBMHalfMarkLEft
            // 
            picBMHalfMarkLEft.Image = (Image)resources.GetObject("pictureBox82.Image");
            picBMHalfMarkLEft.Location = new Point(904, 744);
            picBMHalfMarkLEft.Name = "pictureBox82";
            picBMHalfMarkLEft.Size = new Size(10, 16);
            picBMHalfMarkLEft.TabIndex = 262;
            picBMHalfMarkLEft.TabStop = false;
            // 
            // picBMAreaEmpty
            // 
            picBMAreaEmpty.Image = (Image)resources.GetObject("pictureBox80.Image");
            picBMAreaEmpty.Location = new Point(784, 904);
            picBMAreaEmpty.Name = "pictureBox80";
            picBMAreaEmpty.Size = new Size(156, 19);
            picBMAreaEmpty.TabIndex = 260;
            picBMAreaEmpty.TabStop = false;
            // 
            // picRightArrowD
            // 
            picRightArrowD.Image = (Image)resources.GetObject("pictureBox79.Image");
            picRightArrowD.Location = new Point(872, 784);
            picRightArrowD.Name = "pictureBox79";
            picRightArrowD.Size = new Size(6, 11);
            picRightArrowD.TabIndex = 259;
            picRightArrowD.TabStop = false;
            // 
            // picRightArrowE
            // 
            picRightArrowE.Image = (Image)resources.GetObject("pictureBox78.Image");
            picRightArrowE.Location = new Point(872, 736);
            picRightArrowE.Name = "pictureBox78";
            picRightArrowE.Size = new Size(6, 11);
            picRightArrowE.TabIndex = 258;
            picRightArrowE.TabStop = false;
            // 
            // picBMLeftArrowD
            // 
            picBMLeftArrowD.Image = (Image)resources.GetObject("pictureBox77.Image");
            picBMLeftArrowD.Location = new Point(856, 784);
            picBMLeftArrowD.Name = "pictureBox77";
            picBMLeftArrowD.Size = new Size(6, 11);
            picBMLeftArrowD.TabIndex = 257;
            picBMLeftArrowD.TabStop = false;
            // 
            // picBMLeftArrowE
            // 
            picBMLeftArrowE.Image = (Image)resources.GetObject("pictureBox76.Image");
            picBMLeftArrowE.Location = new Point(856, 736);
            picBMLeftArrowE.Name = "pictureBox76";
            picBMLeftArrowE.Size = new Size(6, 11);
            picBMLeftArrowE.TabIndex = 256;
            picBMLeftArrowE.TabStop = false;
            // 
            // picClearButtonDisabled
            // 
            picClearButtonDisabled.Image = (Image)resources.GetObject("pictureBox75.Image");
            picClearButtonDisabled.Location = new Point(784, 880);
            picClearButtonDisabled.Name = "pictureBox75";
            picClearButtonDisabled.Size = new Size(64, 19);
            picClearButtonDisabled.TabIndex = 255;
            picClearButtonDisabled.TabStop = false;
            // 
            // picClearButtonDP
            // 
            picClearButtonDP.Image = (Image)resources.GetObject("pictureBox74.Image");
            picClearButtonDP.Location = new Point(784, 856);
            picClearButtonDP.Name = "pictureBox74";
            picClearButtonDP.Size = new Size(64, 19);
            picClearButtonDP.TabIndex = 254;
            picClearButtonDP.TabStop = false;
            // 
            // picClearButtonDH
            // 
            picClearButtonDH.Image = (Image)resources.GetObject("pictureBox73.Image");
            picClearButtonDH.Location = new Point(784, 832);
            picClearButtonDH.Name = "pictureBox73";
            picClearButtonDH.Size = new Size(64, 19);
            picClearButtonDH.TabIndex = 253;
            picClearButtonDH.TabStop = false;
            // 
            // picClearButtonDE
            // 
            picClearButtonDE.Image = (Image)resources.GetObject("pictureBox72.Image");
            picClearButtonDE.Location = new Point(784, 808);
            picClearButtonDE.Name = "pictureBox72";
            picClearButtonDE.Size = new Size(64, 19);
            picClearButtonDE.TabIndex = 252;
            picClearButtonDE.TabStop = false;
            // 
            // picClearButtonUP
            // 
            picClearButtonUP.Image = (Image)resources.GetObject("pictureBox71.Image");
            picClearButtonUP.Location = new Point(784, 784);
            picClearButtonUP.Name = "pictureBox71";
            picClearButtonUP.Size = new Size(64, 19);
            picClearButtonUP.TabIndex = 251;
            picClearButtonUP.TabStop = false;
            // 
            // picClearButtonUH
            // 
            picClearButtonUH.Image = (Image)resources.GetObject("pictureBox70.Image");
            picClearButtonUH.Location = new Point(784, 760);
            picClearButtonUH.Name = "pictureBox70";
            picClearButtonUH.Size = new Size(64, 19);
            picClearButtonUH.TabIndex = 250;
            picClearButtonUH.TabStop = false;
            // 
            // picClearButtonUE
            // 
            picClearButtonUE.Image = (Image)resources.GetObject("pictureBox69.Image");
            picClearButtonUE.Location = new Point(784, 736);
            picClearButtonUE.Name = "pictureBox69";
            picClearButtonUE.Size = new Size(64, 19);
            picClearButtonUE.TabIndex = 249;
            picClearButtonUE.TabStop = false;
            // 
            // picVolumeSliderD
            // 
            picVolumeSliderD.Image = (Image)resources.GetObject("pictureBox26.Image");
            picVolumeSliderD.Location = new Point(40, 96);
            picVolumeSliderD.Name = "pictureBox26";
            picVolumeSliderD.Size = new Size(7, 13);
            picVolumeSliderD.TabIndex = 206;
            picVolumeSliderD.TabStop = false;
            // 
            // picVolumeSliderH
            // 
            picVolumeSliderH.Image = (Image)resources.GetObject("pictureBox25.Image");
            picVolumeSliderH.Location = new Point(24, 96);
            picVolumeSliderH.Name = "pictureBox25";
            picVolumeSliderH.Size = new Size(7, 13);
            picVolumeSliderH.TabIndex = 205;
            picVolumeSliderH.TabStop = false;
            // 
            // picVolumeSlider
            // 
            picVolumeSlider.Image = (Image)resources.GetObject("pictureBox24.Image");
            picVolumeSlider.Location = new Point(8, 96);
            picVolumeSlider.Name = "pictureBox24";
            picVolumeSlider.Size = new Size(7, 13);
            picVolumeSlider.TabIndex = 204;
            picVolumeSlider.TabStop = false;
            // 
            // picTeacherControlGray
            // 
            picTeacherControlGray.Image = (Image)resources.GetObject("pictureBox23.Image");
            picTeacherControlGray.Location = new Point(88, 144);
            picTeacherControlGray.Name = "pictureBox23";
            picTeacherControlGray.Size = new Size(20, 23);
            picTeacherControlGray.TabIndex = 203;
            picTeacherControlGray.TabStop = false;
            // 
            // picModelStudentGray
            // 
            picModelStudentGray.Image = (Image)resources.GetObject("pictureBox21.Image");
            picModelStudentGray.Location = new Point(48, 144);
            picModelStudentGray.Name = "pictureBox21";
            picModelStudentGray.Size = new Size(28, 21);
            picModelStudentGray.TabIndex = 201;
            picModelStudentGray.TabStop = false;
            // 
            // picIntercomGray
            // 
            picIntercomGray.Image = (Image)resources.GetObject("pictureBox19.Image");
            picIntercomGray.Location = new Point(8, 144);
            picIntercomGray.Name = "pictureBox19";
            picIntercomGray.Size = new Size(28, 21);
            picIntercomGray.TabIndex = 199;
            picIntercomGray.TabStop = false;
            // 
            // pictureBox162
            // 
            pictureBox162.Image = (Image)resources.GetObject("pictureBox162.Image");
            pictureBox162.Location = new Point(920, 168);
            pictureBox162.Name = "pictureBox162";
            pictureBox162.Size = new Size(83, 21);
            pictureBox162.TabIndex = 342;
            pictureBox162.TabStop = false;
            // 
            // pictureBox161
            // 
            pictureBox161.Image = (Image)resources.GetObject("pictureBox161.Image");
            pictureBox161.Location = new Point(920, 144);
            pictureBox161.Name = "pictureBox161";
            pictureBox161.Size = new Size(83, 21);
            pictureBox161.TabIndex = 341;
            pictureBox161.TabStop = false;
            // 
            // pictureBox160
            // 
            pictureBox160.Image = (Image)resources.GetObject("pictureBox160.Image");
            pictureBox160.Location = new Point(920, 120);
            pictureBox160.Name = "pictureBox160";
            pictureBox160.Size = new Size(83, 21);
            pictureBox160.TabIndex = 340;
            pictureBox160.TabStop = false;
            // 
            // pictureBox159
            // 
            pictureBox159.Image = (Image)resources.GetObject("pictureBox159.Image");
            pictureBox159.Location = new Point(920, 96);
            pictureBox159.Name = "pictureBox159";
            pictureBox159.Size = new Size(83, 21);
            pictureBox159.TabIndex = 339;
            pictureBox159.TabStop = false;
            // 
            // pictureBox158
            // 
            pictureBox158.Image = (Image)resources.GetObject("pictureBox158.Image");
            pictureBox158.Location = new Point(920, 72);
            pictureBox158.Name = "pictureBox158";
            pictureBox158.Size = new Size(83, 21);
            pictureBox158.TabIndex = 338;
            pictureBox158.TabStop = false;
            // 
            // pictureBox157
            // 
            pictureBox157.Image = (Image)resources.GetObject("pictureBox157.Image");
            pictureBox157.Location = new Point(920, 48);
            pictureBox157.Name = "pictureBox157";
            pictureBox157.Size = new Size(83, 21);
            pictureBox157.TabIndex = 337;
            pictureBox157.TabStop = false;
            // 
            // pictureBox156
            // 
            pictureBox156.Image = (Image)resources.GetObject("pictureBox156.Image");
            pictureBox156.Location = new Point(920, 24);
            pictureBox156.Name = "pictureBox156";
            pictureBox156.Size = new Size(83, 21);
            pictureBox156.TabIndex = 336;
            pictureBox156.TabStop = false;
            // 
            // picGrayButtonUE
            // 
            picGrayButtonUE.Image = (Image)resources.GetObject("pictureBox155.Image");
            picGrayButtonUE.Location = new Point(920, 0);
            picGrayButtonUE.Name = "pictureBox155";
            picGrayButtonUE.Size = new Size(83, 21);
            picGrayButtonUE.TabIndex = 335;
            picGrayButtonUE.TabStop = false;
            // 
            // pictureBox146
            // 
            pictureBox146.Image = (Image)resources.GetObject("pictureBox146.Image");
            pictureBox146.Location = new Point(1088, 464);
            pictureBox146.Name = "pictureBox146";
            pictureBox146.Size = new Size(16, 24);
            pictureBox146.TabIndex = 350;
            pictureBox146.TabStop = false;
            // 
            // pictureBox145
            // 
            pictureBox145.Image = (Image)resources.GetObject("pictureBox145.Image");
            pictureBox145.Location = new Point(1088, 432);
            pictureBox145.Name = "pictureBox145";
            pictureBox145.Size = new Size(16, 24);
            pictureBox145.TabIndex = 349;
            pictureBox145.TabStop = false;
            // 
            // pictureBox144
            // 
            pictureBox144.Image = (Image)resources.GetObject("pictureBox144.Image");
            pictureBox144.Location = new Point(1088, 400);
            pictureBox144.Name = "pictureBox144";
            pictureBox144.Size = new Size(16, 24);
            pictureBox144.TabIndex = 348;
            pictureBox144.TabStop = false;
            // 
            // pictureBox143
            // 
            pictureBox143.Image = (Image)resources.GetObject("pictureBox143.Image");
            pictureBox143.Location = new Point(1088, 368);
            pictureBox143.Name = "pictureBox143";
            pictureBox143.Size = new Size(16, 24);
            pictureBox143.TabIndex = 347;
            pictureBox143.TabStop = false;
            // 
            // pictureBox142
            // 
            pictureBox142.Image = (Image)resources.GetObject("pictureBox142.Image");
            pictureBox142.Location = new Point(1088, 336);
            pictureBox142.Name = "pictureBox142";
            pictureBox142.Size = new Size(16, 24);
            pictureBox142.TabIndex = 346;
            pictureBox142.TabStop = false;
            // 
            // pictureBox141
            // 
            pictureBox141.Image = (Image)resources.GetObject("pictureBox141.Image");
            pictureBox141.Location = new Point(1088, 304);
            pictureBox141.Name = "pictureBox141";
            pictureBox141.Size = new Size(16, 24);
            pictureBox141.TabIndex = 345;
            pictureBox141.TabStop = false;
            // 
            // pictureBox140
            // 
            pictureBox140.Image = (Image)resources.GetObject("pictureBox140.Image");
            pictureBox140.Location = new Point(1088, 272);
            pictureBox140.Name = "pictureBox140";
            pictureBox140.Size = new Size(16, 24);
            pictureBox140.TabIndex = 344;
            pictureBox140.TabStop = false;
            // 
            // pictureBox139
            // 
            pictureBox139.Image = (Image)resources.GetObject("pictureBox139.Image");
            pictureBox139.Location = new Point(1088, 240);
            pictureBox139.Name = "pictureBox139";
            pictureBox139.Size = new Size(16, 24);
            pictureBox139.TabIndex = 343;
            pictureBox139.TabStop = false;
            // 
            // pictureBox195
            // 
            pictureBox195.Image = (Image)resources.GetObject("pictureBox195.Image");
            pictureBox195.Location = new Point(1168, 440);
            pictureBox195.Name = "pictureBox195";
            pictureBox195.Size = new Size(9, 10);
            pictureBox195.TabIndex = 416;
            pictureBox195.TabStop = false;
            // 
            // pictureBox194
            // 
            pictureBox194.Image = (Image)resources.GetObject("pictureBox194.Image");
            pictureBox194.Location = new Point(1168, 416);
            pictureBox194.Name = "pictureBox194";
            pictureBox194.Size = new Size(9, 10);
            pictureBox194.TabIndex = 415;
            pictureBox194.TabStop = false;
            // 
            // pictureBox193
            // 
            pictureBox193.Image = (Image)resources.GetObject("pictureBox193.Image");
            pictureBox193.Location = new Point(1168, 392);
            pictureBox193.Name = "pictureBox193";
            pictureBox193.Size = new Size(9, 10);
            pictureBox193.TabIndex = 414;
            pictureBox193.TabStop = false;
            // 
            // pictureBox192
            // 
            pictureBox192.Image = (Image)resources.GetObject("pictureBox192.Image");
            pictureBox192.Location = new Point(1168, 368);
            pictureBox192.Name = "pictureBox192";
            pictureBox192.Size = new Size(9, 10);
            pictureBox192.TabIndex = 413;
            pictureBox192.TabStop = false;
            // 
            // pictureBox191
            // 
            pictureBox191.Image = (Image)resources.GetObject("pictureBox191.Image");
            pictureBox191.Location = new Point(1144, 336);
            pictureBox191.Name = "pictureBox191";
            pictureBox191.Size = new Size(6, 20);
            pictureBox191.TabIndex = 412;
            pictureBox191.TabStop = false;
            // 
            // pictureBox190
            // 
            pictureBox190.Image = (Image)resources.GetObject("pictureBox190.Image");
            pictureBox190.Location = new Point(1144, 304);
            pictureBox190.Name = "pictureBox190";
            pictureBox190.Size = new Size(6, 20);
            pictureBox190.TabIndex = 411;
            pictureBox190.TabStop = false;
            // 
            // pictureBox189
            // 
            pictureBox189.Image = (Image)resources.GetObject("pictureBox189.Image");
            pictureBox189.Location = new Point(1144, 272);
            pictureBox189.Name = "pictureBox189";
            pictureBox189.Size = new Size(6, 20);
            pictureBox189.TabIndex = 410;
            pictureBox189.TabStop = false;
            // 
            // pictureBox188
            // 
            pictureBox188.Image = (Image)resources.GetObject("pictureBox188.Image");
            pictureBox188.Location = new Point(1144, 240);
            pictureBox188.Name = "pictureBox188";
            pictureBox188.Size = new Size(6, 20);
            pictureBox188.TabIndex = 409;
            pictureBox188.TabStop = false;
            // 
            // pictureBox171
            // 
            pictureBox171.Image = (Image)resources.GetObject("pictureBox171.Image");
            pictureBox171.Location = new Point(1168, 336);
            pictureBox171.Name = "pictureBox171";
            pictureBox171.Size = new Size(9, 10);
            pictureBox171.TabIndex = 408;
            pictureBox171.TabStop = false;
            // 
            // pictureBox170
            // 
            pictureBox170.Image = (Image)resources.GetObject("pictureBox170.Image");
            pictureBox170.Location = new Point(1168, 304);
            pictureBox170.Name = "pictureBox170";
            pictureBox170.Size = new Size(9, 10);
            pictureBox170.TabIndex = 407;
            pictureBox170.TabStop = false;
            // 
            // pictureBox169
            // 
            pictureBox169.Image = (Image)resources.GetObject("pictureBox169.Image");
            pictureBox169.Location = new Point(1168, 272);
            pictureBox169.Name = "pictureBox169";
            pictureBox169.Size = new Size(9, 10);
            pictureBox169.TabIndex = 406;
            pictureBox169.TabStop = false;
            // 
            // pictureBox168
            // 
            pictureBox168.Image = (Image)resources.GetObject("pictureBox168.Image");
            pictureBox168.Location = new Point(1168, 240);
            pictureBox168.Name = "pictureBox168";
            pictureBox168.Size = new Size(9, 10);
            pictureBox168.TabIndex = 405;
            pictureBox168.TabStop = false;
            // 
            // pictureBox167
            // 
            pictureBox167.Image = (Image)resources.GetObject("pictureBox167.Image");
            pictureBox167.Location = new Point(1128, 336);
            pictureBox167.Name = "pictureBox167";
            pictureBox167.Size = new Size(6, 20);
            pictureBox167.TabIndex = 404;
            pictureBox167.TabStop = false;
            // 
            // pictureBox166
            // 
            pictureBox166.Image = (Image)resources.GetObject("pictureBox166.Image");
            pictureBox166.Location = new Point(1128, 304);
            pictureBox166.Name = "pictureBox166";
            pictureBox166.Size = new Size(6, 20);
            pictureBox166.TabIndex = 403;
            pictureBox166.TabStop = false;
            // 
            // pictureBox165
            // 
            pictureBox165.Image = (Image)resources.GetObject("pictureBox165.Image");
            pictureBox165.Location = new Point(1128, 272);
            pictureBox165.Name = "pictureBox165";
            pictureBox165.Size = new Size(6, 20);
            pictureBox165.TabIndex = 402;
            pictureBox165.TabStop = false;
            // 
            // pictureBox164
            // 
            pictureBox164.Image = (Image)resources.GetObject("pictureBox164.Image");
            pictureBox164.Location = new Point(1128, 240);
            pictureBox164.Name = "pictureBox164";
            pictureBox164.Size = new Size(6, 20);
            pictureBox164.TabIndex = 401;
            pictureBox164.TabStop = false;
            // 
            // picRecapButtonDD
            // 
            picRecapButtonDD.Image = (Image)resources.GetObject("pictureBox58.Image");
            picRecapButtonDD.Location = new Point(704, 464);
            picRecapButtonDD.Name = "pictureBox58";
            picRecapButtonDD.Size = new Size(29, 29);
            picRecapButtonDD.TabIndex = 432;
            picRecapButtonDD.TabStop = false;
            // 
            // picRecapButtonDP
            // 
            picRecapButtonDP.Image = (Image)resources.GetObject("pictureBox59.Image");
            picRecapButtonDP.Location = new Point(704, 432);
            picRecapButtonDP.Name = "pictureBox59";
            picRecapButtonDP.Size = new Size(29, 29);
            picRecapButtonDP.TabIndex = 431;
            picRecapButtonDP.TabStop = false;
            // 
            // picRecapButtonDH
            // 
            picRecapButtonDH.Image = (Image)resources.GetObject("pictureBox60.Image");
            picRecapButtonDH.Location = new Point(704, 400);
            picRecapButtonDH.Name = "pictureBox60";
            picRecapButtonDH.Size = new Size(29, 29);
            picRecapButtonDH.TabIndex = 430;
            picRecapButtonDH.TabStop = false;
            // 
            // picRecapButtonDE
            // 
            picRecapButtonDE.Image = (Image)resources.GetObject("pictureBox61.Image");
            picRecapButtonDE.Location = new Point(704, 368);
            picRecapButtonDE.Name = "pictureBox61";
            picRecapButtonDE.Size = new Size(29, 29);
            picRecapButtonDE.TabIndex = 429;
            picRecapButtonDE.TabStop = false;
            // 
            // picRecapButtonUD
            // 
            picRecapButtonUD.Image = (Image)resources.GetObject("pictureBox62.Image");
            picRecapButtonUD.Location = new Point(704, 336);
            picRecapButtonUD.Name = "pictureBox62";
            picRecapButtonUD.Size = new Size(29, 29);
            picRecapButtonUD.TabIndex = 428;
            picRecapButtonUD.TabStop = false;
            // 
            // picRecapButtonUP
            // 
            picRecapButtonUP.Image = (Image)resources.GetObject("pictureBox63.Image");
            picRecapButtonUP.Location = new Point(704, 304);
            picRecapButtonUP.Name = "pictureBox63";
            picRecapButtonUP.Size = new Size(29, 29);
            picRecapButtonUP.TabIndex = 427;
            picRecapButtonUP.TabStop = false;
            // 
            // picRecapButtonUH
            // 
            picRecapButtonUH.Image = (Image)resources.GetObject("pictureBox64.Image");
            picRecapButtonUH.Location = new Point(704, 272);
            picRecapButtonUH.Name = "pictureBox64";
            picRecapButtonUH.Size = new Size(29, 29);
            picRecapButtonUH.TabIndex = 426;
            picRecapButtonUH.TabStop = false;
            // 
            // picRecapButtonUE
            // 
            picRecapButtonUE.Image = (Image)resources.GetObject("pictureBox65.Image");
            picRecapButtonUE.Location = new Point(704, 240);
            picRecapButtonUE.Name = "pictureBox65";
            picRecapButtonUE.Size = new Size(29, 29);
            picRecapButtonUE.TabIndex = 425;
            picRecapButtonUE.TabStop = false;
            // 
            // picRepeatButtonDD
            // 
            picRepeatButtonDD.Image = (Image)resources.GetObject("pictureBox54.Image");
            picRepeatButtonDD.Location = new Point(672, 464);
            picRepeatButtonDD.Name = "pictureBox54";
            picRepeatButtonDD.Size = new Size(29, 29);
            picRepeatButtonDD.TabIndex = 424;
            picRepeatButtonDD.TabStop = false;
            // 
            // picRepeatButtonDP
            // 
            picRepeatButtonDP.Image = (Image)resources.GetObject("pictureBox53.Image");
            picRepeatButtonDP.Location = new Point(672, 432);
            picRepeatButtonDP.Name = "pictureBox53";
            picRepeatButtonDP.Size = new Size(29, 29);
            picRepeatButtonDP.TabIndex = 423;
            picRepeatButtonDP.TabStop = false;
            // 
            // picRepeatButtonDH
            // 
            picRepeatButtonDH.Image = (Image)resources.GetObject("pictureBox52.Image");
            picRepeatButtonDH.Location = new Point(672, 400);
            picRepeatButtonDH.Name = "pictureBox52";
            picRepeatButtonDH.Size = new Size(29, 29);
            picRepeatButtonDH.TabIndex = 422;
            picRepeatButtonDH.TabStop = false;
            // 
            // picRepeatButtonDE
            // 
            picRepeatButtonDE.Image = (Image)resources.GetObject("pictureBox51.Image");
            picRepeatButtonDE.Location = new Point(672, 368);
            picRepeatButtonDE.Name = "pictureBox51";
            picRepeatButtonDE.Size = new Size(29, 29);
            picRepeatButtonDE.TabIndex = 421;
            picRepeatButtonDE.TabStop = false;
            // 
            // picRepeatButtonUD
            // 
            picRepeatButtonUD.Image = (Image)resources.GetObject("pictureBox50.Image");
            picRepeatButtonUD.Location = new Point(672, 336);
            picRepeatButtonUD.Name = "pictureBox50";
            picRepeatButtonUD.Size = new Size(29, 29);
            picRepeatButtonUD.TabIndex = 420;
            picRepeatButtonUD.TabStop = false;
            // 
            // picRepeatButtonUP
            // 
            picRepeatButtonUP.Image = (Image)resources.GetObject("pictureBox49.Image");
            picRepeatButtonUP.Location = new Point(672, 304);
            picRepeatButtonUP.Name = "pictureBox49";
            picRepeatButtonUP.Size = new Size(29, 29);
            picRepeatButtonUP.TabIndex = 419;
            picRepeatButtonUP.TabStop = false;
            // 
            // picRepeatButtonUH
            // 
            picRepeatButtonUH.Image = (Image)resources.GetObject("pictureBox48.Image");
            picRepeatButtonUH.Location = new Point(672, 272);
            picRepeatButtonUH.Name = "pictureBox48";
            picRepeatButtonUH.Size = new Size(29, 29);
            picRepeatButtonUH.TabIndex = 418;
            picRepeatButtonUH.TabStop = false;
            // 
            // picRepeatButtonUE
            // 
            picRepeatButtonUE.Image = (Image)resources.GetObject("pictureBox47.Image");
            picRepeatButtonUE.Location = new Point(672, 240);
            picRepeatButtonUE.Name = "pictureBox47";
            picRepeatButtonUE.Size = new Size(29, 29);
            picRepeatButtonUE.TabIndex = 417;
            picRepeatButtonUE.TabStop = false;
            // 
            // picBMArea
            // 
            picBMArea.Image = (Image)resources.GetObject("pictureBox81.Image");
            picBMArea.Location = new Point(784, 928);
            picBMArea.Name = "pictureBox81";
            picBMArea.Size = new Size(156, 19);
            picBMArea.TabIndex = 433;
            picBMArea.TabStop = false;
            // 
            // pictureBox118
            // 
            pictureBox118.Image = (Image)resources.GetObject("pictureBox118.Image");
            pictureBox118.Location = new Point(864, 360);
            pictureBox118.Name = "pictureBox118";
            pictureBox118.Size = new Size(40, 40);
            pictureBox118.TabIndex = 461;
            pictureBox118.TabStop = false;
            // 
            // pictureBox117
            // 
            pictureBox117.Image = (Image)resources.GetObject("pictureBox117.Image");
            pictureBox117.Location = new Point(864, 320);
            pictureBox117.Name = "pictureBox117";
            pictureBox117.Size = new Size(40, 40);
            pictureBox117.TabIndex = 460;
            pictureBox117.TabStop = false;
            // 
            // pictureBox116
            // 
            pictureBox116.Image = (Image)resources.GetObject("pictureBox116.Image");
            pictureBox116.Location = new Point(864, 280);
            pictureBox116.Name = "pictureBox116";
            pictureBox116.Size = new Size(40, 40);
            pictureBox116.TabIndex = 459;
            pictureBox116.TabStop = false;
            // 
            // pictureBox115
            // 
            pictureBox115.Image = (Image)resources.GetObject("pictureBox115.Image");
            pictureBox115.Location = new Point(864, 240);
            pictureBox115.Name = "pictureBox115";
            pictureBox115.Size = new Size(40, 40);
            pictureBox115.TabIndex = 458;
            pictureBox115.TabStop = false;
            // 
            // pictureBox110
            // 
            pictureBox110.Image = (Image)resources.GetObject("pictureBox110.Image");
            pictureBox110.Location = new Point(824, 360);
            pictureBox110.Name = "pictureBox110";
            pictureBox110.Size = new Size(40, 40);
            pictureBox110.TabIndex = 453;
            pictureBox110.TabStop = false;
            // 
            // pictureBox109
            // 
            pictureBox109.Image = (Image)resources.GetObject("pictureBox109.Image");
            pictureBox109.Location = new Point(824, 320);
            pictureBox109.Name = "pictureBox109";
            pictureBox109.Size = new Size(40, 40);
            pictureBox109.TabIndex = 452;
            pictureBox109.TabStop = false;
            // 
            // pictureBox108
            // 
            pictureBox108.Image = (Image)resources.GetObject("pictureBox108.Image");
            pictureBox108.Location = new Point(824, 280);
            pictureBox108.Name = "pictureBox108";
            pictureBox108.Size = new Size(40, 40);
            pictureBox108.TabIndex = 451;
            pictureBox108.TabStop = false;
            // 
            // pictureBox107
            // 
            pictureBox107.Image = (Image)resources.GetObject("pictureBox107.Image");
            pictureBox107.Location = new Point(824, 240);
            pictureBox107.Name = "pictureBox107";
            pictureBox107.Size = new Size(40, 40);
            pictureBox107.TabIndex = 450;
            pictureBox107.TabStop = false;
            // 
            // pictureBox106
            // 
            pictureBox106.Image = (Image)resources.GetObject("pictureBox106.Image");
            pictureBox106.Location = new Point(784, 520);
            pictureBox106.Name = "pictureBox106";
            pictureBox106.Size = new Size(40, 40);
            pictureBox106.TabIndex = 449;
            pictureBox106.TabStop = false;
            // 
            // pictureBox105
            // 
            pictureBox105.Image = (Image)resources.GetObject("pictureBox105.Image");
            pictureBox105.Location = new Point(784, 480);
            pictureBox105.Name = "pictureBox105";
            pictureBox105.Size = new Size(40, 40);
            pictureBox105.TabIndex = 448;
            pictureBox105.TabStop = false;
            // 
            // pictureBox104
            // 
            pictureBox104.Image = (Image)resources.GetObject("pictureBox104.Image");
            pictureBox104.Location = new Point(784, 440);
            pictureBox104.Name = "pictureBox104";
            pictureBox104.Size = new Size(40, 40);
            pictureBox104.TabIndex = 447;
            pictureBox104.TabStop = false;
            // 
            // pictureBox103
            // 
            pictureBox103.Image = (Image)resources.GetObject("pictureBox103.Image");
            pictureBox103.Location = new Point(784, 400);
            pictureBox103.Name = "pictureBox103";
            pictureBox103.Size = new Size(40, 40);
            pictureBox103.TabIndex = 446;
            pictureBox103.TabStop = false;
            // 
            // pictureBox102
            // 
            pictureBox102.Image = (Image)resources.GetObject("pictureBox102.Image");
            pictureBox102.Location = new Point(784, 360);
            pictureBox102.Name = "pictureBox102";
            pictureBox102.Size = new Size(40, 40);
            pictureBox102.TabIndex = 445;
            pictureBox102.TabStop = false;
            // 
            // pictureBox101
            // 
            pictureBox101.Image = (Image)resources.GetObject("pictureBox101.Image");
            pictureBox101.Location = new Point(784, 320);
            pictureBox101.Name = "pictureBox101";
            pictureBox101.Size = new Size(40, 40);
            pictureBox101.TabIndex = 444;
            pictureBox101.TabStop = false;
            // 
            // pictureBox100
            // 
            pictureBox100.Image = (Image)resources.GetObject("pictureBox100.Image");
            pictureBox100.Location = new Point(784, 280);
            pictureBox100.Name = "pictureBox100";
            pictureBox100.Size = new Size(40, 40);
            pictureBox100.TabIndex = 443;
            pictureBox100.TabStop = false;
            // 
            // pictureBox99
            // 
            pictureBox99.Image = (Image)resources.GetObject("pictureBox99.Image");
            pictureBox99.Location = new Point(784, 240);
            pictureBox99.Name = "pictureBox99";
            pictureBox99.Size = new Size(40, 40);
            pictureBox99.TabIndex = 442;
            pictureBox99.TabStop = false;
            // 
            // pictureBox98
            // 
            pictureBox98.Image = (Image)resources.GetObject("pictureBox98.Image");
            pictureBox98.Location = new Point(736, 520);
            pictureBox98.Name = "pictureBox98";
            pictureBox98.Size = new Size(40, 40);
            pictureBox98.TabIndex = 441;
            pictureBox98.TabStop = false;
            // 
            // pictureBox97
            // 
            pictureBox97.Image = (Image)resources.GetObject("pictureBox97.Image");
            pictureBox97.Location = new Point(736, 480);
            pictureBox97.Name = "pictureBox97";
            pictureBox97.Size = new Size(40, 40);
            pictureBox97.TabIndex = 440;
            pictureBox97.TabStop = false;
            // 
            // pictureBox96
            // 
            pictureBox96.Image = (Image)resources.GetObject("pictureBox96.Image");
            pictureBox96.Location = new Point(736, 440);
            pictureBox96.Name = "pictureBox96";
            pictureBox96.Size = new Size(40, 40);
            pictureBox96.TabIndex = 439;
            pictureBox96.TabStop = false;
            // 
            // pictureBox95
            // 
            pictureBox95.Image = (Image)resources.GetObject("pictureBox95.Image");
            pictureBox95.Location = new Point(736, 400);
            pictureBox95.Name = "pictureBox95";
            pictureBox95.Size = new Size(40, 40);
            pictureBox95.TabIndex = 438;
            pictureBox95.TabStop = false;
            // 
            // pictureBox94
            // 
            pictureBox94.Image = (Image)resources.GetObject("pictureBox94.Image");
            pictureBox94.Location = new Point(736, 360);
            pictureBox94.Name = "pictureBox94";
            pictureBox94.Size = new Size(40, 40);
            pictureBox94.TabIndex = 437;
            pictureBox94.TabStop = false;
            // 
            // pictureBox93
            // 
            pictureBox93.Image = (Image)resources.GetObject("pictureBox93.Image");
            pictureBox93.Location = new Point(736, 320);
            pictureBox93.Name = "pictureBox93";
            pictureBox93.Size = new Size(40, 40);
            pictureBox93.TabIndex = 436;
            pictureBox93.TabStop = false;
            // 
            // pictureBox92
            // 
            pictureBox92.Image = (Image)resources.GetObject("pictureBox92.Image");
            pictureBox92.Location = new Point(736, 280);
            pictureBox92.Name = "pictureBox92";
            pictureBox92.Size = new Size(40, 40);
            pictureBox92.TabIndex = 435;
            pictureBox92.TabStop = false;
            // 
            // picPlayButtonUpEnabled
            // 
            picPlayButtonUpEnabled.Image = (Image)resources.GetObject("pictureBox91.Image");
            picPlayButtonUpEnabled.Location = new Point(736, 240);
            picPlayButtonUpEnabled.Name = "pictureBox91";
            picPlayButtonUpEnabled.Size = new Size(40, 40);
            picPlayButtonUpEnabled.TabIndex = 434;
            picPlayButtonUpEnabled.TabStop = false;
            // 
            // pictureBox216
            // 
            pictureBox216.Image = (Image)resources.GetObject("pictureBox216.Image");
            pictureBox216.Location = new Point(1256, 408);
            pictureBox216.Name = "pictureBox216";
            pictureBox216.Size = new Size(17, 17);
            pictureBox216.TabIndex = 469;
            pictureBox216.TabStop = false;
            // 
            // pictureBox215
            // 
            pictureBox215.Image = (Image)resources.GetObject("pictureBox215.Image");
            pictureBox215.Location = new Point(1256, 384);
            pictureBox215.Name = "pictureBox215";
            pictureBox215.Size = new Size(17, 17);
            pictureBox215.TabIndex = 468;
            pictureBox215.TabStop = false;
            // 
            // pictureBox214
            // 
            pictureBox214.Image = (Image)resources.GetObject("pictureBox214.Image");
            pictureBox214.Location = new Point(1256, 360);
            pictureBox214.Name = "pictureBox214";
            pictureBox214.Size = new Size(17, 17);
            pictureBox214.TabIndex = 467;
            pictureBox214.TabStop = false;
            // 
            // pictureBox213
            // 
            pictureBox213.Image = (Image)resources.GetObject("pictureBox213.Image");
            pictureBox213.Location = new Point(1256, 336);
            pictureBox213.Name = "pictureBox213";
            pictureBox213.Size = new Size(17, 17);
            pictureBox213.TabIndex = 466;
            pictureBox213.TabStop = false;
            // 
            // pictureBox163
            // 
            pictureBox163.Image = (Image)resources.GetObject("pictureBox163.Image");
            pictureBox163.Location = new Point(1256, 312);
            pictureBox163.Name = "pictureBox163";
            pictureBox163.Size = new Size(17, 17);
            pictureBox163.TabIndex = 465;
            pictureBox163.TabStop = false;
            // 
            // picMuteUP
            // 
            picMuteUP.Image = (Image)resources.GetObject("pictureBox17.Image");
            picMuteUP.Location = new Point(1256, 288);
            picMuteUP.Name = "pictureBox17";
            picMuteUP.Size = new Size(17, 17);
            picMuteUP.TabIndex = 464;
            picMuteUP.TabStop = false;
            // 
            // picMuteUH
            // 
            picMuteUH.Image = (Image)resources.GetObject("pictureBox16.Image");
            picMuteUH.Location = new Point(1256, 264);
            picMuteUH.Name = "pictureBox16";
            picMuteUH.Size = new Size(17, 17);
            picMuteUH.TabIndex = 463;
            picMuteUH.TabStop = false;
            // 
            // picMuteUE
            // 
            picMuteUE.Image = (Image)resources.GetObject("pictureBox15.Image");
            picMuteUE.Location = new Point(1256, 240);
            picMuteUE.Name = "pictureBox15";
            picMuteUE.Size = new Size(17, 17);
            picMuteUE.TabIndex = 462;
            picMuteUE.TabStop = false;
            // 
            // pictureBox154
            // 
            pictureBox154.Image = (Image)resources.GetObject("pictureBox154.Image");
            pictureBox154.Location = new Point(1144, 56);
            pictureBox154.Name = "pictureBox154";
            pictureBox154.Size = new Size(11, 9);
            pictureBox154.TabIndex = 497;
            pictureBox154.TabStop = false;
            // 
            // pictureBox153
            // 
            pictureBox153.Image = (Image)resources.GetObject("pictureBox153.Image");
            pictureBox153.Location = new Point(1144, 40);
            pictureBox153.Name = "pictureBox153";
            pictureBox153.Size = new Size(11, 9);
            pictureBox153.TabIndex = 496;
            pictureBox153.TabStop = false;
            // 
            // pictureBox152
            // 
            pictureBox152.Image = (Image)resources.GetObject("pictureBox152.Image");
            pictureBox152.Location = new Point(1144, 24);
            pictureBox152.Name = "pictureBox152";
            pictureBox152.Size = new Size(11, 9);
            pictureBox152.TabIndex = 495;
            pictureBox152.TabStop = false;
            // 
            // picCloseLessonFilesButtonUE
            // 
            picCloseLessonFilesButtonUE.Image = (Image)resources.GetObject("pictureBox151.Image");
            picCloseLessonFilesButtonUE.Location = new Point(1144, 8);
            picCloseLessonFilesButtonUE.Name = "pictureBox151";
            picCloseLessonFilesButtonUE.Size = new Size(11, 9);
            picCloseLessonFilesButtonUE.TabIndex = 494;
            picCloseLessonFilesButtonUE.TabStop = false;
            // 
            // pictureBox150
            // 
            pictureBox150.Image = (Image)resources.GetObject("pictureBox150.Image");
            pictureBox150.Location = new Point(1128, 56);
            pictureBox150.Name = "pictureBox150";
            pictureBox150.Size = new Size(11, 9);
            pictureBox150.TabIndex = 493;
            pictureBox150.TabStop = false;
            // 
            // pictureBox149
            // 
            pictureBox149.Image = (Image)resources.GetObject("pictureBox149.Image");
            pictureBox149.Location = new Point(1128, 40);
            pictureBox149.Name = "pictureBox149";
            pictureBox149.Size = new Size(11, 9);
            pictureBox149.TabIndex = 492;
            pictureBox149.TabStop = false;
            // 
            // pictureBox148
            // 
            pictureBox148.Image = (Image)resources.GetObject("pictureBox148.Image");
            pictureBox148.Location = new Point(1128, 24);
            pictureBox148.Name = "pictureBox148";
            pictureBox148.Size = new Size(11, 9);
            pictureBox148.TabIndex = 491;
            pictureBox148.TabStop = false;
            // 
            // picOpenLessonFilesButtonUE
            // 
            picOpenLessonFilesButtonUE.Image = (Image)resources.GetObject("pictureBox147.Image");
            picOpenLessonFilesButtonUE.Location = new Point(1128, 8);
            picOpenLessonFilesButtonUE.Name = "pictureBox147";
            picOpenLessonFilesButtonUE.Size = new Size(11, 9);
            picOpenLessonFilesButtonUE.TabIndex = 490;
            picOpenLessonFilesButtonUE.TabStop = false;
            // 
            // pictureBox131
            // 
            pictureBox131.Image = (Image)resources.GetObject("pictureBox131.Image");
            pictureBox131.Location = new Point(1096, 56);
            pictureBox131.Name = "pictureBox131";
            pictureBox131.Size = new Size(16, 14);
            pictureBox131.TabIndex = 489;
            pictureBox131.TabStop = false;
            // 
            // pictureBox132
            // 
            pictureBox132.Image = (Image)resources.GetObject("pictureBox132.Image");
            pictureBox132.Location = new Point(1096, 40);
            pictureBox132.Name = "pictureBox132";
            pictureBox132.Size = new Size(16, 14);
            pictureBox132.TabIndex = 488;
            pictureBox132.TabStop = false;
            // 
            // pictureBox133
            // 
            pictureBox133.Image = (Image)resources.GetObject("pictureBox133.Image");
            pictureBox133.Location = new Point(1096, 24);
            pictureBox133.Name = "pictureBox133";
            pictureBox133.Size = new Size(16, 14);
            pictureBox133.TabIndex = 487;
            pictureBox133.TabStop = false;
            // 
            // picGroupFilesButtonUE
            // 
            picGroupFilesButtonUE.Image = (Image)resources.GetObject("pictureBox134.Image");
            picGroupFilesButtonUE.Location = new Point(1096, 8);
            picGroupFilesButtonUE.Name = "pictureBox134";
            picGroupFilesButtonUE.Size = new Size(16, 14);
            picGroupFilesButtonUE.TabIndex = 486;
            picGroupFilesButtonUE.TabStop = false;
            // 
            // pictureBox135
            // 
            pictureBox135.Image = (Image)resources.GetObject("pictureBox135.Image");
            pictureBox135.Location = new Point(1072, 56);
            pictureBox135.Name = "pictureBox135";
            pictureBox135.Size = new Size(16, 14);
            pictureBox135.TabIndex = 485;
            pictureBox135.TabStop = false;
            // 
            // pictureBox136
            // 
            pictureBox136.Image = (Image)resources.GetObject("pictureBox136.Image");
            pictureBox136.Location = new Point(1072, 40);
            pictureBox136.Name = "pictureBox136";
            pictureBox136.Size = new Size(16, 14);
            pictureBox136.TabIndex = 484;
            pictureBox136.TabStop = false;
            // 
            // pictureBox137
            // 
            pictureBox137.Image = (Image)resources.GetObject("pictureBox137.Image");
            pictureBox137.Location = new Point(1072, 24);
            pictureBox137.Name = "pictureBox137";
            pictureBox137.Size = new Size(16, 14);
            pictureBox137.TabIndex = 483;
            pictureBox137.TabStop = false;
            // 
            // picMyFilesButtonUE
            // 
            picMyFilesButtonUE.Image = (Image)resources.GetObject("pictureBox138.Image");
            picMyFilesButtonUE.Location = new Point(1072, 8);
            picMyFilesButtonUE.Name = "pictureBox138";
            picMyFilesButtonUE.Size = new Size(16, 14);
            picMyFilesButtonUE.TabIndex = 482;
            picMyFilesButtonUE.TabStop = false;
            // 
            // pictureBox127
            // 
            pictureBox127.Image = (Image)resources.GetObject("pictureBox127.Image");
            pictureBox127.Location = new Point(1048, 56);
            pictureBox127.Name = "pictureBox127";
            pictureBox127.Size = new Size(16, 16);
            pictureBox127.TabIndex = 481;
            pictureBox127.TabStop = false;
            // 
            // pictureBox128
            // 
            pictureBox128.Image = (Image)resources.GetObject("pictureBox128.Image");
            pictureBox128.Location = new Point(1048, 40);
            pictureBox128.Name = "pictureBox128";
            pictureBox128.Size = new Size(16, 16);
            pictureBox128.TabIndex = 480;
            pictureBox128.TabStop = false;
            // 
            // pictureBox129
            // 
            pictureBox129.Image = (Image)resources.GetObject("pictureBox129.Image");
            pictureBox129.Location = new Point(1048, 24);
            pictureBox129.Name = "pictureBox129";
            pictureBox129.Size = new Size(16, 16);
            pictureBox129.TabIndex = 479;
            pictureBox129.TabStop = false;
            // 
            // pictureBox130
            // 
            pictureBox130.Image = (Image)resources.GetObject("pictureBox130.Image");
            pictureBox130.Location = new Point(1048, 8);
            pictureBox130.Name = "pictureBox130";
            pictureBox130.Size = new Size(16, 16);
            pictureBox130.TabIndex = 478;
            pictureBox130.TabStop = false;
            // 
            // pictureBox123
            // 
            pictureBox123.Image = (Image)resources.GetObject("pictureBox123.Image");
            pictureBox123.Location = new Point(1032, 56);
            pictureBox123.Name = "pictureBox123";
            pictureBox123.Size = new Size(15, 16);
            pictureBox123.TabIndex = 477;
            pictureBox123.TabStop = false;
            // 
            // pictureBox124
            // 
            pictureBox124.Image = (Image)resources.GetObject("pictureBox124.Image");
            pictureBox124.Location = new Point(1032, 40);
            pictureBox124.Name = "pictureBox124";
            pictureBox124.Size = new Size(15, 16);
            pictureBox124.TabIndex = 476;
            pictureBox124.TabStop = false;
            // 
            // pictureBox125
            // 
            pictureBox125.Image = (Image)resources.GetObject("pictureBox125.Image");
            pictureBox125.Location = new Point(1032, 24);
            pictureBox125.Name = "pictureBox125";
            pictureBox125.Size = new Size(15, 16);
            pictureBox125.TabIndex = 475;
            pictureBox125.TabStop = false;
            // 
            // pictureBox126
            // 
            pictureBox126.Image = (Image)resources.GetObject("pictureBox126.Image");
            pictureBox126.Location = new Point(1032, 8);
            pictureBox126.Name = "pictureBox126";
            pictureBox126.Size = new Size(15, 16);
            pictureBox126.TabIndex = 474;
            pictureBox126.TabStop = false;
            // 
            // pictureBox122
            // 
            pictureBox122.Image = (Image)resources.GetObject("pictureBox122.Image");
            pictureBox122.Location = new Point(1016, 56);
            pictureBox122.Name = "pictureBox122";
            pictureBox122.Size = new Size(13, 16);
            pictureBox122.TabIndex = 473;
            pictureBox122.TabStop = false;
            // 
            // pictureBox121
            // 
            pictureBox121.Image = (Image)resources.GetObject("pictureBox121.Image");
            pictureBox121.Location = new Point(1016, 40);
            pictureBox121.Name = "pictureBox121";
            pictureBox121.Size = new Size(13, 16);
            pictureBox121.TabIndex = 472;
            pictureBox121.TabStop = false;
            // 
            // pictureBox120
            // 
            pictureBox120.Image = (Image)resources.GetObject("pictureBox120.Image");
            pictureBox120.Location = new Point(1016, 24);
            pictureBox120.Name = "pictureBox120";
            pictureBox120.Size = new Size(13, 16);
            pictureBox120.TabIndex = 471;
            pictureBox120.TabStop = false;
            // 
            // pictureBox119
            // 
            pictureBox119.Image = (Image)resources.GetObject("pictureBox119.Image");
            pictureBox119.Location = new Point(1016, 8);
            pictureBox119.Name = "pictureBox119";
            pictureBox119.Size = new Size(13, 16);
            pictureBox119.TabIndex = 470;
            pictureBox119.TabStop = false;
            // 
            // picAboutLogo
            // 
            picAboutLogo.BackColor = Color.Transparent;
            picAboutLogo.Image = (Image)resources.GetObject("pictureBox218.Image");
            picAboutLogo.Location = new Point(648, 656);
            picAboutLogo.Name = "pictureBox218";
            picAboutLogo.Size = new Size(299, 59);
            picAboutLogo.TabIndex = 499;
            picAboutLogo.TabStop = false;
            // 
            // picSplashLogo
            // 
            picSplashLogo.BackColor = Color.Transparent;
            picSplashLogo.Image = (Image)resources.GetObject("pictureBox217.Image");
            picSplashLogo.Location = new Point(640, 568);
            picSplashLogo.Name = "pictureBox217";
            picSplashLogo.Size = new Size(319, 79);
            picSplashLogo.TabIndex = 498;
            picSplashLogo.TabStop = false;
            // 
            // picApplicationLogo
            // 
            picApplicationLogo.Image = (Image)resources.GetObject("pictureBox219.Image");
            picApplicationLogo.Location = new Point(8, 112);
            picApplicationLogo.Name = "pictureBox219";
            picApplicationLogo.Size = new Size(16, 16);
            picApplicationLogo.TabIndex = 500;
            picApplicationLogo.TabStop = false;
            // 
            // pictureBox114
            // 
            pictureBox114.Image = (Image)resources.GetObject("pictureBox114.Image");
            pictureBox114.Location = new Point(824, 520);
            pictureBox114.Name = "pictureBox114";
            pictureBox114.Size = new Size(40, 40);
            pictureBox114.TabIndex = 504;
            pictureBox114.TabStop = false;
            // 
            // pictureBox113
            // 
            pictureBox113.Image = (Image)resources.GetObject("pictureBox113.Image");
            pictureBox113.Location = new Point(824, 480);
            pictureBox113.Name = "pictureBox113";
            pictureBox113.Size = new Size(40, 40);
            pictureBox113.TabIndex = 503;
            pictureBox113.TabStop = false;
            // 
            // pictureBox112
            // 
            pictureBox112.Image = (Image)resources.GetObject("pictureBox112.Image");
            pictureBox112.Location = new Point(824, 440);
            pictureBox112.Name = "pictureBox112";
            pictureBox112.Size = new Size(40, 40);
            pictureBox112.TabIndex = 502;
            pictureBox112.TabStop = false;
            // 
            // pictureBox111
            // 
            pictureBox111.Image = (Image)resources.GetObject("pictureBox111.Image");
            pictureBox111.Location = new Point(824, 400);
            pictureBox111.Name = "pictureBox111";
            pictureBox111.Size = new Size(40, 40);
            pictureBox111.TabIndex = 501;
            pictureBox111.TabStop = false;
            // 
            // pictureBox226
            // 
            pictureBox226.Image = (Image)resources.GetObject("pictureBox226.Image");
            pictureBox226.Location = new Point(944, 336);
            pictureBox226.Name = "pictureBox226";
            pictureBox226.Size = new Size(32, 32);
            pictureBox226.TabIndex = 520;
            pictureBox226.TabStop = false;
            // 
            // pictureBox227
            // 
            pictureBox227.Image = (Image)resources.GetObject("pictureBox227.Image");
            pictureBox227.Location = new Point(944, 304);
            pictureBox227.Name = "pictureBox227";
            pictureBox227.Size = new Size(32, 32);
            pictureBox227.TabIndex = 519;
            pictureBox227.TabStop = false;
            // 
            // pictureBox228
            // 
            pictureBox228.Image = (Image)resources.GetObject("pictureBox228.Image");
            pictureBox228.Location = new Point(944, 272);
            pictureBox228.Name = "pictureBox228";
            pictureBox228.Size = new Size(32, 32);
            pictureBox228.TabIndex = 518;
            pictureBox228.TabStop = false;
            // 
            // pictureBox229
            // 
            pictureBox229.Image = (Image)resources.GetObject("pictureBox229.Image");
            pictureBox229.Location = new Point(944, 240);
            pictureBox229.Name = "pictureBox229";
            pictureBox229.Size = new Size(32, 32);
            pictureBox229.TabIndex = 517;
            pictureBox229.TabStop = false;
            // 
            // pictureBox225
            // 
            pictureBox225.Image = (Image)resources.GetObject("pictureBox225.Image");
            pictureBox225.Location = new Point(904, 336);
            pictureBox225.Name = "pictureBox225";
            pictureBox225.Size = new Size(32, 32);
            pictureBox225.TabIndex = 516;
            pictureBox225.TabStop = false;
            // 
            // pictureBox224
            // 
            pictureBox224.Image = (Image)resources.GetObject("pictureBox224.Image");
            pictureBox224.Location = new Point(904, 304);
            pictureBox224.Name = "pictureBox224";
            pictureBox224.Size = new Size(32, 32);
            pictureBox224.TabIndex = 515;
            pictureBox224.TabStop = false;
            // 
            // pictureBox223
            // 
            pictureBox223.Image = (Image)resources.GetObject("pictureBox223.Image");
            pictureBox223.Location = new Point(904, 272);
            pictureBox223.Name = "pictureBox223";
            pictureBox223.Size = new Size(32, 32);
            pictureBox223.TabIndex = 514;
            pictureBox223.TabStop = false;
            // 
            // pictureBox222
            // 
            pictureBox222.Image = (Image)resources.GetObject("pictureBox222.Image");
            pictureBox222.Location = new Point(904, 240);
            pictureBox222.Name = "pictureBox222";
            pictureBox222.Size = new Size(32, 32);
            pictureBox222.TabIndex = 513;
            pictureBox222.TabStop = false;
            // 
            // pictureBox234
            // 
            pictureBox234.Image = (Image)resources.GetObject("pictureBox234.Image");
            pictureBox234.Location = new Point(1152, 416);
            pictureBox234.Name = "pictureBox234";
            pictureBox234.Size = new Size(7, 8);
            pictureBox234.TabIndex = 526;
            pictureBox234.TabStop = false;
            // 
            // pictureBox235
            // 
            pictureBox235.Image = (Image)resources.GetObject("pictureBox235.Image");
            pictureBox235.Location = new Point(1152, 400);
            pictureBox235.Name = "pictureBox235";
            pictureBox235.Size = new Size(7, 8);
            pictureBox235.TabIndex = 525;
            pictureBox235.TabStop = false;
            // 
            // pictureBox233
            // 
            pictureBox233.Image = (Image)resources.GetObject("pictureBox233.Image");
            pictureBox233.Location = new Point(1152, 384);
            pictureBox233.Name = "pictureBox233";
            pictureBox233.Size = new Size(7, 9);
            pictureBox233.TabIndex = 524;
            pictureBox233.TabStop = false;
            // 
            // pictureBox232
            // 
            pictureBox232.Image = (Image)resources.GetObject("pictureBox232.Image");
            pictureBox232.Location = new Point(1152, 368);
            pictureBox232.Name = "pictureBox232";
            pictureBox232.Size = new Size(7, 9);
            pictureBox232.TabIndex = 523;
            pictureBox232.TabStop = false;
            // 
            // pictureBox231
            // 
            pictureBox231.Image = (Image)resources.GetObject("pictureBox231.Image");
            pictureBox231.Location = new Point(1128, 408);
            pictureBox231.Name = "pictureBox231";
            pictureBox231.Size = new Size(9, 30);
            pictureBox231.TabIndex = 522;
            pictureBox231.TabStop = false;
            // 
            // pictureBox230
            // 
            pictureBox230.Image = (Image)resources.GetObject("pictureBox230.Image");
            pictureBox230.Location = new Point(1128, 368);
            pictureBox230.Name = "pictureBox230";
            pictureBox230.Size = new Size(9, 30);
            pictureBox230.TabIndex = 521;
            pictureBox230.TabStop = false;
            // 
            // pictureBox211
            // 
            pictureBox211.Image = (Image)resources.GetObject("pictureBox211.Image");
            pictureBox211.Location = new Point(1232, 440);
            pictureBox211.Name = "pictureBox211";
            pictureBox211.Size = new Size(9, 10);
            pictureBox211.TabIndex = 558;
            pictureBox211.TabStop = false;
            // 
            // pictureBox210
            // 
            pictureBox210.Image = (Image)resources.GetObject("pictureBox210.Image");
            pictureBox210.Location = new Point(1232, 416);
            pictureBox210.Name = "pictureBox210";
            pictureBox210.Size = new Size(9, 10);
            pictureBox210.TabIndex = 557;
            pictureBox210.TabStop = false;
            // 
            // pictureBox209
            // 
            pictureBox209.Image = (Image)resources.GetObject("pictureBox209.Image");
            pictureBox209.Location = new Point(1232, 392);
            pictureBox209.Name = "pictureBox209";
            pictureBox209.Size = new Size(9, 10);
            pictureBox209.TabIndex = 556;
            pictureBox209.TabStop = false;
            // 
            // pictureBox208
            // 
            pictureBox208.Image = (Image)resources.GetObject("pictureBox208.Image");
            pictureBox208.Location = new Point(1232, 368);
            pictureBox208.Name = "pictureBox208";
            pictureBox208.Size = new Size(9, 10);
            pictureBox208.TabIndex = 555;
            pictureBox208.TabStop = false;
            // 
            // pictureBox207
            // 
            pictureBox207.Image = (Image)resources.GetObject("pictureBox207.Image");
            pictureBox207.Location = new Point(1216, 440);
            pictureBox207.Name = "pictureBox207";
            pictureBox207.Size = new Size(9, 10);
            pictureBox207.TabIndex = 554;
            pictureBox207.TabStop = false;
            // 
            // pictureBox206
            // 
            pictureBox206.Image = (Image)resources.GetObject("pictureBox206.Image");
            pictureBox206.Location = new Point(1216, 416);
            pictureBox206.Name = "pictureBox206";
            pictureBox206.Size = new Size(9, 10);
            pictureBox206.TabIndex = 553;
            pictureBox206.TabStop = false;
            // 
            // pictureBox205
            // 
            pictureBox205.Image = (Image)resources.GetObject("pictureBox205.Image");
            pictureBox205.Location = new Point(1216, 392);
            pictureBox205.Name = "pictureBox205";
            pictureBox205.Size = new Size(9, 10);
            pictureBox205.TabIndex = 552;
            pictureBox205.TabStop = false;
            // 
            // pictureBox204
            // 
            pictureBox204.Image = (Image)resources.GetObject("pictureBox204.Image");
            pictureBox204.Location = new Point(1216, 368);
            pictureBox204.Name = "pictureBox204";
            pictureBox204.Size = new Size(9, 10);
            pictureBox204.TabIndex = 551;
            pictureBox204.TabStop = false;
            // 
            // pictureBox203
            // 
            pictureBox203.Image = (Image)resources.GetObject("pictureBox203.Image");
            pictureBox203.Location = new Point(1200, 440);
            pictureBox203.Name = "pictureBox203";
            pictureBox203.Size = new Size(9, 10);
            pictureBox203.TabIndex = 550;
            pictureBox203.TabStop = false;
            // 
            // pictureBox202
            // 
            pictureBox202.Image = (Image)resources.GetObject("pictureBox202.Image");
            pictureBox202.Location = new Point(1200, 416);
            pictureBox202.Name = "pictureBox202";
            pictureBox202.Size = new Size(9, 10);
            pictureBox202.TabIndex = 549;
            pictureBox202.TabStop = false;
            // 
            // pictureBox201
            // 
            pictureBox201.Image = (Image)resources.GetObject("pictureBox201.Image");
            pictureBox201.Location = new Point(1200, 392);
            pictureBox201.Name = "pictureBox201";
            pictureBox201.Size = new Size(9, 10);
            pictureBox201.TabIndex = 548;
            pictureBox201.TabStop = false;
            // 
            // pictureBox200
            // 
            pictureBox200.Image = (Image)resources.GetObject("pictureBox200.Image");
            pictureBox200.Location = new Point(1200, 368);
            pictureBox200.Name = "pictureBox200";
            pictureBox200.Size = new Size(9, 10);
            pictureBox200.TabIndex = 547;
            pictureBox200.TabStop = false;
            // 
            // pictureBox199
            // 
            pictureBox199.Image = (Image)resources.GetObject("pictureBox199.Image");
            pictureBox199.Location = new Point(1184, 440);
            pictureBox199.Name = "pictureBox199";
            pictureBox199.Size = new Size(9, 10);
            pictureBox199.TabIndex = 546;
            pictureBox199.TabStop = false;
            // 
            // pictureBox198
            // 
            pictureBox198.Image = (Image)resources.GetObject("pictureBox198.Image");
            pictureBox198.Location = new Point(1184, 416);
            pictureBox198.Name = "pictureBox198";
            pictureBox198.Size = new Size(9, 10);
            pictureBox198.TabIndex = 545;
            pictureBox198.TabStop = false;
            // 
            // pictureBox197
            // 
            pictureBox197.Image = (Image)resources.GetObject("pictureBox197.Image");
            pictureBox197.Location = new Point(1184, 392);
            pictureBox197.Name = "pictureBox197";
            pictureBox197.Size = new Size(9, 10);
            pictureBox197.TabIndex = 544;
            pictureBox197.TabStop = false;
            // 
            // pictureBox196
            // 
            pictureBox196.Image = (Image)resources.GetObject("pictureBox196.Image");
            pictureBox196.Location = new Point(1184, 368);
            pictureBox196.Name = "pictureBox196";
            pictureBox196.Size = new Size(9, 10);
            pictureBox196.TabIndex = 543;
            pictureBox196.TabStop = false;
            // 
            // pictureBox187
            // 
            pictureBox187.Image = (Image)resources.GetObject("pictureBox187.Image");
            pictureBox187.Location = new Point(1232, 336);
            pictureBox187.Name = "pictureBox187";
            pictureBox187.Size = new Size(9, 10);
            pictureBox187.TabIndex = 542;
            pictureBox187.TabStop = false;
            // 
            // pictureBox186
            // 
            pictureBox186.Image = (Image)resources.GetObject("pictureBox186.Image");
            pictureBox186.Location = new Point(1232, 304);
            pictureBox186.Name = "pictureBox186";
            pictureBox186.Size = new Size(9, 10);
            pictureBox186.TabIndex = 541;
            pictureBox186.TabStop = false;
            // 
            // pictureBox185
            // 
            pictureBox185.Image = (Image)resources.GetObject("pictureBox185.Image");
            pictureBox185.Location = new Point(1232, 272);
            pictureBox185.Name = "pictureBox185";
            pictureBox185.Size = new Size(9, 10);
            pictureBox185.TabIndex = 540;
            pictureBox185.TabStop = false;
            // 
            // pictureBox184
            // 
            pictureBox184.Image = (Image)resources.GetObject("pictureBox184.Image");
            pictureBox184.Location = new Point(1232, 240);
            pictureBox184.Name = "pictureBox184";
            pictureBox184.Size = new Size(9, 10);
            pictureBox184.TabIndex = 539;
            pictureBox184.TabStop = false;
            // 
            // pictureBox183
            // 
            pictureBox183.Image = (Image)resources.GetObject("pictureBox183.Image");
            pictureBox183.Location = new Point(1216, 336);
            pictureBox183.Name = "pictureBox183";
            pictureBox183.Size = new Size(9, 10);
            pictureBox183.TabIndex = 538;
            pictureBox183.TabStop = false;
            // 
            // pictureBox182
            // 
            pictureBox182.Image = (Image)resources.GetObject("pictureBox182.Image");
            pictureBox182.Location = new Point(1216, 304);
            pictureBox182.Name = "pictureBox182";
            pictureBox182.Size = new Size(9, 10);
            pictureBox182.TabIndex = 537;
            pictureBox182.TabStop = false;
            // 
            // pictureBox181
            // 
            pictureBox181.Image = (Image)resources.GetObject("pictureBox181.Image");
            pictureBox181.Location = new Point(1216, 272);
            pictureBox181.Name = "pictureBox181";
            pictureBox181.Size = new Size(9, 10);
            pictureBox181.TabIndex = 536;
            pictureBox181.TabStop = false;
            // 
            // pictureBox180
            // 
            pictureBox180.Image = (Image)resources.GetObject("pictureBox180.Image");
            pictureBox180.Location = new Point(1216, 240);
            pictureBox180.Name = "pictureBox180";
            pictureBox180.Size = new Size(9, 10);
            pictureBox180.TabIndex = 535;
            pictureBox180.TabStop = false;
            // 
            // pictureBox179
            // 
            pictureBox179.Image = (Image)resources.GetObject("pictureBox179.Image");
            pictureBox179.Location = new Point(1200, 336);
            pictureBox179.Name = "pictureBox179";
            pictureBox179.Size = new Size(9, 10);
            pictureBox179.TabIndex = 534;
            pictureBox179.TabStop = false;
            // 
            // pictureBox178
            // 
            pictureBox178.Image = (Image)resources.GetObject("pictureBox178.Image");
            pictureBox178.Location = new Point(1200, 304);
            pictureBox178.Name = "pictureBox178";
            pictureBox178.Size = new Size(9, 10);
            pictureBox178.TabIndex = 533;
            pictureBox178.TabStop = false;
            // 
            // pictureBox177
            // 
            pictureBox177.Image = (Image)resources.GetObject("pictureBox177.Image");
            pictureBox177.Location = new Point(1200, 272);
            pictureBox177.Name = "pictureBox177";
            pictureBox177.Size = new Size(9, 10);
            pictureBox177.TabIndex = 532;
            pictureBox177.TabStop = false;
            // 
            // pictureBox176
            // 
            pictureBox176.Image = (Image)resources.GetObject("pictureBox176.Image");
            pictureBox176.Location = new Point(1200, 240);
            pictureBox176.Name = "pictureBox176";
            pictureBox176.Size = new Size(9, 10);
            pictureBox176.TabIndex = 531;
            pictureBox176.TabStop = false;
            // 
            // pictureBox175
            // 
            pictureBox175.Image = (Image)resources.GetObject("pictureBox175.Image");
            pictureBox175.Location = new Point(1184, 336);
            pictureBox175.Name = "pictureBox175";
            pictureBox175.Size = new Size(9, 10);
            pictureBox175.TabIndex = 530;
            pictureBox175.TabStop = false;
            // 
            // pictureBox174
            // 
            pictureBox174.Image = (Image)resources.GetObject("pictureBox174.Image");
            pictureBox174.Location = new Point(1184, 304);
            pictureBox174.Name = "pictureBox174";
            pictureBox174.Size = new Size(9, 10);
            pictureBox174.TabIndex = 529;
            pictureBox174.TabStop = false;
            // 
            // pictureBox173
            // 
            pictureBox173.Image = (Image)resources.GetObject("pictureBox173.Image");
            pictureBox173.Location = new Point(1184, 272);
            pictureBox173.Name = "pictureBox173";
            pictureBox173.Size = new Size(9, 10);
            pictureBox173.TabIndex = 528;
            pictureBox173.TabStop = false;
            // 
            // pictureBox172
            // 
            pictureBox172.Image = (Image)resources.GetObject("pictureBox172.Image");
            pictureBox172.Location = new Point(1184, 240);
            pictureBox172.Name = "pictureBox172";
            pictureBox172.Size = new Size(9, 10);
            pictureBox172.TabIndex = 527;
            pictureBox172.TabStop = false;
            // 
            // pictureBox267
            // 
            pictureBox267.Image = (Image)resources.GetObject("pictureBox267.Image");
            pictureBox267.Location = new Point(1048, 928);
            pictureBox267.Name = "pictureBox267";
            pictureBox267.Size = new Size(150, 20);
            pictureBox267.TabIndex = 590;
            pictureBox267.TabStop = false;
            // 
            // pictureBox266
            // 
            pictureBox266.Image = (Image)resources.GetObject("pictureBox266.Image");
            pictureBox266.Location = new Point(1048, 904);
            pictureBox266.Name = "pictureBox266";
            pictureBox266.Size = new Size(150, 20);
            pictureBox266.TabIndex = 589;
            pictureBox266.TabStop = false;
            // 
            // pictureBox265
            // 
            pictureBox265.Image = (Image)resources.GetObject("pictureBox265.Image");
            pictureBox265.Location = new Point(1048, 880);
            pictureBox265.Name = "pictureBox265";
            pictureBox265.Size = new Size(150, 20);
            pictureBox265.TabIndex = 588;
            pictureBox265.TabStop = false;
            // 
            // pictureBox264
            // 
            pictureBox264.Image = (Image)resources.GetObject("pictureBox264.Image");
            pictureBox264.Location = new Point(1048, 856);
            pictureBox264.Name = "pictureBox264";
            pictureBox264.Size = new Size(150, 20);
            pictureBox264.TabIndex = 587;
            pictureBox264.TabStop = false;
            // 
            // pictureBox263
            // 
            pictureBox263.Image = (Image)resources.GetObject("pictureBox263.Image");
            pictureBox263.Location = new Point(1048, 832);
            pictureBox263.Name = "pictureBox263";
            pictureBox263.Size = new Size(150, 20);
            pictureBox263.TabIndex = 586;
            pictureBox263.TabStop = false;
            // 
            // pictureBox262
            // 
            pictureBox262.Image = (Image)resources.GetObject("pictureBox262.Image");
            pictureBox262.Location = new Point(1048, 808);
            pictureBox262.Name = "pictureBox262";
            pictureBox262.Size = new Size(150, 20);
            pictureBox262.TabIndex = 585;
            pictureBox262.TabStop = false;
            // 
            // pictureBox261
            // 
            pictureBox261.Image = (Image)resources.GetObject("pictureBox261.Image");
            pictureBox261.Location = new Point(1048, 784);
            pictureBox261.Name = "pictureBox261";
            pictureBox261.Size = new Size(150, 20);
            pictureBox261.TabIndex = 584;
            pictureBox261.TabStop = false;
            // 
            // pictureBox260
            // 
            pictureBox260.Image = (Image)resources.GetObject("pictureBox260.Image");
            pictureBox260.Location = new Point(1048, 760);
            pictureBox260.Name = "pictureBox260";
            pictureBox260.Size = new Size(150, 20);
            pictureBox260.TabIndex = 583;
            pictureBox260.TabStop = false;
            // 
            // pictureBox259
            // 
            pictureBox259.Image = (Image)resources.GetObject("pictureBox259.Image");
            pictureBox259.Location = new Point(1048, 736);
            pictureBox259.Name = "pictureBox259";
            pictureBox259.Size = new Size(120, 20);
            pictureBox259.TabIndex = 582;
            pictureBox259.TabStop = false;
            // 
            // pictureBox258
            // 
            pictureBox258.Image = (Image)resources.GetObject("pictureBox258.Image");
            pictureBox258.Location = new Point(1048, 712);
            pictureBox258.Name = "pictureBox258";
            pictureBox258.Size = new Size(120, 20);
            pictureBox258.TabIndex = 581;
            pictureBox258.TabStop = false;
            // 
            // pictureBox257
            // 
            pictureBox257.Image = (Image)resources.GetObject("pictureBox257.Image");
            pictureBox257.Location = new Point(1048, 688);
            pictureBox257.Name = "pictureBox257";
            pictureBox257.Size = new Size(120, 20);
            pictureBox257.TabIndex = 580;
            pictureBox257.TabStop = false;
            // 
            // pictureBox256
            // 
            pictureBox256.Image = (Image)resources.GetObject("pictureBox256.Image");
            pictureBox256.Location = new Point(1048, 664);
            pictureBox256.Name = "pictureBox256";
            pictureBox256.Size = new Size(120, 20);
            pictureBox256.TabIndex = 579;
            pictureBox256.TabStop = false;
            // 
            // pictureBox255
            // 
            pictureBox255.Image = (Image)resources.GetObject("pictureBox255.Image");
            pictureBox255.Location = new Point(1048, 640);
            pictureBox255.Name = "pictureBox255";
            pictureBox255.Size = new Size(120, 20);
            pictureBox255.TabIndex = 578;
            pictureBox255.TabStop = false;
            // 
            // pictureBox254
            // 
            pictureBox254.Image = (Image)resources.GetObject("pictureBox254.Image");
            pictureBox254.Location = new Point(1048, 616);
            pictureBox254.Name = "pictureBox254";
            pictureBox254.Size = new Size(120, 20);
            pictureBox254.TabIndex = 577;
            pictureBox254.TabStop = false;
            // 
            // pictureBox253
            // 
            pictureBox253.Image = (Image)resources.GetObject("pictureBox253.Image");
            pictureBox253.Location = new Point(1048, 592);
            pictureBox253.Name = "pictureBox253";
            pictureBox253.Size = new Size(120, 20);
            pictureBox253.TabIndex = 576;
            pictureBox253.TabStop = false;
            // 
            // pictureBox252
            // 
            pictureBox252.Image = (Image)resources.GetObject("pictureBox252.Image");
            pictureBox252.Location = new Point(1048, 568);
            pictureBox252.Name = "pictureBox252";
            pictureBox252.Size = new Size(120, 20);
            pictureBox252.TabIndex = 575;
            pictureBox252.TabStop = false;
            // 
            // pictureBox251
            // 
            pictureBox251.Image = (Image)resources.GetObject("pictureBox251.Image");
            pictureBox251.Location = new Point(968, 928);
            pictureBox251.Name = "pictureBox251";
            pictureBox251.Size = new Size(75, 20);
            pictureBox251.TabIndex = 574;
            pictureBox251.TabStop = false;
            // 
            // pictureBox250
            // 
            pictureBox250.Image = (Image)resources.GetObject("pictureBox250.Image");
            pictureBox250.Location = new Point(968, 904);
            pictureBox250.Name = "pictureBox250";
            pictureBox250.Size = new Size(75, 20);
            pictureBox250.TabIndex = 573;
            pictureBox250.TabStop = false;
            // 
            // pictureBox249
            // 
            pictureBox249.Image = (Image)resources.GetObject("pictureBox249.Image");
            pictureBox249.Location = new Point(968, 880);
            pictureBox249.Name = "pictureBox249";
            pictureBox249.Size = new Size(75, 20);
            pictureBox249.TabIndex = 572;
            pictureBox249.TabStop = false;
            // 
            // pictureBox248
            // 
            pictureBox248.Image = (Image)resources.GetObject("pictureBox248.Image");
            pictureBox248.Location = new Point(968, 856);
            pictureBox248.Name = "pictureBox248";
            pictureBox248.Size = new Size(75, 20);
            pictureBox248.TabIndex = 571;
            pictureBox248.TabStop = false;
            // 
            // pictureBox247
            // 
            pictureBox247.Image = (Image)resources.GetObject("pictureBox247.Image");
            pictureBox247.Location = new Point(968, 832);
            pictureBox247.Name = "pictureBox247";
            pictureBox247.Size = new Size(75, 20);
            pictureBox247.TabIndex = 570;
            pictureBox247.TabStop = false;
            // 
            // pictureBox246
            // 
            pictureBox246.Image = (Image)resources.GetObject("pictureBox246.Image");
            pictureBox246.Location = new Point(968, 808);
            pictureBox246.Name = "pictureBox246";
            pictureBox246.Size = new Size(75, 20);
            pictureBox246.TabIndex = 569;
            pictureBox246.TabStop = false;
            // 
            // pictureBox245
            // 
            pictureBox245.Image = (Image)resources.GetObject("pictureBox245.Image");
            pictureBox245.Location = new Point(968, 784);
            pictureBox245.Name = "pictureBox245";
            pictureBox245.Size = new Size(75, 20);
            pictureBox245.TabIndex = 568;
            pictureBox245.TabStop = false;
            // 
            // pictureBox244
            // 
            pictureBox244.Image = (Image)resources.GetObject("pictureBox244.Image");
            pictureBox244.Location = new Point(968, 760);
            pictureBox244.Name = "pictureBox244";
            pictureBox244.Size = new Size(75, 20);
            pictureBox244.TabIndex = 567;
            pictureBox244.TabStop = false;
            // 
            // pictureBox240
            // 
            pictureBox240.Image = (Image)resources.GetObject("pictureBox240.Image");
            pictureBox240.Location = new Point(968, 664);
            pictureBox240.Name = "pictureBox240";
            pictureBox240.Size = new Size(50, 20);
            pictureBox240.TabIndex = 566;
            pictureBox240.TabStop = false;
            // 
            // pictureBox241
            // 
            pictureBox241.Image = (Image)resources.GetObject("pictureBox241.Image");
            pictureBox241.Location = new Point(968, 688);
            pictureBox241.Name = "pictureBox241";
            pictureBox241.Size = new Size(50, 20);
            pictureBox241.TabIndex = 565;
            pictureBox241.TabStop = false;
            // 
            // pictureBox242
            // 
            pictureBox242.Image = (Image)resources.GetObject("pictureBox242.Image");
            pictureBox242.Location = new Point(968, 712);
            pictureBox242.Name = "pictureBox242";
            pictureBox242.Size = new Size(50, 20);
            pictureBox242.TabIndex = 564;
            pictureBox242.TabStop = false;
            // 
            // pictureBox243
            // 
            pictureBox243.Image = (Image)resources.GetObject("pictureBox243.Image");
            pictureBox243.Location = new Point(968, 736);
            pictureBox243.Name = "pictureBox243";
            pictureBox243.Size = new Size(50, 20);
            pictureBox243.TabIndex = 563;
            pictureBox243.TabStop = false;
            // 
            // pictureBox239
            // 
            pictureBox239.Image = (Image)resources.GetObject("pictureBox239.Image");
            pictureBox239.Location = new Point(968, 640);
            pictureBox239.Name = "pictureBox239";
            pictureBox239.Size = new Size(50, 20);
            pictureBox239.TabIndex = 562;
            pictureBox239.TabStop = false;
            // 
            // pictureBox238
            // 
            pictureBox238.Image = (Image)resources.GetObject("pictureBox238.Image");
            pictureBox238.Location = new Point(968, 616);
            pictureBox238.Name = "pictureBox238";
            pictureBox238.Size = new Size(50, 20);
            pictureBox238.TabIndex = 561;
            pictureBox238.TabStop = false;
            // 
            // pictureBox237
            // 
            pictureBox237.Image = (Image)resources.GetObject("pictureBox237.Image");
            pictureBox237.Location = new Point(968, 592);
            pictureBox237.Name = "pictureBox237";
            pictureBox237.Size = new Size(50, 20);
            pictureBox237.TabIndex = 560;
            pictureBox237.TabStop = false;
            // 
            // pictureBox236
            // 
            pictureBox236.Image = (Image)resources.GetObject("pictureBox236.Image");
            pictureBox236.Location = new Point(968, 568);
            pictureBox236.Name = "pictureBox236";
            pictureBox236.Size = new Size(50, 20);
            pictureBox236.TabIndex = 559;
            pictureBox236.TabStop = false;
            // 
            // pictureBox268
            // 
            pictureBox268.Image = (Image)resources.GetObject("pictureBox268.Image");
            pictureBox268.Location = new Point(8, 8);
            pictureBox268.Name = "pictureBox268";
            pictureBox268.Size = new Size(28, 25);
            pictureBox268.TabIndex = 591;
            pictureBox268.TabStop = false;
            // 
            // pictureBox269
            // 
            pictureBox269.Image = (Image)resources.GetObject("pictureBox269.Image");
            pictureBox269.Location = new Point(40, 8);
            pictureBox269.Name = "pictureBox269";
            pictureBox269.Size = new Size(21, 22);
            pictureBox269.TabIndex = 592;
            pictureBox269.TabStop = false;
            // 
            // pictureBox270
            // 
            pictureBox270.Image = (Image)resources.GetObject("pictureBox270.Image");
            pictureBox270.Location = new Point(72, 8);
            pictureBox270.Name = "pictureBox270";
            pictureBox270.Size = new Size(200, 17);
            pictureBox270.TabIndex = 593;
            pictureBox270.TabStop = false;
            // 
            // pictureBox283
            // 
            pictureBox283.Image = (Image)resources.GetObject("pictureBox283.Image");
            pictureBox283.Location = new Point(16, 216);
            pictureBox283.Name = "pictureBox283";
            pictureBox283.Size = new Size(7, 8);
            pictureBox283.TabIndex = 595;
            pictureBox283.TabStop = false;
            // 
            // pictureBox284
            // 
            pictureBox284.Image = (Image)resources.GetObject("pictureBox284.Image");
            pictureBox284.Location = new Point(32, 216);
            pictureBox284.Name = "pictureBox284";
            pictureBox284.Size = new Size(7, 8);
            pictureBox284.TabIndex = 596;
            pictureBox284.TabStop = false;
            // 
            // pictureBox285
            // 
            pictureBox285.Image = (Image)resources.GetObject("pictureBox285.Image");
            pictureBox285.Location = new Point(48, 216);
            pictureBox285.Name = "pictureBox285";
            pictureBox285.Size = new Size(7, 8);
            pictureBox285.TabIndex = 597;
            pictureBox285.TabStop = false;
            // 
            // pictureBox286
            // 
            pictureBox286.Image = (Image)resources.GetObject("pictureBox286.Image");
            pictureBox286.Location = new Point(64, 216);
            pictureBox286.Name = "pictureBox286";
            pictureBox286.Size = new Size(7, 8);
            pictureBox286.TabIndex = 598;
            pictureBox286.TabStop = false;
            // 
            // pictureBox45
            // 
            pictureBox45.Image = (Image)resources.GetObject("pictureBox45.Image");
            pictureBox45.Location = new Point(1016, 88);
            pictureBox45.Name = "pictureBox45";
            pictureBox45.Size = new Size(25, 26);
            pictureBox45.TabIndex = 600;
            pictureBox45.TabStop = false;
            // 
            // pictureBox46
            // 
            pictureBox46.Image = (Image)resources.GetObject("pictureBox46.Image");
            pictureBox46.Location = new Point(1016, 112);
            pictureBox46.Name = "pictureBox46";
            pictureBox46.Size = new Size(25, 26);
            pictureBox46.TabIndex = 601;
            pictureBox46.TabStop = false;
            // 
            // pictureBox66
            // 
            pictureBox66.Image = (Image)resources.GetObject("pictureBox66.Image");
            pictureBox66.Location = new Point(1016, 136);
            pictureBox66.Name = "pictureBox66";
            pictureBox66.Size = new Size(25, 26);
            pictureBox66.TabIndex = 602;
            pictureBox66.TabStop = false;
            // 
            // pictureBox67
            // 
            pictureBox67.Image = (Image)resources.GetObject("pictureBox67.Image");
            pictureBox67.Location = new Point(1016, 160);
            pictureBox67.Name = "pictureBox67";
            pictureBox67.Size = new Size(25, 26);
            pictureBox67.TabIndex = 603;
            pictureBox67.TabStop = false;
            // 
            // pictureBox212
            // 
            pictureBox212.Image = (Image)resources.GetObject("pictureBox212.Image");
            pictureBox212.Location = new Point(1040, 88);
            pictureBox212.Name = "pictureBox212";
            pictureBox212.Size = new Size(25, 26);
            pictureBox212.TabIndex = 604;
            pictureBox212.TabStop = false;
            // 
            // pictureBox271
            // 
            pictureBox271.Image = (Image)resources.GetObject("pictureBox271.Image");
            pictureBox271.Location = new Point(1040, 112);
            pictureBox271.Name = "pictureBox271";
            pictureBox271.Size = new Size(25, 26);
            pictureBox271.TabIndex = 605;
            pictureBox271.TabStop = false;
            // 
            // pictureBox272
            // 
            pictureBox272.Image = (Image)resources.GetObject("pictureBox272.Image");
            pictureBox272.Location = new Point(1040, 136);
            pictureBox272.Name = "pictureBox272";
            pictureBox272.Size = new Size(25, 26);
            pictureBox272.TabIndex = 606;
            pictureBox272.TabStop = false;
            // 
            // pictureBox273
            // 
            pictureBox273.Image = (Image)resources.GetObject("pictureBox273.Image");
            pictureBox273.Location = new Point(1040, 160);
            pictureBox273.Name = "pictureBox273";
            pictureBox273.Size = new Size(25, 26);
            pictureBox273.TabIndex = 607;
            pictureBox273.TabStop = false;
            // 
            // pictureBox274
            // 
            pictureBox274.Image = (Image)resources.GetObject("pictureBox274.Image");
            pictureBox274.Location = new Point(1064, 88);
            pictureBox274.Name = "pictureBox274";
            pictureBox274.Size = new Size(25, 26);
            pictureBox274.TabIndex = 608;
            pictureBox274.TabStop = false;
            // 
            // pictureBox275
            // 
            pictureBox275.Image = (Image)resources.GetObject("pictureBox275.Image");
            pictureBox275.Location = new Point(1064, 112);
            pictureBox275.Name = "pictureBox275";
            pictureBox275.Size = new Size(25, 24);
            pictureBox275.TabIndex = 609;
            pictureBox275.TabStop = false;
            // 
            // pictureBox276
            // 
            pictureBox276.Image = (Image)resources.GetObject("pictureBox276.Image");
            pictureBox276.Location = new Point(1064, 136);
            pictureBox276.Name = "pictureBox276";
            pictureBox276.Size = new Size(25, 26);
            pictureBox276.TabIndex = 610;
            pictureBox276.TabStop = false;
            // 
            // pictureBox277
            // 
            pictureBox277.Image = (Image)resources.GetObject("pictureBox277.Image");
            pictureBox277.Location = new Point(1064, 160);
            pictureBox277.Name = "pictureBox277";
            pictureBox277.Size = new Size(25, 26);
            pictureBox277.TabIndex = 611;
            pictureBox277.TabStop = false;
            // 
            // picRepeatButtonDE2
            // 
            picRepeatButtonDE2.Image = (Image)resources.GetObject("pictureBox279.Image");
            picRepeatButtonDE2.Location = new Point(640, 368);
            picRepeatButtonDE2.Name = "pictureBox279";
            picRepeatButtonDE2.Size = new Size(29, 29);
            picRepeatButtonDE2.TabIndex = 613;
            picRepeatButtonDE2.TabStop = false;
            // 
            // pictureBox280
            // 
            pictureBox280.Image = (Image)resources.GetObject("pictureBox280.Image");
            pictureBox280.Location = new Point(1104, 240);
            pictureBox280.Name = "pictureBox280";
            pictureBox280.Size = new Size(16, 24);
            pictureBox280.TabIndex = 614;
            pictureBox280.TabStop = false;
            // 
            // pictureBox281
            // 
            pictureBox281.Image = (Image)resources.GetObject("pictureBox281.Image");
            pictureBox281.Location = new Point(864, 400);
            pictureBox281.Name = "pictureBox281";
            pictureBox281.Size = new Size(40, 40);
            pictureBox281.TabIndex = 615;
            pictureBox281.TabStop = false;
            // 
            // pictureBox287
            // 
            pictureBox287.Image = (Image)resources.GetObject("pictureBox287.Image");
            pictureBox287.Location = new Point(864, 440);
            pictureBox287.Name = "pictureBox287";
            pictureBox287.Size = new Size(40, 40);
            pictureBox287.TabIndex = 616;
            pictureBox287.TabStop = false;
            // 
            // pictureBox288
            // 
            pictureBox288.Image = (Image)resources.GetObject("pictureBox288.Image");
            pictureBox288.Location = new Point(864, 480);
            pictureBox288.Name = "pictureBox288";
            pictureBox288.Size = new Size(40, 40);
            pictureBox288.TabIndex = 617;
            pictureBox288.TabStop = false;
            // 
            // pictureBox289
            // 
            pictureBox289.Image = (Image)resources.GetObject("pictureBox289.Image");
            pictureBox289.Location = new Point(864, 520);
            pictureBox289.Name = "pictureBox289";
            pictureBox289.Size = new Size(40, 40);
            pictureBox289.TabIndex = 618;
            pictureBox289.TabStop = false;
            // 
            // pictureBox290
            // 
            pictureBox290.Image = (Image)resources.GetObject("pictureBox290.Image");
            pictureBox290.Location = new Point(1088, 88);
            pictureBox290.Name = "pictureBox290";
            pictureBox290.Size = new Size(25, 26);
            pictureBox290.TabIndex = 619;
            pictureBox290.TabStop = false;
            // 
            // pictureBox291
            // 
            pictureBox291.Image = (Image)resources.GetObject("pictureBox291.Image");
            pictureBox291.Location = new Point(1088, 112);
            pictureBox291.Name = "pictureBox291";
            pictureBox291.Size = new Size(25, 26);
            pictureBox291.TabIndex = 620;
            pictureBox291.TabStop = false;
            // 
            // pictureBox292
            // 
            pictureBox292.Image = (Image)resources.GetObject("pictureBox292.Image");
            pictureBox292.Location = new Point(1088, 136);
            pictureBox292.Name = "pictureBox292";
            pictureBox292.Size = new Size(25, 26);
            pictureBox292.TabIndex = 621;
            pictureBox292.TabStop = false;
            // 
            // pictureBox293
            // 
            pictureBox293.Image = (Image)resources.GetObject("pictureBox293.Image");
            pictureBox293.Location = new Point(1088, 160);
            pictureBox293.Name = "pictureBox293";
            pictureBox293.Size = new Size(25, 26);
            pictureBox293.TabIndex = 622;
            pictureBox293.TabStop = false;
            // 
            // pictureBox294
            // 
            pictureBox294.Image = (Image)resources.GetObject("pictureBox294.Image");
            pictureBox294.Location = new Point(1112, 160);
            pictureBox294.Name = "pictureBox294";
            pictureBox294.Size = new Size(25, 26);
            pictureBox294.TabIndex = 626;
            pictureBox294.TabStop = false;
            // 
            // pictureBox295
            // 
            pictureBox295.Image = (Image)resources.GetObject("pictureBox295.Image");
            pictureBox295.Location = new Point(1112, 136);
            pictureBox295.Name = "pictureBox295";
            pictureBox295.Size = new Size(25, 26);
            pictureBox295.TabIndex = 625;
            pictureBox295.TabStop = false;
            // 
            // pictureBox296
            // 
            pictureBox296.Image = (Image)resources.GetObject("pictureBox296.Image");
            pictureBox296.Location = new Point(1112, 112);
            pictureBox296.Name = "pictureBox296";
            pictureBox296.Size = new Size(25, 26);
            pictureBox296.TabIndex = 624;
            pictureBox296.TabStop = false;
            // 
            // pictureBox297
            // 
            pictureBox297.Image = (Image)resources.GetObject("pictureBox297.Image");
            pictureBox297.Location = new Point(1112, 88);
            pictureBox297.Name = "pictureBox297";
            pictureBox297.Size = new Size(25, 26);
            pictureBox297.TabIndex = 623;
            pictureBox297.TabStop = false;
            // 
            // pictureBox298
            // 
            pictureBox298.Image = (Image)resources.GetObject("pictureBox298.Image");
            pictureBox298.Location = new Point(1016, 360);
            pictureBox298.Name = "pictureBox298";
            pictureBox298.Size = new Size(40, 40);
            pictureBox298.TabIndex = 634;
            pictureBox298.TabStop = false;
            // 
            // pictureBox299
            // 
            pictureBox299.Image = (Image)resources.GetObject("pictureBox299.Image");
            pictureBox299.Location = new Point(1016, 320);
            pictureBox299.Name = "pictureBox299";
            pictureBox299.Size = new Size(40, 40);
            pictureBox299.TabIndex = 633;
            pictureBox299.TabStop = false;
            // 
            // pictureBox300
            // 
            pictureBox300.Image = (Image)resources.GetObject("pictureBox300.Image");
            pictureBox300.Location = new Point(1016, 280);
            pictureBox300.Name = "pictureBox300";
            pictureBox300.Size = new Size(40, 40);
            pictureBox300.TabIndex = 632;
            pictureBox300.TabStop = false;
            // 
            // pictureBox301
            // 
            pictureBox301.Image = (Image)resources.GetObject("pictureBox301.Image");
            pictureBox301.Location = new Point(1016, 240);
            pictureBox301.Name = "pictureBox301";
            pictureBox301.Size = new Size(40, 40);
            pictureBox301.TabIndex = 631;
            pictureBox301.TabStop = false;
            // 
            // pictureBox302
            // 
            pictureBox302.Image = (Image)resources.GetObject("pictureBox302.Image");
            pictureBox302.Location = new Point(976, 360);
            pictureBox302.Name = "pictureBox302";
            pictureBox302.Size = new Size(40, 40);
            pictureBox302.TabIndex = 630;
            pictureBox302.TabStop = false;
            // 
            // pictureBox303
            // 
            pictureBox303.Image = (Image)resources.GetObject("pictureBox303.Image");
            pictureBox303.Location = new Point(976, 320);
            pictureBox303.Name = "pictureBox303";
            pictureBox303.Size = new Size(40, 40);
            pictureBox303.TabIndex = 629;
            pictureBox303.TabStop = false;
            // 
            // pictureBox304
            // 
            pictureBox304.Image = (Image)resources.GetObject("pictureBox304.Image");
            pictureBox304.Location = new Point(976, 280);
            pictureBox304.Name = "pictureBox304";
            pictureBox304.Size = new Size(40, 40);
            pictureBox304.TabIndex = 628;
            pictureBox304.TabStop = false;
            // 
            // pictureBox305
            // 
            pictureBox305.Image = (Image)resources.GetObject("pictureBox305.Image");
            pictureBox305.Location = new Point(976, 240);
            pictureBox305.Name = "pictureBox305";
            pictureBox305.Size = new Size(40, 40);
            pictureBox305.TabIndex = 627;
            pictureBox305.TabStop = false;
            // 
            // pictureBox1
            // 
            pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
            pictureBox1.Location = new Point(600, 336);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(29, 29);
            pictureBox1.TabIndex = 638;
            pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            pictureBox2.Image = (Image)resources.GetObject("pictureBox2.Image");
            pictureBox2.Location = new Point(600, 304);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(29, 29);
            pictureBox2.TabIndex = 637;
            pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            pictureBox3.Image = (Image)resources.GetObject("pictureBox3.Image");
            pictureBox3.Location = new Point(600, 272);
            pictureBox3.Name = "pictureBox3";
            pictureBox3.Size = new Size(29, 29);
            pictureBox3.TabIndex = 636;
            pictureBox3.TabStop = false;
            // 
            // picMarkToSpeakUE
            // 
            picMarkToSpeakUE.Image = (Image)resources.GetObject("pictureBox4.Image");
            picMarkToSpeakUE.Location = new Point(600, 240);
            picMarkToSpeakUE.Name = "pictureBox4";
            picMarkToSpeakUE.Size = new Size(29, 29);
            picMarkToSpeakUE.TabIndex = 635;
            picMarkToSpeakUE.TabStop = false;
            // 
            // pictureBox5
            // 
            pictureBox5.Image = (Image)resources.GetObject("pictureBox5.Image");
            pictureBox5.Location = new Point(600, 464);
            pictureBox5.Name = "pictureBox5";
            pictureBox5.Size = new Size(29, 29);
            pictureBox5.TabIndex = 642;
            pictureBox5.TabStop = false;
            // 
            // pictureBox6
            // 
            pictureBox6.Image = (Image)resources.GetObject("pictureBox6.Image");
            pictureBox6.Location = new Point(600, 432);
            pictureBox6.Name = "pictureBox6";
            pictureBox6.Size = new Size(29, 29);
            pictureBox6.TabIndex = 641;
            pictureBox6.TabStop = false;
            // 
            // pictureBox7
            // 
            pictureBox7.Image = (Image)resources.GetObject("pictureBox7.Image");
            pictureBox7.Location = new Point(600, 400);
            pictureBox7.Name = "pictureBox7";
            pictureBox7.Size = new Size(29, 29);
            pictureBox7.TabIndex = 640;
            pictureBox7.TabStop = false;
            // 
            // pictureBox8
            // 
            pictureBox8.Image = (Image)resources.GetObject("pictureBox8.Image");
            pictureBox8.Location = new Point(600, 368);
            pictureBox8.Name = "pictureBox8";
            pictureBox8.Size = new Size(29, 29);
            pictureBox8.TabIndex = 639;
            pictureBox8.TabStop = false;
            // 
            // pictureBox9
            // 
            pictureBox9.Image = (Image)resources.GetObject("pictureBox9.Image");
            pictureBox9.Location = new Point(1182, 7);
            pictureBox9.Name = "pictureBox9";
            pictureBox9.Size = new Size(16, 16);
            pictureBox9.TabIndex = 486;
            pictureBox9.TabStop = false;
            // 
            // pictureBox10
            // 
            pictureBox10.Image = (Image)resources.GetObject("pictureBox10.Image");
            pictureBox10.Location = new Point(1232, 737);
            pictureBox10.Name = "pictureBox10";
            pictureBox10.Size = new Size(20, 19);
            pictureBox10.TabIndex = 249;
            pictureBox10.TabStop = false;
            // 
            // pictureBox11
            // 
            pictureBox11.Image = (Image)resources.GetObject("pictureBox11.Image");
            pictureBox11.Location = new Point(1232, 760);
            pictureBox11.Name = "pictureBox11";
            pictureBox11.Size = new Size(20, 19);
            pictureBox11.TabIndex = 249;
            pictureBox11.TabStop = false;
            // 
            // pictureBox12
            // 
            pictureBox12.Image = (Image)resources.GetObject("pictureBox12.Image");
            pictureBox12.Location = new Point(1232, 784);
            pictureBox12.Name = "pictureBox12";
            pictureBox12.Size = new Size(20, 19);
            pictureBox12.TabIndex = 249;
            pictureBox12.TabStop = false;
            // 
            // pictureBoxBold
            // 
            pictureBoxBold.Image = (Image)resources.GetObject("pictureBoxBold.Image");
            pictureBoxBold.Location = new Point(347, 5);
            pictureBoxBold.Name = "pictureBoxBold";
            pictureBoxBold.Size = new Size(13, 12);
            pictureBoxBold.TabIndex = 592;
            pictureBoxBold.TabStop = false;
            // 
            // pictureBoxItalic
            // 
            pictureBoxItalic.Image = (Image)resources.GetObject("pictureBoxItalic.Image");
            pictureBoxItalic.Location = new Point(366, 5);
            pictureBoxItalic.Name = "pictureBoxItalic";
            pictureBoxItalic.Size = new Size(14, 12);
            pictureBoxItalic.TabIndex = 592;
            pictureBoxItalic.TabStop = false;
            // 
            // pictureBoxUnderline
            // 
            pictureBoxUnderline.Image = (Image)resources.GetObject("pictureBoxUnderline.Image");
            pictureBoxUnderline.Location = new Point(386, 5);
            pictureBoxUnderline.Name = "pictureBoxUnderline";
            pictureBoxUnderline.Size = new Size(13, 12);
            pictureBoxUnderline.TabIndex = 592;
            pictureBoxUnderline.TabStop = false;
            // 
            // pictureBox13
            // 
            pictureBox13.Image = (Image)resources.GetObject("pictureBox13.Image");
            pictureBox13.Location = new Point(1143, 88);
            pictureBox13.Name = "pictureBox13";
            pictureBox13.Size = new Size(25, 26);
            pictureBox13.TabIndex = 604;
            pictureBox13.TabStop = false;
            // 
            // pictureBox14
            // 
            pictureBox14.Image = (Image)resources.GetObject("pictureBox14.Image");
            pictureBox14.Location = new Point(1143, 112);
            pictureBox14.Name = "pictureBox14";
            pictureBox14.Size = new Size(25, 26);
            pictureBox14.TabIndex = 605;
            pictureBox14.TabStop = false;
            // 
            // pictureBox18
            // 
            pictureBox18.Image = (Image)resources.GetObject("pictureBox18.Image");
            pictureBox18.Location = new Point(1143, 136);
            pictureBox18.Name = "pictureBox18";
            pictureBox18.Size = new Size(25, 26);
            pictureBox18.TabIndex = 606;
            pictureBox18.TabStop = false;
            // 
            // pictureBox20
            // 
            pictureBox20.Image = (Image)resources.GetObject("pictureBox20.Image");
            pictureBox20.Location = new Point(1143, 160);
            pictureBox20.Name = "pictureBox20";
            pictureBox20.Size = new Size(25, 26);
            pictureBox20.TabIndex = 607;
            pictureBox20.TabStop = false;
            // 
            // WWW_REC_UP
            // 
            WWW_REC_UP.Image = (Image)resources.GetObject("WWW_REC_UP.Image");
            WWW_REC_UP.Location = new Point(824, 103);
            WWW_REC_UP.Name = "WWW_REC_UP";
            WWW_REC_UP.Size = new Size(40, 40);
            WWW_REC_UP.TabIndex = 643;
            WWW_REC_UP.TabStop = false;
            // 
            // WWW_REC_HOVER
            // 
            WWW_REC_HOVER.Image = (Image)resources.GetObject("WWW_REC_HOVER.Image");
            WWW_REC_HOVER.Location = new Point(824, 149);
            WWW_REC_HOVER.Name = "WWW_REC_HOVER";
            WWW_REC_HOVER.Size = new Size(40, 40);
            WWW_REC_HOVER.TabIndex = 644;
            WWW_REC_HOVER.TabStop = false;
            // 
            // WWW_REC_PRESSED
            // 
            WWW_REC_PRESSED.Image = (Image)resources.GetObject("WWW_REC_PRESSED.Image");
            WWW_REC_PRESSED.Location = new Point(824, 194);
            WWW_REC_PRESSED.Name = "WWW_REC_PRESSED";
            WWW_REC_PRESSED.Size = new Size(40, 40);
            WWW_REC_PRESSED.TabIndex = 645;
            WWW_REC_PRESSED.TabStop = false;
            // 
            // AUX_REC_UP
            // 
            AUX_REC_UP.Image = (Image)resources.GetObject("AUX_REC_UP.Image");
            AUX_REC_UP.Location = new Point(784, 103);
            AUX_REC_UP.Name = "AUX_REC_UP";
            AUX_REC_UP.Size = new Size(40, 40);
            AUX_REC_UP.TabIndex = 646;
            AUX_REC_UP.TabStop = false;
            // 
            // AUX_REC_HOVER
            // 
            AUX_REC_HOVER.Image = (Image)resources.GetObject("AUX_REC_HOVER.Image");
            AUX_REC_HOVER.Location = new Point(784, 149);
            AUX_REC_HOVER.Name = "AUX_REC_HOVER";
            AUX_REC_HOVER.Size = new Size(40, 40);
            AUX_REC_HOVER.TabIndex = 647;
            AUX_REC_HOVER.TabStop = false;
            // 
            // AUX_REC_PRESSED
            // 
            AUX_REC_PRESSED.Image = (Image)resources.GetObject("AUX_REC_PRESSED.Image");
            AUX_REC_PRESSED.Location = new Point(784, 194);
            AUX_REC_PRESSED.Name = "AUX_REC_PRESSED";
            AUX_REC_PRESSED.Size = new Size(40, 40);
            AUX_REC_PRESSED.TabIndex = 648;
            AUX_REC_PRESSED.TabStop = false;
            // 
            // WWW_REC_DISABLED
            // 
            WWW_REC_DISABLED.Image = (Image)resources.GetObject("WWW_REC_DISABLED.Image");
            WWW_REC_DISABLED.Location = new Point(864, 194);
            WWW_REC_DISABLED.Name = "WWW_REC_DISABLED";
            WWW_REC_DISABLED.Size = new Size(40, 40);
            WWW_REC_DISABLED.TabIndex = 649;
            WWW_REC_DISABLED.TabStop = false;
            // 
            // AUX_REC_DISABLED
            // 
            AUX_REC_DISABLED.Image = (Image)resources.GetObject("AUX_REC_DISABLED.Image");
            AUX_REC_DISABLED.Location = new Point(747, 194);
            AUX_REC_DISABLED.Name = "AUX_REC_DISABLED";
            AUX_REC_DISABLED.Size = new Size(40, 40);
            AUX_REC_DISABLED.TabIndex = 650;
            AUX_REC_DISABLED.TabStop = false;
            // 
            // primaryNormalStop
            // 
            primaryNormalStop.Image = (Image)resources.GetObject("primaryNormalStop.Image");
            primaryNormalStop.Location = new Point(412, 508);
            primaryNormalStop.Name = "primaryNormalStop";
            primaryNormalStop.Size = new Size(36, 36);
            primaryNormalStop.TabIndex = 723;
            primaryNormalStop.TabStop = false;
            // 
            // primaryHoverStop
            // 
            primaryHoverStop.Image = (Image)resources.GetObject("primaryHoverStop.Image");
            primaryHoverStop.Location = new Point(412, 469);
            primaryHoverStop.Name = "primaryHoverStop";
            primaryHoverStop.Size = new Size(36, 36);
            primaryHoverStop.TabIndex = 722;
            primaryHoverStop.TabStop = false;
            // 
            // primaryDisabledStop
            // 
            primaryDisabledStop.Image = (Image)resources.GetObject("primaryDisabledStop.Image");
            primaryDisabledStop.Location = new Point(412, 430);
            primaryDisabledStop.Name = "primaryDisabledStop";
            primaryDisabledStop.Size = new Size(36, 36);
            primaryDisabledStop.TabIndex = 721;
            primaryDisabledStop.TabStop = false;
            // 
            // primaryActiveStop
            // 
            primaryActiveStop.Image = (Image)resources.GetObject("primaryActiveStop.Image");
            primaryActiveStop.Location = new Point(412, 392);
            primaryActiveStop.Name = "primaryActiveStop";
            primaryActiveStop.Size = new Size(36, 36);
            primaryActiveStop.TabIndex = 720;
            primaryActiveStop.TabStop = false;
            // 
            // primaryNormalOpen
            // 
            primaryNormalOpen.Image = (Image)resources.GetObject("primaryNormalOpen.Image");
            primaryNormalOpen.Location = new Point(412, 340);
            primaryNormalOpen.Name = "primaryNormalOpen";
            primaryNormalOpen.Size = new Size(36, 36);
            primaryNormalOpen.TabIndex = 719;
            primaryNormalOpen.TabStop = false;
            // 
            // primaryHoverOpen
            // 
            primaryHoverOpen.Image = (Image)resources.GetObject("primaryHoverOpen.Image");
            primaryHoverOpen.Location = new Point(412, 301);
            primaryHoverOpen.Name = "primaryHoverOpen";
            primaryHoverOpen.Size = new Size(36, 36);
            primaryHoverOpen.TabIndex = 718;
            primaryHoverOpen.TabStop = false;
            // 
            // primaryDisabledOpen
            // 
            primaryDisabledOpen.Image = (Image)resources.GetObject("primaryDisabledOpen.Image");
            primaryDisabledOpen.Location = new Point(412, 262);
            primaryDisabledOpen.Name = "primaryDisabledOpen";
            primaryDisabledOpen.Size = new Size(36, 36);
            primaryDisabledOpen.TabIndex = 717;
            primaryDisabledOpen.TabStop = false;
            // 
            // primaryActiveOpen
            // 
            primaryActiveOpen.Image = (Image)resources.GetObject("primaryActiveOpen.Image");
            primaryActiveOpen.Location = new Point(412, 224);
            primaryActiveOpen.Name = "primaryActiveOpen";
            primaryActiveOpen.Size = new Size(36, 36);
            primaryActiveOpen.TabIndex = 716;
            primaryActiveOpen.TabStop = false;
            // 
            // primaryNormalSave
            // 
            primaryNormalSave.Image = (Image)resources.GetObject("primaryNormalSave.Image");
            primaryNormalSave.Location = new Point(370, 508);
            primaryNormalSave.Name = "primaryNormalSave";
            primaryNormalSave.Size = new Size(36, 36);
            primaryNormalSave.TabIndex = 715;
            primaryNormalSave.TabStop = false;
            // 
            // primaryHoverSave
            // 
            primaryHoverSave.Image = (Image)resources.GetObject("primaryHoverSave.Image");
            primaryHoverSave.Location = new Point(370, 469);
            primaryHoverSave.Name = "primaryHoverSave";
            primaryHoverSave.Size = new Size(36, 36);
            primaryHoverSave.TabIndex = 714;
            primaryHoverSave.TabStop = false;
            // 
            // primaryDisabledSave
            // 
            primaryDisabledSave.Image = (Image)resources.GetObject("primaryDisabledSave.Image");
            primaryDisabledSave.Location = new Point(370, 430);
            primaryDisabledSave.Name = "primaryDisabledSave";
            primaryDisabledSave.Size = new Size(36, 36);
            primaryDisabledSave.TabIndex = 713;
            primaryDisabledSave.TabStop = false;
            // 
            // primaryActiveSave
            // 
            primaryActiveSave.Image = (Image)resources.GetObject("primaryActiveSave.Image");
            primaryActiveSave.Location = new Point(370, 392);
            primaryActiveSave.Name = "primaryActiveSave";
            primaryActiveSave.Size = new Size(36, 36);
            primaryActiveSave.TabIndex = 712;
            primaryActiveSave.TabStop = false;
            // 
            // primaryNormalRec
            // 
            primaryNormalRec.Image = (Image)resources.GetObject("primaryNormalRec.Image");
            primaryNormalRec.Location = new Point(370, 340);
            primaryNormalRec.Name = "primaryNormalRec";
            primaryNormalRec.Size = new Size(36, 36);
            primaryNormalRec.TabIndex = 711;
            primaryNormalRec.TabStop = false;
            // 
            // primaryHoverRec
            // 
            primaryHoverRec.Image = (Image)resources.GetObject("primaryHoverRec.Image");
            primaryHoverRec.Location = new Point(370, 301);
            primaryHoverRec.Name = "primaryHoverRec";
            primaryHoverRec.Size = new Size(36, 36);
            primaryHoverRec.TabIndex = 710;
            primaryHoverRec.TabStop = false;
            // 
            // primaryDisabledRec
            // 
            primaryDisabledRec.Image = (Image)resources.GetObject("primaryDisabledRec.Image");
            primaryDisabledRec.Location = new Point(370, 262);
            primaryDisabledRec.Name = "primaryDisabledRec";
            primaryDisabledRec.Size = new Size(36, 36);
            primaryDisabledRec.TabIndex = 709;
            primaryDisabledRec.TabStop = false;
            // 
            // primaryActiveRec
            // 
            primaryActiveRec.Image = (Image)resources.GetObject("primaryActiveRec.Image");
            primaryActiveRec.Location = new Point(370, 224);
            primaryActiveRec.Name = "primaryActiveRec";
            primaryActiveRec.Size = new Size(36, 36);
            primaryActiveRec.TabIndex = 708;
            primaryActiveRec.TabStop = false;
            // 
            // primaryNormalPause
            // 
            primaryNormalPause.Image = (Image)resources.GetObject("primaryNormalPause.Image");
            primaryNormalPause.Location = new Point(324, 508);
            primaryNormalPause.Name = "primaryNormalPause";
            primaryNormalPause.Size = new Size(36, 36);
            primaryNormalPause.TabIndex = 707;
            primaryNormalPause.TabStop = false;
            // 
            // primaryHoverPause
            // 
            primaryHoverPause.Image = (Image)resources.GetObject("primaryHoverPause.Image");
            primaryHoverPause.Location = new Point(324, 469);
            primaryHoverPause.Name = "primaryHoverPause";
            primaryHoverPause.Size = new Size(36, 36);
            primaryHoverPause.TabIndex = 706;
            primaryHoverPause.TabStop = false;
            // 
            // primaryDisabledPause
            // 
            primaryDisabledPause.Image = (Image)resources.GetObject("primaryDisabledPause.Image");
            primaryDisabledPause.Location = new Point(324, 430);
            primaryDisabledPause.Name = "primaryDisabledPause";
            primaryDisabledPause.Size = new Size(36, 36);
            primaryDisabledPause.TabIndex = 705;
            primaryDisabledPause.TabStop = false;
            // 
            // primaryActivePause
            // 
            primaryActivePause.Image = (Image)resources.GetObject("primaryActivePause.Image");
            primaryActivePause.Location = new Point(324, 392);
            primaryActivePause.Name = "primaryActivePause";
            primaryActivePause.Size = new Size(36, 36);
            primaryActivePause.TabIndex = 704;
            primaryActivePause.TabStop = false;
            // 
            // primaryNormalPlay
            // 
            primaryNormalPlay.Image = (Image)resources.GetObject("primaryNormalPlay.Image");
            primaryNormalPlay.Location = new Point(324, 340);
            primaryNormalPlay.Name = "primaryNormalPlay";
            primaryNormalPlay.Size = new Size(36, 36);
            primaryNormalPlay.TabIndex = 703;
            primaryNormalPlay.TabStop = false;
            // 
            // primaryHoverPlay
            // 
            primaryHoverPlay.Image = (Image)resources.GetObject("primaryHoverPlay.Image");
            primaryHoverPlay.Location = new Point(324, 301);
            primaryHoverPlay.Name = "primaryHoverPlay";
            primaryHoverPlay.Size = new Size(36, 36);
            primaryHoverPlay.TabIndex = 702;
            primaryHoverPlay.TabStop = false;
            // 
            // primaryDisabledPlay
            // 
            primaryDisabledPlay.Image = (Image)resources.GetObject("primaryDisabledPlay.Image");
            primaryDisabledPlay.Location = new Point(324, 262);
            primaryDisabledPlay.Name = "primaryDisabledPlay";
            primaryDisabledPlay.Size = new Size(36, 36);
            primaryDisabledPlay.TabIndex = 701;
            primaryDisabledPlay.TabStop = false;
            // 
            // primaryActivePlay
            // 
            primaryActivePlay.Image = (Image)resources.GetObject("primaryActivePlay.Image");
            primaryActivePlay.Location = new Point(324, 224);
            primaryActivePlay.Name = "primaryActivePlay";
            primaryActivePlay.Size = new Size(36, 36);
            primaryActivePlay.TabIndex = 700;
            primaryActivePlay.TabStop = false;
            // 
            // pictureBox22
            // 
            pictureBox22.Image = (Image)resources.GetObject("pictureBox22.Image");
            pictureBox22.Location = new Point(324, 656);
            pictureBox22.Name = "pictureBox22";
            pictureBox22.Size = new Size(299, 59);
            pictureBox22.TabIndex = 499;
            pictureBox22.TabStop = false;
            // 
            // pictureBox27
            // 
            pictureBox27.Image = (Image)resources.GetObject("pictureBox27.Image");
            pictureBox27.Location = new Point(1309, 592);
            pictureBox27.Name = "pictureBox27";
            pictureBox27.Size = new Size(9, 60);
            pictureBox27.TabIndex = 725;
            pictureBox27.TabStop = false;
            // 
            // pictureBox28
            // 
            pictureBox28.Image = (Image)resources.GetObject("pictureBox28.Image");
            pictureBox28.Location = new Point(1309, 530);
            pictureBox28.Name = "pictureBox28";
            pictureBox28.Size = new Size(9, 60);
            pictureBox28.TabIndex = 724;
            pictureBox28.TabStop = false;
            // 
            // pictureBox29
            // 
            pictureBox29.Image = (Image)resources.GetObject("pictureBox29.Image");
            pictureBox29.Location = new Point(245, 776);
            pictureBox29.Name = "pictureBox29";
            pictureBox29.Size = new Size(256, 79);
            pictureBox29.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBox29.TabIndex = 726;
            pictureBox29.TabStop = false;
            // 
            // pictureBox30
            // 
            pictureBox30.Image = (Image)resources.GetObject("pictureBox30.Image");
            pictureBox30.Location = new Point(245, 880);
            pictureBox30.Name = "pictureBox30";
            pictureBox30.Size = new Size(191, 59);
            pictureBox30.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBox30.TabIndex = 727;
            pictureBox30.TabStop = false;
            // 
            // pictureBox31
            // 
            pictureBox31.Image = (Image)resources.GetObject("pictureBox31.Image");
            pictureBox31.Location = new Point(465, 951);
            pictureBox31.Name = "pictureBox31";
            pictureBox31.Size = new Size(299, 59);
            pictureBox31.TabIndex = 499;
            pictureBox31.TabStop = false;
            // 
            // pictureBox32
            // 
            pictureBox32.Image = (Image)resources.GetObject("pictureBox32.Image");
            pictureBox32.Location = new Point(445, 861);
            pictureBox32.Name = "pictureBox32";
            pictureBox32.Size = new Size(319, 79);
            pictureBox32.TabIndex = 498;
            pictureBox32.TabStop = false;
            // 
            // picBookmarkRecord
            // 
            picBookmarkRecord.Image = (Image)resources.GetObject("picBookmarkRecord.Image");
            picBookmarkRecord.Location = new Point(8, 1040);
            picBookmarkRecord.Name = "picBookmarkRecord";
            picBookmarkRecord.Size = new Size(24, 24);
            picBookmarkRecord.TabIndex = 728;
            picBookmarkRecord.TabStop = false;
            // 
            // picBookmarkRecord_Disabled
            // 
            picBookmarkRecord_Disabled.Image = (Image)resources.GetObject("picBookmarkRecord_Disabled.Image");
            picBookmarkRecord_Disabled.Location = new Point(40, 1040);
            picBookmarkRecord_Disabled.Name = "picBookmarkRecord_Disabled";
            picBookmarkRecord_Disabled.Size = new Size(24, 24);
            picBookmarkRecord_Disabled.TabIndex = 729;
            picBookmarkRecord_Disabled.TabStop = false;
            // 
            // picBookmarkRecord_Disabled_F
            // 
            picBookmarkRecord_Disabled_F.Image = (Image)resources.GetObject("picBookmarkRecord_Disabled_F.Image");
            picBookmarkRecord_Disabled_F.Location = new Point(72, 1040);
            picBookmarkRecord_Disabled_F.Name = "picBookmarkRecord_Disabled_F";
            picBookmarkRecord_Disabled_F.Size = new Size(24, 24);
            picBookmarkRecord_Disabled_F.TabIndex = 730;
            picBookmarkRecord_Disabled_F.TabStop = false;
            // 
            // picBookmarkRecord_Disabled_Mo
            // 
            picBookmarkRecord_Disabled_Mo.Image = (Image)resources.GetObject("picBookmarkRecord_Disabled_Mo.Image");
            picBookmarkRecord_Disabled_Mo.Location = new Point(104, 1040);
            picBookmarkRecord_Disabled_Mo.Name = "picBookmarkRecord_Disabled_Mo";
            picBookmarkRecord_Disabled_Mo.Size = new Size(24, 24);
            picBookmarkRecord_Disabled_Mo.TabIndex = 731;
            picBookmarkRecord_Disabled_Mo.TabStop = false;
            // 
            // picBookmarkRecord_Disabled_Mo_F
            // 
            picBookmarkRecord_Disabled_Mo_F.Image = (Image)resources.GetObject("picBookmarkRecord_Disabled_Mo_F.Image");
            picBookmarkRecord_Disabled_Mo_F.Location = new Point(136, 1040);
            picBookmarkRecord_Disabled_Mo_F.Name = "picBookmarkRecord_Disabled_Mo_F";
            picBookmarkRecord_Disabled_Mo_F.Size = new Size(24, 24);
            picBookmarkRecord_Disabled_Mo_F.TabIndex = 732;
            picBookmarkRecord_Disabled_Mo_F.TabStop = false;
            // 
            // picBookmarkRecord_F
            // 
            picBookmarkRecord_F.Image = (Image)resources.GetObject("picBookmarkRecord_F.Image");
            picBookmarkRecord_F.Location = new Point(168, 1040);
            picBookmarkRecord_F.Name = "picBookmarkRecord_F";
            picBookmarkRecord_F.Size = new Size(24, 24);
            picBookmarkRecord_F.TabIndex = 733;
            picBookmarkRecord_F.TabStop = false;
            // 
            // picBookmarkRecord_Mo
            // 
            picBookmarkRecord_Mo.Image = (Image)resources.GetObject("picBookmarkRecord_Mo.Image");
            picBookmarkRecord_Mo.Location = new Point(200, 1040);
            picBookmarkRecord_Mo.Name = "picBookmarkRecord_Mo";
            picBookmarkRecord_Mo.Size = new Size(24, 24);
            picBookmarkRecord_Mo.TabIndex = 734;
            picBookmarkRecord_Mo.TabStop = false;
            // 
            // picBookmarkRecord_Mo_F
            // 
            picBookmarkRecord_Mo_F.Image = (Image)resources.GetObject("picBookmarkRecord_Mo_F.Image");
            picBookmarkRecord_Mo_F.Location = new Point(232, 1040);
            picBookmarkRecord_Mo_F.Name = "picBookmarkRecord_Mo_F";
            picBookmarkRecord_Mo_F.Size = new Size(24, 24);
            picBookmarkRecord_Mo_F.TabIndex = 735;
            picBookmarkRecord_Mo_F.TabStop = false;
            // 
            // picBookmarkRecord_Student2
            // 
            picBookmarkRecord_Student2.Image = (Image)resources.GetObject("picBookmarkRecord_Student2.Image");
            picBookmarkRecord_Student2.Location = new Point(264, 1040);
            picBookmarkRecord_Student2.Name = "picBookmarkRecord_Student2";
            picBookmarkRecord_Student2.Size = new Size(24, 24);
            picBookmarkRecord_Student2.TabIndex = 736;
            picBookmarkRecord_Student2.TabStop = false;
            // 
            // picBookmarkRecord_Student2_F
            // 
            picBookmarkRecord_Student2_F.Image = (Image)resources.GetObject("picBookmarkRecord_Student2_F.Image");
            picBookmarkRecord_Student2_F.Location = new Point(296, 1040);
            picBookmarkRecord_Student2_F.Name = "picBookmarkRecord_Student2_F";
            picBookmarkRecord_Student2_F.Size = new Size(24, 24);
            picBookmarkRecord_Student2_F.TabIndex = 737;
            picBookmarkRecord_Student2_F.TabStop = false;
            // 
            // picBookmarkRecord_Student2_Mo
            // 
            picBookmarkRecord_Student2_Mo.Image = (Image)resources.GetObject("picBookmarkRecord_Student2_Mo.Image");
            picBookmarkRecord_Student2_Mo.Location = new Point(328, 1040);
            picBookmarkRecord_Student2_Mo.Name = "picBookmarkRecord_Student2_Mo";
            picBookmarkRecord_Student2_Mo.Size = new Size(24, 24);
            picBookmarkRecord_Student2_Mo.TabIndex = 738;
            picBookmarkRecord_Student2_Mo.TabStop = false;
            // 
            // picBookmarkRecord_Student2_Mo_F
            // 
            picBookmarkRecord_Student2_Mo_F.Image = (Image)resources.GetObject("picBookmarkRecord_Student2_Mo_F.Image");
            picBookmarkRecord_Student2_Mo_F.Location = new Point(360, 1040);
            picBookmarkRecord_Student2_Mo_F.Name = "picBookmarkRecord_Student2_Mo_F";
            picBookmarkRecord_Student2_Mo_F.Size = new Size(24, 24);
            picBookmarkRecord_Student2_Mo_F.TabIndex = 739;
            picBookmarkRecord_Student2_Mo_F.TabStop = false;
            // 
            // picButtonControl_VistaStandard_L
            // 
            picButtonControl_VistaStandard_L.Image = (Image)resources.GetObject("picButtonControl_VistaStandard_L.Image");
            picButtonControl_VistaStandard_L.Location = new Point(392, 1040);
            picButtonControl_VistaStandard_L.Name = "picButtonControl_VistaStandard_L";
            picButtonControl_VistaStandard_L.Size = new Size(24, 24);
            picButtonControl_VistaStandard_L.TabIndex = 740;
            picButtonControl_VistaStandard_L.TabStop = false;
            // 
            // picDVD_Player
            // 
            picDVD_Player.Image = (Image)resources.GetObject("picDVD_Player.Image");
            picDVD_Player.Location = new Point(424, 1040);
            picDVD_Player.Name = "picDVD_Player";
            picDVD_Player.Size = new Size(24, 24);
            picDVD_Player.TabIndex = 741;
            picDVD_Player.TabStop = false;
            // 
            // picDVD_Player_F
            // 
            picDVD_Player_F.Image = (Image)resources.GetObject("picDVD_Player_F.Image");
            picDVD_Player_F.Location = new Point(456, 1040);
            picDVD_Player_F.Name = "picDVD_Player_F";
            picDVD_Player_F.Size = new Size(24, 24);
            picDVD_Player_F.TabIndex = 742;
            picDVD_Player_F.TabStop = false;
            // 
            // picDVD_Player_Mo
            // 
            picDVD_Player_Mo.Image = (Image)resources.GetObject("picDVD_Player_Mo.Image");
            picDVD_Player_Mo.Location = new Point(488, 1040);
            picDVD_Player_Mo.Name = "picDVD_Player_Mo";
            picDVD_Player_Mo.Size = new Size(24, 24);
            picDVD_Player_Mo.TabIndex = 743;
            picDVD_Player_Mo.TabStop = false;
            // 
            // picDVD_Player_Mo_F
            // 
            picDVD_Player_Mo_F.Image = (Image)resources.GetObject("picDVD_Player_Mo_F.Image");
            picDVD_Player_Mo_F.Location = new Point(520, 1040);
            picDVD_Player_Mo_F.Name = "picDVD_Player_Mo_F";
            picDVD_Player_Mo_F.Size = new Size(24, 24);
            picDVD_Player_Mo_F.TabIndex = 744;
            picDVD_Player_Mo_F.TabStop = false;
            // 
            // picPopupMediumButtonTextureMedium1
            // 
            picPopupMediumButtonTextureMedium1.Image = (Image)resources.GetObject("picPopupMediumButtonTextureMedium1.Image");
            picPopupMediumButtonTextureMedium1.Location = new Point(552, 1040);
            picPopupMediumButtonTextureMedium1.Name = "picPopupMediumButtonTextureMedium1";
            picPopupMediumButtonTextureMedium1.Size = new Size(24, 24);
            picPopupMediumButtonTextureMedium1.TabIndex = 745;
            picPopupMediumButtonTextureMedium1.TabStop = false;
            // 
            // picPopupMediumButtonTextureMedium2
            // 
            picPopupMediumButtonTextureMedium2.Image = (Image)resources.GetObject("picPopupMediumButtonTextureMedium2.Image");
            picPopupMediumButtonTextureMedium2.Location = new Point(584, 1040);
            picPopupMediumButtonTextureMedium2.Name = "picPopupMediumButtonTextureMedium2";
            picPopupMediumButtonTextureMedium2.Size = new Size(24, 24);
            picPopupMediumButtonTextureMedium2.TabIndex = 746;
            picPopupMediumButtonTextureMedium2.TabStop = false;
            // 
            // picPopupMediumButtonTextureMedium3
            // 
            picPopupMediumButtonTextureMedium3.Image = (Image)resources.GetObject("picPopupMediumButtonTextureMedium3.Image");
            picPopupMediumButtonTextureMedium3.Location = new Point(616, 1040);
            picPopupMediumButtonTextureMedium3.Name = "picPopupMediumButtonTextureMedium3";
            picPopupMediumButtonTextureMedium3.Size = new Size(24, 24);
            picPopupMediumButtonTextureMedium3.TabIndex = 747;
            picPopupMediumButtonTextureMedium3.TabStop = false;
            // 
            // picPopupMediumButtonTextureMedium4
            // 
            picPopupMediumButtonTextureMedium4.Image = (Image)resources.GetObject("picPopupMediumButtonTextureMedium4.Image");
            picPopupMediumButtonTextureMedium4.Location = new Point(648, 1040);
            picPopupMediumButtonTextureMedium4.Name = "picPopupMediumButtonTextureMedium4";
            picPopupMediumButtonTextureMedium4.Size = new Size(24, 24);
            picPopupMediumButtonTextureMedium4.TabIndex = 748;
            picPopupMediumButtonTextureMedium4.TabStop = false;
            // 
            // picPopupMediumButtonTextureWide1
            // 
            picPopupMediumButtonTextureWide1.Image = (Image)resources.GetObject("picPopupMediumButtonTextureWide1.Image");
            picPopupMediumButtonTextureWide1.Location = new Point(680, 1040);
            picPopupMediumButtonTextureWide1.Name = "picPopupMediumButtonTextureWide1";
            picPopupMediumButtonTextureWide1.Size = new Size(24, 24);
            picPopupMediumButtonTextureWide1.TabIndex = 749;
            picPopupMediumButtonTextureWide1.TabStop = false;
            // 
            // picPopupMediumButtonTextureWide2
            // 
            picPopupMediumButtonTextureWide2.Image = (Image)resources.GetObject("picPopupMediumButtonTextureWide2.Image");
            picPopupMediumButtonTextureWide2.Location = new Point(712, 1040);
            picPopupMediumButtonTextureWide2.Name = "picPopupMediumButtonTextureWide2";
            picPopupMediumButtonTextureWide2.Size = new Size(24, 24);
            picPopupMediumButtonTextureWide2.TabIndex = 750;
            picPopupMediumButtonTextureWide2.TabStop = false;
            // 
            // picPopupMediumButtonTextureWide3
            // 
            picPopupMediumButtonTextureWide3.Image = (Image)resources.GetObject("picPopupMediumButtonTextureWide3.Image");
            picPopupMediumButtonTextureWide3.Location = new Point(744, 1040);
            picPopupMediumButtonTextureWide3.Name = "picPopupMediumButtonTextureWide3";
            picPopupMediumButtonTextureWide3.Size = new Size(24, 24);
            picPopupMediumButtonTextureWide3.TabIndex = 751;
            picPopupMediumButtonTextureWide3.TabStop = false;
            // 
            // picPopupMediumButtonTextureWide4
            // 
            picPopupMediumButtonTextureWide4.Image = (Image)resources.GetObject("picPopupMediumButtonTextureWide4.Image");
            picPopupMediumButtonTextureWide4.Location = new Point(776, 1040);
            picPopupMediumButtonTextureWide4.Name = "picPopupMediumButtonTextureWide4";
            picPopupMediumButtonTextureWide4.Size = new Size(24, 24);
            picPopupMediumButtonTextureWide4.TabIndex = 752;
            picPopupMediumButtonTextureWide4.TabStop = false;
            // 
            // picPopupSmallButtonTextureMedium1
            // 
            picPopupSmallButtonTextureMedium1.Image = (Image)resources.GetObject("picPopupSmallButtonTextureMedium1.Image");
            picPopupSmallButtonTextureMedium1.Location = new Point(808, 1040);
            picPopupSmallButtonTextureMedium1.Name = "picPopupSmallButtonTextureMedium1";
            picPopupSmallButtonTextureMedium1.Size = new Size(24, 24);
            picPopupSmallButtonTextureMedium1.TabIndex = 753;
            picPopupSmallButtonTextureMedium1.TabStop = false;
            // 
            // picPopupSmallButtonTextureMedium2
            // 
            picPopupSmallButtonTextureMedium2.Image = (Image)resources.GetObject("picPopupSmallButtonTextureMedium2.Image");
            picPopupSmallButtonTextureMedium2.Location = new Point(840, 1040);
            picPopupSmallButtonTextureMedium2.Name = "picPopupSmallButtonTextureMedium2";
            picPopupSmallButtonTextureMedium2.Size = new Size(24, 24);
            picPopupSmallButtonTextureMedium2.TabIndex = 754;
            picPopupSmallButtonTextureMedium2.TabStop = false;
            // 
            // picPopupSmallButtonTextureMedium3
            // 
            picPopupSmallButtonTextureMedium3.Image = (Image)resources.GetObject("picPopupSmallButtonTextureMedium3.Image");
            picPopupSmallButtonTextureMedium3.Location = new Point(872, 1040);
            picPopupSmallButtonTextureMedium3.Name = "picPopupSmallButtonTextureMedium3";
            picPopupSmallButtonTextureMedium3.Size = new Size(24, 24);
            picPopupSmallButtonTextureMedium3.TabIndex = 755;
            picPopupSmallButtonTextureMedium3.TabStop = false;
            // 
            // picPopupSmallButtonTextureMedium4
            // 
            picPopupSmallButtonTextureMedium4.Image = (Image)resources.GetObject("picPopupSmallButtonTextureMedium4.Image");
            picPopupSmallButtonTextureMedium4.Location = new Point(904, 1040);
            picPopupSmallButtonTextureMedium4.Name = "picPopupSmallButtonTextureMedium4";
            picPopupSmallButtonTextureMedium4.Size = new Size(24, 24);
            picPopupSmallButtonTextureMedium4.TabIndex = 756;
            picPopupSmallButtonTextureMedium4.TabStop = false;
            // 
            // picPopupSmallButtonTextureWide1
            // 
            picPopupSmallButtonTextureWide1.Image = (Image)resources.GetObject("picPopupSmallButtonTextureWide1.Image");
            picPopupSmallButtonTextureWide1.Location = new Point(936, 1040);
            picPopupSmallButtonTextureWide1.Name = "picPopupSmallButtonTextureWide1";
            picPopupSmallButtonTextureWide1.Size = new Size(24, 24);
            picPopupSmallButtonTextureWide1.TabIndex = 757;
            picPopupSmallButtonTextureWide1.TabStop = false;
            // 
            // picPopupSmallButtonTextureWide2
            // 
            picPopupSmallButtonTextureWide2.Image = (Image)resources.GetObject("picPopupSmallButtonTextureWide2.Image");
            picPopupSmallButtonTextureWide2.Location = new Point(968, 1040);
            picPopupSmallButtonTextureWide2.Name = "picPopupSmallButtonTextureWide2";
            picPopupSmallButtonTextureWide2.Size = new Size(24, 24);
            picPopupSmallButtonTextureWide2.TabIndex = 758;
            picPopupSmallButtonTextureWide2.TabStop = false;
            // 
            // picPopupSmallButtonTextureWide3
            // 
            picPopupSmallButtonTextureWide3.Image = (Image)resources.GetObject("picPopupSmallButtonTextureWide3.Image");
            picPopupSmallButtonTextureWide3.Location = new Point(1000, 1040);
            picPopupSmallButtonTextureWide3.Name = "picPopupSmallButtonTextureWide3";
            picPopupSmallButtonTextureWide3.Size = new Size(24, 24);
            picPopupSmallButtonTextureWide3.TabIndex = 759;
            picPopupSmallButtonTextureWide3.TabStop = false;
            // 
            // picPopupSmallButtonTextureWide4
            // 
            picPopupSmallButtonTextureWide4.Image = (Image)resources.GetObject("picPopupSmallButtonTextureWide4.Image");
            picPopupSmallButtonTextureWide4.Location = new Point(1032, 1040);
            picPopupSmallButtonTextureWide4.Name = "picPopupSmallButtonTextureWide4";
            picPopupSmallButtonTextureWide4.Size = new Size(24, 24);
            picPopupSmallButtonTextureWide4.TabIndex = 760;
            picPopupSmallButtonTextureWide4.TabStop = false;
            // 
            // picRedRoundableGreenMicIconEnumVar
            // 
            picRedRoundableGreenMicIconEnumVar.Image = (Image)resources.GetObject("picRedRoundableGreenMicIconEnumVar.Image");
            picRedRoundableGreenMicIconEnumVar.Location = new Point(1064, 1040);
            picRedRoundableGreenMicIconEnumVar.Name = "picRedRoundableGreenMicIconEnumVar";
            picRedRoundableGreenMicIconEnumVar.Size = new Size(24, 24);
            picRedRoundableGreenMicIconEnumVar.TabIndex = 761;
            picRedRoundableGreenMicIconEnumVar.TabStop = false;
            // 
            // picRedRoundableRedMicIconEnumVar
            // 
            picRedRoundableRedMicIconEnumVar.Image = (Image)resources.GetObject("picRedRoundableRedMicIconEnumVar.Image");
            picRedRoundableRedMicIconEnumVar.Location = new Point(1096, 1040);
            picRedRoundableRedMicIconEnumVar.Name = "picRedRoundableRedMicIconEnumVar";
            picRedRoundableRedMicIconEnumVar.Size = new Size(24, 24);
            picRedRoundableRedMicIconEnumVar.TabIndex = 762;
            picRedRoundableRedMicIconEnumVar.TabStop = false;
            // 
            // picRedRoundableRedMicOffIconEnumVar
            // 
            picRedRoundableRedMicOffIconEnumVar.Image = (Image)resources.GetObject("picRedRoundableRedMicOffIconEnumVar.Image");
            picRedRoundableRedMicOffIconEnumVar.Location = new Point(1128, 1040);
            picRedRoundableRedMicOffIconEnumVar.Name = "picRedRoundableRedMicOffIconEnumVar";
            picRedRoundableRedMicOffIconEnumVar.Size = new Size(24, 24);
            picRedRoundableRedMicOffIconEnumVar.TabIndex = 763;
            picRedRoundableRedMicOffIconEnumVar.TabStop = false;
            // 
            // picSlider_Prog_Pause_Down
            // 
            picSlider_Prog_Pause_Down.Image = (Image)resources.GetObject("picSlider_Prog_Pause_Down.Image");
            picSlider_Prog_Pause_Down.Location = new Point(1160, 1040);
            picSlider_Prog_Pause_Down.Name = "picSlider_Prog_Pause_Down";
            picSlider_Prog_Pause_Down.Size = new Size(24, 24);
            picSlider_Prog_Pause_Down.TabIndex = 764;
            picSlider_Prog_Pause_Down.TabStop = false;
            // 
            // picSlider_Prog_Pause_Down_First
            // 
            picSlider_Prog_Pause_Down_First.Image = (Image)resources.GetObject("picSlider_Prog_Pause_Down_First.Image");
            picSlider_Prog_Pause_Down_First.Location = new Point(1192, 1040);
            picSlider_Prog_Pause_Down_First.Name = "picSlider_Prog_Pause_Down_First";
            picSlider_Prog_Pause_Down_First.Size = new Size(24, 24);
            picSlider_Prog_Pause_Down_First.TabIndex = 765;
            picSlider_Prog_Pause_Down_First.TabStop = false;
            // 
            // picSlider_Prog_Pause_Up
            // 
            picSlider_Prog_Pause_Up.Image = (Image)resources.GetObject("picSlider_Prog_Pause_Up.Image");
            picSlider_Prog_Pause_Up.Location = new Point(1224, 1040);
            picSlider_Prog_Pause_Up.Name = "picSlider_Prog_Pause_Up";
            picSlider_Prog_Pause_Up.Size = new Size(24, 24);
            picSlider_Prog_Pause_Up.TabIndex = 766;
            picSlider_Prog_Pause_Up.TabStop = false;
            // 
            // picSlider_Prog_Pause_Up_First
            // 
            picSlider_Prog_Pause_Up_First.Image = (Image)resources.GetObject("picSlider_Prog_Pause_Up_First.Image");
            picSlider_Prog_Pause_Up_First.Location = new Point(1256, 1040);
            picSlider_Prog_Pause_Up_First.Name = "picSlider_Prog_Pause_Up_First";
            picSlider_Prog_Pause_Up_First.Size = new Size(24, 24);
            picSlider_Prog_Pause_Up_First.TabIndex = 767;
            picSlider_Prog_Pause_Up_First.TabStop = false;
            // 
            // picSlider_Prog_Play_Down
            // 
            picSlider_Prog_Play_Down.Image = (Image)resources.GetObject("picSlider_Prog_Play_Down.Image");
            picSlider_Prog_Play_Down.Location = new Point(1288, 1040);
            picSlider_Prog_Play_Down.Name = "picSlider_Prog_Play_Down";
            picSlider_Prog_Play_Down.Size = new Size(24, 24);
            picSlider_Prog_Play_Down.TabIndex = 768;
            picSlider_Prog_Play_Down.TabStop = false;
            // 
            // picSlider_Prog_Play_Down_First
            // 
            picSlider_Prog_Play_Down_First.Image = (Image)resources.GetObject("picSlider_Prog_Play_Down_First.Image");
            picSlider_Prog_Play_Down_First.Location = new Point(1320, 1040);
            picSlider_Prog_Play_Down_First.Name = "picSlider_Prog_Play_Down_First";
            picSlider_Prog_Play_Down_First.Size = new Size(24, 24);
            picSlider_Prog_Play_Down_First.TabIndex = 769;
            picSlider_Prog_Play_Down_First.TabStop = false;
            // 
            // picSlider_Prog_Play_Up
            // 
            picSlider_Prog_Play_Up.Image = (Image)resources.GetObject("picSlider_Prog_Play_Up.Image");
            picSlider_Prog_Play_Up.Location = new Point(1352, 1040);
            picSlider_Prog_Play_Up.Name = "picSlider_Prog_Play_Up";
            picSlider_Prog_Play_Up.Size = new Size(24, 24);
            picSlider_Prog_Play_Up.TabIndex = 770;
            picSlider_Prog_Play_Up.TabStop = false;
            // 
            // picSlider_Prog_Play_Up_First
            // 
            picSlider_Prog_Play_Up_First.Image = (Image)resources.GetObject("picSlider_Prog_Play_Up_First.Image");
            picSlider_Prog_Play_Up_First.Location = new Point(1384, 1040);
            picSlider_Prog_Play_Up_First.Name = "picSlider_Prog_Play_Up_First";
            picSlider_Prog_Play_Up_First.Size = new Size(24, 24);
            picSlider_Prog_Play_Up_First.TabIndex = 771;
            picSlider_Prog_Play_Up_First.TabStop = false;
            // 
            // picSlider_Prog_Rec_Down
            // 
            picSlider_Prog_Rec_Down.Image = (Image)resources.GetObject("picSlider_Prog_Rec_Down.Image");
            picSlider_Prog_Rec_Down.Location = new Point(1416, 1040);
            picSlider_Prog_Rec_Down.Name = "picSlider_Prog_Rec_Down";
            picSlider_Prog_Rec_Down.Size = new Size(24, 24);
            picSlider_Prog_Rec_Down.TabIndex = 772;
            picSlider_Prog_Rec_Down.TabStop = false;
            // 
            // picSlider_Prog_Rec_Down_First
            // 
            picSlider_Prog_Rec_Down_First.Image = (Image)resources.GetObject("picSlider_Prog_Rec_Down_First.Image");
            picSlider_Prog_Rec_Down_First.Location = new Point(1448, 1040);
            picSlider_Prog_Rec_Down_First.Name = "picSlider_Prog_Rec_Down_First";
            picSlider_Prog_Rec_Down_First.Size = new Size(24, 24);
            picSlider_Prog_Rec_Down_First.TabIndex = 773;
            picSlider_Prog_Rec_Down_First.TabStop = false;
            // 
            // picSlider_Prog_Rec_Up
            // 
            picSlider_Prog_Rec_Up.Image = (Image)resources.GetObject("picSlider_Prog_Rec_Up.Image");
            picSlider_Prog_Rec_Up.Location = new Point(8, 1072);
            picSlider_Prog_Rec_Up.Name = "picSlider_Prog_Rec_Up";
            picSlider_Prog_Rec_Up.Size = new Size(24, 24);
            picSlider_Prog_Rec_Up.TabIndex = 774;
            picSlider_Prog_Rec_Up.TabStop = false;
            // 
            // picSlider_Prog_Rec_Up_First
            // 
            picSlider_Prog_Rec_Up_First.Image = (Image)resources.GetObject("picSlider_Prog_Rec_Up_First.Image");
            picSlider_Prog_Rec_Up_First.Location = new Point(40, 1072);
            picSlider_Prog_Rec_Up_First.Name = "picSlider_Prog_Rec_Up_First";
            picSlider_Prog_Rec_Up_First.Size = new Size(24, 24);
            picSlider_Prog_Rec_Up_First.TabIndex = 775;
            picSlider_Prog_Rec_Up_First.TabStop = false;
            // 
            // picSlider_Prog_Stop_Down
            // 
            picSlider_Prog_Stop_Down.Image = (Image)resources.GetObject("picSlider_Prog_Stop_Down.Image");
            picSlider_Prog_Stop_Down.Location = new Point(72, 1072);
            picSlider_Prog_Stop_Down.Name = "picSlider_Prog_Stop_Down";
            picSlider_Prog_Stop_Down.Size = new Size(24, 24);
            picSlider_Prog_Stop_Down.TabIndex = 776;
            picSlider_Prog_Stop_Down.TabStop = false;
            // 
            // picSlider_Prog_Stop_Down_First
            // 
            picSlider_Prog_Stop_Down_First.Image = (Image)resources.GetObject("picSlider_Prog_Stop_Down_First.Image");
            picSlider_Prog_Stop_Down_First.Location = new Point(104, 1072);
            picSlider_Prog_Stop_Down_First.Name = "picSlider_Prog_Stop_Down_First";
            picSlider_Prog_Stop_Down_First.Size = new Size(24, 24);
            picSlider_Prog_Stop_Down_First.TabIndex = 777;
            picSlider_Prog_Stop_Down_First.TabStop = false;
            // 
            // picSlider_Prog_Stop_Up
            // 
            picSlider_Prog_Stop_Up.Image = (Image)resources.GetObject("picSlider_Prog_Stop_Up.Image");
            picSlider_Prog_Stop_Up.Location = new Point(136, 1072);
            picSlider_Prog_Stop_Up.Name = "picSlider_Prog_Stop_Up";
            picSlider_Prog_Stop_Up.Size = new Size(24, 24);
            picSlider_Prog_Stop_Up.TabIndex = 778;
            picSlider_Prog_Stop_Up.TabStop = false;
            // 
            // picSlider_Prog_Stop_Up_First
            // 
            picSlider_Prog_Stop_Up_First.Image = (Image)resources.GetObject("picSlider_Prog_Stop_Up_First.Image");
            picSlider_Prog_Stop_Up_First.Location = new Point(168, 1072);
            picSlider_Prog_Stop_Up_First.Name = "picSlider_Prog_Stop_Up_First";
            picSlider_Prog_Stop_Up_First.Size = new Size(24, 24);
            picSlider_Prog_Stop_Up_First.TabIndex = 779;
            picSlider_Prog_Stop_Up_First.TabStop = false;
            // 
            // picSlider_Student_Pause_Down
            // 
            picSlider_Student_Pause_Down.Image = (Image)resources.GetObject("picSlider_Student_Pause_Down.Image");
            picSlider_Student_Pause_Down.Location = new Point(200, 1072);
            picSlider_Student_Pause_Down.Name = "picSlider_Student_Pause_Down";
            picSlider_Student_Pause_Down.Size = new Size(24, 24);
            picSlider_Student_Pause_Down.TabIndex = 780;
            picSlider_Student_Pause_Down.TabStop = false;
            // 
            // picSlider_Student_Pause_Down_First
            // 
            picSlider_Student_Pause_Down_First.Image = (Image)resources.GetObject("picSlider_Student_Pause_Down_First.Image");
            picSlider_Student_Pause_Down_First.Location = new Point(232, 1072);
            picSlider_Student_Pause_Down_First.Name = "picSlider_Student_Pause_Down_First";
            picSlider_Student_Pause_Down_First.Size = new Size(24, 24);
            picSlider_Student_Pause_Down_First.TabIndex = 781;
            picSlider_Student_Pause_Down_First.TabStop = false;
            // 
            // picSlider_Student_Pause_Up
            // 
            picSlider_Student_Pause_Up.Image = (Image)resources.GetObject("picSlider_Student_Pause_Up.Image");
            picSlider_Student_Pause_Up.Location = new Point(264, 1072);
            picSlider_Student_Pause_Up.Name = "picSlider_Student_Pause_Up";
            picSlider_Student_Pause_Up.Size = new Size(24, 24);
            picSlider_Student_Pause_Up.TabIndex = 782;
            picSlider_Student_Pause_Up.TabStop = false;
            // 
            // picSlider_Student_Pause_Up_First
            // 
            picSlider_Student_Pause_Up_First.Image = (Image)resources.GetObject("picSlider_Student_Pause_Up_First.Image");
            picSlider_Student_Pause_Up_First.Location = new Point(296, 1072);
            picSlider_Student_Pause_Up_First.Name = "picSlider_Student_Pause_Up_First";
            picSlider_Student_Pause_Up_First.Size = new Size(24, 24);
            picSlider_Student_Pause_Up_First.TabIndex = 783;
            picSlider_Student_Pause_Up_First.TabStop = false;
            // 
            // picSlider_Student_Play_Down
            // 
            picSlider_Student_Play_Down.Image = (Image)resources.GetObject("picSlider_Student_Play_Down.Image");
            picSlider_Student_Play_Down.Location = new Point(328, 1072);
            picSlider_Student_Play_Down.Name = "picSlider_Student_Play_Down";
            picSlider_Student_Play_Down.Size = new Size(24, 24);
            picSlider_Student_Play_Down.TabIndex = 784;
            picSlider_Student_Play_Down.TabStop = false;
            // 
            // picSlider_Student_Play_Down_First
            // 
            picSlider_Student_Play_Down_First.Image = (Image)resources.GetObject("picSlider_Student_Play_Down_First.Image");
            picSlider_Student_Play_Down_First.Location = new Point(360, 1072);
            picSlider_Student_Play_Down_First.Name = "picSlider_Student_Play_Down_First";
            picSlider_Student_Play_Down_First.Size = new Size(24, 24);
            picSlider_Student_Play_Down_First.TabIndex = 785;
            picSlider_Student_Play_Down_First.TabStop = false;
            // 
            // picSlider_Student_Play_Up
            // 
            picSlider_Student_Play_Up.Image = (Image)resources.GetObject("picSlider_Student_Play_Up.Image");
            picSlider_Student_Play_Up.Location = new Point(392, 1072);
            picSlider_Student_Play_Up.Name = "picSlider_Student_Play_Up";
            picSlider_Student_Play_Up.Size = new Size(24, 24);
            picSlider_Student_Play_Up.TabIndex = 786;
            picSlider_Student_Play_Up.TabStop = false;
            // 
            // picSlider_Student_Play_Up_First
            // 
            picSlider_Student_Play_Up_First.Image = (Image)resources.GetObject("picSlider_Student_Play_Up_First.Image");
            picSlider_Student_Play_Up_First.Location = new Point(424, 1072);
            picSlider_Student_Play_Up_First.Name = "picSlider_Student_Play_Up_First";
            picSlider_Student_Play_Up_First.Size = new Size(24, 24);
            picSlider_Student_Play_Up_First.TabIndex = 787;
            picSlider_Student_Play_Up_First.TabStop = false;
            // 
            // picSlider_Student_Rec_Down
            // 
            picSlider_Student_Rec_Down.Image = (Image)resources.GetObject("picSlider_Student_Rec_Down.Image");
            picSlider_Student_Rec_Down.Location = new Point(456, 1072);
            picSlider_Student_Rec_Down.Name = "picSlider_Student_Rec_Down";
            picSlider_Student_Rec_Down.Size = new Size(24, 24);
            picSlider_Student_Rec_Down.TabIndex = 788;
            picSlider_Student_Rec_Down.TabStop = false;
            // 
            // picSlider_Student_Rec_Down_First
            // 
            picSlider_Student_Rec_Down_First.Image = (Image)resources.GetObject("picSlider_Student_Rec_Down_First.Image");
            picSlider_Student_Rec_Down_First.Location = new Point(488, 1072);
            picSlider_Student_Rec_Down_First.Name = "picSlider_Student_Rec_Down_First";
            picSlider_Student_Rec_Down_First.Size = new Size(24, 24);
            picSlider_Student_Rec_Down_First.TabIndex = 789;
            picSlider_Student_Rec_Down_First.TabStop = false;
            // 
            // picSlider_Student_Rec_Up
            // 
            picSlider_Student_Rec_Up.Image = (Image)resources.GetObject("picSlider_Student_Rec_Up.Image");
            picSlider_Student_Rec_Up.Location = new Point(520, 1072);
            picSlider_Student_Rec_Up.Name = "picSlider_Student_Rec_Up";
            picSlider_Student_Rec_Up.Size = new Size(24, 24);
            picSlider_Student_Rec_Up.TabIndex = 790;
            picSlider_Student_Rec_Up.TabStop = false;
            // 
            // picSlider_Student_Rec_Up_First
            // 
            picSlider_Student_Rec_Up_First.Image = (Image)resources.GetObject("picSlider_Student_Rec_Up_First.Image");
            picSlider_Student_Rec_Up_First.Location = new Point(552, 1072);
            picSlider_Student_Rec_Up_First.Name = "picSlider_Student_Rec_Up_First";
            picSlider_Student_Rec_Up_First.Size = new Size(24, 24);
            picSlider_Student_Rec_Up_First.TabIndex = 791;
            picSlider_Student_Rec_Up_First.TabStop = false;
            // 
            // picSlider_Student_Stop_Down
            // 
            picSlider_Student_Stop_Down.Image = (Image)resources.GetObject("picSlider_Student_Stop_Down.Image");
            picSlider_Student_Stop_Down.Location = new Point(584, 1072);
            picSlider_Student_Stop_Down.Name = "picSlider_Student_Stop_Down";
            picSlider_Student_Stop_Down.Size = new Size(24, 24);
            picSlider_Student_Stop_Down.TabIndex = 792;
            picSlider_Student_Stop_Down.TabStop = false;
            // 
            // picSlider_Student_Stop_Down_First
            // 
            picSlider_Student_Stop_Down_First.Image = (Image)resources.GetObject("picSlider_Student_Stop_Down_First.Image");
            picSlider_Student_Stop_Down_First.Location = new Point(616, 1072);
            picSlider_Student_Stop_Down_First.Name = "picSlider_Student_Stop_Down_First";
            picSlider_Student_Stop_Down_First.Size = new Size(24, 24);
            picSlider_Student_Stop_Down_First.TabIndex = 793;
            picSlider_Student_Stop_Down_First.TabStop = false;
            // 
            // picSlider_Student_Stop_Up
            // 
            picSlider_Student_Stop_Up.Image = (Image)resources.GetObject("picSlider_Student_Stop_Up.Image");
            picSlider_Student_Stop_Up.Location = new Point(648, 1072);
            picSlider_Student_Stop_Up.Name = "picSlider_Student_Stop_Up";
            picSlider_Student_Stop_Up.Size = new Size(24, 24);
            picSlider_Student_Stop_Up.TabIndex = 794;
            picSlider_Student_Stop_Up.TabStop = false;
            // 
            // picSlider_Student_Stop_Up_First
            // 
            picSlider_Student_Stop_Up_First.Image = (Image)resources.GetObject("picSlider_Student_Stop_Up_First.Image");
            picSlider_Student_Stop_Up_First.Location = new Point(680, 1072);
            picSlider_Student_Stop_Up_First.Name = "picSlider_Student_Stop_Up_First";
            picSlider_Student_Stop_Up_First.Size = new Size(24, 24);
            picSlider_Student_Stop_Up_First.TabIndex = 795;
            picSlider_Student_Stop_Up_First.TabStop = false;
            // 
            // picSpeak
            // 
            picSpeak.Image = (Image)resources.GetObject("picSpeak.Image");
            picSpeak.Location = new Point(712, 1072);
            picSpeak.Name = "picSpeak";
            picSpeak.Size = new Size(24, 24);
            picSpeak.TabIndex = 796;
            picSpeak.TabStop = false;
            // 
            // picSpeak_Disabled
            // 
            picSpeak_Disabled.Image = (Image)resources.GetObject("picSpeak_Disabled.Image");
            picSpeak_Disabled.Location = new Point(744, 1072);
            picSpeak_Disabled.Name = "picSpeak_Disabled";
            picSpeak_Disabled.Size = new Size(24, 24);
            picSpeak_Disabled.TabIndex = 797;
            picSpeak_Disabled.TabStop = false;
            // 
            // picSpeak_Disabled_F
            // 
            picSpeak_Disabled_F.Image = (Image)resources.GetObject("picSpeak_Disabled_F.Image");
            picSpeak_Disabled_F.Location = new Point(776, 1072);
            picSpeak_Disabled_F.Name = "picSpeak_Disabled_F";
            picSpeak_Disabled_F.Size = new Size(24, 24);
            picSpeak_Disabled_F.TabIndex = 798;
            picSpeak_Disabled_F.TabStop = false;
            // 
            // picSpeak_Disabled_Mo
            // 
            picSpeak_Disabled_Mo.Image = (Image)resources.GetObject("picSpeak_Disabled_Mo.Image");
            picSpeak_Disabled_Mo.Location = new Point(808, 1072);
            picSpeak_Disabled_Mo.Name = "picSpeak_Disabled_Mo";
            picSpeak_Disabled_Mo.Size = new Size(24, 24);
            picSpeak_Disabled_Mo.TabIndex = 799;
            picSpeak_Disabled_Mo.TabStop = false;
            // 
            // picSpeak_Disabled_Mo_F
            // 
            picSpeak_Disabled_Mo_F.Image = (Image)resources.GetObject("picSpeak_Disabled_Mo_F.Image");
            picSpeak_Disabled_Mo_F.Location = new Point(840, 1072);
            picSpeak_Disabled_Mo_F.Name = "picSpeak_Disabled_Mo_F";
            picSpeak_Disabled_Mo_F.Size = new Size(24, 24);
            picSpeak_Disabled_Mo_F.TabIndex = 800;
            picSpeak_Disabled_Mo_F.TabStop = false;
            // 
            // picSpeak_F
            // 
            picSpeak_F.Image = (Image)resources.GetObject("picSpeak_F.Image");
            picSpeak_F.Location = new Point(872, 1072);
            picSpeak_F.Name = "picSpeak_F";
            picSpeak_F.Size = new Size(24, 24);
            picSpeak_F.TabIndex = 801;
            picSpeak_F.TabStop = false;
            // 
            // picSpeak_Mo
            // 
            picSpeak_Mo.Image = (Image)resources.GetObject("picSpeak_Mo.Image");
            picSpeak_Mo.Location = new Point(904, 1072);
            picSpeak_Mo.Name = "picSpeak_Mo";
            picSpeak_Mo.Size = new Size(24, 24);
            picSpeak_Mo.TabIndex = 802;
            picSpeak_Mo.TabStop = false;
            // 
            // picSpeak_Mo_F
            // 
            picSpeak_Mo_F.Image = (Image)resources.GetObject("picSpeak_Mo_F.Image");
            picSpeak_Mo_F.Location = new Point(936, 1072);
            picSpeak_Mo_F.Name = "picSpeak_Mo_F";
            picSpeak_Mo_F.Size = new Size(24, 24);
            picSpeak_Mo_F.TabIndex = 803;
            picSpeak_Mo_F.TabStop = false;
            // 
            // picSpeak_Student_Record
            // 
            picSpeak_Student_Record.Image = (Image)resources.GetObject("picSpeak_Student_Record.Image");
            picSpeak_Student_Record.Location = new Point(968, 1072);
            picSpeak_Student_Record.Name = "picSpeak_Student_Record";
            picSpeak_Student_Record.Size = new Size(24, 24);
            picSpeak_Student_Record.TabIndex = 804;
            picSpeak_Student_Record.TabStop = false;
            // 
            // picSpeak_Student_Record_F
            // 
            picSpeak_Student_Record_F.Image = (Image)resources.GetObject("picSpeak_Student_Record_F.Image");
            picSpeak_Student_Record_F.Location = new Point(1000, 1072);
            picSpeak_Student_Record_F.Name = "picSpeak_Student_Record_F";
            picSpeak_Student_Record_F.Size = new Size(24, 24);
            picSpeak_Student_Record_F.TabIndex = 805;
            picSpeak_Student_Record_F.TabStop = false;
            // 
            // picSpeak_Student_Record_Mo
            // 
            picSpeak_Student_Record_Mo.Image = (Image)resources.GetObject("picSpeak_Student_Record_Mo.Image");
            picSpeak_Student_Record_Mo.Location = new Point(1032, 1072);
            picSpeak_Student_Record_Mo.Name = "picSpeak_Student_Record_Mo";
            picSpeak_Student_Record_Mo.Size = new Size(24, 24);
            picSpeak_Student_Record_Mo.TabIndex = 806;
            picSpeak_Student_Record_Mo.TabStop = false;
            // 
            // picSpeak_Student_Record_Mo_F
            // 
            picSpeak_Student_Record_Mo_F.Image = (Image)resources.GetObject("picSpeak_Student_Record_Mo_F.Image");
            picSpeak_Student_Record_Mo_F.Location = new Point(1064, 1072);
            picSpeak_Student_Record_Mo_F.Name = "picSpeak_Student_Record_Mo_F";
            picSpeak_Student_Record_Mo_F.Size = new Size(24, 24);
            picSpeak_Student_Record_Mo_F.TabIndex = 807;
            picSpeak_Student_Record_Mo_F.TabStop = false;
            // 
            // picVoiceMixbar64_Slider
            // 
            picVoiceMixbar64_Slider.Image = (Image)resources.GetObject("picVoiceMixbar64_Slider.Image");
            picVoiceMixbar64_Slider.Location = new Point(1096, 1072);
            picVoiceMixbar64_Slider.Name = "picVoiceMixbar64_Slider";
            picVoiceMixbar64_Slider.Size = new Size(24, 24);
            picVoiceMixbar64_Slider.TabIndex = 808;
            picVoiceMixbar64_Slider.TabStop = false;
            // 
            // picVoiceMixbar64_Slider_over
            // 
            picVoiceMixbar64_Slider_over.Image = (Image)resources.GetObject("picVoiceMixbar64_Slider_over.Image");
            picVoiceMixbar64_Slider_over.Location = new Point(1128, 1072);
            picVoiceMixbar64_Slider_over.Name = "picVoiceMixbar64_Slider_over";
            picVoiceMixbar64_Slider_over.Size = new Size(24, 24);
            picVoiceMixbar64_Slider_over.TabIndex = 809;
            picVoiceMixbar64_Slider_over.TabStop = false;
            // 
            // picVoiceMixbar64_Slider_pressed
            // 
            picVoiceMixbar64_Slider_pressed.Image = (Image)resources.GetObject("picVoiceMixbar64_Slider_pressed.Image");
            picVoiceMixbar64_Slider_pressed.Location = new Point(1160, 1072);
            picVoiceMixbar64_Slider_pressed.Name = "picVoiceMixbar64_Slider_pressed";
            picVoiceMixbar64_Slider_pressed.Size = new Size(24, 24);
            picVoiceMixbar64_Slider_pressed.TabIndex = 810;
            picVoiceMixbar64_Slider_pressed.TabStop = false;
            // 
            // picattach
            // 
            picattach.Image = (Image)resources.GetObject("picattach.Image");
            picattach.Location = new Point(1192, 1072);
            picattach.Name = "picattach";
            picattach.Size = new Size(24, 24);
            picattach.TabIndex = 811;
            picattach.TabStop = false;
            // 
            // picattach_newfile
            // 
            picattach_newfile.Image = (Image)resources.GetObject("picattach_newfile.Image");
            picattach_newfile.Location = new Point(1224, 1072);
            picattach_newfile.Name = "picattach_newfile";
            picattach_newfile.Size = new Size(24, 24);
            picattach_newfile.TabIndex = 812;
            picattach_newfile.TabStop = false;
            // 
            // picattach_over
            // 
            picattach_over.Image = (Image)resources.GetObject("picattach_over.Image");
            picattach_over.Location = new Point(1256, 1072);
            picattach_over.Name = "picattach_over";
            picattach_over.Size = new Size(24, 24);
            picattach_over.TabIndex = 813;
            picattach_over.TabStop = false;
            // 
            // picattach_pressed
            // 
            picattach_pressed.Image = (Image)resources.GetObject("picattach_pressed.Image");
            picattach_pressed.Location = new Point(1288, 1072);
            picattach_pressed.Name = "picattach_pressed";
            picattach_pressed.Size = new Size(24, 24);
            picattach_pressed.TabIndex = 814;
            picattach_pressed.TabStop = false;
            // 
            // picaudio1
            // 
            picaudio1.Image = (Image)resources.GetObject("picaudio1.Image");
            picaudio1.Location = new Point(1320, 1072);
            picaudio1.Name = "picaudio1";
            picaudio1.Size = new Size(24, 24);
            picaudio1.TabIndex = 815;
            picaudio1.TabStop = false;
            // 
            // picaudio1_disable
            // 
            picaudio1_disable.Image = (Image)resources.GetObject("picaudio1_disable.Image");
            picaudio1_disable.Location = new Point(1352, 1072);
            picaudio1_disable.Name = "picaudio1_disable";
            picaudio1_disable.Size = new Size(24, 24);
            picaudio1_disable.TabIndex = 816;
            picaudio1_disable.TabStop = false;
            // 
            // picaudio1_off
            // 
            picaudio1_off.Image = (Image)resources.GetObject("picaudio1_off.Image");
            picaudio1_off.Location = new Point(1384, 1072);
            picaudio1_off.Name = "picaudio1_off";
            picaudio1_off.Size = new Size(24, 24);
            picaudio1_off.TabIndex = 817;
            picaudio1_off.TabStop = false;
            // 
            // picaudio1_on
            // 
            picaudio1_on.Image = (Image)resources.GetObject("picaudio1_on.Image");
            picaudio1_on.Location = new Point(1416, 1072);
            picaudio1_on.Name = "picaudio1_on";
            picaudio1_on.Size = new Size(24, 24);
            picaudio1_on.TabIndex = 818;
            picaudio1_on.TabStop = false;
            // 
            // picaudio2
            // 
            picaudio2.Image = (Image)resources.GetObject("picaudio2.Image");
            picaudio2.Location = new Point(1448, 1072);
            picaudio2.Name = "picaudio2";
            picaudio2.Size = new Size(24, 24);
            picaudio2.TabIndex = 819;
            picaudio2.TabStop = false;
            // 
            // picaudio2_disable
            // 
            picaudio2_disable.Image = (Image)resources.GetObject("picaudio2_disable.Image");
            picaudio2_disable.Location = new Point(8, 1104);
            picaudio2_disable.Name = "picaudio2_disable";
            picaudio2_disable.Size = new Size(24, 24);
            picaudio2_disable.TabIndex = 820;
            picaudio2_disable.TabStop = false;
            // 
            // picaudio2_off
            // 
            picaudio2_off.Image = (Image)resources.GetObject("picaudio2_off.Image");
            picaudio2_off.Location = new Point(40, 1104);
            picaudio2_off.Name = "picaudio2_off";
            picaudio2_off.Size = new Size(24, 24);
            picaudio2_off.TabIndex = 821;
            picaudio2_off.TabStop = false;
            // 
            // picaudio2_on
            // 
            picaudio2_on.Image = (Image)resources.GetObject("picaudio2_on.Image");
            picaudio2_on.Location = new Point(72, 1104);
            picaudio2_on.Name = "picaudio2_on";
            picaudio2_on.Size = new Size(24, 24);
            picaudio2_on.TabIndex = 822;
            picaudio2_on.TabStop = false;
            // 
            // picaudio3
            // 
            picaudio3.Image = (Image)resources.GetObject("picaudio3.Image");
            picaudio3.Location = new Point(104, 1104);
            picaudio3.Name = "picaudio3";
            picaudio3.Size = new Size(24, 24);
            picaudio3.TabIndex = 823;
            picaudio3.TabStop = false;
            // 
            // picaudio3_disable
            // 
            picaudio3_disable.Image = (Image)resources.GetObject("picaudio3_disable.Image");
            picaudio3_disable.Location = new Point(136, 1104);
            picaudio3_disable.Name = "picaudio3_disable";
            picaudio3_disable.Size = new Size(24, 24);
            picaudio3_disable.TabIndex = 824;
            picaudio3_disable.TabStop = false;
            // 
            // picaudio3_off
            // 
            picaudio3_off.Image = (Image)resources.GetObject("picaudio3_off.Image");
            picaudio3_off.Location = new Point(168, 1104);
            picaudio3_off.Name = "picaudio3_off";
            picaudio3_off.Size = new Size(24, 24);
            picaudio3_off.TabIndex = 825;
            picaudio3_off.TabStop = false;
            // 
            // picaudio3_on
            // 
            picaudio3_on.Image = (Image)resources.GetObject("picaudio3_on.Image");
            picaudio3_on.Location = new Point(200, 1104);
            picaudio3_on.Name = "picaudio3_on";
            picaudio3_on.Size = new Size(24, 24);
            picaudio3_on.TabIndex = 826;
            picaudio3_on.TabStop = false;
            // 
            // picclose
            // 
            picclose.Image = (Image)resources.GetObject("picclose.Image");
            picclose.Location = new Point(232, 1104);
            picclose.Name = "picclose";
            picclose.Size = new Size(24, 24);
            picclose.TabIndex = 827;
            picclose.TabStop = false;
            // 
            // picclose_disable
            // 
            picclose_disable.Image = (Image)resources.GetObject("picclose_disable.Image");
            picclose_disable.Location = new Point(264, 1104);
            picclose_disable.Name = "picclose_disable";
            picclose_disable.Size = new Size(24, 24);
            picclose_disable.TabIndex = 828;
            picclose_disable.TabStop = false;
            // 
            // picclose_on
            // 
            picclose_on.Image = (Image)resources.GetObject("picclose_on.Image");
            picclose_on.Location = new Point(296, 1104);
            picclose_on.Name = "picclose_on";
            picclose_on.Size = new Size(24, 24);
            picclose_on.TabIndex = 829;
            picclose_on.TabStop = false;
            // 
            // picclose_pb
            // 
            picclose_pb.Image = (Image)resources.GetObject("picclose_pb.Image");
            picclose_pb.Location = new Point(328, 1104);
            picclose_pb.Name = "picclose_pb";
            picclose_pb.Size = new Size(24, 24);
            picclose_pb.TabIndex = 830;
            picclose_pb.TabStop = false;
            // 
            // pichot_norm
            // 
            pichot_norm.Image = (Image)resources.GetObject("pichot_norm.Image");
            pichot_norm.Location = new Point(360, 1104);
            pichot_norm.Name = "pichot_norm";
            pichot_norm.Size = new Size(24, 24);
            pichot_norm.TabIndex = 831;
            pichot_norm.TabStop = false;
            // 
            // pichot_norm_on
            // 
            pichot_norm_on.Image = (Image)resources.GetObject("pichot_norm_on.Image");
            pichot_norm_on.Location = new Point(392, 1104);
            pichot_norm_on.Name = "pichot_norm_on";
            pichot_norm_on.Size = new Size(24, 24);
            pichot_norm_on.TabIndex = 832;
            pichot_norm_on.TabStop = false;
            // 
            // pichot_norm_pb
            // 
            pichot_norm_pb.Image = (Image)resources.GetObject("pichot_norm_pb.Image");
            pichot_norm_pb.Location = new Point(424, 1104);
            pichot_norm_pb.Name = "pichot_norm_pb";
            pichot_norm_pb.Size = new Size(24, 24);
            pichot_norm_pb.TabIndex = 833;
            pichot_norm_pb.TabStop = false;
            // 
            // pichot_norm_pb_d
            // 
            pichot_norm_pb_d.Image = (Image)resources.GetObject("pichot_norm_pb_d.Image");
            pichot_norm_pb_d.Location = new Point(456, 1104);
            pichot_norm_pb_d.Name = "pichot_norm_pb_d";
            pichot_norm_pb_d.Size = new Size(24, 24);
            pichot_norm_pb_d.TabIndex = 834;
            pichot_norm_pb_d.TabStop = false;
            // 
            // pickey_opened
            // 
            pickey_opened.Image = (Image)resources.GetObject("pickey_opened.Image");
            pickey_opened.Location = new Point(488, 1104);
            pickey_opened.Name = "pickey_opened";
            pickey_opened.Size = new Size(24, 24);
            pickey_opened.TabIndex = 835;
            pickey_opened.TabStop = false;
            // 
            // piclogossissa_app_off_w
            // 
            piclogossissa_app_off_w.Image = (Image)resources.GetObject("piclogossissa_app_off_w.Image");
            piclogossissa_app_off_w.Location = new Point(520, 1104);
            piclogossissa_app_off_w.Name = "piclogossissa_app_off_w";
            piclogossissa_app_off_w.Size = new Size(24, 24);
            piclogossissa_app_off_w.TabIndex = 836;
            piclogossissa_app_off_w.TabStop = false;
            // 
            // piclogossissa_app_onpb_w
            // 
            piclogossissa_app_onpb_w.Image = (Image)resources.GetObject("piclogossissa_app_onpb_w.Image");
            piclogossissa_app_onpb_w.Location = new Point(552, 1104);
            piclogossissa_app_onpb_w.Name = "piclogossissa_app_onpb_w";
            piclogossissa_app_onpb_w.Size = new Size(24, 24);
            piclogossissa_app_onpb_w.TabIndex = 837;
            piclogossissa_app_onpb_w.TabStop = false;
            // 
            // piclogossissa_app_w
            // 
            piclogossissa_app_w.Image = (Image)resources.GetObject("piclogossissa_app_w.Image");
            piclogossissa_app_w.Location = new Point(584, 1104);
            piclogossissa_app_w.Name = "piclogossissa_app_w";
            piclogossissa_app_w.Size = new Size(24, 24);
            piclogossissa_app_w.TabIndex = 838;
            piclogossissa_app_w.TabStop = false;
            // 
            // piclooking_norm
            // 
            piclooking_norm.Image = (Image)resources.GetObject("piclooking_norm.Image");
            piclooking_norm.Location = new Point(616, 1104);
            piclooking_norm.Name = "piclooking_norm";
            piclooking_norm.Size = new Size(24, 24);
            piclooking_norm.TabIndex = 839;
            piclooking_norm.TabStop = false;
            // 
            // piclooking_norm_on
            // 
            piclooking_norm_on.Image = (Image)resources.GetObject("piclooking_norm_on.Image");
            piclooking_norm_on.Location = new Point(648, 1104);
            piclooking_norm_on.Name = "piclooking_norm_on";
            piclooking_norm_on.Size = new Size(24, 24);
            piclooking_norm_on.TabIndex = 840;
            piclooking_norm_on.TabStop = false;
            // 
            // piclooking_norm_pb
            // 
            piclooking_norm_pb.Image = (Image)resources.GetObject("piclooking_norm_pb.Image");
            piclooking_norm_pb.Location = new Point(680, 1104);
            piclooking_norm_pb.Name = "piclooking_norm_pb";
            piclooking_norm_pb.Size = new Size(24, 24);
            piclooking_norm_pb.TabIndex = 841;
            piclooking_norm_pb.TabStop = false;
            // 
            // piclooking_norm_pb_d
            // 
            piclooking_norm_pb_d.Image = (Image)resources.GetObject("piclooking_norm_pb_d.Image");
            piclooking_norm_pb_d.Location = new Point(712, 1104);
            piclooking_norm_pb_d.Name = "piclooking_norm_pb_d";
            piclooking_norm_pb_d.Size = new Size(24, 24);
            piclooking_norm_pb_d.TabIndex = 842;
            piclooking_norm_pb_d.TabStop = false;
            // 
            // picmagnifier1
            // 
            picmagnifier1.Image = (Image)resources.GetObject("picmagnifier1.Image");
            picmagnifier1.Location = new Point(744, 1104);
            picmagnifier1.Name = "picmagnifier1";
            picmagnifier1.Size = new Size(24, 24);
            picmagnifier1.TabIndex = 843;
            picmagnifier1.TabStop = false;
            // 
            // picmagnifier1_disabled
            // 
            picmagnifier1_disabled.Image = (Image)resources.GetObject("picmagnifier1_disabled.Image");
            picmagnifier1_disabled.Location = new Point(776, 1104);
            picmagnifier1_disabled.Name = "picmagnifier1_disabled";
            picmagnifier1_disabled.Size = new Size(24, 24);
            picmagnifier1_disabled.TabIndex = 844;
            picmagnifier1_disabled.TabStop = false;
            // 
            // picmagnifier1_on
            // 
            picmagnifier1_on.Image = (Image)resources.GetObject("picmagnifier1_on.Image");
            picmagnifier1_on.Location = new Point(808, 1104);
            picmagnifier1_on.Name = "picmagnifier1_on";
            picmagnifier1_on.Size = new Size(24, 24);
            picmagnifier1_on.TabIndex = 845;
            picmagnifier1_on.TabStop = false;
            // 
            // picmagnifier1_pb
            // 
            picmagnifier1_pb.Image = (Image)resources.GetObject("picmagnifier1_pb.Image");
            picmagnifier1_pb.Location = new Point(840, 1104);
            picmagnifier1_pb.Name = "picmagnifier1_pb";
            picmagnifier1_pb.Size = new Size(24, 24);
            picmagnifier1_pb.TabIndex = 846;
            picmagnifier1_pb.TabStop = false;
            // 
            // picmic_speak
            // 
            picmic_speak.Image = (Image)resources.GetObject("picmic_speak.Image");
            picmic_speak.Location = new Point(872, 1104);
            picmic_speak.Name = "picmic_speak";
            picmic_speak.Size = new Size(24, 24);
            picmic_speak.TabIndex = 847;
            picmic_speak.TabStop = false;
            // 
            // picmic_talk
            // 
            picmic_talk.Image = (Image)resources.GetObject("picmic_talk.Image");
            picmic_talk.Location = new Point(904, 1104);
            picmic_talk.Name = "picmic_talk";
            picmic_talk.Size = new Size(24, 24);
            picmic_talk.TabIndex = 848;
            picmic_talk.TabStop = false;
            // 
            // picmic_talk_speak
            // 
            picmic_talk_speak.Image = (Image)resources.GetObject("picmic_talk_speak.Image");
            picmic_talk_speak.Location = new Point(936, 1104);
            picmic_talk_speak.Name = "picmic_talk_speak";
            picmic_talk_speak.Size = new Size(24, 24);
            picmic_talk_speak.TabIndex = 849;
            picmic_talk_speak.TabStop = false;
            // 
            // picnetwork_bad
            // 
            picnetwork_bad.Image = (Image)resources.GetObject("picnetwork_bad.Image");
            picnetwork_bad.Location = new Point(968, 1104);
            picnetwork_bad.Name = "picnetwork_bad";
            picnetwork_bad.Size = new Size(24, 24);
            picnetwork_bad.TabIndex = 850;
            picnetwork_bad.TabStop = false;
            // 
            // picout_disable_pb
            // 
            picout_disable_pb.Image = (Image)resources.GetObject("picout_disable_pb.Image");
            picout_disable_pb.Location = new Point(1000, 1104);
            picout_disable_pb.Name = "picout_disable_pb";
            picout_disable_pb.Size = new Size(24, 24);
            picout_disable_pb.TabIndex = 851;
            picout_disable_pb.TabStop = false;
            // 
            // picout_on_pb
            // 
            picout_on_pb.Image = (Image)resources.GetObject("picout_on_pb.Image");
            picout_on_pb.Location = new Point(1032, 1104);
            picout_on_pb.Name = "picout_on_pb";
            picout_on_pb.Size = new Size(24, 24);
            picout_on_pb.TabIndex = 852;
            picout_on_pb.TabStop = false;
            // 
            // picout_pb
            // 
            picout_pb.Image = (Image)resources.GetObject("picout_pb.Image");
            picout_pb.Location = new Point(1064, 1104);
            picout_pb.Name = "picout_pb";
            picout_pb.Size = new Size(24, 24);
            picout_pb.TabIndex = 853;
            picout_pb.TabStop = false;
            // 
            // picout_pressed_pb
            // 
            picout_pressed_pb.Image = (Image)resources.GetObject("picout_pressed_pb.Image");
            picout_pressed_pb.Location = new Point(1096, 1104);
            picout_pressed_pb.Name = "picout_pressed_pb";
            picout_pressed_pb.Size = new Size(24, 24);
            picout_pressed_pb.TabIndex = 854;
            picout_pressed_pb.TabStop = false;
            // 
            // picrec_disabled_button
            // 
            picrec_disabled_button.Image = (Image)resources.GetObject("picrec_disabled_button.Image");
            picrec_disabled_button.Location = new Point(1128, 1104);
            picrec_disabled_button.Name = "picrec_disabled_button";
            picrec_disabled_button.Size = new Size(24, 24);
            picrec_disabled_button.TabIndex = 855;
            picrec_disabled_button.TabStop = false;
            // 
            // picrec_norm_button
            // 
            picrec_norm_button.Image = (Image)resources.GetObject("picrec_norm_button.Image");
            picrec_norm_button.Location = new Point(1160, 1104);
            picrec_norm_button.Name = "picrec_norm_button";
            picrec_norm_button.Size = new Size(24, 24);
            picrec_norm_button.TabIndex = 856;
            picrec_norm_button.TabStop = false;
            // 
            // picrec_norm_over_button
            // 
            picrec_norm_over_button.Image = (Image)resources.GetObject("picrec_norm_over_button.Image");
            picrec_norm_over_button.Location = new Point(1192, 1104);
            picrec_norm_over_button.Name = "picrec_norm_over_button";
            picrec_norm_over_button.Size = new Size(24, 24);
            picrec_norm_over_button.TabIndex = 857;
            picrec_norm_over_button.TabStop = false;
            // 
            // picrec_norm_pb_button
            // 
            picrec_norm_pb_button.Image = (Image)resources.GetObject("picrec_norm_pb_button.Image");
            picrec_norm_pb_button.Location = new Point(1224, 1104);
            picrec_norm_pb_button.Name = "picrec_norm_pb_button";
            picrec_norm_pb_button.Size = new Size(24, 24);
            picrec_norm_pb_button.TabIndex = 858;
            picrec_norm_pb_button.TabStop = false;
            // 
            // picrec_paus_button
            // 
            picrec_paus_button.Image = (Image)resources.GetObject("picrec_paus_button.Image");
            picrec_paus_button.Location = new Point(1256, 1104);
            picrec_paus_button.Name = "picrec_paus_button";
            picrec_paus_button.Size = new Size(24, 24);
            picrec_paus_button.TabIndex = 859;
            picrec_paus_button.TabStop = false;
            // 
            // picrec_paus_disabled_button
            // 
            picrec_paus_disabled_button.Image = (Image)resources.GetObject("picrec_paus_disabled_button.Image");
            picrec_paus_disabled_button.Location = new Point(1288, 1104);
            picrec_paus_disabled_button.Name = "picrec_paus_disabled_button";
            picrec_paus_disabled_button.Size = new Size(24, 24);
            picrec_paus_disabled_button.TabIndex = 860;
            picrec_paus_disabled_button.TabStop = false;
            // 
            // picrec_paus_over_button
            // 
            picrec_paus_over_button.Image = (Image)resources.GetObject("picrec_paus_over_button.Image");
            picrec_paus_over_button.Location = new Point(1320, 1104);
            picrec_paus_over_button.Name = "picrec_paus_over_button";
            picrec_paus_over_button.Size = new Size(24, 24);
            picrec_paus_over_button.TabIndex = 861;
            picrec_paus_over_button.TabStop = false;
            // 
            // picrec_paus_pb_button
            // 
            picrec_paus_pb_button.Image = (Image)resources.GetObject("picrec_paus_pb_button.Image");
            picrec_paus_pb_button.Location = new Point(1352, 1104);
            picrec_paus_pb_button.Name = "picrec_paus_pb_button";
            picrec_paus_pb_button.Size = new Size(24, 24);
            picrec_paus_pb_button.TabIndex = 862;
            picrec_paus_pb_button.TabStop = false;
            // 
            // picrec_start_button
            // 
            picrec_start_button.Image = (Image)resources.GetObject("picrec_start_button.Image");
            picrec_start_button.Location = new Point(1384, 1104);
            picrec_start_button.Name = "picrec_start_button";
            picrec_start_button.Size = new Size(24, 24);
            picrec_start_button.TabIndex = 863;
            picrec_start_button.TabStop = false;
            // 
            // picrec_start_disabled_button
            // 
            picrec_start_disabled_button.Image = (Image)resources.GetObject("picrec_start_disabled_button.Image");
            picrec_start_disabled_button.Location = new Point(1416, 1104);
            picrec_start_disabled_button.Name = "picrec_start_disabled_button";
            picrec_start_disabled_button.Size = new Size(24, 24);
            picrec_start_disabled_button.TabIndex = 864;
            picrec_start_disabled_button.TabStop = false;
            // 
            // picrec_start_over_button
            // 
            picrec_start_over_button.Image = (Image)resources.GetObject("picrec_start_over_button.Image");
            picrec_start_over_button.Location = new Point(1448, 1104);
            picrec_start_over_button.Name = "picrec_start_over_button";
            picrec_start_over_button.Size = new Size(24, 24);
            picrec_start_over_button.TabIndex = 865;
            picrec_start_over_button.TabStop = false;
            // 
            // picrec_start_pb_button
            // 
            picrec_start_pb_button.Image = (Image)resources.GetObject("picrec_start_pb_button.Image");
            picrec_start_pb_button.Location = new Point(8, 1136);
            picrec_start_pb_button.Name = "picrec_start_pb_button";
            picrec_start_pb_button.Size = new Size(24, 24);
            picrec_start_pb_button.TabIndex = 866;
            picrec_start_pb_button.TabStop = false;
            // 
            // picrec_stop_button
            // 
            picrec_stop_button.Image = (Image)resources.GetObject("picrec_stop_button.Image");
            picrec_stop_button.Location = new Point(40, 1136);
            picrec_stop_button.Name = "picrec_stop_button";
            picrec_stop_button.Size = new Size(24, 24);
            picrec_stop_button.TabIndex = 867;
            picrec_stop_button.TabStop = false;
            // 
            // picrec_stop_disabled_button
            // 
            picrec_stop_disabled_button.Image = (Image)resources.GetObject("picrec_stop_disabled_button.Image");
            picrec_stop_disabled_button.Location = new Point(72, 1136);
            picrec_stop_disabled_button.Name = "picrec_stop_disabled_button";
            picrec_stop_disabled_button.Size = new Size(24, 24);
            picrec_stop_disabled_button.TabIndex = 868;
            picrec_stop_disabled_button.TabStop = false;
            // 
            // picrec_stop_over_button
            // 
            picrec_stop_over_button.Image = (Image)resources.GetObject("picrec_stop_over_button.Image");
            picrec_stop_over_button.Location = new Point(104, 1136);
            picrec_stop_over_button.Name = "picrec_stop_over_button";
            picrec_stop_over_button.Size = new Size(24, 24);
            picrec_stop_over_button.TabIndex = 869;
            picrec_stop_over_button.TabStop = false;
            // 
            // picrec_stop_pb_button
            // 
            picrec_stop_pb_button.Image = (Image)resources.GetObject("picrec_stop_pb_button.Image");
            picrec_stop_pb_button.Location = new Point(136, 1136);
            picrec_stop_pb_button.Name = "picrec_stop_pb_button";
            picrec_stop_pb_button.Size = new Size(24, 24);
            picrec_stop_pb_button.TabIndex = 870;
            picrec_stop_pb_button.TabStop = false;
            // 
            // picset_pb
            // 
            picset_pb.Image = (Image)resources.GetObject("picset_pb.Image");
            picset_pb.Location = new Point(168, 1136);
            picset_pb.Name = "picset_pb";
            picset_pb.Size = new Size(24, 24);
            picset_pb.TabIndex = 871;
            picset_pb.TabStop = false;
            // 
            // picset_pb_dis
            // 
            picset_pb_dis.Image = (Image)resources.GetObject("picset_pb_dis.Image");
            picset_pb_dis.Location = new Point(200, 1136);
            picset_pb_dis.Name = "picset_pb_dis";
            picset_pb_dis.Size = new Size(24, 24);
            picset_pb_dis.TabIndex = 872;
            picset_pb_dis.TabStop = false;
            // 
            // picset_pb_onn_pb
            // 
            picset_pb_onn_pb.Image = (Image)resources.GetObject("picset_pb_onn_pb.Image");
            picset_pb_onn_pb.Location = new Point(232, 1136);
            picset_pb_onn_pb.Name = "picset_pb_onn_pb";
            picset_pb_onn_pb.Size = new Size(24, 24);
            picset_pb_onn_pb.TabIndex = 873;
            picset_pb_onn_pb.TabStop = false;
            // 
            // picset_pb_onn_pb_pb
            // 
            picset_pb_onn_pb_pb.Image = (Image)resources.GetObject("picset_pb_onn_pb_pb.Image");
            picset_pb_onn_pb_pb.Location = new Point(264, 1136);
            picset_pb_onn_pb_pb.Name = "picset_pb_onn_pb_pb";
            picset_pb_onn_pb_pb.Size = new Size(24, 24);
            picset_pb_onn_pb_pb.TabIndex = 874;
            picset_pb_onn_pb_pb.TabStop = false;
            // 
            // picset_pb_onn_pp
            // 
            picset_pb_onn_pp.Image = (Image)resources.GetObject("picset_pb_onn_pp.Image");
            picset_pb_onn_pp.Location = new Point(296, 1136);
            picset_pb_onn_pp.Name = "picset_pb_onn_pp";
            picset_pb_onn_pp.Size = new Size(24, 24);
            picset_pb_onn_pp.TabIndex = 875;
            picset_pb_onn_pp.TabStop = false;
            // 
            // picset_pb_onn_pp_dis
            // 
            picset_pb_onn_pp_dis.Image = (Image)resources.GetObject("picset_pb_onn_pp_dis.Image");
            picset_pb_onn_pp_dis.Location = new Point(328, 1136);
            picset_pb_onn_pp_dis.Name = "picset_pb_onn_pp_dis";
            picset_pb_onn_pp_dis.Size = new Size(24, 24);
            picset_pb_onn_pp_dis.TabIndex = 876;
            picset_pb_onn_pp_dis.TabStop = false;
            // 
            // picset_pb_onn_pp_pp
            // 
            picset_pb_onn_pp_pp.Image = (Image)resources.GetObject("picset_pb_onn_pp_pp.Image");
            picset_pb_onn_pp_pp.Location = new Point(360, 1136);
            picset_pb_onn_pp_pp.Name = "picset_pb_onn_pp_pp";
            picset_pb_onn_pp_pp.Size = new Size(24, 24);
            picset_pb_onn_pp_pp.TabIndex = 877;
            picset_pb_onn_pp_pp.TabStop = false;
            // 
            // picset_pb_onp
            // 
            picset_pb_onp.Image = (Image)resources.GetObject("picset_pb_onp.Image");
            picset_pb_onp.Location = new Point(392, 1136);
            picset_pb_onp.Name = "picset_pb_onp";
            picset_pb_onp.Size = new Size(24, 24);
            picset_pb_onp.TabIndex = 878;
            picset_pb_onp.TabStop = false;
            // 
            // picslides
            // 
            picslides.Image = (Image)resources.GetObject("picslides.Image");
            picslides.Location = new Point(424, 1136);
            picslides.Name = "picslides";
            picslides.Size = new Size(24, 24);
            picslides.TabIndex = 879;
            picslides.TabStop = false;
            // 
            // picslides_d
            // 
            picslides_d.Image = (Image)resources.GetObject("picslides_d.Image");
            picslides_d.Location = new Point(456, 1136);
            picslides_d.Name = "picslides_d";
            picslides_d.Size = new Size(24, 24);
            picslides_d.TabIndex = 880;
            picslides_d.TabStop = false;
            // 
            // picslides_hover
            // 
            picslides_hover.Image = (Image)resources.GetObject("picslides_hover.Image");
            picslides_hover.Location = new Point(488, 1136);
            picslides_hover.Name = "picslides_hover";
            picslides_hover.Size = new Size(24, 24);
            picslides_hover.TabIndex = 881;
            picslides_hover.TabStop = false;
            // 
            // picslides_mouse
            // 
            picslides_mouse.Image = (Image)resources.GetObject("picslides_mouse.Image");
            picslides_mouse.Location = new Point(520, 1136);
            picslides_mouse.Name = "picslides_mouse";
            picslides_mouse.Size = new Size(24, 24);
            picslides_mouse.TabIndex = 882;
            picslides_mouse.TabStop = false;
            // 
            // picslides_on
            // 
            picslides_on.Image = (Image)resources.GetObject("picslides_on.Image");
            picslides_on.Location = new Point(552, 1136);
            picslides_on.Name = "picslides_on";
            picslides_on.Size = new Size(24, 24);
            picslides_on.TabIndex = 883;
            picslides_on.TabStop = false;
            // 
            // picslides_on_hover
            // 
            picslides_on_hover.Image = (Image)resources.GetObject("picslides_on_hover.Image");
            picslides_on_hover.Location = new Point(584, 1136);
            picslides_on_hover.Name = "picslides_on_hover";
            picslides_on_hover.Size = new Size(24, 24);
            picslides_on_hover.TabIndex = 884;
            picslides_on_hover.TabStop = false;
            // 
            // picslides_on_html
            // 
            picslides_on_html.Image = (Image)resources.GetObject("picslides_on_html.Image");
            picslides_on_html.Location = new Point(616, 1136);
            picslides_on_html.Name = "picslides_on_html";
            picslides_on_html.Size = new Size(24, 24);
            picslides_on_html.TabIndex = 885;
            picslides_on_html.TabStop = false;
            // 
            // picslides_pressed
            // 
            picslides_pressed.Image = (Image)resources.GetObject("picslides_pressed.Image");
            picslides_pressed.Location = new Point(648, 1136);
            picslides_pressed.Name = "picslides_pressed";
            picslides_pressed.Size = new Size(24, 24);
            picslides_pressed.TabIndex = 886;
            picslides_pressed.TabStop = false;
            // 
            // pictool_repeat
            // 
            pictool_repeat.Image = (Image)resources.GetObject("pictool_repeat.Image");
            pictool_repeat.Location = new Point(680, 1136);
            pictool_repeat.Name = "pictool_repeat";
            pictool_repeat.Size = new Size(24, 24);
            pictool_repeat.TabIndex = 887;
            pictool_repeat.TabStop = false;
            // 
            // pictool_repeatd
            // 
            pictool_repeatd.Image = (Image)resources.GetObject("pictool_repeatd.Image");
            pictool_repeatd.Location = new Point(712, 1136);
            pictool_repeatd.Name = "pictool_repeatd";
            pictool_repeatd.Size = new Size(24, 24);
            pictool_repeatd.TabIndex = 888;
            pictool_repeatd.TabStop = false;
            // 
            // pictool_repeatonn
            // 
            pictool_repeatonn.Image = (Image)resources.GetObject("pictool_repeatonn.Image");
            pictool_repeatonn.Location = new Point(744, 1136);
            pictool_repeatonn.Name = "pictool_repeatonn";
            pictool_repeatonn.Size = new Size(24, 24);
            pictool_repeatonn.TabIndex = 889;
            pictool_repeatonn.TabStop = false;
            // 
            // pictool_repeatonpb
            // 
            pictool_repeatonpb.Image = (Image)resources.GetObject("pictool_repeatonpb.Image");
            pictool_repeatonpb.Location = new Point(776, 1136);
            pictool_repeatonpb.Name = "pictool_repeatonpb";
            pictool_repeatonpb.Size = new Size(24, 24);
            pictool_repeatonpb.TabIndex = 890;
            pictool_repeatonpb.TabStop = false;
            // 
            // pictool_repeatonpb_d
            // 
            pictool_repeatonpb_d.Image = (Image)resources.GetObject("pictool_repeatonpb_d.Image");
            pictool_repeatonpb_d.Location = new Point(808, 1136);
            pictool_repeatonpb_d.Name = "pictool_repeatonpb_d";
            pictool_repeatonpb_d.Size = new Size(24, 24);
            pictool_repeatonpb_d.TabIndex = 891;
            pictool_repeatonpb_d.TabStop = false;
            // 
            // pictool_repeatonpb_onn
            // 
            pictool_repeatonpb_onn.Image = (Image)resources.GetObject("pictool_repeatonpb_onn.Image");
            pictool_repeatonpb_onn.Location = new Point(840, 1136);
            pictool_repeatonpb_onn.Name = "pictool_repeatonpb_onn";
            pictool_repeatonpb_onn.Size = new Size(24, 24);
            pictool_repeatonpb_onn.TabIndex = 892;
            pictool_repeatonpb_onn.TabStop = false;
            // 
            // pictool_repeatonpb_p
            // 
            pictool_repeatonpb_p.Image = (Image)resources.GetObject("pictool_repeatonpb_p.Image");
            pictool_repeatonpb_p.Location = new Point(872, 1136);
            pictool_repeatonpb_p.Name = "pictool_repeatonpb_p";
            pictool_repeatonpb_p.Size = new Size(24, 24);
            pictool_repeatonpb_p.TabIndex = 893;
            pictool_repeatonpb_p.TabStop = false;
            // 
            // pictool_repeatp
            // 
            pictool_repeatp.Image = (Image)resources.GetObject("pictool_repeatp.Image");
            pictool_repeatp.Location = new Point(904, 1136);
            pictool_repeatp.Name = "pictool_repeatp";
            pictool_repeatp.Size = new Size(24, 24);
            pictool_repeatp.TabIndex = 894;
            pictool_repeatp.TabStop = false;
            // 
            // picwind_microbg
            // 
            picwind_microbg.Image = (Image)resources.GetObject("picwind_microbg.Image");
            picwind_microbg.Location = new Point(936, 1136);
            picwind_microbg.Name = "picwind_microbg";
            picwind_microbg.Size = new Size(24, 24);
            picwind_microbg.TabIndex = 895;
            picwind_microbg.TabStop = false;
            // 
            // picwind_microbg_disable
            // 
            picwind_microbg_disable.Image = (Image)resources.GetObject("picwind_microbg_disable.Image");
            picwind_microbg_disable.Location = new Point(968, 1136);
            picwind_microbg_disable.Name = "picwind_microbg_disable";
            picwind_microbg_disable.Size = new Size(24, 24);
            picwind_microbg_disable.TabIndex = 896;
            picwind_microbg_disable.TabStop = false;
            // 
            // picwind_microbg_nof
            // 
            picwind_microbg_nof.Image = (Image)resources.GetObject("picwind_microbg_nof.Image");
            picwind_microbg_nof.Location = new Point(1000, 1136);
            picwind_microbg_nof.Name = "picwind_microbg_nof";
            picwind_microbg_nof.Size = new Size(24, 24);
            picwind_microbg_nof.TabIndex = 897;
            picwind_microbg_nof.TabStop = false;
            // 
            // picwind_microbg_on
            // 
            picwind_microbg_on.Image = (Image)resources.GetObject("picwind_microbg_on.Image");
            picwind_microbg_on.Location = new Point(1032, 1136);
            picwind_microbg_on.Name = "picwind_microbg_on";
            picwind_microbg_on.Size = new Size(24, 24);
            picwind_microbg_on.TabIndex = 898;
            picwind_microbg_on.TabStop = false;
            // 
            // picwind_microbg_on_disable
            // 
            picwind_microbg_on_disable.Image = (Image)resources.GetObject("picwind_microbg_on_disable.Image");
            picwind_microbg_on_disable.Location = new Point(1064, 1136);
            picwind_microbg_on_disable.Name = "picwind_microbg_on_disable";
            picwind_microbg_on_disable.Size = new Size(24, 24);
            picwind_microbg_on_disable.TabIndex = 899;
            picwind_microbg_on_disable.TabStop = false;
            // 
            // picwind_microbg_on_over
            // 
            picwind_microbg_on_over.Image = (Image)resources.GetObject("picwind_microbg_on_over.Image");
            picwind_microbg_on_over.Location = new Point(1096, 1136);
            picwind_microbg_on_over.Name = "picwind_microbg_on_over";
            picwind_microbg_on_over.Size = new Size(24, 24);
            picwind_microbg_on_over.TabIndex = 900;
            picwind_microbg_on_over.TabStop = false;
            // 
            // picwind_microbg_on_pressed
            // 
            picwind_microbg_on_pressed.Image = (Image)resources.GetObject("picwind_microbg_on_pressed.Image");
            picwind_microbg_on_pressed.Location = new Point(1128, 1136);
            picwind_microbg_on_pressed.Name = "picwind_microbg_on_pressed";
            picwind_microbg_on_pressed.Size = new Size(24, 24);
            picwind_microbg_on_pressed.TabIndex = 901;
            picwind_microbg_on_pressed.TabStop = false;
            // 
            // picwind_microbg_over
            // 
            picwind_microbg_over.Image = (Image)resources.GetObject("picwind_microbg_over.Image");
            picwind_microbg_over.Location = new Point(1160, 1136);
            picwind_microbg_over.Name = "picwind_microbg_over";
            picwind_microbg_over.Size = new Size(24, 24);
            picwind_microbg_over.TabIndex = 902;
            picwind_microbg_over.TabStop = false;
            // 
            // picwind_microbg_pressed
            // 
            picwind_microbg_pressed.Image = (Image)resources.GetObject("picwind_microbg_pressed.Image");
            picwind_microbg_pressed.Location = new Point(1192, 1136);
            picwind_microbg_pressed.Name = "picwind_microbg_pressed";
            picwind_microbg_pressed.Size = new Size(24, 24);
            picwind_microbg_pressed.TabIndex = 903;
            picwind_microbg_pressed.TabStop = false;
            // 
            // picwind_next
            // 
            picwind_next.Image = (Image)resources.GetObject("picwind_next.Image");
            picwind_next.Location = new Point(1224, 1136);
            picwind_next.Name = "picwind_next";
            picwind_next.Size = new Size(24, 24);
            picwind_next.TabIndex = 904;
            picwind_next.TabStop = false;
            // 
            // picwind_next_disable
            // 
            picwind_next_disable.Image = (Image)resources.GetObject("picwind_next_disable.Image");
            picwind_next_disable.Location = new Point(1256, 1136);
            picwind_next_disable.Name = "picwind_next_disable";
            picwind_next_disable.Size = new Size(24, 24);
            picwind_next_disable.TabIndex = 905;
            picwind_next_disable.TabStop = false;
            // 
            // picwind_next_on
            // 
            picwind_next_on.Image = (Image)resources.GetObject("picwind_next_on.Image");
            picwind_next_on.Location = new Point(1288, 1136);
            picwind_next_on.Name = "picwind_next_on";
            picwind_next_on.Size = new Size(24, 24);
            picwind_next_on.TabIndex = 906;
            picwind_next_on.TabStop = false;
            // 
            // picwind_next_on_over
            // 
            picwind_next_on_over.Image = (Image)resources.GetObject("picwind_next_on_over.Image");
            picwind_next_on_over.Location = new Point(1320, 1136);
            picwind_next_on_over.Name = "picwind_next_on_over";
            picwind_next_on_over.Size = new Size(24, 24);
            picwind_next_on_over.TabIndex = 907;
            picwind_next_on_over.TabStop = false;
            // 
            // picwind_next_on_pressed
            // 
            picwind_next_on_pressed.Image = (Image)resources.GetObject("picwind_next_on_pressed.Image");
            picwind_next_on_pressed.Location = new Point(1352, 1136);
            picwind_next_on_pressed.Name = "picwind_next_on_pressed";
            picwind_next_on_pressed.Size = new Size(24, 24);
            picwind_next_on_pressed.TabIndex = 908;
            picwind_next_on_pressed.TabStop = false;
            // 
            // picwind_next_over
            // 
            picwind_next_over.Image = (Image)resources.GetObject("picwind_next_over.Image");
            picwind_next_over.Location = new Point(1384, 1136);
            picwind_next_over.Name = "picwind_next_over";
            picwind_next_over.Size = new Size(24, 24);
            picwind_next_over.TabIndex = 909;
            picwind_next_over.TabStop = false;
            // 
            // picwind_next_pressed
            // 
            picwind_next_pressed.Image = (Image)resources.GetObject("picwind_next_pressed.Image");
            picwind_next_pressed.Location = new Point(1416, 1136);
            picwind_next_pressed.Name = "picwind_next_pressed";
            picwind_next_pressed.Size = new Size(24, 24);
            picwind_next_pressed.TabIndex = 910;
            picwind_next_pressed.TabStop = false;
            // 
            // picwind_puff2_ff
            // 
            picwind_puff2_ff.Image = (Image)resources.GetObject("picwind_puff2_ff.Image");
            picwind_puff2_ff.Location = new Point(1448, 1136);
            picwind_puff2_ff.Name = "picwind_puff2_ff";
            picwind_puff2_ff.Size = new Size(24, 24);
            picwind_puff2_ff.TabIndex = 911;
            picwind_puff2_ff.TabStop = false;
            // 
            // picwind_puff2_ff_disable
            // 
            picwind_puff2_ff_disable.Image = (Image)resources.GetObject("picwind_puff2_ff_disable.Image");
            picwind_puff2_ff_disable.Location = new Point(8, 1168);
            picwind_puff2_ff_disable.Name = "picwind_puff2_ff_disable";
            picwind_puff2_ff_disable.Size = new Size(24, 24);
            picwind_puff2_ff_disable.TabIndex = 912;
            picwind_puff2_ff_disable.TabStop = false;
            // 
            // picwind_puff2_ff_over
            // 
            picwind_puff2_ff_over.Image = (Image)resources.GetObject("picwind_puff2_ff_over.Image");
            picwind_puff2_ff_over.Location = new Point(40, 1168);
            picwind_puff2_ff_over.Name = "picwind_puff2_ff_over";
            picwind_puff2_ff_over.Size = new Size(24, 24);
            picwind_puff2_ff_over.TabIndex = 913;
            picwind_puff2_ff_over.TabStop = false;
            // 
            // picwind_puff2_ff_pressed
            // 
            picwind_puff2_ff_pressed.Image = (Image)resources.GetObject("picwind_puff2_ff_pressed.Image");
            picwind_puff2_ff_pressed.Location = new Point(72, 1168);
            picwind_puff2_ff_pressed.Name = "picwind_puff2_ff_pressed";
            picwind_puff2_ff_pressed.Size = new Size(24, 24);
            picwind_puff2_ff_pressed.TabIndex = 914;
            picwind_puff2_ff_pressed.TabStop = false;
            // 
            // picwind_puff2_pause
            // 
            picwind_puff2_pause.Image = (Image)resources.GetObject("picwind_puff2_pause.Image");
            picwind_puff2_pause.Location = new Point(104, 1168);
            picwind_puff2_pause.Name = "picwind_puff2_pause";
            picwind_puff2_pause.Size = new Size(24, 24);
            picwind_puff2_pause.TabIndex = 915;
            picwind_puff2_pause.TabStop = false;
            // 
            // picwind_puff2_play
            // 
            picwind_puff2_play.Image = (Image)resources.GetObject("picwind_puff2_play.Image");
            picwind_puff2_play.Location = new Point(136, 1168);
            picwind_puff2_play.Name = "picwind_puff2_play";
            picwind_puff2_play.Size = new Size(24, 24);
            picwind_puff2_play.TabIndex = 916;
            picwind_puff2_play.TabStop = false;
            // 
            // picwind_puff2_play_over
            // 
            picwind_puff2_play_over.Image = (Image)resources.GetObject("picwind_puff2_play_over.Image");
            picwind_puff2_play_over.Location = new Point(168, 1168);
            picwind_puff2_play_over.Name = "picwind_puff2_play_over";
            picwind_puff2_play_over.Size = new Size(24, 24);
            picwind_puff2_play_over.TabIndex = 917;
            picwind_puff2_play_over.TabStop = false;
            // 
            // picwind_puff2_rew
            // 
            picwind_puff2_rew.Image = (Image)resources.GetObject("picwind_puff2_rew.Image");
            picwind_puff2_rew.Location = new Point(200, 1168);
            picwind_puff2_rew.Name = "picwind_puff2_rew";
            picwind_puff2_rew.Size = new Size(24, 24);
            picwind_puff2_rew.TabIndex = 918;
            picwind_puff2_rew.TabStop = false;
            // 
            // picwind_puff2_rew_disable
            // 
            picwind_puff2_rew_disable.Image = (Image)resources.GetObject("picwind_puff2_rew_disable.Image");
            picwind_puff2_rew_disable.Location = new Point(232, 1168);
            picwind_puff2_rew_disable.Name = "picwind_puff2_rew_disable";
            picwind_puff2_rew_disable.Size = new Size(24, 24);
            picwind_puff2_rew_disable.TabIndex = 919;
            picwind_puff2_rew_disable.TabStop = false;
            // 
            // picwind_puff2_rew_over
            // 
            picwind_puff2_rew_over.Image = (Image)resources.GetObject("picwind_puff2_rew_over.Image");
            picwind_puff2_rew_over.Location = new Point(264, 1168);
            picwind_puff2_rew_over.Name = "picwind_puff2_rew_over";
            picwind_puff2_rew_over.Size = new Size(24, 24);
            picwind_puff2_rew_over.TabIndex = 920;
            picwind_puff2_rew_over.TabStop = false;
            // 
            // picwind_puff2_rew_pressed
            // 
            picwind_puff2_rew_pressed.Image = (Image)resources.GetObject("picwind_puff2_rew_pressed.Image");
            picwind_puff2_rew_pressed.Location = new Point(296, 1168);
            picwind_puff2_rew_pressed.Name = "picwind_puff2_rew_pressed";
            picwind_puff2_rew_pressed.Size = new Size(24, 24);
            picwind_puff2_rew_pressed.TabIndex = 921;
            picwind_puff2_rew_pressed.TabStop = false;
            // 
            // picwind_puff2_stop
            // 
            picwind_puff2_stop.Image = (Image)resources.GetObject("picwind_puff2_stop.Image");
            picwind_puff2_stop.Location = new Point(328, 1168);
            picwind_puff2_stop.Name = "picwind_puff2_stop";
            picwind_puff2_stop.Size = new Size(24, 24);
            picwind_puff2_stop.TabIndex = 922;
            picwind_puff2_stop.TabStop = false;
            // 
            // picwind_time_c
            // 
            picwind_time_c.Image = (Image)resources.GetObject("picwind_time_c.Image");
            picwind_time_c.Location = new Point(360, 1168);
            picwind_time_c.Name = "picwind_time_c";
            picwind_time_c.Size = new Size(24, 24);
            picwind_time_c.TabIndex = 923;
            picwind_time_c.TabStop = false;
            // 
            // picwind_time_cd
            // 
            picwind_time_cd.Image = (Image)resources.GetObject("picwind_time_cd.Image");
            picwind_time_cd.Location = new Point(392, 1168);
            picwind_time_cd.Name = "picwind_time_cd";
            picwind_time_cd.Size = new Size(24, 24);
            picwind_time_cd.TabIndex = 924;
            picwind_time_cd.TabStop = false;
            // 
            // picwind_time_he
            // 
            picwind_time_he.Image = (Image)resources.GetObject("picwind_time_he.Image");
            picwind_time_he.Location = new Point(424, 1168);
            picwind_time_he.Name = "picwind_time_he";
            picwind_time_he.Size = new Size(24, 24);
            picwind_time_he.TabIndex = 925;
            picwind_time_he.TabStop = false;
            // 
            // picwind_time_hed
            // 
            picwind_time_hed.Image = (Image)resources.GetObject("picwind_time_hed.Image");
            picwind_time_hed.Location = new Point(456, 1168);
            picwind_time_hed.Name = "picwind_time_hed";
            picwind_time_hed.Size = new Size(24, 24);
            picwind_time_hed.TabIndex = 926;
            picwind_time_hed.TabStop = false;
            // 
            // picwind_time_l
            // 
            picwind_time_l.Image = (Image)resources.GetObject("picwind_time_l.Image");
            picwind_time_l.Location = new Point(488, 1168);
            picwind_time_l.Name = "picwind_time_l";
            picwind_time_l.Size = new Size(24, 24);
            picwind_time_l.TabIndex = 927;
            picwind_time_l.TabStop = false;
            // 
            // picwind_time_ld
            // 
            picwind_time_ld.Image = (Image)resources.GetObject("picwind_time_ld.Image");
            picwind_time_ld.Location = new Point(520, 1168);
            picwind_time_ld.Name = "picwind_time_ld";
            picwind_time_ld.Size = new Size(24, 24);
            picwind_time_ld.TabIndex = 928;
            picwind_time_ld.TabStop = false;
            // 
            // picwind_time_r
            // 
            picwind_time_r.Image = (Image)resources.GetObject("picwind_time_r.Image");
            picwind_time_r.Location = new Point(552, 1168);
            picwind_time_r.Name = "picwind_time_r";
            picwind_time_r.Size = new Size(24, 24);
            picwind_time_r.TabIndex = 929;
            picwind_time_r.TabStop = false;
            // 
            // picwind_time_rd
            // 
            picwind_time_rd.Image = (Image)resources.GetObject("picwind_time_rd.Image");
            picwind_time_rd.Location = new Point(584, 1168);
            picwind_time_rd.Name = "picwind_time_rd";
            picwind_time_rd.Size = new Size(24, 24);
            picwind_time_rd.TabIndex = 930;
            picwind_time_rd.TabStop = false;
            // 
            // BitmapBmpControl
            // 
            Controls.Add(pictureBox30);
            Controls.Add(pictureBox29);
            Controls.Add(pictureBox27);
            Controls.Add(pictureBox28);
            Controls.Add(primaryNormalStop);
            Controls.Add(primaryHoverStop);
            Controls.Add(primaryDisabledStop);
            Controls.Add(primaryActiveStop);
            Controls.Add(primaryNormalOpen);
            Controls.Add(primaryHoverOpen);
            Controls.Add(primaryDisabledOpen);
            Controls.Add(primaryActiveOpen);
            Controls.Add(primaryNormalSave);
            Controls.Add(primaryHoverSave);
            Controls.Add(primaryDisabledSave);
            Controls.Add(primaryActiveSave);
            Controls.Add(primaryNormalRec);
            Controls.Add(primaryHoverRec);
            Controls.Add(primaryDisabledRec);
            Controls.Add(primaryActiveRec);
            Controls.Add(primaryNormalPause);
            Controls.Add(primaryHoverPause);
            Controls.Add(primaryDisabledPause);
            Controls.Add(primaryActivePause);
            Controls.Add(primaryNormalPlay);
            Controls.Add(primaryHoverPlay);
            Controls.Add(primaryDisabledPlay);
            Controls.Add(primaryActivePlay);
            Controls.Add(AUX_REC_DISABLED);
            Controls.Add(WWW_REC_DISABLED);
            Controls.Add(AUX_REC_PRESSED);
            Controls.Add(AUX_REC_HOVER);
            Controls.Add(AUX_REC_UP);
            Controls.Add(WWW_REC_PRESSED);
            Controls.Add(WWW_REC_HOVER);
            Controls.Add(WWW_REC_UP);
            Controls.Add(pictureBox5);
            Controls.Add(pictureBox6);
            Controls.Add(pictureBox7);
            Controls.Add(pictureBox8);
            Controls.Add(pictureBox1);
            Controls.Add(pictureBox2);
            Controls.Add(pictureBox3);
            Controls.Add(picMarkToSpeakUE);
            Controls.Add(pictureBox298);
            Controls.Add(pictureBox299);
            Controls.Add(pictureBox300);
            Controls.Add(pictureBox301);
            Controls.Add(pictureBox302);
            Controls.Add(pictureBox303);
            Controls.Add(pictureBox304);
            Controls.Add(pictureBox305);
            Controls.Add(pictureBox294);
            Controls.Add(pictureBox295);
            Controls.Add(pictureBox296);
            Controls.Add(pictureBox297);
            Controls.Add(pictureBox293);
            Controls.Add(pictureBox292);
            Controls.Add(pictureBox291);
            Controls.Add(pictureBox290);
            Controls.Add(pictureBox289);
            Controls.Add(pictureBox288);
            Controls.Add(pictureBox287);
            Controls.Add(pictureBox281);
            Controls.Add(pictureBox280);
            Controls.Add(picRepeatButtonDE2);
            Controls.Add(pictureBox277);
            Controls.Add(pictureBox276);
            Controls.Add(pictureBox275);
            Controls.Add(pictureBox274);
            Controls.Add(pictureBox20);
            Controls.Add(pictureBox273);
            Controls.Add(pictureBox18);
            Controls.Add(pictureBox272);
            Controls.Add(pictureBox14);
            Controls.Add(pictureBox271);
            Controls.Add(pictureBox13);
            Controls.Add(pictureBox212);
            Controls.Add(pictureBox67);
            Controls.Add(pictureBox66);
            Controls.Add(pictureBox46);
            Controls.Add(pictureBox45);
            Controls.Add(pictureBox286);
            Controls.Add(pictureBox285);
            Controls.Add(pictureBox284);
            Controls.Add(pictureBox283);
            Controls.Add(pictureBox270);
            Controls.Add(pictureBoxUnderline);
            Controls.Add(pictureBoxItalic);
            Controls.Add(pictureBoxBold);
            Controls.Add(pictureBox269);
            Controls.Add(pictureBox268);
            Controls.Add(pictureBox267);
            Controls.Add(pictureBox266);
            Controls.Add(pictureBox265);
            Controls.Add(pictureBox264);
            Controls.Add(pictureBox263);
            Controls.Add(pictureBox262);
            Controls.Add(pictureBox261);
            Controls.Add(pictureBox260);
            Controls.Add(pictureBox259);
            Controls.Add(pictureBox258);
            Controls.Add(pictureBox257);
            Controls.Add(pictureBox256);
            Controls.Add(pictureBox255);
            Controls.Add(pictureBox254);
            Controls.Add(pictureBox253);
            Controls.Add(pictureBox252);
            Controls.Add(pictureBox251);
            Controls.Add(pictureBox250);
            Controls.Add(pictureBox249);
            Controls.Add(pictureBox248);
            Controls.Add(pictureBox247);
            Controls.Add(pictureBox246);
            Controls.Add(pictureBox245);
            Controls.Add(pictureBox244);
            Controls.Add(pictureBox240);
            Controls.Add(pictureBox241);
            Controls.Add(pictureBox242);
            Controls.Add(pictureBox243);
            Controls.Add(pictureBox239);
            Controls.Add(pictureBox238);
            Controls.Add(pictureBox237);
            Controls.Add(pictureBox236);
            Controls.Add(pictureBox211);
            Controls.Add(pictureBox210);
            Controls.Add(pictureBox209);
            Controls.Add(pictureBox208);
            Controls.Add(pictureBox207);
            Controls.Add(pictureBox206);
            Controls.Add(pictureBox205);
            Controls.Add(pictureBox204);
            Controls.Add(pictureBox203);
            Controls.Add(pictureBox202);
            Controls.Add(pictureBox201);
            Controls.Add(pictureBox200);
            Controls.Add(pictureBox199);
            Controls.Add(pictureBox198);
            Controls.Add(pictureBox197);
            Controls.Add(pictureBox196);
            Controls.Add(pictureBox187);
            Controls.Add(pictureBox186);
            Controls.Add(pictureBox185);
            Controls.Add(pictureBox184);
            Controls.Add(pictureBox183);
            Controls.Add(pictureBox182);
            Controls.Add(pictureBox181);
            Controls.Add(pictureBox180);
            Controls.Add(pictureBox179);
            Controls.Add(pictureBox178);
            Controls.Add(pictureBox177);
            Controls.Add(pictureBox176);
            Controls.Add(pictureBox175);
            Controls.Add(pictureBox174);
            Controls.Add(pictureBox173);
            Controls.Add(pictureBox172);
            Controls.Add(pictureBox234);
            Controls.Add(pictureBox235);
            Controls.Add(pictureBox233);
            Controls.Add(pictureBox232);
            Controls.Add(pictureBox231);
            Controls.Add(pictureBox230);
            Controls.Add(pictureBox226);
            Controls.Add(pictureBox227);
            Controls.Add(pictureBox228);
            Controls.Add(pictureBox229);
            Controls.Add(pictureBox225);
            Controls.Add(pictureBox224);
            Controls.Add(pictureBox223);
            Controls.Add(pictureBox222);
            Controls.Add(pictureBox114);
            Controls.Add(pictureBox113);
            Controls.Add(pictureBox112);
            Controls.Add(pictureBox111);
            Controls.Add(picApplicationLogo);
            Controls.Add(pictureBox22);
            Controls.Add(pictureBox31);
            Controls.Add(picAboutLogo);
            Controls.Add(pictureBox32);
            Controls.Add(picBookmarkRecord);
            Controls.Add(picBookmarkRecord_Disabled);
            Controls.Add(picBookmarkRecord_Disabled_F);
            Controls.Add(picBookmarkRecord_Disabled_Mo);
            Controls.Add(picBookmarkRecord_Disabled_Mo_F);
            Controls.Add(picBookmarkRecord_F);
            Controls.Add(picBookmarkRecord_Mo);
            Controls.Add(picBookmarkRecord_Mo_F);
            Controls.Add(picBookmarkRecord_Student2);
            Controls.Add(picBookmarkRecord_Student2_F);
            Controls.Add(picBookmarkRecord_Student2_Mo);
            Controls.Add(picBookmarkRecord_Student2_Mo_F);
            Controls.Add(picButtonControl_VistaStandard_L);
            Controls.Add(picDVD_Player);
            Controls.Add(picDVD_Player_F);
            Controls.Add(picDVD_Player_Mo);
            Controls.Add(picDVD_Player_Mo_F);
            Controls.Add(picPopupMediumButtonTextureMedium1);
            Controls.Add(picPopupMediumButtonTextureMedium2);
            Controls.Add(picPopupMediumButtonTextureMedium3);
            Controls.Add(picPopupMediumButtonTextureMedium4);
            Controls.Add(picPopupMediumButtonTextureWide1);
            Controls.Add(picPopupMediumButtonTextureWide2);
            Controls.Add(picPopupMediumButtonTextureWide3);
            Controls.Add(picPopupMediumButtonTextureWide4);
            Controls.Add(picPopupSmallButtonTextureMedium1);
            Controls.Add(picPopupSmallButtonTextureMedium2);
            Controls.Add(picPopupSmallButtonTextureMedium3);
            Controls.Add(picPopupSmallButtonTextureMedium4);
            Controls.Add(picPopupSmallButtonTextureWide1);
            Controls.Add(picPopupSmallButtonTextureWide2);
            Controls.Add(picPopupSmallButtonTextureWide3);
            Controls.Add(picPopupSmallButtonTextureWide4);
            Controls.Add(picRedRoundableGreenMicIconEnumVar);
            Controls.Add(picRedRoundableRedMicIconEnumVar);
            Controls.Add(picRedRoundableRedMicOffIconEnumVar);
            Controls.Add(picSlider_Prog_Pause_Down);
            Controls.Add(picSlider_Prog_Pause_Down_First);
            Controls.Add(picSlider_Prog_Pause_Up);
            Controls.Add(picSlider_Prog_Pause_Up_First);
            Controls.Add(picSlider_Prog_Play_Down);
            Controls.Add(picSlider_Prog_Play_Down_First);
            Controls.Add(picSlider_Prog_Play_Up);
            Controls.Add(picSlider_Prog_Play_Up_First);
            Controls.Add(picSlider_Prog_Rec_Down);
            Controls.Add(picSlider_Prog_Rec_Down_First);
            Controls.Add(picSlider_Prog_Rec_Up);
            Controls.Add(picSlider_Prog_Rec_Up_First);
            Controls.Add(picSlider_Prog_Stop_Down);
            Controls.Add(picSlider_Prog_Stop_Down_First);
            Controls.Add(picSlider_Prog_Stop_Up);
            Controls.Add(picSlider_Prog_Stop_Up_First);
            Controls.Add(picSlider_Student_Pause_Down);
            Controls.Add(picSlider_Student_Pause_Down_First);
            Controls.Add(picSlider_Student_Pause_Up);
            Controls.Add(picSlider_Student_Pause_Up_First);
            Controls.Add(picSlider_Student_Play_Down);
            Controls.Add(picSlider_Student_Play_Down_First);
            Controls.Add(picSlider_Student_Play_Up);
            Controls.Add(picSlider_Student_Play_Up_First);
            Controls.Add(picSlider_Student_Rec_Down);
            Controls.Add(picSlider_Student_Rec_Down_First);
            Controls.Add(picSlider_Student_Rec_Up);
            Controls.Add(picSlider_Student_Rec_Up_First);
            Controls.Add(picSlider_Student_Stop_Down);
            Controls.Add(picSlider_Student_Stop_Down_First);
            Controls.Add(picSlider_Student_Stop_Up);
            Controls.Add(picSlider_Student_Stop_Up_First);
            Controls.Add(picSpeak);
            Controls.Add(picSpeak_Disabled);
            Controls.Add(picSpeak_Disabled_F);
            Controls.Add(picSpeak_Disabled_Mo);
            Controls.Add(picSpeak_Disabled_Mo_F);
            Controls.Add(picSpeak_F);
            Controls.Add(picSpeak_Mo);
            Controls.Add(picSpeak_Mo_F);
            Controls.Add(picSpeak_Student_Record);
            Controls.Add(picSpeak_Student_Record_F);
            Controls.Add(picSpeak_Student_Record_Mo);
            Controls.Add(picSpeak_Student_Record_Mo_F);
            Controls.Add(picVoiceMixbar64_Slider);
            Controls.Add(picVoiceMixbar64_Slider_over);
            Controls.Add(picVoiceMixbar64_Slider_pressed);
            Controls.Add(picattach);
            Controls.Add(picattach_newfile);
            Controls.Add(picattach_over);
            Controls.Add(picattach_pressed);
            Controls.Add(picaudio1);
            Controls.Add(picaudio1_disable);
            Controls.Add(picaudio1_off);
            Controls.Add(picaudio1_on);
            Controls.Add(picaudio2);
            Controls.Add(picaudio2_disable);
            Controls.Add(picaudio2_off);
            Controls.Add(picaudio2_on);
            Controls.Add(picaudio3);
            Controls.Add(picaudio3_disable);
            Controls.Add(picaudio3_off);
            Controls.Add(picaudio3_on);
            Controls.Add(picclose);
            Controls.Add(picclose_disable);
            Controls.Add(picclose_on);
            Controls.Add(picclose_pb);
            Controls.Add(pichot_norm);
            Controls.Add(pichot_norm_on);
            Controls.Add(pichot_norm_pb);
            Controls.Add(pichot_norm_pb_d);
            Controls.Add(pickey_opened);
            Controls.Add(piclogossissa_app_off_w);
            Controls.Add(piclogossissa_app_onpb_w);
            Controls.Add(piclogossissa_app_w);
            Controls.Add(piclooking_norm);
            Controls.Add(piclooking_norm_on);
            Controls.Add(piclooking_norm_pb);
            Controls.Add(piclooking_norm_pb_d);
            Controls.Add(picmagnifier1);
            Controls.Add(picmagnifier1_disabled);
            Controls.Add(picmagnifier1_on);
            Controls.Add(picmagnifier1_pb);
            Controls.Add(picmic_speak);
            Controls.Add(picmic_talk);
            Controls.Add(picmic_talk_speak);
            Controls.Add(picnetwork_bad);
            Controls.Add(picout_disable_pb);
            Controls.Add(picout_on_pb);
            Controls.Add(picout_pb);
            Controls.Add(picout_pressed_pb);
            Controls.Add(picrec_disabled_button);
            Controls.Add(picrec_norm_button);
            Controls.Add(picrec_norm_over_button);
            Controls.Add(picrec_norm_pb_button);
            Controls.Add(picrec_paus_button);
            Controls.Add(picrec_paus_disabled_button);
            Controls.Add(picrec_paus_over_button);
            Controls.Add(picrec_paus_pb_button);
            Controls.Add(picrec_start_button);
            Controls.Add(picrec_start_disabled_button);
            Controls.Add(picrec_start_over_button);
            Controls.Add(picrec_start_pb_button);
            Controls.Add(picrec_stop_button);
            Controls.Add(picrec_stop_disabled_button);
            Controls.Add(picrec_stop_over_button);
            Controls.Add(picrec_stop_pb_button);
            Controls.Add(picset_pb);
            Controls.Add(picset_pb_dis);
            Controls.Add(picset_pb_onn_pb);
            Controls.Add(picset_pb_onn_pb_pb);
            Controls.Add(picset_pb_onn_pp);
            Controls.Add(picset_pb_onn_pp_dis);
            Controls.Add(picset_pb_onn_pp_pp);
            Controls.Add(picset_pb_onp);
            Controls.Add(picslides);
            Controls.Add(picslides_d);
            Controls.Add(picslides_hover);
            Controls.Add(picslides_mouse);
            Controls.Add(picslides_on);
            Controls.Add(picslides_on_hover);
            Controls.Add(picslides_on_html);
            Controls.Add(picslides_pressed);
            Controls.Add(pictool_repeat);
            Controls.Add(pictool_repeatd);
            Controls.Add(pictool_repeatonn);
            Controls.Add(pictool_repeatonpb);
            Controls.Add(pictool_repeatonpb_d);
            Controls.Add(pictool_repeatonpb_onn);
            Controls.Add(pictool_repeatonpb_p);
            Controls.Add(pictool_repeatp);
            Controls.Add(picwind_microbg);
            Controls.Add(picwind_microbg_disable);
            Controls.Add(picwind_microbg_nof);
            Controls.Add(picwind_microbg_on);
            Controls.Add(picwind_microbg_on_disable);
            Controls.Add(picwind_microbg_on_over);
            Controls.Add(picwind_microbg_on_pressed);
            Controls.Add(picwind_microbg_over);
            Controls.Add(picwind_microbg_pressed);
            Controls.Add(picwind_next);
            Controls.Add(picwind_next_disable);
            Controls.Add(picwind_next_on);
            Controls.Add(picwind_next_on_over);
            Controls.Add(picwind_next_on_pressed);
            Controls.Add(picwind_next_over);
            Controls.Add(picwind_next_pressed);
            Controls.Add(picwind_puff2_ff);
            Controls.Add(picwind_puff2_ff_disable);
            Controls.Add(picwind_puff2_ff_over);
            Controls.Add(picwind_puff2_ff_pressed);
            Controls.Add(picwind_puff2_pause);
            Controls.Add(picwind_puff2_play);
            Controls.Add(picwind_puff2_play_over);
            Controls.Add(picwind_puff2_rew);
            Controls.Add(picwind_puff2_rew_disable);
            Controls.Add(picwind_puff2_rew_over);
            Controls.Add(picwind_puff2_rew_pressed);
            Controls.Add(picwind_puff2_stop);
            Controls.Add(picwind_time_c);
            Controls.Add(picwind_time_cd);
            Controls.Add(picwind_time_he);
            Controls.Add(picwind_time_hed);
            Controls.Add(picwind_time_l);
            Controls.Add(picwind_time_ld);
            Controls.Add(picwind_time_r);
            Controls.Add(picwind_time_rd);
            Controls.Add(picSplashLogo);
            Controls.Add(pictureBox154);
            Controls.Add(pictureBox153);
            Controls.Add(pictureBox152);
            Controls.Add(picCloseLessonFilesButtonUE);
            Controls.Add(pictureBox150);
            Controls.Add(pictureBox149);
            Controls.Add(pictureBox148);
            Controls.Add(picOpenLessonFilesButtonUE);
            Controls.Add(pictureBox131);
            Controls.Add(pictureBox132);
            Controls.Add(pictureBox133);
            Controls.Add(pictureBox9);
            Controls.Add(picGroupFilesButtonUE);
            Controls.Add(pictureBox135);
            Controls.Add(pictureBox136);
            Controls.Add(pictureBox137);
            Controls.Add(picMyFilesButtonUE);
            Controls.Add(pictureBox127);
            Controls.Add(pictureBox128);
            Controls.Add(pictureBox129);
            Controls.Add(pictureBox130);
            Controls.Add(pictureBox123);
            Controls.Add(pictureBox124);
            Controls.Add(pictureBox125);
            Controls.Add(pictureBox126);
            Controls.Add(pictureBox122);
            Controls.Add(pictureBox121);
            Controls.Add(pictureBox120);
            Controls.Add(pictureBox119);
            Controls.Add(pictureBox216);
            Controls.Add(pictureBox215);
            Controls.Add(pictureBox214);
            Controls.Add(pictureBox213);
            Controls.Add(pictureBox163);
            Controls.Add(picMuteUP);
            Controls.Add(picMuteUH);
            Controls.Add(picMuteUE);
            Controls.Add(pictureBox118);
            Controls.Add(pictureBox117);
            Controls.Add(pictureBox116);
            Controls.Add(pictureBox115);
            Controls.Add(pictureBox110);
            Controls.Add(pictureBox109);
            Controls.Add(pictureBox108);
            Controls.Add(pictureBox107);
            Controls.Add(pictureBox106);
            Controls.Add(pictureBox105);
            Controls.Add(pictureBox104);
            Controls.Add(pictureBox103);
            Controls.Add(pictureBox102);
            Controls.Add(pictureBox101);
            Controls.Add(pictureBox100);
            Controls.Add(pictureBox99);
            Controls.Add(pictureBox98);
            Controls.Add(pictureBox97);
            Controls.Add(pictureBox96);
            Controls.Add(pictureBox95);
            Controls.Add(pictureBox94);
            Controls.Add(pictureBox93);
            Controls.Add(pictureBox92);
            Controls.Add(picPlayButtonUpEnabled);
            Controls.Add(picBMArea);
            Controls.Add(picRecapButtonDD);
            Controls.Add(picRecapButtonDP);
            Controls.Add(picRecapButtonDH);
            Controls.Add(picRecapButtonDE);
            Controls.Add(picRecapButtonUD);
            Controls.Add(picRecapButtonUP);
            Controls.Add(picRecapButtonUH);
            Controls.Add(picRecapButtonUE);
            Controls.Add(picRepeatButtonDD);
            Controls.Add(picRepeatButtonDP);
            Controls.Add(picRepeatButtonDH);
            Controls.Add(picRepeatButtonDE);
            Controls.Add(picRepeatButtonUD);
            Controls.Add(picRepeatButtonUP);
            Controls.Add(picRepeatButtonUH);
            Controls.Add(picRepeatButtonUE);
            Controls.Add(pictureBox195);
            Controls.Add(pictureBox194);
            Controls.Add(pictureBox193);
            Controls.Add(pictureBox192);
            Controls.Add(pictureBox191);
            Controls.Add(pictureBox190);
            Controls.Add(pictureBox189);
            Controls.Add(pictureBox188);
            Controls.Add(pictureBox171);
            Controls.Add(pictureBox170);
            Controls.Add(pictureBox169);
            Controls.Add(pictureBox168);
            Controls.Add(pictureBox167);
            Controls.Add(pictureBox166);
            Controls.Add(pictureBox165);
            Controls.Add(pictureBox164);
            Controls.Add(pictureBox146);
            Controls.Add(pictureBox145);
            Controls.Add(pictureBox144);
            Controls.Add(pictureBox143);
            Controls.Add(pictureBox142);
            Controls.Add(pictureBox141);
            Controls.Add(pictureBox140);
            Controls.Add(pictureBox139);
            Controls.Add(pictureBox162);
            Controls.Add(pictureBox161);
            Controls.Add(pictureBox160);
            Controls.Add(pictureBox159);
            Controls.Add(pictureBox158);
            Controls.Add(pictureBox157);
            Controls.Add(pictureBox156);
            Controls.Add(picGrayButtonUE);
            Controls.Add(picRightArrowP);
            Controls.Add(picBMLeftArrowP);
            Controls.Add(picRightArrowH);
            Controls.Add(picBMLeftArrowH);
            Controls.Add(picBMMarkP);
            Controls.Add(picBMMarkH);
            Controls.Add(picBMMarkE);
            Controls.Add(picBMHalfMarkRight);
            Controls.Add(picBMHalfMarkLEft);
            Controls.Add(picBMAreaEmpty);
            Controls.Add(picRightArrowD);
            Controls.Add(picRightArrowE);
            Controls.Add(picBMLeftArrowD);
            Controls.Add(picBMLeftArrowE);
            Controls.Add(picClearButtonDisabled);
            Controls.Add(picClearButtonDP);
            Controls.Add(picClearButtonDH);
            Controls.Add(picClearButtonDE);
            Controls.Add(picClearButtonUP);
            Controls.Add(picClearButtonUH);
            Controls.Add(pictureBox12);
            Controls.Add(pictureBox11);
            Controls.Add(pictureBox10);
            Controls.Add(picClearButtonUE);
            Controls.Add(picVolumeSliderD);
            Controls.Add(picVolumeSliderH);
            Controls.Add(picVolumeSlider);
            Controls.Add(picTeacherControlGray);
            Controls.Add(picModelStudentGray);
            Controls.Add(picIntercomGray);
            Name = "BitmapBmpControl";
            Size = new Size(1500, 1200);
            ((System.ComponentModel.ISupportInitialize)(picRightArrowP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBMLeftArrowP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRightArrowH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBMLeftArrowH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBMMarkP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBMMarkH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBMMarkE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBMHalfMarkRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBMHalfMarkLEft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBMAreaEmpty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRightArrowD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRightArrowE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBMLeftArrowD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBMLeftArrowE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picClearButtonDisabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picClearButtonDP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picClearButtonDH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picClearButtonDE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picClearButtonUP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picClearButtonUH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picClearButtonUE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picVolumeSliderD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picVolumeSliderH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picVolumeSlider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picTeacherControlGray)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picModelStudentGray)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picIntercomGray)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox162)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox161)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox160)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox159)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox158)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox157)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox156)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picGrayButtonUE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox146)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox145)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox144)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox143)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox142)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox141)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox140)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox139)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox195)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox194)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox193)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox192)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox191)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox190)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox189)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox188)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox171)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox170)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox169)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox168)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox167)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox166)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox165)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox164)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRecapButtonDD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRecapButtonDP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRecapButtonDH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRecapButtonDE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRecapButtonUD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRecapButtonUP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRecapButtonUH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRecapButtonUE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRepeatButtonDD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRepeatButtonDP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRepeatButtonDH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRepeatButtonDE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRepeatButtonUD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRepeatButtonUP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRepeatButtonUH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRepeatButtonUE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBMArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox118)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox117)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox116)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox115)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox110)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox109)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox108)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox107)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox106)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox105)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox104)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox103)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox102)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox101)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox100)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox99)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox98)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox97)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox96)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox95)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox94)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox93)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox92)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picPlayButtonUpEnabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox216)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox215)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox214)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox213)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox163)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picMuteUP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picMuteUH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picMuteUE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox154)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox153)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox152)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picCloseLessonFilesButtonUE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox150)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox149)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox148)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picOpenLessonFilesButtonUE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox131)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox132)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox133)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picGroupFilesButtonUE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox135)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox136)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox137)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picMyFilesButtonUE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox127)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox128)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox129)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox130)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox123)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox124)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox125)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox126)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox122)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox121)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox120)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox119)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picAboutLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSplashLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picApplicationLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox114)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox113)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox112)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox111)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox226)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox227)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox228)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox229)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox225)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox224)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox223)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox222)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox234)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox235)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox233)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox232)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox231)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox230)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox211)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox210)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox209)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox208)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox207)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox206)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox205)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox204)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox203)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox202)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox201)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox200)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox199)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox198)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox197)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox196)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox187)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox186)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox185)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox184)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox183)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox182)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox181)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox180)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox179)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox178)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox177)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox176)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox175)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox174)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox173)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox172)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox267)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox266)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox265)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox264)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox263)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox262)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox261)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox260)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox259)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox258)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox257)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox256)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox255)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox254)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox253)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox252)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox251)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox250)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox249)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox248)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox247)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox246)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox245)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox244)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox240)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox241)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox242)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox243)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox239)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox238)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox237)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox236)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox268)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox269)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox270)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox283)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox284)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox285)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox286)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox45)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox46)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox66)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox67)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox212)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox271)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox272)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox273)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox274)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox275)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox276)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox277)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRepeatButtonDE2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox280)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox281)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox287)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox288)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox289)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox290)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox291)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox292)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox293)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox294)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox295)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox296)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox297)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox298)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox299)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox300)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox301)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox302)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox303)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox304)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox305)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picMarkToSpeakUE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxBold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxItalic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxUnderline)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(WWW_REC_UP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(WWW_REC_HOVER)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(WWW_REC_PRESSED)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(AUX_REC_UP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(AUX_REC_HOVER)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(AUX_REC_PRESSED)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(WWW_REC_DISABLED)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(AUX_REC_DISABLED)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryNormalStop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryHoverStop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryDisabledStop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryActiveStop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryNormalOpen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryHoverOpen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryDisabledOpen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryActiveOpen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryNormalSave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryHoverSave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryDisabledSave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryActiveSave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryNormalRec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryHoverRec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryDisabledRec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryActiveRec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryNormalPause)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryHoverPause)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryDisabledPause)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryActivePause)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryNormalPlay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryHoverPlay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryDisabledPlay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(primaryActivePlay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox22)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox27)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox28)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox29)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox30)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox31)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox32)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_Disabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_Disabled_F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_Disabled_Mo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_Disabled_Mo_F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_Mo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_Mo_F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_Student2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_Student2_F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_Student2_Mo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picBookmarkRecord_Student2_Mo_F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picButtonControl_VistaStandard_L)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picDVD_Player)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picDVD_Player_F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picDVD_Player_Mo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picDVD_Player_Mo_F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupMediumButtonTextureMedium1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupMediumButtonTextureMedium2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupMediumButtonTextureMedium3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupMediumButtonTextureMedium4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupMediumButtonTextureWide1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupMediumButtonTextureWide2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupMediumButtonTextureWide3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupMediumButtonTextureWide4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupSmallButtonTextureMedium1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupSmallButtonTextureMedium2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupSmallButtonTextureMedium3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupSmallButtonTextureMedium4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupSmallButtonTextureWide1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupSmallButtonTextureWide2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupSmallButtonTextureWide3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picPopupSmallButtonTextureWide4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRedRoundableGreenMicIconEnumVar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRedRoundableRedMicIconEnumVar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picRedRoundableRedMicOffIconEnumVar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Pause_Down)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Pause_Down_First)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Pause_Up)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Pause_Up_First)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Play_Down)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Play_Down_First)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Play_Up)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Play_Up_First)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Rec_Down)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Rec_Down_First)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Rec_Up)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Rec_Up_First)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Stop_Down)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Stop_Down_First)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Stop_Up)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Prog_Stop_Up_First)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Pause_Down)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Pause_Down_First)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Pause_Up)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Pause_Up_First)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Play_Down)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Play_Down_First)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Play_Up)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Play_Up_First)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Rec_Down)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Rec_Down_First)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Rec_Up)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Rec_Up_First)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Stop_Down)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Stop_Down_First)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Stop_Up)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSlider_Student_Stop_Up_First)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_Disabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_Disabled_F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_Disabled_Mo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_Disabled_Mo_F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_Mo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_Mo_F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_Student_Record)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_Student_Record_F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_Student_Record_Mo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picSpeak_Student_Record_Mo_F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picVoiceMixbar64_Slider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picVoiceMixbar64_Slider_over)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picVoiceMixbar64_Slider_pressed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picattach)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picattach_newfile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picattach_over)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picattach_pressed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio1_disable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio1_off)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio1_on)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio2_disable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio2_off)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio2_on)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio3_disable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio3_off)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picaudio3_on)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picclose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picclose_disable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picclose_on)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picclose_pb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pichot_norm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pichot_norm_on)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pichot_norm_pb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pichot_norm_pb_d)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pickey_opened)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(piclogossissa_app_off_w)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(piclogossissa_app_onpb_w)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(piclogossissa_app_w)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(piclooking_norm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(piclooking_norm_on)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(piclooking_norm_pb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(piclooking_norm_pb_d)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picmagnifier1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picmagnifier1_disabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picmagnifier1_on)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picmagnifier1_pb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picmic_speak)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picmic_talk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picmic_talk_speak)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picnetwork_bad)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picout_disable_pb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picout_on_pb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picout_pb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picout_pressed_pb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_disabled_button)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_norm_button)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_norm_over_button)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_norm_pb_button)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_paus_button)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_paus_disabled_button)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_paus_over_button)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_paus_pb_button)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_start_button)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_start_disabled_button)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_start_over_button)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_start_pb_button)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_stop_button)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_stop_disabled_button)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_stop_over_button)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picrec_stop_pb_button)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picset_pb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picset_pb_dis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picset_pb_onn_pb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picset_pb_onn_pb_pb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picset_pb_onn_pp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picset_pb_onn_pp_dis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picset_pb_onn_pp_pp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picset_pb_onp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picslides)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picslides_d)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picslides_hover)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picslides_mouse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picslides_on)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picslides_on_hover)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picslides_on_html)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picslides_pressed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictool_repeat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictool_repeatd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictool_repeatonn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictool_repeatonpb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictool_repeatonpb_d)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictool_repeatonpb_onn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictool_repeatonpb_p)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictool_repeatp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_microbg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_microbg_disable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_microbg_nof)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_microbg_on)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_microbg_on_disable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_microbg_on_over)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_microbg_on_pressed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_microbg_over)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_microbg_pressed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_next)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_next_disable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_next_on)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_next_on_over)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_next_on_pressed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_next_over)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_next_pressed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_ff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_ff_disable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_ff_over)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_ff_pressed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_pause)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_play)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_play_over)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_rew)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_rew_disable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_rew_over)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_rew_pressed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_puff2_stop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_time_c)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_time_cd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_time_he)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_time_hed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_time_l)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_time_ld)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_time_r)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picwind_time_rd)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

    }
}
