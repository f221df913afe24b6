/*
 * Sizes a Border to this view's dimensions when the Border's size changes, and provides static
 * factories for two string converters, a set of gray and shadow colors, a backspace button style
 * and a keypad grid style. The size handler reads the view's current Width and Height and writes
 * size requests and a corner radius back to the Border that raised the event. Every factory builds
 * a new object on each call and shares no state with the others.
 */
using System;
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class NumericOverlayView : ContentView
{
    public NumericOverlayView()
    {
        InitializeComponent();
    }

    private void OnFrame1SizeChanged(object? sender, EventArgs e)
    {
        if (sender is Border border)
        {
            // When the view is taller than wide, the border takes the full width and a height ten
            // percent larger; for example, 300 by 500 gives a 300 by 330 border.
            if (Width < Height)
            {
                border.WidthRequest = Width;
                border.HeightRequest = Width * 1.1d;
            }
            else
            {
                // (Width - Height) + Height equals Width, so a wide or square view gives a border
                // matching both view dimensions; for example, 600 by 400 stays 600 by 400.
                border.WidthRequest = (Width - Height) + Height;
                border.HeightRequest = Height;
            }
            // The radius comes from the border's current rendered Width, not the request just set,
            // so a 320-wide border gets a radius of 40.
            border.CornerRadius = border.Width / 8;
        }
    }

    private static object CreateStringToBrushConverter()
    {
        return new StringToBrushConverter();
    }

    private static object CreateStringToColorConverter()
    {
        return new StringToColorConverter();
    }

    private static object CreateGray172Color()
    {
        return Color.FromRgb(172, 172, 172);
    }

    private static object CreateGray64Color()
    {
        return Color.FromRgb(64, 64, 64);
    }

    private static object CreateGray33Color()
    {
        return Color.FromRgb(33, 33, 33);
    }

    private static object CreateWhiteColor()
    {
        return Colors.White;
    }

    private static object CreateGray200Color()
    {
        return Color.FromRgb(200, 200, 200);
    }

    private static object CreateGray110Color()
    {
        return Color.FromRgb(110, 110, 110);
    }

    private static object CreateBlackColor()
    {
        return Colors.Black;
    }

    private static object CreateGray225Color()
    {
        return Color.FromRgb(225, 225, 225);
    }

    private static object CreateGray145Color()
    {
        return Color.FromRgb(145, 145, 145);
    }

    private static object CreateGray20Color()
    {
        return Color.FromRgb(20, 20, 20);
    }

    private static object CreateShadowColor()
    {
        // An alpha of 64 out of 255 gives black at roughly a quarter opacity.
        return Color.FromRgba(0, 0, 0, 64);
    }

    private static object CreateBackSpaceButtonStyle()
    {
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = "\uE14A",
            Size = 24d
        };
        // The icon is black under the light theme and white under the dark theme.
        icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        // The style inherits from whatever style resource is found under "TransparentButton", and
        // the setters below override matching properties.
        var style = new Style(typeof(Button))
        {
            BaseResourceKey = "TransparentButton"
        };
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(4d) });
        style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End });
        style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
        style.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = Colors.Transparent });
        style.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 52d });
        style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
        return style;
    }

    private static Style CreateKeypadGridStyle()
    {
        // Zeroing margin, padding and both spacings lets the grid's cells meet edge to edge.
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        return style;
    }
}
