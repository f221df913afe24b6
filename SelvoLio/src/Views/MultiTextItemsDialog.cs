/*
 * Builds a MAUI Style for Button in code: base setters for colors, font, size, corner radius,
 * padding and margin, then a CommonStates group whose Disabled and Pressed states override the
 * text and background colors. Colors come from the resource dictionary of __root, and each
 * light/dark pair goes through AppThemeBindings.Create.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class MultiTextItemsDialog : ContentPage
{
	private sealed partial class ButtonStyleBuilder
	{
		internal Style CreateButtonStyle()
		{
			// Casts __root to VisualElement and the found entry to Color, so a missing key or a
			// non-Color entry throws while the style is built.
			Color Resource(string key) => (Color)((VisualElement)__root).Resources[key];

			var style = new Style(typeof(Button));

			style.Setters.Add(new Setter
			{
				Property = Button.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resource("Black"), Dark = Resource("White") })
			});
			style.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resource("Gray100"), Dark = Resource("Gray600") })
			});
			style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
			style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = double0 });
			style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
			style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10.0) });
			style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0.0) });

			// The group and state names must be CommonStates, Normal, Disabled and Pressed so the
			// visual state manager matches the states Button switches to.
			var commonStates = new VisualStateGroup { Name = "CommonStates" };

			// Normal has no setters, so returning to it restores the style's base values.
			var normal = new VisualState { Name = "Normal" };
			commonStates.States.Add(normal);

			var disabled = new VisualState { Name = "Disabled" };
			disabled.Setters.Add(new Setter
			{
				Property = Button.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resource("Gray400"), Dark = Resource("Gray200") })
			});
			disabled.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resource("Gray200"), Dark = Resource("Gray600") })
			});
			commonStates.States.Add(disabled);

			var pressed = new VisualState { Name = "Pressed" };
			pressed.Setters.Add(new Setter
			{
				Property = Button.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resource("Gray950"), Dark = Resource("Gray200") })
			});
			pressed.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resource("Ripple"), Dark = Resource("Ripple") })
			});
			commonStates.States.Add(pressed);

			var stateGroups = new VisualStateGroupList();
			stateGroups.Add(commonStates);
			// Setting the group list through the style gives these states to every button using
			// it.
			style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });

			return style;
		}
	}
}
