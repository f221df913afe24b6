/*
 * Row-height helpers for text items, which CustomDrawable uses to advance each drawn line, plus a
 * bitmap export that returns an empty string for any input.
 */
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using Brimera.Objects;

namespace Brimera.TechnicalServices;

public static class TextItemsToBitmapHelper
{
    private static string ExportImage(List<TextItem> textItems)
    {
        return string.Empty;
    }

    public static string ConvertTextItemToBitmap(List<TextItem> textItems)
    {
        return ExportImage(textItems);
    }

    /// <summary>
    /// Heights by font size: Small 10, Normal 15, Big 30, Big2X1Y 35, and 25 for every other size.
    /// </summary>
    public static float GetHeight(TextItem textItem)
    {
        switch (textItem.FontSize)
        {
            case EFontSize.Big2X1Y:
                return 35;
            case EFontSize.Big:
                return 30;
            case EFontSize.Small:
                return 10;
            case EFontSize.Normal:
                return 15;
            default:
                return 25;
        }
    }

    /// <summary>
    /// Sums the per-item heights; a Normal item and a Big item give 15 + 30 = 45, and an empty list
    /// gives 0.
    /// </summary>
    public static double GetTotalHeight(List<TextItem> textItems)
    {
        double result = 0;
        foreach (var textItem in textItems)
        {
            result = result + GetHeight(textItem);
        }

        return result;
    }

    private static Thickness GetSimulatedSafeAreaInsets()
    {
        double topSafeAreaInset = 150;

        return new Thickness(0, topSafeAreaInset);
    }
}
