
/*
 * Builds two Label styles in code, a centered body style and a bold title style, resolving their
 * fonts, colors and sizes by resource key through FindResource. The page's own resources win over
 * application-wide ones for any key. Both styles switch text color with the light or dark theme.
 * The title size also depends on the device idiom.
 */
namespace SelvoLio.Views;

public partial class AccountSettingsView : ContentPage
{
	#region Statements

	#endregion

	#region Styles

	/// <summary>
	/// Body text is centered horizontally but kept top-aligned vertically.
	/// </summary>
	private Style CreateLabelStyle()
	{
		var style = new Style(typeof(Label));
		style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = FindResource("DefaultFontFamily") });
		style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
		style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
		style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start });
		// Text color switches between the Gray900 and White resources as the theme changes.
		style.Setters.Add(new Setter
		{
			Property = Label.TextColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = FindResource("Gray900"), Dark = FindResource("White") })
		});
		return style;
	}

	private Style CreateTitleLabelStyle()
	{
		var style = new Style(typeof(Label));
		style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = FindResource("TitleFontFamily") });
		style.Setters.Add(new Setter
		{
			Property = Label.TextColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = FindResource("Gray900"), Dark = FindResource("White") })
		});
		style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
		style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
		style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
		// Phones get FontSizeMedium; every other idiom gets FontSizeLarge.
		style.Setters.Add(new Setter
		{
			Property = Label.FontSizeProperty,
			Value = DeviceInfo.Idiom == DeviceIdiom.Phone ? FindResource("FontSizeMedium") : FindResource("FontSizeLarge")
		});
		return style;
	}

	/// <summary>
	/// Returns null when neither dictionary has the key or no application is current.
	/// </summary>
	private object FindResource(string key)
	{
		if (Resources.TryGetValue(key, out var value))
			return value;
		// Comparing with true makes a null Application.Current fall through to null.
		return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
	}

	#endregion
}
