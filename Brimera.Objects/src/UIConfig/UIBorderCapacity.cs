/*
 * Flags naming which border properties an editor may change, with presets built by combining and
 * masking those bits; an editor checks a property by testing its bit in the value.
 */
using System;

namespace Brimera.Objects.UIConfig
{
    /// <summary>
    /// Each capacity owns one bit, so [Flags] lets combined values print as their member names;
    /// bits 1 &lt;&lt; 1 to 1 &lt;&lt; 4 are unused.
    /// </summary>
    [Flags]
    public enum UIBorderCapacity
    {
        /// <summary>
        /// Default_All = 1 + 32 + 64 + 128 + 256 + 512 + 1024 = 2017, and Shadow (2048) lies
        /// outside it; Default_Min drops height and width, giving 1825.
        /// </summary>
        None = 0

        ,CanEditBorderWidth     = 1 << 0

        ,CanEditBackColor       = 1 << 5

        ,CanEditHeight          = 1 << 6
        ,CanEditWidth           = 1 << 7

        ,CanEditCornerRadius    = 1 << 8
        ,CanEditBorderColor     = 1 << 9

        ,CanEditMargin          = 1 << 10


        ,Default_All = CanEditBackColor | CanEditHeight | CanEditWidth | CanEditCornerRadius | CanEditBorderColor | CanEditBorderWidth | CanEditMargin
        ,Default_Min = Default_All & ~CanEditHeight & ~CanEditWidth

        ,Default_All_Without_Margin = Default_All & ~CanEditMargin

        // Shadow of the panel (kiosk order screen).
        ,Shadow                 = 1 << 11

        // The names another version gives to these capacities.
        ,All = Default_All
        ,BorderWidth = CanEditBorderWidth
        ,Border = CanEditBorderWidth
        ,BackColor = CanEditBackColor
        ,Background = CanEditBackColor
        ,Height = CanEditHeight
        ,Width = CanEditWidth
        ,CornerRadius = CanEditCornerRadius
        ,Corner = CanEditCornerRadius
        ,BorderColor = CanEditBorderColor
        ,Margin = CanEditMargin
    }
}
