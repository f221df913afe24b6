/*
 * Builds a Button style in code for the time input overlay. Colors and font size come from this
 * view's Resources, and each light/dark color pair is wrapped in an app-theme binding so it
 * follows the current theme. Base setters are added first, then a CommonStates group whose
 * Disabled and Pressed states override the text and background colors. Every named key must
 * already be in Resources: a missing key makes the lookup throw, and a value of the wrong type
 * makes the cast throw.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
#nullable enable
namespace SelvoLio.Views;

public partial class TimeInputOverlayView : global::Microsoft.Maui.Controls.ContentView
{
	/// <summary>
	/// Builds and returns a new Style on each call, and the caller decides where to apply it.
	/// </summary>
	private Style CreateButtonStyle()
	{
		var style = new Style(typeof(Button));

		style.Setters.Add(new Setter
		{
			Property = Button.TextColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (Color)Resources["Black"],
				Dark = (Color)Resources["White"]
			})
		});
		style.Setters.Add(new Setter
		{
			Property = VisualElement.BackgroundColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (Color)Resources["Gray100"],
				Dark = (Color)Resources["Gray600"]
			})
		});
		style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
		// The resource must hold a boxed double, because an int stored under this key would make
		// the unboxing cast throw.
		style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = (double)Resources["FontSizeNormal"] });
		style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
		style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10d) });
		style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });

		var commonStates = new VisualStateGroup { Name = "CommonStates" };

		// The empty Normal state gives the manager a state to return to, which clears the Disabled
		// or Pressed setters so the base colors apply again.
		var normal = new VisualState { Name = "Normal" };
		commonStates.States.Add(normal);

		var disabled = new VisualState { Name = "Disabled" };
		disabled.Setters.Add(new Setter
		{
			Property = Button.TextColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (Color)Resources["Gray400"],
				Dark = (Color)Resources["Gray200"]
			})
		});
		disabled.Setters.Add(new Setter
		{
			Property = VisualElement.BackgroundColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (Color)Resources["Gray200"],
				Dark = (Color)Resources["Gray600"]
			})
		});
		commonStates.States.Add(disabled);

		var pressed = new VisualState { Name = "Pressed" };
		pressed.Setters.Add(new Setter
		{
			Property = Button.TextColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (Color)Resources["Gray950"],
				Dark = (Color)Resources["Gray200"]
			})
		});
		pressed.Setters.Add(new Setter
		{
			Property = VisualElement.BackgroundColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				// The same key is used for both themes, so the pressed background stays the same
				// in light and dark.
				Light = (Color)Resources["Ripple"],
				Dark = (Color)Resources["Ripple"]
			})
		});
		commonStates.States.Add(pressed);

		var groups = new VisualStateGroupList();
		groups.Add(commonStates);
		// The group list is set through the style, so every button using this style gets these
		// states.
		style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

		return style;
	}
}
