/*
 * Combinable font attributes; Bold | Italic = 3 gives bold italic text.
 */
using System;

namespace Brimera.Objects.UIConfig
{
    [Flags]
    public enum EUIFontAttributes
    {
        None = 0,
        Bold = 1,
        Italic = 2
    }
}
