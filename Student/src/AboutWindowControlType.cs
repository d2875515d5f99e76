/*
 * Names the parts of the About window, from its logos and texts to the OK button, with None taking
 * the default value 0.
 */
using System.Windows.Forms;
using GUICommon;

using RegistryReader;

namespace StudentApplication
{
    /// <summary>
    /// About window control type definitions
    /// </summary>
    public enum AboutWindowControlType
    {
        None,
        LogoImage,
        AboutText,
        ButtonOk,
        TitleText,
        ProgramNameText,
        CopyrightText,
        TrademarkText,
        ModuleTexts,
        LicenseText,
        IvonaLogo,
        NuanceLogo
    }
}
