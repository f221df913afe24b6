/*
 * Builds a page style that turns off iOS safe-area handling, pads pages from a dynamic resource
 * instead, and picks a light or dark background from the page's own color resources.
 */
using Microsoft.Maui.Controls;
namespace SelvoLio.Views;
public partial class CashCounterView : global::Microsoft.Maui.Controls.ContentPage
{

	Microsoft.Maui.Controls.Style CreatePageStyle() {
		var __style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Page));
		// Lets the style match ContentPage and any other Page subclass, not only Page itself.
		__style.ApplyToDerivedTypes = true;
		__style.Setters.Add(new global::Microsoft.Maui.Controls.Setter {Property = global::Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, Value = false });
		// A dynamic resource is looked up again when its value changes, so pages already using
		// this style get the new padding.
		__style.Setters.Add(new global::Microsoft.Maui.Controls.Setter {Property = global::Microsoft.Maui.Controls.Page.PaddingProperty, Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("PageSafeAreaPadding")});
		var lightBackground = (global::Microsoft.Maui.Graphics.Color)Resources["White"];
		var darkBackground = (global::Microsoft.Maui.Graphics.Color)Resources["Black"];
		var backgroundColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {Light = lightBackground, Dark = darkBackground});
		__style.Setters.Add(new global::Microsoft.Maui.Controls.Setter {Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, Value = backgroundColor});
		return __style;
	}
}
