/*
 * Bit flags of what a text editor may change, with one bit per property from 1 << 0 to 1 << 17,
 * plus presets built only by adding or masking bits. Changing a base bit therefore changes every
 * preset that includes it.
 */
using System;

namespace Brimera.Objects.UIConfig
{
    [Flags]
    public enum UITextCapacity
    {
        None = 0,

        CanEditFontSize                 = 1 << 0,
        CanEditBold                     = 1 << 1,
        CanEditUnderline                = 1 << 2,
        CanEditForeColor                = 1 << 3,
        CanEditBackColor                = 1 << 4,
        CanEditStrikeThrough            = 1 << 5,
        CanEditItalic                   = 1 << 6,
        CanEditHeight                   = 1 << 7,
        CanEditWidth                    = 1 << 8,
        CanEditText                     = 1 << 9,
        CanEditHorizontalTextAlignment  = 1 << 10,
        CanEditVerticalTextAlignment    = 1 << 11,
        CanEditMargin                   = 1 << 12,
        /// <summary>
        /// Bit 13 is skipped here; it belongs to TextTranslatedOnCaisse, which is declared further
        /// down.
        /// </summary>
        CanEditFontFamily               = 1 << 14,
        CanEditCornerRadius             = 1 << 15,


        // Default
        Default_Min = CanEditFontSize | CanEditBold | CanEditUnderline | CanEditForeColor | CanEditItalic | CanEditText | CanEditFontFamily,
        /// <summary>
        /// Default_Min (16975) plus size, alignments, margin and back colour gives 24543.
        /// </summary>
        Default_Normal = Default_Min | CanEditHeight | CanEditWidth | CanEditHorizontalTextAlignment | CanEditVerticalTextAlignment | CanEditMargin | CanEditBackColor,
        /// <summary>
        /// Adds strike-through (32) and corner radius (32768), giving 57343.
        /// </summary>
        Default_All = Default_Normal | CanEditStrikeThrough | CanEditCornerRadius,


        // ReadOnly
        ReadOnly = Default_Normal & ~CanEditText & ~CanEditBackColor,
        /// <summary>
        /// ReadOnly is Default_Normal minus text and back colour, 24015; this line also drops
        /// height and width, giving 23631.
        /// </summary>
        ReadOnlyWithoutSize = ReadOnly & ~CanEditHeight & ~CanEditWidth,

        /// <summary>
        /// Adds bit 8192, which is declared below; C# allows the forward reference, so 24015 | 8192
        /// = 32207.
        /// </summary>
        ReadOnly_TextTranslatedOnCaisse = ReadOnly | TextTranslatedOnCaisse,
        ReadOnlyWithoutSize_TextTranslatedOnCaisse = ReadOnlyWithoutSize | TextTranslatedOnCaisse,

        /// <summary>
        /// Drops height, width and back colour but keeps text editing, giving 24143.
        /// </summary>
        Default_NormalWithoutSize = Default_Normal & ~CanEditHeight & ~CanEditWidth & ~CanEditBackColor,


        // Special
        TextTranslatedOnCaisse = 1 << 13,

        // Badge look (quantity and total badges) and accent colour of the kiosk screens.
        BadgeStyle                      = 1 << 16,
        /// <summary>
        /// Bits 8192, 65536 and 131072 are in no Default preset, and so not in All either.
        /// </summary>
        AccentColor                     = 1 << 17,

        // The names another version gives to these capacities.
        All = Default_All,
        FontSize = CanEditFontSize,
        Bold = CanEditBold,
        Underline = CanEditUnderline,
        ForeColor = CanEditForeColor,
        BackColor = CanEditBackColor,
        StrikeThrough = CanEditStrikeThrough,
        Italic = CanEditItalic,
        Height = CanEditHeight,
        Width = CanEditWidth,
        Text = CanEditText,
        HorizontalTextAlignment = CanEditHorizontalTextAlignment,
        VerticalTextAlignment = CanEditVerticalTextAlignment,
        Margin = CanEditMargin
    }
}
