using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.Maui.Media;
using Microsoft.Maui.Handlers;

namespace SelvoLio.Views;

public partial class WebViewView : ContentPage
{
	private void GoBackward()
	{
		// Runs the command directly with a null parameter.
		_ViewModel.GoBackwardCommand.Execute(null);
	}

	private static ResourceDictionary CreatePageResources()
	{
		var resources = new ResourceDictionary
		{
			{ "PageBlack", Colors.Black },
			{ "PageWhite", Colors.White },
			{ "InverseBoolConverter", new InverseBoolConverter() },
			{ "Gray600", Color.FromArgb("#404040") },
			{ "Gray300", Color.FromArgb("#ACACAC") },
			{ "HeaderDark", Color.FromArgb("#404040") },
			{ "Gray900", Color.FromArgb("#212121") },
			{ "Gray100", Color.FromArgb("#E1E1E1") },
			{ "Gray200", Color.FromArgb("#C8C8C8") },
			{ "Gray400", Color.FromArgb("#919191") },
			{ "Gray950", Color.FromArgb("#141414") },
			{ "OverlayColor", Color.FromArgb("#40000000") },
			{ "PageBackground", Color.FromArgb("#F8F8F8") }
		};

		var backIcon = new FontImageSource
		{
			FontFamily = "MaterialIcons",
			Size = 36
		};
		// The glyph comes from application resources when the dictionary is built; with no
		// application, no key or a non-string value, the icon has no glyph.
		if (Application.Current != null && Application.Current.Resources.TryGetValue("IconArrowBack", out var glyph))
		{
			backIcon.Glyph = glyph as string;
		}
		// Black under the light theme and white under the dark theme, so the icon follows the app
		// theme.
		backIcon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

		// BaseResourceKey looks up HeaderButtonStyle from the resources in scope, so this style
		// inherits it without this dictionary defining it.
		var backButtonStyle = new Style(typeof(Button))
		{
			BaseResourceKey = "HeaderButtonStyle"
		};
		backButtonStyle.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = backIcon });
		resources.Add("BackButtonStyle", backButtonStyle);

		var gridStyle = new Style(typeof(Grid));
		gridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
		gridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) });
		gridStyle.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
		gridStyle.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
		// Added without a key, so it becomes an implicit style for Grid elements in the page's
		// scope, removing their margin, padding and spacing.
		resources.Add(gridStyle);

		return resources;
	}

	/// <summary>
	/// Bindings are resolved by property name against the BindingContext; nameof keeps the names
	/// tied to the view model.
	/// </summary>
	private static BindingBase CreateGoBackwardBinding() => new Binding(nameof(WebViewViewModel.GoBackwardCommand));

	private static BindingBase CreateDisplayViewModelNameBinding() => new Binding(nameof(WebViewViewModel.DisplayViewModelNameCommand));

	/// <summary>
	/// Holds a file name, its Base64 content and its content type.
	/// </summary>
	private record FileDownloadMessage(string Filename, string Base64, string ContentType);
}
