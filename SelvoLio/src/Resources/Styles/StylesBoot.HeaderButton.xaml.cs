/*
 * Builds a flat Button style in code: no border width, zero padding, a 2-unit margin, filling its
 * layout slot both ways, with colors resolved from resource keys and switched between light and
 * dark themes. Disabled and Pressed visual states override the text and background colors. Every
 * color goes through FindStaticResource, so each key it asks for must already be in this
 * dictionary or the application's resources before CreateBootButtonStyle runs.
 */
namespace SelvoLio.Resources.Styles;

using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

public partial class StylesBootDictionary : ResourceDictionary
{
    private Style CreateBootButtonStyle()
    {
        var style = new Style(typeof(Button));
        style.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(2d) });
        style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill });
        style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill });
        style.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = FindStaticResource("Gray200") });
        // Light uses Gray025 and dark uses Gray600; the Disabled and Pressed states below replace
        // this value while they are active.
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeBinding("Gray025", "Gray600") });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };

        // Normal has no setters, so leaving Disabled or Pressed falls back to the base setters
        // above.
        var normal = new VisualState { Name = "Normal" };
        commonStates.States.Add(normal);

        var disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = CreateThemeBinding("Gray950", "Gray200") });
        disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeBinding("Gray200", "Gray600") });
        commonStates.States.Add(disabled);

        var pressed = new VisualState { Name = "Pressed" };
        pressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = CreateThemeBinding("Gray950", "Gray200") });
        // Both themes use the same Ripple key, so the pressed background is the same in light and
        // dark.
        pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeBinding("Ripple", "Ripple") });
        commonStates.States.Add(pressed);

        var stateGroups = new VisualStateGroupList();
        stateGroups.Add(commonStates);
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });

        return style;
    }

    /// <summary>
    /// Each call builds a new binding, so every setter gets its own instance.
    /// </summary>
    private BindingBase CreateThemeBinding(string lightKey, string darkKey)
    {
        var extension = new AppThemeBindingExtension
        {
            Light = FindStaticResource(lightKey),
            Dark = FindStaticResource(darkKey)
        };
        return ((IMarkupExtension<BindingBase>)extension).ProvideValue(null);
    }

    private object FindStaticResource(string key)
    {
        // This dictionary is checked first, so a key defined here shadows an application-level key
        // with the same name.
        if (TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        // A missing key fails while the style is being built, not later when a button is drawn.
        throw new KeyNotFoundException($"StaticResource not found for key {key}");
    }
}
