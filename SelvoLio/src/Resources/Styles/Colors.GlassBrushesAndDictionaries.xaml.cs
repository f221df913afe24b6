/*
 * Builds solid-color brushes for three named colors and gives two more resource dictionaries
 * constructors that run their component initialization. Each brush method makes a new
 * SolidColorBrush on every call and takes its color from a FindResource lookup by key, so brushes
 * share no state.
 */
using Microsoft.Maui.Controls;
namespace SelvoLio.Resources.Styles {
    
    
    public partial class ColorsDictionary : global::Microsoft.Maui.Controls.ResourceDictionary {
        private sealed partial class BrushFactory {
            // GlassDefault
            internal object CreateGlassDefaultBrush() {
                SolidColorBrush brush = new SolidColorBrush();
                // The color is set through SetValue on ColorProperty, passing whatever
                // FindResource returns for the key rather than a typed Color.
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
        }
    }
}
namespace SelvoLio.Resources.Styles {
    
    
    public partial class FontSizesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary {
        public FontSizesDictionary() {
            // InitializeComponent is the generated method that loads this dictionary's
            // XAML-declared entries.
            this.InitializeComponent();
        }
    }
}
namespace SelvoLio.Resources.Styles {
    
    
    public partial class IconsDictionary : global::Microsoft.Maui.Controls.ResourceDictionary {
        public IconsDictionary() {
            // Same pattern as FontSizesDictionary: the constructor only runs InitializeComponent.
            this.InitializeComponent();
        }
    }
}
