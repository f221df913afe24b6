/*
 * Builds a Button style whose colors come from the root element's resources, with light and dark
 * values paired for each. It sets fixed font, size, corner radius, padding and margin, then adds
 * Normal, Disabled and Pressed visual states that swap text and background colors.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
	public partial class ColorSelectDialog : ContentPage
	{
		private sealed partial class StyleFactory
		{
			internal Style CreateButtonStyle()
			{
				// Every key read below must exist here, and each value must already be a Color, or
				// the cast throws.
				var resources = ((VisualElement)__root).Resources;
				var style = new Style(typeof(Button));

				style.Setters.Add(new Setter
				{
					Property = Button.TextColorProperty,
					Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)resources["Black"], Dark = (Color)resources["White"] })
				});
				style.Setters.Add(new Setter
				{
					Property = VisualElement.BackgroundColorProperty,
					Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)resources["Gray100"], Dark = (Color)resources["Gray600"] })
				});
				style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
				// This is an unboxing cast, so a resource stored as an int rather than a double
				// would throw instead of converting.
				style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = (double)resources["FontSizeNormal"] });
				style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
				style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10d) });
				style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });

				// VisualStateManager switches a button between the states of this group by these
				// exact names, so renaming any of them stops it from applying.
				var commonStates = new VisualStateGroup { Name = "CommonStates" };

				// Normal has no setters, so moving back to it restores the style's base colors set
				// above.
				var normal = new VisualState { Name = "Normal" };
				commonStates.States.Add(normal);

				var disabled = new VisualState { Name = "Disabled" };
				disabled.Setters.Add(new Setter
				{
					Property = Button.TextColorProperty,
					Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)resources["Gray400"], Dark = (Color)resources["Gray200"] })
				});
				disabled.Setters.Add(new Setter
				{
					Property = VisualElement.BackgroundColorProperty,
					Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)resources["Gray200"], Dark = (Color)resources["Gray600"] })
				});
				commonStates.States.Add(disabled);

				var pressed = new VisualState { Name = "Pressed" };
				pressed.Setters.Add(new Setter
				{
					Property = Button.TextColorProperty,
					Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)resources["Gray950"], Dark = (Color)resources["Gray200"] })
				});
				// Ripple is used for both themes, so the pressed background looks the same in
				// light and dark.
				pressed.Setters.Add(new Setter
				{
					Property = VisualElement.BackgroundColorProperty,
					Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)resources["Ripple"], Dark = (Color)resources["Ripple"] })
				});
				commonStates.States.Add(pressed);

				var groups = new VisualStateGroupList { commonStates };
				style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

				return style;
			}
		}
	}
}
