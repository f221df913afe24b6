/*
 * Turns named color resources into solid color brushes. Each creator passes a fixed key to one
 * shared builder. The builder looks the key up in __root first, then in the current application's
 * resources, and sets the found value as the brush color. An unresolved key throws instead of
 * yielding a colorless brush.
 */
namespace SelvoLio.Resources.Styles {
    /// <summary>
    /// ColorsDictionary
    /// </summary>
    public partial class ColorsDictionary : global::Microsoft.Maui.Controls.ResourceDictionary {

        private sealed partial class BrushFactory {

            /// <summary>
            /// Each call builds a new brush, so two calls for "Primary" return two distinct
            /// objects.
            /// </summary>
            internal object CreatePrimaryBrush() {
                return CreateBrush("Primary");
            }

            internal object CreateSecondaryBrush() {
                return CreateBrush("Secondary");
            }

            internal object CreateTertiaryBrush() {
                return CreateBrush("Tertiary");
            }

            internal object CreateWhiteBrush() {
                return CreateBrush("White");
            }

            internal object CreateBlackBrush() {
                return CreateBrush("Black");
            }

            internal object CreateGray100Brush() {
                return CreateBrush("Gray100");
            }

            internal object CreateGray200Brush() {
                return CreateBrush("Gray200");
            }

            internal object CreateGray300Brush() {
                return CreateBrush("Gray300");
            }

            internal object CreateGray400Brush() {
                return CreateBrush("Gray400");
            }

            internal object CreateGray500Brush() {
                return CreateBrush("Gray500");
            }

            internal object CreateGray600Brush() {
                return CreateBrush("Gray600");
            }

            private object CreateBrush(string colorKey) {
                global::Microsoft.Maui.Controls.SolidColorBrush brush = new global::Microsoft.Maui.Controls.SolidColorBrush();
                // The found value goes in through SetValue on ColorProperty, as whatever object
                // the resource holds.
                brush.SetValue(global::Microsoft.Maui.Controls.SolidColorBrush.ColorProperty, FindResource(colorKey));
                return brush;
            }

            private object FindResource(string key) {
                object value;
                // __root is searched first, so a key defined in both places resolves to the __root
                // value; a null __root falls through to the application.
                if (__root != null && __root.TryGetValue(key, out value)) {
                    return value;
                }
                global::Microsoft.Maui.Controls.Application application = global::Microsoft.Maui.Controls.Application.Current;
                if (application != null && application.Resources.TryGetValue(key, out value)) {
                    return value;
                }
                // Reached when neither source holds the key, including when there is no current
                // application.
                throw new global::System.Collections.Generic.KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
