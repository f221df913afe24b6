/*
 * Builds a flat Button style in code: no border width, a 2-unit margin, no padding, filling both
 * axes, and a transparent background. Its colors are read from the root element's resources by
 * key. Disabled and Pressed visual states change the text color per light or dark theme, and
 * Pressed also swaps the background to the Ripple color.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class DeviceInfoView
    {
        private sealed partial class ButtonStyleFactory
        {
            /// <summary>
            /// Each call builds a new Style and reads the resource colors at that moment, so later
            /// changes to those resource entries do not reach styles already returned.
            /// </summary>
            internal object CreateButtonStyle()
            {
                var style = new Style(typeof(Button));
                // With a width of 0, the border color set below only shows on buttons that set
                // their own BorderWidth.
                style.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0d });
                style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(2d) });
                style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d) });
                style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill });
                style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill });

                // Each lookup expects its key to exist and hold a Color, since the value is cast
                // directly.
                var borderColor = (Color)__root.Resources["Gray200"];
                style.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = borderColor });
                style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });

                var commonStates = new VisualStateGroup { Name = "CommonStates" };

                // Normal has no setters, so returning to it removes the Disabled or Pressed
                // setters and the button falls back to the style's base values.
                var normal = new VisualState { Name = "Normal" };
                commonStates.States.Add(normal);

                var disabled = new VisualState { Name = "Disabled" };
                var disabledTextLight = (Color)__root.Resources["Gray950"];
                var disabledTextDark = (Color)__root.Resources["Gray200"];
                // The text color follows the app theme: Gray950 in light, Gray200 in dark.
                var disabledText = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = disabledTextLight, Dark = disabledTextDark });
                disabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = disabledText });
                disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
                commonStates.States.Add(disabled);

                var pressed = new VisualState { Name = "Pressed" };
                var pressedTextLight = (Color)__root.Resources["Gray950"];
                var pressedTextDark = (Color)__root.Resources["Gray200"];
                var pressedText = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = pressedTextLight, Dark = pressedTextDark });
                pressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = pressedText });
                // Both themes use the same Ripple key, so the pressed background looks the same in
                // light and dark.
                var pressedBackgroundLight = (Color)__root.Resources["Ripple"];
                var pressedBackgroundDark = (Color)__root.Resources["Ripple"];
                var pressedBackground = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = pressedBackgroundLight, Dark = pressedBackgroundDark });
                pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = pressedBackground });
                commonStates.States.Add(pressed);

                var groups = new VisualStateGroupList();
                groups.Add(commonStates);
                // The state groups are set through the style, so every button using this style
                // gets these states.
                style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

                return style;
            }
        }
    }
}
