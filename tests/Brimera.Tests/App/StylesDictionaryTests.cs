/*
 * Merges the app dictionaries into a new Application in App's order, then builds StylesDictionary,
 * whose C#-built styles resolve their bases from the earlier dictionaries or from its own keys.
 */
using Microsoft.Maui.Controls;
using SelvoLio.Resources.Styles;
using Xunit;

namespace Brimera.Tests.App;

/// <summary>The app-wide styles: the dictionaries App merges load, and the C#-built styles reach their keys.</summary>
public class StylesDictionaryTests
{
    [Fact]
    public void StylesDictionary_LoadedAfterTheColours_GivesTheDialogBorderAndHeaderStyles()
    {
        var app = new Application();
        // In App's order: each dictionary reads the ones merged before it.
        app.Resources.MergedDictionaries.Add(new ColorsDictionary());
        app.Resources.MergedDictionaries.Add(new IconsDictionary());
        app.Resources.MergedDictionaries.Add(new MaterialIconGlyphsDictionary());
        app.Resources.MergedDictionaries.Add(new MaterialSymbolsDictionary());
        app.Resources.MergedDictionaries.Add(new FontSizesDictionary());
        app.Resources.MergedDictionaries.Add(new StylesBootDictionary());

        // Built only after the merges, since its styles look up keys the earlier dictionaries
        // provide.
        var styles = new StylesDictionary();

        var form = Assert.IsType<Style>(styles["FormBorderStyle"]);
        Assert.Equal(typeof(Border), form.TargetType);
        Assert.Contains(form.Setters, s => s.Property == Border.StrokeThicknessProperty && Equals(s.Value, 1d));
        // A key-based base, resolved later by resource lookup, unlike BasedOn below, which holds
        // the resolved style itself.
        Assert.Equal("HeaderButtonStyle", ((Style)styles["HeaderCloseButtonStyle"]).BaseResourceKey);
        Assert.Same(app.Resources["HeaderGridStyle"], ((Style)styles["PageHeaderGridStyle"]).BasedOn);
        // Here the base comes from the same dictionary rather than from the app's merged ones.
        Assert.Same(styles["TransparentButton"], ((Style)styles["InnerSelectButtonStyle"]).BasedOn);
    }
}
