/*
 * Builds three MAUI styles in code, for Label, Page and Border. Each style pairs a light and a
 * dark color from __root.Resources through AppThemeBindings.Create. Every call does the resource
 * lookups again and returns a new Style. Each color key must already be in __root.Resources and
 * hold a Color, or the indexer lookup or the cast fails when the method runs.
 */
namespace SelvoLio.Views;

public partial class CameraInputDialog : global::Microsoft.Maui.Controls.ContentPage
{
	private sealed partial class bpa
	{
		/// <summary>
		/// Label style whose text color follows the app theme, with a Disabled visual state that
		/// switches to paler gray colors.
		/// </summary>
		internal global::Microsoft.Maui.Controls.Style CreateLabelStyle()
		{
			var textColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray900"],
				Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"]
			});
			// Used only by the Disabled state, so a disabled label takes Gray300 in light theme
			// and Gray600 in dark theme.
			var disabledTextColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray300"],
				Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"]
			});
			// Normal has no setters, so leaving Disabled removes the disabled color and the
			// style-level textColor setter takes effect again.
			var normalState = new global::Microsoft.Maui.Controls.VisualState() { Name = "Normal" };
			var disabledState = new global::Microsoft.Maui.Controls.VisualState()
			{
				Name = "Disabled",
				Setters = { new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.Label.TextColorProperty, Value = disabledTextColor } }
			};
			// The states sit in the group named CommonStates, which is where the visual state
			// manager looks for Normal and Disabled, so a different name would leave the disabled
			// color unused.
			var commonStates = new global::Microsoft.Maui.Controls.VisualStateGroup() { Name = "CommonStates", States = { normalState, disabledState } };
			var stateGroups = new global::Microsoft.Maui.Controls.VisualStateGroupList() { commonStates };

			return new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label))
			{
				// Padding and margin are reset to zero here, and the font size comes from the
				// value of double1.
				Setters =
				{
					new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.Label.TextColorProperty, Value = textColor },
					new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty, Value = "OpenSansRegular" },
					new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.Label.PaddingProperty, Value = new global::Microsoft.Maui.Thickness(0d) },
					new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.View.MarginProperty, Value = new global::Microsoft.Maui.Thickness(0d) },
					new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty, Value = double1 },
					new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty, Value = stateGroups }
				}
			};
		}

		/// <summary>
		/// Page style with a theme background and padding taken from a resource rather than from
		/// the platform safe area.
		/// </summary>
		internal global::Microsoft.Maui.Controls.Style CreatePageStyle()
		{
			var backgroundColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"],
				Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Black"]
			});

			// UseSafeArea is off on iOS, so the insets come from the PageSafeAreaPadding dynamic
			// resource, which is applied again whenever that resource changes.
			return new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Page))
			{
				// Without this setting only pages of the exact Page type would match, and
				// ContentPage subclasses would not pick up the style.
				ApplyToDerivedTypes = true,
				Setters =
				{
					new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, Value = false },
					new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.Page.PaddingProperty, Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("PageSafeAreaPadding") },
					new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, Value = backgroundColor }
				}
			};
		}

		/// <summary>
		/// Border style with a theme-dependent stroke, a plain rectangular stroke shape, a stroke
		/// thickness of 1 and zero margin.
		/// </summary>
		internal global::Microsoft.Maui.Controls.Style CreateBorderStyle()
		{
			var strokeColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray200"],
				Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray500"]
			});

			return new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Border))
			{
				Setters =
				{
					new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.Border.StrokeProperty, Value = strokeColor },
					new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.Border.StrokeShapeProperty, Value = new global::Microsoft.Maui.Controls.Shapes.Rectangle() },
					new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.View.MarginProperty, Value = new global::Microsoft.Maui.Thickness(0d) },
					new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.Border.StrokeThicknessProperty, Value = 1d }
				}
			};
		}
	}
}
