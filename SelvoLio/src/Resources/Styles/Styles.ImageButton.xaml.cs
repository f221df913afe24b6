/*
 * Builds an ImageButton style in code: a background chosen through AppThemeValue.Binding from two
 * named color resources, fixed corner radius, padding and margin, and a CommonStates visual state
 * group whose Disabled and Pressed states swap that background for other resource colors.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Resources.Styles;

public partial class StylesDictionary
{
    /// <summary>
    /// Returns a new Style on each call; registering it is left to the caller.
    /// </summary>
    private Style CreateImageButtonStyle()
    {
        var style = new Style(typeof(ImageButton));

        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeValue.Binding(FindResource("Gray100"), FindResource("Gray600"))
        });
        style.Setters.Add(new Setter { Property = ImageButton.CornerRadiusProperty, Value = 8 });
        style.Setters.Add(new Setter { Property = ImageButton.PaddingProperty, Value = new Thickness(10.0) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0.0) });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };

        // The empty Normal state lets the style's base setters take effect again after Disabled or
        // Pressed ends.
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeValue.Binding(FindResource("Gray200"), FindResource("Gray600"))
        });
        commonStates.States.Add(disabled);

        var pressed = new VisualState { Name = "Pressed" };
        pressed.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeValue.Binding(FindResource("Ripple"), FindResource("Ripple"))
        });
        commonStates.States.Add(pressed);

        var groups = new VisualStateGroupList();
        groups.Add(commonStates);

        // Setting the groups through the style gives every ImageButton using it these state
        // changes without its own visual state markup.
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

        return style;
    }
}
