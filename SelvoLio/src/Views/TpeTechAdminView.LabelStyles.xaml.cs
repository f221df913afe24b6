/*
 * Builds label styles in code, taking colors and font sizes from the page's own Resources
 * dictionary. Each style sets a text color that switches between light and dark themes through
 * AppThemeBindings, and a font size chosen by device idiom through GetIdiomFontSize. All looked-up
 * keys must be present in Resources before these methods run, because each lookup uses the indexer
 * with a direct cast.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TpeTechAdminView : Microsoft.Maui.Controls.ContentPage
{
	/// <summary>
	/// Title style: bold and centered horizontally and vertically; a phone gets FontSizeMedium, any
	/// other idiom FontSizeLarge.
	/// </summary>
	private Style CreateTitleLabelStyle()
	{
		var style = new Style(typeof(Label));
		style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "NunitoRegular" });
		style.Setters.Add(new Setter
		{
			Property = Label.TextColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray900"], Dark = (Color)Resources["White"] })
		});
		style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
		style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
		style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
		style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = GetIdiomFontSize("FontSizeLarge", "FontSizeMedium") });
		return style;
	}

	private Style CreateBodyLabelStyle()
	{
		var style = new Style(typeof(Label));
		style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
		style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
		// Thickness order is left, top, right, bottom, so only a left margin of 6 is applied.
		style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(6d, 0d, 0d, 0d) });
		style.Setters.Add(new Setter
		{
			Property = Label.TextColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Black"], Dark = (Color)Resources["White"] })
		});
		style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = GetIdiomFontSize("FontSizeLarge", "FontSizeNormal") });
		return style;
	}

	/// <summary>
	/// For example, on a tablet CreateBodyLabelStyle gets FontSizeLarge, on a phone FontSizeNormal.
	/// Stored values must be doubles, since the cast unboxes them directly.
	/// </summary>
	private double GetIdiomFontSize(string defaultKey, string phoneKey)
	{
		return DeviceInfo.Current.Idiom == DeviceIdiom.Phone
			? (double)Resources[phoneKey]
			: (double)Resources[defaultKey];
	}
}
