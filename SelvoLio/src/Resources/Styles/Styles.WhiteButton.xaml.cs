/*
 * Builds a Button style with a one-unit border, zero padding and margin, a fixed border color, and
 * text and background colors that vary with the app theme. Colors come from a local lookup that
 * searches this dictionary's own root first, then the running application's resources, and throws
 * if neither has the key.
 */
namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
    {
        private sealed partial class StyleBuilder
        {
            internal object CreateWhiteButtonStyle()
            {
                // Keys in __root take precedence over application resources with the same name,
                // and a missing key throws instead of returning null, so a misspelled color stops
                // the style from being built.
                object FindResource(string key)
                {
                    if (__root != null && __root.TryGetValue(key, out object value))
                    {
                        return value;
                    }
                    // Application.Current can be null, for example before an app is running; then
                    // only __root has been searched.
                    global::Microsoft.Maui.Controls.Application application = global::Microsoft.Maui.Controls.Application.Current;
                    if (application != null && application.Resources.TryGetValue(key, out value))
                    {
                        return value;
                    }
                    throw new global::Microsoft.Maui.Controls.Xaml.XamlParseException($"StaticResource not found for key {key}");
                }

                global::Microsoft.Maui.Controls.Style buttonStyle = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button));
                buttonStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.BorderWidthProperty, Value = 1.0 });
                buttonStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.PaddingProperty, Value = new global::Microsoft.Maui.Thickness(0.0) });
                buttonStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.View.MarginProperty, Value = new global::Microsoft.Maui.Thickness(0.0) });
                buttonStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.BorderColorProperty, Value = FindResource("Gray200") });
                // The text and background pairs pass White and Gray900 in opposite order, so the
                // text color is the inverse of the fill under either theme.
                buttonStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Button.TextColorProperty,
                    Value = AppThemeValue.Binding(FindResource("Gray900"), FindResource("White"))
                });
                buttonStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                    Value = AppThemeValue.Binding(FindResource("White"), FindResource("Gray900"))
                });
                // Each call builds a new Style, resolving every color key at that moment.
                return buttonStyle;
            }
        }
    }
}
