/*
 * Builds a BoxView style whose Color follows the app theme, taking Gray950 for light mode and
 * Gray200 for dark mode from this view's resources.
 */
namespace SelvoLio.Views;

public partial class BOGroupHomeView
{
	private global::Microsoft.Maui.Controls.Style CreateBoxViewStyle()
	{
		global::Microsoft.Maui.Controls.Style style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.BoxView));
		global::Microsoft.Maui.Controls.BindingBase color = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
			// Both resource entries must hold Color values, or these casts throw.
			Light = (global::Microsoft.Maui.Graphics.Color)Resources["Gray950"],
			Dark = (global::Microsoft.Maui.Graphics.Color)Resources["Gray200"]
		});
		// The setter's value is the binding from AppThemeBindings.Create, not a fixed color.
		style.Setters.Add(new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.BoxView.ColorProperty, Value = color });
		return style;
	}
}
