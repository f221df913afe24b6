using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
    {
        internal object CreatePaddedCardBorderStyle()
        {
            var style = new Style(typeof(Border));
            style.Setters.Add(new Setter
            {
                Property = View.MarginProperty,
                Value = new Thickness(6),
            });
            style.Setters.Add(new Setter
            {
                Property = Border.PaddingProperty,
                Value = new Thickness(6),
            });
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeThicknessProperty,
                Value = 1d,
            });
            var shape = new RoundRectangle();
            shape.SetValue(RoundRectangle.CornerRadiusProperty, new CornerRadius(12));
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeShapeProperty,
                Value = shape,
            });
            var background = new Setter { Property = VisualElement.BackgroundColorProperty };
            background.Value = ThemeValue(background, "White", "Black");
            style.Setters.Add(background);
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeProperty,
                Value = new BrushTypeConverter().ConvertFromInvariantString("#E5E5E5") as Brush,
            });
            return style;
        }

        internal object CreateFieldBorderStyle()
        {
            var style = new Style(typeof(Border));
            style.Setters.Add(new Setter
            {
                Property = View.MarginProperty,
                Value = new Thickness(6, 0, 6, 0),
            });
            style.Setters.Add(new Setter
            {
                Property = VisualElement.HeightRequestProperty,
                Value = 54d,
            });
            var stroke = new Setter { Property = Border.StrokeProperty };
            stroke.Value = ThemeValue(stroke, "Gray200", "Gray200");
            style.Setters.Add(stroke);
            var shape = new RoundRectangle();
            shape.SetValue(RoundRectangle.CornerRadiusProperty, new CornerRadius(10));
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeShapeProperty,
                Value = shape,
            });
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeThicknessProperty,
                Value = 1d,
            });
            var background = new Setter { Property = VisualElement.BackgroundColorProperty };
            background.Value = ThemeValue(background, "White", "Black");
            style.Setters.Add(background);
            return style;
        }

        BindingBase ThemeValue(Setter setter, string lightKey, string darkKey)
        {
            var extension = new AppThemeBindingExtension
            {
                Light = FindResource(lightKey),
                Dark = FindResource(darkKey),
            };
            return ((IMarkupExtension<BindingBase>)extension).ProvideValue(new SetterTarget(setter));
        }


        sealed class SetterTarget : IServiceProvider, IProvideValueTarget
        {
            public SetterTarget(Setter setter)
            {
                TargetObject = setter;
            }

            public object TargetObject { get; }

            public object TargetProperty => null;

            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
