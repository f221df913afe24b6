/*
 * Builds two .NET MAUI styles in code: a padded, rounded Border whose stroke and background follow
 * the light or dark app theme, and a BorderlessEntry style based on an existing entry style. Each
 * created object is tagged through VisualDiagnostics with a position in Styles.xaml, so tooling
 * can map it back to the markup. Theme colors and the base style are looked up by key through
 * StaticResourceExtension. That lookup uses a service provider that carries the enclosing objects
 * and the shared dictionary, so every key must already resolve when these methods run.
 */
using System;
#nullable disable
namespace SelvoLio.Resources.Styles
{
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Controls.Internals;
    using Microsoft.Maui.Controls.Shapes;
    using Microsoft.Maui.Controls.Xaml;
    using Microsoft.Maui.Controls.Xaml.Internals;

    public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
    {
        private sealed partial class StyleBuilder
        {
            /// <summary>
            /// Returns a Style for Border with five setters, added in this order: padding, stroke
            /// thickness, theme stroke, theme background and a rounded stroke shape.
            /// </summary>
            internal object CreatePaddedPanelBorderStyle()
            {
                var source = new Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", UriKind.Relative);

                // Tags an object with a source position only when it has none, so a resource
                // returned again by a later lookup keeps its first position.
                void Register(object target, int line, int position)
                {
                    if (VisualDiagnostics.GetSourceInfo(target) == null)
                    {
                        VisualDiagnostics.RegisterSourceInfo(target, source, line, position);
                    }
                }

                // Resolves one key for the Light or Dark property of a theme binding.
                // targetProperty is found by reflection on AppThemeBindingExtension, and parents
                // runs from innermost outward, so the lookup sees the binding, its setter, the
                // style and the root.
                object ProvideResource(string key, object[] parents, string targetProperty, INameScope scope, int line, int position)
                {
                    var extension = new StaticResourceExtension { Key = key };
                    Register(extension, line, position);
                    var services = new XamlServiceProvider(dictionary);
                    var target = new SimpleValueTargetProvider(parents, typeof(AppThemeBindingExtension).GetProperty(targetProperty), new INameScope[] { scope, iNameScope }, dictionary);
                    services.Add(typeof(IReferenceProvider), target);
                    services.Add(typeof(IProvideValueTarget), target);
                    services.Add(typeof(IXmlLineInfoProvider), new XmlLineInfoProvider(new XmlLineInfo(line, position)));
                    // An unknown key fails here, while the style is being built.
                    object value = extension.ProvideValue(services);
                    Register(value, line, position);
                    return value;
                }

                // Nothing is added to the style until the theme resources below are resolved; the
                // bindings, setters and shape made first only receive their source positions for
                // now.
                var style = new Style(typeof(Border));
                Register(style, 1240, 6);

                var strokeBinding = new AppThemeBindingExtension();
                Register(strokeBinding, 1243, 35);
                var strokeSetter = new Setter { Property = Border.StrokeProperty };
                Register(strokeSetter, 1243, 10);

                var backgroundBinding = new AppThemeBindingExtension();
                Register(backgroundBinding, 1244, 44);
                var backgroundSetter = new Setter { Property = VisualElement.BackgroundColorProperty };
                Register(backgroundSetter, 1244, 10);

                var shape = new RoundRectangle();
                Register(shape, 1247, 18);
                var shapeSetter = new Setter { Property = Border.StrokeShapeProperty };
                Register(shapeSetter, 1245, 10);

                INameScope strokeScope = new NameScope();
                INameScope backgroundScope = new NameScope();

                // Thickness with two values sets left and right to 10 and top and bottom to 8.
                var padding = new Setter
                {
                    Property = Border.PaddingProperty,
                    Value = new Thickness(10.0, 8.0),
                };
                Register(padding, 1241, 10);
                style.Setters.Add(padding);

                var strokeThickness = new Setter
                {
                    Property = Border.StrokeThicknessProperty,
                    Value = 1.0,
                };
                Register(strokeThickness, 1242, 10);
                style.Setters.Add(strokeThickness);

                // Light and Dark are resolved separately against the same parents chain and name
                // scope. The value built from both becomes the Value of the Stroke setter that is
                // added to the style; the background below repeats these steps with its own keys.
                object strokeLight = ProvideResource("Gray200", new object[] { strokeBinding, strokeSetter, style, __root }, "Light", strokeScope, 1243, 35);
                strokeBinding.Light = strokeLight;
                object strokeDark = ProvideResource("Gray700", new object[] { strokeBinding, strokeSetter, style, __root }, "Dark", strokeScope, 1243, 35);
                strokeBinding.Dark = strokeDark;
                var stroke = AppThemeValue.Binding(strokeLight, strokeDark);
                Register(stroke, 1243, 35);
                strokeSetter.Value = stroke;
                var strokeStyleSetter = new Setter
                {
                    Property = Border.StrokeProperty,
                    Value = stroke,
                };
                Register(strokeStyleSetter, 1243, 10);
                style.Setters.Add(strokeStyleSetter);

                object backgroundLight = ProvideResource("Gray025", new object[] { backgroundBinding, backgroundSetter, style, __root }, "Light", backgroundScope, 1244, 44);
                backgroundBinding.Light = backgroundLight;
                object backgroundDark = ProvideResource("Gray950", new object[] { backgroundBinding, backgroundSetter, style, __root }, "Dark", backgroundScope, 1244, 44);
                backgroundBinding.Dark = backgroundDark;
                var background = AppThemeValue.Binding(backgroundLight, backgroundDark);
                Register(background, 1244, 44);
                backgroundSetter.Value = background;
                var backgroundStyleSetter = new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = background,
                };
                Register(backgroundStyleSetter, 1244, 10);
                style.Setters.Add(backgroundStyleSetter);

                // A single radius rounds all four corners by 10.
                shape.CornerRadius = new CornerRadius(10.0);
                shapeSetter.Value = shape;
                var shapeStyleSetter = new Setter
                {
                    Property = Border.StrokeShapeProperty,
                    Value = shape,
                };
                Register(shapeStyleSetter, 1245, 10);
                style.Setters.Add(shapeStyleSetter);

                return style;
            }

            /// <summary>
            /// Returns a style for BorderlessEntry whose only content is a BasedOn link to the
            /// resource keyed EntryFieldStyle, so it takes on that style's setters.
            /// </summary>
            internal object CreateBorderlessEntryStyle()
            {
                var source = new Uri(@"Resources\Styles\Styles.xaml;assembly=RenriLia.Kiosk", UriKind.Relative);

                var basedOnExtension = new StaticResourceExtension { Key = "EntryFieldStyle" };
                VisualDiagnostics.RegisterSourceInfo(basedOnExtension, source, 1255, 9);
                var style = new Style(typeof(global::SelvoLio.Controls.BorderlessEntry));
                VisualDiagnostics.RegisterSourceInfo(style, source, 1253, 6);

                INameScope scope = new NameScope();
                var services = new XamlServiceProvider(dictionary);
                // The provider names Style.BasedOn as the target property and the new style and
                // root as parents, so the lookup runs in the context of the BasedOn assignment.
                var target = new SimpleValueTargetProvider(new object[] { style, __root }, typeof(Style).GetProperty("BasedOn"), new INameScope[] { scope, iNameScope }, dictionary);
                services.Add(typeof(IReferenceProvider), target);
                services.Add(typeof(IProvideValueTarget), target);
                services.Add(typeof(IXmlLineInfoProvider), new XmlLineInfoProvider(new XmlLineInfo(1255, 9)));

                object basedOn = basedOnExtension.ProvideValue(services);
                // The base style is a shared resource, so its source position is set only if no
                // earlier lookup already tagged it.
                if (VisualDiagnostics.GetSourceInfo(basedOn) == null)
                {
                    VisualDiagnostics.RegisterSourceInfo(basedOn, source, 1255, 9);
                }
                // The cast throws if the resource under that key is not a Style.
                style.BasedOn = (Style)basedOn;
                return style;
            }
        }
    }
}
