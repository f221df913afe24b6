/*
 * Builds, in code, the styles for the overlay view's labels, grids and borders, plus a translucent
 * backdrop color. Label and border colors are read from the view's Resources and wrapped by
 * ThemeColor so they follow the app's light or dark theme. The Resources keys must therefore be
 * present before the label and border factories run.
 */
#nullable enable
namespace SelvoLio.Views
{
    using global::System.CodeDom.Compiler;
    using global::System.Collections.Generic;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Runtime.InteropServices;
    using global::Microsoft.Maui.Controls;
    using global::Microsoft.Maui.Controls.Shapes;
    using global::Microsoft.Maui.Controls.Xaml;
    using global::Microsoft.Maui.Storage;
    using global::Microsoft.Maui.Graphics;
    using global::Microsoft.Maui.Layouts;
    using global::Microsoft.Maui;
    
    public partial class IdentificationWindowOverlayView : global::Microsoft.Maui.Controls.ContentView {
        
        /// <summary>
        /// Returns a binding that resolves to the light or dark color as the app theme changes, for
        /// use as a setter value.
        /// </summary>
        private static BindingBase ThemeColor(Color light, Color dark) {
            // Calls the markup extension directly so a theme-following binding can be built in code.
            return AppThemeBindings.Create(new AppThemeBindingExtension { Light = light, Dark = dark });
        }
        
        private static Color CreateBackdropColor() {
            // Opaque-free black: the last argument is alpha, about 64/255, so roughly a quarter
            // opacity.
            return new Color(0f, 0f, 0f, 0.2509804f);
        }
        
        private Style CreateLabelStyle() {
            var style = new Style(typeof(Label));
            // The Resources indexer throws when a key is absent, and each cast throws if the
            // stored value has another type.
            style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = ThemeColor((Color)Resources["Gray900"], (Color)Resources["White"]) });
            style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
            style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            // The unboxing cast needs the resource to be stored as a double; an int value would
            // throw.
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = (double)Resources["FontSizeNormal"] });
            
            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            // An empty Normal state lets the visual state manager drop the Disabled color and fall
            // back to the base setters.
            commonStates.States.Add(new VisualState { Name = "Normal" });
            var disabled = new VisualState { Name = "Disabled" };
            disabled.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = ThemeColor((Color)Resources["Gray300"], (Color)Resources["Gray600"]) });
            commonStates.States.Add(disabled);
            var groups = new VisualStateGroupList();
            groups.Add(commonStates);
            // Putting the groups in a setter gives every styled label the Disabled behavior.
            style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });
            return style;
        }
        
        /// <summary>
        /// Static because it reads no resources; it zeroes margin, padding and both spacings.
        /// </summary>
        private static Style CreateGridStyle() {
            var style = new Style(typeof(Grid));
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
            style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
            return style;
        }
        
        private Style CreateBorderStyle() {
            var style = new Style(typeof(Border));
            style.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = ThemeColor((Color)Resources["Gray200"], (Color)Resources["Gray500"]) });
            // A Rectangle stroke shape gives square corners around a 1-unit themed outline.
            style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Rectangle() });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
            return style;
        }
    }
}
