/*
 * Builds the default Label style in code, with a theme-dependent text colour, font family and size
 * looked up by resource key, zero padding and margin, and a Disabled state that switches to a
 * dimmer colour pair.
 */
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Resources.Styles
{
	public partial class StylesDictionary
	{
		private Style CreateLabelStyle()
		{
			var style = new Style(typeof(Label));

			style.Setters.Add(new Setter
			{
				Property = Label.TextColorProperty,
				Value = CreateThemeColorBinding("Gray900", "White")
			});
			style.Setters.Add(new Setter
			{
				Property = Label.FontFamilyProperty,
				Value = FindStaticResource("DefaultFontFamily")
			});
			style.Setters.Add(new Setter
			{
				Property = Label.PaddingProperty,
				Value = new Thickness(0d)
			});
			style.Setters.Add(new Setter
			{
				Property = View.MarginProperty,
				Value = new Thickness(0d)
			});
			style.Setters.Add(new Setter
			{
				Property = Label.FontSizeProperty,
				Value = FindStaticResource("FontSizeNormal")
			});

			// The Normal state has no setters, so leaving Disabled returns the text to the base
			// Gray900/White colour.
			var normalState = new VisualState { Name = "Normal" };

			var disabledState = new VisualState { Name = "Disabled" };
			disabledState.Setters.Add(new Setter
			{
				Property = Label.TextColorProperty,
				Value = CreateThemeColorBinding("Gray300", "Gray600")
			});

			// VisualStateManager applies the "Normal" and "Disabled" states in the "CommonStates"
			// group when IsEnabled changes, so these names must match exactly.
			var commonStates = new VisualStateGroup { Name = "CommonStates" };
			commonStates.States.Add(normalState);
			commonStates.States.Add(disabledState);

			style.Setters.Add(new Setter
			{
				Property = VisualStateManager.VisualStateGroupsProperty,
				Value = new VisualStateGroupList { commonStates }
			});

			return style;
		}

		/// <summary>
		/// The first key is used in the light theme and the second in the dark theme, so
		/// ("Gray300", "Gray600") gives Gray300 in light mode.
		/// </summary>
		private BindingBase CreateThemeColorBinding(string lightKey, string darkKey)
		{
			// The light or dark colour follows theme changes at run time.
			return AppThemeValue.Binding(FindStaticResource(lightKey), FindStaticResource(darkKey));
		}

	}
}
