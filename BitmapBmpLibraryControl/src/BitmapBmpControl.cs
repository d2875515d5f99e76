#pragma warning disable
namespace BitmapBmpLibraryControl
{
    using System.ComponentModel;
    using System.Windows.Forms;

    public partial class BitmapBmpControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Each PictureBox field below is private to BitmapBmpControl and holds null until
        /// something assigns it, so reading a member such as Image through a field before it is
        /// created throws NullReferenceException. PictureBox derives from Control, so any box that
        /// is added to this control's Controls collection is disposed together with the control
        /// when base.Dispose runs with disposing true.
        /// </summary>
        private System.Windows.Forms.PictureBox picRightArrowP;
        private System.Windows.Forms.PictureBox picBMLeftArrowP;
        private System.Windows.Forms.PictureBox picRightArrowH;
        private System.Windows.Forms.PictureBox picBMLeftArrowH;
        private System.Windows.Forms.PictureBox picBMMarkP;
        private System.Windows.Forms.PictureBox picBMMarkH;
        private System.Windows.Forms.PictureBox picBMMarkE;
        private System.Windows.Forms.PictureBox picBMHalfMarkRight;
        private System.Windows.Forms.PictureBox picBMHalfMarkLEft;
        private System.Windows.Forms.PictureBox picBMAreaEmpty;
        private System.Windows.Forms.PictureBox picRightArrowD;
        private System.Windows.Forms.PictureBox picRightArrowE;
        private System.Windows.Forms.PictureBox picBMLeftArrowD;
        private System.Windows.Forms.PictureBox picBMLeftArrowE;
        /// <summary>
        /// Seven clear-button fields share one prefix and differ only by suffix: Disabled, DP, DH,
        /// DE, UP, UH and UE.
        /// </summary>
        private System.Windows.Forms.PictureBox picClearButtonDisabled;
        private System.Windows.Forms.PictureBox picClearButtonDP;
        private System.Windows.Forms.PictureBox picClearButtonDH;
        private System.Windows.Forms.PictureBox picClearButtonDE;
        private System.Windows.Forms.PictureBox picClearButtonUP;
        private System.Windows.Forms.PictureBox picClearButtonUH;
        private System.Windows.Forms.PictureBox picClearButtonUE;
        /// <summary>
        /// Three volume-slider fields: one plain name and two with a D or H suffix.
        /// </summary>
        private System.Windows.Forms.PictureBox picVolumeSliderD;
        private System.Windows.Forms.PictureBox picVolumeSliderH;
        private System.Windows.Forms.PictureBox picVolumeSlider;
        private System.Windows.Forms.PictureBox picTeacherControlGray;
        private System.Windows.Forms.PictureBox picModelStudentGray;
        private System.Windows.Forms.PictureBox picIntercomGray;
        /// <summary>
        /// The numbered pictureBox fields carry no meaning in their names, and their numbers are
        /// neither ordered nor contiguous, so a field's place in this list says nothing about its
        /// number; find what one is for by where it is assigned and read.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBox162;
        private System.Windows.Forms.PictureBox pictureBox161;
        private System.Windows.Forms.PictureBox pictureBox160;
        private System.Windows.Forms.PictureBox pictureBox159;
        private System.Windows.Forms.PictureBox pictureBox158;
        private System.Windows.Forms.PictureBox pictureBox157;
        private System.Windows.Forms.PictureBox pictureBox156;
        private System.Windows.Forms.PictureBox picGrayButtonUE;
        private System.Windows.Forms.PictureBox pictureBox146;
        private System.Windows.Forms.PictureBox pictureBox145;
        private System.Windows.Forms.PictureBox pictureBox144;
        private System.Windows.Forms.PictureBox pictureBox143;
        private System.Windows.Forms.PictureBox pictureBox142;
        private System.Windows.Forms.PictureBox pictureBox141;
        private System.Windows.Forms.PictureBox pictureBox140;
        private System.Windows.Forms.PictureBox pictureBox139;
        private System.Windows.Forms.PictureBox pictureBox195;
        private System.Windows.Forms.PictureBox pictureBox194;
        private System.Windows.Forms.PictureBox pictureBox193;
        private System.Windows.Forms.PictureBox pictureBox192;
        private System.Windows.Forms.PictureBox pictureBox191;
        private System.Windows.Forms.PictureBox pictureBox190;
        private System.Windows.Forms.PictureBox pictureBox189;
        private System.Windows.Forms.PictureBox pictureBox188;
        private System.Windows.Forms.PictureBox pictureBox171;
        private System.Windows.Forms.PictureBox pictureBox170;
        private System.Windows.Forms.PictureBox pictureBox169;
        private System.Windows.Forms.PictureBox pictureBox168;
        private System.Windows.Forms.PictureBox pictureBox167;
        private System.Windows.Forms.PictureBox pictureBox166;
        private System.Windows.Forms.PictureBox pictureBox165;
        private System.Windows.Forms.PictureBox pictureBox164;
        /// <summary>
        /// Two sets of eight fields, recap and repeat, use the same suffix scheme in the same
        /// order: DD, DP, DH, DE, UD, UP, UH and UE, which gives sixteen fields from line to line
        /// here.
        /// </summary>
        private System.Windows.Forms.PictureBox picRecapButtonDD;
        private System.Windows.Forms.PictureBox picRecapButtonDP;
        private System.Windows.Forms.PictureBox picRecapButtonDH;
        private System.Windows.Forms.PictureBox picRecapButtonDE;
        private System.Windows.Forms.PictureBox picRecapButtonUD;
        private System.Windows.Forms.PictureBox picRecapButtonUP;
        private System.Windows.Forms.PictureBox picRecapButtonUH;
        private System.Windows.Forms.PictureBox picRecapButtonUE;
        private System.Windows.Forms.PictureBox picRepeatButtonDD;
        private System.Windows.Forms.PictureBox picRepeatButtonDP;
        private System.Windows.Forms.PictureBox picRepeatButtonDH;
        private System.Windows.Forms.PictureBox picRepeatButtonDE;
        private System.Windows.Forms.PictureBox picRepeatButtonUD;
        private System.Windows.Forms.PictureBox picRepeatButtonUP;
        private System.Windows.Forms.PictureBox picRepeatButtonUH;
        private System.Windows.Forms.PictureBox picRepeatButtonUE;
        private System.Windows.Forms.PictureBox picBMArea;
        private System.Windows.Forms.PictureBox pictureBox118;
        private System.Windows.Forms.PictureBox pictureBox117;
        private System.Windows.Forms.PictureBox pictureBox116;
        private System.Windows.Forms.PictureBox pictureBox115;
        private System.Windows.Forms.PictureBox pictureBox110;
        private System.Windows.Forms.PictureBox pictureBox109;
        private System.Windows.Forms.PictureBox pictureBox108;
        private System.Windows.Forms.PictureBox pictureBox107;
        private System.Windows.Forms.PictureBox pictureBox106;
        private System.Windows.Forms.PictureBox pictureBox105;
        private System.Windows.Forms.PictureBox pictureBox104;
        private System.Windows.Forms.PictureBox pictureBox103;
        private System.Windows.Forms.PictureBox pictureBox102;
        private System.Windows.Forms.PictureBox pictureBox101;
        private System.Windows.Forms.PictureBox pictureBox100;
        private System.Windows.Forms.PictureBox pictureBox99;
        private System.Windows.Forms.PictureBox pictureBox98;
        private System.Windows.Forms.PictureBox pictureBox97;
        private System.Windows.Forms.PictureBox pictureBox96;
        private System.Windows.Forms.PictureBox pictureBox95;
        private System.Windows.Forms.PictureBox pictureBox94;
        private System.Windows.Forms.PictureBox pictureBox93;
        private System.Windows.Forms.PictureBox pictureBox92;
        private System.Windows.Forms.PictureBox picPlayButtonUpEnabled;
        private System.Windows.Forms.PictureBox pictureBox216;
        private System.Windows.Forms.PictureBox pictureBox215;
        private System.Windows.Forms.PictureBox pictureBox214;
        private System.Windows.Forms.PictureBox pictureBox213;
        private System.Windows.Forms.PictureBox pictureBox163;
        /// <summary>
        /// Three mute fields with the suffixes UP, UH and UE, matching the last three suffixes of
        /// the recap and repeat sets.
        /// </summary>
        private System.Windows.Forms.PictureBox picMuteUP;
        private System.Windows.Forms.PictureBox picMuteUH;
        private System.Windows.Forms.PictureBox picMuteUE;
        private System.Windows.Forms.PictureBox pictureBox154;
        private System.Windows.Forms.PictureBox pictureBox153;
        private System.Windows.Forms.PictureBox pictureBox152;
        private System.Windows.Forms.PictureBox picCloseLessonFilesButtonUE;
        private System.Windows.Forms.PictureBox pictureBox150;
        private System.Windows.Forms.PictureBox pictureBox149;
        private System.Windows.Forms.PictureBox pictureBox148;
        private System.Windows.Forms.PictureBox picOpenLessonFilesButtonUE;
        private System.Windows.Forms.PictureBox pictureBox131;
        private System.Windows.Forms.PictureBox pictureBox132;
        private System.Windows.Forms.PictureBox pictureBox133;
        private System.Windows.Forms.PictureBox picGroupFilesButtonUE;
        private System.Windows.Forms.PictureBox pictureBox135;
        private System.Windows.Forms.PictureBox pictureBox136;
        private System.Windows.Forms.PictureBox pictureBox137;
        private System.Windows.Forms.PictureBox picMyFilesButtonUE;
        private System.Windows.Forms.PictureBox pictureBox127;
        private System.Windows.Forms.PictureBox pictureBox128;
        private System.Windows.Forms.PictureBox pictureBox129;
        private System.Windows.Forms.PictureBox pictureBox130;
        private System.Windows.Forms.PictureBox pictureBox123;
        private System.Windows.Forms.PictureBox pictureBox124;
        private System.Windows.Forms.PictureBox pictureBox125;
        private System.Windows.Forms.PictureBox pictureBox126;
        private System.Windows.Forms.PictureBox pictureBox122;
        private System.Windows.Forms.PictureBox pictureBox121;
        private System.Windows.Forms.PictureBox pictureBox120;
        private System.Windows.Forms.PictureBox pictureBox119;
        /// <summary>
        /// Three logo fields, for the about, splash and application logos, declared next to each
        /// other among the numbered boxes.
        /// </summary>
        private System.Windows.Forms.PictureBox picAboutLogo;
        private System.Windows.Forms.PictureBox picSplashLogo;
        private System.Windows.Forms.PictureBox picApplicationLogo;
        private System.Windows.Forms.PictureBox pictureBox114;
        private System.Windows.Forms.PictureBox pictureBox113;
        private System.Windows.Forms.PictureBox pictureBox112;
        private System.Windows.Forms.PictureBox pictureBox111;
        private System.Windows.Forms.PictureBox pictureBox226;
        private System.Windows.Forms.PictureBox pictureBox227;
        private System.Windows.Forms.PictureBox pictureBox228;
        private System.Windows.Forms.PictureBox pictureBox229;
        private System.Windows.Forms.PictureBox pictureBox225;
        private System.Windows.Forms.PictureBox pictureBox224;
        private System.Windows.Forms.PictureBox pictureBox223;
        private System.Windows.Forms.PictureBox pictureBox222;
        private System.Windows.Forms.PictureBox pictureBox234;
        private System.Windows.Forms.PictureBox pictureBox235;
        private System.Windows.Forms.PictureBox pictureBox233;
        private System.Windows.Forms.PictureBox pictureBox232;
        private System.Windows.Forms.PictureBox pictureBox231;
        private System.Windows.Forms.PictureBox pictureBox230;
        private System.Windows.Forms.PictureBox pictureBox211;
        private System.Windows.Forms.PictureBox pictureBox210;
        private System.Windows.Forms.PictureBox pictureBox209;
        private System.Windows.Forms.PictureBox pictureBox208;
        private System.Windows.Forms.PictureBox pictureBox207;
        private System.Windows.Forms.PictureBox pictureBox206;
        private System.Windows.Forms.PictureBox pictureBox205;
        private System.Windows.Forms.PictureBox pictureBox204;
        private System.Windows.Forms.PictureBox pictureBox203;
        private System.Windows.Forms.PictureBox pictureBox202;
        private System.Windows.Forms.PictureBox pictureBox201;
        private System.Windows.Forms.PictureBox pictureBox200;
        private System.Windows.Forms.PictureBox pictureBox199;
        private System.Windows.Forms.PictureBox pictureBox198;
        private System.Windows.Forms.PictureBox pictureBox197;
        private System.Windows.Forms.PictureBox pictureBox196;
        private System.Windows.Forms.PictureBox pictureBox187;
        private System.Windows.Forms.PictureBox pictureBox186;
        private System.Windows.Forms.PictureBox pictureBox185;
        private System.Windows.Forms.PictureBox pictureBox184;
        private System.Windows.Forms.PictureBox pictureBox183;
        private System.Windows.Forms.PictureBox pictureBox182;
        private System.Windows.Forms.PictureBox pictureBox181;
        private System.Windows.Forms.PictureBox pictureBox180;
        private System.Windows.Forms.PictureBox pictureBox179;
        private System.Windows.Forms.PictureBox pictureBox178;
        private System.Windows.Forms.PictureBox pictureBox177;
        private System.Windows.Forms.PictureBox pictureBox176;
        private System.Windows.Forms.PictureBox pictureBox175;
        private System.Windows.Forms.PictureBox pictureBox174;
        private System.Windows.Forms.PictureBox pictureBox173;
        private System.Windows.Forms.PictureBox pictureBox172;
        private System.Windows.Forms.PictureBox pictureBox267;
        private System.Windows.Forms.PictureBox pictureBox266;
        private System.Windows.Forms.PictureBox pictureBox265;
        private System.Windows.Forms.PictureBox pictureBox264;
        private System.Windows.Forms.PictureBox pictureBox263;
        private System.Windows.Forms.PictureBox pictureBox262;
        private System.Windows.Forms.PictureBox pictureBox261;
        private System.Windows.Forms.PictureBox pictureBox260;
        private System.Windows.Forms.PictureBox pictureBox259;
        private System.Windows.Forms.PictureBox pictureBox258;
        private System.Windows.Forms.PictureBox pictureBox257;
        private System.Windows.Forms.PictureBox pictureBox256;
        private System.Windows.Forms.PictureBox pictureBox255;
        private System.Windows.Forms.PictureBox pictureBox254;
        private System.Windows.Forms.PictureBox pictureBox253;
        private System.Windows.Forms.PictureBox pictureBox252;
        private System.Windows.Forms.PictureBox pictureBox251;
        private System.Windows.Forms.PictureBox pictureBox250;
        private System.Windows.Forms.PictureBox pictureBox249;
        private System.Windows.Forms.PictureBox pictureBox248;
        private System.Windows.Forms.PictureBox pictureBox247;
        private System.Windows.Forms.PictureBox pictureBox246;
        private System.Windows.Forms.PictureBox pictureBox245;
        private System.Windows.Forms.PictureBox pictureBox244;
        private System.Windows.Forms.PictureBox pictureBox240;
        private System.Windows.Forms.PictureBox pictureBox241;
        private System.Windows.Forms.PictureBox pictureBox242;
        private System.Windows.Forms.PictureBox pictureBox243;
        private System.Windows.Forms.PictureBox pictureBox239;
        private System.Windows.Forms.PictureBox pictureBox238;
        private System.Windows.Forms.PictureBox pictureBox237;
        private System.Windows.Forms.PictureBox pictureBox236;
        private System.Windows.Forms.PictureBox pictureBox268;
        private System.Windows.Forms.PictureBox pictureBox269;
        private System.Windows.Forms.PictureBox pictureBox270;
        private System.Windows.Forms.PictureBox pictureBox283;
        private System.Windows.Forms.PictureBox pictureBox284;
        private System.Windows.Forms.PictureBox pictureBox285;
        private System.Windows.Forms.PictureBox pictureBox286;
        private System.Windows.Forms.PictureBox pictureBox45;
        private System.Windows.Forms.PictureBox pictureBox46;
        private System.Windows.Forms.PictureBox pictureBox66;
        private System.Windows.Forms.PictureBox pictureBox67;
        private System.Windows.Forms.PictureBox pictureBox212;
        private System.Windows.Forms.PictureBox pictureBox271;
        private System.Windows.Forms.PictureBox pictureBox272;
        private System.Windows.Forms.PictureBox pictureBox273;
        private System.Windows.Forms.PictureBox pictureBox274;
        private System.Windows.Forms.PictureBox pictureBox275;
        private System.Windows.Forms.PictureBox pictureBox276;
        private System.Windows.Forms.PictureBox pictureBox277;
        /// <summary>
        /// This name repeats picRepeatButtonDE with a trailing 2, so both fields exist side by side
        /// and must not be confused when one of them is changed.
        /// </summary>
        private System.Windows.Forms.PictureBox picRepeatButtonDE2;
        private System.Windows.Forms.PictureBox pictureBox280;
        private System.Windows.Forms.PictureBox pictureBox281;
        private System.Windows.Forms.PictureBox pictureBox287;
        private System.Windows.Forms.PictureBox pictureBox288;
        private System.Windows.Forms.PictureBox pictureBox289;
        private System.Windows.Forms.PictureBox pictureBox290;
        private System.Windows.Forms.PictureBox pictureBox291;
        private System.Windows.Forms.PictureBox pictureBox292;
        private System.Windows.Forms.PictureBox pictureBox293;
        private System.Windows.Forms.PictureBox pictureBox294;
        private System.Windows.Forms.PictureBox pictureBox295;
        private System.Windows.Forms.PictureBox pictureBox296;
        private System.Windows.Forms.PictureBox pictureBox297;
        private System.Windows.Forms.PictureBox pictureBox298;
        private System.Windows.Forms.PictureBox pictureBox299;
        private System.Windows.Forms.PictureBox pictureBox300;
        private System.Windows.Forms.PictureBox pictureBox301;
        private System.Windows.Forms.PictureBox pictureBox302;
        private System.Windows.Forms.PictureBox pictureBox303;
        private System.Windows.Forms.PictureBox pictureBox304;
        private System.Windows.Forms.PictureBox pictureBox305;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox picMarkToSpeakUE;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.PictureBox pictureBox8;
        private System.Windows.Forms.PictureBox pictureBox9;
        private System.Windows.Forms.PictureBox pictureBox10;
        private System.Windows.Forms.PictureBox pictureBox11;
        private System.Windows.Forms.PictureBox pictureBox12;
        /// <summary>
        /// Three text-style fields named for bold, italic and underline.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxBold;
        private System.Windows.Forms.PictureBox pictureBoxItalic;
        private System.Windows.Forms.PictureBox pictureBoxUnderline;
        private System.Windows.Forms.PictureBox pictureBox13;
        private System.Windows.Forms.PictureBox pictureBox14;
        private System.Windows.Forms.PictureBox pictureBox18;
        private System.Windows.Forms.PictureBox pictureBox20;
        /// <summary>
        /// Eight upper-case fields, WWW_REC and AUX_REC each in UP, HOVER, PRESSED and DISABLED
        /// forms; the two sets are declared interleaved rather than one after the other, with both
        /// DISABLED fields last.
        /// </summary>
        private System.Windows.Forms.PictureBox WWW_REC_UP;
        private System.Windows.Forms.PictureBox WWW_REC_HOVER;
        private System.Windows.Forms.PictureBox WWW_REC_PRESSED;
        private System.Windows.Forms.PictureBox AUX_REC_UP;
        private System.Windows.Forms.PictureBox AUX_REC_HOVER;
        private System.Windows.Forms.PictureBox AUX_REC_PRESSED;
        private System.Windows.Forms.PictureBox WWW_REC_DISABLED;
        private System.Windows.Forms.PictureBox AUX_REC_DISABLED;
        /// <summary>
        /// Field initializers run before the base constructor and before InitializeComponent, so
        /// components is null when construction starts; the explicit null gives the same value as
        /// the default. Dispose tests for null before using it, so a control whose container was
        /// never created still disposes without a NullReferenceException.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Twenty-four fields in six groups of four, one group each for Stop, Open, Save, Rec,
        /// Pause and Play, with the states Normal, Hover, Disabled and Active always declared in
        /// that order within a group.
        /// </summary>
        private System.Windows.Forms.PictureBox primaryNormalStop;
        private System.Windows.Forms.PictureBox primaryHoverStop;
        private System.Windows.Forms.PictureBox primaryDisabledStop;
        private System.Windows.Forms.PictureBox primaryActiveStop;
        private System.Windows.Forms.PictureBox primaryNormalOpen;
        private System.Windows.Forms.PictureBox primaryHoverOpen;
        private System.Windows.Forms.PictureBox primaryDisabledOpen;
        private System.Windows.Forms.PictureBox primaryActiveOpen;
        private System.Windows.Forms.PictureBox primaryNormalSave;
        private System.Windows.Forms.PictureBox primaryHoverSave;
        private System.Windows.Forms.PictureBox primaryDisabledSave;
        private System.Windows.Forms.PictureBox primaryActiveSave;
        private System.Windows.Forms.PictureBox primaryNormalRec;
        private System.Windows.Forms.PictureBox primaryHoverRec;
        private System.Windows.Forms.PictureBox primaryDisabledRec;
        private System.Windows.Forms.PictureBox primaryActiveRec;
        private System.Windows.Forms.PictureBox primaryNormalPause;
        private System.Windows.Forms.PictureBox primaryHoverPause;
        private System.Windows.Forms.PictureBox primaryDisabledPause;
        private System.Windows.Forms.PictureBox primaryActivePause;
        private System.Windows.Forms.PictureBox primaryNormalPlay;
        private System.Windows.Forms.PictureBox primaryHoverPlay;
        private System.Windows.Forms.PictureBox primaryDisabledPlay;
        private System.Windows.Forms.PictureBox primaryActivePlay;
        private System.Windows.Forms.PictureBox pictureBox22;
        private System.Windows.Forms.PictureBox pictureBox27;
        private System.Windows.Forms.PictureBox pictureBox28;
        private System.Windows.Forms.PictureBox pictureBox29;
        private System.Windows.Forms.PictureBox pictureBox30;
        private System.Windows.Forms.PictureBox pictureBox31;
        private System.Windows.Forms.PictureBox pictureBox32;
        /// <summary>
        /// Twelve bookmark-record fields: a base name plus suffixes built from _Disabled, _Mo and
        /// _F, and a _Student2 set with its own _Mo and _F forms.
        /// </summary>
        private System.Windows.Forms.PictureBox picBookmarkRecord;
        private System.Windows.Forms.PictureBox picBookmarkRecord_Disabled;
        private System.Windows.Forms.PictureBox picBookmarkRecord_Disabled_F;
        private System.Windows.Forms.PictureBox picBookmarkRecord_Disabled_Mo;
        private System.Windows.Forms.PictureBox picBookmarkRecord_Disabled_Mo_F;
        private System.Windows.Forms.PictureBox picBookmarkRecord_F;
        private System.Windows.Forms.PictureBox picBookmarkRecord_Mo;
        private System.Windows.Forms.PictureBox picBookmarkRecord_Mo_F;
        private System.Windows.Forms.PictureBox picBookmarkRecord_Student2;
        private System.Windows.Forms.PictureBox picBookmarkRecord_Student2_F;
        private System.Windows.Forms.PictureBox picBookmarkRecord_Student2_Mo;
        private System.Windows.Forms.PictureBox picBookmarkRecord_Student2_Mo_F;
        /// <summary>
        /// A single field whose name stands alone; no other field shares its prefix.
        /// </summary>
        private System.Windows.Forms.PictureBox picButtonControl_VistaStandard_L;
        /// <summary>
        /// Four fields sharing the picDVD_Player prefix: plain, _F, _Mo and _Mo_F, the same suffix
        /// combinations used by the bookmark and speak groups.
        /// </summary>
        private System.Windows.Forms.PictureBox picDVD_Player;
        private System.Windows.Forms.PictureBox picDVD_Player_F;
        private System.Windows.Forms.PictureBox picDVD_Player_Mo;
        private System.Windows.Forms.PictureBox picDVD_Player_Mo_F;
        /// <summary>
        /// Sixteen popup-texture fields: Medium and Small popups, each with Medium and Wide
        /// textures, each numbered 1 to 4, so 2 × 2 × 4 = 16.
        /// </summary>
        private System.Windows.Forms.PictureBox picPopupMediumButtonTextureMedium1;
        private System.Windows.Forms.PictureBox picPopupMediumButtonTextureMedium2;
        private System.Windows.Forms.PictureBox picPopupMediumButtonTextureMedium3;
        private System.Windows.Forms.PictureBox picPopupMediumButtonTextureMedium4;
        private System.Windows.Forms.PictureBox picPopupMediumButtonTextureWide1;
        private System.Windows.Forms.PictureBox picPopupMediumButtonTextureWide2;
        private System.Windows.Forms.PictureBox picPopupMediumButtonTextureWide3;
        private System.Windows.Forms.PictureBox picPopupMediumButtonTextureWide4;
        private System.Windows.Forms.PictureBox picPopupSmallButtonTextureMedium1;
        private System.Windows.Forms.PictureBox picPopupSmallButtonTextureMedium2;
        private System.Windows.Forms.PictureBox picPopupSmallButtonTextureMedium3;
        private System.Windows.Forms.PictureBox picPopupSmallButtonTextureMedium4;
        private System.Windows.Forms.PictureBox picPopupSmallButtonTextureWide1;
        private System.Windows.Forms.PictureBox picPopupSmallButtonTextureWide2;
        private System.Windows.Forms.PictureBox picPopupSmallButtonTextureWide3;
        private System.Windows.Forms.PictureBox picPopupSmallButtonTextureWide4;
        /// <summary>
        /// Three microphone-icon fields whose names end in EnumVar; they differ only by Green, Red
        /// and RedMicOff.
        /// </summary>
        private System.Windows.Forms.PictureBox picRedRoundableGreenMicIconEnumVar;
        private System.Windows.Forms.PictureBox picRedRoundableRedMicIconEnumVar;
        private System.Windows.Forms.PictureBox picRedRoundableRedMicOffIconEnumVar;
        /// <summary>
        /// Thirty-two slider fields built as Prog or Student, times Pause, Play, Rec or Stop, times
        /// Down or Up, each with and without _First: 2 × 4 × 2 × 2 = 32, listed alphabetically.
        /// </summary>
        private System.Windows.Forms.PictureBox picSlider_Prog_Pause_Down;
        private System.Windows.Forms.PictureBox picSlider_Prog_Pause_Down_First;
        private System.Windows.Forms.PictureBox picSlider_Prog_Pause_Up;
        private System.Windows.Forms.PictureBox picSlider_Prog_Pause_Up_First;
        private System.Windows.Forms.PictureBox picSlider_Prog_Play_Down;
        private System.Windows.Forms.PictureBox picSlider_Prog_Play_Down_First;
        private System.Windows.Forms.PictureBox picSlider_Prog_Play_Up;
        private System.Windows.Forms.PictureBox picSlider_Prog_Play_Up_First;
        private System.Windows.Forms.PictureBox picSlider_Prog_Rec_Down;
        private System.Windows.Forms.PictureBox picSlider_Prog_Rec_Down_First;
        private System.Windows.Forms.PictureBox picSlider_Prog_Rec_Up;
        private System.Windows.Forms.PictureBox picSlider_Prog_Rec_Up_First;
        private System.Windows.Forms.PictureBox picSlider_Prog_Stop_Down;
        private System.Windows.Forms.PictureBox picSlider_Prog_Stop_Down_First;
        private System.Windows.Forms.PictureBox picSlider_Prog_Stop_Up;
        private System.Windows.Forms.PictureBox picSlider_Prog_Stop_Up_First;
        private System.Windows.Forms.PictureBox picSlider_Student_Pause_Down;
        private System.Windows.Forms.PictureBox picSlider_Student_Pause_Down_First;
        private System.Windows.Forms.PictureBox picSlider_Student_Pause_Up;
        private System.Windows.Forms.PictureBox picSlider_Student_Pause_Up_First;
        private System.Windows.Forms.PictureBox picSlider_Student_Play_Down;
        private System.Windows.Forms.PictureBox picSlider_Student_Play_Down_First;
        private System.Windows.Forms.PictureBox picSlider_Student_Play_Up;
        private System.Windows.Forms.PictureBox picSlider_Student_Play_Up_First;
        private System.Windows.Forms.PictureBox picSlider_Student_Rec_Down;
        private System.Windows.Forms.PictureBox picSlider_Student_Rec_Down_First;
        private System.Windows.Forms.PictureBox picSlider_Student_Rec_Up;
        private System.Windows.Forms.PictureBox picSlider_Student_Rec_Up_First;
        private System.Windows.Forms.PictureBox picSlider_Student_Stop_Down;
        private System.Windows.Forms.PictureBox picSlider_Student_Stop_Down_First;
        private System.Windows.Forms.PictureBox picSlider_Student_Stop_Up;
        private System.Windows.Forms.PictureBox picSlider_Student_Stop_Up_First;
        /// <summary>
        /// Twelve speak fields following the same _Disabled, _Mo and _F scheme as the
        /// bookmark-record group, with a _Student_Record set in place of _Student2.
        /// </summary>
        private System.Windows.Forms.PictureBox picSpeak;
        private System.Windows.Forms.PictureBox picSpeak_Disabled;
        private System.Windows.Forms.PictureBox picSpeak_Disabled_F;
        private System.Windows.Forms.PictureBox picSpeak_Disabled_Mo;
        private System.Windows.Forms.PictureBox picSpeak_Disabled_Mo_F;
        private System.Windows.Forms.PictureBox picSpeak_F;
        private System.Windows.Forms.PictureBox picSpeak_Mo;
        private System.Windows.Forms.PictureBox picSpeak_Mo_F;
        private System.Windows.Forms.PictureBox picSpeak_Student_Record;
        private System.Windows.Forms.PictureBox picSpeak_Student_Record_F;
        private System.Windows.Forms.PictureBox picSpeak_Student_Record_Mo;
        private System.Windows.Forms.PictureBox picSpeak_Student_Record_Mo_F;
        /// <summary>
        /// Three mix-bar slider fields: plain, _over and _pressed.
        /// </summary>
        private System.Windows.Forms.PictureBox picVoiceMixbar64_Slider;
        private System.Windows.Forms.PictureBox picVoiceMixbar64_Slider_over;
        private System.Windows.Forms.PictureBox picVoiceMixbar64_Slider_pressed;
        /// <summary>
        /// From here to the end of the list the names are lower case after the pic prefix and use
        /// suffixes such as _on, _over, _pressed, _pb, _disable and _d, a different scheme from the
        /// fields above.
        /// </summary>
        private System.Windows.Forms.PictureBox picattach;
        private System.Windows.Forms.PictureBox picattach_newfile;
        private System.Windows.Forms.PictureBox picattach_over;
        private System.Windows.Forms.PictureBox picattach_pressed;
        /// <summary>
        /// Three audio groups numbered 1 to 3, each with four fields: plain, _disable, _off and
        /// _on, giving twelve fields.
        /// </summary>
        private System.Windows.Forms.PictureBox picaudio1;
        private System.Windows.Forms.PictureBox picaudio1_disable;
        private System.Windows.Forms.PictureBox picaudio1_off;
        private System.Windows.Forms.PictureBox picaudio1_on;
        private System.Windows.Forms.PictureBox picaudio2;
        private System.Windows.Forms.PictureBox picaudio2_disable;
        private System.Windows.Forms.PictureBox picaudio2_off;
        private System.Windows.Forms.PictureBox picaudio2_on;
        private System.Windows.Forms.PictureBox picaudio3;
        private System.Windows.Forms.PictureBox picaudio3_disable;
        private System.Windows.Forms.PictureBox picaudio3_off;
        private System.Windows.Forms.PictureBox picaudio3_on;
        private System.Windows.Forms.PictureBox picclose;
        private System.Windows.Forms.PictureBox picclose_disable;
        private System.Windows.Forms.PictureBox picclose_on;
        private System.Windows.Forms.PictureBox picclose_pb;
        private System.Windows.Forms.PictureBox pichot_norm;
        private System.Windows.Forms.PictureBox pichot_norm_on;
        private System.Windows.Forms.PictureBox pichot_norm_pb;
        private System.Windows.Forms.PictureBox pichot_norm_pb_d;
        private System.Windows.Forms.PictureBox pickey_opened;
        private System.Windows.Forms.PictureBox piclogossissa_app_off_w;
        private System.Windows.Forms.PictureBox piclogossissa_app_onpb_w;
        private System.Windows.Forms.PictureBox piclogossissa_app_w;
        private System.Windows.Forms.PictureBox piclooking_norm;
        private System.Windows.Forms.PictureBox piclooking_norm_on;
        private System.Windows.Forms.PictureBox piclooking_norm_pb;
        private System.Windows.Forms.PictureBox piclooking_norm_pb_d;
        private System.Windows.Forms.PictureBox picmagnifier1;
        private System.Windows.Forms.PictureBox picmagnifier1_disabled;
        private System.Windows.Forms.PictureBox picmagnifier1_on;
        private System.Windows.Forms.PictureBox picmagnifier1_pb;
        private System.Windows.Forms.PictureBox picmic_speak;
        private System.Windows.Forms.PictureBox picmic_talk;
        private System.Windows.Forms.PictureBox picmic_talk_speak;
        private System.Windows.Forms.PictureBox picnetwork_bad;
        private System.Windows.Forms.PictureBox picout_disable_pb;
        private System.Windows.Forms.PictureBox picout_on_pb;
        private System.Windows.Forms.PictureBox picout_pb;
        private System.Windows.Forms.PictureBox picout_pressed_pb;
        /// <summary>
        /// Sixteen record-button fields: norm, paus, start and stop, each in a plain, disabled,
        /// over and pb form, declared grouped by action.
        /// </summary>
        private System.Windows.Forms.PictureBox picrec_disabled_button;
        private System.Windows.Forms.PictureBox picrec_norm_button;
        private System.Windows.Forms.PictureBox picrec_norm_over_button;
        private System.Windows.Forms.PictureBox picrec_norm_pb_button;
        private System.Windows.Forms.PictureBox picrec_paus_button;
        private System.Windows.Forms.PictureBox picrec_paus_disabled_button;
        private System.Windows.Forms.PictureBox picrec_paus_over_button;
        private System.Windows.Forms.PictureBox picrec_paus_pb_button;
        private System.Windows.Forms.PictureBox picrec_start_button;
        private System.Windows.Forms.PictureBox picrec_start_disabled_button;
        private System.Windows.Forms.PictureBox picrec_start_over_button;
        private System.Windows.Forms.PictureBox picrec_start_pb_button;
        private System.Windows.Forms.PictureBox picrec_stop_button;
        private System.Windows.Forms.PictureBox picrec_stop_disabled_button;
        private System.Windows.Forms.PictureBox picrec_stop_over_button;
        private System.Windows.Forms.PictureBox picrec_stop_pb_button;
        private System.Windows.Forms.PictureBox picset_pb;
        private System.Windows.Forms.PictureBox picset_pb_dis;
        private System.Windows.Forms.PictureBox picset_pb_onn_pb;
        private System.Windows.Forms.PictureBox picset_pb_onn_pb_pb;
        private System.Windows.Forms.PictureBox picset_pb_onn_pp;
        private System.Windows.Forms.PictureBox picset_pb_onn_pp_dis;
        private System.Windows.Forms.PictureBox picset_pb_onn_pp_pp;
        private System.Windows.Forms.PictureBox picset_pb_onp;
        private System.Windows.Forms.PictureBox picslides;
        private System.Windows.Forms.PictureBox picslides_d;
        private System.Windows.Forms.PictureBox picslides_hover;
        private System.Windows.Forms.PictureBox picslides_mouse;
        private System.Windows.Forms.PictureBox picslides_on;
        private System.Windows.Forms.PictureBox picslides_on_hover;
        private System.Windows.Forms.PictureBox picslides_on_html;
        private System.Windows.Forms.PictureBox picslides_pressed;
        private System.Windows.Forms.PictureBox pictool_repeat;
        private System.Windows.Forms.PictureBox pictool_repeatd;
        private System.Windows.Forms.PictureBox pictool_repeatonn;
        private System.Windows.Forms.PictureBox pictool_repeatonpb;
        private System.Windows.Forms.PictureBox pictool_repeatonpb_d;
        private System.Windows.Forms.PictureBox pictool_repeatonpb_onn;
        private System.Windows.Forms.PictureBox pictool_repeatonpb_p;
        private System.Windows.Forms.PictureBox pictool_repeatp;
        private System.Windows.Forms.PictureBox picwind_microbg;
        private System.Windows.Forms.PictureBox picwind_microbg_disable;
        private System.Windows.Forms.PictureBox picwind_microbg_nof;
        private System.Windows.Forms.PictureBox picwind_microbg_on;
        private System.Windows.Forms.PictureBox picwind_microbg_on_disable;
        private System.Windows.Forms.PictureBox picwind_microbg_on_over;
        private System.Windows.Forms.PictureBox picwind_microbg_on_pressed;
        private System.Windows.Forms.PictureBox picwind_microbg_over;
        private System.Windows.Forms.PictureBox picwind_microbg_pressed;
        /// <summary>
        /// Seven next-button fields; unlike the microbg group above there is no separate
        /// _on_disable form here.
        /// </summary>
        private System.Windows.Forms.PictureBox picwind_next;
        private System.Windows.Forms.PictureBox picwind_next_disable;
        private System.Windows.Forms.PictureBox picwind_next_on;
        private System.Windows.Forms.PictureBox picwind_next_on_over;
        private System.Windows.Forms.PictureBox picwind_next_on_pressed;
        private System.Windows.Forms.PictureBox picwind_next_over;
        private System.Windows.Forms.PictureBox picwind_next_pressed;
        /// <summary>
        /// Puff2 fields for ff, rew, play, pause and stop; ff and rew each have disabled, over and
        /// pressed forms, play has only an over form, and pause and stop have a single field each.
        /// </summary>
        private System.Windows.Forms.PictureBox picwind_puff2_ff;
        private System.Windows.Forms.PictureBox picwind_puff2_ff_disable;
        private System.Windows.Forms.PictureBox picwind_puff2_ff_over;
        private System.Windows.Forms.PictureBox picwind_puff2_ff_pressed;
        private System.Windows.Forms.PictureBox picwind_puff2_pause;
        private System.Windows.Forms.PictureBox picwind_puff2_play;
        private System.Windows.Forms.PictureBox picwind_puff2_play_over;
        private System.Windows.Forms.PictureBox picwind_puff2_rew;
        private System.Windows.Forms.PictureBox picwind_puff2_rew_disable;
        private System.Windows.Forms.PictureBox picwind_puff2_rew_over;
        private System.Windows.Forms.PictureBox picwind_puff2_rew_pressed;
        private System.Windows.Forms.PictureBox picwind_puff2_stop;
        /// <summary>
        /// Eight time fields: c, he, l and r, each paired with a form that adds a trailing d.
        /// </summary>
        private System.Windows.Forms.PictureBox picwind_time_c;
        private System.Windows.Forms.PictureBox picwind_time_cd;
        private System.Windows.Forms.PictureBox picwind_time_he;
        private System.Windows.Forms.PictureBox picwind_time_hed;
        private System.Windows.Forms.PictureBox picwind_time_l;
        private System.Windows.Forms.PictureBox picwind_time_ld;
        private System.Windows.Forms.PictureBox picwind_time_r;
        private System.Windows.Forms.PictureBox picwind_time_rd;
        
