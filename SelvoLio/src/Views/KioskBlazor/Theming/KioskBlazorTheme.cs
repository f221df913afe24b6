/*
 * Turns kiosk appearance config objects into inline style strings and image URLs for Blazor views,
 * and memoizes each result. Styles are cached per config instance by reference, so two configs
 * with equal values get separate entries. Panel, label and tile styles go in a second dictionary,
 * apart from the other styles. Image URLs are cached by blob code. One lock guards all three
 * caches.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using SelvoLio.Models;

namespace SelvoLio.Views.KioskBlazor.Theming;

public sealed class KioskBlazorTheme
{
    /// <summary>
    /// Keyed by object identity, so a config changed after its first lookup keeps returning its old
    /// cached style.
    /// </summary>
    private readonly Dictionary<object, string> _Styles = new(ReferenceEqualityComparer.Instance);
    /// <summary>
    /// Kept apart because Label shares UITextConfig with Text, Panel shares UIBorderConfig with
    /// Border, and Tile shares UIButtonConfig with Button. A single cache would return one kind's
    /// style for the other.
    /// </summary>
    private readonly Dictionary<object, string> _Labels = new(ReferenceEqualityComparer.Instance);
    private readonly Dictionary<string, string> _ImageUrls = new();
    private readonly KioskBlazorImageService _ImageService;
    private readonly Lock _Lock = new();

    public KioskBlazorTheme(KioskAppearanceConfig config, KioskBlazorImageService imageService)
    {
        _ImageService = imageService;
        Config = config;
        Palette = config?.General?.Palette ?? ColorPalette.DefaultPalette;
        FontFamilyAlias = config?.Welcome?.Title?.FontFamily;
        RootVariables = KioskBlazorStyle.PaletteVariables(Palette) + KioskBlazorStyle.FontVariable(FontFamilyAlias);
    }

    public KioskAppearanceConfig Config { get; }
    public ColorPalette Palette { get; }
    public string FontFamilyAlias { get; }

    /// <summary>
    /// When General is missing this is 100. Otherwise the resolved value is clamped to the range 1
    /// to 100.
    /// </summary>
    public double AccessibleHeightPercent
        => Config?.General is null
            ? 100d
            : Math.Clamp(KioskOverlayLayout.ResolveAccessibleHeightPercent(Config.General), 1d, 100d);

    public string RootVariables { get; }

    public string Text(UITextConfig config) => Get(config, KioskBlazorStyle.Text);
    public string Border(UIBorderConfig config) => Get(config, KioskBlazorStyle.Border);
    public string Panel(UIBorderConfig config) => Get(config, KioskBlazorStyle.Panel, _Labels);
    public string Label(UITextConfig config) => Get(config, KioskBlazorStyle.Label, _Labels);
    public string Button(UIButtonConfig config) => Get(config, KioskBlazorStyle.Button);
    public string Tile(UIButtonConfig config) => Get(config, KioskBlazorStyle.Tile, _Labels);
    public string Image(UIImageConfig config) => Get(config, KioskBlazorStyle.Image);
    public string Icon(UIImageButtonConfig config) => Get(config, KioskBlazorStyle.Icon);
    public string IconInline(UIImageButtonConfig icon, UITextConfig label) => KioskBlazorStyle.IconInline(icon, label);
    public string ImageUrl(UIImageConfig config) => ImageUrl(config?.ActualSource);
    public string ProductImageUrl(Brimera.Objects.Product product, EKioskImageSize size) => _ImageService.ResolveProduct(product, size);

    public string ImageUrl(string blobCode)
    {
        // Null or blank codes return null without touching the cache. A null result from Resolve
        // is still cached.
        if (string.IsNullOrWhiteSpace(blobCode))
            return null;

        using (_Lock.EnterScope())
        {
            if (_ImageUrls.TryGetValue(blobCode, out var url))
                return url;

            url = _ImageService.Resolve(blobCode);
            _ImageUrls[blobCode] = url;
            return url;
        }
    }

    public string OverlayFrame(UIBorderConfig border, bool isAccessibilityMode)
    {
        var screenSize = KioskScreenSizeHelper.GetLogicalScreenSize();
        // Without a screen height the pixel height is divided by 1920. For example, Height 960
        // gives 50, which stays inside the 20 to 100 clamp.
        double height = Math.Clamp(ResolvePercent(border?.HeightPercent, border?.Height, screenSize?.height, 1920), 20, 100);
        if (isAccessibilityMode)
            height = Math.Min(height, AccessibleHeightPercent);
        double width = Math.Clamp(ResolvePercent(border?.WidthPercent, border?.Width, screenSize?.width, 1080), 25, 100);
        return $"--k-ov-h:{KioskBlazorStyle.Percent(height)};--k-ov-w:{KioskBlazorStyle.Percent(width)};";
    }

    /// <summary>
    /// Zero or negative inputs count as unset, and with neither set the result is 100. For example,
    /// 540 px in a 1080 viewport gives 50.
    /// </summary>
    private static double ResolvePercent(int? explicitPercent, int? absolutePx, int? viewportSize, double reference)
        => explicitPercent is > 0 ? explicitPercent.Value : absolutePx is > 0 and var px ? px * 100d / (viewportSize is > 0 ? viewportSize.Value : reference) : 100d;

    private string Get<TConfig>(TConfig config, Func<TConfig, string> convert, Dictionary<object, string> cache = null)
        where TConfig : class
    {
        if (config is null)
            return string.Empty;

        cache ??= _Styles;
        using (_Lock.EnterScope())
        {
            if (cache.TryGetValue(config, out var existing))
                return existing;

            // The converter runs while the lock is held, so other callers wait until it finishes.
            var style = convert(config);
            cache[config] = style;
            return style;
        }
    }
}
