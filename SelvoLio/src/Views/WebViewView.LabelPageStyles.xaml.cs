/*
 * Builds two MAUI styles in code for this page: one for labels and one for pages. CreateLabelStyle
 * sets theme-dependent text colour, font, zero spacing and a Disabled visual state.
 * CreatePageStyle sets safe-area handling, padding and a theme-dependent background. Both read
 * colours and sizes from the page's Resources when called, so those keys must exist beforehand.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
	public partial class WebViewView : global::Microsoft.Maui.Controls.ContentPage
	{
		/// <summary>
		/// Colour and size values are read from Resources once, when this method runs, so later
		/// changes to those entries do not reach a style already built. A missing key or a value of
		/// another type makes the lookup or cast throw.
		/// </summary>
		private global::Microsoft.Maui.Controls.Style CreateLabelStyle()
		{
			global::Microsoft.Maui.Controls.Style style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));

			// Light theme uses Gray900 and dark theme uses White, both passed to
			// AppThemeBindings.Create.
			style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
			{
				Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (global::Microsoft.Maui.Graphics.Color)Resources["Gray900"],
					Dark = (global::Microsoft.Maui.Graphics.Color)Resources["White"]
				})
			});
			style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
			{
				Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
				Value = "OpenSansRegular"
			});
			style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
			{
				Property = global::Microsoft.Maui.Controls.Label.PaddingProperty,
				Value = new global::Microsoft.Maui.Thickness(0.0)
			});
			style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
			{
				Property = global::Microsoft.Maui.Controls.View.MarginProperty,
				Value = new global::Microsoft.Maui.Thickness(0.0)
			});
			style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
			{
				// The resource must hold a boxed double, because unboxing with (double) fails for
				// any other numeric type.
				Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
				Value = (double)Resources["FontSizeNormal"]
			});

			global::Microsoft.Maui.Controls.VisualStateGroup visualStateGroup = new global::Microsoft.Maui.Controls.VisualStateGroup
			{
				Name = "CommonStates"
			};
			// The Normal state has no setters, so leaving Disabled puts the style's own text
			// colour back.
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
					Light = (global::Microsoft.Maui.Graphics.Color)Resources["Gray300"],
					Dark = (global::Microsoft.Maui.Graphics.Color)Resources["Gray600"]
				})
			});
			visualStateGroup.States.Add(disabledState);

			global::Microsoft.Maui.Controls.VisualStateGroupList visualStateGroupList = new global::Microsoft.Maui.Controls.VisualStateGroupList();
			visualStateGroupList.Add(visualStateGroup);
			// The visual state groups are attached through a setter, so every label using this
			// style gets the Disabled behaviour.
			style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
			{
				Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,
				Value = visualStateGroupList
			});
			return style;
		}

		private global::Microsoft.Maui.Controls.Style CreatePageStyle()
		{
			global::Microsoft.Maui.Controls.Style style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Page));
			// ContentPage and other subclasses of Page match this style only because this is true.
			style.ApplyToDerivedTypes = true;
			style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
			{
				// On iOS, automatic safe-area insets are switched off; the padding below takes
				// over that role.
				Property = global::Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
				Value = false
			});
			style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
			{
				// A DynamicResource value keeps the padding linked to PageSafeAreaPadding, so
				// later changes to that resource reach the page.
				Property = global::Microsoft.Maui.Controls.Page.PaddingProperty,
				Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("PageSafeAreaPadding")
			});
			style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
			{
				Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (global::Microsoft.Maui.Graphics.Color)Resources["White"],
					Dark = (global::Microsoft.Maui.Graphics.Color)Resources["Black"]
				})
			});
			return style;
		}
	}
}
