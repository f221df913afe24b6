/*
 * Builds two styles in code for this page: one for labels and one for pages. Both read colours
 * from the page's own Resources, so those entries must already be there when either method runs.
 * Each colour is paired as a light-theme and dark-theme value through AppThemeBindings.Create.
 */
using global::Microsoft.Maui;
using global::Microsoft.Maui.Controls;
using global::Microsoft.Maui.Graphics;
namespace SelvoLio.Views
{
	public partial class WebViewDialog : global::Microsoft.Maui.Controls.ContentPage
	{
		/// <summary>
		/// Returns a fresh Style on each call. It targets Label only, so it does not match Label
		/// subclasses. The caller supplies the font size.
		/// </summary>
		private global::Microsoft.Maui.Controls.Style CreateLabelStyle(double fontSizeNormal)
		{
			return new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label))
			{
				Setters =
				{
					new global::Microsoft.Maui.Controls.Setter
					{
						Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
						Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
							// The indexer lookup and the Color cast both need a Color stored under
							// each key, or style creation fails.
							Light = (Color)Resources["Gray900"],
							Dark = (Color)Resources["White"],
						}),
					},
					new global::Microsoft.Maui.Controls.Setter
					{
						Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
						Value = "OpenSansRegular",
					},
					new global::Microsoft.Maui.Controls.Setter
					{
						Property = global::Microsoft.Maui.Controls.Label.PaddingProperty,
						Value = new Thickness(0.0),
					},
					new global::Microsoft.Maui.Controls.Setter
					{
						Property = global::Microsoft.Maui.Controls.View.MarginProperty,
						Value = new Thickness(0.0),
					},
					new global::Microsoft.Maui.Controls.Setter
					{
						Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
						Value = fontSizeNormal,
					},
					new global::Microsoft.Maui.Controls.Setter
					{
						// Setting the visual state groups through the style lets each styled label
						// change colour when it is disabled.
						Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,
						Value = new global::Microsoft.Maui.Controls.VisualStateGroupList
						{
							new global::Microsoft.Maui.Controls.VisualStateGroup
							{
								Name = "CommonStates",
								States =
								{
									new global::Microsoft.Maui.Controls.VisualState
									{
										// The Normal state has no setters, so leaving Disabled
										// brings back the base TextColor setter above.
										Name = "Normal"
									},
									new global::Microsoft.Maui.Controls.VisualState
									{
										Name = "Disabled",
										Setters =
										{
											new global::Microsoft.Maui.Controls.Setter
											{
												Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
												Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
													// These colours apply only while the label's
													// IsEnabled is false.
													Light = (Color)Resources["Gray300"],
													Dark = (Color)Resources["Gray600"],
												}),
											},
										},
									},
								},
							},
						},
					},
				},
			};
		}

		private global::Microsoft.Maui.Controls.Style CreatePageStyle()
		{
			return new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Page))
			{
				// Without this, an implicit style for Page would skip subclasses such as
				// ContentPage.
				ApplyToDerivedTypes = true,
				Setters =
				{
					new global::Microsoft.Maui.Controls.Setter
					{
						// iOS will not inset the page itself, so the padding below supplies the
						// spacing instead.
						Property = global::Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
						Value = false,
					},
					new global::Microsoft.Maui.Controls.Setter
					{
						Property = global::Microsoft.Maui.Controls.Page.PaddingProperty,
						Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("PageSafeAreaPadding"),
					},
					new global::Microsoft.Maui.Controls.Setter
					{
						Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
						Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
							Light = (Color)Resources["White"],
							Dark = (Color)Resources["Black"],
						}),
					},
				},
			};
		}
	}
}
