using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views {

    public partial class BOGroupLaunchView : ContentPage {
        private sealed partial class bks
        {
            internal object CreateTitleLabelStyle()
            {
                Style titleStyle = new Style(typeof(Label));

                titleStyle.Setters.Add(new Setter
                {
                    Property = Label.FontFamilyProperty,
                    Value = "NunitoRegular",
                });

                global::Microsoft.Maui.Controls.BindingBase textColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["Gray900"],
                    Dark = (Color)__root.Resources["White"],
                });
                titleStyle.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = textColor,
                });

                titleStyle.Setters.Add(new Setter
                {
                    Property = Label.FontAttributesProperty,
                    Value = FontAttributes.Bold,
                });
                titleStyle.Setters.Add(new Setter
                {
                    Property = Label.HorizontalTextAlignmentProperty,
                    Value = TextAlignment.Center,
                });
                titleStyle.Setters.Add(new Setter
                {
                    Property = Label.VerticalTextAlignmentProperty,
                    Value = TextAlignment.Center,
                });

                double fontSize = new OnIdiom<double>
                {
                    Default = double0,
                    Phone = double2,
                    Tablet = double0,
                };
                titleStyle.Setters.Add(new Setter
                {
                    Property = Label.FontSizeProperty,
                    Value = fontSize,
                });

                return titleStyle;
            }
        }
    }
}
