/*
 * Builds three MAUI styles in code: a grid header style layered on an existing resource style, a
 * label style with light and dark text colors and a dimmed disabled state, and a page style for
 * every page type. Each method reads its keys from __root.Resources, so those keys must be present
 * there when it runs.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TpeTechAdminView : ContentPage
{
	private sealed partial class btc
	{
		internal object CreateHeaderGridStyle()
		{
			// The cast requires the HeaderGridStyle entry to be a Style; setters added here
			// override any matching setters it supplies.
			var headerGridStyle = new Style(typeof(Grid))
			{
				BasedOn = (Style)__root.Resources["HeaderGridStyle"]
			};
			// DynamicResource keeps margin and padding tracking later changes to those resource
			// values, whereas the colors below are read once at creation.
			headerGridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new DynamicResource("PageHeaderSafeAreaMargin") });
			headerGridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new DynamicResource("PageHeaderSafeAreaPadding") });
			return headerGridStyle;
		}

		internal Style CreateBaseLabelStyle()
		{
			var baseLabelStyle = new Style(typeof(Label));

			// A missing key makes the indexer throw, and a value that is not a Color makes the
			// cast throw.
			var gray900 = (Color)__root.Resources["Gray900"];
			var white = (Color)__root.Resources["White"];
			baseLabelStyle.Setters.Add(new Setter
			{
				Property = Label.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray900, Dark = white })
			});
			baseLabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
			baseLabelStyle.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
			baseLabelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
			baseLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = double1 });

			// The empty Normal state lets the label fall back to the base text color once a
			// disabled state is left.
			var commonStates = new VisualStateGroup { Name = "CommonStates" };
			var normal = new VisualState { Name = "Normal" };
			commonStates.States.Add(normal);

			var disabled = new VisualState { Name = "Disabled" };
			var gray300 = (Color)__root.Resources["Gray300"];
			var gray600 = (Color)__root.Resources["Gray600"];
			disabled.Setters.Add(new Setter
			{
				Property = Label.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray300, Dark = gray600 })
			});
			commonStates.States.Add(disabled);

			var visualStateGroupList = new VisualStateGroupList();
			visualStateGroupList.Add(commonStates);
			baseLabelStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroupList });

			return baseLabelStyle;
		}

		internal Style CreatePageStyle()
		{
			// ApplyToDerivedTypes lets the style reach ContentPage and other Page subclasses, not
			// only Page itself.
			var pageStyle = new Style(typeof(Page))
			{
				ApplyToDerivedTypes = true
			};
			// Turning off iOS safe-area insets leaves page spacing to the PageSafeAreaPadding
			// resource set below.
			pageStyle.Setters.Add(new Setter
			{
				Property = global::Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
				Value = false
			});
			pageStyle.Setters.Add(new Setter { Property = Page.PaddingProperty, Value = new DynamicResource("PageSafeAreaPadding") });

			var white = (Color)__root.Resources["White"];
			var black = (Color)__root.Resources["Black"];
			pageStyle.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = white, Dark = black })
			});

			return pageStyle;
		}
	}
}
