/*
 * Builds the page's XAML content, then adds two keyed styles to the page's resources in code:
 * "BtnDefault" for image buttons and "LeftBarLabelStyle" for labels. Their colours are light and
 * dark pairs read from the application-wide resources and passed through AppThemeBindings.Create,
 * so Application.Current must exist with those keys loaded before the page is created.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class ColorSelectDialog : ContentPage
{
    /// <summary>
    /// The styles are set after InitializeComponent, so they exist only for resource lookups made
    /// after it returns.
    /// </summary>
    public ColorSelectDialog()
    {
        // The colour and size keys below are the app's (App.xaml); a missing key or a wrong value
        // type throws from the constructor.
        InitializeComponent();

        // Keyed style: it applies only to image buttons that reference "BtnDefault", giving them
        // an 8 corner radius, 10 padding on every side and no margin.
        this.Resources["BtnDefault"] = new Style(typeof(ImageButton))
        {
            Setters =
                {
                    new Setter
                    {
                        // The base background is Gray100 in the light theme and Gray600 in the
                        // dark theme. The empty Normal state falls back to this value.
                        Property = VisualElement.BackgroundColorProperty,
                        Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                            Light = (Color)Application.Current.Resources["Gray100"],
                            Dark = (Color)Application.Current.Resources["Gray600"],
                        })
                    },
                    new Setter
                    {
                        Property = ImageButton.CornerRadiusProperty,
                        Value = 8,
                    },
                    new Setter
                    {
                        Property = ImageButton.PaddingProperty,
                        Value = new Thickness(10),
                    },
                    new Setter
                    {
                        Property = View.MarginProperty,
                        Value = new Thickness(0),
                    },
                    new Setter
                    {
                        Property = VisualStateManager.VisualStateGroupsProperty,
                        Value = new VisualStateGroupList
                        {
                            new VisualStateGroup
                            {
                                // This group replaces any visual state groups an element would
                                // otherwise get. Its states are Normal, Disabled and Pressed, and
                                // only the latter two change the background.
                                Name = "CommonStates",
                                States =
                                {
                                    new VisualState
                                    {
                                        // With no setters here, leaving Disabled or Pressed undoes
                                        // their background and restores the style's base colour.
                                        Name = "Normal",

                                    },
                                    new VisualState
                                    {
                                        Name = "Disabled",
                                        Setters =
                                        {
                                            new Setter
                                            {
                                                // Disabled goes from Gray100 to Gray200 only in the
                                                // light theme. In the dark theme both colours are
                                                // Gray600, so a disabled button looks the same as an
                                                // enabled one.
                                                Property = VisualElement.BackgroundColorProperty,
                                                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                                    Light = (Color)Application.Current.Resources["Gray200"],
                                                    Dark = (Color)Application.Current.Resources["Gray600"],
                                                })
                                            }
                                        }
                                    },
                                    new VisualState
                                    {
                                        Name="Pressed",
                                        Setters =
                                        {
                                            new Setter
                                            {
                                                Property = VisualElement.BackgroundColorProperty,
                                                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                                    // Both theme slots read "Ripple", so the pressed
                                                    // colour is the same in light and dark themes.
                                                    Light = (Color)Application.Current.Resources["Ripple"],
                                                    Dark = (Color)Application.Current.Resources["Ripple"],
                                                })
                                            }
                                        }
                                    }
                                }
                            }
                        },
                    },

                }
        };

        // Keyed label style that sets bold text at the app's "FontSizeSmall" size with a themed
        // colour.
        this.Resources["LeftBarLabelStyle"] = new Style(typeof(Label))
        {
            Setters =
                {
                    new Setter
                    {
                        Property = Label.FontAttributesProperty,
                        Value = FontAttributes.Bold,
                    },
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = (double)Application.Current.Resources["FontSizeSmall"],
                    },
                    new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                            // The text is Gray500 in the light theme and Gray300 in the dark
                            // theme.
                            Light = (Color)Application.Current.Resources["Gray500"],
                            Dark = (Color)Application.Current.Resources["Gray300"],
                        })
                    },
                }
        };
    }
}
