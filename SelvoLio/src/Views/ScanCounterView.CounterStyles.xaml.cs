/*
 * Builds three page-local styles in code: a themed swipe-item background, a bold centered counter
 * label and a rounded counter button. Each method reads sizes and colors from the page's
 * Resources, so those keys must already exist when it runs; an absent key throws, and a size that
 * is not a double fails its cast.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class ScanCounterView : ContentPage
{
	private Style CreateSwipeItemStyle()
	{
		var style = new Style(typeof(SwipeItem));
		style.Setters.Add(new Setter
		{
			Property = SwipeItem.BackgroundColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["White"], Dark = Resources["Black"] })
		});
		return style;
	}

	private Style CreateCounterLabelStyle()
	{
		double fontSizeLarge = (double)Resources["FontSizeLarge"];
		double fontSizeMedium = (double)Resources["FontSizeMedium"];

		var style = new Style(typeof(Label));
		style.Setters.Add(new Setter
		{
			Property = Label.FontSizeProperty,
			Value = (double)new OnIdiom<double> { Default = fontSizeLarge, Phone = fontSizeMedium, Tablet = fontSizeLarge }
		});
		style.Setters.Add(new Setter
		{
			Property = Label.TextColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray900"], Dark = Resources["White"] })
		});
		style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
		style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
		style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
		return style;
	}

	private Style CreateCounterButtonStyle()
	{
		double fontSizeTitle = (double)Resources["FontSizeTitle"];
		double fontSizeLarge = (double)Resources["FontSizeLarge"];

		var style = new Style(typeof(Button));
		style.Setters.Add(new Setter
		{
			Property = Button.FontSizeProperty,
			Value = (double)new OnIdiom<double> { Default = fontSizeTitle, Phone = fontSizeLarge, Tablet = fontSizeTitle }
		});
		style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 20 });
		// Zero padding lets the text use the whole button area, while the 2-unit margin keeps
		// neighboring buttons apart.
		style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0) });
		style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(2) });
		return style;
	}
}
