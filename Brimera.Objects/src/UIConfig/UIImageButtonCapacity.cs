/*
 * Image button edit flags. Default_All = 1 | 8 | 4096 = 4105, and the preset without margin clears
 * 4096, leaving 9.
 */
using System;

namespace Brimera.Objects.UIConfig
{
    [Flags]
    public enum UIImageButtonCapacity
    {
        None = 0

        ,CanEditSize        = 1 << 0
        ,CanEditColor       = 1 << 3

        ,CanEditMargin      = 1 << 12


        ,Default_All = CanEditSize | CanEditColor | CanEditMargin
        ,Default_All_Without_Margin = Default_All & ~CanEditMargin
    }
}
