/*
 * Builds a transparent, borderless Button style in code and looks up its colors by key while the
 * style is being built. CreateButtonTransparentStyle puts together the base setters and a
 * CommonStates visual-state group. Each color key goes through FindStaticResource, which checks
 * this dictionary first and then the application's resources. Because these lookups run when the
 * style is created, every key must already be in one of those two places before this method is
 * called, or creation throws.
 */
namespace SelvoLio.Resources.Styles {
    
    
    /// <summary>
    /// StylesDictionary
    /// </summary>
    public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary {
        /// <summary>
        /// Returns a new Style on every call and keeps no copy, so each caller gets its own
        /// instance.
        /// </summary>
        private global::Microsoft.Maui.Controls.Style CreateButtonTransparentStyle() {
            var ButtonTransparentStyle=new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button)) {
                Setters = {
					new global::Microsoft.Maui.Controls.Setter {
						// With the border width at 0, the Gray200 border color set below has no
						// visible effect unless a consumer raises the width.
						Property = global::Microsoft.Maui.Controls.Button.BorderWidthProperty,
						Value = 0d
					}
					, new global::Microsoft.Maui.Controls.Setter {
						// A margin of 2 with zero padding keeps content flush to the button's
						// edges while leaving a 2-unit gap to neighboring elements.
						Property = global::Microsoft.Maui.Controls.View.MarginProperty,
						Value = new global::Microsoft.Maui.Thickness (2d)
					}
					, new global::Microsoft.Maui.Controls.Setter {
						Property = global::Microsoft.Maui.Controls.Button.PaddingProperty,
						Value = new global::Microsoft.Maui.Thickness (0d)
					}
					, new global::Microsoft.Maui.Controls.Setter {
						Property = global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty,
						Value = global::Microsoft.Maui.Controls.LayoutOptions.Fill
					}
					, new global::Microsoft.Maui.Controls.Setter {
						Property = global::Microsoft.Maui.Controls.View.VerticalOptionsProperty,
						Value = global::Microsoft.Maui.Controls.LayoutOptions.Fill
					}
					, new global::Microsoft.Maui.Controls.Setter {
						Property = global::Microsoft.Maui.Controls.Button.BorderColorProperty,
						Value = FindStaticResource("Gray200")
					}
					, new global::Microsoft.Maui.Controls.Setter {
						Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
						Value = global::Microsoft.Maui.Graphics.Colors.Transparent
					}
					, new global::Microsoft.Maui.Controls.Setter {
						Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,
						Value = new global::Microsoft.Maui.Controls.VisualStateGroupList {
							new global::Microsoft.Maui.Controls.VisualStateGroup {
								Name = "CommonStates",
								States = {
									new global::Microsoft.Maui.Controls.VisualState {
										// Normal has no setters, so going back to it removes the
										// Disabled or Pressed overrides and the base setters above
										// apply again.
										Name = "Normal",
									}
									, new global::Microsoft.Maui.Controls.VisualState {
										Name = "Disabled",
										Setters = {
											new global::Microsoft.Maui.Controls.Setter {
												Property = global::Microsoft.Maui.Controls.Button.TextColorProperty,
												Value = AppThemeValue.Binding(FindStaticResource("Gray950"), FindStaticResource("Gray200"))
											}
											, new global::Microsoft.Maui.Controls.Setter {
												Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
												Value = global::Microsoft.Maui.Graphics.Colors.Transparent
											}
											, }
									}
									, new global::Microsoft.Maui.Controls.VisualState {
										Name = "Pressed",
										Setters = {
											new global::Microsoft.Maui.Controls.Setter {
												Property = global::Microsoft.Maui.Controls.Button.TextColorProperty,
												Value = AppThemeValue.Binding(FindStaticResource("Gray950"), FindStaticResource("Gray200"))
											}
											, new global::Microsoft.Maui.Controls.Setter {
												// Both arguments use the same Ripple key, so the
												// pressed background is the same whichever of the
												// two values the binding picks.
												Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
												Value = AppThemeValue.Binding(FindStaticResource("Ripple"), FindStaticResource("Ripple"))
											}
											, }
									}
									, }
							}
							, }
					}
                }
            };

            return ButtonTransparentStyle;
        }

        private object FindStaticResource(string key) {
            // Local entries come first: a key defined both here and in the application's resources
            // resolves to the local value.
            if (TryGetValue(key, out var value))
                return value;
            var application = global::Microsoft.Maui.Controls.Application.Current;
            // When there is no current Application, only the local dictionary is searched.
            if (application != null && application.Resources.TryGetValue(key, out value))
                return value;
            // A missing key throws instead of returning null, so one absent color stops the whole
            // style from being created.
            throw new global::System.Collections.Generic.KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
