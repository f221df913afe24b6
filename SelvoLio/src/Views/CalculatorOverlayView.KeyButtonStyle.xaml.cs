/*
 * Builds, in code, the Button style for the calculator keys: base setters for colors, font, corner
 * radius, padding and margin, plus a CommonStates visual state group with Normal, Disabled and
 * Pressed states. Color values go through ThemeColor, which pairs a light and a dark resource
 * color in a theme-aware binding. Font values go through StaticResource, which checks this view's
 * resources before the application's.
 */
using SelvoLio.Services;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Extensions;
using Microsoft.Maui.Graphics;
using MauiColors = Microsoft.Maui.Graphics.Colors;

namespace SelvoLio.Views;

#pragma warning disable WINUITRUEONLY
[Microsoft.Maui.Controls.Xaml.XamlCompilation(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
[Microsoft.Maui.Controls.Xaml.XamlFilePath("Views\\Common\\Overlays\\CalculatorOverlayView.xaml")]
public partial class CalculatorOverlayView : ContentView
{
    /// <summary>
    /// Setter order only matters for readability; the returned style is not applied here, so the
    /// caller must assign it to the key buttons.
    /// </summary>
    private Style CreateKeyButtonStyle()
    {
        var style = new Style(typeof(Button));

        style.Setters.Add(new Setter
        {
            Property = Button.TextColorProperty,
            Value = ThemeColor("Black", "White")
        });
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = ThemeColor("Gray100", "Gray600")
        });
        style.Setters.Add(new Setter
        {
            Property = Button.FontFamilyProperty,
            Value = StaticResource("DefaultFontFamily")
        });
        style.Setters.Add(new Setter
        {
            Property = Button.FontSizeProperty,
            Value = StaticResource("FontSizeNormal")
        });
        style.Setters.Add(new Setter
        {
            Property = Button.CornerRadiusProperty,
            Value = 8
        });
        style.Setters.Add(new Setter
        {
            Property = Button.PaddingProperty,
            Value = new Thickness(10d)
        });
        style.Setters.Add(new Setter
        {
            Property = View.MarginProperty,
            Value = new Thickness(0.0)
        });

        // The group and state names must match the ones the visual state manager uses for buttons,
        // or these setters never take effect.
        var visualStateGroup = new VisualStateGroup { Name = "CommonStates" };

        // Normal has no setters, so returning to it drops the Disabled or Pressed values and the
        // base setters above apply again.
        var visualStateNormal = new VisualState { Name = "Normal" };
        visualStateGroup.States.Add(visualStateNormal);

        var visualStateDisabled = new VisualState { Name = "Disabled" };
        visualStateDisabled.Setters.Add(new Setter
        {
            Property = Button.TextColorProperty,
            Value = ThemeColor("Gray400", "Gray200")
        });
        visualStateDisabled.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = ThemeColor("Gray200", "Gray600")
        });
        visualStateGroup.States.Add(visualStateDisabled);

        var visualStatePressed = new VisualState { Name = "Pressed" };
        visualStatePressed.Setters.Add(new Setter
        {
            Property = Button.TextColorProperty,
            Value = ThemeColor("Gray950", "Gray200")
        });
        // Using the same key for both themes keeps the pressed background identical in light and
        // dark mode.
        visualStatePressed.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = ThemeColor("Ripple", "Ripple")
        });
        visualStateGroup.States.Add(visualStatePressed);

        style.Setters.Add(new Setter
        {
            Property = VisualStateManager.VisualStateGroupsProperty,
            Value = new VisualStateGroupList { visualStateGroup }
        });

        return style;
    }

    /// <summary>
    /// Both colors are read from this view's own Resources right away, so a missing key or a
    /// non-Color value throws when the style is built.
    /// </summary>
    private BindingBase ThemeColor(string lightKey, string darkKey)
    {
        var extension = new AppThemeBindingExtension
        {
            Light = (Color)Resources[lightKey],
            Dark = (Color)Resources[darkKey]
        };
        return AppThemeBindings.Create(extension);
    }

    /// <summary>
    /// The value is looked up once, so later replacing the key in either dictionary does not change
    /// buttons already styled.
    /// </summary>
    private object StaticResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        return Application.Current.Resources[key];
    }
}
#pragma warning restore WINUITRUEONLY
