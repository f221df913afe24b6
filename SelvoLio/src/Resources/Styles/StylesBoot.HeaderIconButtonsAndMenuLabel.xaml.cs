/*
 * Builds three style objects for a resource dictionary. Two are Button styles that each put a
 * 36-unit font icon into ImageSource, with the icon colored by app theme. The third is a Label
 * style for bold, vertically centered text placed in a grid cell, with a font size chosen by
 * device idiom. Each method creates its objects first, then fills them in order. It resolves every
 * static resource key through a service provider that exposes the chain of parent objects and name
 * scopes. It then returns the finished Style typed as object. All three pass the shared members
 * jqv, __root and iNameScope unchanged into every lookup.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Resources.Styles
{
    public partial class StylesBootDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
    {
        private sealed partial class gp
        {
            /// <summary>
            /// Builds a Button style that inherits from HeaderButtonStyle and has one setter, which
            /// puts a themed glyph taken from the IconSettings resource into ImageSource. The
            /// result is returned as object, so a caller must cast it to Style before using it as
            /// one.
            /// </summary>
            internal object jrc()
            {
                // Resolves the glyph text. Its Key is assigned further down, and ProvideValue runs
                // only after the service provider around it is complete.
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension a = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                // Records the object's position in the XAML file for visual diagnostics. This does
                // not change how the style behaves.
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(a, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 106, 21);
                // Its Light and Dark strings are set below, but the color that reaches the icon
                // comes from the separate AppThemeBinding k.
                global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension b = new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(b, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 108, 21);
                // This is a single icon instance, so every Button that takes this style gets this
                // same FontImageSource object as its ImageSource.
                global::Microsoft.Maui.Controls.FontImageSource c = new global::Microsoft.Maui.Controls.FontImageSource();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(c, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 104, 18);
                // Setter d describes the ImageSource assignment and sits in the parent chain
                // handed to the glyph lookup. The setter added to the style is l.
                global::Microsoft.Maui.Controls.Setter d = new global::Microsoft.Maui.Controls.Setter();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(d, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 102, 10);
                // The target type Button fixes which element type this style is meant for.
                global::Microsoft.Maui.Controls.Style e = new global::Microsoft.Maui.Controls.Style(typeof (global::Microsoft.Maui.Controls.Button));
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(e, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 98, 6);
                _ = new global::Microsoft.Maui.Controls.Internals.NameScope();
                // Scope f is attached to the icon and listed first in the lookup's scope array, so
                // names are searched in the icon's scope before the shared iNameScope.
                global::Microsoft.Maui.Controls.Internals.INameScope f = new global::Microsoft.Maui.Controls.Internals.NameScope();
                ((global::Microsoft.Maui.Controls.Element)c).transientNamescope = (global::Microsoft.Maui.Controls.Internals.INameScope)f;
                // The base style is resolved by key when the style is applied, not here. A later
                // change to HeaderButtonStyle in a reachable dictionary therefore carries into
                // this style.
                e.BaseResourceKey = "HeaderButtonStyle";
                d.Property = global::Microsoft.Maui.Controls.Button.ImageSourceProperty;
                ((global::Microsoft.Maui.Controls.BindableObject)c).SetValue(global::Microsoft.Maui.Controls.FontImageSource.FontFamilyProperty, "MaterialIcons");
                // The key must be assigned before the lookup below runs, because ProvideValue
                // reads it at that moment.
                a.Key = "IconSettings";
                // The three services added next are what the static resource lookup queries while
                // it searches for the key.
                global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider g = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider((object)jqv);
                // The parent chain runs innermost first: icon, setter, style, then __root.
                // GlyphProperty is the target property, and the lookup walks this chain looking
                // for a dictionary that holds the key.
                global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider h = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new global::System.Object[]{c, d, e, __root}, (object)global::Microsoft.Maui.Controls.FontImageSource.GlyphProperty, new global::Microsoft.Maui.Controls.Internals.INameScope[]{f, iNameScope}, (object)jqv);
                g.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), (object)h);
                g.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), (object)h);
                // Line info lets a failing lookup report the XAML position of the reference in its
                // error.
                g.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), (object)new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(106, 21)));
                // Returns the value stored under IconSettings. It throws if neither the parent
                // chain nor the application resources hold that key.
                global::System.Object i = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)a).ProvideValue((global::System.IServiceProvider)g);
                // The position is registered only if the returned value has none yet, because a
                // shared resource value may already carry the position where it was declared.
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(i) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(i, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 106, 21);
                }
                ((global::Microsoft.Maui.Controls.BindableObject)c).SetValue(global::Microsoft.Maui.Controls.FontImageSource.GlyphProperty, i);
                ((global::Microsoft.Maui.Controls.BindableObject)c).SetValue(global::Microsoft.Maui.Controls.FontImageSource.SizeProperty, 36d);
                b.Light = "Black";
                b.Dark = "White";
                // In the light theme the icon is Black and in the dark theme it is White. The
                // binding re-evaluates when the app theme changes, so a running app recolors the
                // icon without rebuilding the style.
                global::Microsoft.Maui.Controls.AppThemeBinding k = new global::Microsoft.Maui.Controls.AppThemeBinding()
                {
                    Light = global::Microsoft.Maui.Graphics.Colors.Black
                    , Dark = global::Microsoft.Maui.Graphics.Colors.White
                };
                // Same conditional registration as for the looked-up glyph, so a position the
                // binding already holds is kept.
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(k) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(k, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 108, 21);
                }
                ((global::Microsoft.Maui.Controls.BindableObject)c).SetBinding(global::Microsoft.Maui.Controls.FontImageSource.ColorProperty, (global::Microsoft.Maui.Controls.BindingBase)k);
                // d gets the same icon so that it mirrors the setter that is actually added.
                d.Value = c;
                // This is the setter that reaches the style: ImageSource becomes icon c, with its
                // glyph, size 36 and themed color already in place.
                global::Microsoft.Maui.Controls.Setter l = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Button.ImageSourceProperty
                    , Value = c
                };
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(l) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(l, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 102, 10);
                }
                // This is the only setter here; every other button property comes from the base
                // style.
                e.Setters.Add(l);
                // The style is returned unsealed. It is first attached to a control when a caller
                // applies it.
                return e;
            }

            /// <summary>
            /// Builds the second icon Button style in exactly the same steps as the previous
            /// method, except that the glyph key is IconPower and the diagnostic positions differ.
            /// A change to one of the two methods does not carry over to the other, so any shared
            /// detail such as size or colors must be edited in both.
            /// </summary>
            internal object jrd()
            {
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension a = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(a, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 122, 21);
                global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension b = new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(b, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 124, 21);
                // This is a separate FontImageSource from the one in the previous method, so the
                // two styles never share an icon object.
                global::Microsoft.Maui.Controls.FontImageSource c = new global::Microsoft.Maui.Controls.FontImageSource();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(c, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 120, 18);
                global::Microsoft.Maui.Controls.Setter d = new global::Microsoft.Maui.Controls.Setter();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(d, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 118, 10);
                global::Microsoft.Maui.Controls.Style e = new global::Microsoft.Maui.Controls.Style(typeof (global::Microsoft.Maui.Controls.Button));
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(e, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 114, 6);
                _ = new global::Microsoft.Maui.Controls.Internals.NameScope();
                global::Microsoft.Maui.Controls.Internals.INameScope f = new global::Microsoft.Maui.Controls.Internals.NameScope();
                ((global::Microsoft.Maui.Controls.Element)c).transientNamescope = (global::Microsoft.Maui.Controls.Internals.INameScope)f;
                // It shares the HeaderButtonStyle base with the previous style, so the two differ
                // only in their glyph.
                e.BaseResourceKey = "HeaderButtonStyle";
                d.Property = global::Microsoft.Maui.Controls.Button.ImageSourceProperty;
                ((global::Microsoft.Maui.Controls.BindableObject)c).SetValue(global::Microsoft.Maui.Controls.FontImageSource.FontFamilyProperty, "MaterialIcons");
                // It throws at lookup time if IconPower is missing, just as the other icon key
                // does.
                a.Key = "IconPower";
                global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider g = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider((object)jqv);
                // The parent chain and scope order match the previous method: icon first, then
                // setter, style and __root.
                global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider h = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new global::System.Object[]{c, d, e, __root}, (object)global::Microsoft.Maui.Controls.FontImageSource.GlyphProperty, new global::Microsoft.Maui.Controls.Internals.INameScope[]{f, iNameScope}, (object)jqv);
                g.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), (object)h);
                g.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), (object)h);
                g.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), (object)new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(122, 21)));
                // The glyph value is resolved before Size and Color are set on the icon. That
                // order only matters for diagnostics, since these properties are independent.
                global::System.Object i = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)a).ProvideValue((global::System.IServiceProvider)g);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(i) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(i, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 122, 21);
                }
                ((global::Microsoft.Maui.Controls.BindableObject)c).SetValue(global::Microsoft.Maui.Controls.FontImageSource.GlyphProperty, i);
                ((global::Microsoft.Maui.Controls.BindableObject)c).SetValue(global::Microsoft.Maui.Controls.FontImageSource.SizeProperty, 36d);
                b.Light = "Black";
                b.Dark = "White";
                // Black in the light theme and White in the dark theme, the same pair as the other
                // icon style.
                global::Microsoft.Maui.Controls.AppThemeBinding k = new global::Microsoft.Maui.Controls.AppThemeBinding()
                {
                    Light = global::Microsoft.Maui.Graphics.Colors.Black
                    , Dark = global::Microsoft.Maui.Graphics.Colors.White
                };
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(k) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(k, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 124, 21);
                }
                ((global::Microsoft.Maui.Controls.BindableObject)c).SetBinding(global::Microsoft.Maui.Controls.FontImageSource.ColorProperty, (global::Microsoft.Maui.Controls.BindingBase)k);
                d.Value = c;
                // This setter carries the IconPower icon into ImageSource for every button using
                // this style.
                global::Microsoft.Maui.Controls.Setter l = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Button.ImageSourceProperty
                    , Value = c
                };
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(l) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(l, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 118, 10);
                }
                // This is the only setter here; the rest of the button comes from
                // HeaderButtonStyle.
                e.Setters.Add(l);
                return e;
            }

            /// <summary>
            /// Builds a Label style with six setters, added in this order: font family from
            /// DefaultFontFamily, Grid.Row 0, Grid.Column 1, bold text, vertical centering, and a
            /// font size chosen by device idiom. It sets no base key, so it inherits nothing from
            /// another style.
            /// </summary>
            internal object jre()
            {
                // Resolves the font family name held under DefaultFontFamily.
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension a = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(a, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 131, 39);
                global::Microsoft.Maui.Controls.Setter b = new global::Microsoft.Maui.Controls.Setter();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(b, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 131, 10);
                // c and d resolve the two candidate font sizes, FontSizeMedium and FontSizeNormal.
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension c = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(c, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 136, 37);
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension d = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(d, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 136, 37);
                // e chooses between those two values according to the device idiom at lookup time.
                global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension e = new global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(e, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 136, 37);
                // Setter f is the FontSize assignment and sits in the parent chain of all three
                // size lookups.
                global::Microsoft.Maui.Controls.Setter f = new global::Microsoft.Maui.Controls.Setter();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(f, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 136, 10);
                global::Microsoft.Maui.Controls.Style g = new global::Microsoft.Maui.Controls.Style(typeof (global::Microsoft.Maui.Controls.Label));
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(g, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 130, 6);
                _ = new global::Microsoft.Maui.Controls.Internals.NameScope();
                // Scope h serves the font family lookup, and scope i serves the three font size
                // lookups.
                global::Microsoft.Maui.Controls.Internals.INameScope h = new global::Microsoft.Maui.Controls.Internals.NameScope();
                _ = new global::Microsoft.Maui.Controls.Internals.NameScope();
                _ = new global::Microsoft.Maui.Controls.Internals.NameScope();
                _ = new global::Microsoft.Maui.Controls.Internals.NameScope();
                _ = new global::Microsoft.Maui.Controls.Internals.NameScope();
                global::Microsoft.Maui.Controls.Internals.INameScope i = new global::Microsoft.Maui.Controls.Internals.NameScope();
                b.Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty;
                a.Key = "DefaultFontFamily";
                global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider k = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider((object)jqv);
                // The target here is Setter.Value rather than a bindable property. The parent
                // chain is setter b, style g, then __root.
                global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider l = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new global::System.Object[]{b, g, __root}, (object)typeof (global::Microsoft.Maui.Controls.Setter).GetProperty("Value"), new global::Microsoft.Maui.Controls.Internals.INameScope[]{h, iNameScope}, (object)jqv);
                k.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), (object)l);
                k.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), (object)l);
                k.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), (object)new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(131, 39)));
                // It throws if DefaultFontFamily cannot be found in the parent chain or in the
                // application resources.
                global::System.Object m = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)a).ProvideValue((global::System.IServiceProvider)k);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(m) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(m, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 131, 39);
                }
                b.Value = m;
                // This setter carries the resolved family name into Label.FontFamily.
                global::Microsoft.Maui.Controls.Setter n = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty
                    , Value = m
                };
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(n) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(n, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 131, 10);
                }
                g.Setters.Add(n);
                // Row and Column are grid attached properties. On a Label inside a Grid they place
                // it in row index 0 and column index 1, which is the first row and second column.
                // On a Label outside a Grid they are stored but do not affect layout.
                global::Microsoft.Maui.Controls.Setter o = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Grid.RowProperty
                    , Value = 0
                };
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(o) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(o, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 132, 10);
                }
                g.Setters.Add(o);
                global::Microsoft.Maui.Controls.Setter p = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Grid.ColumnProperty
                    , Value = 1
                };
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(p) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(p, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 133, 10);
                }
                g.Setters.Add(p);
                // This setter makes the text bold.
                global::Microsoft.Maui.Controls.Setter q = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontAttributesProperty
                    , Value = global::Microsoft.Maui.Controls.FontAttributes.Bold
                };
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(q) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(q, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 134, 10);
                }
                g.Setters.Add(q);
                // This setter centers the text vertically within the label's height.
                global::Microsoft.Maui.Controls.Setter r = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty
                    , Value = global::Microsoft.Maui.TextAlignment.Center
                };
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(r) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(r, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 135, 10);
                }
                g.Setters.Add(r);
                f.Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty;
                // Both size keys are resolved here, so both must exist even though a given device
                // uses only one of them.
                c.Key = "FontSizeMedium";
                global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider s = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider((object)jqv);
                // The target is OnIdiomExtension.Default, with e as the innermost parent, followed
                // by setter f, style g and __root.
                global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider t = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new global::System.Object[]{e, f, g, __root}, (object)typeof (global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension).GetProperty("Default"), new global::Microsoft.Maui.Controls.Internals.INameScope[]{i, iNameScope}, (object)jqv);
                s.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), (object)t);
                s.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), (object)t);
                s.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), (object)new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(136, 37)));
                global::System.Object u = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)c).ProvideValue((global::System.IServiceProvider)s);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(u) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(u, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 136, 37);
                }
                // Default is the value used for any idiom that has no specific value set.
                e.Default = u;
                d.Key = "FontSizeNormal";
                global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider v = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider((object)jqv);
                // The target is OnIdiomExtension.Phone, with the same parent chain and scopes as
                // the Default lookup.
                global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider w = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new global::System.Object[]{e, f, g, __root}, (object)typeof (global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension).GetProperty("Phone"), new global::Microsoft.Maui.Controls.Internals.INameScope[]{i, iNameScope}, (object)jqv);
                v.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), (object)w);
                v.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), (object)w);
                v.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), (object)new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(136, 37)));
                global::System.Object x = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)d).ProvideValue((global::System.IServiceProvider)v);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(x) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(x, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 136, 37);
                }
                // Phone is the only idiom-specific value set on e.
                e.Phone = x;
                global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider y = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider((object)jqv);
                // The idiom choice is made for Setter.Value, so its parents are setter f, style g
                // and __root, without e.
                global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider z = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new global::System.Object[]{f, g, __root}, (object)typeof (global::Microsoft.Maui.Controls.Setter).GetProperty("Value"), new global::Microsoft.Maui.Controls.Internals.INameScope[]{i, iNameScope}, (object)jqv);
                y.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), (object)z);
                y.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), (object)z);
                y.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), (object)new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(136, 37)));
                // For example, on a phone the result is the FontSizeNormal value. On a tablet or
                // desktop, where no specific value is set, it falls back to Default and gives the
                // FontSizeMedium value.
                global::System.Object aa = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)e).ProvideValue((global::System.IServiceProvider)y);
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(aa) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(aa, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 136, 37);
                }
                f.Value = aa;
                // The idiom has already been decided at this point, so the setter holds a fixed
                // size rather than reacting to later device changes.
                global::Microsoft.Maui.Controls.Setter ab = new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty
                    , Value = aa
                };
                if (global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(ab) == null)
                {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(ab, new global::System.Uri("Resources\\Styles\\StylesBoot.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 136, 10);
                }
                // The FontSize setter is added last. Setters for distinct properties do not depend
                // on this order.
                g.Setters.Add(ab);
                // The finished Label style is returned as object, just like the two Button styles.
                return g;
            }
        }
    }
}
