/*
 * Builds the theme-aware styles for this page's labels, pages and borders. Each style pairs a
 * light and a dark color through an app-theme binding, so the look follows the system theme. The
 * colors come from named resources. The four fields read them from the application's dictionary
 * once, while the page is being built.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Graphics;
using iOSPage = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page;

namespace SelvoLio.Views;

public partial class BOGroupHomeView : ContentPage
{
	#region Theme colors

	/// <summary>
	/// These initializers run before the constructor body, so Application.Current must already
	/// exist. A missing key or a value that isn't a Color throws while the page is being created.
	/// </summary>
	readonly Color _labelLight = (Color)Application.Current!.Resources["Gray900"];
	readonly Color _labelDark = (Color)Application.Current.Resources["White"];

	readonly Color _placeholderLight = (Color)Application.Current.Resources["Gray200"];
	readonly Color _placeholderDark = (Color)Application.Current.Resources["Gray500"];

	#endregion

	#region Styles

	/// <summary>
	/// Looks colors up in this page's own Resources, not the application's, so these keys must be
	/// reachable from the page's dictionary.
	/// </summary>
	Style CreateLabelStyle(double fontSizeNormal)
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
		style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal });

		var commonStates = new VisualStateGroup { Name = "CommonStates" };
		// Normal has no setters, so leaving Disabled returns TextColor to the base setter above.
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
		// Attaching the state groups through the style gives every styled Label the disabled color
		// without per-control markup.
		style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

		return style;
	}

	Style CreatePageStyle()
	{
		// ApplyToDerivedTypes lets ContentPage and other Page subclasses pick this style up.
		var style = new Style(typeof(Page)) { ApplyToDerivedTypes = true };

		// The iOS safe area is turned off here, so the padding on the next line has to take over
		// that inset.
		style.Setters.Add(new Setter { Property = iOSPage.UseSafeAreaProperty, Value = false });
		// The DynamicResource keeps the padding in step whenever the PageSafeAreaPadding resource
		// is replaced.
		style.Setters.Add(new Setter { Property = Page.PaddingProperty, Value = new DynamicResource("PageSafeAreaPadding") });
		style.Setters.Add(new Setter
		{
			Property = VisualElement.BackgroundColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["White"], Dark = (Color)Resources["Black"] })
		});

		return style;
	}

	Style CreateBorderStyle()
	{
		var style = new Style(typeof(Border));

		style.Setters.Add(new Setter
		{
			Property = Border.StrokeProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray200"], Dark = (Color)Resources["Gray500"] })
		});
		// A Rectangle stroke shape gives square corners.
		style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Rectangle() });
		style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
		style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });

		return style;
	}

	#endregion
}
