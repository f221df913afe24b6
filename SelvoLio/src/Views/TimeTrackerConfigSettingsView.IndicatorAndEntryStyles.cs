/*
 * Builds two MAUI styles from shared theme colors: one sets the color of activity indicators, the
 * other sets text, background, font and placeholder appearance for entries, plus a disabled look.
 * Both methods read colors from __root's resources by key and pass light/dark pairs to
 * AppThemeBindings.Create, so every referenced key must already be in that dictionary when either
 * method runs. Each call returns a new Style object.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
#nullable enable
namespace SelvoLio.Views
{
    public partial class TimeTrackerConfigSettingsView : ContentPage
    {
        private sealed partial class bso
        {
            internal Style CreateActivityIndicatorStyle()
            {
                Style style = new Style(typeof(ActivityIndicator));
                style.Setters.Add(new Setter
                {
                    Property = ActivityIndicator.ColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        // The lookup and the Color cast run while the style is built, so a missing
                        // key or a non-Color value throws here.
                        Light = (Color)__root.Resources["Primary"],
                        Dark = (Color)__root.Resources["White"]
                    })
                });
                return style;
            }

            internal Style CreateEntryStyle()
            {
                Style style = new Style(typeof(Entry));
                style.Setters.Add(new Setter
                {
                    Property = Entry.TextColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = (Color)__root.Resources["Black"],
                        Dark = (Color)__root.Resources["White"]
                    })
                });
                style.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = Colors.Transparent
                });
                style.Setters.Add(new Setter
                {
                    Property = Entry.FontFamilyProperty,
                    Value = "OpenSansRegular"
                });
                // The font size is whatever double1 holds when this method runs.
                style.Setters.Add(new Setter
                {
                    Property = Entry.FontSizeProperty,
                    Value = double1
                });
                style.Setters.Add(new Setter
                {
                    Property = Entry.PlaceholderColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = (Color)__root.Resources["Gray400"],
                        Dark = (Color)__root.Resources["Gray500"]
                    })
                });

                VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };
                // "Normal" has no setters, so returning from Disabled brings back the text color
                // from the style's own setter above.
                commonStates.States.Add(new VisualState { Name = "Normal" });
                // Disabled changes only the text color, so background, font and placeholder color
                // keep the style's values.
                VisualState disabled = new VisualState { Name = "Disabled" };
                disabled.Setters.Add(new Setter
                {
                    Property = Entry.TextColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = (Color)__root.Resources["Gray300"],
                        Dark = (Color)__root.Resources["Gray600"]
                    })
                });
                commonStates.States.Add(disabled);

                VisualStateGroupList groups = new VisualStateGroupList();
                groups.Add(commonStates);
                // Setting the groups through the style gives each Entry that uses it these states,
                // and the visual state manager moves to "Disabled" when the entry's IsEnabled is
                // false.
                style.Setters.Add(new Setter
                {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = groups
                });
                return style;
            }
        }
    }
}
