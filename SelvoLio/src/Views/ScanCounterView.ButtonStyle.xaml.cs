/*
 * Builds a Button style in code, reading fonts, sizes and colours from __root.Resources and
 * wrapping each colour pair in a light/dark theme binding through ThemeBinding. Base setters fix
 * text, background, font, a corner radius of 8, padding of 10 on every side and zero margin. A
 * CommonStates group then overrides text and background for the Disabled and Pressed states. All
 * resource values are read once, when CreateButtonStyle runs, so they must already be in the
 * dictionary at that point.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class ScanCounterView : ContentPage
{
	private sealed partial class bte
	{
		internal Style CreateButtonStyle()
		{
			Style result = new Style(typeof(Button));
			result.Setters.Add(new Setter
			{
				Property = Button.TextColorProperty,
				Value = ThemeBinding("Black", "White")
			});
			result.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundColorProperty,
				Value = ThemeBinding("Gray100", "Gray600")
			});
			// The casts throw if the resource holds another type, so DefaultFontFamily must be a
			// string and FontSizeNormal a double.
			result.Setters.Add(new Setter
			{
				Property = Button.FontFamilyProperty,
				Value = (string)__root.Resources["DefaultFontFamily"]
			});
			result.Setters.Add(new Setter
			{
				Property = Button.FontSizeProperty,
				Value = (double)__root.Resources["FontSizeNormal"]
			});
			result.Setters.Add(new Setter
			{
				Property = Button.CornerRadiusProperty,
				Value = 8
			});
			result.Setters.Add(new Setter
			{
				Property = Button.PaddingProperty,
				Value = new Thickness(10d)
			});
			result.Setters.Add(new Setter
			{
				Property = View.MarginProperty,
				Value = new Thickness(0d)
			});

			VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };

			// Normal has no setters, so entering it returns the button to the base colours set
			// above.
			VisualState normal = new VisualState { Name = "Normal" };
			commonStates.States.Add(normal);

			VisualState disabled = new VisualState { Name = "Disabled" };
			disabled.Setters.Add(new Setter
			{
				Property = Button.TextColorProperty,
				Value = ThemeBinding("Gray400", "Gray200")
			});
			disabled.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundColorProperty,
				Value = ThemeBinding("Gray200", "Gray600")
			});
			commonStates.States.Add(disabled);

			VisualState pressed = new VisualState { Name = "Pressed" };
			pressed.Setters.Add(new Setter
			{
				Property = Button.TextColorProperty,
				Value = ThemeBinding("Gray950", "Gray200")
			});
			// Both theme keys are Ripple, so the pressed background is the same in light and dark
			// mode.
			pressed.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundColorProperty,
				Value = ThemeBinding("Ripple", "Ripple")
			});
			commonStates.States.Add(pressed);

			VisualStateGroupList visualStateGroups = new VisualStateGroupList();
			visualStateGroups.Add(commonStates);
			result.Setters.Add(new Setter
			{
				Property = VisualStateManager.VisualStateGroupsProperty,
				Value = visualStateGroups
			});
			return result;
		}

		/// <summary>
		/// Resolves both keys immediately into Color values; a key holding a non-Color value makes
		/// the cast throw.
		/// </summary>
		private global::Microsoft.Maui.Controls.BindingBase ThemeBinding(string lightKey, string darkKey)
		{
			return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (Color)__root.Resources[lightKey],
				Dark = (Color)__root.Resources[darkKey]
			});
		}
	}
}
