/*
 * Builds the overlay's Button style in code. It sets base text and background colors, each as a
 * light and dark theme pair, along with the font, font size, corner radius, padding and margin. It
 * also adds a CommonStates group that recolors the button while it is disabled or pressed.
 * CreateLocalStyle returns a new Style on each call and reads the colors and font size from this
 * view's Resources when it runs, so those keys must already be present.
 */
namespace SelvoLio.Views;

public partial class IdentificationWindowOverlayView : ContentView
{
    /// <summary>
    /// Builds the <c>Button</c> style used in the resources of
    /// <c>Views/Common/Overlays/IdentificationWindowOverlayView.xaml</c>.
    /// </summary>
    private Style CreateLocalStyle() => new Style(typeof(Button))
    {
        Setters =
        {
            // Property = "TextColor"
            // Value    = "{AppThemeBinding Light={StaticResource Black}, Dark={StaticResource White}}"
            new Setter
            {
                // Each Resources lookup runs when the method executes. A missing key makes the
                // ResourceDictionary indexer throw KeyNotFoundException, and a value that is not a
                // Color makes the cast throw.
                Property = Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Black"], Dark = (Color)Resources["White"] })
            },

            // Property = "BackgroundColor"
            // Value    = "{AppThemeBinding Light={StaticResource Gray100}, Dark={StaticResource Gray600}}"
            new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray100"], Dark = (Color)Resources["Gray600"] })
            },

            // Property = "FontFamily" Value = "{StaticResource DefaultFontFamily}"
            new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" },

            // Property = "FontSize" Value = "{StaticResource FontSizeNormal}"
            new Setter { Property = Button.FontSizeProperty, Value = (double)Resources["FontSizeNormal"] },

            new Setter { Property = Button.CornerRadiusProperty, Value = 8 },
            new Setter { Property = Button.PaddingProperty, Value = new Thickness(10) },
            new Setter { Property = View.MarginProperty, Value = new Thickness(0) },

            // Property = "VisualStateManager.VisualStateGroups"
            new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = new VisualStateGroupList
                {
                    new VisualStateGroup
                    {
                        // VisualStateManager switches the button between states by matching these
                        // exact names. Normal has no setters, so leaving Disabled or Pressed
                        // removes that state's setters and the base values above apply again.
                        Name = "CommonStates",
                        States =
                        {
                            new VisualState { Name = "Normal" },
                            new VisualState
                            {
                                Name = "Disabled",
                                Setters =
                                {
                                    // Property = "TextColor" Value = "{AppThemeBinding Light={StaticResource Gray400}, Dark={StaticResource Gray200}}"
                                    new Setter
                                    {
                                        // These setters apply only while the button is disabled.
                                        // In the dark theme the background stays Gray600, the same
                                        // as the base, so only the text changes from White to
                                        // Gray200. In the light theme both change: Black becomes
                                        // Gray400 and Gray100 becomes Gray200.
                                        Property = Button.TextColorProperty,
                                        Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray400"], Dark = (Color)Resources["Gray200"] })
                                    },

                                    // Property = "BackgroundColor" Value = "{AppThemeBinding Light={StaticResource Gray200}, Dark={StaticResource Gray600}}"
                                    new Setter
                                    {
                                        Property = VisualElement.BackgroundColorProperty,
                                        Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray200"], Dark = (Color)Resources["Gray600"] })
                                    },
                                }
                            },

                            new VisualState
                            {
                                Name = "Pressed",
                                Setters =
                                {
                                    // Property = "TextColor" Value = "{AppThemeBinding Light={StaticResource Gray950}, Dark={StaticResource Gray200}}"
                                    new Setter
                                    {
                                        // While pressed, the text becomes Gray950 in light theme
                                        // and Gray200 in dark theme. The background uses Ripple
                                        // for both themes, so the pressed background looks the
                                        // same in either theme.
                                        Property = Button.TextColorProperty,
                                        Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray950"], Dark = (Color)Resources["Gray200"] })
                                    },

                                    new Setter
                                    {
                                        Property = VisualElement.BackgroundColorProperty,
                                        Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Ripple"], Dark = (Color)Resources["Ripple"] })
                                    },
                                }
                            },
                        }
                    }
                }
            },
        }
    };
}
