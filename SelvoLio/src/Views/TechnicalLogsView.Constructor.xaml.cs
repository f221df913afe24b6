
/*
 * Builds the page's resources in code before loading its XAML. The Style has no key, so it applies
 * to every Button on the page that sets no style of its own. Its colours are light/dark pairs
 * taken from the application's resource dictionary. Its visual states change the text and
 * background when a button is disabled or pressed. The XAML tree is loaded after the resources,
 * and only then does the view model become the binding context.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class TechnicalLogsView : ContentPage
{
	public TechnicalLogsView(TechnicalLogsViewModel viewModel)
	{
        // The colours, font and size come from the app's resources (the page has none of its own
        // yet). A missing key or a value of another type throws here, in the constructor.
        var appResources = Application.Current!.Resources;
        // Assigning a new dictionary replaces whatever the page held. It runs before
        // InitializeComponent, so the style is already in place when the XAML buttons are created.
        Resources = new ResourceDictionary
        {
            new Style(typeof(Button))
            {
                // Corner radius, padding and margin are fixed numbers, not resource lookups, so
                // they stay the same in both themes: a radius of 8, padding of 10 on every side,
                // and no margin.
                Setters =
                {
                    new Setter { Property = Button.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)appResources["Black"], Dark = (Color)appResources["White"]}) },
                    new Setter { Property = Button.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)appResources["Gray100"], Dark = (Color)appResources["Gray600"] }) },
                    new Setter { Property = Button.FontFamilyProperty, Value = (string)appResources["DefaultFontFamily"] },
                    new Setter { Property = Button.FontSizeProperty, Value = (double)appResources["FontSizeNormal"] },
                    new Setter { Property = Button.CornerRadiusProperty, Value = 8 },
                    new Setter { Property = Button.PaddingProperty, Value = new Thickness(10) },
                    new Setter { Property = Button.MarginProperty, Value = new Thickness(0) },

                    new Setter
                    {
                        Property = VisualStateManager.VisualStateGroupsProperty,
                        Value = new VisualStateGroupList
                        {
                            new VisualStateGroup
                            {
                                // The group and state names must match the ones the framework sets
                                // on a Button. A misspelled state is never entered, so its setters
                                // would never apply.
                                Name = "CommonStates",
                                States =
                                {
                                    new VisualState
                                    {
                                        // Normal has no setters, so leaving Disabled or Pressed
                                        // returns the button to the base setters above. Pressed
                                        // uses the same Ripple colour for light and dark.
                                        Name = "Normal"
                                    },
                                    new VisualState
                                    {
                                        Name = "Disabled",
                                        Setters =
                                        {
                                            new Setter { Property = Button.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)appResources["Gray400"], Dark = (Color)appResources["Gray200"]}) },
                                            new Setter { Property = Button.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)appResources["Gray200"], Dark = (Color)appResources["Gray600"] }) },
                                        }
                                    },
                                    new VisualState
                                    {
                                        Name = "Pressed",
                                        Setters =
                                        {
                                            new Setter { Property = Button.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)appResources["Gray950"], Dark = (Color)appResources["Gray200"] }) },
                                            new Setter { Property = Button.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)appResources["Ripple"], Dark = (Color)appResources["Ripple"] }) },
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        };

        InitializeComponent();
		// The view model is assigned after the tree exists, so the XAML bindings resolve against
		// it once every element is in place.
		BindingContext = viewModel;
	}
}
