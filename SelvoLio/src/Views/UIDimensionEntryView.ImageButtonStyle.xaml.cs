/*
 * Builds, in code, an ImageButton style whose background follows the app's light or dark theme and
 * changes with the button's visual state. CreateImageButtonStyle reads its colors by key from this
 * view's Resources and casts them to Color, so those keys must be present and hold colors when it
 * runs. It sets the base background, corner radius, padding and margin, then attaches a
 * CommonStates group with Normal, Disabled and Pressed states.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;
namespace SelvoLio.Views;

public partial class UIDimensionEntryView : ContentView
{
    private Style CreateImageButtonStyle()
    {
        Style style = new Style(typeof(ImageButton));

        global::Microsoft.Maui.Controls.BindingBase normalBackground = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
            Light = (Color)Resources["Gray100"],
            Dark = (Color)Resources["Gray600"]
        });
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = normalBackground
        });
        style.Setters.Add(new Setter
        {
            Property = ImageButton.CornerRadiusProperty,
            Value = 8
        });
        style.Setters.Add(new Setter
        {
            Property = ImageButton.PaddingProperty,
            Value = new Thickness(10.0)
        });
        style.Setters.Add(new Setter
        {
            Property = View.MarginProperty,
            Value = new Thickness(0.0)
        });

        VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };
        // Normal carries no setters, so returning to it drops the state's background and the
        // style's base background applies again.
        commonStates.States.Add(new VisualState { Name = "Normal" });

        VisualState disabled = new VisualState { Name = "Disabled" };
        global::Microsoft.Maui.Controls.BindingBase disabledBackground = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
            Light = (Color)Resources["Gray200"],
            Dark = (Color)Resources["Gray600"]
        });
        disabled.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = disabledBackground
        });
        commonStates.States.Add(disabled);

        VisualState pressed = new VisualState { Name = "Pressed" };
        global::Microsoft.Maui.Controls.BindingBase pressedBackground = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
            // Ripple is used for both themes, so the pressed color is the same in light and dark.
            Light = (Color)Resources["Ripple"],
            Dark = (Color)Resources["Ripple"]
        });
        pressed.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = pressedBackground
        });
        commonStates.States.Add(pressed);

        VisualStateGroupList stateGroups = new VisualStateGroupList();
        stateGroups.Add(commonStates);
        // Attaching the groups through a style setter gives every button that uses this style the
        // same three states.
        style.Setters.Add(new Setter
        {
            Property = VisualStateManager.VisualStateGroupsProperty,
            Value = stateGroups
        });

        return style;
    }
}
