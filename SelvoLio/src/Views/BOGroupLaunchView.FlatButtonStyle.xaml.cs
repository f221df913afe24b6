/*
 * Builds a flat, borderless Button style in code whose text and pressed colors follow the light or
 * dark app theme. Visual states dim a disabled button and tint a pressed one. CreateThemeColor
 * reads its colors from this page's Resources, so those keys must exist before CreateButtonStyle
 * runs.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
	public partial class BOGroupLaunchView : ContentPage
	{
		private Style CreateButtonStyle()
		{
			var style = new Style(typeof(Button));
			style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
			style.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0d });
			style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d, 10d) });
			style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
			style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
			style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = CreateThemeColor("Gray900", "White") });

			// VisualStateManager matches these group and state names, so renaming them stops the
			// states from applying.
			var commonStates = new VisualStateGroup { Name = "CommonStates" };

			var normal = new VisualState { Name = "Normal" };
			// Normal sets opacity back to 1, so a button that leaves Disabled regains full
			// opacity.
			normal.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1d });
			commonStates.States.Add(normal);

			var disabled = new VisualState { Name = "Disabled" };
			disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
			disabled.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.25 });
			commonStates.States.Add(disabled);

			var pressed = new VisualState { Name = "Pressed" };
			pressed.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1d });
			pressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = CreateThemeColor("Gray950", "Gray200") });
			pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeColor("Ripple", "Ripple") });
			commonStates.States.Add(pressed);

			var groups = new VisualStateGroupList();
			groups.Add(commonStates);
			// Putting the state groups in a setter gives every button that uses this style the
			// same states.
			style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

			return style;
		}

		private global::Microsoft.Maui.Controls.BindingBase CreateThemeColor(string lightKey, string darkKey)
		{
			// Each key must resolve to a Color, or the lookup or cast throws.
			var light = (Color)Resources[lightKey];
			var dark = (Color)Resources[darkKey];
			return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark });
		}
	}
}
