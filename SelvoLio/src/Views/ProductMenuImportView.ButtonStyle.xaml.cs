/*
 * Builds a Button style in code for the product menu import page. It sets base text, background,
 * font, corner and spacing values, then adds Normal, Disabled and Pressed states that override the
 * colours. Each colour comes through ThemeColor, which pairs a light and a dark resource key from
 * the page's Resources. Every resource is read when the style is built, so those keys must already
 * be in Resources before CreateButtonStyle is called.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class ProductMenuImportView : ContentPage
{
    /// <summary>
    /// Returns a new Style on each call, so separate calls give separate instances.
    /// </summary>
    private Style CreateButtonStyle()
    {
        Style style = new Style(typeof(Button));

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
            Value = "OpenSansRegular"
        });
        // The size is read from Resources once, when the style is built; a later change to that
        // entry does not reach this setter.
        style.Setters.Add(new Setter
        {
            Property = Button.FontSizeProperty,
            Value = Resources["FontSizeNormal"]
        });
        style.Setters.Add(new Setter
        {
            Property = Button.CornerRadiusProperty,
            Value = 8
        });
        style.Setters.Add(new Setter
        {
            Property = Button.PaddingProperty,
            Value = new Thickness(10.0)
        });
        style.Setters.Add(new Setter
        {
            Property = View.MarginProperty,
            Value = new Thickness(0.0)
        });

        // Normal adds no setters, so in that state the button shows the base setter values above.
        VisualState normal = new VisualState { Name = "Normal" };

        VisualState disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter
        {
            Property = Button.TextColorProperty,
            Value = ThemeColor("Gray400", "Gray200")
        });
        disabled.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = ThemeColor("Gray200", "Gray600")
        });

        VisualState pressed = new VisualState { Name = "Pressed" };
        pressed.Setters.Add(new Setter
        {
            Property = Button.TextColorProperty,
            Value = ThemeColor("Gray950", "Gray200")
        });
        pressed.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = ThemeColor("Ripple", "Ripple")
        });

        VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(normal);
        commonStates.States.Add(disabled);
        commonStates.States.Add(pressed);

        VisualStateGroupList groups = new VisualStateGroupList();
        groups.Add(commonStates);

        // The state groups are set through a setter, so each button that takes this style gets the
        // Normal, Disabled and Pressed overrides.
        style.Setters.Add(new Setter
        {
            Property = VisualStateManager.VisualStateGroupsProperty,
            Value = groups
        });

        return style;
    }

    /// <summary>
    /// Both keys must name Color entries in Resources; otherwise the cast throws.
    /// </summary>
    private global::Microsoft.Maui.Controls.BindingBase ThemeColor(string lightKey, string darkKey)
    {
        return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
            Light = (Color)Resources[lightKey],
            Dark = (Color)Resources[darkKey]
        });
    }
}
