/*
 * Builds two MAUI styles in code, one for Label and one for Border, whose setters apply to any
 * control they are assigned to. Theme colours are read from the Resources of __root when each
 * Create method runs, so those keys must already exist then and each entry must be a Color, or the
 * cast throws. Light and dark values are paired through AppThemeBindings.Create so the colour
 * shown follows the app theme. The two methods share only __root, plus double0 for labels, and can
 * be called in any order.
 */
namespace SelvoLio.Views;

public partial class KioskInactivityTimeoutOverlayView : global::Microsoft.Maui.Controls.ContentView
{
	private sealed partial class bre
	{
		internal global::Microsoft.Maui.Controls.Style CreateLabelStyle()
		{
			var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));
			// Setters
			style.Setters.Add(new global::Microsoft.Maui.Controls.Setter() {
				// Gray900 in light theme and White in dark theme is the base text colour, which
				// the Disabled state below replaces.
				Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (global::Microsoft.Maui.Graphics.Color)(((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["Gray900"]),
					Dark = (global::Microsoft.Maui.Graphics.Color)(((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["White"]),
				})
			});
			style.Setters.Add(new global::Microsoft.Maui.Controls.Setter() {
				Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
				Value = "OpenSansRegular",
			});
			style.Setters.Add(new global::Microsoft.Maui.Controls.Setter() {
				Property = global::Microsoft.Maui.Controls.Label.PaddingProperty,
				Value = new global::Microsoft.Maui.Thickness(0),
			});
			style.Setters.Add(new global::Microsoft.Maui.Controls.Setter() {
				Property = global::Microsoft.Maui.Controls.View.MarginProperty,
				Value = new global::Microsoft.Maui.Thickness(0),
			});
			style.Setters.Add(new global::Microsoft.Maui.Controls.Setter() {
				// Font size comes from the double0 field as it stands when this method runs, so
				// later changes to the field do not reach this style.
				Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
				Value = double0,
			});

			// Normal carries no setters, so entering it drops the Disabled overrides and the label
			// falls back to the base setters above.
			var normalState = new global::Microsoft.Maui.Controls.VisualState() {
				Name = "Normal",
			};
			var disabledState = new global::Microsoft.Maui.Controls.VisualState() {
				Name = "Disabled",
			};
			// While the label is disabled the text turns Gray300 in light theme and Gray600 in
			// dark theme.
			disabledState.Setters.Add(new global::Microsoft.Maui.Controls.Setter() {
				Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (global::Microsoft.Maui.Graphics.Color)(((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["Gray300"]),
					Dark = (global::Microsoft.Maui.Graphics.Color)(((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["Gray600"]),
				})
			});

			var commonStates = new global::Microsoft.Maui.Controls.VisualStateGroup() {
				Name = "CommonStates",
			};
			commonStates.States.Add(normalState);
			commonStates.States.Add(disabledState);

			var visualStateGroups = new global::Microsoft.Maui.Controls.VisualStateGroupList();
			visualStateGroups.Add(commonStates);

			// Setting the groups through the style gives every label that uses it the Normal and
			// Disabled behaviour without declaring states itself.
			style.Setters.Add(new global::Microsoft.Maui.Controls.Setter() {
				Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,
				Value = visualStateGroups,
			});

			return style;
		}

		internal global::Microsoft.Maui.Controls.Style CreateBorderStyle()
		{
			var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Border));
			// Setters
			style.Setters.Add(new global::Microsoft.Maui.Controls.Setter() {
				Property = global::Microsoft.Maui.Controls.Border.StrokeProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (global::Microsoft.Maui.Graphics.Color)(((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["Gray200"]),
					Dark = (global::Microsoft.Maui.Graphics.Color)(((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["Gray500"]),
				})
			});
			style.Setters.Add(new global::Microsoft.Maui.Controls.Setter() {
				Property = global::Microsoft.Maui.Controls.Border.StrokeShapeProperty,
				Value = (new global::Microsoft.Maui.Controls.Shapes.StrokeShapeTypeConverter().ConvertFromInvariantString("Rectangle") as global::Microsoft.Maui.Graphics.IShape),
			});
			style.Setters.Add(new global::Microsoft.Maui.Controls.Setter() {
				Property = global::Microsoft.Maui.Controls.View.MarginProperty,
				Value = new global::Microsoft.Maui.Thickness(0),
			});
			style.Setters.Add(new global::Microsoft.Maui.Controls.Setter() {
				// Stroke is one device-independent unit wide.
				Property = global::Microsoft.Maui.Controls.Border.StrokeThicknessProperty,
				Value = 1d,
			});

			return style;
		}
	}
}
