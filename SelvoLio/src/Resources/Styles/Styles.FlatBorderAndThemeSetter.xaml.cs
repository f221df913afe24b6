/*
 * Builds a theme-aware Border style inside a partial resource dictionary. The style builder asks
 * CreateThemeSetter for setters whose values are AppThemeBindingExtension results, while the other
 * setters hold fixed values. Each theme setter resolves its light and dark keys through
 * FindStaticResource and then evaluates the binding against SetterValueTarget, which reports that
 * setter as the target.
 */
using System.CodeDom.Compiler;
using global::Microsoft.Maui.Controls;
using global::Microsoft.Maui.Controls.Shapes;
using global::Microsoft.Maui.Controls.Xaml;
using global::Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;
namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary : ResourceDictionary
    {
        private Style CreateFlatBorderStyle()
        {
            var style = new Style(typeof(Border));
            // The light and dark keys are the same here, so the stroke color does not follow the
            // theme.
            style.Setters.Add(CreateThemeSetter(Border.StrokeProperty, "Gray200", "Gray200"));
            style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new RoundRectangle { CornerRadius = new CornerRadius(8) } });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
            style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 0d });
            style.Setters.Add(CreateThemeSetter(VisualElement.BackgroundColorProperty, "White", "Black"));
            return style;
        }

        private Setter CreateThemeSetter(BindableProperty property, string lightKey, string darkKey)
        {
            var setter = new Setter { Property = property };
            var themeBinding = new AppThemeBindingExtension
            {
                Light = FindStaticResource(lightKey),
                Dark = FindStaticResource(darkKey)
            };
            // The extension receives the setter and its property as its target, and the result
            // becomes the setter's value.
            setter.Value = themeBinding.ProvideValue(new SetterValueTarget(setter));
            return setter;
        }


        private sealed class SetterValueTarget : IServiceProvider, IProvideValueTarget
        {
            private readonly Setter setter;

            public SetterValueTarget(Setter setter)
            {
                this.setter = setter;
            }

            public object TargetObject => setter;

            public object TargetProperty => setter.Property;

            public object GetService(Type serviceType)
            {
                // Only IProvideValueTarget is answered; any other requested service yields null.
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
