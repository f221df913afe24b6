/*
 * Builds a Style for Button with theme-dependent text and background colors, a fixed font, size,
 * corner radius, padding and margin, plus a CommonStates group with Normal, Disabled and Pressed
 * states. Every color is read from the resources of __root, so those keys must be present there
 * when the method runs.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views.Common.Overlays;

public partial class ChoiceMachineOverlayView : ContentView
{
	private sealed partial class StyleBuilder
	{
		internal Style CreateChoiceButtonStyle()
		{
			// Keys are looked up each time ThemeColor is called; a missing key or a value that is
			// not a Color makes the lookup or cast throw.
			ResourceDictionary resources = ((VisualElement)__root).Resources;

			// Wraps a light/dark key pair in an app-theme binding, so the color follows the
			// current theme.
			global::Microsoft.Maui.Controls.BindingBase ThemeColor(string lightKey, string darkKey) => AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (Color)resources[lightKey],
				Dark = (Color)resources[darkKey]
			});

			Style style = new Style(typeof(Button));
			style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Black", "White") });
			style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray100", "Gray600") });
			style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
			style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = double3 });
			style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
			style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10.0) });
			style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0.0) });

			VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };
			// Normal has no setters, so it returns the button to the style's base values.
			commonStates.States.Add(new VisualState { Name = "Normal" });

			VisualState disabled = new VisualState { Name = "Disabled" };
			disabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Gray400", "Gray200") });
			disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray200", "Gray600") });
			commonStates.States.Add(disabled);

			VisualState pressed = new VisualState { Name = "Pressed" };
			pressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Gray950", "Gray200") });
			// Both themes use the same key, so the pressed background does not change with the
			// theme.
			pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Ripple", "Ripple") });
			commonStates.States.Add(pressed);

			VisualStateGroupList groups = new VisualStateGroupList();
			groups.Add(commonStates);
			// Set through the style, so buttons using this style get these visual states.
			style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });
			return style;
		}
	}
}
