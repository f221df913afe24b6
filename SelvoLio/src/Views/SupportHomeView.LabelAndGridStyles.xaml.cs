/*
 * Builds three MAUI `Style` objects for the `SupportHomeView` page: two for `Label` (body text and
 * bold type text) and one for `Grid` (background color, zero margin and padding). The helper class
 * holds the page as `__root` and reads its theme colors from the page's `Resources` dictionary
 * each time a `Create` method runs. Those resource keys must therefore already be present when any
 * of these methods is called. Each call returns a new `Style` instance typed as `object`, so
 * callers cast or assign it themselves.
 */
#pragma warning disable
namespace SelvoLio.Views
{
	using global::System;
	using global::Microsoft.Maui;
	using global::Microsoft.Maui.Controls;
	using global::Microsoft.Maui.Graphics;

	public partial class SupportHomeView : global::Microsoft.Maui.Controls.ContentPage
	{
		private sealed partial class bti(SupportHomeView __root)
		{
			/// <summary>
			/// Centers the label within its parent and centers its text horizontally, while keeping
			/// the text top-aligned vertically.
			/// </summary>
			internal object CreateBodyLabelStyle()
			{
				var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label))
				{
					Setters =
					{
						new global::Microsoft.Maui.Controls.Setter()
						{
							Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
							Value = "OpenSansRegular"
						},
						new global::Microsoft.Maui.Controls.Setter()
						{
							Property = global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty,
							Value = global::Microsoft.Maui.Controls.LayoutOptions.Center
						},
						new global::Microsoft.Maui.Controls.Setter()
						{
							Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty,
							Value = global::Microsoft.Maui.TextAlignment.Center
						},
						new global::Microsoft.Maui.Controls.Setter()
						{
							Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty,
							Value = global::Microsoft.Maui.TextAlignment.Start
						},
						new global::Microsoft.Maui.Controls.Setter()
						{
							Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
							Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
								// The resource lookup and the `Color` cast run immediately, not
								// lazily. A missing key throws `KeyNotFoundException`, and a
								// non-color value throws `InvalidCastException`. The `Light` entry
								// applies under the light app theme and `Dark` under the dark
								// theme.
								Light = (global::Microsoft.Maui.Graphics.Color)((VisualElement)__root).Resources["Gray900"],
								Dark = (global::Microsoft.Maui.Graphics.Color)((VisualElement)__root).Resources["White"]
							})
						}
					}
				};
				return style;
			}

			/// <summary>
			/// Unlike the body style, this one is bold, centers text on both axes and sizes the
			/// font per device idiom, but sets no layout options.
			/// </summary>
			internal object CreateTypeLabelStyle()
			{
				var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label))
				{
					Setters =
					{
						new global::Microsoft.Maui.Controls.Setter()
						{
							Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
							Value = "NunitoRegular"
						},
						new global::Microsoft.Maui.Controls.Setter()
						{
							Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
							Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
								Light = (global::Microsoft.Maui.Graphics.Color)((VisualElement)__root).Resources["Gray900"],
								Dark = (global::Microsoft.Maui.Graphics.Color)((VisualElement)__root).Resources["White"]
							})
						},
						new global::Microsoft.Maui.Controls.Setter()
						{
							Property = global::Microsoft.Maui.Controls.Label.FontAttributesProperty,
							Value = global::Microsoft.Maui.Controls.FontAttributes.Bold
						},
						new global::Microsoft.Maui.Controls.Setter()
						{
							Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty,
							Value = global::Microsoft.Maui.TextAlignment.Center
						},
						new global::Microsoft.Maui.Controls.Setter()
						{
							Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty,
							Value = global::Microsoft.Maui.TextAlignment.Center
						},
						new global::Microsoft.Maui.Controls.Setter()
						{
							Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
							Value = (double)new global::Microsoft.Maui.Controls.OnIdiom<double>()
							{
								Default = double2,
								Phone = double0,
								Tablet = double2
							}
						}
					}
				};
				return style;
			}

			/// <summary>
			/// Gives grids a themed background: `Gray025` under the light theme and `Gray600` under
			/// the dark theme.
			/// </summary>
			internal object CreateGridStyle()
			{
				var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Grid))
				{
					Setters =
					{
						new global::Microsoft.Maui.Controls.Setter()
						{
							Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
							Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
								Light = (global::Microsoft.Maui.Graphics.Color)((VisualElement)__root).Resources["Gray025"],
								Dark = (global::Microsoft.Maui.Graphics.Color)((VisualElement)__root).Resources["Gray600"]
							})
						},
						new global::Microsoft.Maui.Controls.Setter()
						{
							// A single-value `Thickness` applies zero to all four sides. Together
							// with the padding setter, this makes a styled grid and its children
							// sit flush.
							Property = global::Microsoft.Maui.Controls.View.MarginProperty,
							Value = new global::Microsoft.Maui.Thickness(0d)
						},
						new global::Microsoft.Maui.Controls.Setter()
						{
							Property = global::Microsoft.Maui.Controls.Layout.PaddingProperty,
							Value = new global::Microsoft.Maui.Thickness(0d)
						}
					}
				};
				return style;
			}
		}
	}
}
#pragma warning restore
