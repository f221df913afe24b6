#pragma warning disable 1591

namespace SelvoLio.Views {
    
    
    public partial class SettingsHomeView : global::Microsoft.Maui.Controls.ContentPage {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        private void InitializeComponentRuntime() {
            global::Microsoft.Maui.Controls.Xaml.Extensions.LoadFromXaml(this, typeof(global::SelvoLio.Views.SettingsHomeView));
        }
        
        internal static string __Resource_Views_Settings_SettingsHomeView_xaml_Path(global::System.Type type) {
            foreach (global::Microsoft.Maui.Controls.Xaml.XamlResourceIdAttribute attr in global::System.Reflection.CustomAttributeExtensions.GetCustomAttributes<global::Microsoft.Maui.Controls.Xaml.XamlResourceIdAttribute>(type.Assembly)) {
                if ((attr.Type == type)) {
                    return attr.Path;
                }
            }
            return default;
        }
        
        internal static global::Microsoft.Maui.Controls.BindingBase __TBinding_Views_Settings_SettingsHomeView_xaml_0(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.SettingsHomeViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(
                        (global::SelvoLio.ViewModels.SettingsHomeViewModel source) => (source.GoBackwardCommand, true),
                        null,
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SettingsHomeViewModel, object>, string>[] {
                            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SettingsHomeViewModel, object>, string>((global::SelvoLio.ViewModels.SettingsHomeViewModel source) => source, "GoBackwardCommand")
                        });
            
        }
        
        internal static global::Microsoft.Maui.Controls.BindingBase __TBinding_Views_Settings_SettingsHomeView_xaml_1(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.SettingsHomeViewModel, bool>(
                        (global::SelvoLio.ViewModels.SettingsHomeViewModel source) => (source.IsViewModelNameVisible, true),
                        (global::SelvoLio.ViewModels.SettingsHomeViewModel source, bool value) => source.IsViewModelNameVisible = value,
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SettingsHomeViewModel, object>, string>[] {
                            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SettingsHomeViewModel, object>, string>((global::SelvoLio.ViewModels.SettingsHomeViewModel source) => source, "IsViewModelNameVisible")
                        });
            
        }
        
        internal static global::Microsoft.Maui.Controls.BindingBase __TBinding_Views_Settings_SettingsHomeView_xaml_2(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.SettingsHomeViewModel, string>(
                        (global::SelvoLio.ViewModels.SettingsHomeViewModel source) => (source.ViewModelName, true),
                        null,
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SettingsHomeViewModel, object>, string>[] {
                            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SettingsHomeViewModel, object>, string>((global::SelvoLio.ViewModels.SettingsHomeViewModel source) => source, "ViewModelName")
                        });
            
        }
        
        internal static global::Microsoft.Maui.Controls.BindingBase __TBinding_Views_Settings_SettingsHomeView_xaml_3(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.SettingsHomeViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(
                        (global::SelvoLio.ViewModels.SettingsHomeViewModel source) => (source.DisplayViewModelNameCommand, true),
                        null,
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SettingsHomeViewModel, object>, string>[] {
                            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SettingsHomeViewModel, object>, string>((global::SelvoLio.ViewModels.SettingsHomeViewModel source) => source, "DisplayViewModelNameCommand")
                        });
            
        }
        
        internal static global::Microsoft.Maui.Controls.BindingBase __TBinding_Views_Settings_SettingsHomeView_xaml_4(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.SettingsHomeViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>(
                        (global::SelvoLio.ViewModels.SettingsHomeViewModel source) => (source.GotoSettingsCommand, true),
                        null,
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SettingsHomeViewModel, object>, string>[] {
                            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SettingsHomeViewModel, object>, string>((global::SelvoLio.ViewModels.SettingsHomeViewModel source) => source, "GotoSettingsCommand")
                        });
            
        }
        
        internal static global::Microsoft.Maui.Controls.BindingBase __TBinding_Views_Settings_SettingsHomeView_xaml_5(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.SettingsHomeViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(
                        (global::SelvoLio.ViewModels.SettingsHomeViewModel source) => ((global::CommunityToolkit.Mvvm.Input.IRelayCommand)source.GotoAppCommand, true),
                        null,
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SettingsHomeViewModel, object>, string>[] {
                            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.SettingsHomeViewModel, object>, string>((global::SelvoLio.ViewModels.SettingsHomeViewModel source) => source, "GotoAppCommand")
                        }) {
                        Source = extension.Source,
                    };
            
        }
        
