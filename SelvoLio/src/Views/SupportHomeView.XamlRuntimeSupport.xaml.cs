/*
 * Builds the support home page from its XAML at run time and supplies the typed bindings, resource
 * factories and per-build state used while it is built. InitializeComponentRuntime hands the page
 * to the MAUI XAML loader, and __GetXamlFilePath maps the page type to its embedded markup path
 * through assembly attributes. Each __SetBinding method turns a BindingExtension from the markup
 * into a TypedBinding that reads a SupportHomeViewModel or ApplicationObject member through a
 * strongly typed delegate rather than a string path. ResourceFactories creates the page's
 * converter, colours and styles, tagging each object with its markup position through
 * VisualDiagnostics so tooling can map live objects back to the XAML. ComponentState holds the
 * root page, its resource dictionary, its name scope and some numeric values for one build.
 */
namespace SelvoLio.Views {
    using System.Reflection;
    using System.CodeDom.Compiler;
    using System;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Controls.Xaml;
    using Microsoft.Maui.Controls.Internals;
    #pragma warning disable
    
    
    public partial class SupportHomeView : global::Microsoft.Maui.Controls.ContentPage {
        
        /// <summary>
        /// Loads the page's markup at run time. LoadFromXaml finds the XAML resource registered for
        /// SupportHomeView and applies it to this instance, creating child elements, resources and
        /// bindings. It must run before any code reads named elements or bindings from the page,
        /// because those objects do not exist until it does.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        private void InitializeComponentRuntime() {
            global::Microsoft.Maui.Controls.Xaml.Extensions.LoadFromXaml<global::SelvoLio.Views.SupportHomeView>(this, typeof(global::SelvoLio.Views.SupportHomeView));
        }
        
