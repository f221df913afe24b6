/*
 * Builds this page's colors, back-button style and view-model bindings as static factory methods,
 * each returning a new instance on every call. The bindings all target members of
 * AboutSettingsViewModel, so the page's binding context must be that type for them to resolve.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class AboutSettingsView : ContentPage {
	private static Color CreateColorAcacac() => Color.FromArgb("#ACACAC");

	private static Color CreateColor404040() => Color.FromArgb("#404040");

	private static Color CreateColor212121() => Color.FromArgb("#212121");

	private static Color CreateColorWhite() => Colors.White;

	private static Color CreateColorBlack() => Colors.Black;

	private static Color CreateColorE1e1e1() => Color.FromArgb("#E1E1E1");

	private static Color CreateColorC8c8c8() => Color.FromArgb("#C8C8C8");

	private static Color CreateColor919191() => Color.FromArgb("#919191");

	private static Color CreateColor141414() => Color.FromArgb("#141414");

	/// <summary>
	/// An eight-digit hex string is read as alpha first, so this is black at partial opacity.
	/// </summary>
	private static Color CreateColorShadow() => Color.FromArgb("#40000000");

	private static Color CreateColor6e6e6e() => Color.FromArgb("#6E6E6E");

	private static Color CreateColorF8f8f8() => Color.FromArgb("#F8F8F8");

	private static Style CreateBackButtonStyle()
	{
		var icon = new FontImageSource
		{
			FontFamily = "MaterialIcons",
			Glyph = "\uE5C4",
			Size = 36d,
		};
		// The icon's color follows the app theme: black in light mode, white in dark mode.
		icon.SetBinding(FontImageSource.ColorProperty, AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Colors.Black, Dark = Colors.White }));

		// BaseResourceKey makes this style extend the resource HeaderButtonStyle, adding only the
		// icon.
		var style = new Style(typeof(Button)) { BaseResourceKey = "HeaderButtonStyle" };
		style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
		return style;
	}

	/// <summary>
	/// Name-based bindings resolve by reflection at runtime, unlike the typed lambda binding below.
	/// </summary>
	private static BindingBase CreateValidCommandBinding() =>
		new Binding(nameof(AboutSettingsViewModel.ValidCommand));

	private static BindingBase CreateIsViewModelNameVisibleBinding() =>
		new Binding(nameof(AboutSettingsViewModel.IsViewModelNameVisible));

	private static BindingBase CreateViewModelNameBinding() =>
		BindingBase.Create(static (AboutSettingsViewModel source) => source.ViewModelName);

	private static BindingBase CreateDisplayViewModelNameCommandBinding() =>
		new Binding(nameof(AboutSettingsViewModel.DisplayViewModelNameCommand));
}
