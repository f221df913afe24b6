/*
 * Sets up the cash counter page by loading its XAML and taking its view model from the app's
 * service container. It also builds two button styles in code: one shows a themed font icon on top
 * of the header style, and one sets a fixed size and spacing.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class CashCounterView : ContentPage
{
	public CashCounterView()
	{
		InitializeComponent();
		// GetService returns null when no view model is registered, which leaves the page with no
		// binding source.
		BindingContext = IPlatformApplication.Current.Services.GetService<CashCounterViewModel>();
	}

	private static Style CreateMenuButtonStyle()
	{
		var icon = new FontImageSource
		{
			FontFamily = "MaterialIcons",
			Glyph = "\uE5D2",
			Size = 36d
		};
		// The icon colour follows the app theme: black in light mode, white in dark mode.
		icon.SetBinding(FontImageSource.ColorProperty, AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Colors.Black, Dark = Colors.White }));

		// BaseResourceKey makes this style inherit the "HeaderButtonStyle" resource, looked up
		// when the style is applied.
		var style = new Style(typeof(Button)) { BaseResourceKey = "HeaderButtonStyle" };
		style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
		return style;
	}

	private Style CreateButtonStyle()
	{
		var style = new Style(typeof(Button));
		// Reads this page's own Resources; the key must be there, and its value must be a double
		// for the cast.
		style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = (double)Resources["FontSizeTitle"] });
		style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
		style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d) });
		style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(2d) });
		return style;
	}

}
