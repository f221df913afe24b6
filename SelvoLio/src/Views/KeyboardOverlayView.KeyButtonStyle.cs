/*
 * Builds a theme-aware style for ImageButton keys, taking light and dark colors by key from this
 * view's Resources. CreateKeyButtonStyle sets fixed rounding and spacing, then attaches a
 * CommonStates group so that Disabled and Pressed swap the background. CreateThemeColor turns each
 * key pair into a binding that follows the app theme. The named colors must be in Resources before
 * the style is built.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class KeyboardOverlayView
    {
        private Style CreateKeyButtonStyle()
        {
            var style = new Style(typeof(ImageButton));

            style.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = CreateThemeColor("Gray100", "Gray600")
            });
            style.Setters.Add(new Setter { Property = ImageButton.CornerRadiusProperty, Value = 8 });
            style.Setters.Add(new Setter { Property = ImageButton.PaddingProperty, Value = new Thickness(10) });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };

            // Normal has no setters, so the style's base background returns when the button leaves
            // Disabled or Pressed.
            commonStates.States.Add(new VisualState { Name = "Normal" });

            var disabled = new VisualState { Name = "Disabled" };
            disabled.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = CreateThemeColor("Gray200", "Gray600")
            });
            commonStates.States.Add(disabled);

            var pressed = new VisualState { Name = "Pressed" };
            pressed.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = CreateThemeColor("Ripple", "Ripple")
            });
            commonStates.States.Add(pressed);

            var groups = new VisualStateGroupList();
            groups.Add(commonStates);

            // The state groups go in through a style setter, so every button that uses this style
            // gets them.
            style.Setters.Add(new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = groups
            });

            return style;
        }

        private global::Microsoft.Maui.Controls.BindingBase CreateThemeColor(string lightKey, string darkKey)
        {
            // The cast throws on a resource that isn't a Color.
            var light = (Color)Resources[lightKey];
            var dark = (Color)Resources[darkKey];
            return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark });
        }
    }
}
