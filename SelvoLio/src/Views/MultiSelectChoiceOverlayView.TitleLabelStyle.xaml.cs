/*
 * Builds in code a Label style for the overlay's title: bold, centered both ways, with a
 * theme-aware text color and a font size chosen by device idiom.
 */
namespace SelvoLio.Views;

public partial class MultiSelectChoiceOverlayView : ContentView
{
    private Style CreateTitleLabelStyle()
    {
        var style = new Style(typeof(Label));

        style.Setters.Add(new Setter
        {
            Property = Label.FontFamilyProperty,
            Value = "NunitoRegular"
        });

        style.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                // Both colors are looked up by key in this view's Resources and cast, so the keys
                // must exist as Color entries before this method runs.
                Light = (Color)Resources["Gray900"],
                Dark = (Color)Resources["White"]
            })
        });

        style.Setters.Add(new Setter
        {
            Property = Label.FontAttributesProperty,
            Value = FontAttributes.Bold
        });

        style.Setters.Add(new Setter
        {
            Property = Label.HorizontalTextAlignmentProperty,
            Value = TextAlignment.Center
        });

        style.Setters.Add(new Setter
        {
            Property = Label.VerticalTextAlignmentProperty,
            Value = TextAlignment.Center
        });

        // These unboxing casts need the entries stored as double; an int or string entry throws.
        var fontSizeLarge = (double)Resources["FontSizeLarge"];
        var fontSizeMedium = (double)Resources["FontSizeMedium"];

        // Only phones get the medium size; every other idiom gets the large one.
        style.Setters.Add(new Setter
        {
            Property = Label.FontSizeProperty,
            Value = DeviceInfo.Idiom == DeviceIdiom.Phone ? fontSizeMedium : fontSizeLarge
        });

        return style;
    }
}
