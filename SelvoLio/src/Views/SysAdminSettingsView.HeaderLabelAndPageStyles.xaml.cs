/*
 * Builds three MAUI styles in code for a header grid, labels and pages, each taking colors, sizes
 * and a base style from this page's Resources dictionary. Every key must exist, because each
 * lookup is cast directly and a missing key throws when a builder runs. Theme-dependent colors go
 * through AppThemeBindings.Create with light and dark values. Safe-area spacing is attached as
 * DynamicResource, so later changes to those resources reach the styled elements.
 */
using MudBlazor;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.IO.Compression;
using Microsoft.Maui.Controls.Internals;
using Color = Microsoft.Maui.Graphics.Color;
using Page = Microsoft.Maui.Controls.Page;

namespace SelvoLio.Views;

public partial class SysAdminSettingsView : ContentPage
{
	public SysAdminSettingsView()
	{
		// InitializeComponent loads the XAML and its resources, so the style builders should only
		// run after this call.
		InitializeComponent();
	}

	private Style CreateHeaderGridStyle()
	{
		// The new style inherits the setters of HeaderGridStyle and then overrides margin and
		// padding with safe-area values.
		var style = new Style(typeof(Grid))
		{
			BasedOn = (Style)Resources["HeaderGridStyle"]
		};
		style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new DynamicResource("PageHeaderSafeAreaMargin") });
		style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new DynamicResource("PageHeaderSafeAreaPadding") });
		return style;
	}

	private Style CreateLabelStyle()
	{
		var style = new Style(typeof(Label));
		style.Setters.Add(new Setter
		{
			Property = Label.TextColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray900"], Dark = (Color)Resources["White"] })
		});
		style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
		style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
		style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
		style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = (double)Resources["FontSizeNormal"] });

		// Declaring Normal with no setters lets a label go back to the style's base text color
		// when it leaves Disabled.
		var commonStates = new VisualStateGroup { Name = "CommonStates" };
		commonStates.States.Add(new VisualState { Name = "Normal" });

		var disabled = new VisualState { Name = "Disabled" };
		disabled.Setters.Add(new Setter
		{
			Property = Label.TextColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray300"], Dark = (Color)Resources["Gray600"] })
		});
		commonStates.States.Add(disabled);

		var groups = new VisualStateGroupList();
		groups.Add(commonStates);
		style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });
		return style;
	}

	private Style CreatePageStyle()
	{
		// ApplyToDerivedTypes lets this style reach ContentPage and other Page subclasses, not
		// only Page itself.
		var style = new Style(typeof(Page))
		{
			ApplyToDerivedTypes = true
		};
		// Turning off the iOS safe-area insets leaves page spacing to the PageSafeAreaPadding
		// resource set next.
		style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, Value = false });
		style.Setters.Add(new Setter { Property = Page.PaddingProperty, Value = new DynamicResource("PageSafeAreaPadding") });
		style.Setters.Add(new Setter
		{
			Property = VisualElement.BackgroundColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["White"], Dark = (Color)Resources["Black"] })
		});
		return style;
	}
}
