/*
 * Builds a reusable flat, borderless Button style for the diagnostics page. Base setters fix the
 * shape and spacing, and the text colour comes from the theme resources held in __root. A
 * CommonStates visual-state group then changes opacity, text colour and background as a button
 * becomes disabled or pressed. The group is attached to the style through a setter, so any button
 * using the style picks up all three states.
 */
namespace SelvoLio.Views
{
	public partial class DeviceDiagnosticsView : global::Microsoft.Maui.Controls.ContentPage
	{
		private sealed partial class StyleBuilder
		{
			/// <summary>
			/// Returns the style typed as object, so callers must cast it to Style or store it as a
			/// resource. Each call builds a new Style with its own setters and state objects.
			/// </summary>
			internal object CreateFlatButtonStyle()
			{
				// Targeting Button lets the Button-specific properties below, such as CornerRadius
				// and TextColor, be set on this style.
				global::Microsoft.Maui.Controls.Style __Style1 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button));

				__Style1.Setters.Add(new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.Button.CornerRadiusProperty,
					Value = 8
				});
				__Style1.Setters.Add(new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.Button.BorderWidthProperty,
					Value = 0D
				});
				__Style1.Setters.Add(new global::Microsoft.Maui.Controls.Setter
				{
					// The two-argument Thickness sets the horizontal then vertical values: 0 on
					// left and right, 10 on top and bottom.
					Property = global::Microsoft.Maui.Controls.Button.PaddingProperty,
					Value = new global::Microsoft.Maui.Thickness(0D, 10D)
				});
				__Style1.Setters.Add(new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.View.MarginProperty,
					Value = new global::Microsoft.Maui.Thickness(0D)
				});
				__Style1.Setters.Add(new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
					Value = global::Microsoft.Maui.Graphics.Colors.Transparent
				});

				// Text colour follows the app theme
				global::Microsoft.Maui.Controls.BindingBase textColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					// The cast needs __root.Resources to hold Color values under these keys when
					// this method runs.
					Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray900"],
					Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"]
				});
				__Style1.Setters.Add(new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.Button.TextColorProperty,
					Value = textColor
				});

				// Normal
				global::Microsoft.Maui.Controls.VisualState __VisualState1 = new global::Microsoft.Maui.Controls.VisualState();
				__VisualState1.Name = "Normal";
				// Normal resets opacity to 1 when the button leaves Disabled, so a re-enabled
				// button is fully visible again.
				__VisualState1.Setters.Add(new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.VisualElement.OpacityProperty,
					Value = 1D
				});

				// Disabled
				global::Microsoft.Maui.Controls.VisualState __VisualState2 = new global::Microsoft.Maui.Controls.VisualState();
				__VisualState2.Name = "Disabled";
				__VisualState2.Setters.Add(new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
					Value = global::Microsoft.Maui.Graphics.Colors.Transparent
				});
				__VisualState2.Setters.Add(new global::Microsoft.Maui.Controls.Setter
				{
					// At 0.25 opacity a disabled button shows at a quarter of its normal strength,
					// while its transparent background keeps it flat.
					Property = global::Microsoft.Maui.Controls.VisualElement.OpacityProperty,
					Value = 0.25D
				});

				// Pressed
				global::Microsoft.Maui.Controls.VisualState __VisualState3 = new global::Microsoft.Maui.Controls.VisualState();
				__VisualState3.Name = "Pressed";
				__VisualState3.Setters.Add(new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.VisualElement.OpacityProperty,
					Value = 1D
				});
				// Pressed text uses separate theme colours from the base text colour, so pressing
				// changes the text as well as the background.
				global::Microsoft.Maui.Controls.BindingBase pressedTextColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray950"],
					Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray200"]
				});
				__VisualState3.Setters.Add(new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.Button.TextColorProperty,
					Value = pressedTextColor
				});
				global::Microsoft.Maui.Controls.BindingBase pressedBackground = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					// Both themes name the same Ripple resource, so the pressed background looks
					// the same in light and dark mode.
					Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Ripple"],
					Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Ripple"]
				});
				__VisualState3.Setters.Add(new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
					Value = pressedBackground
				});

				// The state names must match the standard CommonStates names, or the visual state
				// manager will not switch to them.
				global::Microsoft.Maui.Controls.VisualStateGroup __VisualStateGroup1 = new global::Microsoft.Maui.Controls.VisualStateGroup();
				__VisualStateGroup1.Name = "CommonStates";
				__VisualStateGroup1.States.Add(__VisualState1);
				__VisualStateGroup1.States.Add(__VisualState2);
				__VisualStateGroup1.States.Add(__VisualState3);

				global::Microsoft.Maui.Controls.VisualStateGroupList __VisualStateGroupList1 = new global::Microsoft.Maui.Controls.VisualStateGroupList();
				__VisualStateGroupList1.Add(__VisualStateGroup1);

				// Putting the state groups in a setter lets the style carry its state behaviour to
				// every button it is applied to.
				__Style1.Setters.Add(new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,
					Value = __VisualStateGroupList1
				});

				return __Style1;
			}
		}
	}
}
