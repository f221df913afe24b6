using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
	public partial class SettingsView : ContentPage
	{

		private Style CreateLabelStyle()
		{
			var style = new Style(typeof(Label));
			style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
			style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
			style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
			style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start });
			style.Setters.Add(new Setter
			{
				Property = Label.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)Resources["Gray900"],
					Dark = (Color)Resources["White"]
				})
			});
			return style;
		}

		private Style CreateTitleLabelStyle(double fontSizeLarge, double fontSizeMedium)
		{
			var style = new Style(typeof(Label));
			style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "NunitoRegular" });
			style.Setters.Add(new Setter
			{
				Property = Label.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)Resources["Gray900"],
					Dark = (Color)Resources["White"]
				})
			});
			style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
			style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
			style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
			style.Setters.Add(new Setter
			{
				Property = Label.FontSizeProperty,
				Value = DeviceInfo.Idiom == DeviceIdiom.Phone ? fontSizeMedium : fontSizeLarge
			});
			return style;
		}
	}
}
