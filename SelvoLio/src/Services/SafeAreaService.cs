using Microsoft.Maui;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls;

namespace SelvoLio.Services;

/// <summary>
/// Names the safe-area resources shared by pages and page headers.
/// </summary>
public static class SafeAreaService
{
    public const string PagePaddingKey = "PageSafeAreaPadding";
    public const string PageNegativeMarginKey = "PageSafeAreaNegativeMargin";
    public const string HeaderMarginKey = "PageHeaderSafeAreaMargin";
    public const string HeaderPaddingKey = "PageHeaderSafeAreaPadding";

    /// <summary>
    /// Refreshes the safe-area resources of the application; currently does nothing.
    /// </summary>
    /// <param name="application">Application owning the resources.</param>
    public static void Refresh(Microsoft.Maui.Controls.Application application)
    {
    }

    /// <summary>
    /// Returns the safe insets, currently always zero.
    /// </summary>
    private static Thickness GetInsets()
        => new Thickness(0);
}