        /// <summary>
        /// Walks every XamlResourceIdAttribute declared on the type's assembly and returns the Path
        /// of the first one whose Type is exactly the given type. A subclass does not match,
        /// because the comparison is Type equality and not assignability. Returns null when no
        /// attribute matches, so callers must handle a page with no mapping. A null type throws at
        /// type.Assembly before the loop runs.
        /// </summary>
        internal static string __GetXamlFilePath(global::System.Type type) {
            foreach (global::Microsoft.Maui.Controls.Xaml.XamlResourceIdAttribute attribute in global::System.Reflection.CustomAttributeExtensions.GetCustomAttributes<global::Microsoft.Maui.Controls.Xaml.XamlResourceIdAttribute>(type.Assembly)) {
                if (attribute.Type == type) {
                    return attribute.Path;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Builds a binding to GoBackwardCommand. The getter returns the command paired with true,
        /// which TypedBinding reads as a successful lookup. The null setter means a change on the
        /// target is never written back. The single handler pair (source =&gt; source,
        /// "GoBackwardCommand") makes the binding watch the view model for PropertyChanged with
        /// that name and re-run the getter when it fires. The extension parameter is not read, so
        /// any Source or Converter set in the markup does not reach this binding.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase __SetBinding0(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, global::System.ValueTuple<global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand, bool>> getter = (source => {
                return new global::System.ValueTuple<global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand, bool>(source.GoBackwardCommand, true);
            });
            System.Action<global::SelvoLio.ViewModels.SupportHomeViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand> setter = null;
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.SupportHomeViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, object>, string>[] {
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, object>, string>(source => source, "GoBackwardCommand")});
        }
        
        /// <summary>
        /// Binding for IsViewModelNameVisible. Unlike the command bindings it supplies a setter, so
        /// when the binding mode lets the target push values back, the new bool is assigned to
        /// source.IsViewModelNameVisible. Reading works as in the other bindings: the getter
        /// returns the current flag with true, and the handler re-reads it when the view model
        /// raises PropertyChanged for that name. No setting is taken from the extension.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase __SetBinding1(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, global::System.ValueTuple<bool, bool>> getter = (source => {
                return new global::System.ValueTuple<bool, bool>(source.IsViewModelNameVisible, true);
            });
            System.Action<global::SelvoLio.ViewModels.SupportHomeViewModel, bool> setter = ((source, value) => {
                source.IsViewModelNameVisible = value;
            });
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.SupportHomeViewModel, bool>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, object>, string>[] {
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, object>, string>(source => source, "IsViewModelNameVisible")});
        }
        
        /// <summary>
        /// Read-only string binding to ViewModelName with a null setter, so the target can show the
        /// name but never change it. A null name is passed through as the bound value, because the
        /// getter still reports success with true. The binding refreshes when PropertyChanged names
        /// ViewModelName.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase __SetBinding2(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, global::System.ValueTuple<string, bool>> getter = (source => {
                return new global::System.ValueTuple<string, bool>(source.ViewModelName, true);
            });
            System.Action<global::SelvoLio.ViewModels.SupportHomeViewModel, string> setter = null;
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.SupportHomeViewModel, string>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, object>, string>[] {
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, object>, string>(source => source, "ViewModelName")});
        }
        
        /// <summary>
        /// Binding to DisplayViewModelNameCommand, typed as IRelayCommand rather than the
        /// IAsyncRelayCommand used for GoBackwardCommand. The second type argument of TypedBinding
        /// must match the property's declared type for the getter to compile.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase __SetBinding3(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, global::System.ValueTuple<global::CommunityToolkit.Mvvm.Input.IRelayCommand, bool>> getter = (source => {
                return new global::System.ValueTuple<global::CommunityToolkit.Mvvm.Input.IRelayCommand, bool>(source.DisplayViewModelNameCommand, true);
            });
            System.Action<global::SelvoLio.ViewModels.SupportHomeViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand> setter = null;
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.SupportHomeViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, object>, string>[] {
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, object>, string>(source => source, "DisplayViewModelNameCommand")});
        }
        
        /// <summary>
        /// Binding to GotoAppCommand and the only view-model binding that carries the extension's
        /// Source. The getter types that source as SupportHomeViewModel, so whatever Source names
        /// in the markup must resolve to such a view model for the command lookup to succeed.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase __SetBinding4(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, global::System.ValueTuple<global::CommunityToolkit.Mvvm.Input.IRelayCommand, bool>> getter = (source => {
                return new global::System.ValueTuple<global::CommunityToolkit.Mvvm.Input.IRelayCommand, bool>(source.GotoAppCommand, true);
            });
            System.Action<global::SelvoLio.ViewModels.SupportHomeViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand> setter = null;
            global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.SupportHomeViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand> binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.SupportHomeViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, object>, string>[] {
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, object>, string>(source => source, "GotoAppCommand")});
            // TypedBinding's constructor takes no source, so Source is copied afterwards. Without
            // it the command would be looked up on the target's own BindingContext.
            binding.Source = extension.Source;
            return binding;
        }
        
        /// <summary>
        /// Binds to the ApplicationObject itself: the getter returns the source unchanged. The
        /// handler array is empty, so no PropertyChanged subscription is made, and the target
        /// updates only when the binding context itself is replaced, not when one of the object's
        /// properties changes.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase __SetBinding5(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            System.Func<global::SelvoLio.Views.ApplicationObject, global::System.ValueTuple<global::SelvoLio.Views.ApplicationObject, bool>> getter = (source => {
                return new global::System.ValueTuple<global::SelvoLio.Views.ApplicationObject, bool>(source, true);
            });
            System.Action<global::SelvoLio.Views.ApplicationObject, global::SelvoLio.Views.ApplicationObject> setter = null;
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.Views.ApplicationObject, global::SelvoLio.Views.ApplicationObject>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.Views.ApplicationObject, object>, string>[] {
                    });
        }
        
        /// <summary>
        /// Read-only binding to ApplicationObject.Image, a string, refreshed when PropertyChanged
        /// names Image.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase __SetBinding6(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            System.Func<global::SelvoLio.Views.ApplicationObject, global::System.ValueTuple<string, bool>> getter = (source => {
                return new global::System.ValueTuple<string, bool>(source.Image, true);
            });
            System.Action<global::SelvoLio.Views.ApplicationObject, string> setter = null;
            global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.Views.ApplicationObject, string> binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.Views.ApplicationObject, string>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.Views.ApplicationObject, object>, string>[] {
                        new global::System.Tuple<global::System.Func<global::SelvoLio.Views.ApplicationObject, object>, string>(source => source, "Image")});
            // Carries the markup's converter over, so the Image string is converted before it
            // reaches the target. When the extension has no converter, this assigns null and the
            // raw string is passed through.
            binding.Converter = extension.Converter;
            return binding;
        }
        
        /// <summary>
        /// Creates each of the page's resources on demand, one method per resource. Each method
        /// builds and registers a new object on every call, except the white and black colours,
        /// which come from shared static Colors values.
        /// </summary>
        [global::System.Serializable()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        private sealed class ResourceFactories
        {
            
            /// <summary>
            /// Shared instance through which the instance factory methods below are called.
            /// </summary>
            public static readonly global::SelvoLio.Views.SupportHomeView.ResourceFactories Instance = new global::SelvoLio.Views.SupportHomeView.ResourceFactories();
            
            /// <summary>
            /// Factory slots typed as Func&lt;object&gt;, so the converter, colours and back-button
            /// style share one signature. GridStyleFactory alone is typed to return Style.
            /// </summary>
            public static global::System.Func<object> ConverterFactory;
            
            public static global::System.Func<object> ColorACACACFactory;
            
            public static global::System.Func<object> Color404040Factory;
            
            public static global::System.Func<object> Color212121Factory;
            
            public static global::System.Func<object> WhiteFactory;
            
            public static global::System.Func<object> BlackFactory;
            
            public static global::System.Func<object> ColorC8C8C8Factory;
            
            public static global::System.Func<object> Color6E6E6EFactory;
            
            public static global::System.Func<object> ColorE1E1E1Factory;
            
            public static global::System.Func<object> Color919191Factory;
            
            public static global::System.Func<object> Color141414Factory;
            
            public static global::System.Func<object> ShadowColorFactory;
            
            public static global::System.Func<object> ColorF8F8F8Factory;
            
            public static global::System.Func<object> BackButtonStyleFactory;
            
            public static global::System.Func<global::Microsoft.Maui.Controls.Style> GridStyleFactory;
            
            /// <summary>
            /// Delegate slots shaped like those in the __SetBinding methods. Each Getter returns
            /// the value paired with a success flag, and each Source field has the (source =&gt;
            /// object) shape of a TypedBinding handler.
            /// </summary>
            public static global::System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, global::System.ValueTuple<global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand, bool>> GoBackwardCommandGetter;
            
            public static global::System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, object> GoBackwardCommandSource;
            
            /// <summary>
            /// Only IsViewModelNameVisible has a setter slot, which matches __SetBinding1 being the
            /// only binding that can write back to the view model.
            /// </summary>
            public static global::System.Action<global::SelvoLio.ViewModels.SupportHomeViewModel, bool> IsViewModelNameVisibleSetter;
            
            public static global::System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, global::System.ValueTuple<bool, bool>> IsViewModelNameVisibleGetter;
            
            public static global::System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, object> IsViewModelNameVisibleSource;
            
            public static global::System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, global::System.ValueTuple<string, bool>> ViewModelNameGetter;
            
            public static global::System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, object> ViewModelNameSource;
            
            public static global::System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, global::System.ValueTuple<global::CommunityToolkit.Mvvm.Input.IRelayCommand, bool>> DisplayViewModelNameCommandGetter;
            
            public static global::System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, object> DisplayViewModelNameCommandSource;
            
            public static global::System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, global::System.ValueTuple<global::CommunityToolkit.Mvvm.Input.IRelayCommand, bool>> GotoAppCommandGetter;
            
            public static global::System.Func<global::SelvoLio.ViewModels.SupportHomeViewModel, object> GotoAppCommandSource;
            
            /// <summary>
            /// Returns the ApplicationObject itself, as __SetBinding5 does. No matching Source slot
            /// exists because that binding watches no property.
            /// </summary>
            public static global::System.Func<global::SelvoLio.Views.ApplicationObject, global::System.ValueTuple<global::SelvoLio.Views.ApplicationObject, bool>> ApplicationObjectGetter;
            
            public static global::System.Func<global::SelvoLio.Views.ApplicationObject, global::System.ValueTuple<string, bool>> ImageGetter;
            
            public static global::System.Func<global::SelvoLio.Views.ApplicationObject, object> ImagePathSource;
            
            /// <summary>
            /// The runtime binds this extern method to Element's private transientNamescope field
            /// by name and returns the field by reference, so assigning to the call's result writes
            /// the field without reflection. If Element has no field of that name and type, calling
            /// the method throws MissingFieldException.
            /// </summary>
            [global::System.Runtime.CompilerServices.UnsafeAccessor(global::System.Runtime.CompilerServices.UnsafeAccessorKind.Field, Name = "transientNamescope")]
            private static extern ref global::Microsoft.Maui.Controls.Internals.INameScope TransientNamescope(global::Microsoft.Maui.Controls.Element element);
            
            /// <summary>
            /// Creates a new StringToImageSourceConverter on each call and records its markup
            /// position for diagnostics tooling.
            /// </summary>
            internal object CreateConverter() {
                global::SelvoLio.Converters.StringToImageSourceConverter converter = new global::SelvoLio.Converters.StringToImageSourceConverter();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(converter, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 21, 2);
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                return converter;
            }
            
            /// <summary>
            /// Color takes red, green, blue and alpha as floats from 0 to 1. Equal channels with
            /// alpha 1 give an opaque grey. Each call allocates a new Color.
            /// </summary>
            internal object CreateColorACACAC() {
                global::Microsoft.Maui.Graphics.Color color = new global::Microsoft.Maui.Graphics.Color(0.6745098F, 0.6745098F, 0.6745098F, 1F);
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(color, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 25, 2);
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                return color;
            }
            
            /// <summary>
            /// Same pattern as CreateColorACACAC with a darker equal-channel grey, registered at
            /// its own markup position.
            /// </summary>
            internal object CreateColor404040() {
                global::Microsoft.Maui.Graphics.Color color = new global::Microsoft.Maui.Graphics.Color(0.2509804F, 0.2509804F, 0.2509804F, 1F);
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(color, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 26, 2);
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                return color;
            }
            
            /// <summary>
            /// Opaque dark grey, built as a new Color on each call, with equal float channels and
            /// alpha 1.
            /// </summary>
            internal object CreateColor212121() {
                global::Microsoft.Maui.Graphics.Color color = new global::Microsoft.Maui.Graphics.Color(0.12941177F, 0.12941177F, 0.12941177F, 1F);
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(color, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 27, 2);
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                return color;
            }
            
            /// <summary>
            /// Returns the static Colors.White instance rather than a new Color, so every call
            /// hands back the same object. Registering source info on it ties that shared instance
            /// to this markup position.
            /// </summary>
            internal object CreateWhite() {
                global::Microsoft.Maui.Graphics.Color color = global::Microsoft.Maui.Graphics.Colors.White;
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(color, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 28, 2);
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                return color;
            }
            
            /// <summary>
            /// Like CreateWhite, this returns the shared Colors.Black instance instead of
            /// allocating a new colour.
            /// </summary>
            internal object CreateBlack() {
                global::Microsoft.Maui.Graphics.Color color = global::Microsoft.Maui.Graphics.Colors.Black;
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(color, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 29, 2);
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                return color;
            }
            
            /// <summary>
            /// Opaque light grey. The channel floats are byte-based component values divided by
            /// 255, which is why they are not round decimals.
            /// </summary>
            internal object CreateColorC8C8C8() {
                global::Microsoft.Maui.Graphics.Color color = new global::Microsoft.Maui.Graphics.Color(0.78431374F, 0.78431374F, 0.78431374F, 1F);
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(color, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 30, 2);
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                return color;
            }
            
            /// <summary>
            /// Mid grey created the same way as the other equal-channel colours, at its own markup
            /// position.
            /// </summary>
            internal object CreateColor6E6E6E() {
                global::Microsoft.Maui.Graphics.Color color = new global::Microsoft.Maui.Graphics.Color(0.43137255F, 0.43137255F, 0.43137255F, 1F);
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(color, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 31, 2);
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                return color;
            }
            
            /// <summary>
            /// Opaque pale grey, newly allocated on each call.
            /// </summary>
            internal object CreateColorE1E1E1() {
                global::Microsoft.Maui.Graphics.Color color = new global::Microsoft.Maui.Graphics.Color(0.88235295F, 0.88235295F, 0.88235295F, 1F);
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(color, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 32, 2);
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                return color;
            }
            
            /// <summary>
            /// Opaque mid grey, registered for diagnostics before it is returned.
            /// </summary>
            internal object CreateColor919191() {
                global::Microsoft.Maui.Graphics.Color color = new global::Microsoft.Maui.Graphics.Color(0.5686275F, 0.5686275F, 0.5686275F, 1F);
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(color, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 33, 2);
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                return color;
            }
            
            /// <summary>
            /// Opaque near-black grey. Because it is allocated fresh, it is a different instance
            /// from Colors.Black.
            /// </summary>
            internal object CreateColor141414() {
                global::Microsoft.Maui.Graphics.Color color = new global::Microsoft.Maui.Graphics.Color(0.078431375F, 0.078431375F, 0.078431375F, 1F);
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(color, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 34, 2);
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                return color;
            }
            
            /// <summary>
            /// Red, green and blue are zero and alpha is below 1, so this is partly transparent
            /// black. Content behind it shows through wherever it is painted.
            /// </summary>
            internal object CreateShadowColor() {
                global::Microsoft.Maui.Graphics.Color color = new global::Microsoft.Maui.Graphics.Color(0, 0, 0, 0.2509804F);
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(color, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 35, 2);
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                return color;
            }
            
            /// <summary>
            /// Opaque very light grey, recorded at its own markup position like the other colours.
            /// </summary>
            internal object CreateColorF8F8F8() {
                global::Microsoft.Maui.Graphics.Color color = new global::Microsoft.Maui.Graphics.Color(0.972549F, 0.972549F, 0.972549F, 1F);
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(color, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 39, 2);
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                return color;
            }
            
            /// <summary>
            /// Builds a Button style whose image is a font-glyph back arrow coloured for the
            /// current app theme, and which inherits from the resource keyed HeaderButtonStyle. It
            /// creates the icon, its font, glyph, size and theme colours, and places it in an
            /// ImageSource setter that is added to the style. The same FontImageSource instance is
            /// the setter value, so every button using this style shares one icon object.
            /// </summary>
            internal object CreateBackButtonStyle() {
                global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension iconResource = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(iconResource, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 43, 61);
                global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension themeColor = new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(themeColor, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 43, 110);
                global::Microsoft.Maui.Controls.FontImageSource icon = new global::Microsoft.Maui.Controls.FontImageSource();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(icon, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 43, 18);
                global::Microsoft.Maui.Controls.Setter setter = new global::Microsoft.Maui.Controls.Setter();
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(setter, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 41, 10);
                // The target type restricts the style to Button, so each setter property must be
                // one that Button supports.
                global::Microsoft.Maui.Controls.Style style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button));
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(style, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 40, 2);
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                // Gives the icon its own name scope through the unsafe accessor, so names inside
                // the icon resolve there rather than in the page's scope.
                global::Microsoft.Maui.Controls.Internals.INameScope iconNameScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
                TransientNamescope(icon) = iconNameScope;
                // The base style is looked up by key in the resources dynamically. Setters here
                // take precedence over base setters for the same property, and a missing key
                // leaves the style without a base.
                style.BaseResourceKey = "HeaderButtonStyle";
                setter.Property = global::Microsoft.Maui.Controls.Button.ImageSourceProperty;
                ((global::Microsoft.Maui.Controls.BindableObject)(icon)).SetValue(global::Microsoft.Maui.Controls.FontImageSource.FontFamilyProperty, "MaterialIcons");
                iconResource.Key = "IconArrowBack";
                string glyph = "\uE5C4";
                // Records a location only when none exists yet. Identical string literals are
                // interned and may be one shared instance, so an earlier registration of the same
                // string is left in place.
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(glyph) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(glyph, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 43, 61);
                }
                ((global::Microsoft.Maui.Controls.BindableObject)(icon)).SetValue(global::Microsoft.Maui.Controls.FontImageSource.GlyphProperty, glyph);
                ((global::Microsoft.Maui.Controls.BindableObject)(icon)).SetValue(global::Microsoft.Maui.Controls.FontImageSource.SizeProperty, 36D);
                // The icon's colour comes from SetAppThemeColor below. It stores both colours and
                // applies Black under the light theme and White under the dark theme, switching
                // when the app theme changes.
                themeColor.Light = "Black";
                themeColor.Dark = "White";
                global::Microsoft.Maui.Controls.BindableObjectExtensions.SetAppThemeColor(icon, global::Microsoft.Maui.Controls.FontImageSource.ColorProperty, global::Microsoft.Maui.Graphics.Colors.Black, global::Microsoft.Maui.Graphics.Colors.White);
                setter.Value = icon;
                // This setter assigns the icon to Button.ImageSource, and it is the setter added
                // to the style's Setters.
                global::Microsoft.Maui.Controls.Setter imageSourceSetter = new global::Microsoft.Maui.Controls.Setter() {
                    Property = global::Microsoft.Maui.Controls.Button.ImageSourceProperty,
                    Value = icon
                };
                // Same register-only-if-absent check as for the glyph, so a setter that already
                // has a recorded location keeps it.
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(imageSourceSetter) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(imageSourceSetter, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 41, 10);
                }
                style.Setters.Add(imageSourceSetter);
                return style;
            }
            
            /// <summary>
            /// Builds a Grid style that sets margin, padding, column spacing and row spacing to
            /// zero, so grids using it place children edge to edge with no gap around or between
            /// cells. Setters are added in markup order. Each is registered for diagnostics only if
            /// it has no recorded location yet.
            /// </summary>
            internal global::Microsoft.Maui.Controls.Style CreateGridStyle() {
                global::Microsoft.Maui.Controls.Style gridStyle = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Grid));
                global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(gridStyle, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 101, 2);
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                new global::Microsoft.Maui.Controls.Internals.NameScope();
                // Thickness with one value sets all four sides, so Thickness(0D) gives left, top,
                // right and bottom 0.
                global::Microsoft.Maui.Controls.Setter marginSetter = new global::Microsoft.Maui.Controls.Setter() {
                    Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                    Value = new global::Microsoft.Maui.Thickness(0D)
                };
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(marginSetter) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(marginSetter, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 102, 10);
                }
                gridStyle.Setters.Add(marginSetter);
                // PaddingProperty is declared on Layout. Grid derives from Layout, so this setter
                // is valid for a style that targets Grid.
                global::Microsoft.Maui.Controls.Setter paddingSetter = new global::Microsoft.Maui.Controls.Setter() {
                    Property = global::Microsoft.Maui.Controls.Layout.PaddingProperty,
                    Value = new global::Microsoft.Maui.Thickness(0D)
                };
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(paddingSetter) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(paddingSetter, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 103, 10);
                }
                gridStyle.Setters.Add(paddingSetter);
                // The 0D literal supplies a double, matching the type of the spacing property.
                global::Microsoft.Maui.Controls.Setter columnSpacingSetter = new global::Microsoft.Maui.Controls.Setter() {
                    Property = global::Microsoft.Maui.Controls.Grid.ColumnSpacingProperty,
                    Value = 0D
                };
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(columnSpacingSetter) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(columnSpacingSetter, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 104, 10);
                }
                gridStyle.Setters.Add(columnSpacingSetter);
                // Row spacing is zeroed to match column spacing, so neither direction leaves space
                // between cells.
                global::Microsoft.Maui.Controls.Setter rowSpacingSetter = new global::Microsoft.Maui.Controls.Setter() {
                    Property = global::Microsoft.Maui.Controls.Grid.RowSpacingProperty,
                    Value = 0D
                };
                if ((global::Microsoft.Maui.VisualDiagnostics.GetSourceInfo(rowSpacingSetter) == null)) {
                    global::Microsoft.Maui.VisualDiagnostics.RegisterSourceInfo(rowSpacingSetter, new global::System.Uri("Views\\SupportHomeView.xaml;assembly=RenriLia.Kiosk", global::System.UriKind.Relative), 105, 10);
                }
                gridStyle.Setters.Add(rowSpacingSetter);
                return gridStyle;
            }
        }
        
        private sealed partial class ComponentState
        {
            
            /// <summary>
            /// State for one build of the page. __root and page refer to the SupportHomeView being
            /// built, and resourceDictionary and iNameScope hold its resources and name scope.
            /// double0, double1 and double2 hold numeric values for the same build.
            /// </summary>
            public global::SelvoLio.Views.SupportHomeView __root;
            
            public double double2;
            
            public double double0;
            
            public global::SelvoLio.Views.SupportHomeView page;
            
            public global::Microsoft.Maui.Controls.ResourceDictionary resourceDictionary;
            
            public global::Microsoft.Maui.Controls.Internals.INameScope iNameScope;
            
            public double double1;
        }
    }
}
