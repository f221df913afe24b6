/*
 * Builds three styles in code for the page: a bold, centered title label, a centered body label
 * and a thin separator bar. Each method returns a new Style and reads colors and sizes from the
 * page's Resources. Those keys must be present before any call, because a missing key throws and a
 * value of another type fails its cast.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Platform;
namespace SelvoLio.Views;

public partial class MainView : global::Microsoft.Maui.Controls.ContentPage
{
    private Style CreateTitleLabelStyle()
    {
        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "NunitoRegular" });
        style.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray900"], Dark = (Color)Resources["White"] })
        });
        style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });

        // The idiom is read once, when the style is built. A phone gets FontSizeMedium, and any
        // other idiom, such as a tablet or desktop, gets FontSizeLarge.
        double fontSizeLarge = (double)Resources["FontSizeLarge"];
        double fontSizeMedium = (double)Resources["FontSizeMedium"];
        style.Setters.Add(new Setter
        {
            Property = Label.FontSizeProperty,
            Value = DeviceInfo.Idiom == DeviceIdiom.Phone ? fontSizeMedium : fontSizeLarge
        });
        return style;
    }

    private Style CreateCenteredLabelStyle()
    {
        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        // The Center option places the label in the middle of its parent, and the text alignment
        // centers each line of text within the label.
        style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start });
        style.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray900"], Dark = (Color)Resources["White"] })
        });
        return style;
    }

    private Style CreateSeparatorStyle()
    {
        var style = new Style(typeof(BoxView));
        // The bar is one device-independent unit tall, written as a double to match the property's
        // type.
        style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 1d });
        style.Setters.Add(new Setter
        {
            Property = BoxView.ColorProperty,
            Value = AppThemeBindings.Create(new Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray200"], Dark = (Color)Resources["Gray200"] })
        });
        return style;
    }
}
