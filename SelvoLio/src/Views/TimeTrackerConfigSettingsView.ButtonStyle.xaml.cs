/*
 * Builds a Button style in code for the settings page, taking colors and font size from the page's
 * own Resources so each color follows the light or dark app theme. CreateButtonStyle sets the base
 * look, then adds Disabled and Pressed states whose setters override text and background color.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TimeTrackerConfigSettingsView : ContentPage
{
	/// <summary>
	/// Both keys must already exist in the page's Resources as Color values; a missing key or
	/// another type throws here.
	/// </summary>
	private global::Microsoft.Maui.Controls.BindingBase CreateThemeColor(string lightKey, string darkKey)
	{
		return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
			Light = (Color)Resources[lightKey],
			Dark = (Color)Resources[darkKey]
		});
	}

	private Style CreateButtonStyle()
	{
		var style = new Style(typeof(Button));

		style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = CreateThemeColor("Black", "White") });
		style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeColor("Gray100", "Gray600") });
		style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
		// Unboxing cast: the resource must be a boxed double, so an integer font size stored there
		// would throw.
		style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = (double)Resources["FontSizeNormal"] });
		style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
		style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10) });
		style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });

		var commonStates = new VisualStateGroup { Name = "CommonStates" };

		// Normal has no setters, so leaving Disabled or Pressed returns the button to the base
		// values set above.
		var normal = new VisualState { Name = "Normal" };
		commonStates.States.Add(normal);

		var disabled = new VisualState { Name = "Disabled" };
		disabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = CreateThemeColor("Gray400", "Gray200") });
		disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeColor("Gray200", "Gray600") });
		commonStates.States.Add(disabled);

		var pressed = new VisualState { Name = "Pressed" };
		pressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = CreateThemeColor("Gray950", "Gray200") });
		pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeColor("Ripple", "Ripple") });
		commonStates.States.Add(pressed);

		var visualStateGroups = new VisualStateGroupList();
		visualStateGroups.Add(commonStates);

		// Group and state names must match those the button enters, or these states never apply.
		style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroups });

		return style;
	}
}
