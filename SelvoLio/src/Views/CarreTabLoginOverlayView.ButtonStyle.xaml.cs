/*
 * Builds a flat button style for this overlay view: no border width, transparent background, a
 * 2-unit margin and fill layout, with visual states that recolour text and background by app
 * theme. Colours are read once when the method runs, so later edits to the resource entries do not
 * reach a style that was already built.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class CarreTabLoginOverlayView : ContentView
{
		/// <summary>
		/// Builds the flat button style as an untyped object; every colour is read from
		/// Resources when this runs, so Gray200, Gray950 and Ripple must already be defined
		/// or the lookup throws.
		/// </summary>
		internal object CreateButtonStyle()
		{
			// Targeting Button means the setters below may only use properties that Button or its
			// base types declare.
			Style style = new Style(typeof(Button));
			style.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0.0 });
			style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(2.0) });
			style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0.0) });
			style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill });
			style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill });
			style.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = (Color)Resources["Gray200"] });
			style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });

			// The group and state names must be exactly these, because the VisualStateManager
			// looks states up by name; a misspelled state would never activate.
			VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };

			// The empty Normal state lets a button return to the base setters after leaving
			// Pressed or Disabled.
			commonStates.States.Add(new VisualState { Name = "Normal" });

			VisualState disabledState = new VisualState { Name = "Disabled" };
			disabledState.Setters.Add(new Setter
			{
				Property = Button.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					// Disabled and pressed text use Gray950 in the light theme and Gray200 in the
					// dark theme.
					Light = (Color)Resources["Gray950"],
					Dark = (Color)Resources["Gray200"]
				})
			});
			disabledState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
			commonStates.States.Add(disabledState);

			VisualState pressedState = new VisualState { Name = "Pressed" };
			pressedState.Setters.Add(new Setter
			{
				Property = Button.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)Resources["Gray950"],
					Dark = (Color)Resources["Gray200"]
				})
			});
			// Both theme branches use Ripple, so the pressed background is the same in either
			// theme.
			pressedState.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)Resources["Ripple"],
					Dark = (Color)Resources["Ripple"]
				})
			});
			commonStates.States.Add(pressedState);

			VisualStateGroupList visualStateGroups = new VisualStateGroupList();
			visualStateGroups.Add(commonStates);
			style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroups });

			return style;
		}
}
