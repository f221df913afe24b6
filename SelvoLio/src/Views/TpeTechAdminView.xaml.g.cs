#nullable enable
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class TpeTechAdminView : ContentPage
    {
        private sealed partial class btc
        {
            internal object Setter_0_Value_Factory_0()
            {
                var border_controlTemplate = new Style(typeof(Border));
                border_controlTemplate.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(6d) });
                border_controlTemplate.Setters.Add(new Setter { Property = Border.PaddingProperty, Value = new Thickness(6d) });
                border_controlTemplate.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });

                var border_strokeshape = new RoundRectangle { CornerRadius = new CornerRadius(12d) };
                border_controlTemplate.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = border_strokeshape });

                var white = (Color)__root.Resources["White"];
                var black = (Color)__root.Resources["Black"];
                var border_backgroundcolor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = white, Dark = black });
                border_controlTemplate.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = border_backgroundcolor });

                border_controlTemplate.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = new BrushTypeConverter().ConvertFromInvariantString("#E5E5E5") as Brush });
                return border_controlTemplate;
            }

            internal object Setter_0_Value_Factory_1()
            {
                var label_controlTemplate = new Style(typeof(Label));
                label_controlTemplate.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
                label_controlTemplate.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
                label_controlTemplate.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
                label_controlTemplate.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.MiddleTruncation });
                label_controlTemplate.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });

                var white = (Color)__root.Resources["White"];
                var black = (Color)__root.Resources["Black"];
                var label_textcolor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = black, Dark = white });
                label_controlTemplate.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = label_textcolor });

                double label_fontsize = new OnIdiom<double> { Default = double2, Phone = double1, Tablet = double2 };
                label_controlTemplate.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = label_fontsize });
                return label_controlTemplate;
            }

            internal object Setter_0_Value_Factory_2()
            {
                var grid_controlTemplate = new Style(typeof(Grid));

                var gray025 = (Color)__root.Resources["Gray025"];
                var gray600 = (Color)__root.Resources["Gray600"];
                var grid_backgroundcolor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray025, Dark = gray600 });
                grid_controlTemplate.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = grid_backgroundcolor });

                grid_controlTemplate.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
                grid_controlTemplate.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
                return grid_controlTemplate;
            }
        }
    }
}
