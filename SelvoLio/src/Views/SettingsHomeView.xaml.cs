/*
 * Builds, in code, the resources and app tiles for a settings page. CreateResources fills a
 * ResourceDictionary with fonts, a gray palette and icon glyphs, then adds keyed and implicit
 * styles. Their color setters go through Themed, so each picks its light or dark value from
 * Application.RequestedTheme. CreateApplicationTile builds a bordered tile whose image and name
 * bind to the tile's own binding context. Tapping the tile runs GotoAppCommand on the nearest
 * SettingsHomeViewModel and passes that item. The tile reads its converter and font size from the
 * page's Resources, so those keys must be present before any tile is built.
 */
using System.Globalization;

using SelvoLio.Behaviors;
using SelvoLio.Converters;
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;

using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics.Converters;
using Microsoft.Maui.Layouts;

namespace SelvoLio.Views;

public partial class SettingsHomeView : ContentPage
{
    /// <summary>
    /// Builds one 140x140 tile for a single item. The item is the tile's binding context and must
    /// expose Image and Name. Indexing Resources for "StringToImageSourceConverter" or
    /// "FontSizeMedium" throws if the page's dictionary lacks that key.
    /// </summary>
    private View CreateApplicationTile ()
    {
        var openApplication = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        // The command is not taken from the item. The binding walks up the tree to the first
        // ancestor whose BindingContext is a SettingsHomeViewModel and uses its GotoAppCommand.
        openApplication.SetBinding (TapGestureRecognizer.CommandProperty,
            new Binding ("GotoAppCommand", source: new RelativeBindingSource (RelativeBindingSourceMode.FindAncestorBindingContext, typeof (SettingsHomeViewModel))));
        // Binding "." passes the tile's whole binding context, the item itself, as the command
        // parameter.
        openApplication.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));

        var image = new Image
        {
            Margin = new Thickness (0),
            HeightRequest = 60,
            WidthRequest = 60
        };
        // The item's Image string goes through the converter to become an ImageSource.
        image.SetBinding (Image.SourceProperty, new Binding ("Image", converter: (IValueConverter)Resources["StringToImageSourceConverter"]));
        Grid.SetRow (image, 0);

        var nameLabel = new Label
        {
            FontSize = (double)Resources["FontSizeMedium"],
            HorizontalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            LineBreakMode = LineBreakMode.WordWrap
        };
        nameLabel.SetBinding (Label.TextProperty, "Name");
        Grid.SetRow (nameLabel, 1);

        // The image row takes the star share of the tile height, and the name gets a fixed 56
        // units for up to a few wrapped lines. With a 140 tile that leaves about 84 units for the
        // 60-unit image.
        var content = new Grid
        {
            RowDefinitions = { new RowDefinition (GridLength.Star), new RowDefinition (56) },
            Children = { image, nameLabel }
        };
        // The tap is recognized on the inner grid, while the press behavior sits on the outer
        // border.
        content.GestureRecognizers.Add (openApplication);

        var tile = new Border
        {
            Margin = new Thickness (10),
            Padding = new Thickness (0),
            HeightRequest = 140,
            WidthRequest = 140,
            Stroke = Brush.Transparent,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius (10) },
            Content = content
        };
        tile.Behaviors.Add (new PressTouchBehavior ());
        return tile;
    }

    /// <summary>
    /// Builds the dictionary in order. Later entries read earlier ones through the indexer and
    /// ColorOf, so the plain palette, font and glyph values must be added before the styles that
    /// use them. Moving a style above its color would throw on lookup.
    /// </summary>
    private static ResourceDictionary CreateResources ()
    {
        var resources = new ResourceDictionary
        {
            { "StringToImageSourceConverter", new StringToImageSourceConverter () },
            { "FontSizeMedium", 18d },
            { "DefaultFontFamily", "OpenSansRegular" },
            { "FontSizeNormal", 14d },
            { "Gray300", Color.FromArgb ("#ACACAC") },
            { "Gray600", Color.FromArgb ("#404040") },
            { "Gray900", Color.FromArgb ("#212121") },
            { "White", Colors.White },
            { "Black", Colors.Black },
            { "Gray200", Color.FromArgb ("#C8C8C8") },
            { "Gray500", Color.FromArgb ("#6E6E6E") },
            { "Gray100", Color.FromArgb ("#E1E1E1") },
            { "Gray400", Color.FromArgb ("#919191") },
            { "Gray950", Color.FromArgb ("#141414") },
            { "Ripple", Color.FromArgb ("#40000000") },
            { "IconArrowBack", "\uE5C4" },
            { "FontSizeLarge", 22d },
            { "TitleFontFamily", "NunitoRegular" },
            { "IconSettings", "\uE8B8" },
            { "Gray025", Color.FromArgb ("#F8F8F8") }
        };

        // Casts a palette entry to Color. Theme pairs read as ColorOf(light key), ColorOf(dark
        // key).
        Color ColorOf (string key) => (Color)resources[key];

        // The glyph is read from the dictionary just filled, so IconArrowBack must stay above this
        // line.
        resources.Add ("HeaderGoBackwardButtonStyle", CreateHeaderButtonStyle ((string)resources["IconArrowBack"]));

        resources.Add ("LabelViewModelNameStyle", new Style (typeof (Label))
        {
            Setters =
            {
                Set (Label.FontFamilyProperty, resources["DefaultFontFamily"]),
                Set (View.HorizontalOptionsProperty, LayoutOptions.Center),
                Set (Label.HorizontalTextAlignmentProperty, TextAlignment.Center),
                Set (Label.VerticalTextAlignmentProperty, TextAlignment.Start),
                Set (Label.TextColorProperty, Themed (ColorOf ("Gray900"), ColorOf ("White")))
            }
        });

        resources.Add ("LabelTitleStyle", new Style (typeof (Label))
        {
            Setters =
            {
                Set (Label.FontFamilyProperty, resources["TitleFontFamily"]),
                Set (Label.TextColorProperty, Themed (ColorOf ("Gray900"), ColorOf ("White"))),
                Set (Label.FontAttributesProperty, FontAttributes.Bold),
                Set (Label.HorizontalTextAlignmentProperty, TextAlignment.Center),
                Set (Label.VerticalTextAlignmentProperty, TextAlignment.Center),
                Set (Label.FontSizeProperty, DeviceInfo.Idiom == DeviceIdiom.Phone ? resources["FontSizeMedium"] : resources["FontSizeLarge"])
            }
        });

        resources.Add ("HeaderSettingsButtonStyle", CreateHeaderButtonStyle ((string)resources["IconSettings"]));

        // Kept in a local so PageHeaderGridStyle can use it as its base.
        var headerGridStyle = new Style (typeof (Grid))
        {
            Setters =
            {
                Set (VisualElement.BackgroundColorProperty, Themed (ColorOf ("Gray025"), ColorOf ("Gray600"))),
                Set (View.MarginProperty, new Thickness (0)),
                Set (Microsoft.Maui.Controls.Layout.PaddingProperty, new Thickness (0))
            }
        };
        resources.Add ("HeaderGridStyle", headerGridStyle);

        resources.Add ("PageHeaderGridStyle", new Style (typeof (Grid))
        {
            BasedOn = headerGridStyle,
            Setters =
            {
                Set (View.MarginProperty, new Microsoft.Maui.Controls.Internals.DynamicResource ("PageHeaderSafeAreaMargin")),
                Set (Microsoft.Maui.Controls.Layout.PaddingProperty, new Microsoft.Maui.Controls.Internals.DynamicResource ("PageHeaderSafeAreaPadding"))
            }
        });

        // Added without a key, so it becomes the implicit style for every Label that sets no Style
        // of its own.
        resources.Add (new Style (typeof (Label))
        {
            Setters =
            {
                Set (Label.TextColorProperty, Themed (ColorOf ("Gray900"), ColorOf ("White"))),
                Set (Label.FontFamilyProperty, resources["DefaultFontFamily"]),
                Set (Label.PaddingProperty, new Thickness (0)),
                Set (View.MarginProperty, new Thickness (0)),
                Set (Label.FontSizeProperty, resources["FontSizeNormal"]),
                Set (VisualStateManager.VisualStateGroupsProperty, new VisualStateGroupList
                {
                    new VisualStateGroup
                    {
                        // The group and state names must match the ones VisualStateManager uses.
                        // Disabled applies when IsEnabled is false and greys the text.
                        Name = "CommonStates",
                        States =
                        {
                            new VisualState { Name = "Normal" },
                            new VisualState
                            {
                                Name = "Disabled",
                                Setters = { Set (Label.TextColorProperty, Themed (ColorOf ("Gray300"), ColorOf ("Gray600"))) }
                            }
                        }
                    }
                })
            }
        });

        // ApplyToDerivedTypes lets this implicit style reach subclasses such as ContentPage. The
        // Label, Grid, Border and Button styles here leave it off, so they apply only to exactly
        // those types. The built-in iOS safe area is turned off, and padding comes from a runtime
        // resource instead.
        resources.Add (new Style (typeof (Page))
        {
            ApplyToDerivedTypes = true,
            Setters =
            {
                Set (Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, false),
                Set (Page.PaddingProperty, new Microsoft.Maui.Controls.Internals.DynamicResource ("PageSafeAreaPadding")),
                Set (VisualElement.BackgroundColorProperty, Themed (ColorOf ("White"), ColorOf ("Black")))
            }
        });

        // Zeroes margin, padding and spacing on every plain Grid, including the tile's inner grid.
        resources.Add (new Style (typeof (Grid))
        {
            Setters =
            {
                Set (View.MarginProperty, new Thickness (0)),
                Set (Microsoft.Maui.Controls.Layout.PaddingProperty, new Thickness (0)),
                Set (Grid.ColumnSpacingProperty, 0d),
                Set (Grid.RowSpacingProperty, 0d)
            }
        });

        // Default borders are square with a 1-unit themed stroke. The tile sets its own
        // transparent stroke and rounded shape, and local values take precedence over these.
        resources.Add (new Style (typeof (Border))
        {
            Setters =
            {
                Set (Border.StrokeProperty, Themed (ColorOf ("Gray200"), ColorOf ("Gray500"))),
                Set (Border.StrokeShapeProperty, new Rectangle ()),
                Set (View.MarginProperty, new Thickness (0)),
                Set (Border.StrokeThicknessProperty, 1d)
            }
        });

        resources.Add (new Style (typeof (Button))
        {
            Setters =
            {
                Set (Button.TextColorProperty, Themed (ColorOf ("Black"), ColorOf ("White"))),
                Set (VisualElement.BackgroundColorProperty, Themed (ColorOf ("Gray100"), ColorOf ("Gray600"))),
                Set (Button.FontFamilyProperty, resources["DefaultFontFamily"]),
                Set (Button.FontSizeProperty, resources["FontSizeNormal"]),
                Set (Button.CornerRadiusProperty, 8),
                Set (Button.PaddingProperty, new Thickness (10)),
                Set (View.MarginProperty, new Thickness (0)),
                Set (VisualStateManager.VisualStateGroupsProperty, new VisualStateGroupList
                {
                    new VisualStateGroup
                    {
                        // Pressed uses the semi-transparent Ripple color for both themes, so only
                        // the text color changes between light and dark.
                        Name = "CommonStates",
                        States =
                        {
                            new VisualState { Name = "Normal" },
                            new VisualState
                            {
                                Name = "Disabled",
                                Setters =
                                {
                                    Set (Button.TextColorProperty, Themed (ColorOf ("Gray400"), ColorOf ("Gray200"))),
                                    Set (VisualElement.BackgroundColorProperty, Themed (ColorOf ("Gray200"), ColorOf ("Gray600")))
                                }
                            },
                            new VisualState
                            {
                                Name = "Pressed",
                                Setters =
                                {
                                    Set (Button.TextColorProperty, Themed (ColorOf ("Gray950"), ColorOf ("Gray200"))),
                                    Set (VisualElement.BackgroundColorProperty, Themed (ColorOf ("Ripple"), ColorOf ("Ripple")))
                                }
                            }
                        }
                    }
                })
            }
        });

        return resources;
    }

    /// <summary>
    /// Each call builds a new 36-unit Material Icons image for the given glyph, black in light
    /// theme and white in dark. BaseResourceKey resolves the HeaderButtonStyle base by key at
    /// runtime, so any setters it holds combine with this ImageSource setter.
    /// </summary>
    private static Style CreateHeaderButtonStyle (string glyph)
    {
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = glyph,
            Size = 36
        };
        icon.SetAppThemeColor (FontImageSource.ColorProperty, Colors.Black, Colors.White);

        return new Style (typeof (Button))
        {
            BaseResourceKey = "HeaderButtonStyle",
            Setters = { Set (Button.ImageSourceProperty, icon) }
        };
    }

    /// <summary>
    /// Shorthand for building a Setter from a property and value. The value can be a plain value or
    /// a binding.
    /// </summary>
    private static Setter Set (BindableProperty property, object value) =>
        new Setter { Property = property, Value = value };

    /// <summary>
    /// Returns a binding to the current Application's RequestedTheme rather than a fixed color. For
    /// example, Themed(Gray900, White) yields White while the theme is Dark and Gray900 otherwise.
    /// </summary>
    private static BindingBase Themed (object light, object dark) =>
        new Binding (nameof (Application.RequestedTheme), source: Application.Current, converter: new AppThemeValueConverter (light, dark));

    /// <summary>
    /// Holds the two candidate values from the primary constructor and picks one per conversion.
    /// </summary>
    private sealed class AppThemeValueConverter (object light, object dark) : IValueConverter
    {
        public object? Convert (object? value, Type targetType, object? parameter, CultureInfo culture) =>
            value is AppTheme.Dark ? dark : light;

        /// <summary>
        /// The theme bindings only flow from source to target, so conversion back is rejected.
        /// </summary>
        public object? ConvertBack (object? value, Type targetType, object? parameter, CultureInfo culture) =>
            throw new NotSupportedException ();
    }
}
