/*
 * Builds a flat, transparent, rounded Button style in code for the overlay, with text colours that
 * follow the light or dark app theme. A CommonStates visual-state group is attached through a
 * style setter, so the look changes when a button is disabled or pressed. All colours are read
 * from this view's Resources when the method runs, so those entries must be loaded before it is
 * called.
 */
#nullable disable
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class CreditCardTransactionOverlayView : ContentView
    {
        private Style CreateOverlayButtonStyle()
        {
            var style = new Style(typeof(Button));

            // Each value must match its property's type: CornerRadius takes an int (8), while
            // BorderWidth takes a double, hence 0d rather than 0.
            style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
            style.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0d });
            // Thickness(0d, 10d) gives 0 left and right and 10 top and bottom.
            style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d, 10d) });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
            style.Setters.Add(new Setter
            {
                Property = Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // The indexer reads the key at call time, and the cast needs a Color stored
                    // under that key.
                    Light = (Color)Resources["Gray900"],
                    Dark = (Color)Resources["White"]
                })
            });

            var normal = new VisualState { Name = "Normal" };
            // Normal resets opacity to 1, so leaving Disabled (0.25) restores full opacity.
            normal.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1d });

            var disabled = new VisualState { Name = "Disabled" };
            disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
            disabled.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.25 });

            var pressed = new VisualState { Name = "Pressed" };
            pressed.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1d });
            pressed.Setters.Add(new Setter
            {
                Property = Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)Resources["Gray950"],
                    Dark = (Color)Resources["Gray200"]
                })
            });
            pressed.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // Both themes use the same key, so the pressed background does not change with
                    // the theme.
                    Light = (Color)Resources["Ripple"],
                    Dark = (Color)Resources["Ripple"]
                })
            });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(normal);
            commonStates.States.Add(disabled);
            commonStates.States.Add(pressed);

            var stateGroups = new VisualStateGroupList();
            stateGroups.Add(commonStates);

            // Styled buttons get these states through this setter and need no per-button
            // VisualStateManager markup.
            style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });

            return style;
        }
    }
}
