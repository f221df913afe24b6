namespace SelvoLio.Views;

[Microsoft.Maui.Controls.Xaml.XamlFilePath("Views\\DeviceDiagnosticsView.xaml")]
[Microsoft.Maui.Controls.Xaml.XamlCompilation(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Skip)]
[System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen, Version=11.0.0.0, Culture=neutral, PublicKeyToken=null", "11.0.0.0")]
#if WINDOWS
[global::WinRT.WinRTRuntimeClassName("Microsoft.UI.Xaml.Data.INotifyPropertyChanged")]
[global::WinRT.WinRTExposedType(typeof(global::WinRT.RenriLia_KioskVtableClasses.SelvoLio_Views_CreditCartTransactionFormDialogWinRTTypeDetails))]
#endif
public partial class DeviceDiagnosticsView : global::Microsoft.Maui.Controls.ContentPage
{
    sealed partial class ButtonStyleBuilder
    {
        internal Microsoft.Maui.Controls.Style CreateButtonStyle()
        {
            var style = new Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button));

            style.Setters.Add(new Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = __root.Resources["Black"],
                    Dark = __root.Resources["White"]
                })
            });
            style.Setters.Add(new Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = __root.Resources["Gray100"],
                    Dark = __root.Resources["Gray600"]
                })
            });
            style.Setters.Add(new Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Button.FontFamilyProperty,
                Value = "OpenSansRegular"
            });
            style.Setters.Add(new Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Button.FontSizeProperty,
                Value = __root.Resources["FontSizeNormal"]
            });
            style.Setters.Add(new Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Button.CornerRadiusProperty,
                Value = 8
            });
            style.Setters.Add(new Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Button.PaddingProperty,
                Value = new global::Microsoft.Maui.Thickness(10d)
            });
            style.Setters.Add(new Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                Value = new global::Microsoft.Maui.Thickness(0d)
            });

            var commonStates = new Microsoft.Maui.Controls.VisualStateGroup
            {
                Name = "CommonStates"
            };
            commonStates.States.Add(new Microsoft.Maui.Controls.VisualState
            {
                Name = "Normal"
            });

            var disabled = new Microsoft.Maui.Controls.VisualState
            {
                Name = "Disabled"
            };
            disabled.Setters.Add(new Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = __root.Resources["Gray400"],
                    Dark = __root.Resources["Gray200"]
                })
            });
            disabled.Setters.Add(new Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = __root.Resources["Gray200"],
                    Dark = __root.Resources["Gray600"]
                })
            });
            commonStates.States.Add(disabled);

            var pressed = new Microsoft.Maui.Controls.VisualState
            {
                Name = "Pressed"
            };
            pressed.Setters.Add(new Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = __root.Resources["Gray950"],
                    Dark = __root.Resources["Gray200"]
                })
            });
            pressed.Setters.Add(new Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = __root.Resources["Ripple"],
                    Dark = __root.Resources["Ripple"]
                })
            });
            commonStates.States.Add(pressed);

            var stateGroups = new Microsoft.Maui.Controls.VisualStateGroupList();
            stateGroups.Add(commonStates);
            style.Setters.Add(new Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,
                Value = stateGroups
            });

            return style;
        }
    }
}
