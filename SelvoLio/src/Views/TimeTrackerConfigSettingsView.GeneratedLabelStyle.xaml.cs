/*
 * Builds a Label style in code with a fixed font, centered layout and text, top-aligned text, and
 * a text color that follows the app's light or dark theme using two colors from the root's
 * resources.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TimeTrackerConfigSettingsView : ContentPage
{
	private sealed partial class bso
	{

		/// <summary>
		/// Creates a new Style on each call and returns it typed as object.
		/// </summary>
		internal object CreateLabelStyle()
		{
			var style = new Style(typeof(Label));
			style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
			style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
			style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
			style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start });
			// Both keys must exist in __root.Resources and hold Color values, or the lookup or the
			// cast fails.
			var lightColor = (Color)__root.Resources["Gray900"];
			var darkColor = (Color)__root.Resources["White"];
			style.Setters.Add(new Setter
			{
				Property = Label.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = lightColor, Dark = darkColor })
			});
			return style;
		}
	}
}
