/*
 * Builds three MAUI implicit-type styles, one each for Border, Button and Grid, that zero their
 * margins and take their colors from named entries in __root.Resources. Each method creates a
 * fresh Style on every call and reads the resource colors at that moment, so the keys it uses must
 * already be present in __root.Resources. A missing key, or a value that is not a Color, makes the
 * call throw. Colors that should follow the light or dark theme are wrapped through
 * AppThemeBindings.Create, while fixed colors are assigned directly.
 */
namespace SelvoLio.Views
{
    public partial class AccountSettingsView : global::Microsoft.Maui.Controls.ContentPage
    {
        private sealed partial class bsf
        {
            /// <summary>
            /// Returns a Border style with a themed stroke, rounded corners, a 1-unit stroke, no
            /// margin and a themed background; the resulting Style only takes effect once a caller
            /// assigns it or adds it to resources.
            /// </summary>
            internal global::Microsoft.Maui.Controls.Style agop()
            {
                var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Border));
                // Both theme branches read Gray200, so the stroke color is identical in light and
                // dark themes even though it goes through a theme binding.
                var appThemeBinding = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray200"],
                    Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray200"]
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Border.StrokeProperty,
                    Value = appThemeBinding
                });
                // A single CornerRadius value rounds all four corners by 5 units.
                var roundRectangle = new global::Microsoft.Maui.Controls.Shapes.RoundRectangle
                {
                    CornerRadius = new global::Microsoft.Maui.CornerRadius(5.0)
                };
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Border.StrokeShapeProperty,
                    Value = roundRectangle
                });
                // Thickness(0.0) sets left, top, right and bottom margins to zero.
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                    Value = new global::Microsoft.Maui.Thickness(0.0)
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Border.StrokeThicknessProperty,
                    Value = 1.0
                });
                // The background switches with the theme, White in light mode and Black in dark
                // mode.
                var appThemeBinding2 = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"],
                    Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Black"]
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                    Value = appThemeBinding2
                });
                return style;
            }

            /// <summary>
            /// Returns a Button style with a 1-unit Gray200 border, no padding or margin, and text
            /// and background colors that trade places between themes.
            /// </summary>
            internal global::Microsoft.Maui.Controls.Style agoq()
            {
                var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button));
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Button.BorderWidthProperty,
                    Value = 1.0
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Button.PaddingProperty,
                    Value = new global::Microsoft.Maui.Thickness(0.0)
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                    Value = new global::Microsoft.Maui.Thickness(0.0)
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    // BorderColor is a plain Color rather than a theme binding, so it stays
                    // Gray200 in both themes, unlike the text and background colors below.
                    Property = global::Microsoft.Maui.Controls.Button.BorderColorProperty,
                    Value = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray200"]
                });
                // The text and background colors mirror each other: light mode gives Gray900 text
                // on a White fill, and dark mode gives White text on a Gray900 fill, which keeps
                // the text contrasting with the fill in either theme.
                var appThemeBinding = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray900"],
                    Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"]
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Button.TextColorProperty,
                    Value = appThemeBinding
                });
                var appThemeBinding2 = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"],
                    Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray900"]
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                    Value = appThemeBinding2
                });
                return style;
            }

            /// <summary>
            /// Returns a Grid style that gives a themed background and removes both the margin and
            /// the inner padding.
            /// </summary>
            internal global::Microsoft.Maui.Controls.Style agor()
            {
                var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Grid));
                // The Grid background is Gray050 in light mode and Gray750 in dark mode.
                var appThemeBinding = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray050"],
                    Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray750"]
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                    Value = appThemeBinding
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                    Value = new global::Microsoft.Maui.Thickness(0.0)
                });
                // Microsoft.Maui.Controls.Layout.PaddingProperty is used here instead of a Button or Border property
                // because Grid derives from Layout.
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Layout.PaddingProperty,
                    Value = new global::Microsoft.Maui.Thickness(0.0)
                });
                return style;
            }
        }
    }
}
