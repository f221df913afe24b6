/*
 * Builds in code a Button style for text item buttons. The buttons are borderless, unpadded and
 * transparent, and fill their space with a 2-unit margin. A CommonStates group gives them
 * theme-aware text colors when disabled or pressed, and a Ripple background when pressed. Every
 * color comes from this view's Resources, so each key must resolve to a Color when this runs.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using SelvoLio.ViewModels;
using SelvoLio.Services;
using Brimera.Objects.Services;
using Microsoft.Maui.Graphics.Platform;

namespace SelvoLio.Views;

public partial class TextItemsOverlayView : ContentView
{
    private Style CreateTextItemButtonStyle()
    {
        var style = new Style(typeof(Button));
        // Zero border, zero padding and Fill on both axes make the button cover its whole slot,
        // minus the 2-unit margin on each side.
        style.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(2d) });
        style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill });
        style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill });
        style.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = (Microsoft.Maui.Graphics.Color)Resources["Gray200"] });
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        // The empty Normal state lets the visual state manager drop the Disabled or Pressed
        // setters and fall back to the style's base setters.
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter
        {
            Property = Button.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Microsoft.Maui.Graphics.Color)Resources["Gray950"],
                Dark = (Microsoft.Maui.Graphics.Color)Resources["Gray200"]
            })
        });
        // Keeps a disabled button transparent, as it is in its base look.
        disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
        commonStates.States.Add(disabled);

        var pressed = new VisualState { Name = "Pressed" };
        pressed.Setters.Add(new Setter
        {
            Property = Button.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Microsoft.Maui.Graphics.Color)Resources["Gray950"],
                Dark = (Microsoft.Maui.Graphics.Color)Resources["Gray200"]
            })
        });
        pressed.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                // Light and Dark use the same Ripple color, so the pressed background looks the
                // same in both themes.
                Light = (Microsoft.Maui.Graphics.Color)Resources["Ripple"],
                Dark = (Microsoft.Maui.Graphics.Color)Resources["Ripple"]
            })
        });
        commonStates.States.Add(pressed);

        var stateGroups = new VisualStateGroupList();
        stateGroups.Add(commonStates);
        // The state groups go in as a style setter, so every button using this style gets these
        // states.
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });

        return style;
    }
}
