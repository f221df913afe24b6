namespace SelvoLio.Views {
    
    
    public partial class CarreBOLoginDialog : global::Microsoft.Maui.Controls.ContentPage {
        private sealed partial class CheckBoxStyleBuilder {
            internal global::Microsoft.Maui.Controls.Style CreateCheckBoxStyle() {
                return new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.CheckBox)) { Setters = { new global::Microsoft.Maui.Controls.Setter{ Property = global::Microsoft.Maui.Controls.CheckBox.ColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Primary"], Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"]})}, new global::Microsoft.Maui.Controls.Setter{ Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty, Value = new global::Microsoft.Maui.Controls.VisualStateGroupList { new global::Microsoft.Maui.Controls.VisualStateGroup{ Name="CommonStates", States = { new global::Microsoft.Maui.Controls.VisualState{ Name="Normal"}, new global::Microsoft.Maui.Controls.VisualState{ Name="Disabled", Setters = { new global::Microsoft.Maui.Controls.Setter{ Property = global::Microsoft.Maui.Controls.CheckBox.ColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray300"], Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"]})}}}}}} } } };
            }
        }
    }
}
