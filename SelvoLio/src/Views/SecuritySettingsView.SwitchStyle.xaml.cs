
/*
 * Builds a Switch style in code whose colors follow the app's light or dark theme, reading each
 * color from the page's resources. CreateSwitchStyle sets base colors, then attaches a
 * CommonStates group with Normal, Disabled, On and Off states, each overriding some of those
 * colors. ThemeColor turns a light and dark resource key pair into one theme-aware binding.
 */
namespace SelvoLio.Views;
public partial class SecuritySettingsView : ContentPage {

    private Style CreateSwitchStyle() {
        var style = new Style(typeof(Switch));
        style.Setters.Add(new Setter { Property = Switch.OnColorProperty, Value = ThemeColor("Primary", "White") });
        // The base thumb color is a single resource, so it stays the same in both themes.
        style.Setters.Add(new Setter { Property = Switch.ThumbColorProperty, Value = (Color)Resources["White"] });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };

        // Normal has no setters of its own, so the base style's setters apply in that state.
        var normal = new VisualState { Name = "Normal" };
        commonStates.States.Add(normal);

        var disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter { Property = Switch.OnColorProperty, Value = ThemeColor("Gray300", "Gray600") });
        disabled.Setters.Add(new Setter { Property = Switch.ThumbColorProperty, Value = ThemeColor("Gray300", "Gray600") });
        commonStates.States.Add(disabled);

        var on = new VisualState { Name = "On" };
        on.Setters.Add(new Setter { Property = Switch.OnColorProperty, Value = ThemeColor("Secondary", "Gray200") });
        on.Setters.Add(new Setter { Property = Switch.ThumbColorProperty, Value = ThemeColor("Primary", "White") });
        commonStates.States.Add(on);

        var off = new VisualState { Name = "Off" };
        // Off overrides only the thumb color.
        off.Setters.Add(new Setter { Property = Switch.ThumbColorProperty, Value = ThemeColor("Gray400", "Gray500") });
        commonStates.States.Add(off);

        var groups = new VisualStateGroupList();
        groups.Add(commonStates);
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });
        return style;
    }

    /// <summary>
    /// Both keys are looked up and cast right away, so each must name a Color in Resources.
    /// </summary>
    private global::Microsoft.Maui.Controls.BindingBase ThemeColor(string lightKey, string darkKey) =>
        AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources[lightKey], Dark = (Color)Resources[darkKey] });
}
