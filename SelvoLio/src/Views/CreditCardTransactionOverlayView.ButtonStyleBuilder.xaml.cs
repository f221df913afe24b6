/*
 * Builds a Button style in code. Its text and background colors follow the app's light or dark
 * theme, while font, size, corner radius, padding and margin are fixed. A CommonStates group
 * recolors the button when it is disabled or pressed. Every color comes from the Resources of
 * __root through ThemeColor, so each key it names must already be there when CreateButtonStyle
 * runs.
 */
namespace SelvoLio.Views
{
	using global::System;
	using global::System.IO;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using global::System.Runtime.CompilerServices;
	using global::Microsoft.Maui;
	using global::Microsoft.Maui.Controls;
	using global::Microsoft.Maui.Controls.Xaml;
	using global::Microsoft.Maui.Graphics;

	public partial class CreditCardTransactionOverlayView : global::Microsoft.Maui.Controls.ContentView
	{
		private sealed partial class StyleBuilder
		{
			internal global::Microsoft.Maui.Controls.Style CreateButtonStyle()
			{
				global::Microsoft.Maui.Controls.Style style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button));

				style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Black", "White") });
				style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray100", "Gray600") });
				style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
				// The font size comes from the double2 field rather than a literal.
				style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = double2 });
				style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
				style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10d) });
				style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });

				VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };

				// Normal has no setters, so leaving Disabled or Pressed falls back to the base
				// setters above.
				VisualState normal = new VisualState { Name = "Normal" };
				commonStates.States.Add(normal);

				VisualState disabled = new VisualState { Name = "Disabled" };
				disabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Gray400", "Gray200") });
				disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray200", "Gray600") });
				commonStates.States.Add(disabled);

				VisualState pressed = new VisualState { Name = "Pressed" };
				pressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Gray950", "Gray200") });
				// Ripple is given for both themes, so the pressed background is the same in light
				// and dark mode.
				pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Ripple", "Ripple") });
				commonStates.States.Add(pressed);

				VisualStateGroupList groups = new VisualStateGroupList();
				groups.Add(commonStates);
				// The state groups are attached through a style setter, so each button using this
				// style gets its own copy of the states.
				style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

				return style;
			}

			/// <summary>
			/// Reads both keys from the Resources of __root when called and wraps them in an
			/// app-theme binding. Later edits to those resources are not picked up, and a non-Color
			/// entry makes the cast throw.
			/// </summary>
			private global::Microsoft.Maui.Controls.BindingBase ThemeColor(string lightKey, string darkKey)
			{
				return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)((VisualElement)__root).Resources[lightKey],
					Dark = (Color)((VisualElement)__root).Resources[darkKey]
				});
			}
		}
	}
}
