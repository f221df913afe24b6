/*
 * Builds three MAUI styles in code for the text-items overlay: a bold title label centred both
 * ways, a theme-coloured container grid and a bold item label placed by grid position. Each method
 * creates a fresh Style, adds its setters one after another and returns it as object, so callers
 * must cast it back to Style before use. Font sizes come from the double0, double1 and double2
 * members of bob and are chosen once per call from the device idiom. The grid colours come from
 * the resources of __root, which must already hold them when the grid style is built.
 */
namespace SelvoLio.Views {
    using global::Microsoft.Maui.Controls;

    public partial class TextItemsOverlayView : global::Microsoft.Maui.Controls.ContentView {
        private sealed partial class bob{

            /// <summary>
            /// Title labels get bold text centred horizontally and vertically, and their size
            /// differs only on phones because Tablet repeats Default.
            /// </summary>
            internal object CreateTitleLabelStyle(){
                var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
                    Value = "NunitoRegular",
                });
                // Casting OnIdiom<double> to double resolves it at once against the current device
                // idiom, so the setter stores a fixed number rather than a value that follows the
                // idiom later. For example, on a phone the title size is double2, and on a tablet
                // or desktop it is double1.
                var fontSize = new global::Microsoft.Maui.Controls.OnIdiom<double>
                {
                    Default = double1,
                    Phone = double2,
                    Tablet = double1,
                };
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
                    Value = (double)fontSize,
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontAttributesProperty,
                    Value = global::Microsoft.Maui.Controls.FontAttributes.Bold,
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty,
                    Value = global::Microsoft.Maui.TextAlignment.Center,
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty,
                    Value = global::Microsoft.Maui.TextAlignment.Center,
                });
                return style;
            }

            /// <summary>
            /// Only the background follows the theme; margin and padding are set to zero so the
            /// grid fills its slot edge to edge.
            /// </summary>
            internal object CreateContainerGridStyle(){
                var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Grid));
                // Both keys must resolve to Color values in __root.Resources, because the direct
                // cast fails on any other type.
                var lightColor = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray050"];
                var darkColor = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray750"];
                // The extension pairs Gray050 for the light theme with Gray750 for the dark theme,
                // and the result of AppThemeBindings.Create becomes the background setter's value.
                var appThemeBinding = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = lightColor,
                    Dark = darkColor,
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                    Value = appThemeBinding,
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                    Value = new global::Microsoft.Maui.Thickness(0),
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Layout.PaddingProperty,
                    Value = new global::Microsoft.Maui.Thickness(0),
                });
                return style;
            }

            /// <summary>
            /// Item labels are bold and vertically centred. Attached-property setters place them in
            /// row 0, column 1 of their parent grid, and a Grid.Row or Grid.Column set directly on
            /// a label overrides that placement.
            /// </summary>
            internal object CreateItemLabelStyle(){
                var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
                    Value = "OpenSansRegular",
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Grid.RowProperty,
                    Value = 0,
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Grid.ColumnProperty,
                    Value = 1,
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontAttributesProperty,
                    Value = global::Microsoft.Maui.Controls.FontAttributes.Bold,
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty,
                    Value = global::Microsoft.Maui.TextAlignment.Center,
                });
                // Unlike the title style, this one gives no Tablet value, and its phone size is
                // double0 where the title uses double2 on phones. Desktop item text uses double2.
                var fontSize = new global::Microsoft.Maui.Controls.OnIdiom<double>
                {
                    Default = double2,
                    Phone = double0,
                };
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
                    Value = (double)fontSize,
                });
                return style;
            }
        }
    }
}
