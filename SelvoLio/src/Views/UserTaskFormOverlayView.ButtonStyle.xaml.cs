/*
 * Builds in code a Button style for the task form overlay: borderless, unpadded buttons that fill
 * their cell with a small margin, plus a CommonStates group that recolors text and background when
 * a button is disabled or pressed. Colors are read from the view's Resources, so those keys must
 * resolve when CreateButtonStyle runs.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class UserTaskFormOverlayView : ContentView
    {
        /// <summary>
        /// Each call builds a new Style instance.
        /// </summary>
        private Style CreateButtonStyle()
        {
            var style = new Style(typeof(Button));
            style.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0d });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(2) });
            style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0) });
            style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill });
            style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill });

            // The cast fails if the entry is missing or not a Color; the same holds for Gray950
            // and Ripple below.
            var gray200 = (Color)Resources["Gray200"];
            style.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = gray200 });
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };

            // Normal has no setters, so moving back to Normal drops the state setters and the base
            // setters above apply again.
            var normal = new VisualState { Name = "Normal" };
            commonStates.States.Add(normal);

            var gray950 = (Color)Resources["Gray950"];

            var disabled = new VisualState { Name = "Disabled" };
            // Disabled text uses Gray950 under the light theme and Gray200 under the dark theme.
            disabled.Setters.Add(new Setter
            {
                Property = Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray950, Dark = gray200 })
            });
            disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
            commonStates.States.Add(disabled);

            var ripple = (Color)Resources["Ripple"];

            var pressed = new VisualState { Name = "Pressed" };
            pressed.Setters.Add(new Setter
            {
                Property = Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray950, Dark = gray200 })
            });
            // Light and Dark are both Ripple, so the pressed background is the same in either
            // theme.
            pressed.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = ripple, Dark = ripple })
            });
            commonStates.States.Add(pressed);

            var visualStateGroups = new VisualStateGroupList();
            visualStateGroups.Add(commonStates);
            // Attaching the groups through a style setter gives every button using this style the
            // same states.
            style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroups });

            return style;
        }
    }
}
