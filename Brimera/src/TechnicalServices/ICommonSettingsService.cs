/*
 * Declares read-write device settings: culture, biometry, developer and trace modes, full screen,
 * animations, last device id, theme, keyboard height, dialog placement and four font sizes, plus
 * ClearAll.
 */
using System;

namespace Brimera.TechnicalServices
{
    public interface ICommonSettingsService
    {
        String SelectedCulture { get; set; }
        bool UseBiometry { get; set; }
        bool IsDevMode { get; set; }
        bool IsTraceMode { get; set; }
        bool IsFullScreen { get; set; }
        bool EnableAnimations { get; set; }
        String LastDeviceId { get; set; }
        int ThemeId { get; set; }
        int CustomKeyboardHeight { get; set; }

        bool IsDialogOnBottom { get; set; }

        double TitleFontSize { get; set; }
        double NormalPlusFontSize { get; set; }
        double NormalFontSize { get; set; }
        double SmallFontSize { get; set; }

        void ClearAll();
    }
}
