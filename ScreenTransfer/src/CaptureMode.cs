namespace ScreenTransfer
{
    /// <summary>
    /// How ScreenCapture reads the screen: GDI copies it every frame; the mirror driver reports
    /// changed areas, and ScreenCapture refuses it in this build.
    /// </summary>
    public enum CaptureMode
    {
        GDI = 0,
        MirrorDriver = 1,
    }
}
