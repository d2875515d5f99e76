/*
 * Serves branded artwork for one product edition from a Windows Forms form whose PictureBoxes each
 * hold one image loaded from the form's resources. A constructor runs InitializeComponent, which
 * creates the boxes and pulls every image from the resource file. It then stores the edition in
 * appType. GetImage switches on a BrandPropertyType and returns the current Image of the matching
 * box. Only the company logo and the player and browser backgrounds also depend on the stored
 * edition. The boxes and appType are all the state this class keeps, and the images live as long
 * as the form does.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Brand;

namespace BitmapsStudy
{
	/// <summary>
	/// This app extracts brandable bitmaps 
  /// from the source code to increase
  /// their grouping ease and decrease 
  /// their visual proliferation..
	/// </summary>
	public class Study : System.Windows.Forms.Form
	{
    /// <summary>
    /// Default is what the parameterless constructor uses. Only Primary, BellavexVoiceAssist and
    /// CyreTec change what GetImage returns.
    /// </summary>
    public enum AppType { Default, Primary, BellavexVoiceAssist, CyreTec };
		
    #region "Boilerplate"
    /// <summary>
    /// Each picture box exists only to hold one branded image loaded from resources. GetImage reads
    /// their Image properties, so a box whose image is removed makes its kind return null.
    /// </summary>
    private System.Windows.Forms.PictureBox picBGChatPlayer;
    private System.Windows.Forms.PictureBox picPlayerLessonBG;
    private System.Windows.Forms.PictureBox picBrowserBackground;
    private System.Windows.Forms.PictureBox picPlayerBG;
    private System.Windows.Forms.PictureBox picBGPlayerAndChat;
    private System.Windows.Forms.PictureBox picBGPlayerOnly;
    private System.Windows.Forms.PictureBox picBGChatOnly;
    /// <summary>
    /// GetImage returns this box's image for two kinds, AppMinimizeDisabled and BGNone, so
    /// replacing its resource changes both at once.
    /// </summary>
    private System.Windows.Forms.PictureBox picAppMinimizeDisabled;
    private System.Windows.Forms.PictureBox picHeadsetLong;
    private System.Windows.Forms.PictureBox picHeadsetShort;
    /// <summary>
    /// Shared logo returned for the CompanyLogo kind whenever the edition is neither CyreTec nor
    /// BellavexVoiceAssist. AutoSize makes the box follow the image's own size, so the designer
    /// size 80x12 only matters until the image loads.
    /// </summary>
    private System.Windows.Forms.PictureBox picCompanyLogo;
    private System.Windows.Forms.PictureBox pictureBox221;
    private System.Windows.Forms.PictureBox pictureBox220;
    private System.Windows.Forms.PictureBox picMinimizeHighlight;
    private System.Windows.Forms.PictureBox picMinimizeDown;
    /// <summary>
    /// GetImage reads this box for both AppCloseDisabled and AppMinimize, so those two kinds hand
    /// out the same Image instance.
    /// </summary>
    private System.Windows.Forms.PictureBox picAppCloseDisabled;
    private System.Windows.Forms.PictureBox picAppCloseHighliht;
    private System.Windows.Forms.PictureBox picAppClosedown;
    private System.Windows.Forms.PictureBox picAppClose;
    private System.Windows.Forms.PictureBox picPlayerDisplayGraphBG;
    private System.Windows.Forms.PictureBox picPlayerDisplayDefaultBG;
    private System.Windows.Forms.PictureBox picBGSpeed;
    private System.Windows.Forms.PictureBox picTeacherControl;
    private System.Windows.Forms.PictureBox picModelStudentColor;
    private System.Windows.Forms.PictureBox picIntercomColor;
    /// <summary>
    /// Each of the seven player button boxes is returned for the BrandPropertyType member with the
    /// same suffix, and the edition never changes which one is chosen.
    /// </summary>
    private System.Windows.Forms.PictureBox picPlayerButtonG;
    private System.Windows.Forms.PictureBox picMessageButtonG;
    private System.Windows.Forms.PictureBox picMessageButtonUD;
    private System.Windows.Forms.PictureBox picMessageButtonUH;
    private System.Windows.Forms.PictureBox picMessageButtonU;
    /// <summary>
    /// The call button boxes use the same seven suffixes as the player buttons and map one to one
    /// in GetImage.
    /// </summary>
    private System.Windows.Forms.PictureBox picCallButtonG;
    private System.Windows.Forms.PictureBox picCallButtonDD;
    private System.Windows.Forms.PictureBox picCallButtonDH;
    private System.Windows.Forms.PictureBox picCallButtonD;
    private System.Windows.Forms.PictureBox picCallButtonUD;
    private System.Windows.Forms.PictureBox picCallButtonUH;
    private System.Windows.Forms.PictureBox picCallButtonU;
    private System.Windows.Forms.PictureBox picPlayerButtonDD;
    private System.Windows.Forms.PictureBox picPlayerButtonDH;
    private System.Windows.Forms.PictureBox picPlayerButtonD;
    private System.Windows.Forms.PictureBox picPlayerButtonUD;
    private System.Windows.Forms.PictureBox picPlayerButtonUH;
    private System.Windows.Forms.PictureBox picPlayerButtonU;
    /// <summary>
    /// The twelve follow status boxes form a grid in the designer layout: Left, Center and Right
    /// columns at x 584, 634 and 684, and Disabled, Normal, Hilit and Active rows at y 496, 520,
    /// 544 and 568. Each box is 50x23, so the columns touch with no gap.
    /// </summary>
    private System.Windows.Forms.PictureBox picFollowStatusLeftDisabled;
    private System.Windows.Forms.PictureBox picFollowStatusLeftNormal;
    private System.Windows.Forms.PictureBox picFollowStatusCenterDisabled;
    private System.Windows.Forms.PictureBox picFollowStatusCenterNormal;
    private System.Windows.Forms.PictureBox picFollowStatusRightDisabled;
    private System.Windows.Forms.PictureBox picFollowStatusRightNormal;
    private System.Windows.Forms.PictureBox picFollowStatusRightHilit;
    private System.Windows.Forms.PictureBox picFollowStatusCenterHilit;
    private System.Windows.Forms.PictureBox picFollowStatusLeftHilit;
    private System.Windows.Forms.PictureBox picFollowStatusRightActive;
    private System.Windows.Forms.PictureBox picFollowStatusCenterActive;
    private System.Windows.Forms.PictureBox picFollowStatusLeftActive;
    private System.Windows.Forms.PictureBox picPlayerTab1;
    /// <summary>
    /// The four tab boxes use AutoSize and zero margin. The designer size of 120x30 gives way to
    /// each image's real size once it loads.
    /// </summary>
    private System.Windows.Forms.PictureBox playerTab1Back;
    private System.Windows.Forms.PictureBox playerTab1Front;
    private System.Windows.Forms.PictureBox playerTab2Back;
    private System.Windows.Forms.PictureBox playerTab2Front;
    /// <summary>
    /// When the edition is Primary, this one picture is returned for both PlayerBG and
    /// BrowserBackground. Its designer size of 359x311 equals picBrowserBackground's, not
    /// picPlayerBG's 359x179.
    /// </summary>
    private System.Windows.Forms.PictureBox pictureBoxBG_Primary;
    private System.Windows.Forms.PictureBox picIvona;
    /// <summary>
    /// Returned for CompanyLogo only when the edition is BellavexVoiceAssist.
    /// </summary>
    private System.Windows.Forms.PictureBox pictureBox1_SVA;
    private System.Windows.Forms.PictureBox picNuance;
    /// <summary>
    /// Returned for CompanyLogo only when the edition is CyreTec.
    /// </summary>
    private System.Windows.Forms.PictureBox pictureBox1_FTE;
    private System.Windows.Forms.PictureBox pictureBox1_Ixvorix;
    /// <summary>
    /// The player buttons background, the status area background and the volume slider each map to
    /// one kind of their own and ignore the edition.
    /// </summary>
    private System.Windows.Forms.PictureBox pictureBoxPlayerButtonsBG;
    private System.Windows.Forms.PictureBox pictureBoxStatusAreaBG;
    private System.Windows.Forms.PictureBox picVolumeSlider;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Set once in a constructor and never changed, so one instance always answers for a single
    /// edition. A different edition needs a new form.
    /// </summary>
    private AppType appType;
    /// <summary>
    /// InitializeComponent must run before appType is read, because GetImage reads images that only
    /// exist after it has run.
    /// </summary>
    public Study(AppType type)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      // No range check is made here. A value cast from an integer outside the named members fails
      // every comparison in GetImage and takes the else branches, so it behaves like Default.
      appType = type;
    }
    /// <summary>
    /// The designer needs a parameterless constructor. It picks Default, which gives the common
    /// logo and backgrounds.
    /// </summary>
    public Study()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      // Default is the enum's first member and so its zero value, which means this assignment
      // matches the field's initial value.
      appType = AppType.Default;
    }
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // When disposing is false, as on the finalizer path, managed members are not touched and
      // only the base call runs.
      if( disposing )
      {
        // InitializeComponent never creates this container, so it stays null here and the check is
        // what keeps disposal from failing.
        if (components != null) 
        {
          components.Dispose ();
        }
      }
      // The picture boxes are in Controls, so the base form disposes them along with their images.
      // Images taken from GetImage should not be used after that.
      base.Dispose( disposing );
    }
    /// <summary>
    /// Every image is read from this form's resources under the key "&lt;control name&gt;.Image".
    /// Renaming a control without renaming its resource entry leaves that picture null. Locations
    /// and sizes only lay out this form and do not change the images returned.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Study));
      this.picBGChatPlayer = new System.Windows.Forms.PictureBox();
      this.picPlayerLessonBG = new System.Windows.Forms.PictureBox();
      this.picBrowserBackground = new System.Windows.Forms.PictureBox();
      this.picPlayerBG = new System.Windows.Forms.PictureBox();
      this.picBGPlayerAndChat = new System.Windows.Forms.PictureBox();
      this.picBGPlayerOnly = new System.Windows.Forms.PictureBox();
      this.picBGChatOnly = new System.Windows.Forms.PictureBox();
      this.picAppMinimizeDisabled = new System.Windows.Forms.PictureBox();
      this.picHeadsetLong = new System.Windows.Forms.PictureBox();
      this.picHeadsetShort = new System.Windows.Forms.PictureBox();
      this.picCompanyLogo = new System.Windows.Forms.PictureBox();
      this.pictureBox221 = new System.Windows.Forms.PictureBox();
      this.pictureBox220 = new System.Windows.Forms.PictureBox();
      this.picMinimizeHighlight = new System.Windows.Forms.PictureBox();
      this.picMinimizeDown = new System.Windows.Forms.PictureBox();
      this.picAppCloseDisabled = new System.Windows.Forms.PictureBox();
      this.picAppCloseHighliht = new System.Windows.Forms.PictureBox();
      this.picAppClosedown = new System.Windows.Forms.PictureBox();
      this.picAppClose = new System.Windows.Forms.PictureBox();
      this.picPlayerDisplayGraphBG = new System.Windows.Forms.PictureBox();
      this.picPlayerDisplayDefaultBG = new System.Windows.Forms.PictureBox();
      this.picBGSpeed = new System.Windows.Forms.PictureBox();
      this.picTeacherControl = new System.Windows.Forms.PictureBox();
      this.picModelStudentColor = new System.Windows.Forms.PictureBox();
      this.picIntercomColor = new System.Windows.Forms.PictureBox();
      this.picPlayerButtonG = new System.Windows.Forms.PictureBox();
      this.picMessageButtonG = new System.Windows.Forms.PictureBox();
      this.picMessageButtonUD = new System.Windows.Forms.PictureBox();
      this.picMessageButtonUH = new System.Windows.Forms.PictureBox();
      this.picMessageButtonU = new System.Windows.Forms.PictureBox();
      this.picCallButtonG = new System.Windows.Forms.PictureBox();
      this.picCallButtonDD = new System.Windows.Forms.PictureBox();
      this.picCallButtonDH = new System.Windows.Forms.PictureBox();
      this.picCallButtonD = new System.Windows.Forms.PictureBox();
      this.picCallButtonUD = new System.Windows.Forms.PictureBox();
      this.picCallButtonUH = new System.Windows.Forms.PictureBox();
      this.picCallButtonU = new System.Windows.Forms.PictureBox();
      this.picPlayerButtonDD = new System.Windows.Forms.PictureBox();
      this.picPlayerButtonDH = new System.Windows.Forms.PictureBox();
      this.picPlayerButtonD = new System.Windows.Forms.PictureBox();
      this.picPlayerButtonUD = new System.Windows.Forms.PictureBox();
      this.picPlayerButtonUH = new System.Windows.Forms.PictureBox();
      this.picPlayerButtonU = new System.Windows.Forms.PictureBox();
      this.picFollowStatusLeftDisabled = new System.Windows.Forms.PictureBox();
      this.picFollowStatusLeftNormal = new System.Windows.Forms.PictureBox();
      this.picFollowStatusCenterDisabled = new System.Windows.Forms.PictureBox();
      this.picFollowStatusCenterNormal = new System.Windows.Forms.PictureBox();
      this.picFollowStatusRightDisabled = new System.Windows.Forms.PictureBox();
      this.picFollowStatusRightNormal = new System.Windows.Forms.PictureBox();
      this.picFollowStatusRightHilit = new System.Windows.Forms.PictureBox();
      this.picFollowStatusCenterHilit = new System.Windows.Forms.PictureBox();
      this.picFollowStatusLeftHilit = new System.Windows.Forms.PictureBox();
      this.picFollowStatusRightActive = new System.Windows.Forms.PictureBox();
      this.picFollowStatusCenterActive = new System.Windows.Forms.PictureBox();
      this.picFollowStatusLeftActive = new System.Windows.Forms.PictureBox();
      this.picPlayerTab1 = new System.Windows.Forms.PictureBox();
      this.playerTab1Back = new System.Windows.Forms.PictureBox();
      this.playerTab1Front = new System.Windows.Forms.PictureBox();
      this.playerTab2Back = new System.Windows.Forms.PictureBox();
      this.playerTab2Front = new System.Windows.Forms.PictureBox();
      this.picIvona = new System.Windows.Forms.PictureBox();
      this.pictureBoxBG_Primary = new System.Windows.Forms.PictureBox();
      this.pictureBox1_SVA = new System.Windows.Forms.PictureBox();
      this.picNuance = new System.Windows.Forms.PictureBox();
      this.pictureBox1_FTE = new System.Windows.Forms.PictureBox();
      this.pictureBox1_Ixvorix = new System.Windows.Forms.PictureBox();
      this.pictureBoxPlayerButtonsBG = new System.Windows.Forms.PictureBox();
      this.pictureBoxStatusAreaBG = new System.Windows.Forms.PictureBox();
      this.picVolumeSlider = new System.Windows.Forms.PictureBox();
      ((System.ComponentModel.ISupportInitialize)(this.picBGChatPlayer)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerLessonBG)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBrowserBackground)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerBG)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBGPlayerAndChat)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBGPlayerOnly)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBGChatOnly)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picAppMinimizeDisabled)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picHeadsetLong)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picHeadsetShort)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picCompanyLogo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox221)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox220)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picMinimizeHighlight)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picMinimizeDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picAppCloseDisabled)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picAppCloseHighliht)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picAppClosedown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picAppClose)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerDisplayGraphBG)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerDisplayDefaultBG)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBGSpeed)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picTeacherControl)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picModelStudentColor)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picIntercomColor)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerButtonG)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picMessageButtonG)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picMessageButtonUD)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picMessageButtonUH)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picMessageButtonU)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picCallButtonG)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picCallButtonDD)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picCallButtonDH)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picCallButtonD)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picCallButtonUD)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picCallButtonUH)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picCallButtonU)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerButtonDD)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerButtonDH)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerButtonD)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerButtonUD)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerButtonUH)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerButtonU)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusLeftDisabled)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusLeftNormal)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusCenterDisabled)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusCenterNormal)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusRightDisabled)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusRightNormal)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusRightHilit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusCenterHilit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusLeftHilit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusRightActive)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusCenterActive)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusLeftActive)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerTab1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.playerTab1Back)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.playerTab1Front)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.playerTab2Back)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.playerTab2Front)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picIvona)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBG_Primary)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1_SVA)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picNuance)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1_FTE)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1_Ixvorix)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPlayerButtonsBG)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStatusAreaBG)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picVolumeSlider)).BeginInit();
      this.SuspendLayout();
      // 
      // picBGChatPlayer
      // 
      this.picBGChatPlayer.Image = ((System.Drawing.Image)(resources.GetObject("picBGChatPlayer.Image")));
      this.picBGChatPlayer.Location = new System.Drawing.Point(584, 610);
      this.picBGChatPlayer.Name = "picBGChatPlayer";
      this.picBGChatPlayer.Size = new System.Drawing.Size(359, 220);
      this.picBGChatPlayer.TabIndex = 265;
      this.picBGChatPlayer.TabStop = false;
      // 
      // picPlayerLessonBG
      // 
      this.picPlayerLessonBG.Image = ((System.Drawing.Image)(resources.GetObject("picPlayerLessonBG.Image")));
      this.picPlayerLessonBG.Location = new System.Drawing.Point(1308, 710);
      this.picPlayerLessonBG.Name = "picPlayerLessonBG";
      this.picPlayerLessonBG.Size = new System.Drawing.Size(359, 92);
      this.picPlayerLessonBG.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.picPlayerLessonBG.TabIndex = 264;
      this.picPlayerLessonBG.TabStop = false;
      // 
      // picBrowserBackground
      // 
      this.picBrowserBackground.Image = ((System.Drawing.Image)(resources.GetObject("picBrowserBackground.Image")));
      this.picBrowserBackground.Location = new System.Drawing.Point(1673, 496);
      this.picBrowserBackground.Name = "picBrowserBackground";
      this.picBrowserBackground.Size = new System.Drawing.Size(359, 311);
      this.picBrowserBackground.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.picBrowserBackground.TabIndex = 263;
      this.picBrowserBackground.TabStop = false;
      // 
      // picPlayerBG
      // 
      this.picPlayerBG.Image = ((System.Drawing.Image)(resources.GetObject("picPlayerBG.Image")));
      this.picPlayerBG.Location = new System.Drawing.Point(1308, 496);
      this.picPlayerBG.Name = "picPlayerBG";
      this.picPlayerBG.Size = new System.Drawing.Size(359, 179);
      this.picPlayerBG.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.picPlayerBG.TabIndex = 262;
      this.picPlayerBG.TabStop = false;
      // 
      // picBGPlayerAndChat
      // 
      this.picBGPlayerAndChat.Image = ((System.Drawing.Image)(resources.GetObject("picBGPlayerAndChat.Image")));
      this.picBGPlayerAndChat.Location = new System.Drawing.Point(12, 24);
      this.picBGPlayerAndChat.Name = "picBGPlayerAndChat";
      this.picBGPlayerAndChat.Size = new System.Drawing.Size(555, 602);
      this.picBGPlayerAndChat.TabIndex = 261;
      this.picBGPlayerAndChat.TabStop = false;
      // 
      // picBGPlayerOnly
      // 
      this.picBGPlayerOnly.Image = ((System.Drawing.Image)(resources.GetObject("picBGPlayerOnly.Image")));
      this.picBGPlayerOnly.Location = new System.Drawing.Point(23, 40);
      this.picBGPlayerOnly.Name = "picBGPlayerOnly";
      this.picBGPlayerOnly.Size = new System.Drawing.Size(555, 380);
      this.picBGPlayerOnly.TabIndex = 260;
      this.picBGPlayerOnly.TabStop = false;
      // 
      // picBGChatOnly
      // 
      this.picBGChatOnly.Image = ((System.Drawing.Image)(resources.GetObject("picBGChatOnly.Image")));
      this.picBGChatOnly.Location = new System.Drawing.Point(39, 56);
      this.picBGChatOnly.Name = "picBGChatOnly";
      this.picBGChatOnly.Size = new System.Drawing.Size(555, 290);
      this.picBGChatOnly.TabIndex = 259;
      this.picBGChatOnly.TabStop = false;
      // 
      // picAppMinimizeDisabled
      // 
      this.picAppMinimizeDisabled.Image = ((System.Drawing.Image)(resources.GetObject("picAppMinimizeDisabled.Image")));
      this.picAppMinimizeDisabled.Location = new System.Drawing.Point(57, 74);
      this.picAppMinimizeDisabled.Name = "picAppMinimizeDisabled";
      this.picAppMinimizeDisabled.Size = new System.Drawing.Size(190, 290);
      this.picAppMinimizeDisabled.TabIndex = 258;
      this.picAppMinimizeDisabled.TabStop = false;
      // 
      // picHeadsetLong
      // 
      this.picHeadsetLong.Image = ((System.Drawing.Image)(resources.GetObject("picHeadsetLong.Image")));
      this.picHeadsetLong.Location = new System.Drawing.Point(584, 56);
      this.picHeadsetLong.Name = "picHeadsetLong";
      this.picHeadsetLong.Size = new System.Drawing.Size(555, 30);
      this.picHeadsetLong.TabIndex = 268;
      this.picHeadsetLong.TabStop = false;
      // 
      // picHeadsetShort
      // 
      this.picHeadsetShort.Image = ((System.Drawing.Image)(resources.GetObject("picHeadsetShort.Image")));
      this.picHeadsetShort.Location = new System.Drawing.Point(584, 24);
      this.picHeadsetShort.Name = "picHeadsetShort";
      this.picHeadsetShort.Size = new System.Drawing.Size(192, 30);
      this.picHeadsetShort.TabIndex = 267;
      this.picHeadsetShort.TabStop = false;
      // 
      // picCompanyLogo
      // 
      this.picCompanyLogo.Image = ((System.Drawing.Image)(resources.GetObject("picCompanyLogo.Image")));
      this.picCompanyLogo.Location = new System.Drawing.Point(584, 0);
      this.picCompanyLogo.Name = "picCompanyLogo";
      this.picCompanyLogo.Size = new System.Drawing.Size(80, 12);
      this.picCompanyLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.picCompanyLogo.TabIndex = 266;
      this.picCompanyLogo.TabStop = false;
      // 
      // pictureBox221
      // 
      this.pictureBox221.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox221.Image")));
      this.pictureBox221.Location = new System.Drawing.Point(704, 96);
      this.pictureBox221.Name = "pictureBox221";
      this.pictureBox221.Size = new System.Drawing.Size(11, 10);
      this.pictureBox221.TabIndex = 520;
      this.pictureBox221.TabStop = false;
      // 
      // pictureBox220
      // 
      this.pictureBox220.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox220.Image")));
      this.pictureBox220.Location = new System.Drawing.Point(632, 96);
      this.pictureBox220.Name = "pictureBox220";
      this.pictureBox220.Size = new System.Drawing.Size(11, 10);
      this.pictureBox220.TabIndex = 519;
      this.pictureBox220.TabStop = false;
      // 
      // picMinimizeHighlight
      // 
      this.picMinimizeHighlight.Image = ((System.Drawing.Image)(resources.GetObject("picMinimizeHighlight.Image")));
      this.picMinimizeHighlight.Location = new System.Drawing.Point(688, 96);
      this.picMinimizeHighlight.Name = "picMinimizeHighlight";
      this.picMinimizeHighlight.Size = new System.Drawing.Size(11, 10);
      this.picMinimizeHighlight.TabIndex = 518;
      this.picMinimizeHighlight.TabStop = false;
      // 
      // picMinimizeDown
      // 
      this.picMinimizeDown.Image = ((System.Drawing.Image)(resources.GetObject("picMinimizeDown.Image")));
      this.picMinimizeDown.Location = new System.Drawing.Point(672, 96);
      this.picMinimizeDown.Name = "picMinimizeDown";
      this.picMinimizeDown.Size = new System.Drawing.Size(11, 10);
      this.picMinimizeDown.TabIndex = 517;
      this.picMinimizeDown.TabStop = false;
      // 
      // picAppCloseDisabled
      // 
      this.picAppCloseDisabled.Image = ((System.Drawing.Image)(resources.GetObject("picAppCloseDisabled.Image")));
      this.picAppCloseDisabled.Location = new System.Drawing.Point(656, 96);
      this.picAppCloseDisabled.Name = "picAppCloseDisabled";
      this.picAppCloseDisabled.Size = new System.Drawing.Size(11, 10);
      this.picAppCloseDisabled.TabIndex = 516;
      this.picAppCloseDisabled.TabStop = false;
      // 
      // picAppCloseHighliht
      // 
      this.picAppCloseHighliht.Image = ((System.Drawing.Image)(resources.GetObject("picAppCloseHighliht.Image")));
      this.picAppCloseHighliht.Location = new System.Drawing.Point(616, 96);
      this.picAppCloseHighliht.Name = "picAppCloseHighliht";
      this.picAppCloseHighliht.Size = new System.Drawing.Size(11, 10);
      this.picAppCloseHighliht.TabIndex = 515;
      this.picAppCloseHighliht.TabStop = false;
      // 
      // picAppClosedown
      // 
      this.picAppClosedown.Image = ((System.Drawing.Image)(resources.GetObject("picAppClosedown.Image")));
      this.picAppClosedown.Location = new System.Drawing.Point(600, 96);
      this.picAppClosedown.Name = "picAppClosedown";
      this.picAppClosedown.Size = new System.Drawing.Size(11, 10);
      this.picAppClosedown.TabIndex = 514;
      this.picAppClosedown.TabStop = false;
      // 
      // picAppClose
      // 
      this.picAppClose.Image = ((System.Drawing.Image)(resources.GetObject("picAppClose.Image")));
      this.picAppClose.Location = new System.Drawing.Point(584, 96);
      this.picAppClose.Name = "picAppClose";
      this.picAppClose.Size = new System.Drawing.Size(11, 10);
      this.picAppClose.TabIndex = 513;
      this.picAppClose.TabStop = false;
      // 
      // picPlayerDisplayGraphBG
      // 
      this.picPlayerDisplayGraphBG.Image = ((System.Drawing.Image)(resources.GetObject("picPlayerDisplayGraphBG.Image")));
      this.picPlayerDisplayGraphBG.Location = new System.Drawing.Point(1689, 531);
      this.picPlayerDisplayGraphBG.Name = "picPlayerDisplayGraphBG";
      this.picPlayerDisplayGraphBG.Size = new System.Drawing.Size(326, 124);
      this.picPlayerDisplayGraphBG.TabIndex = 614;
      this.picPlayerDisplayGraphBG.TabStop = false;
      // 
      // picPlayerDisplayDefaultBG
      // 
      this.picPlayerDisplayDefaultBG.Image = ((System.Drawing.Image)(resources.GetObject("picPlayerDisplayDefaultBG.Image")));
      this.picPlayerDisplayDefaultBG.Location = new System.Drawing.Point(1326, 531);
      this.picPlayerDisplayDefaultBG.Name = "picPlayerDisplayDefaultBG";
      this.picPlayerDisplayDefaultBG.Size = new System.Drawing.Size(326, 124);
      this.picPlayerDisplayDefaultBG.TabIndex = 613;
      this.picPlayerDisplayDefaultBG.TabStop = false;
      // 
      // picBGSpeed
      // 
      this.picBGSpeed.Image = ((System.Drawing.Image)(resources.GetObject("picBGSpeed.Image")));
      this.picBGSpeed.Location = new System.Drawing.Point(584, 272);
      this.picBGSpeed.Name = "picBGSpeed";
      this.picBGSpeed.Size = new System.Drawing.Size(359, 24);
      this.picBGSpeed.TabIndex = 615;
      this.picBGSpeed.TabStop = false;
      // 
      // picTeacherControl
      // 
      this.picTeacherControl.Image = ((System.Drawing.Image)(resources.GetObject("picTeacherControl.Image")));
      this.picTeacherControl.Location = new System.Drawing.Point(648, 304);
      this.picTeacherControl.Name = "picTeacherControl";
      this.picTeacherControl.Size = new System.Drawing.Size(20, 23);
      this.picTeacherControl.TabIndex = 621;
      this.picTeacherControl.TabStop = false;
      // 
      // picModelStudentColor
      // 
      this.picModelStudentColor.Image = ((System.Drawing.Image)(resources.GetObject("picModelStudentColor.Image")));
      this.picModelStudentColor.Location = new System.Drawing.Point(616, 304);
      this.picModelStudentColor.Name = "picModelStudentColor";
      this.picModelStudentColor.Size = new System.Drawing.Size(28, 21);
      this.picModelStudentColor.TabIndex = 620;
      this.picModelStudentColor.TabStop = false;
      // 
      // picIntercomColor
      // 
      this.picIntercomColor.Image = ((System.Drawing.Image)(resources.GetObject("picIntercomColor.Image")));
      this.picIntercomColor.Location = new System.Drawing.Point(584, 304);
      this.picIntercomColor.Name = "picIntercomColor";
      this.picIntercomColor.Size = new System.Drawing.Size(28, 21);
      this.picIntercomColor.TabIndex = 619;
      this.picIntercomColor.TabStop = false;
      // 
      // picPlayerButtonG
      // 
      this.picPlayerButtonG.Image = ((System.Drawing.Image)(resources.GetObject("picPlayerButtonG.Image")));
      this.picPlayerButtonG.Location = new System.Drawing.Point(584, 472);
      this.picPlayerButtonG.Name = "picPlayerButtonG";
      this.picPlayerButtonG.Size = new System.Drawing.Size(150, 24);
      this.picPlayerButtonG.TabIndex = 639;
      this.picPlayerButtonG.TabStop = false;
      // 
      // picMessageButtonG
      // 
      this.picMessageButtonG.Image = ((System.Drawing.Image)(resources.GetObject("picMessageButtonG.Image")));
      this.picMessageButtonG.Location = new System.Drawing.Point(864, 472);
      this.picMessageButtonG.Name = "picMessageButtonG";
      this.picMessageButtonG.Size = new System.Drawing.Size(23, 23);
      this.picMessageButtonG.TabIndex = 638;
      this.picMessageButtonG.TabStop = false;
      // 
      // picMessageButtonUD
      // 
      this.picMessageButtonUD.Image = ((System.Drawing.Image)(resources.GetObject("picMessageButtonUD.Image")));
      this.picMessageButtonUD.Location = new System.Drawing.Point(864, 376);
      this.picMessageButtonUD.Name = "picMessageButtonUD";
      this.picMessageButtonUD.Size = new System.Drawing.Size(23, 23);
      this.picMessageButtonUD.TabIndex = 637;
      this.picMessageButtonUD.TabStop = false;
      // 
      // picMessageButtonUH
      // 
      this.picMessageButtonUH.Image = ((System.Drawing.Image)(resources.GetObject("picMessageButtonUH.Image")));
      this.picMessageButtonUH.Location = new System.Drawing.Point(864, 352);
      this.picMessageButtonUH.Name = "picMessageButtonUH";
      this.picMessageButtonUH.Size = new System.Drawing.Size(23, 23);
      this.picMessageButtonUH.TabIndex = 636;
      this.picMessageButtonUH.TabStop = false;
      // 
      // picMessageButtonU
      // 
      this.picMessageButtonU.Image = ((System.Drawing.Image)(resources.GetObject("picMessageButtonU.Image")));
      this.picMessageButtonU.Location = new System.Drawing.Point(864, 328);
      this.picMessageButtonU.Name = "picMessageButtonU";
      this.picMessageButtonU.Size = new System.Drawing.Size(23, 23);
      this.picMessageButtonU.TabIndex = 635;
      this.picMessageButtonU.TabStop = false;
      // 
      // picCallButtonG
      // 
      this.picCallButtonG.Image = ((System.Drawing.Image)(resources.GetObject("picCallButtonG.Image")));
      this.picCallButtonG.Location = new System.Drawing.Point(736, 472);
      this.picCallButtonG.Name = "picCallButtonG";
      this.picCallButtonG.Size = new System.Drawing.Size(127, 23);
      this.picCallButtonG.TabIndex = 634;
      this.picCallButtonG.TabStop = false;
      // 
      // picCallButtonDD
      // 
      this.picCallButtonDD.Image = ((System.Drawing.Image)(resources.GetObject("picCallButtonDD.Image")));
      this.picCallButtonDD.Location = new System.Drawing.Point(736, 448);
      this.picCallButtonDD.Name = "picCallButtonDD";
      this.picCallButtonDD.Size = new System.Drawing.Size(127, 23);
      this.picCallButtonDD.TabIndex = 633;
      this.picCallButtonDD.TabStop = false;
      // 
      // picCallButtonDH
      // 
      this.picCallButtonDH.Image = ((System.Drawing.Image)(resources.GetObject("picCallButtonDH.Image")));
      this.picCallButtonDH.Location = new System.Drawing.Point(736, 424);
      this.picCallButtonDH.Name = "picCallButtonDH";
      this.picCallButtonDH.Size = new System.Drawing.Size(127, 23);
      this.picCallButtonDH.TabIndex = 632;
      this.picCallButtonDH.TabStop = false;
      // 
      // picCallButtonD
      // 
      this.picCallButtonD.Image = ((System.Drawing.Image)(resources.GetObject("picCallButtonD.Image")));
      this.picCallButtonD.Location = new System.Drawing.Point(736, 400);
      this.picCallButtonD.Name = "picCallButtonD";
      this.picCallButtonD.Size = new System.Drawing.Size(127, 23);
      this.picCallButtonD.TabIndex = 631;
      this.picCallButtonD.TabStop = false;
      // 
      // picCallButtonUD
      // 
      this.picCallButtonUD.Image = ((System.Drawing.Image)(resources.GetObject("picCallButtonUD.Image")));
      this.picCallButtonUD.Location = new System.Drawing.Point(736, 376);
      this.picCallButtonUD.Name = "picCallButtonUD";
      this.picCallButtonUD.Size = new System.Drawing.Size(127, 23);
      this.picCallButtonUD.TabIndex = 630;
      this.picCallButtonUD.TabStop = false;
      // 
      // picCallButtonUH
      // 
      this.picCallButtonUH.Image = ((System.Drawing.Image)(resources.GetObject("picCallButtonUH.Image")));
      this.picCallButtonUH.Location = new System.Drawing.Point(736, 352);
      this.picCallButtonUH.Name = "picCallButtonUH";
      this.picCallButtonUH.Size = new System.Drawing.Size(127, 23);
      this.picCallButtonUH.TabIndex = 629;
      this.picCallButtonUH.TabStop = false;
      // 
      // picCallButtonU
      // 
      this.picCallButtonU.Image = ((System.Drawing.Image)(resources.GetObject("picCallButtonU.Image")));
      this.picCallButtonU.Location = new System.Drawing.Point(736, 328);
      this.picCallButtonU.Name = "picCallButtonU";
      this.picCallButtonU.Size = new System.Drawing.Size(127, 23);
      this.picCallButtonU.TabIndex = 628;
      this.picCallButtonU.TabStop = false;
      // 
      // picPlayerButtonDD
      // 
      this.picPlayerButtonDD.Image = ((System.Drawing.Image)(resources.GetObject("picPlayerButtonDD.Image")));
      this.picPlayerButtonDD.Location = new System.Drawing.Point(584, 448);
      this.picPlayerButtonDD.Name = "picPlayerButtonDD";
      this.picPlayerButtonDD.Size = new System.Drawing.Size(150, 24);
      this.picPlayerButtonDD.TabIndex = 627;
      this.picPlayerButtonDD.TabStop = false;
      // 
      // picPlayerButtonDH
      // 
      this.picPlayerButtonDH.Image = ((System.Drawing.Image)(resources.GetObject("picPlayerButtonDH.Image")));
      this.picPlayerButtonDH.Location = new System.Drawing.Point(584, 424);
      this.picPlayerButtonDH.Name = "picPlayerButtonDH";
      this.picPlayerButtonDH.Size = new System.Drawing.Size(150, 24);
      this.picPlayerButtonDH.TabIndex = 626;
      this.picPlayerButtonDH.TabStop = false;
      // 
      // picPlayerButtonD
      // 
      this.picPlayerButtonD.Image = ((System.Drawing.Image)(resources.GetObject("picPlayerButtonD.Image")));
      this.picPlayerButtonD.Location = new System.Drawing.Point(584, 400);
      this.picPlayerButtonD.Name = "picPlayerButtonD";
      this.picPlayerButtonD.Size = new System.Drawing.Size(150, 24);
      this.picPlayerButtonD.TabIndex = 625;
      this.picPlayerButtonD.TabStop = false;
      // 
      // picPlayerButtonUD
      // 
      this.picPlayerButtonUD.Image = ((System.Drawing.Image)(resources.GetObject("picPlayerButtonUD.Image")));
      this.picPlayerButtonUD.Location = new System.Drawing.Point(584, 375);
      this.picPlayerButtonUD.Name = "picPlayerButtonUD";
      this.picPlayerButtonUD.Size = new System.Drawing.Size(150, 24);
      this.picPlayerButtonUD.TabIndex = 624;
      this.picPlayerButtonUD.TabStop = false;
      // 
      // picPlayerButtonUH
      // 
      this.picPlayerButtonUH.Image = ((System.Drawing.Image)(resources.GetObject("picPlayerButtonUH.Image")));
      this.picPlayerButtonUH.Location = new System.Drawing.Point(584, 352);
      this.picPlayerButtonUH.Name = "picPlayerButtonUH";
      this.picPlayerButtonUH.Size = new System.Drawing.Size(150, 24);
      this.picPlayerButtonUH.TabIndex = 623;
      this.picPlayerButtonUH.TabStop = false;
      // 
      // picPlayerButtonU
      // 
      this.picPlayerButtonU.Image = ((System.Drawing.Image)(resources.GetObject("picPlayerButtonU.Image")));
      this.picPlayerButtonU.Location = new System.Drawing.Point(584, 328);
      this.picPlayerButtonU.Name = "picPlayerButtonU";
      this.picPlayerButtonU.Size = new System.Drawing.Size(150, 24);
      this.picPlayerButtonU.TabIndex = 622;
      this.picPlayerButtonU.TabStop = false;
      // 
      // picFollowStatusLeftDisabled
      // 
      this.picFollowStatusLeftDisabled.Image = ((System.Drawing.Image)(resources.GetObject("picFollowStatusLeftDisabled.Image")));
      this.picFollowStatusLeftDisabled.Location = new System.Drawing.Point(584, 496);
      this.picFollowStatusLeftDisabled.Name = "picFollowStatusLeftDisabled";
      this.picFollowStatusLeftDisabled.Size = new System.Drawing.Size(50, 23);
      this.picFollowStatusLeftDisabled.TabIndex = 640;
      this.picFollowStatusLeftDisabled.TabStop = false;
      // 
      // picFollowStatusLeftNormal
      // 
      this.picFollowStatusLeftNormal.Image = ((System.Drawing.Image)(resources.GetObject("picFollowStatusLeftNormal.Image")));
      this.picFollowStatusLeftNormal.Location = new System.Drawing.Point(584, 520);
      this.picFollowStatusLeftNormal.Name = "picFollowStatusLeftNormal";
      this.picFollowStatusLeftNormal.Size = new System.Drawing.Size(50, 23);
      this.picFollowStatusLeftNormal.TabIndex = 641;
      this.picFollowStatusLeftNormal.TabStop = false;
      // 
      // picFollowStatusCenterDisabled
      // 
      this.picFollowStatusCenterDisabled.Image = ((System.Drawing.Image)(resources.GetObject("picFollowStatusCenterDisabled.Image")));
      this.picFollowStatusCenterDisabled.Location = new System.Drawing.Point(634, 496);
      this.picFollowStatusCenterDisabled.Name = "picFollowStatusCenterDisabled";
      this.picFollowStatusCenterDisabled.Size = new System.Drawing.Size(50, 23);
      this.picFollowStatusCenterDisabled.TabIndex = 642;
      this.picFollowStatusCenterDisabled.TabStop = false;
      // 
      // picFollowStatusCenterNormal
      // 
      this.picFollowStatusCenterNormal.Image = ((System.Drawing.Image)(resources.GetObject("picFollowStatusCenterNormal.Image")));
      this.picFollowStatusCenterNormal.Location = new System.Drawing.Point(634, 520);
      this.picFollowStatusCenterNormal.Name = "picFollowStatusCenterNormal";
      this.picFollowStatusCenterNormal.Size = new System.Drawing.Size(50, 23);
      this.picFollowStatusCenterNormal.TabIndex = 643;
      this.picFollowStatusCenterNormal.TabStop = false;
      // 
      // picFollowStatusRightDisabled
      // 
      this.picFollowStatusRightDisabled.Image = ((System.Drawing.Image)(resources.GetObject("picFollowStatusRightDisabled.Image")));
      this.picFollowStatusRightDisabled.Location = new System.Drawing.Point(684, 496);
      this.picFollowStatusRightDisabled.Name = "picFollowStatusRightDisabled";
      this.picFollowStatusRightDisabled.Size = new System.Drawing.Size(50, 23);
      this.picFollowStatusRightDisabled.TabIndex = 644;
      this.picFollowStatusRightDisabled.TabStop = false;
      // 
      // picFollowStatusRightNormal
      // 
      this.picFollowStatusRightNormal.Image = ((System.Drawing.Image)(resources.GetObject("picFollowStatusRightNormal.Image")));
      this.picFollowStatusRightNormal.Location = new System.Drawing.Point(684, 520);
      this.picFollowStatusRightNormal.Name = "picFollowStatusRightNormal";
      this.picFollowStatusRightNormal.Size = new System.Drawing.Size(50, 23);
      this.picFollowStatusRightNormal.TabIndex = 645;
      this.picFollowStatusRightNormal.TabStop = false;
      // 
      // picFollowStatusRightHilit
      // 
      this.picFollowStatusRightHilit.Image = ((System.Drawing.Image)(resources.GetObject("picFollowStatusRightHilit.Image")));
      this.picFollowStatusRightHilit.Location = new System.Drawing.Point(684, 544);
      this.picFollowStatusRightHilit.Name = "picFollowStatusRightHilit";
      this.picFollowStatusRightHilit.Size = new System.Drawing.Size(50, 23);
      this.picFollowStatusRightHilit.TabIndex = 648;
      this.picFollowStatusRightHilit.TabStop = false;
      // 
      // picFollowStatusCenterHilit
      // 
      this.picFollowStatusCenterHilit.Image = ((System.Drawing.Image)(resources.GetObject("picFollowStatusCenterHilit.Image")));
      this.picFollowStatusCenterHilit.Location = new System.Drawing.Point(634, 544);
      this.picFollowStatusCenterHilit.Name = "picFollowStatusCenterHilit";
      this.picFollowStatusCenterHilit.Size = new System.Drawing.Size(50, 23);
      this.picFollowStatusCenterHilit.TabIndex = 647;
      this.picFollowStatusCenterHilit.TabStop = false;
      // 
      // picFollowStatusLeftHilit
      // 
      this.picFollowStatusLeftHilit.Image = ((System.Drawing.Image)(resources.GetObject("picFollowStatusLeftHilit.Image")));
      this.picFollowStatusLeftHilit.Location = new System.Drawing.Point(584, 544);
      this.picFollowStatusLeftHilit.Name = "picFollowStatusLeftHilit";
      this.picFollowStatusLeftHilit.Size = new System.Drawing.Size(50, 23);
      this.picFollowStatusLeftHilit.TabIndex = 646;
      this.picFollowStatusLeftHilit.TabStop = false;
      // 
      // picFollowStatusRightActive
      // 
      this.picFollowStatusRightActive.Image = ((System.Drawing.Image)(resources.GetObject("picFollowStatusRightActive.Image")));
      this.picFollowStatusRightActive.Location = new System.Drawing.Point(684, 568);
      this.picFollowStatusRightActive.Name = "picFollowStatusRightActive";
      this.picFollowStatusRightActive.Size = new System.Drawing.Size(50, 23);
      this.picFollowStatusRightActive.TabIndex = 651;
      this.picFollowStatusRightActive.TabStop = false;
      // 
      // picFollowStatusCenterActive
      // 
      this.picFollowStatusCenterActive.Image = ((System.Drawing.Image)(resources.GetObject("picFollowStatusCenterActive.Image")));
      this.picFollowStatusCenterActive.Location = new System.Drawing.Point(634, 568);
      this.picFollowStatusCenterActive.Name = "picFollowStatusCenterActive";
      this.picFollowStatusCenterActive.Size = new System.Drawing.Size(50, 23);
      this.picFollowStatusCenterActive.TabIndex = 650;
      this.picFollowStatusCenterActive.TabStop = false;
      // 
      // picFollowStatusLeftActive
      // 
      this.picFollowStatusLeftActive.Image = ((System.Drawing.Image)(resources.GetObject("picFollowStatusLeftActive.Image")));
      this.picFollowStatusLeftActive.Location = new System.Drawing.Point(584, 568);
      this.picFollowStatusLeftActive.Name = "picFollowStatusLeftActive";
      this.picFollowStatusLeftActive.Size = new System.Drawing.Size(50, 23);
      this.picFollowStatusLeftActive.TabIndex = 649;
      this.picFollowStatusLeftActive.TabStop = false;
      // 
      // picPlayerTab1
      // 
      this.picPlayerTab1.Location = new System.Drawing.Point(743, 491);
      this.picPlayerTab1.Name = "picPlayerTab1";
      this.picPlayerTab1.Size = new System.Drawing.Size(120, 28);
      this.picPlayerTab1.TabIndex = 656;
      this.picPlayerTab1.TabStop = false;
      // 
      // playerTab1Back
      // 
      this.playerTab1Back.Image = ((System.Drawing.Image)(resources.GetObject("playerTab1Back.Image")));
      this.playerTab1Back.Location = new System.Drawing.Point(1792, 472);
      this.playerTab1Back.Margin = new System.Windows.Forms.Padding(0);
      this.playerTab1Back.Name = "playerTab1Back";
      this.playerTab1Back.Size = new System.Drawing.Size(120, 30);
      this.playerTab1Back.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.playerTab1Back.TabIndex = 660;
      this.playerTab1Back.TabStop = false;
      // 
      // playerTab1Front
      // 
      this.playerTab1Front.Image = ((System.Drawing.Image)(resources.GetObject("playerTab1Front.Image")));
      this.playerTab1Front.Location = new System.Drawing.Point(1427, 472);
      this.playerTab1Front.Margin = new System.Windows.Forms.Padding(0);
      this.playerTab1Front.Name = "playerTab1Front";
      this.playerTab1Front.Size = new System.Drawing.Size(120, 30);
      this.playerTab1Front.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.playerTab1Front.TabIndex = 661;
      this.playerTab1Front.TabStop = false;
      // 
      // playerTab2Back
      // 
      this.playerTab2Back.Image = ((System.Drawing.Image)(resources.GetObject("playerTab2Back.Image")));
      this.playerTab2Back.Location = new System.Drawing.Point(1547, 472);
      this.playerTab2Back.Margin = new System.Windows.Forms.Padding(0);
      this.playerTab2Back.Name = "playerTab2Back";
      this.playerTab2Back.Size = new System.Drawing.Size(120, 30);
      this.playerTab2Back.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.playerTab2Back.TabIndex = 662;
      this.playerTab2Back.TabStop = false;
      // 
      // playerTab2Front
      // 
      this.playerTab2Front.Image = ((System.Drawing.Image)(resources.GetObject("playerTab2Front.Image")));
      this.playerTab2Front.Location = new System.Drawing.Point(1912, 472);
      this.playerTab2Front.Margin = new System.Windows.Forms.Padding(0);
      this.playerTab2Front.Name = "playerTab2Front";
      this.playerTab2Front.Size = new System.Drawing.Size(120, 30);
      this.playerTab2Front.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.playerTab2Front.TabIndex = 663;
      this.playerTab2Front.TabStop = false;
      // 
      // picIvona
      // 
      this.picIvona.Image = ((System.Drawing.Image)(resources.GetObject("picIvona.Image")));
      this.picIvona.Location = new System.Drawing.Point(1135, 0);
      this.picIvona.Name = "picIvona";
      this.picIvona.Size = new System.Drawing.Size(81, 26);
      this.picIvona.TabIndex = 265;
      this.picIvona.TabStop = false;
      // 
      // pictureBoxBG_Primary
      // 
      this.pictureBoxBG_Primary.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxBG_Primary.Image")));
      this.pictureBoxBG_Primary.Location = new System.Drawing.Point(484, 673);
      this.pictureBoxBG_Primary.Name = "pictureBoxBG_Primary";
      this.pictureBoxBG_Primary.Size = new System.Drawing.Size(359, 311);
      this.pictureBoxBG_Primary.TabIndex = 664;
      this.pictureBoxBG_Primary.TabStop = false;
      // 
      // pictureBox1_SVA
      // 
      this.pictureBox1_SVA.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1_SVA.Image")));
      this.pictureBox1_SVA.Location = new System.Drawing.Point(779, 0);
      this.pictureBox1_SVA.Name = "pictureBox1_SVA";
      this.pictureBox1_SVA.Size = new System.Drawing.Size(118, 26);
      this.pictureBox1_SVA.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.pictureBox1_SVA.TabIndex = 665;
      this.pictureBox1_SVA.TabStop = false;
      // 
      // picNuance
      // 
      this.picNuance.Image = ((System.Drawing.Image)(resources.GetObject("picNuance.Image")));
      this.picNuance.Location = new System.Drawing.Point(1223, 0);
      this.picNuance.Name = "picNuance";
      this.picNuance.Size = new System.Drawing.Size(79, 21);
      this.picNuance.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.picNuance.TabIndex = 666;
      this.picNuance.TabStop = false;
      // 
      // pictureBox1_FTE
      // 
      this.pictureBox1_FTE.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1_FTE.Image")));
      this.pictureBox1_FTE.Location = new System.Drawing.Point(926, 0);
      this.pictureBox1_FTE.Name = "pictureBox1_FTE";
      this.pictureBox1_FTE.Size = new System.Drawing.Size(131, 26);
      this.pictureBox1_FTE.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.pictureBox1_FTE.TabIndex = 665;
      this.pictureBox1_FTE.TabStop = false;
      // 
      // pictureBox1_Ixvorix
      // 
      this.pictureBox1_Ixvorix.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1_Ixvorix.Image")));
      this.pictureBox1_Ixvorix.Location = new System.Drawing.Point(1030, 0);
      this.pictureBox1_Ixvorix.Name = "pictureBox1_Ixvorix";
      this.pictureBox1_Ixvorix.Size = new System.Drawing.Size(84, 26);
      this.pictureBox1_Ixvorix.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.pictureBox1_Ixvorix.TabIndex = 667;
      this.pictureBox1_Ixvorix.TabStop = false;
      // 
      // pictureBoxPlayerButtonsBG
      // 
      this.pictureBoxPlayerButtonsBG.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxPlayerButtonsBG.Image")));
      this.pictureBoxPlayerButtonsBG.Location = new System.Drawing.Point(1308, 673);
      this.pictureBoxPlayerButtonsBG.Name = "pictureBoxPlayerButtonsBG";
      this.pictureBoxPlayerButtonsBG.Size = new System.Drawing.Size(359, 40);
      this.pictureBoxPlayerButtonsBG.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.pictureBoxPlayerButtonsBG.TabIndex = 668;
      this.pictureBoxPlayerButtonsBG.TabStop = false;
      // 
      // pictureBoxStatusAreaBG
      // 
      this.pictureBoxStatusAreaBG.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxStatusAreaBG.Image")));
      this.pictureBoxStatusAreaBG.Location = new System.Drawing.Point(1123, 758);
      this.pictureBoxStatusAreaBG.Name = "pictureBoxStatusAreaBG";
      this.pictureBoxStatusAreaBG.Size = new System.Drawing.Size(170, 44);
      this.pictureBoxStatusAreaBG.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.pictureBoxStatusAreaBG.TabIndex = 669;
      this.pictureBoxStatusAreaBG.TabStop = false;
      // 
      // picVolumeSlider
      // 
      this.picVolumeSlider.Image = ((System.Drawing.Image)(resources.GetObject("picVolumeSlider.Image")));
      this.picVolumeSlider.Location = new System.Drawing.Point(1123, 728);
      this.picVolumeSlider.Name = "picVolumeSlider";
      this.picVolumeSlider.Size = new System.Drawing.Size(153, 15);
      this.picVolumeSlider.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.picVolumeSlider.TabIndex = 670;
      this.picVolumeSlider.TabStop = false;
      // 
      // Study
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(3010, 1421);
      this.Controls.Add(this.picVolumeSlider);
      this.Controls.Add(this.picAppMinimizeDisabled);
      this.Controls.Add(this.picBGChatOnly);
      this.Controls.Add(this.pictureBoxStatusAreaBG);
      this.Controls.Add(this.pictureBoxPlayerButtonsBG);
      this.Controls.Add(this.picPlayerButtonUD);
      this.Controls.Add(this.picPlayerLessonBG);
      this.Controls.Add(this.pictureBox1_Ixvorix);
      this.Controls.Add(this.picNuance);
      this.Controls.Add(this.pictureBox1_FTE);
      this.Controls.Add(this.pictureBox1_SVA);
      this.Controls.Add(this.pictureBoxBG_Primary);
      this.Controls.Add(this.playerTab2Front);
      this.Controls.Add(this.playerTab2Back);
      this.Controls.Add(this.playerTab1Front);
      this.Controls.Add(this.playerTab1Back);
      this.Controls.Add(this.picFollowStatusRightActive);
      this.Controls.Add(this.picFollowStatusCenterActive);
      this.Controls.Add(this.picFollowStatusLeftActive);
      this.Controls.Add(this.picFollowStatusRightHilit);
      this.Controls.Add(this.picFollowStatusCenterHilit);
      this.Controls.Add(this.picFollowStatusLeftHilit);
      this.Controls.Add(this.picFollowStatusRightNormal);
      this.Controls.Add(this.picFollowStatusRightDisabled);
      this.Controls.Add(this.picFollowStatusCenterNormal);
      this.Controls.Add(this.picFollowStatusCenterDisabled);
      this.Controls.Add(this.picFollowStatusLeftNormal);
      this.Controls.Add(this.picFollowStatusLeftDisabled);
      this.Controls.Add(this.picPlayerButtonG);
      this.Controls.Add(this.picMessageButtonG);
      this.Controls.Add(this.picMessageButtonUD);
      this.Controls.Add(this.picMessageButtonUH);
      this.Controls.Add(this.picMessageButtonU);
      this.Controls.Add(this.picCallButtonG);
      this.Controls.Add(this.picCallButtonDD);
      this.Controls.Add(this.picCallButtonDH);
      this.Controls.Add(this.picCallButtonD);
      this.Controls.Add(this.picCallButtonUD);
      this.Controls.Add(this.picCallButtonUH);
      this.Controls.Add(this.picCallButtonU);
      this.Controls.Add(this.picPlayerButtonDD);
      this.Controls.Add(this.picPlayerButtonDH);
      this.Controls.Add(this.picPlayerButtonD);
      this.Controls.Add(this.picPlayerButtonUH);
      this.Controls.Add(this.picPlayerButtonU);
      this.Controls.Add(this.picTeacherControl);
      this.Controls.Add(this.picModelStudentColor);
      this.Controls.Add(this.picIntercomColor);
      this.Controls.Add(this.picBGSpeed);
      this.Controls.Add(this.picPlayerDisplayGraphBG);
      this.Controls.Add(this.picPlayerDisplayDefaultBG);
      this.Controls.Add(this.pictureBox221);
      this.Controls.Add(this.pictureBox220);
      this.Controls.Add(this.picMinimizeHighlight);
      this.Controls.Add(this.picMinimizeDown);
      this.Controls.Add(this.picAppCloseDisabled);
      this.Controls.Add(this.picAppCloseHighliht);
      this.Controls.Add(this.picAppClosedown);
      this.Controls.Add(this.picAppClose);
      this.Controls.Add(this.picHeadsetLong);
      this.Controls.Add(this.picHeadsetShort);
      this.Controls.Add(this.picCompanyLogo);
      this.Controls.Add(this.picIvona);
      this.Controls.Add(this.picBGChatPlayer);
      this.Controls.Add(this.picBrowserBackground);
      this.Controls.Add(this.picPlayerBG);
      this.Controls.Add(this.picBGPlayerOnly);
      this.Controls.Add(this.picBGPlayerAndChat);
      this.Name = "Study";
      this.Text = "Study";
      ((System.ComponentModel.ISupportInitialize)(this.picBGChatPlayer)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerLessonBG)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBrowserBackground)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerBG)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBGPlayerAndChat)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBGPlayerOnly)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBGChatOnly)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picAppMinimizeDisabled)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picHeadsetLong)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picHeadsetShort)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picCompanyLogo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox221)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox220)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picMinimizeHighlight)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picMinimizeDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picAppCloseDisabled)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picAppCloseHighliht)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picAppClosedown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picAppClose)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerDisplayGraphBG)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerDisplayDefaultBG)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBGSpeed)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picTeacherControl)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picModelStudentColor)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picIntercomColor)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerButtonG)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picMessageButtonG)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picMessageButtonUD)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picMessageButtonUH)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picMessageButtonU)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picCallButtonG)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picCallButtonDD)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picCallButtonDH)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picCallButtonD)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picCallButtonUD)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picCallButtonUH)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picCallButtonU)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerButtonDD)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerButtonDH)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerButtonD)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerButtonUD)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerButtonUH)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerButtonU)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusLeftDisabled)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusLeftNormal)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusCenterDisabled)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusCenterNormal)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusRightDisabled)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusRightNormal)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusRightHilit)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusCenterHilit)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusLeftHilit)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusRightActive)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusCenterActive)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picFollowStatusLeftActive)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picPlayerTab1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.playerTab1Back)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.playerTab1Front)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.playerTab2Back)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.playerTab2Front)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picIvona)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBG_Primary)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1_SVA)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picNuance)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1_FTE)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1_Ixvorix)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPlayerButtonsBG)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStatusAreaBG)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picVolumeSlider)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    /// <summary>
    /// Maps a brand image kind to one picture from this form, choosing by the edition set at
    /// construction. Kinds with no case return null, so callers must handle null. The same Image
    /// instance is handed out on every call, so a caller that disposes or alters it affects every
    /// later caller and this form.
    /// </summary>
    public System.Drawing.Image GetImage(BrandPropertyType index)
    {
      // Stays null unless a case below assigns it.
      System.Drawing.Image image = null;

      // Each case reads the Image property of its picture box at call time, not a copy taken at
      // construction.
      switch (index)
      {
        // Every branch ends in its own break because C# allows no fall-through between cases.
        case BrandPropertyType.CompanyLogo:
          // Only CyreTec and BellavexVoiceAssist get their own logo. Default and Primary both fall
          // through to the shared company logo.
          if (AppType.CyreTec == appType)
          {
            // The three edition tests cannot overlap, so their order does not change the result.
            // With new Study(AppType.CyreTec), for example, this line runs and later tests are
            // skipped.
            image = pictureBox1_FTE.Image;
            break;
          }
          else if (AppType.BellavexVoiceAssist == appType)
          {
            image = pictureBox1_SVA.Image;
            break;
          }
          else
          {
            // Trace: both new Study() and new Study(AppType.Primary) reach this line and receive
            // picCompanyLogo's image.
            image = picCompanyLogo.Image;
            break;
          }
        // Edition-independent from here on, unless a case says otherwise. Every AppType gets the
        // same picture for these kinds.
        case BrandPropertyType.VolumeSliderBG:
          image = picVolumeSlider.Image;
          break;
        case BrandPropertyType.PlayerButtonsBG:
          image = pictureBoxPlayerButtonsBG.Image;
          break;
        case BrandPropertyType.StatusAreaBG:
          image = pictureBoxStatusAreaBG.Image;
          break;
        // HeaderShort and HeaderLong are served by boxes named Headset. The pairing is fixed by
        // these cases and not by matching names, so renaming a box must keep this case in step.
        case BrandPropertyType.HeaderShort:
          image = picHeadsetShort.Image;
          break;
        case BrandPropertyType.HeaderLong:
          image = picHeadsetLong.Image;
          break;
        // The four AppClose kinds read four separate boxes, one per state.
        case BrandPropertyType.AppClose:
          image = picAppClose.Image;
          break;
        case BrandPropertyType.AppClosedown:
          image = picAppClosedown.Image;
          break;
        case BrandPropertyType.AppCloseHighlight:
          image = picAppCloseHighliht.Image;
          break;
        case BrandPropertyType.AppCloseDisabled:
          image = picAppCloseDisabled.Image;
          break;
        // This case reads the same box as AppCloseDisabled, so both kinds return one Image
        // instance.
        case BrandPropertyType.AppMinimize:
          image = picAppCloseDisabled.Image;
          break;
        case BrandPropertyType.AppMinimizeDown:
          image = picMinimizeDown.Image;
          break;
        case BrandPropertyType.AppMinimizeHighlight:
          image = picMinimizeHighlight.Image;
          break;
        case BrandPropertyType.AppMinimizeDisabled:
          image = picAppMinimizeDisabled.Image;
          break;
        // This case shares picAppMinimizeDisabled with AppMinimizeDisabled, so disposing the
        // result of one disposes the other's as well.
        case BrandPropertyType.BGNone:
          image = picAppMinimizeDisabled.Image;
          break;
        case BrandPropertyType.BGChatOnly:
          image = picBGChatOnly.Image;
          break;
        case BrandPropertyType.BGPlayerOnly:
          image = picBGPlayerOnly.Image;
          break;
        case BrandPropertyType.BGPlayerAndChat:
          image = picBGPlayerAndChat.Image;
          break;
        // The intercom, model student and teacher control kinds each return a small picture taken
        // from a box of its own.
        case BrandPropertyType.IntercomColor:
          image = picIntercomColor.Image;
          break;
        case BrandPropertyType.ModelStudentColor:
          image = picModelStudentColor.Image;
          break;
        case BrandPropertyType.TeacherControlColor:
          image = picTeacherControl.Image;
          break;
        case BrandPropertyType.PlayerButtonU:
          image = picPlayerButtonU.Image;
          break;
        case BrandPropertyType.PlayerButtonUH:
          image = picPlayerButtonUH.Image;
          break;
        case BrandPropertyType.PlayerButtonUD:
          image = picPlayerButtonUD.Image;
          break;
        case BrandPropertyType.PlayerButtonD:
          image = picPlayerButtonD.Image;
          break;
        case BrandPropertyType.PlayerButtonDH:
          image = picPlayerButtonDH.Image;
          break;
        case BrandPropertyType.PlayerButtonDD:
          image = picPlayerButtonDD.Image;
          break;
        case BrandPropertyType.PlayerButtonG:
          image = picPlayerButtonG.Image;
          break;
        // The seven call button kinds map one to one, in the same suffix order as the player
        // buttons above.
        case BrandPropertyType.CallButtonU:
          image = picCallButtonU.Image;
          break;
        case BrandPropertyType.CallButtonUH:
          image = picCallButtonUH.Image;
          break;
        case BrandPropertyType.CallButtonUD:
          image = picCallButtonUD.Image;
          break;
        case BrandPropertyType.CallButtonD:
          image = picCallButtonD.Image;
          break;
        case BrandPropertyType.CallButtonDH:
          image = picCallButtonDH.Image;
          break;
        case BrandPropertyType.CallButtonDD:
          image = picCallButtonDD.Image;
          break;
        case BrandPropertyType.CallButtonG:
          image = picCallButtonG.Image;
          break;
        // The message buttons have only four cases here: U, UH, UD and G.
        case BrandPropertyType.MessageButtonU:
          image = picMessageButtonU.Image;
          break;
        case BrandPropertyType.MessageButtonUH:
          image = picMessageButtonUH.Image;
          break;
        case BrandPropertyType.MessageButtonUD:
          image = picMessageButtonUD.Image;
          break;
        case BrandPropertyType.MessageButtonG:
          image = picMessageButtonG.Image;
          break;
        case BrandPropertyType.PlayerBG:
          // Primary uses one image for both the player background and the browser background.
          // Changing pictureBoxBG_Primary changes both.
          if (AppType.Primary == appType)
          {
            image = pictureBoxBG_Primary.Image;
          }
          else
          {
            // Every edition other than Primary reaches this line, including CyreTec and
            // BellavexVoiceAssist, and gets the common player background.
            image = picPlayerBG.Image;
          }
          break;
        // Keep this branch in step with the PlayerBG case above if the Primary background is ever
        // split.
        case BrandPropertyType.BrowserBackground:
          if (AppType.Primary == appType)
          {
            image = pictureBoxBG_Primary.Image;
          }
          else
          {
            // Non-Primary editions get picBrowserBackground, whose designer size is 359x311.
            image = picBrowserBackground.Image;
          }
          break;
        // The default and graph display backgrounds share the designer size 326x124 and map one to
        // one.
        case BrandPropertyType.PlayerDisplayDefaultBG:
          image = picPlayerDisplayDefaultBG.Image;
          break;
        case BrandPropertyType.PlayerDisplayGraphBG:
          image = picPlayerDisplayGraphBG.Image;
          break;
        // The BGLessonFiles kind is served from picPlayerLessonBG. The kind name and the box name
        // differ, so search by the case and not by name.
        case BrandPropertyType.BGLessonFiles:
          image = picPlayerLessonBG.Image;
          break;
        case BrandPropertyType.BGChatPlayer:
          image = picBGChatPlayer.Image;
          break;
        case BrandPropertyType.BGSpeed:
          image = picBGSpeed.Image;
          break;
        // Each follow status kind names its column (Left, Center, Right) and its state, and reads
        // the box with the same column and state.
        case BrandPropertyType.FollowLeftNormal:
          image = picFollowStatusLeftNormal.Image;
          break;
        case BrandPropertyType.FollowLeftHilit:
          image = picFollowStatusLeftHilit.Image;
          break;
        case BrandPropertyType.FollowLeftActive:
          image = picFollowStatusLeftActive.Image;
          break;
        case BrandPropertyType.FollowLeftDisabled:
          image = picFollowStatusLeftDisabled.Image;
          break;
        case BrandPropertyType.FollowCenterNormal:
          image = picFollowStatusCenterNormal.Image;
          break;
        case BrandPropertyType.FollowCenterHilit:
          image = picFollowStatusCenterHilit.Image;
          break;
        case BrandPropertyType.FollowCenterActive:
          image = picFollowStatusCenterActive.Image;
          break;
        case BrandPropertyType.FollowCenterDisabled:
          image = picFollowStatusCenterDisabled.Image;
          break;
        case BrandPropertyType.FollowRightNormal:
          image = picFollowStatusRightNormal.Image;
          break;
        case BrandPropertyType.FollowRightHilit:
          image = picFollowStatusRightHilit.Image;
          break;
        case BrandPropertyType.FollowRightActive:
          image = picFollowStatusRightActive.Image;
          break;
        case BrandPropertyType.FollowRightDisabled:
          image = picFollowStatusRightDisabled.Image;
          break;
        // Front and Back pair by tab number: PlayerTab1Front reads playerTab1Front, PlayerTab2Back
        // reads playerTab2Back, and so on.
        case BrandPropertyType.PlayerTab1Front:
          image = playerTab1Front.Image;
          break;
        case BrandPropertyType.PlayerTab1Back:
          image = playerTab1Back.Image;
          break;
        case BrandPropertyType.PlayerTab2Front:
          image = playerTab2Front.Image;
          break;
        case BrandPropertyType.PlayerTab2Back:
          image = playerTab2Back.Image;
          break;
        // The Ivona and Nuance kinds return the same picture for every edition.
        case BrandPropertyType.Ivona:
          image = picIvona.Image;
          break;
        case BrandPropertyType.Nuance:
          image = picNuance.Image;
          break;
        // Unlisted kinds leave image at null instead of throwing, so a new BrandPropertyType
        // member silently yields no picture until a case is added here.
        default:
          break;
      }
      // The result is the picture box's own live reference, not a copy. It is null when no case
      // matched or when the box's resource held no image.
      return image;
    }
  }
}
