/*
 * Builds a Button style in code for the inactivity dialog. CreateButtonStyle combines fixed sizes
 * with colors and fonts looked up by key in the application's resources, and ThemeValue pairs a
 * light and a dark resource for each color. Any missing key makes FindResource throw, so building
 * the style fails as a whole.
 */
using System.Collections.Generic;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Dialogs;

public partial class InactivityTimeoutDialog : Popup
{
    private sealed partial class ButtonStyleBuilder
    {
        internal Style CreateButtonStyle()
        {
            // These base setters apply whenever the current visual state does not override the
            // same property.
            var style = new Style(typeof(Button));

            style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeValue("Black", "White") });
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeValue("Gray100", "Gray600") });
            style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = FindResource("DefaultFontFamily") });
            style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = FindResource("FontSizeNormal") });
            style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
            style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10d) });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };

            // Normal has no setters, so returning to it restores the base text and background
            // colors set above.
            var normalState = new VisualState { Name = "Normal" };
            commonStates.States.Add(normalState);

            var disabledState = new VisualState { Name = "Disabled" };
            disabledState.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeValue("Gray400", "Gray200") });
            disabledState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeValue("Gray200", "Gray600") });
            commonStates.States.Add(disabledState);

            var pressedState = new VisualState { Name = "Pressed" };
            pressedState.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeValue("Gray950", "Gray200") });
            // Both themes use the same key, so the pressed background does not change with the
            // theme.
            pressedState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeValue("Ripple", "Ripple") });
            commonStates.States.Add(pressedState);

            var stateGroups = new VisualStateGroupList();
            stateGroups.Add(commonStates);
            // The state groups are attached through a setter, so every button that takes this
            // style gets its own Normal, Disabled and Pressed states.
            style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });

            return style;
        }

        private static global::Microsoft.Maui.Controls.BindingBase ThemeValue(string lightKey, string darkKey)
        {
            // Both keys are looked up right away, so a key missing in either theme fails here, not
            // later on a theme switch.
            return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = FindResource(lightKey), Dark = FindResource(darkKey) });
        }

        private static object FindResource(string key)
        {
            // This also throws when Application.Current is null, so call it only once the
            // application and its resources exist.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value))
                return value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
