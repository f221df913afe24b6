/*
 * Builds a Label style with its font size from double0 and a text colour that follows the app
 * theme, using Gray500 from the root page's resources in light mode and Gray300 in dark mode.
 */
using global::Microsoft.Maui.Controls;

namespace SelvoLio.Views
{
    public partial class ProductMenuImportView : global::Microsoft.Maui.Controls.ContentPage
    {
        private sealed partial class bsa
        {
            /// <summary>
            /// Returned as object, so callers must cast it to Style before use.
            /// </summary>
            internal object CreateSecondaryLabelStyle()
            {
                return new Style(typeof(Label))
                {
                    Setters =
                    {
                        new Setter { Property = Label.FontSizeProperty, Value = double0 },
                        new Setter
                        {
                            Property = Label.TextColorProperty,
                            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                // Both colours are read from __root.Resources when this method
                                // runs, so those keys must already be there.
                                Light = __root.Resources["Gray500"],
                                Dark = __root.Resources["Gray300"],
                            }),
                        },
                    },
                };
            }
        }
    }
}
