/*
 * Bit flags of what a button editor may change, plus presets that combine them.
 */
using System;

namespace Brimera.Objects.UIConfig
{
    [Flags]
    public enum UIButtonCapacity
    {
        None = 0,

        CanEditText = 1 << 0,

        CanEditBorder = 1 << 1,

        CanEditImage = 1 << 2,

        CanEditHorizontalContentAlignment = 1 << 3,

        CanEditVerticalContentAlignment = 1 << 4,

        TextOnly = CanEditText | CanEditBorder,

        ImageOnly = CanEditImage | CanEditBorder,

        ContentAlignment = CanEditHorizontalContentAlignment | CanEditVerticalContentAlignment,

        /// <summary>
        /// TextOnly 3 | ImageOnly 6 | ContentAlignment 24 = 31, which is every bit; the shared
        /// border bit 2 counts once.
        /// </summary>
        All = TextOnly | ImageOnly | ContentAlignment,
        // Names the button config view gives to these capacities.
        Text = CanEditText,
        Border = CanEditBorder,
        Image = CanEditImage,
    }
}
