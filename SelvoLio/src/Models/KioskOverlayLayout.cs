/*
 * Computes star-sized row and column lengths for a three-by-three overlay grid whose middle cell
 * holds the content. Both public constructors feed one private constructor, one from a border
 * config and one from pixel sizes. It turns each dimension into a percentage of the logical screen
 * size, clamps it to 1..100 and splits the rest between the margins. In accessibility mode the
 * content height is capped by ResolveAccessibleHeightPercent, and all vertical slack goes to the
 * top row so the content sits at the bottom.
 */
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using SelvoLio.Views;
using Microsoft.Maui;
using System;

namespace SelvoLio.Models;

public class KioskOverlayLayout
{
    public GridLength TopRow { get; }
    public GridLength ContentRow { get; }
    public GridLength BottomRow { get; }
    public GridLength LeftColumn { get; }
    public GridLength ContentColumn { get; }
    public GridLength RightColumn { get; }

    public KioskOverlayLayout(
        UIBorderConfig border,
        bool isAccessibilityMode,
        KioskGeneralAppearanceConfig general = null)
        : this(
            border?.HeightPercent,
            border?.Height,
            border?.WidthPercent,
            border?.Width,
            isAccessibilityMode,
            general)
    {
    }

    public KioskOverlayLayout(int heightPx, int widthPx, bool isAccessibilityMode, KioskGeneralAppearanceConfig general = null)
        : this(null, heightPx, null, widthPx, isAccessibilityMode, general)
    {
    }

    private KioskOverlayLayout(
        int? heightPercent,
        int? heightPx,
        int? widthPercent,
        int? widthPx,
        bool isAccessibilityMode,
        KioskGeneralAppearanceConfig general)
    {
        var screenSize = KioskScreenSizeHelper.GetLogicalScreenSize();

        // When the screen size is unknown or not positive, pixels are measured against a 1920
        // reference, e.g. 960 px gives 50.
        var contentHeightPercent = Math.Clamp(
            ResolvePercent(heightPercent, heightPx, screenSize?.height, 1920),
            1,
            100);

        if (isAccessibilityMode && general is not null)
        {
            // Min means the accessible cap can only shrink the content; a configured 70 with an
            // accessible 50 yields 50.
            contentHeightPercent = Math.Min(
                contentHeightPercent,
                ResolveAccessibleHeightPercent(general));
        }

        var contentWidthPercent = Math.Clamp(
            ResolvePercent(widthPercent, widthPx, screenSize?.width, 1080),
            1,
            100);

        ContentRow = new GridLength(contentHeightPercent, GridUnitType.Star);
        // With content at 60 the top and bottom rows get 20 each, or 40 and 0 in accessibility
        // mode.
        TopRow = new GridLength(
            isAccessibilityMode ? 100 - contentHeightPercent : (100 - contentHeightPercent) / 2,
            GridUnitType.Star);
        BottomRow = new GridLength(
            isAccessibilityMode ? 0 : (100 - contentHeightPercent) / 2,
            GridUnitType.Star);

        ContentColumn = new GridLength(contentWidthPercent, GridUnitType.Star);
        // Both side columns share one value; content at 80 leaves 10 on each side.
        LeftColumn = RightColumn = new GridLength((100 - contentWidthPercent) / 2d, GridUnitType.Star);
    }

    public static double ResolveAccessibleHeightPercent(KioskGeneralAppearanceConfig general)
    {
        if (general.AccessibilityHeightPercent is int configured)
        {
            return Math.Clamp(configured, 1, 100);
        }

        var screenSize = KioskScreenSizeHelper.GetLogicalScreenSize();
        // The pattern fails when the screen size is null, so an unknown size counts as portrait
        // and yields 50.
        var isLandscape = screenSize is { width: var width, height: var height }
            && width > height;
        return isLandscape ? 80 : 50;
    }

    private static double ResolvePercent(int? explicitPercent, int? absolutePx, int? viewportSize, double reference)
    {
        // An explicit percent wins over pixels when both are set, and it is not clamped here
        // because the caller clamps it.
        if (explicitPercent is not null)
        {
            return explicitPercent.Value;
        }

        if (absolutePx is null)
        {
            // With neither value given, the content fills the whole dimension.
            return 100;
        }

        // A null viewport fails the comparison, so 540 px of width with no screen size gives 540 *
        // 100 / 1080 = 50.
        return absolutePx.Value * 100d / (viewportSize > 0 ? viewportSize.Value : reference);
    }
}