        internal static global::Microsoft.Maui.Controls.BindingBase __TBinding_Views_Settings_SettingsHomeView_xaml_6(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.Views.ApplicationObject, global::SelvoLio.Views.ApplicationObject>(
                        (global::SelvoLio.Views.ApplicationObject source) => (source, true),
                        null,
                        new global::System.Tuple<global::System.Func<global::SelvoLio.Views.ApplicationObject, object>, string>[0]);
            
        }
        
        internal static global::Microsoft.Maui.Controls.BindingBase __TBinding_Views_Settings_SettingsHomeView_xaml_7(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.Views.ApplicationObject, string>(
                        (global::SelvoLio.Views.ApplicationObject source) => (source.Image, true),
                        null,
                        new global::System.Tuple<global::System.Func<global::SelvoLio.Views.ApplicationObject, object>, string>[] {
                            new global::System.Tuple<global::System.Func<global::SelvoLio.Views.ApplicationObject, object>, string>((global::SelvoLio.Views.ApplicationObject source) => source, "Image")
                        }) {
                        Converter = extension.Converter,
                    };
            
        }
        
        // Page resources
        
        internal static object CreateStringToImageSourceConverter() {
            return new global::SelvoLio.Converters.StringToImageSourceConverter();
        }
        
        internal static object CreateGray172Color() {
            return global::Microsoft.Maui.Graphics.Color.FromRgb(172, 172, 172);
        }
        
        internal static object CreateGray64Color() {
            return global::Microsoft.Maui.Graphics.Color.FromRgb(64, 64, 64);
        }
        
        internal static object CreateGray33Color() {
            return global::Microsoft.Maui.Graphics.Color.FromRgb(33, 33, 33);
        }
        
        internal static object CreateWhiteColor() {
            return global::Microsoft.Maui.Graphics.Colors.White;
        }
        
        internal static object CreateBlackColor() {
            return global::Microsoft.Maui.Graphics.Colors.Black;
        }
        
        internal static object CreateGray200Color() {
            return global::Microsoft.Maui.Graphics.Color.FromRgb(200, 200, 200);
        }
        
        internal static object CreateGray110Color() {
            return global::Microsoft.Maui.Graphics.Color.FromRgb(110, 110, 110);
        }
        
        internal static object CreateGray225Color() {
            return global::Microsoft.Maui.Graphics.Color.FromRgb(225, 225, 225);
        }
        
        internal static object CreateGray145Color() {
            return global::Microsoft.Maui.Graphics.Color.FromRgb(145, 145, 145);
        }
        
        internal static object CreateGray20Color() {
            return global::Microsoft.Maui.Graphics.Color.FromRgb(20, 20, 20);
        }
        
        internal static object CreateShadowColor() {
            return global::Microsoft.Maui.Graphics.Color.FromRgba(0, 0, 0, 64);
        }
        
        internal static object CreateGray248Color() {
            return global::Microsoft.Maui.Graphics.Color.FromRgb(248, 248, 248);
        }
        
        // Header button showing the "IconArrowBack" glyph
        internal static object CreateBackButtonStyle() {
            return CreateHeaderIconButtonStyle("\uE5C4");
        }
        
        // Header button showing the "IconSettings" glyph
        internal static object CreateSettingsButtonStyle() {
            return CreateHeaderIconButtonStyle("\uE8B8");
        }
        
        static global::Microsoft.Maui.Controls.Style CreateHeaderIconButtonStyle(string glyph) {
            var icon = new global::Microsoft.Maui.Controls.FontImageSource {
                FontFamily = "MaterialIcons",
                Glyph = glyph,
                Size = 36d,
            };
            global::Microsoft.Maui.Controls.BindableObjectExtensions.SetAppThemeColor(icon, global::Microsoft.Maui.Controls.FontImageSource.ColorProperty, global::Microsoft.Maui.Graphics.Colors.Black, global::Microsoft.Maui.Graphics.Colors.White);
            var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button)) {
                BaseResourceKey = "HeaderButtonStyle",
            };
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter {
                Property = global::Microsoft.Maui.Controls.Button.ImageSourceProperty,
                Value = icon,
            });
            return style;
        }
    }
}

#pragma warning restore 1591
