/*
 * Builds MAUI styles in code for activity indicators, borders and box views, with colours that
 * switch between the light and dark app themes. Colour values are looked up by key, first in this
 * dictionary and then in the application's resources. The dictionary's XAML entries must therefore
 * be loaded before any Create method runs.
 */
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Resources.Styles;

public partial class StylesBootDictionary : ResourceDictionary
{
    public StylesBootDictionary()
    {
        // Loads the XAML-defined entries that FindStaticResource searches first.
        InitializeComponent();
    }

    internal Style CreateActivityIndicatorStyle()
    {
        var style = new Style(typeof(ActivityIndicator));
        style.Setters.Add(new Setter
        {
            Property = ActivityIndicator.ColorProperty,
            Value = CreateThemeValue("Primary", "White")
        });
        return style;
    }

    internal Style CreateBorderStyle()
    {
        var style = new Style(typeof(Border));
        style.Setters.Add(new Setter
        {
            Property = Border.StrokeProperty,
            Value = CreateThemeValue("Gray200", "Gray500")
        });
        // A plain Rectangle gives the border outline square corners.
        style.Setters.Add(new Setter
        {
            Property = Border.StrokeShapeProperty,
            Value = new Rectangle()
        });
        style.Setters.Add(new Setter
        {
            Property = View.MarginProperty,
            Value = new Thickness(0.0)
        });
        style.Setters.Add(new Setter
        {
            Property = Border.StrokeThicknessProperty,
            Value = 1.0
        });
        return style;
    }

    internal Style CreateBoxViewStyle()
    {
        var style = new Style(typeof(BoxView));
        style.Setters.Add(new Setter
        {
            Property = BoxView.ColorProperty,
            Value = CreateThemeValue("Gray950", "Gray200")
        });
        return style;
    }

    /// <summary>
    /// Makes a one-unit-high BoxView for use as a divider line. Both theme branches use the same
    /// key, so its colour does not change with the theme.
    /// </summary>
    internal object CreateLineBoxViewStyle()
    {
        var style = new Style(typeof(BoxView));
        style.Setters.Add(new Setter
        {
            Property = VisualElement.HeightRequestProperty,
            Value = 1.0
        });
        style.Setters.Add(new Setter
        {
            Property = BoxView.ColorProperty,
            Value = CreateThemeValue("Gray200", "Gray200")
        });
        return style;
    }

    /// <summary>
    /// Both keys are resolved when the binding is built, so a missing key throws here and not later
    /// when the theme changes.
    /// </summary>
    private AppThemeBinding CreateThemeValue(string lightKey, string darkKey)
    {
        return new AppThemeBinding
        {
            Light = FindStaticResource(lightKey),
            Dark = FindStaticResource(darkKey)
        };
    }

    /// <summary>
    /// Searches this dictionary first, then the application's resources. If Application.Current is
    /// null, only the local lookup is tried before KeyNotFoundException is thrown.
    /// </summary>
    private object FindStaticResource(string key)
    {
        if (TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        throw new KeyNotFoundException($"StaticResource not found for key {key}");
    }
}
