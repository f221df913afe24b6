/*
 * Builds this page's shared resources in code: two value converters, a style for tile borders, a
 * style for action buttons, and a fixed palette of grays plus white and black. Each converter and
 * style factory creates a new object on every call, so anything meant to be shared must keep the
 * returned instance rather than call the factory again.
 */
using SelvoLio.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TpeTechAdminView : ContentPage
{
	private static object CreateSelectedBackgroundConverter()
	{
		return new BoolToSelectedBackgroundColorConverter();
	}

	private static Style CreateTileBorderStyle()
	{
		// The margin leaves no left or bottom gap, and the padding is horizontal only.
		Style style = new Style(typeof(Border));
		style.Setters.Add(new Setter
		{
			Property = View.MarginProperty,
			Value = new Thickness(0.0, 4.0, 4.0, 0.0)
		});
		style.Setters.Add(new Setter
		{
			Property = Border.PaddingProperty,
			Value = new Thickness(4.0, 0.0, 4.0, 0.0)
		});
		style.Setters.Add(new Setter
		{
			Property = VisualElement.HeightRequestProperty,
			Value = 48.0
		});
		style.Setters.Add(new Setter
		{
			Property = Border.StrokeShapeProperty,
			Value = new Microsoft.Maui.Controls.Shapes.RoundRectangle
			{
				CornerRadius = new CornerRadius(10.0)
			}
		});
		// A zero stroke thickness draws no outline, while the rounded shape above still sets the
		// 10-unit corners.
		style.Setters.Add(new Setter
		{
			Property = Border.StrokeThicknessProperty,
			Value = 0.0
		});
		return style;
	}

	private static object CreateInverseBoolConverter()
	{
		return new InverseBoolConverter();
	}

	private static Style CreateActionButtonStyle()
	{
		Style style = new Style(typeof(Button));
		// Button.CornerRadius is an int property, so this value is an int rather than a double.
		style.Setters.Add(new Setter
		{
			Property = Button.CornerRadiusProperty,
			Value = 8
		});
		style.Setters.Add(new Setter
		{
			Property = View.MarginProperty,
			Value = new Thickness(10.0, 0.0, 0.0, 0.0)
		});
		style.Setters.Add(new Setter
		{
			Property = View.VerticalOptionsProperty,
			Value = LayoutOptions.Center
		});
		style.Setters.Add(new Setter
		{
			Property = VisualElement.IsEnabledProperty,
			Value = true
		});
		// Places each styled button in the second column, index 1, when its parent is a Grid.
		style.Setters.Add(new Setter
		{
			Property = Grid.ColumnProperty,
			Value = 1
		});
		return style;
	}

	private static Color CreateLightGrayColor()
	{
		// Equal channels give neutral grays; across these factories they run 200, 172, 110, 64 and
		// 33, from lightest to darkest.
		return Color.FromRgb(172, 172, 172);
	}

	private static Color CreateDarkGrayColor()
	{
		return Color.FromRgb(64, 64, 64);
	}

	private static Color CreateDarkerGrayColor()
	{
		return Color.FromRgb(33, 33, 33);
	}

	private static Color CreateWhiteColor()
	{
		return Colors.White;
	}

	private static Color CreateBlackColor()
	{
		return Colors.Black;
	}

	private static Color CreateSilverColor()
	{
		return Color.FromRgb(200, 200, 200);
	}

	private static Color CreateMediumGrayColor()
	{
		return Color.FromRgb(110, 110, 110);
	}
}
