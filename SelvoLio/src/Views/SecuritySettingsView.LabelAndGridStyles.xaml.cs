/*
 * Builds three MAUI styles in code, two for Label and one for Grid, each typed as object when
 * returned. Colour setters read named entries from __root.Resources and pass them as light and
 * dark values to AppThemeBindings.Create, so those keys are looked up as soon as a method runs and
 * must already be present.
 */
namespace SelvoLio.Views;

public partial class SecuritySettingsView : ContentPage {
    private sealed partial class bss {
        internal object CreateLabelStyle() {
            // Each call builds a new Style, so separate calls give separate instances that can be
            // changed without affecting each other.
            Style labelStyle = new Style(typeof(Label)) {
                Setters = {
                    new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start },
                    new Setter { Property = Label.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = __root.Resources["Gray900"], Dark = __root.Resources["White"] }) },
                }
            };

            return labelStyle;
        }

        /// <summary>
        /// The font size is resolved when the OnIdiom is cast to double, during this call: double2
        /// on phones and double1 on tablets and every other idiom. It is not re-evaluated later.
        /// </summary>
        internal object CreateTitleLabelStyle() {
            Style monospaceLabelStyle = new Style(typeof(Label)) {
                Setters = {
                    new Setter { Property = Label.FontFamilyProperty, Value = "NunitoRegular" },
                    new Setter { Property = Label.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = __root.Resources["Gray900"], Dark = __root.Resources["White"] }) },
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Label.FontSizeProperty, Value = (double)new OnIdiom<double> { Default = double1, Phone = double2, Tablet = double1 } },
                }
            };

            return monospaceLabelStyle;
        }

        /// <summary>
        /// Zero margin and padding leave no gap around or inside the grid, so its background colour
        /// (Gray025 in light theme, Gray600 in dark) fills the whole area it is given.
        /// </summary>
        internal object CreateGridStyle() {
            Style gridStyle = new Style(typeof(Grid)) {
                Setters = {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = __root.Resources["Gray025"], Dark = __root.Resources["Gray600"] }) },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                    new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) },
                }
            };

            return gridStyle;
        }
    }
}
