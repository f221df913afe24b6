/*
 * Builds three styles in code, for a header grid, labels and pages, reading base styles and colors
 * from the page's Resources by key. Fonts and zero thicknesses are fixed, safe-area spacing comes
 * from DynamicResource keys, and colors come in light and dark pairs. Every indexed key must
 * already be in Resources when a method runs, or the lookup fails.
 */
using Microsoft.Maui.Controls.Internals;

namespace SelvoLio.Views;

public partial class SettingsView : ContentPage
{
	private Style CreateHeaderGridStyle()
	{
		var style = new Style(typeof(Grid))
		{
			BasedOn = (Style)Resources["HeaderGridStyle"]
		};

		// DynamicResource makes the margin follow the resource, so a later change to the safe-area
		// value updates the header without rebuilding the style.
		style.Setters.Add(new Setter
		{
			Property = View.MarginProperty,
			Value = new DynamicResource("PageHeaderSafeAreaMargin")
		});
		style.Setters.Add(new Setter
		{
			Property = Microsoft.Maui.Controls.Layout.PaddingProperty,
			Value = new DynamicResource("PageHeaderSafeAreaPadding")
		});

		return style;
	}

	/// <summary>
	/// fontSizeNormal sets the font size in every state, because the Disabled state below changes
	/// only the text color.
	/// </summary>
	private Style CreateLabelStyle(double fontSizeNormal)
	{
		var style = new Style(typeof(Label));

		style.Setters.Add(new Setter
		{
			Property = Label.TextColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (Color)Resources["Gray900"],
				Dark = (Color)Resources["White"]
			})
		});
		style.Setters.Add(new Setter
		{
			Property = Label.FontFamilyProperty,
			Value = "OpenSansRegular"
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
			Value = fontSizeNormal
		});

		var commonStates = new VisualStateGroup { Name = "CommonStates" };
		// Normal has no setters, so returning to it restores the base text color set above.
		commonStates.States.Add(new VisualState { Name = "Normal" });

		var disabledState = new VisualState { Name = "Disabled" };
		disabledState.Setters.Add(new Setter
		{
			Property = Label.TextColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (Color)Resources["Gray300"],
				Dark = (Color)Resources["Gray600"]
			})
		});
		commonStates.States.Add(disabledState);

		var stateGroups = new VisualStateGroupList();
		stateGroups.Add(commonStates);

		style.Setters.Add(new Setter
		{
			Property = VisualStateManager.VisualStateGroupsProperty,
			Value = stateGroups
		});

		return style;
	}

	private Style CreatePageStyle()
	{
		// ApplyToDerivedTypes lets this style match ContentPage and other Page subclasses, not
		// only Page itself.
		var style = new Style(typeof(Page))
		{
			ApplyToDerivedTypes = true
		};

		// The iOS safe area is turned off, and the padding from PageSafeAreaPadding below takes
		// its place.
		style.Setters.Add(new Setter
		{
			Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
			Value = false
		});
		style.Setters.Add(new Setter
		{
			Property = Page.PaddingProperty,
			Value = new DynamicResource("PageSafeAreaPadding")
		});
		style.Setters.Add(new Setter
		{
			Property = VisualElement.BackgroundColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (Color)Resources["White"],
				Dark = (Color)Resources["Black"]
			})
		});

		return style;
	}
}
