/*
 * Builds MAUI styles for the ScanCounterView page in code instead of XAML. The nested class keeps
 * the page instance so that NumberLabel can read colors from the page's resource dictionary. Each
 * public method builds a new Style on every call, so a caller that needs one shared instance must
 * keep the result. Theme-dependent colors come either from SetAppThemeColor or from the
 * ThemeBinding helper.
 */
using Microsoft.Maui.Controls.Xaml;

namespace SelvoLio.Views;

public partial class ScanCounterView : ContentPage
{
    private sealed class ScanCounterPageStyles
    {
        /// <summary>
        /// Only NumberLabel reads this, to look up colors in the page's resources.
        /// </summary>
        private readonly ScanCounterView _root;

        public ScanCounterPageStyles(ScanCounterView root)
        {
            _root = root;
        }

        /// <summary>
        /// Wraps a light and dark pair in an AppThemeBindingExtension so that a style setter can
        /// hold a value that follows the theme.
        /// </summary>
        private static BindingBase ThemeBinding(object light, object dark)
        {
            var extension = new AppThemeBindingExtension
            {
                Light = light,
                Dark = dark
            };
            // The result is a binding that switches between the two values when the app theme
            // changes.
            return AppThemeBindings.Create(extension);
        }

        public Style HeaderButton()
        {
            var icon = new FontImageSource
            {
                FontFamily = "MaterialIcons",
                Glyph = "\uE5D2",
                Size = 36
            };
            // The icon is black in the light theme and white in the dark theme. The color is set
            // on the icon source itself, not on the button.
            icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

            // BaseResourceKey makes this style extend the resource named HeaderButtonStyle, found
            // at runtime. Only the image source is added here.
            return new Style(typeof(Button))
            {
                BaseResourceKey = "HeaderButtonStyle",
                Setters =
                {
                    new Setter
                    {
                        Property = Button.ImageSourceProperty,
                        Value = icon
                    }
                }
            };
        }

        /// <summary>
        /// The caller supplies the font size. The corner radius of 8 and the margin of 2 on every
        /// side are fixed.
        /// </summary>
        public Style KpiCard(double fontSizeTitle)
        {
            return new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = Button.FontSizeProperty, Value = fontSizeTitle },
                    new Setter { Property = Button.CornerRadiusProperty, Value = 8 },
                    new Setter { Property = Button.PaddingProperty, Value = new Thickness(0) },
                    new Setter { Property = Button.MarginProperty, Value = new Thickness(2) }
                }
            };
        }

        /// <summary>
        /// The page's resources must contain both Gray900 and White when this method runs, because
        /// the colors are read at that moment.
        /// </summary>
        public Style NumberLabel()
        {
            return new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" },
                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start },
                    new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = ThemeBinding(
                            (Color)_root.Resources["Gray900"],
                            (Color)_root.Resources["White"])
                    }
                }
            };
        }

        public Style NumPadGrid()
        {
            // The spacing values are written as 0.0 because these properties hold doubles, and an
            // int value would not match the property type.
            return new Style(typeof(Grid))
            {
                Setters =
                {
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                    new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) },
                    new Setter { Property = Grid.ColumnSpacingProperty, Value = 0.0 },
                    new Setter { Property = Grid.RowSpacingProperty, Value = 0.0 }
                }
            };
        }
    }
}
