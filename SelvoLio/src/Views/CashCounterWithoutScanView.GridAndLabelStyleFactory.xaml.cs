/*
 * Builds two MAUI styles for this page: one for Grid and one for Label. The Grid style reads two
 * colors from the page's own resources and feeds them through a light/dark theme binding. The
 * Label style sets font, bold, centering and a size chosen by device idiom. It also places every
 * styled label in row 0, column 1 of its parent grid. Both methods return the style as object, so
 * callers must cast it back to Style.
 */
namespace SelvoLio.Views {

    public partial class CashCounterWithoutScanView : global::Microsoft.Maui.Controls.ContentPage {
        private sealed partial class StyleFactory(CashCounterWithoutScanView __root) {
            internal object CreateGridStyle() {
                global::Microsoft.Maui.Controls.Style gridStyle=new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Grid));
                // The page's Resources must already hold Colors under both keys when this runs, or
                // the lookup or cast throws.
                global::Microsoft.Maui.Graphics.Color backgroundLight=(global::Microsoft.Maui.Graphics.Color)((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["Gray050"];
                global::Microsoft.Maui.Graphics.Color backgroundDark=(global::Microsoft.Maui.Graphics.Color)((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["Gray750"];
                // The light and dark colors go to AppThemeBindings.Create, and the BindingBase it
                // returns becomes the background setter's value.
                global::Microsoft.Maui.Controls.BindingBase backgroundColor=AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light=backgroundLight,
                    Dark=backgroundDark
                });
                gridStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter{
                    Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                    Value = backgroundColor
                });
                // Zero margin and padding let the grid's background fill its whole area edge to
                // edge.
                gridStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter{
                    Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                    Value = new global::Microsoft.Maui.Thickness(0.0)
                });
                gridStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter{
                    Property = global::Microsoft.Maui.Controls.Layout.PaddingProperty,
                    Value = new global::Microsoft.Maui.Thickness(0.0)
                });
                return gridStyle;
            }
            internal object CreateLabelStyle() {
                global::Microsoft.Maui.Controls.Style labelStyle=new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));
                labelStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter{
                    Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
                    Value = "OpenSansRegular"
                });
                // These attached-property setters put any label using this style in row 0, column
                // 1; a Grid.Row or Grid.Column set on the label itself still takes precedence.
                labelStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter{
                    Property = global::Microsoft.Maui.Controls.Grid.RowProperty,
                    Value = 0
                });
                labelStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter{
                    Property = global::Microsoft.Maui.Controls.Grid.ColumnProperty,
                    Value = 1
                });
                labelStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter{
                    Property = global::Microsoft.Maui.Controls.Label.FontAttributesProperty,
                    Value = global::Microsoft.Maui.Controls.FontAttributes.Bold
                });
                labelStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter{
                    Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty,
                    Value = global::Microsoft.Maui.TextAlignment.Center
                });
                // The implicit conversion from OnIdiom to double resolves once, for the device
                // idiom current when this line runs: the Phone value on phones, the Default value
                // elsewhere.
                double fontSize=new global::Microsoft.Maui.Controls.OnIdiom<double>{
                    Default=double4,
                    Phone=double3
                };
                labelStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter{
                    Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
                    Value = fontSize
                });
                return labelStyle;
            }
        }
    }
}
