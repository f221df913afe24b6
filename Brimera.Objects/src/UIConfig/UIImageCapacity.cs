using System;

namespace Brimera.Objects.UIConfig
{
    [Flags]
    public enum UIImageCapacity
    {
        None = 0

        ,CanEditImage       = 1 << 0

        ,CanEditBackColor   = 1 << 4

        ,CanEditHeight      = 1 << 5
        ,CanEditWidth       = 1 << 6

        ,CanEditStretchMode = 1 << 7

        ,CanEditVideo       = 1 << 8


        ,Default_Min = CanEditImage | CanEditBackColor | CanEditStretchMode
        ,Default_Normal = Default_Min | CanEditHeight | CanEditWidth

        ,Default_Wallpaper = CanEditImage | CanEditVideo | CanEditStretchMode

        ,Default_Aspect = Default_Normal & ~CanEditImage

        // The names another version gives to these capacities.
        ,Image = CanEditImage
        ,BackColor = CanEditBackColor
        ,StretchMode = CanEditStretchMode
        ,Height = CanEditHeight
        ,Width = CanEditWidth
        // Names the image config view gives to these capacities.
        ,ConfigureHeight = CanEditHeight
        ,ConfigureWidth = CanEditWidth
        ,ConfigureStretch = CanEditStretchMode
        // The image config view's default: every capacity it shows (height, width, stretch).
        ,AllStretch = ConfigureHeight | ConfigureWidth | ConfigureStretch
    }
}
