/*
 * Factory methods that build the view's shared resources: a string-to-brush converter, a set of
 * opaque grays plus black and white, a translucent black for shadows, and two styles. Converter
 * and color factories return object, so callers must cast the results to use them as typed values.
 */
namespace SelvoLio.Views;

using SelvoLio.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

public partial class BarCodeInputOverlayView : ContentView
{
	private static object CreateStringToBrushConverter()
	{
		return new StringToBrushConverter();
	}

	private static object CreateColorACACAC()
	{
		return Color.FromRgb(172, 172, 172);
	}

	private static object CreateColor404040()
	{
		return Color.FromRgb(64, 64, 64);
	}

	private static object CreateColor212121()
	{
		return Color.FromRgb(33, 33, 33);
	}

	private static object CreateWhiteColor()
	{
		return Colors.White;
	}

	private static object CreateColorC8C8C8()
	{
		return Color.FromRgb(200, 200, 200);
	}

	private static object CreateColor6E6E6E()
	{
		return Color.FromRgb(110, 110, 110);
	}

	private static object CreateBlackColor()
	{
		return Colors.Black;
	}

	private static object CreateColorE1E1E1()
	{
		return Color.FromRgb(225, 225, 225);
	}

	private static object CreateColor919191()
	{
		return Color.FromRgb(145, 145, 145);
	}

	private static object CreateColor141414()
	{
		return Color.FromRgb(20, 20, 20);
	}

	private static object CreateShadowColor()
	{
		// The integer overload takes channels from 0 to 255, so alpha 64 gives black at about 25%
		// opacity (64/255 ≈ 0.25).
		return Color.FromRgba(0, 0, 0, 64);
	}

	private static Style CreateBackSpaceButtonStyle()
	{
		FontImageSource icon = new FontImageSource
		{
			FontFamily = "MaterialIcons",
			Glyph = "\uE14A",
			Size = 24d
		};
		// The glyph follows the app theme: black in the light theme, white in the dark theme.
		icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

		// BaseResourceKey makes this style inherit from the style found under "TransparentButton",
		// which must be resolvable where the button lives; the setters below override its values.
		Style style = new Style(typeof(Button))
		{
			BaseResourceKey = "TransparentButton"
		};
		style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(4d) });
		style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End });
		style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
		style.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = Colors.Transparent });
		// With zero padding, the fixed 52-unit width leaves 28 units around the 24-unit glyph.
		style.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 52d });
		style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d) });
		style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
		return style;
	}

	private static Style CreateNoSpacingGridStyle()
	{
		// Margin, padding and row and column spacing are all zeroed, so the grid's cells sit edge
		// to edge.
		Style style = new Style(typeof(Grid));
		style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
		style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
		style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
		style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
		return style;
	}
}
