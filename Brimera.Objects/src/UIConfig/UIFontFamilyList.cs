/*
 * Holds a fixed, ordered catalogue of font entries, each pairing a readable family name with a
 * spaceless alias, which usually ends in Regular.
 */
using System.Collections.Generic;

namespace Brimera.Objects.UIConfig
{
    public static class UIFontFamilyList
    {
        /// <summary>
        /// Typed as IReadOnlyList, so callers can't add or remove entries through it, yet each
        /// UIFontEntry keeps public setters, so a Label or Alias changed anywhere is seen by every
        /// reader of this shared list.
        /// </summary>
        public static readonly IReadOnlyList<UIFontEntry> All = new List<UIFontEntry>
        {
            new UIFontEntry("Open Sans", "OpenSansRegular"),
            new UIFontEntry("Nunito", "NunitoRegular"),
            new UIFontEntry("Roboto", "RobotoRegular"),
            new UIFontEntry("Poppins", "PoppinsRegular"),
            new UIFontEntry("Montserrat", "MontserratRegular"),
            new UIFontEntry("Lato", "LatoRegular"),
            new UIFontEntry("Work Sans", "WorkSansRegular"),
            new UIFontEntry("Rubik", "RubikRegular"),
            new UIFontEntry("Quicksand", "QuicksandRegular"),
            new UIFontEntry("Playfair Display", "PlayfairDisplayRegular"),
            new UIFontEntry("Merriweather", "MerriweatherRegular"),
            new UIFontEntry("Oswald", "OswaldRegular"),
            new UIFontEntry("Bebas Neue", "BebasNeueRegular"),
            new UIFontEntry("Pacifico", "PacificoRegular"),
            new UIFontEntry("Dancing Script", "DancingScriptRegular"),
            new UIFontEntry("Courier New", "CourierNew"),
            new UIFontEntry("Vera Mono", "VeraMono")
        };
    }
}
