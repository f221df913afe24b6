/*
 * Checks conversion to CSS. An #AARRGGBB colour has its alpha moved last; six hex digits pass
 * unchanged. A left,top,right,bottom thickness becomes top right bottom left, two values swap into
 * CSS's vertical-horizontal order, and three values give null.
 */
using SelvoLio.Views.KioskBlazor.Theming;
using Xunit;

namespace Brimera.Tests.App.Blazor;

/// <summary>The kiosk's appearance settings (MAUI notation) turned into CSS.</summary>
public class KioskBlazorStyleTests
{
    [Fact]
    public void Color_MovesTheAlphaOfAnArgbHexToTheEnd()
    {
        Assert.Equal("#FF000080", KioskBlazorStyle.Color("#80FF0000"));
        Assert.Equal("#112233", KioskBlazorStyle.Color("#112233"));
    }

    [Fact]
    public void Box_ReordersAThicknessFromLeftTopRightBottomToCss()
    {
        Assert.Equal("2px 3px 4px 1px", KioskBlazorStyle.Box("1,2,3,4"));
        Assert.Equal("10px 5px", KioskBlazorStyle.Box("5 10"));
        Assert.Null(KioskBlazorStyle.Box("1,2,3"));
    }
}
