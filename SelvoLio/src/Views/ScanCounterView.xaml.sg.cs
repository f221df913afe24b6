/*
 * Builds four Style objects in code for this page by reading values from the page's Resources, so
 * each method depends on those keys being present when it runs. The two grid styles give a
 * background that switches between two gray colors with the app theme, and they clear margin and
 * padding. The label style sets a bold, centered font and a size chosen by device type. The header
 * style inherits from an existing header style and takes its margin and padding from resource keys
 * that are looked up live.
 */
#nullable enable
namespace SelvoLio.Views {
    public partial class ScanCounterView : global::Microsoft.Maui.Controls.ContentPage {
        private global::Microsoft.Maui.Controls.Style CreatePrimaryGridStyle() {
            var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Grid));
            // The light and dark colors are read once, when this method runs. The cast throws if
            // the stored value is not a Color.
            var light = (global::Microsoft.Maui.Graphics.Color)Resources["Gray050"];
            var dark = (global::Microsoft.Maui.Graphics.Color)Resources["Gray750"];
            // The result of AppThemeBindings.Create, built from the two colors, is used as the
            // background value, so it can follow theme changes after the style is applied.
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter {
                Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark })
            });
            // Thickness(0d) sets all four sides to zero, so grids using this style sit flush
            // against their parent.
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter {
                Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                Value = new global::Microsoft.Maui.Thickness(0d)
            });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter {
                Property = global::Microsoft.Maui.Controls.Layout.PaddingProperty,
                Value = new global::Microsoft.Maui.Thickness(0d)
            });
            return style;
        }

        private global::Microsoft.Maui.Controls.Style CreateLabelStyle() {
            var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter {
                Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
                Value = "OpenSansRegular"
            });
            // Grid.Row and Grid.Column are attached properties. Any label using this style is
            // placed in row 0, column 1 of its parent grid unless the label sets these itself.
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter {
                Property = global::Microsoft.Maui.Controls.Grid.RowProperty,
                Value = 0
            });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter {
                Property = global::Microsoft.Maui.Controls.Grid.ColumnProperty,
                Value = 1
            });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter {
                Property = global::Microsoft.Maui.Controls.Label.FontAttributesProperty,
                Value = global::Microsoft.Maui.Controls.FontAttributes.Bold
            });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter {
                Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty,
                Value = global::Microsoft.Maui.TextAlignment.Center
            });
            // Both sizes are copied as plain doubles, so later changes to these resource entries
            // do not reach this style.
            var fontSizeMedium = (double)Resources["FontSizeMedium"];
            var fontSizeNormal = (double)Resources["FontSizeNormal"];
            // The device idiom is checked only when the style is built. Phones get FontSizeNormal,
            // and every other idiom (tablet, desktop, TV, watch, unknown) gets FontSizeMedium.
            var fontSize = global::Microsoft.Maui.Devices.DeviceInfo.Idiom == global::Microsoft.Maui.Devices.DeviceIdiom.Phone
                ? fontSizeNormal
                : fontSizeMedium;
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter {
                Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
                Value = fontSize
            });
            return style;
        }

        private global::Microsoft.Maui.Controls.Style CreateSecondaryGridStyle() {
            var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Grid));
            // These are lighter shades than the primary style's pair, which sets this grid apart
            // from primary grids in both themes.
            var light = (global::Microsoft.Maui.Graphics.Color)Resources["Gray025"];
            var dark = (global::Microsoft.Maui.Graphics.Color)Resources["Gray600"];
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter {
                Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark })
            });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter {
                Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                Value = new global::Microsoft.Maui.Thickness(0d)
            });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter {
                Property = global::Microsoft.Maui.Controls.Layout.PaddingProperty,
                Value = new global::Microsoft.Maui.Thickness(0d)
            });
            return style;
        }

        private global::Microsoft.Maui.Controls.Style CreateSafeAreaHeaderGridStyle() {
            var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Grid));
            // Setters added below override any margin or padding that HeaderGridStyle defines,
            // while its other setters still apply.
            style.BasedOn = (global::Microsoft.Maui.Controls.Style)Resources["HeaderGridStyle"];
            // DynamicResource keeps the lookup live, so margin and padding follow any later change
            // to these two keys. The static reads in the other methods do not follow such changes.
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter {
                Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("PageHeaderSafeAreaMargin")
            });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter {
                Property = global::Microsoft.Maui.Controls.Layout.PaddingProperty,
                Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("PageHeaderSafeAreaPadding")
            });
            return style;
        }
    }
}
