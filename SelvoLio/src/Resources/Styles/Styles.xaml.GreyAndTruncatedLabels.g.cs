using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace SelvoLio.Resources.Styles {
    public partial class StylesDictionary {

        private sealed partial class StyleBuilder {

            internal object CreateGreyLabelStyle() {
                var style = new Style(typeof(Label));
                style.Setters.Add(new Setter {
                    Property = Label.FontSizeProperty,
                    Value = FindStaticResource("FontSizeNormal"),
                });
                style.Setters.Add(new Setter {
                    Property = Label.TextColorProperty,
                    Value = AppThemeValue.Binding(FindStaticResource("Gray500"), FindStaticResource("Gray300")),
                });
                return style;
            }

            internal object CreateTruncatedLabelStyle() {
                var defaultFontSize = FindStaticResource("FontSizeMedium");
                var phoneFontSize = FindStaticResource("FontSizeNormal");

                var style = new Style(typeof(Label));
                style.Setters.Add(new Setter {
                    Property = Label.FontSizeProperty,
                    Value = DeviceInfo.Idiom == DeviceIdiom.Phone ? phoneFontSize : defaultFontSize,
                });
                style.Setters.Add(new Setter {
                    Property = Label.LineBreakModeProperty,
                    Value = LineBreakMode.TailTruncation,
                });
                style.Setters.Add(new Setter {
                    Property = View.VerticalOptionsProperty,
                    Value = LayoutOptions.Center,
                });
                return style;
            }

        }
    }
}
