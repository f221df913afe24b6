/*
 * Builds an Entry style in code whose text and placeholder colors follow the light or dark app
 * theme, with a transparent background, a fixed font family and a caller-given size. A
 * CommonStates group switches text to a dimmer themed color while disabled. Every color comes from
 * this view's Resources, so a missing key or non-Color value throws while the style is built.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class IdentificationWindowOverlayView
{
    private Style CreateEntryStyle(double fontSizeNormal)
    {
        Style style = new(typeof(Entry));

        global::Microsoft.Maui.Controls.BindingBase textColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
            Light = (Color)Resources["Black"],
            Dark = (Color)Resources["White"]
        });
        style.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = textColor });
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
        style.Setters.Add(new Setter { Property = Entry.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = Entry.FontSizeProperty, Value = fontSizeNormal });

        global::Microsoft.Maui.Controls.BindingBase placeholderColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
            Light = (Color)Resources["Gray400"],
            Dark = (Color)Resources["Gray500"]
        });
        style.Setters.Add(new Setter { Property = Entry.PlaceholderColorProperty, Value = placeholderColor });

        // MAUI's VisualStateManager applies states by these exact names, so renaming the group or
        // its states stops them working.
        VisualStateGroup commonStates = new() { Name = "CommonStates" };
        // Normal has no setters, so leaving Disabled brings back the style's base text color.
        VisualState normal = new() { Name = "Normal" };
        commonStates.States.Add(normal);

        VisualState disabled = new() { Name = "Disabled" };
        global::Microsoft.Maui.Controls.BindingBase disabledTextColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
            Light = (Color)Resources["Gray300"],
            Dark = (Color)Resources["Gray600"]
        });
        disabled.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = disabledTextColor });
        commonStates.States.Add(disabled);

        VisualStateGroupList groups = new();
        groups.Add(commonStates);
        // The groups go in through a setter so any Entry using this style picks them up.
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

        return style;
    }
}
