/*
 * Builds a reusable Button style whose text and background colours follow the light or dark app
 * theme, using colour entries read from __root.Resources. Fixed font family, corner radius,
 * padding and margin are set, and the font size comes from fontSizeNormal. Normal, Disabled and
 * Pressed visual states are attached through the same style, so a button's look changes with its
 * state without any extra code.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class CameraInputDialog : ContentPage
{
	private sealed partial class ButtonStyleBuilder
	{
		internal Style CreateButtonStyle()
		{
			Style buttonStyle = new Style(typeof(Button));

			buttonStyle.Setters.Add(new Setter
			{
				Property = Button.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					// Each resource is read and cast at call time, so the named colour keys must
					// already be in __root.Resources and hold Color values before
					// CreateButtonStyle runs, or the lookup or cast fails here.
					Light = (Color)__root.Resources["Black"],
					Dark = (Color)__root.Resources["White"]
				})
			});
			buttonStyle.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)__root.Resources["Gray100"],
					Dark = (Color)__root.Resources["Gray600"]
				})
			});
			buttonStyle.Setters.Add(new Setter
			{
				Property = Button.FontFamilyProperty,
				Value = "OpenSansRegular"
			});
			buttonStyle.Setters.Add(new Setter
			{
				Property = Button.FontSizeProperty,
				Value = fontSizeNormal
			});
			buttonStyle.Setters.Add(new Setter
			{
				Property = Button.CornerRadiusProperty,
				Value = 8
			});
			buttonStyle.Setters.Add(new Setter
			{
				Property = Button.PaddingProperty,
				Value = new Thickness(10)
			});
			buttonStyle.Setters.Add(new Setter
			{
				Property = View.MarginProperty,
				Value = new Thickness(0)
			});

			// The states are put in a group named CommonStates, the group that holds the Normal,
			// Disabled and Pressed states of a button.
			VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };

			// Normal has no setters, so going back to it restores the colours set on the style
			// itself.
			VisualState normal = new VisualState { Name = "Normal" };
			commonStates.States.Add(normal);

			// Disabled swaps in muted text and background colours for each theme.
			VisualState disabled = new VisualState { Name = "Disabled" };
			disabled.Setters.Add(new Setter
			{
				Property = Button.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)__root.Resources["Gray400"],
					Dark = (Color)__root.Resources["Gray200"]
				})
			});
			disabled.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)__root.Resources["Gray200"],
					Dark = (Color)__root.Resources["Gray600"]
				})
			});
			commonStates.States.Add(disabled);

			VisualState pressed = new VisualState { Name = "Pressed" };
			pressed.Setters.Add(new Setter
			{
				Property = Button.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)__root.Resources["Gray950"],
					Dark = (Color)__root.Resources["Gray200"]
				})
			});
			pressed.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					// Both themes read the same Ripple resource, so the pressed background does
					// not change with the theme.
					Light = (Color)__root.Resources["Ripple"],
					Dark = (Color)__root.Resources["Ripple"]
				})
			});
			commonStates.States.Add(pressed);

			VisualStateGroupList stateGroups = new VisualStateGroupList();
			stateGroups.Add(commonStates);

			// Setting the state groups through the style means every button that uses it gets
			// these states without declaring them itself.
			buttonStyle.Setters.Add(new Setter
			{
				Property = VisualStateManager.VisualStateGroupsProperty,
				Value = stateGroups
			});
			return buttonStyle;
		}
	}
}
