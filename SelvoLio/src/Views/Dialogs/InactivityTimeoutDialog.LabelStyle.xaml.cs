/*
 * Builds, in code, a Label style for the popup: theme-dependent text color, font family and font
 * size, zero padding and margin, and a CommonStates visual-state group whose Disabled state uses a
 * dimmer theme color. Every resource value comes from FindStyleResource, which checks the popup's
 * own resources before the application's and throws if neither has the key. All the keys named
 * here must therefore be resolvable when CreateLabelStyle runs.
 */
#nullable disable
namespace SelvoLio.Views.Dialogs;

public partial class InactivityTimeoutDialog : global::CommunityToolkit.Maui.Views.Popup
{
	private global::Microsoft.Maui.Controls.Style CreateLabelStyle()
	{
		global::Microsoft.Maui.Controls.Style style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));
		style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
		{
			Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = FindStyleResource("Gray900"),
				Dark = FindStyleResource("White")
			})
		});
		style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
		{
			Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
			Value = FindStyleResource("DefaultFontFamily")
		});
		style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
		{
			Property = global::Microsoft.Maui.Controls.Label.PaddingProperty,
			Value = new global::Microsoft.Maui.Thickness(0.0)
		});
		style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
		{
			// Margin is declared on View rather than Label, so its bindable property is taken from
			// View.
			Property = global::Microsoft.Maui.Controls.View.MarginProperty,
			Value = new global::Microsoft.Maui.Thickness(0.0)
		});
		style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
		{
			Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
			Value = FindStyleResource("FontSizeNormal")
		});

		// The group and state names must match the names the visual state manager switches to, or
		// the Disabled setters would never apply when a label is disabled.
		global::Microsoft.Maui.Controls.VisualStateGroup visualStateGroup = new global::Microsoft.Maui.Controls.VisualStateGroup
		{
			Name = "CommonStates"
		};
		// Normal has no setters, so leaving Disabled falls back to the style's own TextColor
		// setter.
		visualStateGroup.States.Add(new global::Microsoft.Maui.Controls.VisualState
		{
			Name = "Normal"
		});
		global::Microsoft.Maui.Controls.VisualState disabledState = new global::Microsoft.Maui.Controls.VisualState
		{
			Name = "Disabled"
		};
		disabledState.Setters.Add(new global::Microsoft.Maui.Controls.Setter
		{
			Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = FindStyleResource("Gray300"),
				Dark = FindStyleResource("Gray600")
			})
		});
		visualStateGroup.States.Add(disabledState);

		global::Microsoft.Maui.Controls.VisualStateGroupList visualStateGroupList = new global::Microsoft.Maui.Controls.VisualStateGroupList();
		visualStateGroupList.Add(visualStateGroup);
		// The group list goes in as a setter, so each label using this style receives these visual
		// states.
		style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
		{
			Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,
			Value = visualStateGroupList
		});
		return style;
	}

	private object FindStyleResource(string key)
	{
		// Popup-level resources are checked first, so a key defined here overrides an application
		// resource with the same key.
		if (Resources != null && Resources.TryGetValue(key, out object value))
		{
			return value;
		}
		if (global::Microsoft.Maui.Controls.Application.Current?.Resources != null && global::Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue(key, out value))
		{
			return value;
		}
		// A missing key fails while the style is being built instead of leaving a property set to
		// null.
		throw new global::System.Collections.Generic.KeyNotFoundException($"StaticResource not found for key {key}");
	}
}
