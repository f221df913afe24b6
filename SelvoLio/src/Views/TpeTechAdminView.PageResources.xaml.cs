/*
 * Builds the page's resources in code: a set of named colors and three styles, stored in the
 * page's Resources dictionary under string keys so the page's controls can look them up.
 * AddPageResources writes the colors first, then calls each Create method and stores the Style it
 * returns.
 */
namespace SelvoLio.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

public partial class TpeTechAdminView : global::Microsoft.Maui.Controls.ContentPage {

    private void AddPageResources()
    {
        Resources["Gray600"] = Color.FromArgb("#FF404040");
        Resources["Gray100"] = Color.FromArgb("#FFE1E1E1");
        Resources["Gray400"] = Color.FromArgb("#FF919191");
        Resources["Gray950"] = Color.FromArgb("#FF141414");
        // Hex strings are ARGB with alpha first, so this is black at alpha 0x40, which is 64 of
        // 255 or about 25% opacity.
        Resources["ShadowColor"] = Color.FromArgb("#40000000");
        Resources["PanelBackgroundColor"] = Color.FromArgb("#FFEFEFEF");
        Resources["PageBackgroundColor"] = Color.FromArgb("#FFF8F8F8");

        // Styles are built after the colors because CreateCenteredLabelStyle reads Resources while
        // it runs.
        Resources["BackButtonStyle"] = CreateBackButtonStyle();
        Resources["CenteredLabelStyle"] = CreateCenteredLabelStyle();
        Resources["FlatGridStyle"] = CreateFlatGridStyle();
    }

    private Style CreateBackButtonStyle()
    {
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = "\uE5C4",
            Size = 36d
        };
        // The icon color follows the app theme: black in light theme and white in dark theme.
        icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        // BaseResourceKey makes this style inherit the setters of the style found under
        // HeaderButtonStyle.
        var style = new Style(typeof(Button))
        {
            BaseResourceKey = "HeaderButtonStyle"
        };
        style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
        return style;
    }

    private Style CreateCenteredLabelStyle()
    {
        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start });

        var textColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
            // Gray900 and White must already resolve through Resources when this runs, or the
            // indexer throws KeyNotFoundException.
            Light = (Color)Resources["Gray900"],
            Dark = (Color)Resources["White"]
        });
        style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = textColor });
        return style;
    }

    private Style CreateFlatGridStyle()
    {
        var style = new Style(typeof(Grid));
        // All outer and inner spacing is zeroed, so the grid's children sit edge to edge.
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        return style;
    }
}
