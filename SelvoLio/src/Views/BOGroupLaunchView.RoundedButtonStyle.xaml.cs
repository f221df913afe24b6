/*
 * Builds a Button style whose text and background colors switch between light and dark entries
 * looked up in the root element's resource dictionary, with a fixed font, corner radius, padding
 * and margin. A CommonStates group with Normal, Disabled and Pressed states is attached through
 * the visual state manager, so disabled and pressed buttons override the base colors while Normal
 * keeps them.
 */
#pragma warning disable
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class BOGroupLaunchView : ContentPage
{
	private sealed partial class bks
	{
		internal Style CreateButtonStyle()
		{
			// Every color lookup below reads this one dictionary, and each key's value must be a
			// Color or the cast throws.
			ResourceDictionary resources = ((VisualElement)__root).Resources;

			Style style = new Style(typeof(Button));
			style.Setters.Add(new Setter
			{
				Property = Button.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					// Each light and dark pair goes through AppThemeBindings.Create, so the value
					// follows the current app theme instead of being fixed when the style is
					// built.
					Light = (Color)resources["Black"],
					Dark = (Color)resources["White"]
				})
			});
			style.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)resources["Gray100"],
					Dark = (Color)resources["Gray600"]
				})
			});
			style.Setters.Add(new Setter
			{
				Property = Button.FontFamilyProperty,
				Value = "OpenSansRegular"
			});
			// The font size comes from the field double1, not from a literal.
			style.Setters.Add(new Setter
			{
				Property = Button.FontSizeProperty,
				Value = double1
			});
			// A radius of 8, uniform padding of 10 and zero margin give a rounded button with no
			// outer spacing.
			style.Setters.Add(new Setter
			{
				Property = Button.CornerRadiusProperty,
				Value = 8
			});
			style.Setters.Add(new Setter
			{
				Property = Button.PaddingProperty,
				Value = new Thickness(10.0)
			});
			style.Setters.Add(new Setter
			{
				Property = View.MarginProperty,
				Value = new Thickness(0.0)
			});

			VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };
			// Normal has no setters, so returning to it leaves the base setters above in effect.
			commonStates.States.Add(new VisualState { Name = "Normal" });

			VisualState disabled = new VisualState { Name = "Disabled" };
			disabled.Setters.Add(new Setter
			{
				Property = Button.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)resources["Gray400"],
					Dark = (Color)resources["Gray200"]
				})
			});
			disabled.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)resources["Gray200"],
					Dark = (Color)resources["Gray600"]
				})
			});
			commonStates.States.Add(disabled);

			VisualState pressed = new VisualState { Name = "Pressed" };
			pressed.Setters.Add(new Setter
			{
				Property = Button.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)resources["Gray950"],
					Dark = (Color)resources["Gray200"]
				})
			});
			pressed.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					// Pressed buttons use the same Ripple color in both themes.
					Light = (Color)resources["Ripple"],
					Dark = (Color)resources["Ripple"]
				})
			});
			commonStates.States.Add(pressed);

			// The group list is applied through a style setter, so buttons using this style
			// receive these states.
			VisualStateGroupList visualStateGroups = new VisualStateGroupList();
			visualStateGroups.Add(commonStates);
			style.Setters.Add(new Setter
			{
				Property = VisualStateManager.VisualStateGroupsProperty,
				Value = visualStateGroups
			});
			return style;
		}
	}
}
