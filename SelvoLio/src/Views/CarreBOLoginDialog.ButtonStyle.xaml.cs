/*
 * Builds, in code, a Button style for the login dialog. Base setters give theme-dependent text and
 * background colors, font, corner radius, padding and margin. A CommonStates visual state group
 * overrides the text and background colors in its Disabled and Pressed states. CreateThemeColor
 * pairs a light and a dark resource key into an app-theme binding, so every key used here and
 * FontSizeNormal must be present in Resources before CreateButtonStyle runs.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class CarreBOLoginDialog
{
    private Style CreateButtonStyle()
    {
        Style style = new Style(typeof(Button));
        style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = CreateThemeColor("Black", "White") });
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeColor("Gray100", "Gray600") });
        style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
        // The font size is read once when the style is built, so later changes to that resource do
        // not reach this style.
        style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = Resources["FontSizeNormal"] });
        style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
        style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10.0) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0.0) });

        VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };

        // Normal has no setters, so the base setters apply, but the state is still needed so the
        // manager can return to it after Pressed or Disabled.
        VisualState normalState = new VisualState { Name = "Normal" };
        commonStates.States.Add(normalState);

        VisualState disabledState = new VisualState { Name = "Disabled" };
        disabledState.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = CreateThemeColor("Gray400", "Gray200") });
        disabledState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeColor("Gray200", "Gray600") });
        commonStates.States.Add(disabledState);

        VisualState pressedState = new VisualState { Name = "Pressed" };
        pressedState.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = CreateThemeColor("Gray950", "Gray200") });
        // Both themes use the same key, so the pressed background does not change between light
        // and dark.
        pressedState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeColor("Ripple", "Ripple") });
        commonStates.States.Add(pressedState);

        VisualStateGroupList visualStateGroups = new VisualStateGroupList();
        visualStateGroups.Add(commonStates);
        // The state group is set through a style setter, so every button that uses this style gets
        // these states.
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroups });
        return style;
    }

    private global::Microsoft.Maui.Controls.BindingBase CreateThemeColor(string lightKey, string darkKey)
    {
        return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
            // The cast throws if the resource under that key is not a Color.
            Light = (Color)Resources[lightKey],
            Dark = (Color)Resources[darkKey]
        });
    }
}
