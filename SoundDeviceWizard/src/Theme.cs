/*
 * Holds shared static colors for selection, hover, panel, border and status display, plus two
 * lookup key strings, all reassignable at run time.
 */
using System.Drawing;

internal static class Theme
{
    public static Color SelectionColor = Color.FromArgb(202, 224, 244);

    public static Color HoverColor = Color.FromArgb(231, 243, 255);

    /// <summary>
    /// The four-argument overload takes alpha first, so 255 makes this gray fully opaque, like the
    /// three-argument colors.
    /// </summary>
    public static Color PanelBackground = Color.FromArgb(255, 240, 240, 240);

    public static Color BorderColor = Color.FromArgb(85, 141, 194);

    public static Color ErrorColor = Color.Red;

    public static Color SuccessColor = Color.FromArgb(0, 128, 0);

    public static Color FailureColor = Color.FromArgb(213, 43, 30);

    public static string LookupKeyFirst = "MWT_BINGO_OKAY";

    public static string LookupKeySecond = "MWT_BINGO_NG_V9_3";
}