        /// <summary>
        /// Set by each constructor after InitializeComponent; being an enum it is never null.
        /// Nothing shown changes it after construction, so it keeps the value chosen when the
        /// control was built.
        /// </summary>
        private AppType appType;
        
        // Constructors
        public BitmapBmpControl(AppType type)
        {
            // Runs before the mode is stored. If it throws, the constructor fails and no control
            // is returned, so callers never see a control with an unset mode.
            this.InitializeComponent();
            // Code reached from InitializeComponent that reads appType still sees the enum's zero
            // value, not this argument. Any AppType value is stored as given, including an integer
            // cast to AppType that names no member, because nothing here checks it.
            appType = type;
        }

        /// <summary>
        /// A public parameterless constructor lets the Windows Forms designer and
        /// Activator.CreateInstance create the control; such instances take AppType.Default.
        /// </summary>
        public BitmapBmpControl()
        {
            // Same order as the other constructor, so both forms behave alike during
            // InitializeComponent.
            this.InitializeComponent();
            // Assigned explicitly because AppType.Default need not be the enum's zero value;
            // without this line the field would keep whatever member has the value zero.
            appType = AppType.Default;
        }
        
        /// <summary>
        /// Part of the standard dispose pattern: disposing is true when called through Dispose() or
        /// by a container, and false when called from the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed objects are released only when disposing is true, because during
            // finalization other managed objects may already have been finalized and must not be
            // touched.
            if (disposing)
            {
                if (components != null)
                {
                    // Disposing the container disposes every component that was added to it, so
                    // those components need no separate cleanup here.
                    components.Dispose();
                }
            }
            // Called outside the if so it runs in both paths; it lets the base control release its
            // window handle and, when disposing is true, dispose its child controls. Leaving it
            // out would skip that cleanup.
            base.Dispose(disposing);
        }
    }
}
#pragma warning restore
