/*
 * Builds a keypad Button style in code, with light and dark colors taken from the view's own
 * Resources and a pressed and a disabled look.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class CalculatorOverlayView : ContentView
{
	/// <summary>
	/// A new Style is built on each call, and the Gray and White color keys are read from Resources
	/// at that moment, so they must already be there.
	/// </summary>
	Style CreateKeypadButtonStyle() {
		// Font size follows the device idiom: 20 on a phone, 22 on any other.
		var s = new Style(typeof(Button)) { 
			Setters = {
			new Setter { Property = VisualElement.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray100"], Dark = (Color)Resources["Gray700"] }) },
			new Setter { Property = Button.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray900"], Dark = (Color)Resources["White"] }) },
			new Setter { Property = Button.CornerRadiusProperty, Value = 6 },
			new Setter { Property = Button.BorderWidthProperty, Value = 1.0 },
			new Setter { Property = Button.BorderColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray200"], Dark = (Color)Resources["Gray600"] }) },
			new Setter { Property = Button.FontSizeProperty, Value = new OnIdiom<double> {Default=22.0,Phone=20.0} },
			new Setter { Property = Button.FontAttributesProperty, Value = FontAttributes.Bold },
			new Setter { Property = Button.PaddingProperty, Value = new Thickness(0.0) },
			new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = new VisualStateGroupList {
			new VisualStateGroup {
			// The visual state manager matches the group and state names exactly, so a typo here
			// silently drops that state's look.
			Name="CommonStates",
			States = {
			new VisualState {
			// Normal has no setters, so leaving Pressed or Disabled falls back to the style's base
			// colors above.
			Name="Normal"
			},
			new VisualState {
			Name="Pressed",
			Setters = {
			new Setter { Property = VisualElement.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray200"], Dark = (Color)Resources["Gray600"] }) }}
			},
			new VisualState {
			Name="Disabled",
			Setters = {
			new Setter { Property = VisualElement.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray200"], Dark = (Color)Resources["Gray600"] }) },
			new Setter { Property = Button.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray400"], Dark = (Color)Resources["Gray500"] }) }}
			}

			}
			}
			}},
		}

		};

  // The caller owns the returned Style and decides where to apply it.
  return s;}
}
