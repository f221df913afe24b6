/*
 * Assembles, in code, the default Button style that the page's resource builder hands back. The
 * style's base setters give theme-dependent text and background colours, a font, a font size,
 * corner radius, padding and margin. Its CommonStates visual-state group then overrides the two
 * colours for the Disabled and Pressed states. All colours are read from the root page's
 * resources, so those entries must exist before this method runs.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
namespace SelvoLio.Views;
public partial class WebViewView :
	ContentPage
{

		private sealed partial class ResourceBuilder
		{
			/// <summary>
/// Builds the default button style of the page's resources.
/// </summary>
/// <returns>The button style with theme colours, font, spacing and the Normal, Disabled and Pressed visual states.</returns>
			internal global::Microsoft.Maui.Controls.Style BuildButtonStyle()
			{
				// Targeting Button means the style's setters may name Button properties as well as
				// those Button inherits from VisualElement and View.
				var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button));

				var setter = new global::Microsoft.Maui.Controls.Setter();
				setter.Property = Button.TextColorProperty;
				// AppThemeBindings.Create turns the Light/Dark pair into a value that follows the
				// app theme. Each looked-up resource must hold a Color, or the cast fails before
				// the style is built.
				setter.Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)__root.Resources["Black"],
					Dark = (Color)__root.Resources["White"]
				});
				style.Setters.Add(setter);

				// A fresh Setter is made for each property because each one added to style.Setters
				// holds its own property/value pair.
				setter = new global::Microsoft.Maui.Controls.Setter();
				setter.Property = VisualElement.BackgroundColorProperty;
				setter.Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)__root.Resources["Gray100"],
					Dark = (Color)__root.Resources["Gray600"]
				});
				style.Setters.Add(setter);

				setter = new global::Microsoft.Maui.Controls.Setter();
				setter.Property = Button.FontFamilyProperty;
				setter.Value = (global::System.String)("OpenSansRegular");
				style.Setters.Add(setter);

				setter = new global::Microsoft.Maui.Controls.Setter();
				setter.Property = Button.FontSizeProperty;
				// The size comes from the double0 field, which must be set before this method
				// runs.
				setter.Value = (global::System.Double)(double0);
				style.Setters.Add(setter);

				setter = new global::Microsoft.Maui.Controls.Setter();
				setter.Property = Button.CornerRadiusProperty;
				setter.Value = 8;
				style.Setters.Add(setter);

				setter = new global::Microsoft.Maui.Controls.Setter();
				setter.Property = Button.PaddingProperty;
				// A single-argument Thickness applies the same 10 on all four sides.
				setter.Value = new Thickness(10);
				style.Setters.Add(setter);

				setter = new global::Microsoft.Maui.Controls.Setter();
				setter.Property = View.MarginProperty;
				setter.Value = new Thickness(0);
				style.Setters.Add(setter);

				var visualStateGroupList = new global::Microsoft.Maui.Controls.VisualStateGroupList();
				var visualStateGroup = new global::Microsoft.Maui.Controls.VisualStateGroup();
				// The visual state manager finds states by these names, so "CommonStates",
				// "Normal", "Disabled" and "Pressed" must match exactly.
				visualStateGroup.Name = "CommonStates";
				// Normal has no setters, so an enabled, unpressed button shows the base style's
				// colours.
				var visualState = new global::Microsoft.Maui.Controls.VisualState();
				visualState.Name = "Normal";
				visualStateGroup.States.Add(visualState);

				var visualState1 = new global::Microsoft.Maui.Controls.VisualState();
				visualState1.Name = "Disabled";
				var stateSetter = new global::Microsoft.Maui.Controls.Setter();
				stateSetter.Property = Button.TextColorProperty;
				stateSetter.Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)__root.Resources["Gray400"],
					Dark = (Color)__root.Resources["Gray200"]
				});
				visualState1.Setters.Add(stateSetter);
				stateSetter = new global::Microsoft.Maui.Controls.Setter();
				stateSetter.Property = VisualElement.BackgroundColorProperty;
				stateSetter.Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)__root.Resources["Gray200"],
					Dark = (Color)__root.Resources["Gray600"]
				});
				visualState1.Setters.Add(stateSetter);
				visualStateGroup.States.Add(visualState1);

				var visualState2 = new global::Microsoft.Maui.Controls.VisualState();
				visualState2.Name = "Pressed";
				stateSetter = new global::Microsoft.Maui.Controls.Setter();
				stateSetter.Property = Button.TextColorProperty;
				stateSetter.Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)__root.Resources["Gray950"],
					Dark = (Color)__root.Resources["Gray200"]
				});
				visualState2.Setters.Add(stateSetter);
				stateSetter = new global::Microsoft.Maui.Controls.Setter();
				stateSetter.Property = VisualElement.BackgroundColorProperty;
				stateSetter.Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					// Ripple is used for both themes, so the pressed background does not change
					// with the theme.
					Light = (Color)__root.Resources["Ripple"],
					Dark = (Color)__root.Resources["Ripple"]
				});
				visualState2.Setters.Add(stateSetter);
				visualStateGroup.States.Add(visualState2);
				visualStateGroupList.Add(visualStateGroup);

				// Attaching the group list through a style setter gives every button using this
				// style the same visual states.
				setter = new global::Microsoft.Maui.Controls.Setter();
				setter.Property = VisualStateManager.VisualStateGroupsProperty;
				setter.Value = visualStateGroupList;
				style.Setters.Add(setter);
				return style;
			}
		}
	}
