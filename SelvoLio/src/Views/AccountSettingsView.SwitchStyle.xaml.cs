/*
 * Builds a Switch style in code whose track and thumb colours follow the light or dark app theme
 * and change by visual state. CreateSwitchStyle sets base colours, then adds a CommonStates group
 * with Normal, Disabled, On and Off states. Each theme colour comes from ThemeColor, which reads
 * two keys through ResourceColor from __root's resources. Every key named here must already be in
 * those resources when the style is built.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class AccountSettingsView : ContentPage
    {
        private sealed partial class bsf
        {
            internal Style CreateSwitchStyle()
            {
                var style = new Style(typeof(Switch));
                style.Setters.Add(new Setter { Property = Switch.OnColorProperty, Value = ThemeColor("Primary", "White") });
                style.Setters.Add(new Setter { Property = Switch.ThumbColorProperty, Value = ResourceColor("White") });

                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                // Normal has no setters, so the base OnColor and ThumbColor setters stay in
                // effect.
                commonStates.States.Add(new VisualState { Name = "Normal" });

                var disabled = new VisualState { Name = "Disabled" };
                disabled.Setters.Add(new Setter { Property = Switch.OnColorProperty, Value = ThemeColor("Gray300", "Gray600") });
                disabled.Setters.Add(new Setter { Property = Switch.ThumbColorProperty, Value = ThemeColor("Gray300", "Gray600") });
                commonStates.States.Add(disabled);

                var on = new VisualState { Name = "On" };
                on.Setters.Add(new Setter { Property = Switch.OnColorProperty, Value = ThemeColor("Secondary", "Gray200") });
                on.Setters.Add(new Setter { Property = Switch.ThumbColorProperty, Value = ThemeColor("Primary", "White") });
                commonStates.States.Add(on);

                var off = new VisualState { Name = "Off" };
                // Off sets only the thumb, so OnColor keeps its base value.
                off.Setters.Add(new Setter { Property = Switch.ThumbColorProperty, Value = ThemeColor("Gray400", "Gray500") });
                commonStates.States.Add(off);

                var groups = new VisualStateGroupList();
                groups.Add(commonStates);
                // Attaching the group list through a style setter gives every Switch that uses
                // this style the same states.
                style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

                return style;
            }

            private Color ResourceColor(string key)
            {
                // A value stored under the key that is not a Color fails this cast.
                return (Color)__root.Resources[key];
            }

            private global::Microsoft.Maui.Controls.BindingBase ThemeColor(string lightKey, string darkKey)
            {
                // Both colours are read here, before the binding is made.
                var light = ResourceColor(lightKey);
                var dark = ResourceColor(darkKey);
                return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark });
            }
        }
    }
}
