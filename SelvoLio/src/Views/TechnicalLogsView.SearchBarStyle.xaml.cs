/*
 * Builds, in code, a Style for every SearchBar it is applied to, with colors, font and size read
 * from the page's Resources. Text color is themed with separate light and dark values, while
 * placeholder and cancel-button colors use one fixed gray. A CommonStates visual state group dims
 * text and placeholder when the bar is disabled. Each resource key is read by indexer and cast
 * when the method runs, so a missing key or a value of another type throws then.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Maui.Graphics.Text;

namespace SelvoLio.Views;

public partial class TechnicalLogsView : ContentPage
{

    /// <summary>
    /// Returns a new Style instance on each call, so every call re-reads the current Resources
    /// values.
    /// </summary>
    private Style CreateSearchBarStyle()
    {
        return new Style(typeof(SearchBar))
        {
            Setters =
            {
                new Setter
                {
                    Property = SearchBar.TextColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        // Gray900 is used under the light theme and White under the dark theme.
                        Light = (Color)Resources["Gray900"],
                        Dark = (Color)Resources["White"],
                    })
                },
                new Setter
                {
                    Property = SearchBar.PlaceholderColorProperty,
                    Value = (Color)Resources["Gray500"]
                },
                new Setter
                {
                    Property = SearchBar.CancelButtonColorProperty,
                    Value = (Color)Resources["Gray500"]
                },
                new Setter
                {
                    Property = SearchBar.BackgroundColorProperty,
                    Value =  Colors.Transparent,
                },
                new Setter
                {
                    Property = SearchBar.FontFamilyProperty,
                    Value =  "OpenSansRegular"
                },
                new Setter
                {
                    Property = SearchBar.FontSizeProperty,
                    Value =(double)Resources["FontSizeNormal"]
                },
            new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = new VisualStateGroupList
                {
                    new VisualStateGroup
                    {
                        // This group name and the state names below are the ones
                        // VisualStateManager switches between as IsEnabled changes.
                        Name = "CommonStates",
                        States =
                        {
                            new VisualState
                            {
                                // Normal has no setters, so leaving Disabled returns the
                                // properties to the Style's base setter values.
                                Name = "Normal"
                            },
                            new VisualState
                            {
                                Name = "Disabled",
                                Setters =
                                {
                                    new Setter
                                    {
                                        // Disabled replaces the base text color with Gray300 under
                                        // the light theme and Gray600 under the dark theme.
                                        Property = SearchBar.TextColorProperty,
                                        Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                            Light = (Color)Resources["Gray300"],
                                            Dark = (Color)Resources["Gray600"],
                                        })
                                    },
                                    new Setter
                                    {
                                        Property = SearchBar.PlaceholderColorProperty,
                                        Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                            // Unlike the single fixed Gray500 placeholder in the
                                            // base setters, the disabled placeholder color differs
                                            // between light and dark themes.
                                            Light = (Color)Resources["Gray300"],
                                            Dark = (Color)Resources["Gray600"],
                                        })
                                    },
                                }
                            }
                        }
                    }
                }
            }
            }
        };
    }
}
