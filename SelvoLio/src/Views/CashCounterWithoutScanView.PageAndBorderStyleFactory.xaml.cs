/*
 * Builds two MAUI styles in code, one for pages and one for borders, and returns each to the
 * caller to register or apply. The page style turns off iOS safe-area handling and takes its
 * padding from a dynamic resource instead. Both styles pull light and dark colors from the
 * Resources of `__root`, so those color keys must already be defined there before either method
 * runs. The two methods share no state and can be called in any order.
 */
#pragma warning disable
namespace SelvoLio.Views
{
    partial class CashCounterWithoutScanView : global::Microsoft.Maui.Controls.ContentPage
    {
        private sealed partial class StyleFactory
        {
            internal global::Microsoft.Maui.Controls.Style CreatePageStyle()
            {
                // The padding is held as a dynamic resource key, not a fixed Thickness, so the
                // page follows whatever value "PageSafeAreaPadding" holds when it is looked up.
                var SafeAreaPadding = new global::Microsoft.Maui.Controls.Internals.DynamicResource("PageSafeAreaPadding");
                var Style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Page));
                {
                    // Without this, the style would match only elements whose type is exactly
                    // Page, so ContentPage and other subclasses would not receive it.
                    Style.ApplyToDerivedTypes = true;
                }
                {
                    var Setter0 = new global::Microsoft.Maui.Controls.Setter
                    {
                        // Setting UseSafeArea to false stops iOS from insetting the content
                        // itself. The padding setter below then supplies the inset, so the two
                        // setters are meant to be used together.
                        Property = global::Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
                        Value = false
                    };
                    Style.Setters.Add(Setter0);
                }
                {
                    var Setter1 = new global::Microsoft.Maui.Controls.Setter
                    {
                        Property = global::Microsoft.Maui.Controls.Page.PaddingProperty,
                        Value = SafeAreaPadding
                    };
                    Style.Setters.Add(Setter1);
                }
                {
                    // The indexer requires both keys to exist and each value to be a Color;
                    // otherwise the lookup or the cast throws, and no style is returned.
                    var Light = (global::Microsoft.Maui.Graphics.Color)((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["White"];
                    var Dark = (global::Microsoft.Maui.Graphics.Color)((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["Black"];
                    // The resulting binding becomes the setter's value, so the background uses
                    // "White" in the light theme and "Black" in the dark theme.
                    var ThemeBinding = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = Light,
                        Dark = Dark
                    });
                    var Setter2 = new global::Microsoft.Maui.Controls.Setter
                    {
                        Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                        Value = ThemeBinding
                    };
                    Style.Setters.Add(Setter2);
                }

                return Style;
            }

            internal global::Microsoft.Maui.Controls.Style CreateBorderStyle()
            {
                var Style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Border));
                {
                    // This uses the same lookup-and-cast rule as the page style, with "Gray200"
                    // for light and "Gray500" for dark.
                    var Light = (global::Microsoft.Maui.Graphics.Color)((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["Gray200"];
                    var Dark = (global::Microsoft.Maui.Graphics.Color)((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["Gray500"];
                    var ThemeBinding = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = Light,
                        Dark = Dark
                    });
                    var Setter0 = new global::Microsoft.Maui.Controls.Setter
                    {
                        Property = global::Microsoft.Maui.Controls.Border.StrokeProperty,
                        Value = ThemeBinding
                    };
                    Style.Setters.Add(Setter0);
                }
                {
                    var Setter1 = new global::Microsoft.Maui.Controls.Setter
                    {
                        // The converter turns the text "Rectangle" into a shape. The `as` cast
                        // leaves the value null if the result is not an IShape.
                        Property = global::Microsoft.Maui.Controls.Border.StrokeShapeProperty,
                        Value = new global::Microsoft.Maui.Controls.Shapes.StrokeShapeTypeConverter().ConvertFromInvariantString(
                                                "Rectangle"
                                            ) as global::Microsoft.Maui.Graphics.IShape
                    };
                    Style.Setters.Add(Setter1);
                }
                {
                    var Setter2 = new global::Microsoft.Maui.Controls.Setter
                    {
                        // A single-argument Thickness sets all four sides to 0.
                        Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                        Value = new global::Microsoft.Maui.Thickness(0.0)
                    };
                    Style.Setters.Add(Setter2);
                }
                {
                    var Setter3 = new global::Microsoft.Maui.Controls.Setter
                    {
                        // With this setter, every border that uses the style draws a one-unit
                        // outline.
                        Property = global::Microsoft.Maui.Controls.Border.StrokeThicknessProperty,
                        Value = 1.0
                    };
                    Style.Setters.Add(Setter3);
                }

                return Style;
            }
        }
    }
}
#pragma warning restore
