/*
 * Builds a Button style in code. Text and background colors follow the light or dark app theme,
 * the font and size come from the page's resources, and corner radius, padding and margin are
 * fixed. A "CommonStates" visual state group swaps the colors when a button is disabled or
 * pressed. Every color and font value is read from the page's Resources dictionary at the moment
 * the method runs, so those keys must already resolve then. The style is returned rather than
 * applied, leaving the caller to attach it.
 */
namespace SelvoLio.Views
{
    public partial class TimeTrackingUserHomeView : global::Microsoft.Maui.Controls.ContentPage
    {
        global::Microsoft.Maui.Controls.Style CreateButtonStyle()
        {
            // The style targets Button, so its setters may use Button's bindable properties as
            // well as those inherited from View and VisualElement.
            var buttonStyle = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button));

            buttonStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                // Each theme-dependent value passes a light/dark pair of resource colors to
                // AppThemeBindings.Create, so the chosen color follows the current app theme.
                Property = global::Microsoft.Maui.Controls.Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Black"], Dark = Resources["White"] })
            });
            buttonStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray100"], Dark = Resources["Gray600"] })
            });
            buttonStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Button.FontFamilyProperty,
                Value = Resources["DefaultFontFamily"]
            });
            buttonStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Button.FontSizeProperty,
                Value = Resources["FontSizeNormal"]
            });
            buttonStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                // The int literal matches the int type of Button.CornerRadius.
                Property = global::Microsoft.Maui.Controls.Button.CornerRadiusProperty,
                Value = 8
            });
            buttonStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                // A single value of 10 gives equal padding on all four sides.
                Property = global::Microsoft.Maui.Controls.Button.PaddingProperty,
                Value = new global::Microsoft.Maui.Thickness(10d)
            });
            buttonStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                // A margin of 0 means the buttons bring no outer spacing of their own, leaving
                // spacing to their containers.
                Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                Value = new global::Microsoft.Maui.Thickness(0d)
            });

            // VisualStateManager matches these group and state names as strings, so
            // "CommonStates", "Normal", "Disabled" and "Pressed" must be spelled exactly.
            var commonStates = new global::Microsoft.Maui.Controls.VisualStateGroup { Name = "CommonStates" };

            // Normal has no setters, so returning to Normal from Pressed or Disabled falls back to
            // the base setters above.
            var normalState = new global::Microsoft.Maui.Controls.VisualState { Name = "Normal" };
            commonStates.States.Add(normalState);

            var disabledState = new global::Microsoft.Maui.Controls.VisualState { Name = "Disabled" };
            disabledState.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray400"], Dark = Resources["Gray200"] })
            });
            disabledState.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray200"], Dark = Resources["Gray600"] })
            });
            commonStates.States.Add(disabledState);

            // Pressed state: darker text in light theme, and a background drawn from the "Ripple"
            // resource.
            var pressedState = new global::Microsoft.Maui.Controls.VisualState { Name = "Pressed" };
            pressedState.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray950"], Dark = Resources["Gray200"] })
            });
            pressedState.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                // Both themes use the same "Ripple" resource, so the pressed background does not
                // change with the theme.
                Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Ripple"], Dark = Resources["Ripple"] })
            });
            commonStates.States.Add(pressedState);

            var visualStateGroups = new global::Microsoft.Maui.Controls.VisualStateGroupList();
            visualStateGroups.Add(commonStates);

            // The state groups are attached through a setter, so every button using this style
            // gets them along with the base values.
            buttonStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,
                Value = visualStateGroups
            });

            // Each call builds a new Style with new setters and state objects.
            return buttonStyle;
        }
    }
}
