/*
 * Builds, in code, the style for the overlay's choice buttons, taking colors and font size from
 * the root resource dictionary. Each color is wrapped in a light/dark theme binding so the buttons
 * follow the app theme. A CommonStates group overrides text and background colors while a button
 * is disabled or pressed.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;
public partial class MultiSelectChoiceOverlayView
{
	private sealed partial class ResourceBuilder
	{
		internal Style CreateChoiceButtonStyle()
		{
			var resources = __root.Resources;
			var style = new Style(typeof(Button));

			style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor(resources, "Black", "White") });
			style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor(resources, "Gray100", "Gray600") });
			style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
			// The stored resource object is passed through uncast.
			style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = resources["FontSizeNormal"] });
			style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
			style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10.0) });
			style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0.0) });

			var commonStates = new VisualStateGroup { Name = "CommonStates" };
			// An empty Normal state lets a button that leaves Disabled or Pressed drop that
			// state's colors and return to the base setters.
			commonStates.States.Add(new VisualState { Name = "Normal" });

			var disabled = new VisualState { Name = "Disabled" };
			disabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor(resources, "Gray400", "Gray200") });
			disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor(resources, "Gray200", "Gray600") });
			commonStates.States.Add(disabled);

			var pressed = new VisualState { Name = "Pressed" };
			pressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor(resources, "Gray950", "Gray200") });
			// Both themes name the same key, so pressed buttons get one background color in either
			// theme.
			pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor(resources, "Ripple", "Ripple") });
			commonStates.States.Add(pressed);

			var visualStateGroups = new VisualStateGroupList();
			visualStateGroups.Add(commonStates);
			style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroups });

			return style;
		}

		/// <summary>
		/// Each key is read once, when the style is built, and an entry that is not a Color makes
		/// the cast throw InvalidCastException.
		/// </summary>
		private static global::Microsoft.Maui.Controls.BindingBase ThemeColor(ResourceDictionary resources, string lightKey, string darkKey)
		{
			return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (Color)resources[lightKey],
				Dark = (Color)resources[darkKey]
			});
		}
	}
}
