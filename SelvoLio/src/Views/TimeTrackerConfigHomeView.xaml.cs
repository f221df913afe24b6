/*
 * Provides a page that takes its view model through the constructor and sets it as the binding
 * context. When the page appears, it runs the view model's Loaded step while IsLoaded is false,
 * then forwards OnAppearing. Helper methods build styles in code: a spacing-free Grid style and
 * two Label styles. The label styles share a text color that follows the app theme, and the title
 * font size depends on the device idiom.
 */
using CommunityToolkit.Maui;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TimeTrackerConfigHomeView : ContentPage
{
	public TimeTrackerConfigHomeView(SelvoLio.ViewModels.TimeTrackerConfigHomeViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();
		// The injected view model must derive from BasePageViewModel, or this cast throws
		// InvalidCastException.
		var viewModel = (SelvoLio.ViewModels.BasePageViewModel)BindingContext;
		// Loaded runs before OnAppearing, so first-time setup completes before the per-appearance
		// work.
		if (!viewModel.IsLoaded)
			viewModel.Loaded();
		viewModel.OnAppearing();
	}

	private static Style CreateContentGridStyle()
	{
		Style style = new Style(typeof(Grid));
		// Margin, padding and both spacings are all zero, so cells of grids using this style touch
		// with no gaps.
		style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
		style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
		style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
		style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
		return style;
	}

	private Style CreateMessageLabelStyle()
	{
		Style style = new Style(typeof(Label));
		style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
		style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
		style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
		style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start });
		style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = CreateTextColorBinding() });
		return style;
	}

	private Style CreateTitleLabelStyle()
	{
		Style style = new Style(typeof(Label));
		style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "NunitoRegular" });
		style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = CreateTextColorBinding() });
		style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
		style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
		style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
		// Both keys must resolve to doubles from this page's Resources, or the lookup or cast
		// throws. Phones get the medium size and every other idiom gets the large one.
		double largeFontSize = (double)Resources["FontSizeLarge"];
		double mediumFontSize = (double)Resources["FontSizeMedium"];
		style.Setters.Add(new Setter
		{
			Property = Label.FontSizeProperty,
			Value = DeviceInfo.Idiom == DeviceIdiom.Phone ? mediumFontSize : largeFontSize
		});
		return style;
	}

	private BindingBase CreateTextColorBinding()
	{
		// The text is Gray900 under the light theme and White under the dark theme, and the
		// binding updates when the theme changes.
		Color lightColor = (Color)Resources["Gray900"];
		Color darkColor = (Color)Resources["White"];
		return new AppThemeColor { Light = lightColor, Dark = darkColor }.GetBinding();
	}
}
