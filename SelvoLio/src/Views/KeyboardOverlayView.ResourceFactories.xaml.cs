/*
 * Static factories that build the view's shared resources: two value converters, a set of solid
 * gray, white and black colors, a translucent shadow color, and styles for key buttons, title
 * labels and the keyboard grid. The factories share no state; the two style factories that need
 * font sizes take them as arguments, and the title style also reads the device idiom when it is
 * built.
 */
using CommunityToolkit.Mvvm.Input;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using SelvoLio.Converters;
using SelvoLio.Services;
using SelvoLio.Resources;

namespace SelvoLio.Views;

public partial class KeyboardOverlayView : global::Microsoft.Maui.Controls.ContentView
{
    /// <summary>
    /// Builds a new converter on every call, so no two callers share an instance.
    /// </summary>
    static object CreateStringToBrushConverter()
    {
        return new StringToBrushConverter();
    }

    static object CreateInverseBoolConverter()
    {
        return new InverseBoolConverter();
    }

    /// <summary>
    /// Each RGB component is the gray level over 255, here 172/255 ≈ 0.6745, with alpha 1 (fully
    /// opaque); the other gray factories follow the same pattern.
    /// </summary>
    static object CreateGray172Color()
    {
        return new Color(0.6745098f, 0.6745098f, 0.6745098f, 1f);
    }

    static object CreateGray64Color()
    {
        return new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f);
    }

    static object CreateGray33Color()
    {
        return new Color(0.12941177f, 0.12941177f, 0.12941177f, 1f);
    }

    static object CreateWhiteColor()
    {
        // Returns the predefined Colors.White value rather than constructing a new Color.
        return Colors.White;
    }

    static object CreateGray200Color()
    {
        return new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f);
    }

    static object CreateGray110Color()
    {
        return new Color(0.43137255f, 0.43137255f, 0.43137255f, 1f);
    }

    static object CreateBlackColor()
    {
        return Colors.Black;
    }

    static object CreateGray225Color()
    {
        return new Color(0.88235295f, 0.88235295f, 0.88235295f, 1f);
    }

    static object CreateGray145Color()
    {
        return new Color(0.5686275f, 0.5686275f, 0.5686275f, 1f);
    }

    static object CreateGray20Color()
    {
        return new Color(0.078431375f, 0.078431375f, 0.078431375f, 1f);
    }

    /// <summary>
    /// Black with alpha 64/255 ≈ 0.251, so only about a quarter opaque.
    /// </summary>
    static object CreateShadowColor()
    {
        return new Color(0f, 0f, 0f, 0.2509804f);
    }

    /// <summary>
    /// Font size comes from the caller. The fixed 40 height plus a 1-unit margin on each side makes
    /// each key take 42 units vertically.
    /// </summary>
    static Style CreateKeyButtonStyle(double fontSizeMedium)
    {
        var style = new Style(typeof(Button));
        style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = fontSizeMedium });
        // Button.CornerRadius is an int property, so the value is the int 8, not a double.
        style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(1d) });
        style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d });
        return style;
    }

    static Style CreateTitleLabelStyle(double fontSizeMedium, double fontSizeLarge)
    {
        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "NunitoRegular" });
        // Phones get the medium size; every other idiom, including tablet, desktop and unknown,
        // gets the large size. The idiom is read once, when the style is built.
        double fontSize = DeviceInfo.Idiom == DeviceIdiom.Phone ? fontSizeMedium : fontSizeLarge;
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
        style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
        return style;
    }

    /// <summary>
    /// With margin, padding and both spacings at zero, any gap between the grid's children comes
    /// only from their own margins.
    /// </summary>
    static Style CreateKeyboardGridStyle()
    {
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        return style;
    }
}
