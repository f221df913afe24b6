/*
 * Builds Style objects in code for this page: two header button styles that differ only in their
 * icon glyph, a Grid style with no margin, padding or spacing, and a centered Label style whose
 * text color follows the light or dark app theme. The label style reads "Gray900" and "White" from
 * the page's Resources, so those entries must exist before it is called.
 */
using RenriLia.Kiosk.Services;
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Views;
using Plugin.Maui.Biometric;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Converters;
using Microsoft.Maui.Platform;
using System.Runtime.CompilerServices;

namespace SelvoLio.Views
{
    public partial class BOGroupHomeView : ContentPage
    {
        private Style CreateBackHeaderButtonStyle()
        {
            return CreateHeaderIconButtonStyle("\uE5C4");
        }

        private Style CreateMenuHeaderButtonStyle()
        {
            return CreateHeaderIconButtonStyle("\uE5D2");
        }

        /// <summary>
        /// Each call builds a new 36-point icon, so the two header styles never share one
        /// FontImageSource.
        /// </summary>
        private static Style CreateHeaderIconButtonStyle(string glyph)
        {
            var icon = new FontImageSource
            {
                FontFamily = "MaterialIcons",
                Glyph = glyph,
                Size = 36d
            };
            // Black in the light theme and white in the dark theme, updated when the theme
            // changes.
            icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

            // Inherits every setter of the resource found under "HeaderButtonStyle" and adds only
            // the image source on top.
            var style = new Style(typeof(Button))
            {
                BaseResourceKey = "HeaderButtonStyle"
            };
            style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
            return style;
        }

        private static Style CreateNoSpacingGridStyle()
        {
            var style = new Style(typeof(Grid));
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
            style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
            return style;
        }

        private Style CreateCenteredLabelStyle()
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
            style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start });

            var lightColor = (Color)Resources["Gray900"];
            var darkColor = (Color)Resources["White"];
            var textColor = new AppThemeColor { Light = lightColor, Dark = darkColor };
            // A binding rather than a fixed Color, so the label's color switches with the theme at
            // runtime.
            style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = textColor.GetBinding() });
            return style;
        }
    }
}
