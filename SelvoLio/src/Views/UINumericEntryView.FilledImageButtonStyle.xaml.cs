/*
 * Builds in code an ImageButton style for the numeric entry view, with a themed base background,
 * corner radius, padding and margin. It also adds a CommonStates group whose Disabled and Pressed
 * states replace the background for the light and dark themes. Colours are read from this view's
 * Resources, so those keys must resolve when the method runs.
 */
namespace SelvoLio.Views;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

public partial class UINumericEntryView : ContentView
{
    private Style CreateImageButtonStyle()
    {
        Style style = new Style(typeof(ImageButton));

        // A missing key or a value that is not a Color makes the lookup or cast throw, and the
        // style is not built.
        Color normalLight = (Color)Resources["Gray100"];
        Color normalDark = (Color)Resources["Gray600"];
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = normalLight, Dark = normalDark })
        });
        style.Setters.Add(new Setter { Property = ImageButton.CornerRadiusProperty, Value = 8 });
        style.Setters.Add(new Setter { Property = ImageButton.PaddingProperty, Value = new Thickness(10d) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });

        // The group and state names must match the names the visual state manager switches
        // between, or these states never take effect.
        VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };

        // Normal has no setters, so entering it drops the Disabled or Pressed override and the
        // style's own background shows again.
        VisualState normalState = new VisualState { Name = "Normal" };
        commonStates.States.Add(normalState);

        VisualState disabledState = new VisualState { Name = "Disabled" };
        Color disabledLight = (Color)Resources["Gray200"];
        Color disabledDark = (Color)Resources["Gray600"];
        disabledState.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = disabledLight, Dark = disabledDark })
        });
        commonStates.States.Add(disabledState);

        VisualState pressedState = new VisualState { Name = "Pressed" };
        // Ripple is used for both themes, so a pressed button looks the same in light and dark.
        Color pressedLight = (Color)Resources["Ripple"];
        Color pressedDark = (Color)Resources["Ripple"];
        pressedState.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = pressedLight, Dark = pressedDark })
        });
        commonStates.States.Add(pressedState);

        VisualStateGroupList stateGroups = new VisualStateGroupList();
        stateGroups.Add(commonStates);
        // The groups are applied through a style setter, so every ImageButton using this style
        // gets these states.
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });

        return style;
    }
}
