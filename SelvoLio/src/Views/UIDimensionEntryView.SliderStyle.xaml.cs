/*
 * Builds a style for Slider controls whose colors follow the app's light or dark theme. Each color
 * is read from the root's Resources dictionary by key and wrapped in an app-theme binding. A
 * CommonStates visual state group swaps the colors when the slider is disabled.
 */
#pragma warning disable IDE1006
#nullable disable
#pragma warning disable
#pragma warning disable
namespace SelvoLio.Views
{
    public partial class UIDimensionEntryView : global::Microsoft.Maui.Controls.ContentView {
        private sealed partial class boh
        {
            /// <summary>
            /// Each call creates a new Style object. Colors are looked up when this method runs. A
            /// value under one of these keys that is not a Color makes the cast throw.
            /// </summary>
            internal global::Microsoft.Maui.Controls.Style abpd()
            {
                // The three base setters color the filled track and the thumb Primary in light
                // theme and White in dark, and the empty track Gray200 or Gray600. The Normal
                // state has no setters, so the base values apply. Disabled sets all three parts to
                // Gray300 in light and Gray600 in dark. In dark theme, for example, the thumb goes
                // from White to Gray600, while the empty track stays Gray600.
                global::Microsoft.Maui.Controls.Style __style0 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Slider)) { Setters = { new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Slider.MinimumTrackColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Primary"], Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"] }) }, new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Slider.MaximumTrackColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray200"], Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"] }) }, new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Slider.ThumbColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Primary"], Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"] }) }, new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty, Value = new global::Microsoft.Maui.Controls.VisualStateGroupList { new global::Microsoft.Maui.Controls.VisualStateGroup { Name = "CommonStates", States = { new global::Microsoft.Maui.Controls.VisualState { Name = "Normal" }, new global::Microsoft.Maui.Controls.VisualState { Name = "Disabled", Setters = { new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Slider.MinimumTrackColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray300"], Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"] }) }, new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Slider.MaximumTrackColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray300"], Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"] }) }, new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Slider.ThumbColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray300"], Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"] }) } } } } } } } } };
                // The caller decides which sliders get the style.
                return __style0;
            }
        }
    }
}
