/*
 * Sets up the settings view, then gives it a new resource dictionary holding two implicit styles,
 * one for every Label and one for every BoxView in the view. Colors and font sizes are read from
 * the resources present after InitializeComponent runs, before the new dictionary replaces them.
 */
namespace SelvoLio.Views;

public partial class TimeTrackerConfigSettingsView
{
    public TimeTrackerConfigSettingsView()
    {
        // This must run first, because the style values below read keys such as White and
        // FontSizeMedium through Resources, which at that moment is still the dictionary this call
        // leaves in place.
        this.InitializeComponent();
        // The assignment replaces that dictionary, so afterwards the view's own Resources holds
        // only these two keyless styles.
        this.Resources = new ResourceDictionary
        {
            new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        // Labels are centered and cut in the middle when too long. Their font size
                        // depends on the device: a phone gets FontSizeNormal and any other idiom
                        // gets FontSizeMedium, picked once when the style is built.
                        Property = Label.FontFamilyProperty,
                        Value = "OpenSansRegular"
                    },
                    new Setter
                    {
                        Property = View.HorizontalOptionsProperty,
                        Value = LayoutOptions.Center
                    },
                    new Setter
                    {
                        Property = Label.HorizontalTextAlignmentProperty,
                        Value = TextAlignment.Center
                    },
                    new Setter
                    {
                        Property = Label.LineBreakModeProperty,
                        Value = LineBreakMode.MiddleTruncation
                    },
                    new Setter
                    {
                        Property = Label.VerticalTextAlignmentProperty,
                        Value = TextAlignment.Center
                    },
                    new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Dark = (Color)Resources["White"], Light = (Color)Resources["Black"] })
                    },
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = (double)new OnIdiom<double> { Default = (double)Resources["FontSizeMedium"], Phone = (double)Resources["FontSizeNormal"], Tablet = (double)Resources["FontSizeMedium"] }
                    }
                }
            },
            new Style(typeof(BoxView))
            {
                Setters =
                {
                    new Setter
                    {
                        // Both themes use Gray200, so the one-unit-high BoxView draws the same
                        // divider color in light and dark.
                        Property = BoxView.ColorProperty,
                        Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray200"], Dark = (Color)Resources["Gray200"] })
                    },
                    new Setter
                    {
                        Property = VisualElement.HeightRequestProperty,
                        Value = 1d
                    }
                }
            }
        };
    }
}
