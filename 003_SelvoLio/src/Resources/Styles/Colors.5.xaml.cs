using Microsoft.Maui.Controls;
namespace SelvoLio.Resources.Styles {
    
    
    public partial class ColorsDictionary : global::Microsoft.Maui.Controls.ResourceDictionary {
        private sealed partial class go {
            // GlassDefault
            internal object CreateGlassDefaultBrush() {
                SolidColorBrush brush = new SolidColorBrush();
                // The colour is read once, at creation, so later changes to the resource do not
                // reach this brush.
                brush.SetValue(SolidColorBrush.ColorProperty, FindResource("GlassDefault"));
                return brush;
            }
            // GlassStroke
            internal object CreateGlassStrokeBrush() {
                SolidColorBrush brush = new SolidColorBrush();
                brush.SetValue(SolidColorBrush.ColorProperty, FindResource("GlassStroke"));
                return brush;
            }
            // DangerRed
            internal object CreateDangerRedBrush() {
                SolidColorBrush brush = new SolidColorBrush();
                brush.SetValue(SolidColorBrush.ColorProperty, FindResource("DangerRed"));
                return brush;
            }
            /// <summary>
            /// Looks the key up in this dictionary first, then falls back to the application's
            /// resources, so a local colour always wins over an app-wide one of the same key.
            /// </summary>
            private object FindResource(string key) {
                if (__root.TryGetValue(key, out object value)) {
                    return value;
                }
                // Returns null when there is no current application; the brush's colour is then
                // set to null rather than throwing.
                return Application.Current?.Resources[key];
            }
        }
    }
}
namespace SelvoLio.Resources.Styles {
    
    
    public partial class FontSizesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary {
        /// <summary>
        /// InitializeComponent loads the XAML sizes, 32 for title down to 10 for micro.
        /// </summary>
        public FontSizesDictionary() {
            this.InitializeComponent();
        }
    }
}
namespace SelvoLio.Resources.Styles {
    
    
    public partial class IconsDictionary : global::Microsoft.Maui.Controls.ResourceDictionary {
        public IconsDictionary() {
            this.InitializeComponent();
        }
    }
}
