/*
 * Supplies the account settings page with colors and styles built in code instead of XAML
 * resources. Every member is a static factory, so each call returns a new Color or Style instance
 * and nothing is cached or shared between calls. The styles apply grid placement, sizing and
 * spacing through setters, and the two header button styles build a theme-aware font icon on top
 * of a base style looked up by resource key.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class AccountSettingsView : ContentPage
{
    // ------------------------------------------------------------
    // Page resources (colors + styles)
    // ------------------------------------------------------------
    private static class PageResources
    {
        // Overlays
        public static Color ModalOverlayColor() => Color.FromArgb("#88000000");
        /// <summary>
        /// Both overlays use eight-digit ARGB strings, so the first byte is alpha and the result is
        /// translucent black; the dialog overlay is the more opaque of the two.
        /// </summary>
        public static Color DialogOverlayColor() => Color.FromArgb("#99000000");

        // Header icon placed in the first column, spanning both header rows
        public static Style HeaderIconStyle()
        {
            // Row 0 with a row span of 2 and column 0 places the image in the top-left cell across
            // two rows; these attached properties only take effect when the image is a child of a
            // Grid.
            var style = new Style(typeof(Image));
            style.Setters.Add(new Setter { Property = Grid.RowProperty, Value = 0 });
            style.Setters.Add(new Setter { Property = Grid.RowSpanProperty, Value = 2 });
            style.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 0 });
            style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 36d });
            style.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 36d });
            return style;
        }

        // Palette
        public static Color BorderColor() => Color.FromArgb("#ACACAC");
        /// <summary>
        /// SecondaryTextColor and DarkTextColor return the same value.
        /// </summary>
        public static Color SecondaryTextColor() => Color.FromArgb("#404040");
        public static Color PrimaryTextColor() => Color.FromArgb("#212121");
        public static Color SurfaceColor() => Colors.White;
        public static Color OnSurfaceColor() => Colors.Black;
        public static Color DividerColor() => Color.FromArgb("#C8C8C8");
        public static Color MutedTextColor() => Color.FromArgb("#6E6E6E");
        public static Color DisabledBackgroundColor() => Color.FromArgb("#E1E1E1");
        public static Color DisabledTextColor() => Color.FromArgb("#919191");
        public static Color DarkSurfaceColor() => Color.FromArgb("#141414");
        public static Color ShadowColor() => Color.FromArgb("#40000000");
        public static Color DarkTextColor() => Color.FromArgb("#404040");
        public static Color PanelBackgroundColor() => Color.FromArgb("#EFEFEF");

        public static Color HeaderBackgroundColor() => Color.FromArgb("#F1F1F1");
        public static Color HeaderDarkBackgroundColor() => Color.FromArgb("#303030");
        public static Color PageBackgroundColor() => Color.FromArgb("#F8F8F8");

        // Header buttons (Material Icons glyphs, black on light theme / white on dark theme)
        public static Style BackButtonStyle() => HeaderIconButtonStyle("\uE5C4");

        public static Style MenuButtonStyle() => HeaderIconButtonStyle("\uE5D2");

        /// <summary>
        /// Shared builder for the two header buttons, which differ only in glyph, so another header
        /// button needs just a one-line wrapper passing its glyph.
        /// </summary>
        private static Style HeaderIconButtonStyle(string glyph)
        {
            // The family name must match a font registered with the app, otherwise the glyph
            // cannot render.
            var icon = new FontImageSource
            {
                FontFamily = "MaterialIcons",
                Glyph = glyph,
                Size = 36d
            };
            // Binds the icon color to the app theme, black under light and white under dark, and
            // it follows theme changes at runtime.
            icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

            // BaseResourceKey makes this style inherit from the dynamic resource
            // "HeaderButtonStyle", resolved at runtime; setters added here override the base ones
            // for the same property.
            var style = new Style(typeof(Button))
            {
                BaseResourceKey = "HeaderButtonStyle"
            };
            style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
            return style;
        }

        // Root grid without margins, padding or spacing
        public static Style RootGridStyle()
        {
            // Zeroes margin, padding and both spacings so children sit edge to edge and any gaps
            // come from the children themselves.
            var style = new Style(typeof(Grid));
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
            style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
            return style;
        }
    }
}
