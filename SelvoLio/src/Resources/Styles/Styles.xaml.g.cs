namespace SelvoLio.Resources.Styles {
    using System.Collections.Generic;
    using Microsoft.Maui.Controls;

    public partial class StylesDictionary : Microsoft.Maui.Controls.ResourceDictionary {

        private sealed partial class StyleBuilder {

            internal Microsoft.Maui.Controls.Style CreateTabbedPageStyle() {
                Microsoft.Maui.Controls.Style style = new Microsoft.Maui.Controls.Style(typeof(Microsoft.Maui.Controls.TabbedPage));
                style.Setters.Add(new Microsoft.Maui.Controls.Setter {
                    Property = Microsoft.Maui.Controls.TabbedPage.BarBackgroundColorProperty,
                    Value = CreateThemeBinding("White", "Gray950")
                });
                style.Setters.Add(new Microsoft.Maui.Controls.Setter {
                    Property = Microsoft.Maui.Controls.TabbedPage.BarTextColorProperty,
                    Value = CreateThemeBinding("Primary", "White")
                });
                style.Setters.Add(new Microsoft.Maui.Controls.Setter {
                    Property = Microsoft.Maui.Controls.TabbedPage.UnselectedTabColorProperty,
                    Value = CreateThemeBinding("Gray200", "Gray950")
                });
                style.Setters.Add(new Microsoft.Maui.Controls.Setter {
                    Property = Microsoft.Maui.Controls.TabbedPage.SelectedTabColorProperty,
                    Value = CreateThemeBinding("Gray950", "Gray200")
                });
                return style;
            }

            private BindingBase CreateThemeBinding(string lightKey, string darkKey) {
                return AppThemeValue.Binding(FindResource(lightKey), FindResource(darkKey));
            }

        }
    }
}
