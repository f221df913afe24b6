/*
 * Builds an ActivityIndicator style whose Color follows the app theme, using this view's "Primary"
 * resource in light mode and "White" in dark mode.
 */
namespace SelvoLio.Views
{
	public partial class CreditCardTransactionOverlayView : global::Microsoft.Maui.Controls.ContentView
	{
		global::Microsoft.Maui.Controls.Style CreateActivityIndicatorStyle()
		{
			var result = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.ActivityIndicator));
			var setter0 =
			new global::Microsoft.Maui.Controls.Setter {
				Property = global::Microsoft.Maui.Controls.ActivityIndicator.ColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					// Both entries are read from Resources when the style is built, so they must
					// already be there, and each must hold a Color or the cast fails.
					Light = (global::Microsoft.Maui.Graphics.Color)(
					Resources["Primary"]
					), Dark = (global::Microsoft.Maui.Graphics.Color)(
					Resources["White"]
					)
				})
			};
			result.Setters.Add(setter0);
			return result;
		}
	}
}
