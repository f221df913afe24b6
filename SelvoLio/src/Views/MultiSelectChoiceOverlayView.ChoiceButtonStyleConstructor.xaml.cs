/*
 * Builds a Button style in code when the view is constructed and stores it in the view's resources
 * under the key "ChoiceButtonStyle". The style fixes layout and border values, starts with a
 * transparent background, and attaches a CommonStates visual state group whose Disabled and
 * Pressed states change the text and background colours. Colour values are read from resources
 * named Gray200, Gray950 and Ripple and cast to Color, so each must resolve to a Color when the
 * constructor runs.
 */
namespace SelvoLio.Views;

public partial class MultiSelectChoiceOverlayView : ContentView
{
    public MultiSelectChoiceOverlayView()
    {
        // Runs before the style is built so the XAML-loaded resources are in place when the colour
        // lookups below read them.
        InitializeComponent();

        // Base setters give every styled button zero border width, a 2-unit margin, no padding and
        // fill on both axes, so choice buttons sit close together and stretch to their cells.
        Resources["ChoiceButtonStyle"] = new Style(typeof(Button))
        {
            Setters =
            {
                new Setter { Property = Button.BorderWidthProperty, Value = 0d },
                new Setter { Property = MarginProperty, Value = new Thickness(2) },
                new Setter { Property = Button.PaddingProperty, Value = new Thickness(0) },
                new Setter { Property = HorizontalOptionsProperty, Value = LayoutOptions.Fill },
                new Setter { Property = VerticalOptionsProperty, Value = LayoutOptions.Fill },
                new Setter { Property = Button.BorderColorProperty, Value = (Color)Resources["Gray200"] },
                new Setter { Property = BackgroundColorProperty, Value = Colors.Transparent }, // Initial transparent background

                new Setter
                {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = new VisualStateGroupList
                    {
                        new VisualStateGroup
                        {
                            // The state names must match the ones the VisualStateManager raises
                            // for buttons (Normal, Disabled, Pressed), or that state's setters
                            // never apply.
                            Name = "CommonStates",
                            States =
                            {
                                new VisualState
                                {
                                    // Has no setters, so entering Normal drops the Pressed or
                                    // Disabled values and the base setters apply again, giving a
                                    // transparent background.
                                    Name = "Normal",
                                    Setters = { }
                                },
                                new VisualState
                                {
                                    Name = "Disabled",
                                    Setters =
                                    {
                                        new Setter
                                        {
                                            // Light theme uses Gray950 and dark theme Gray200 for
                                            // the text, while the background stays transparent.
                                            Property = Button.TextColorProperty,
                                             Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray950"], Dark = (Color)Resources["Gray200"] })
                                        },
                                        new Setter
                                        {
                                            Property = BackgroundColorProperty,
                                            Value = Colors.Transparent
                                        }
                                    }
                                },
                                new VisualState
                                {
                                    Name = "Pressed",
                                    Setters =
                                    {
                                        new Setter
                                        {
                                            // Same theme-based text colours as Disabled; only the
                                            // background changes, to Ripple, until the button
                                            // leaves the Pressed state.
                                            Property = Button.TextColorProperty,
                                             Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray950"], Dark = (Color)Resources["Gray200"] })
                                        },
                                        new Setter
                                        {
                                            Property = BackgroundColorProperty,
                                            Value = (Color)Resources["Ripple"]
                                        }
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
