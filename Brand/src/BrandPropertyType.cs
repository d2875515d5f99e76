using Brand;

namespace Brand
{
    /// <summary>
    /// Identifies each brandable asset; the integer values are explicit and have gaps (15–17, 19,
    /// 21, 23–26, 67–287), so existing numbers should not be renumbered or reused.
    /// </summary>
    public enum BrandPropertyType
    {
        CompanyLogo = 0,

        HeaderShort = 1,
        HeaderLong = 2,

        AppClose = 3,
        AppClosedown = 4,
        AppCloseHighlight = 5,
        AppCloseDisabled = 6,

        AppMinimize = 7,
        AppMinimizeDown = 8,
        AppMinimizeHighlight = 9,
        AppMinimizeDisabled = 10,

        BGNone = 11,
        BGChatOnly = 12,
        BGPlayerOnly = 13,
        BGPlayerAndChat = 14,

        /// <summary>
        /// Role colours use 18, 20 and 22, leaving the odd values between them unassigned.
        /// </summary>
        IntercomColor = 18,
        ModelStudentColor = 20,
        TeacherControlColor = 22,

        PlayerButtonU = 27,
        PlayerButtonUH = 28,
        PlayerButtonUD = 29,

        PlayerButtonD = 30,
        PlayerButtonDH = 31,
        PlayerButtonDD = 32,
        PlayerButtonG = 33,

        CallButtonU = 34,
        CallButtonUH = 35,
        CallButtonUD = 36,

        CallButtonD = 37,
        CallButtonDH = 38,
        CallButtonDD = 39,
        CallButtonG = 40,


        /// <summary>
        /// Unlike the player and call buttons, message buttons have only one set of up states plus
        /// a G state, with no D group.
        /// </summary>
        MessageButtonU = 41,
        MessageButtonUH = 42,
        MessageButtonUD = 43,
        MessageButtonG = 44,

        PlayerBG = 45,
        PlayerAndChatBG = 46,
        PlayerDisplayDefaultBG = 47,
        PlayerDisplayGraphBG = 48,
        BGChat = 49,
        BGChatPlayer = 50,


        FollowLeftDisabled = 51,
        FollowLeftNormal = 52,
        FollowLeftHilit = 53,
        FollowLeftActive = 54,

        FollowCenterDisabled = 55,
        FollowCenterNormal = 56,
        FollowCenterHilit = 57,
        FollowCenterActive = 58,

        FollowRightDisabled = 59,
        FollowRightNormal = 60,
        FollowRightHilit = 61,
        FollowRightActive = 62,

        PlayerTab1Front = 63,
        PlayerTab1Back = 64,
        PlayerTab2Front = 65,
        PlayerTab2Back = 66,

        /// <summary>
        /// Values jump from 66 to 288 here.
        /// </summary>
        BGSpeed = 288,

        /// <summary>
        /// Speech-engine choices share this enum with the image and colour assets.
        /// </summary>
        Ivona = 289,
        Nuance = 290,

        /// <summary>
        /// Kinds the student program and BitmapsStudy ask for that had no value here.
        /// </summary>
        BGLessonFiles = 291,
        BrowserBackground = 292,
        PlayerButtonsBG = 293,
        StatusAreaBG = 294,
        VolumeSliderBG = 295,
        PlayerProgressIndicator = 296,
        PlayerModuleProgress = 297,
        TalkingMicStart = 298,
        SpeakingMicStart = 299,
        TalkSpeakMicStart = 300,

        /// <summary>
        /// The student program's names for kinds above: one value each, so both reach the same image.
        /// </summary>
        BrandLogoStart = CompanyLogo,
        BrandToolbarCloseStart = AppClose,
        BrandToolbarMininmizeStart = AppMinimize,
        PropertyTypeMainBackground = BGNone,
        PropertyTypePlayerBackground = PlayerBG,
        PropertyTypeCaptionBackground = BGLessonFiles,
        PropertyTypeStatusAreaBackground = StatusAreaBG,
        PropertyTypeNavigateAreaBackground = PlayerButtonsBG,
        PlayerButtonAreas = PlayerButtonsBG,
        VolumeBarBackground = VolumeSliderBG,
        BackgroundImage = BrowserBackground,
        bitmapPlayerMenuPlay = PlayerTab1Front,
        bitmapPlayerMenuPlayBack = PlayerTab1Back,
        bitmapPlayerMenuContent = PlayerTab2Front,
        bitmapPlayerMenuContentBack = PlayerTab2Back,
        ivonaLogoBitmap = Ivona,
        nuanceLogoBitmap = Nuance,

        /// <summary>
        /// The button strip reads its images as TabControlStart + offset: +0..+4 the player tab
        /// (UH, UD, D, DH, DD), +6..+12 the call button, +13..+16 the message button and
        /// +23..+34 the follow buttons, so the start sits on PlayerButtonUH.
        /// </summary>
        TabsBackground = PlayerButtonU,
        TabControlStart = PlayerButtonUH,
        TabsEdge = PlayerButtonG,

    }


}
