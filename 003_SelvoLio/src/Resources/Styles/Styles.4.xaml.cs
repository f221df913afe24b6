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
        private Style CreateBorderStyle()
        {
            var style = new Style(typeof(Border));
            // Both themes name the same key, so the outline stays the same grey in light and dark.
            style.Setters.Add(CreateThemeSetter(Border.StrokeProperty, "Gray200", "Gray200"));
            style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new RoundRectangle { CornerRadius = new CornerRadius(8) } });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
            // With zero stroke thickness the outline and corner shape set above have no visible
            // stroke.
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
            // The binding extension asks its service provider for IProvideValueTarget, so this
            // wrapper presents the setter as the target and its property as the bound property.
            setter.Value = themeBinding.ProvideValue(new SetterValueTarget(setter));
            return setter;
        }

        /// <summary>
        /// Looks in this dictionary first, then in the application's resources, so local keys
        /// shadow app-wide ones with the same name.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (TryGetValue(key, out object value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // A missing key fails the whole style build instead of leaving a null colour in the
            // theme binding.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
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
                // Only IProvideValueTarget is served; any other service request gets null.
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
