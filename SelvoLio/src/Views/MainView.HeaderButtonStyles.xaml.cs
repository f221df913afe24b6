/*
 * Builds MAUI styles in code: the three header button styles share one factory that turns an
 * icon-font glyph into a theme-colored image over a resource-keyed base button style, while the
 * two grid styles zero margin and padding. Only the background grid style reads this page's
 * resources, so it alone is an instance method.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class MainView : ContentPage
{
	private const string HeaderButtonStyleKey = "HeaderButtonStyle";
	private const string IconFontFamily = "MaterialIcons";
	private const string MenuGlyph = "\uE5D2";
	private const string SettingsGlyph = "\uE8B8";
	private const string PowerGlyph = "\uE8AC";

	private static Style CreateMenuButtonStyle()
	{
		return CreateHeaderIconButtonStyle(MenuGlyph);
	}

	private static Style CreateSettingsButtonStyle()
	{
		return CreateHeaderIconButtonStyle(SettingsGlyph);
	}

	private static Style CreatePowerButtonStyle()
	{
		return CreateHeaderIconButtonStyle(PowerGlyph);
	}

	private static Style CreateHeaderIconButtonStyle(string glyph)
	{
		var icon = new FontImageSource
		{
			FontFamily = IconFontFamily,
			Glyph = glyph,
			Size = 36
		};
		// The icon color follows the app theme, black in light mode and white in dark.
		icon.SetBinding(FontImageSource.ColorProperty, AppThemeBindings.Create(new Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Colors.Black, Dark = Colors.White }));

		// BaseResourceKey makes this style inherit the setters of the HeaderButtonStyle resource,
		// found when the style is applied, so that resource must be reachable from the button.
		var style = new Style(typeof(Button)) { BaseResourceKey = HeaderButtonStyleKey };
		style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
		return style;
	}

	private Style CreateBackgroundGridStyle()
	{
		// The indexer throws if either key cannot be found in this page's Resources, and the cast
		// throws if the value is not a Color.
		var light = (Color)Resources["Gray050"];
		var dark = (Color)Resources["Gray750"];

		var style = new Style(typeof(Grid));
		style.Setters.Add(new Setter
		{
			Property = VisualElement.BackgroundColorProperty,
			Value = AppThemeBindings.Create(new Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark })
		});
		style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
		style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) });
		return style;
	}

	private static Style CreateCompactGridStyle()
	{
		var style = new Style(typeof(Grid));
		style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
		style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) });
		// Written as 0d because these spacing properties hold doubles.
		style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
		style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
		return style;
	}
}
