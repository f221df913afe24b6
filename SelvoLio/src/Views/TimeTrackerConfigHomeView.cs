/*
 * Builds two Style objects inside a nested helper class of a MAUI content page: one for Label text
 * and one for Border frames. Each method creates and returns a new Style, typed as object, so
 * callers must cast it back to Style. Theme colors are read by key from __root.Resources and
 * passed to AppThemeBindings.Create as Light and Dark values. Those keys must therefore exist,
 * holding Color values, before either method runs.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class TimeTrackerConfigHomeView : Microsoft.Maui.Controls.ContentPage
    {
        private sealed partial class bsm
        {
            /// <summary>
            /// Each call creates a separate Style instance. Its target type is Label, so it is
            /// meant only for labels.
            /// </summary>
            internal object XamlCDataTemplate3()
            {
                // Font size comes from OnIdiom: phones take double1, while tablets and every other
                // idiom take double2. The explicit (double) cast turns the OnIdiom into a plain
                // number when the style is built.
                var __styleResourceName = new Style(typeof(Label))
                {
                    Setters =
                    {
                        new Setter
                        {
                            Property = Label.FontFamilyProperty,
                            Value = "OpenSansRegular",
                        },
                        new Setter
                        {
                            Property = Label.VerticalOptionsProperty,
                            Value = LayoutOptions.Center,
                        },
                        new Setter
                        {
                            Property = Label.MarginProperty,
                            Value = new Thickness(6.0d, 0.0d, 0, 0),
                        },
                        new Setter
                        {
                            Property = Label.TextColorProperty,
                            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                // Black and White swap between the light and dark themes so the
                                // text contrasts with its background. Each cast to Color throws if
                                // the entry under that key holds another type.
                                Light = (Color)__root.Resources["Black"],
                                Dark = (Color)__root.Resources["White"],
                            }),
                        },
                        new Setter
                        {
                            Property = Label.FontSizeProperty,
                            Value = (double)new OnIdiom<double> { Default = double2, Phone = double1, Tablet = double2 },
                        },
                    },
                };
                return __styleResourceName;
            }

            /// <summary>
            /// Produces a Border style with 6-unit margins on the left and right only, a fixed
            /// 54-unit height, and a 1-unit stroke with corners rounded to 10.
            /// </summary>
            internal object XamlCDataTemplate4()
            {
                var __styleResourceName = new Style(typeof(Border))
                {
                    Setters =
                    {
                        new Setter
                        {
                            Property = Border.MarginProperty,
                            Value = new Thickness(6.0d, 0.0d, 6.0d, 0.0d),
                        },
                        new Setter
                        {
                            Property = VisualElement.HeightRequestProperty,
                            Value = 54.0,
                        },
                        new Setter
                        {
                            Property = Border.StrokeProperty,
                            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                // Light and Dark both use Gray200, so the stroke color stays the
                                // same in either theme.
                                Light = (Color)__root.Resources["Gray200"],
                                Dark = (Color)__root.Resources["Gray200"],
                            }),
                        },
                        new Setter
                        {
                            Property = Border.StrokeShapeProperty,
                            Value = new RoundRectangle { CornerRadius = new CornerRadius(10.0d) },
                        },
                        new Setter
                        {
                            Property = Border.StrokeThicknessProperty,
                            Value = 1.0d,
                        },
                        new Setter
                        {
                            Property = VisualElement.BackgroundColorProperty,
                            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                // These are the inverse of the label colors: white behind black
                                // text in light mode, and black behind white text in dark mode.
                                Light = (Color)__root.Resources["White"],
                                Dark = (Color)__root.Resources["Black"],
                            }),
                        },
                    },
                };
                // Returns the new Style as object, matching the return type of the label method.
                return __styleResourceName;
            }
        }
    }
}
