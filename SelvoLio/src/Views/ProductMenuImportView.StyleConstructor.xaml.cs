/*
 * Builds this page's styles in code once the XAML has loaded, adding them to the page's own
 * Resources. They are an implicit Grid style that removes all outer and inner spacing, a header
 * button style that adds a theme-colored icon on top of any existing header style, and keyed
 * styles for separators and bordered rows. The color keys are read from Resources, so they must
 * resolve there when the constructor runs.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class ProductMenuImportView : ContentPage
    {
        public ProductMenuImportView()
        {
            // This runs first so that the XAML-declared content and resources exist before the
            // styles below are added.
            InitializeComponent();

            // This style has no key, so it applies to every Grid in scope that sets no Style of
            // its own. The spacing values are doubles (0d) to match the property types.
            Resources.Add(new Style(typeof(Grid))
            {
                Setters = 
                {
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                    new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) },
                    new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d },
                    new Setter { Property = Grid.RowSpacingProperty, Value = 0d }
                }
            });

            // The glyph comes from the MaterialIcons font at size 36, and its color follows the
            // app theme: black in Light and white in Dark.
            var headerIcon = new FontImageSource
            {
                FontFamily = "MaterialIcons",
                Glyph = "\ue5c4",
                Size = 36
            };
            headerIcon.SetBinding(FontImageSource.ColorProperty, AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Colors.Black, Dark = Colors.White }));

            // This is based on the style already found under the same key. Header buttons on this page
            // keep the inherited style's settings and also get the icon.
            object baseHeaderStyle = null;
            // The page's resources are checked first, then the application's. If neither has the
            // key, BasedOn gets null and the style carries only the icon.
            if (!Resources.TryGetValue("HeaderButtonStyle", out baseHeaderStyle))
                Application.Current?.Resources.TryGetValue("HeaderButtonStyle", out baseHeaderStyle);
            Resources.Add("HeaderButtonStyle", new Style(typeof(Button))
            {
                BasedOn = baseHeaderStyle as Style,
                Setters =
                {
                    new Setter
                    {
                        Property = Button.ImageSourceProperty,
                        Value = headerIcon
                    }
                }
            });

            Resources.Add("SeparatorStyle", new Style(typeof(BoxView))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 1d },
                    new Setter { Property = BoxView.ColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray200"], Dark = (Color)Resources["Gray200"] }) }
                }
            });

            // Each row gets a 1-unit Gray200 outline with 8-unit rounded corners, and a White or
            // Gray900 fill depending on the theme.
            Resources.Add("RowStyle", new Style(typeof(Border))
            {
                Setters =
                {
                    new Setter { Property = Border.StrokeProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray200"], Dark = (Color)Resources["Gray200"] }) },
                    new Setter { Property = Border.StrokeShapeProperty, Value = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = new CornerRadius(8) } },
                    new Setter { Property = Border.StrokeThicknessProperty, Value = 1d },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["White"], Dark = (Color)Resources["Gray900"] }) }
                }
            });
        }
    }
}
