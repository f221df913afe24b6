/*
 * Builds a Label style for the dictionary, taking its font family, colors and font size from
 * resources looked up by key, with the size picked by device idiom when the method runs.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;

namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
    {
      private Style CreateThemedLabelStyle()
      {
        var style = new Style(typeof(Label));

        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = FindResource("DefaultFontFamily") });
        style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
        // Thickness takes left, top, right, bottom, so this gives only a 6-unit left margin.
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(6, 0, 0, 0) });

        // Both color resources are passed to AppThemeValue.Binding, and its result becomes the
        // TextColor setter's value.
        var textColor = AppThemeValue.Binding(FindResource("Black"), FindResource("White"));
        style.Setters.Add(new Setter
        {
          Property = Label.TextColorProperty,
          Value = textColor
        });

        // Phones get FontSizeNormal; every other idiom, such as tablet or desktop, gets
        // FontSizeLarge.
        var fontSize = DeviceInfo.Idiom == DeviceIdiom.Phone
          ? FindResource("FontSizeNormal")
          : FindResource("FontSizeLarge");
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });

        return style;
      }
    }
}
