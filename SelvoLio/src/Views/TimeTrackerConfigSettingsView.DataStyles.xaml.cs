/*
 * Builds three styles in code and stores them in the page's resource dictionary: a label style for
 * data values, a borderless grid style and a header grid style. Font sizes, colors and the base
 * header style are read from that same dictionary, so those keys must already be present when this
 * method runs.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using System.Runtime.CompilerServices;

namespace SelvoLio.Views
{
	public partial class TimeTrackerConfigSettingsView : global::Microsoft.Maui.Controls.ContentPage
	{
		private void InitializeDataStyles()
		{
			var resources = Resources;
			// Font sizes are read once here, so later changes to these resources do not reach the
			// label style.
			double fontSizeNormal = (double)this.Resources["FontSizeNormal"];
			double fontSizeLarge = (double)this.Resources["FontSizeLarge"];
			// The indexer replaces any existing DataLabelStyle, but the two Add calls below throw
			// if their keys already exist, so this method can run only once per page instance.
			resources["DataLabelStyle"] = new Style(typeof(Label)) {
				Setters = {
					new Setter {
						Property = Label.FontFamilyProperty,
						Value = "OpenSansRegular"
					},
					new Setter {
						Property = View.VerticalOptionsProperty,
						Value = LayoutOptions.Center
					},
					new Setter {
						Property = View.MarginProperty,
						Value = new Microsoft.Maui.Thickness(6.0, 0.0, 0.0, 0.0)
					},
					new Setter {
						Property = Label.TextColorProperty,
						Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
							// The text color follows the app theme at runtime: white in dark mode
							// and black in light mode.
							Dark = (Color)this.Resources["White"],
							Light = (Color)this.Resources["Black"]
						})
					},
					new Setter {
						Property = Label.FontSizeProperty,
						Value = (double)new global::Microsoft.Maui.Controls.OnIdiom<double> {
							// Casting the OnIdiom resolves it for the current device: phones get
							// the normal size, while tablets and all other idioms get the large
							// one.
							Default = fontSizeLarge,
							Phone = fontSizeNormal,
							Tablet = fontSizeLarge
						}
					}
				}
			};
			resources.Add("DataGridStyle", new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Grid))
			{
				Setters =
				{
					new global::Microsoft.Maui.Controls.Setter
					{
						Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
						Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
							Light = (global::Microsoft.Maui.Graphics.Color)this.Resources["Gray025"],
							Dark = (global::Microsoft.Maui.Graphics.Color)this.Resources["Gray600"],
						}),
					},
					new global::Microsoft.Maui.Controls.Setter
					{
						Property = global::Microsoft.Maui.Controls.View.MarginProperty,
						Value = new global::Microsoft.Maui.Thickness(0),
					},
					new global::Microsoft.Maui.Controls.Setter
					{
						Property = global::Microsoft.Maui.Controls.Layout.PaddingProperty,
						Value = new global::Microsoft.Maui.Thickness(0),
					},
				}
			});
			resources.Add("DataHeaderGridStyle", new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Grid))
			{
				// Starts from HeaderGridStyle, and the setters below override its margin and
				// padding.
				BasedOn = (global::Microsoft.Maui.Controls.Style)this.Resources["HeaderGridStyle"],
				Setters =
				{
					new global::Microsoft.Maui.Controls.Setter
					{
						Property = global::Microsoft.Maui.Controls.View.MarginProperty,
						Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("PageHeaderSafeAreaMargin"),
					},
					new global::Microsoft.Maui.Controls.Setter
					{
						Property = global::Microsoft.Maui.Controls.Layout.PaddingProperty,
						Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("PageHeaderSafeAreaPadding"),
					},
				}
			});
		}
	}
}
