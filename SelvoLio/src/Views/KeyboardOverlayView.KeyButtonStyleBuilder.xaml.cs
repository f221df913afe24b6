/*
 * Builds a Button style for the keyboard overlay's keys, using colors and a font size taken from
 * the resource dictionary of __root. Base setters define the key's look in light and dark themes.
 * A CommonStates visual state group then overrides the text and background colors while a key is
 * disabled or pressed.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class KeyboardOverlayView
{
    private sealed partial class KeyButtonStyleBuilder
    {
        internal Style CreateKeyButtonStyle()
        {
            // Resources are read once, when the style is built, so every key named below must
            // already be present in this dictionary.
            var resources = __root.Resources;

            // Each text and background color goes through AppThemeBindings.Create, so the value
            // follows the app's light or dark theme instead of being a fixed color.
            var keyStyle = new Style(typeof(Button));
            keyStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = resources["Black"], Dark = resources["White"] }) });
            keyStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = resources["Gray100"], Dark = resources["Gray600"] }) });
            keyStyle.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
            keyStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = resources["FontSizeNormal"] });
            keyStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
            keyStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10d) });
            keyStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };

            // Normal has no setters of its own, so leaving Disabled or Pressed removes those
            // overrides and the base setters above take effect again.
            var normalState = new VisualState { Name = "Normal" };
            commonStates.States.Add(normalState);

            var disabledState = new VisualState { Name = "Disabled" };
            disabledState.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = resources["Gray400"], Dark = resources["Gray200"] }) });
            disabledState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = resources["Gray200"], Dark = resources["Gray600"] }) });
            commonStates.States.Add(disabledState);

            var pressedState = new VisualState { Name = "Pressed" };
            pressedState.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = resources["Gray950"], Dark = resources["Gray200"] }) });
            // Ripple is given for both themes, so the pressed background stays the same in light
            // and dark mode.
            pressedState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = resources["Ripple"], Dark = resources["Ripple"] }) });
            commonStates.States.Add(pressedState);

            var stateGroups = new VisualStateGroupList();
            stateGroups.Add(commonStates);
            // The state groups are attached through a setter, so each button that uses this style
            // gets them.
            keyStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });

            // Each call returns a new Style instance.
            return keyStyle;
        }
    }
}
