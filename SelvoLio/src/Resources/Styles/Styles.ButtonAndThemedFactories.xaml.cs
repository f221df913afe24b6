/*
 * Builds .NET MAUI Style objects in code for a resource dictionary, using two factories that build
 * a new Style on every call and cache nothing, so each caller gets its own instance.
 * ButtonStyleFactory sets fixed values for buttons. ThemedStyleFactory picks layout padding by the
 * running platform and builds an activity indicator color from resources it looks up. Those
 * lookups check Owner first and the application's resources second, so Owner should be set before
 * CreateActivityIndicatorStyle runs, or only application resources are searched.
 */
namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary : Microsoft.Maui.Controls.ResourceDictionary
    {
        
        private sealed partial class ButtonStyleFactory
        {
            
            /// <summary>
            /// Outline look: transparent fill, with text and a 1-unit border in the same blue,
            /// aligned to the end horizontally and centered vertically; the result is returned as
            /// object, not Style.
            /// </summary>
            internal object CreateOutlineButtonStyle()
            {
                Microsoft.Maui.Controls.Style style = new Microsoft.Maui.Controls.Style(typeof(Microsoft.Maui.Controls.Button));
                style.Setters.Add(new Microsoft.Maui.Controls.Setter() {
                    Property = Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                    Value = Microsoft.Maui.Graphics.Colors.Transparent
                });
                // Color components are floats from 0 to 1, so 0.2, 0.4, 0.8 equal bytes 51, 102,
                // 204.
                style.Setters.Add(new Microsoft.Maui.Controls.Setter() {
                    Property = Microsoft.Maui.Controls.Button.TextColorProperty,
                    Value = new Microsoft.Maui.Graphics.Color(0.2f, 0.4f, 0.8f, 1f)
                });
                style.Setters.Add(new Microsoft.Maui.Controls.Setter() {
                    Property = Microsoft.Maui.Controls.Button.BorderColorProperty,
                    Value = new Microsoft.Maui.Graphics.Color(0.2f, 0.4f, 0.8f, 1f)
                });
                style.Setters.Add(new Microsoft.Maui.Controls.Setter() {
                    Property = Microsoft.Maui.Controls.Button.BorderWidthProperty,
                    Value = 1d
                });
                // CornerRadius is an int property, so this is an int literal, unlike the double
                // values used for border width and font size.
                style.Setters.Add(new Microsoft.Maui.Controls.Setter() {
                    Property = Microsoft.Maui.Controls.Button.CornerRadiusProperty,
                    Value = 8
                });
                style.Setters.Add(new Microsoft.Maui.Controls.Setter() {
                    Property = Microsoft.Maui.Controls.Button.FontSizeProperty,
                    Value = 12d
                });
                // The two-value Thickness sets horizontal then vertical: 8 left and right, 4 top
                // and bottom.
                style.Setters.Add(new Microsoft.Maui.Controls.Setter() {
                    Property = Microsoft.Maui.Controls.Button.PaddingProperty,
                    Value = new Microsoft.Maui.Thickness(8d, 4d)
                });
                style.Setters.Add(new Microsoft.Maui.Controls.Setter() {
                    Property = Microsoft.Maui.Controls.View.HorizontalOptionsProperty,
                    Value = Microsoft.Maui.Controls.LayoutOptions.End
                });
                style.Setters.Add(new Microsoft.Maui.Controls.Setter() {
                    Property = Microsoft.Maui.Controls.View.VerticalOptionsProperty,
                    Value = Microsoft.Maui.Controls.LayoutOptions.Center
                });
                return style;
            }
            
            /// <summary>
            /// Side button style: rounded corners, vertically centered, and placed in Grid column
            /// 1, which takes effect only when the button's parent is a Grid.
            /// </summary>
            internal object CreateSideButtonStyle()
            {
                Microsoft.Maui.Controls.Style style = new Microsoft.Maui.Controls.Style(typeof(Microsoft.Maui.Controls.Button));
                style.Setters.Add(new Microsoft.Maui.Controls.Setter() {
                    Property = Microsoft.Maui.Controls.Button.CornerRadiusProperty,
                    Value = 8
                });
                // The four-value Thickness order is left, top, right, bottom, so only a 10-unit
                // left gap is set.
                style.Setters.Add(new Microsoft.Maui.Controls.Setter() {
                    Property = Microsoft.Maui.Controls.View.MarginProperty,
                    Value = new Microsoft.Maui.Thickness(10d, 0d, 0d, 0d)
                });
                style.Setters.Add(new Microsoft.Maui.Controls.Setter() {
                    Property = Microsoft.Maui.Controls.View.VerticalOptionsProperty,
                    Value = Microsoft.Maui.Controls.LayoutOptions.Center
                });
                // A style value has lower precedence than a value set on the control itself, so a
                // button that sets IsEnabled to false stays disabled.
                style.Setters.Add(new Microsoft.Maui.Controls.Setter() {
                    Property = Microsoft.Maui.Controls.VisualElement.IsEnabledProperty,
                    Value = true
                });
                style.Setters.Add(new Microsoft.Maui.Controls.Setter() {
                    Property = Microsoft.Maui.Controls.Grid.ColumnProperty,
                    Value = 1
                });
                return style;
            }
        }
        
        private sealed partial class ThemedStyleFactory
        {
            
            /// <summary>
            /// Dictionary searched first by FindResource; when it is null, lookups go straight to
            /// the application's resources.
            /// </summary>
            public StylesDictionary Owner;
            
            internal object CreateLayoutStyle()
            {
                Microsoft.Maui.Controls.Style style = new Microsoft.Maui.Controls.Style(typeof(Microsoft.Maui.Controls.Layout));
                // Lets the style also apply to types that derive from Layout rather than only to
                // Layout itself.
                style.ApplyToDerivedTypes = true;
                Microsoft.Maui.Devices.DevicePlatform platform = Microsoft.Maui.Devices.DeviceInfo.Platform;
                // The default Thickness is zero on every side, so platforms not named below get no
                // padding.
                Microsoft.Maui.Thickness padding = default(Microsoft.Maui.Thickness);
                // For example, WinUI gets 20 on every side and Android gets 5.
                if (platform == Microsoft.Maui.Devices.DevicePlatform.WinUI || platform == Microsoft.Maui.Devices.DevicePlatform.Tizen)
                {
                    padding = new Microsoft.Maui.Thickness(20d);
                }
                else if (platform == Microsoft.Maui.Devices.DevicePlatform.Android || platform == Microsoft.Maui.Devices.DevicePlatform.iOS || platform == Microsoft.Maui.Devices.DevicePlatform.MacCatalyst)
                {
                    padding = new Microsoft.Maui.Thickness(5d);
                }
                style.Setters.Add(new Microsoft.Maui.Controls.Setter() {
                    Property = Microsoft.Maui.Controls.Layout.PaddingProperty,
                    Value = padding
                });
                return style;
            }
            
            internal Microsoft.Maui.Controls.Style CreateActivityIndicatorStyle()
            {
                Microsoft.Maui.Controls.Style style = new Microsoft.Maui.Controls.Style(typeof(Microsoft.Maui.Controls.ActivityIndicator));
                // Both keys are resolved once, when the style is built, so later changes to those
                // resources do not reach this style; a missing key passes null.
                BindingBase color = AppThemeValue.Binding(FindResource("Primary"), FindResource("White"));
                style.Setters.Add(new Microsoft.Maui.Controls.Setter() {
                    Property = Microsoft.Maui.Controls.ActivityIndicator.ColorProperty,
                    Value = color
                });
                return style;
            }
            
            /// <summary>
            /// Returns the first match, checking Owner before the application resources, so a key
            /// in Owner shadows the same key at application level.
            /// </summary>
            private object FindResource(string key)
            {
                if (Owner != null && Owner.TryGetValue(key, out object value))
                {
                    return value;
                }
                // Application.Current may be null when no application exists yet, so it is checked
                // before its resources are read.
                if (Microsoft.Maui.Controls.Application.Current != null && Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue(key, out value))
                {
                    return value;
                }
                return null;
            }
        }
    }
}
