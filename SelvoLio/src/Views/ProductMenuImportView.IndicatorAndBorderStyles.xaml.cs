/*
 * Builds three code-defined MAUI styles for the import page: an activity indicator color and two
 * bordered container looks. Every theme-dependent color comes from CreateThemeColor, which reads
 * named Color entries from the owning page's Resources. Those keys must therefore exist before any
 * factory method runs. The factory keeps the page only through its constructor parameter.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class ProductMenuImportView : ContentPage
{
    private sealed partial class StyleFactory(ProductMenuImportView __root)
    {
        /// <summary>
        /// The indicator color switches with the app theme, using Primary in light mode and White
        /// in dark mode.
        /// </summary>
        internal Style CreateActivityIndicatorStyle()
        {
            var style = new Style(typeof(ActivityIndicator));
            style.Setters.Add(new Setter
            {
                Property = ActivityIndicator.ColorProperty,
                Value = CreateThemeColor("Primary", "White")
            });
            return style;
        }

        /// <summary>
        /// Adds an 8-unit bottom margin only, plus a 1-unit stroke and theme-switched stroke and
        /// background. The return type is object, so callers that need a Style must cast.
        /// </summary>
        internal object CreateSpacedBorderStyle()
        {
            var style = new Style(typeof(Border));
            style.Setters.Add(new Setter
            {
                Property = View.MarginProperty,
                Value = new Thickness(0, 0, 0, 8)
            });
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeThicknessProperty,
                Value = 1d
            });
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeProperty,
                Value = CreateThemeColor("Gray200", "Gray700")
            });
            style.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = CreateThemeColor("White", "Gray900")
            });
            return style;
        }

        /// <summary>
        /// Uses the spaced style's stroke setup, but with no margin, padding of 10 horizontally and
        /// 4 vertically, and a Gray025 light background.
        /// </summary>
        internal object CreatePaddedBorderStyle()
        {
            var style = new Style(typeof(Border));
            style.Setters.Add(new Setter
            {
                Property = Border.PaddingProperty,
                Value = new Thickness(10, 4)
            });
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeThicknessProperty,
                Value = 1d
            });
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeProperty,
                Value = CreateThemeColor("Gray200", "Gray700")
            });
            style.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = CreateThemeColor("Gray025", "Gray900")
            });
            return style;
        }

        private global::Microsoft.Maui.Controls.BindingBase CreateThemeColor(string lightKey, string darkKey)
        {
            // Lookups run when the style is built, so a missing key or a non-Color value throws
            // here.
            var light = (Color)__root.Resources[lightKey];
            var dark = (Color)__root.Resources[darkKey];
            // The resolved colors are captured rather than the keys, so replacing these resources
            // later does not reach this binding.
            return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark });
        }
    }
}
