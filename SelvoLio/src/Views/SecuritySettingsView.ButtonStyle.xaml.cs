/*
 * Builds a Button style for the security settings page. Its text and background colors are
 * light/dark pairs looked up by key in the page's Resources, and its font, size, corner, padding
 * and margin values are fixed. One CommonStates group holds three visual states that override the
 * colors while a button is disabled or pressed, and the group list is attached through the style
 * itself. Every looked-up key must already be in Resources when this is called.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class SecuritySettingsView : Microsoft.Maui.Controls.ContentPage
{
	private Style CreateButtonStyle()
	{
		Style buttonStyle = new Style(typeof(Button));

		buttonStyle.Setters.Add(new Setter
		{
			Property = Button.TextColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				// A missing key throws from the indexer, and an entry that is not a Color fails
				// the cast, so the whole style build stops rather than falling back.
				Light = (Color)Resources["Black"],
				Dark = (Color)Resources["White"]
			})
		});
		buttonStyle.Setters.Add(new Setter
		{
			Property = VisualElement.BackgroundColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (Color)Resources["Gray100"],
				Dark = (Color)Resources["Gray600"]
			})
		});
		buttonStyle.Setters.Add(new Setter
		{
			Property = Button.FontFamilyProperty,
			Value = "OpenSansRegular"
		});
		// FontSizeProperty holds a double, so the value is cast and boxed as a double rather than
		// an int.
		buttonStyle.Setters.Add(new Setter
		{
			Property = Button.FontSizeProperty,
			Value = (double)0
		});
		buttonStyle.Setters.Add(new Setter
		{
			Property = Button.CornerRadiusProperty,
			Value = 8
		});
		buttonStyle.Setters.Add(new Setter
		{
			Property = Button.PaddingProperty,
			Value = new Thickness(10d)
		});
		buttonStyle.Setters.Add(new Setter
		{
			Property = View.MarginProperty,
			Value = new Thickness(0d)
		});

		// Normal has no setters, so returning to it drops the disabled or pressed overrides and
		// the style's base colors apply again.
		VisualState normalState = new VisualState { Name = "Normal" };

		VisualState disabledState = new VisualState { Name = "Disabled" };
		disabledState.Setters.Add(new Setter
		{
			Property = Button.TextColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (Color)Resources["Gray400"],
				Dark = (Color)Resources["Gray200"]
			})
		});
		disabledState.Setters.Add(new Setter
		{
			Property = VisualElement.BackgroundColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (Color)Resources["Gray200"],
				Dark = (Color)Resources["Gray600"]
			})
		});

		VisualState pressedState = new VisualState { Name = "Pressed" };
		pressedState.Setters.Add(new Setter
		{
			Property = Button.TextColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (Color)Resources["Gray950"],
				Dark = (Color)Resources["Gray200"]
			})
		});
		pressedState.Setters.Add(new Setter
		{
			Property = VisualElement.BackgroundColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				// Both themes use the same key, so the pressed background does not change with the
				// theme.
				Light = (Color)Resources["Ripple"],
				Dark = (Color)Resources["Ripple"]
			})
		});

		VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };
		commonStates.States.Add(normalState);
		commonStates.States.Add(disabledState);
		commonStates.States.Add(pressedState);

		VisualStateGroupList stateGroups = new VisualStateGroupList();
		stateGroups.Add(commonStates);

		buttonStyle.Setters.Add(new Setter
		{
			Property = VisualStateManager.VisualStateGroupsProperty,
			Value = stateGroups
		});

		return buttonStyle;
	}
}
