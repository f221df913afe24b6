/*
 * Kiosk appearance section that takes a colour palette and a font family to apply.
 */
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Kiosk
{
    public interface IKioskAppearanceSection
    {
        void ApplyPalette(ColorPalette palette);
        void ApplyFont(string fontFamily);
    }
}
