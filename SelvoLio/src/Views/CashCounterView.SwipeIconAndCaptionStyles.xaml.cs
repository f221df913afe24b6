/*
 * Builds three Style objects in code, for swipe items, icon buttons and caption labels, from
 * colors and a base style looked up by key in the view's Resources. Each call returns a new Style
 * sized by the font size the caller passes. Every key used must already exist in Resources, or the
 * lookup throws.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

partial class CashCounterView
{
	private Style CreateSwipeItemStyle()
	{
		Color color = (Color)Resources["White"];
		Color color2 = (Color)Resources["Black"];
		// The binding shows the White resource as the swipe background in the light theme and
		// Black in the dark theme.
		global::Microsoft.Maui.Controls.BindingBase appThemeBinding = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = color, Dark = color2 });
		Style style = new(typeof(SwipeItem));
		style.Setters.Add(new Setter { Property = SwipeItem.BackgroundColorProperty, Value = appThemeBinding });
		return style;
	}

	private Style CreateIconButtonStyle(double fontSizeLarge)
	{
		Style style = new(typeof(Button));
		// Setters added below override the matching setters inherited from CalcButtonStyle.
		style.BasedOn = (Style)Resources["CalcButtonStyle"];
		style.Setters.Add(new Setter
		{
			Property = Button.FontFamilyProperty,

			Value = "MaterialIcons"
		});
		style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = fontSizeLarge });
		// A radius of 18, half the 36 width and height set below, makes the button a circle.
		style.Setters.Add(new Setter
		{
			Property = Button.CornerRadiusProperty,

			Value = 18
		});
		style.Setters.Add(new Setter
		{
			Property = VisualElement.HeightRequestProperty,

			Value = 36.0
		});
		style.Setters.Add(new Setter
		{
			Property = VisualElement.WidthRequestProperty,

			Value = 36.0
		});
		return style;
	}

	private Style CreateCaptionLabelStyle(double fontSizeSmall)
	{
		Style style = new(typeof(Label));
		style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSizeSmall });
		Color color = (Color)Resources["Gray400"];
		style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = color });
		// End places the caption text at the bottom of the label's area.
		style.Setters.Add(new Setter
		{
			Property = Label.VerticalTextAlignmentProperty,

			Value = TextAlignment.End
		});
		return style;
	}
}
