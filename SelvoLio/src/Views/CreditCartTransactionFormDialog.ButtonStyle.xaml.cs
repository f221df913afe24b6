/*
 * Builds a Button style in code for this dialog: rounded corners, no border, transparent
 * background and text colours that follow the light or dark theme. The colours come from the
 * dialog's Resources by key pairs, so those keys must be present before the style is built. One
 * CommonStates group dims disabled buttons and changes text and background colours while pressed.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class CreditCartTransactionFormDialog
{
	/// <summary>
	/// Reads both colours from Resources at call time and wraps them in a theme binding; a missing
	/// key or a non-Color value throws here.
	/// </summary>
	private BindingBase CreateThemeColor(string lightKey, string darkKey)
	{
		var themeBinding = new AppThemeBindingExtension
		{
			Light = (Color)Resources[lightKey],
			Dark = (Color)Resources[darkKey],
		};
		return AppThemeBindings.Create(themeBinding);
	}

	private Style CreateButtonStyle()
	{
		var style = new Style(typeof(Button));
		style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
		style.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0d });
		style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d, 10d) });
		style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
		style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
		style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = CreateThemeColor("Gray900", "White") });

		var normal = new VisualState { Name = "Normal" };
		normal.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1d });

		var disabled = new VisualState { Name = "Disabled" };
		disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
		// Disabled buttons show at a quarter of full opacity.
		disabled.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.25 });

		var pressed = new VisualState { Name = "Pressed" };
		pressed.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1d });
		pressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = CreateThemeColor("Gray950", "Gray200") });
		// Both themes use the same key, so the pressed background does not change with the theme.
		pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeColor("Ripple", "Ripple") });

		var commonStates = new VisualStateGroup { Name = "CommonStates" };
		commonStates.States.Add(normal);
		commonStates.States.Add(disabled);
		commonStates.States.Add(pressed);

		var groups = new VisualStateGroupList();
		groups.Add(commonStates);
		// Putting the group list in a setter gives every button that uses this style these states.
		style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

		return style;
	}

}
