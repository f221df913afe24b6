/*
 * Builds two Border styles in code the way compiled XAML would. The first is a panel style with
 * fixed padding, a 1-unit stroke, rounded corners, and stroke and background colors that depend on
 * the theme. The second is a padded style based on another style looked up by key. Resources are
 * resolved through StaticResourceExtension and AppThemeBindingExtension. Each extension gets a
 * service provider whose parent chain runs from the target setter or style out to __root.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Xaml.Internals;

namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary : ResourceDictionary
    {
        private sealed partial class StyleBuilder
        {
            internal object CreatePanelBorderStyle()
            {
                // Thickness(10, 0) gives 10 on the left and right and 0 on the top and bottom.
                var style = new Style(typeof(Border));

                // property setters
                style.Setters.Add(new Setter
                {
                    Property = Border.PaddingProperty,
                    Value = new Thickness(10d, 0d)
                });
                style.Setters.Add(new Setter
                {
                    Property = Border.StrokeThicknessProperty,
                    Value = 1d
                });

                // The setter is created before its Value is set so it can be passed as the
                // innermost parent when the theme binding is resolved.
                var strokeSetter = new Setter { Property = Border.StrokeProperty };
                strokeSetter.Value = CreateThemeBinding(strokeSetter, style, "Gray200", "Gray700");
                style.Setters.Add(strokeSetter);

                var backgroundSetter = new Setter { Property = VisualElement.BackgroundColorProperty };
                backgroundSetter.Value = CreateThemeBinding(backgroundSetter, style, "Gray025", "Gray950");
                style.Setters.Add(backgroundSetter);

                style.Setters.Add(new Setter
                {
                    Property = Border.StrokeShapeProperty,
                    Value = new RoundRectangle
                    {
                        CornerRadius = new CornerRadius(10d),
                    }
                });
                return style;
            }

            internal object CreatePaddedBorderStyle()
            {
                // BasedOn is resolved with the style as the nearest parent, and Style.BasedOn as
                // the target property.
                var style = new Style(typeof(Border));

                // property setters
                style.BasedOn = (Style)FindResource(
                    "FormFieldBorderStyle",
                    new object[] { style, __root },
                    typeof(Style).GetProperty(nameof(Style.BasedOn)));
                // Thickness(10, 6) gives 10 horizontally and 6 vertically, and it takes precedence
                // over any Padding setter in the based-on style.
                style.Setters.Add(new Setter
                {
                    Property = Border.PaddingProperty,
                    Value = new Thickness(10d, 6d)
                });
                return style;
            }

            /// <summary>
            /// Looks up both keys with the same parents and the Setter.Value target, then turns
            /// them into a binding that switches between the two values as the app theme changes.
            /// </summary>
            BindingBase CreateThemeBinding(Setter setter, Style style, string lightKey, string darkKey)
            {
                var parents = new object[] { setter, style, __root };
                var valueProperty = typeof(Setter).GetProperty(nameof(Setter.Value));
                var themeBinding = new AppThemeBindingExtension
                {
                    Light = FindResource(lightKey, parents, valueProperty),
                    Dark = FindResource(darkKey, parents, valueProperty),
                };
                // The cast selects the ProvideValue overload that returns a BindingBase.
                return ((IMarkupExtension<BindingBase>)themeBinding).ProvideValue(CreateServiceProvider(parents, valueProperty));
            }

            object FindResource(string key, object[] parents, object targetProperty)
            {
                var resource = new StaticResourceExtension { Key = key };
                return resource.ProvideValue(CreateServiceProvider(parents, targetProperty));
            }

            XamlServiceProvider CreateServiceProvider(object[] parents, object targetProperty)
            {
                // One provider object serves as both the reference provider and the value-target
                // provider.
                var valueTarget = new SimpleValueTargetProvider(parents, targetProperty, new INameScope[] { iNameScope }, dictionary);
                var serviceProvider = new XamlServiceProvider(dictionary);
                serviceProvider.Add(typeof(IReferenceProvider), valueTarget);
                serviceProvider.Add(typeof(IProvideValueTarget), valueTarget);
                return serviceProvider;
            }
        }
    }
}
