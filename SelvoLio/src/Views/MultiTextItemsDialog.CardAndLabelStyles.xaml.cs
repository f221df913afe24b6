/*
 * Builds three styles in code for the dialog: a rounded, theme-aware card border, a bold centred
 * title label and a centred item label. Each method creates a new Style on every call and reads
 * colours and font sizes from the page's Resources at that moment. The keys they use must
 * therefore already be present and hold values of the cast types. The methods share no other state
 * and can be called in any order.
 */
namespace SelvoLio.Views;

public partial class MultiTextItemsDialog : global::Microsoft.Maui.Controls.ContentPage
{
  /// <summary>
  /// Colours are read once here, so a later change to the Gray200, White or Gray900 resources does
  /// not reach a style that is already built. Only the light/dark choice is deferred, through the
  /// app-theme values.
  /// </summary>
  internal global::Microsoft.Maui.Controls.Style CreateCardBorderStyle()
  {
    global::Microsoft.Maui.Controls.Style style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Border));
    // Each Resources lookup is cast directly, so a value of another type under the key throws
    // InvalidCastException when the style is built, not when it is applied.
    global::Microsoft.Maui.Graphics.Color strokeLight = (global::Microsoft.Maui.Graphics.Color)Resources["Gray200"];
    global::Microsoft.Maui.Graphics.Color strokeDark = (global::Microsoft.Maui.Graphics.Color)Resources["Gray200"];
    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
    {
      Property = global::Microsoft.Maui.Controls.Border.StrokeProperty,
      Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
        Light = strokeLight,
        Dark = strokeDark
      })
    });
    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
    {
      Property = global::Microsoft.Maui.Controls.Border.StrokeShapeProperty,
      Value = new global::Microsoft.Maui.Controls.Shapes.RoundRectangle()
      {
        // A single radius rounds all four corners by 8.
        CornerRadius = new global::Microsoft.Maui.CornerRadius(8.0)
      }
    });
    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
    {
      Property = global::Microsoft.Maui.Controls.View.MarginProperty,
      Value = new global::Microsoft.Maui.Thickness(0.0)
    });
    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
    {
      Property = global::Microsoft.Maui.Controls.Border.StrokeThicknessProperty,
      Value = 1.0
    });
    global::Microsoft.Maui.Graphics.Color white = (global::Microsoft.Maui.Graphics.Color)Resources["White"];
    global::Microsoft.Maui.Graphics.Color gray900 = (global::Microsoft.Maui.Graphics.Color)Resources["Gray900"];
    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
    {
      // The background follows the app theme: White in light mode and Gray900 in dark mode.
      Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
      Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
        Light = white,
        Dark = gray900
      })
    });
    return style;
  }

  internal global::Microsoft.Maui.Controls.Style CreateTitleLabelStyle()
  {
    global::Microsoft.Maui.Controls.Style style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));
    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
    {
      Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
      Value = "NunitoRegular"
    });
    // These unboxing casts need a boxed double, so a whole number stored as an int would throw
    // here.
    double fontSizeLarge = (double)Resources["FontSizeLarge"];
    double fontSizeMedium = (double)Resources["FontSizeMedium"];
    // The OnIdiom cast picks a value for the device idiom in use when the style is created. Phones
    // get FontSizeMedium, while tablets and every other idiom (through Default) get FontSizeLarge.
    // The result is a plain double, so that choice stays fixed for the life of the style.
    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
    {
      Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
      Value = (double)new global::Microsoft.Maui.Controls.OnIdiom<double>()
      {
        Default = fontSizeLarge,
        Phone = fontSizeMedium,
        Tablet = fontSizeLarge
      }
    });
    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
    {
      Property = global::Microsoft.Maui.Controls.Label.FontAttributesProperty,
      Value = global::Microsoft.Maui.Controls.FontAttributes.Bold
    });
    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
    {
      Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty,
      Value = global::Microsoft.Maui.TextAlignment.Center
    });
    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
    {
      // Vertical centring only shows when the label is given more height than its text needs.
      Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty,
      Value = global::Microsoft.Maui.TextAlignment.Center
    });
    return style;
  }

  /// <summary>
  /// Unlike the title style, the item size does not vary by idiom: every device gets
  /// FontSizeMedium, and the text is not bold.
  /// </summary>
  internal global::Microsoft.Maui.Controls.Style CreateItemLabelStyle()
  {
    global::Microsoft.Maui.Controls.Style style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));
    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
    {
      Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
      Value = "OpenSansRegular"
    });
    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
    {
      Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
      Value = (double)Resources["FontSizeMedium"]
    });
    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
    {
      // Thickness(0, 10) sets left and right to 0 and top and bottom to 10. Consecutive items in a
      // stack are therefore separated by 20 units, plus any spacing the layout adds.
      Property = global::Microsoft.Maui.Controls.View.MarginProperty,
      Value = new global::Microsoft.Maui.Thickness(0.0, 10.0)
    });
    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
    {
      Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty,
      Value = global::Microsoft.Maui.TextAlignment.Center
    });
    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
    {
      Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty,
      Value = global::Microsoft.Maui.TextAlignment.Center
    });
    return style;
  }
}
