/*
 * Builds two .NET MAUI styles, one for Border and one for RadioButton, each time its method is
 * called. Colors come from the owning view's resource dictionary through __root. Light and dark
 * pairs are wrapped with AppThemeBindings.Create so the value follows the app theme. The color
 * resources must be present when the methods run.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class ScanCounterView
{
	private sealed partial class bte(ScanCounterView __root)
	{
		internal Style CreateBorderStyle()
		{
			var style = new Style(typeof(Border));
			style.Setters.Add(new Setter
			{
				Property = Border.StrokeProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					// The resource is read right away. A missing key throws from the dictionary
					// indexer, and a value that is not a Color fails the cast.
					Light = (Microsoft.Maui.Graphics.Color)__root.Resources["Gray200"],
					Dark = (Microsoft.Maui.Graphics.Color)__root.Resources["Gray500"]
				})
			});
			style.Setters.Add(new Setter
			{
				Property = Border.StrokeShapeProperty,
				Value = new Microsoft.Maui.Controls.Shapes.Rectangle()
			});
			style.Setters.Add(new Setter
			{
				Property = View.MarginProperty,
				Value = new Microsoft.Maui.Thickness(0)
			});
			style.Setters.Add(new Setter
			{
				Property = Border.StrokeThicknessProperty,
				Value = 1d
			});
			return style;
		}

		internal Style CreateRadioButtonStyle()
		{
			var style = new Style(typeof(RadioButton));
			style.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundProperty,
				Value = Brush.Transparent
			});
			style.Setters.Add(new Setter
			{
				Property = RadioButton.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Microsoft.Maui.Graphics.Color)__root.Resources["Black"],
					Dark = (Microsoft.Maui.Graphics.Color)__root.Resources["White"]
				})
			});
			style.Setters.Add(new Setter
			{
				Property = RadioButton.BorderColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Microsoft.Maui.Graphics.Color)__root.Resources["Black"],
					Dark = (Microsoft.Maui.Graphics.Color)__root.Resources["White"]
				})
			});
			style.Setters.Add(new Setter
			{
				Property = RadioButton.FontFamilyProperty,
				Value = "OpenSansRegular"
			});
			// The font size is taken from double3 when the style is built, so later changes to
			// that field do not reach this style.
			style.Setters.Add(new Setter
			{
				Property = RadioButton.FontSizeProperty,
				Value = double3
			});

			// Normal has no setters, so the style's base setters apply. Disabled overrides only
			// the text color, dimming it with gray shades.
			var normal = new VisualState { Name = "Normal" };
			var disabled = new VisualState { Name = "Disabled" };
			disabled.Setters.Add(new Setter
			{
				Property = RadioButton.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Microsoft.Maui.Graphics.Color)__root.Resources["Gray300"],
					Dark = (Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"]
				})
			});

			var commonStates = new VisualStateGroup { Name = "CommonStates" };
			commonStates.States.Add(normal);
			commonStates.States.Add(disabled);

			var groups = new VisualStateGroupList();
			groups.Add(commonStates);

			// The state groups are attached through a style setter, so every RadioButton using
			// this style gets the CommonStates group.
			style.Setters.Add(new Setter
			{
				Property = VisualStateManager.VisualStateGroupsProperty,
				Value = groups
			});
			return style;
		}
	}
}
