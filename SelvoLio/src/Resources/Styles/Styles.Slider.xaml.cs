/*
 * Builds the Slider style: track and thumb colors follow the light or dark app theme, taken by key
 * from the current application's resources. A Disabled visual state swaps all three colors to
 * grays.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Resources.Styles {

    public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary {

        private sealed partial class StyleFactory {

            internal Style CreateSliderStyle() {
                // Returns null when there is no current application or the key is missing, so that
                // theme gets a null value.
                object Lookup(string key) {
                    var resources = Application.Current?.Resources;
                    return resources != null && resources.TryGetValue(key, out var value) ? value : null;
                }

                // Both keys are resolved when Themed is called, during style creation, not each
                // time the theme changes.
                BindingBase Themed(string light, string dark) =>
                    AppThemeValue.Binding(Lookup(light), Lookup(dark));

                var style = new Style(typeof(Slider));
                style.Setters.Add(new Setter { Property = Slider.MinimumTrackColorProperty, Value = Themed("Primary", "White") });
                style.Setters.Add(new Setter { Property = Slider.MaximumTrackColorProperty, Value = Themed("Gray200", "Gray600") });
                style.Setters.Add(new Setter { Property = Slider.ThumbColorProperty, Value = Themed("Primary", "White") });

                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                var normal = new VisualState { Name = "Normal" };
                // Normal has no setters, so the style's base colors apply while the slider is
                // enabled.
                commonStates.States.Add(normal);

                var disabled = new VisualState { Name = "Disabled" };
                disabled.Setters.Add(new Setter { Property = Slider.MinimumTrackColorProperty, Value = Themed("Gray300", "Gray600") });
                disabled.Setters.Add(new Setter { Property = Slider.MaximumTrackColorProperty, Value = Themed("Gray300", "Gray600") });
                disabled.Setters.Add(new Setter { Property = Slider.ThumbColorProperty, Value = Themed("Gray300", "Gray600") });
                commonStates.States.Add(disabled);

                var groups = new VisualStateGroupList();
                groups.Add(commonStates);
                // Attaching the groups through a setter gives each styled Slider these states.
                style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

                return style;
            }
        }
    }
}
