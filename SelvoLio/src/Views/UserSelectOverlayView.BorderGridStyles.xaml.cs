/*
 * Builds three MAUI styles in code: one for Border and two for Grid, each a new Style with a fixed
 * list of setters returned on every call. Colors come from ThemeColor, which reads a light and a
 * dark Color from this view's Resources by key and turns them into a theme-dependent binding. The
 * two builders that use colors must run only after the keys Gray200, White, Gray900, Gray025 and
 * Gray600 are in Resources. CreateSpacelessGridStyle reads no resources and is static. Where each
 * returned style gets applied is left to the caller.
 */
using SelvoLio.Converters;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;

namespace SelvoLio.Views
{
    public partial class UserSelectOverlayView : global::Microsoft.Maui.Controls.ContentView
    {

        /// <summary>
        /// Looks up both keys with the Resources indexer and casts each to Color, so a missing key
        /// or a value of another type throws rather than falling back. The extension object then
        /// goes to AppThemeBindings.Create, and a Setter can take the resulting binding as its
        /// value so the property follows the app theme.
        /// </summary>
        private global::Microsoft.Maui.Controls.BindingBase ThemeColor(string lightKey, string darkKey)
        {
            var themeBinding = new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension
            {
                Light = (global::Microsoft.Maui.Graphics.Color)this.Resources[lightKey],
                Dark = (global::Microsoft.Maui.Graphics.Color)this.Resources[darkKey]
            };
            return AppThemeBindings.Create(themeBinding);
        }

        /// <summary>
        /// Border style: a 1-unit stroke in Gray200 under both themes, corners rounded by 8, no
        /// margin, and a background of White in the light theme or Gray900 in the dark one.
        /// </summary>
        private global::Microsoft.Maui.Controls.Style CreateBorderStyle()
        {
            var style0 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Border));
            var setter0 = new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Border.StrokeProperty,
                Value = ThemeColor("Gray200", "Gray200")
            };
            style0.Setters.Add(setter0);
            var setter1 = new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Border.StrokeShapeProperty,
                Value = new global::Microsoft.Maui.Controls.Shapes.RoundRectangle
                {
                    CornerRadius = new global::Microsoft.Maui.CornerRadius(8)
                }
            };
            style0.Setters.Add(setter1);
            var setter2 = new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                Value = new global::Microsoft.Maui.Thickness(0)
            };
            style0.Setters.Add(setter2);
            var setter3 = new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Border.StrokeThicknessProperty,
                Value = 1.0
            };
            style0.Setters.Add(setter3);
            var setter4 = new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                Value = ThemeColor("White", "Gray900")
            };
            style0.Setters.Add(setter4);
            return style0;
        }

        /// <summary>
        /// Grid style with a themed background of Gray025 or Gray600 and zero margin and padding;
        /// unlike CreateSpacelessGridStyle, it leaves the grid's row and column spacing at their
        /// defaults.
        /// </summary>
        private global::Microsoft.Maui.Controls.Style CreateGridStyle()
        {
            var style1 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Grid));
            var setter5 = new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                Value = ThemeColor("Gray025", "Gray600")
            };
            style1.Setters.Add(setter5);
            var setter6 = new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                Value = new global::Microsoft.Maui.Thickness(0)
            };
            style1.Setters.Add(setter6);
            var setter7 = new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Layout.PaddingProperty,
                Value = new global::Microsoft.Maui.Thickness(0)
            };
            style1.Setters.Add(setter7);
            return style1;
        }

        /// <summary>
        /// Static because it reads no resources. It zeroes margin, padding and both spacings, so
        /// neighbouring cells touch with no gap, and it sets no background color.
        /// </summary>
        private static global::Microsoft.Maui.Controls.Style CreateSpacelessGridStyle()
        {
            var style3 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Grid));
            var setter20 = new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                Value = new global::Microsoft.Maui.Thickness(0)
            };
            style3.Setters.Add(setter20);
            var setter21 = new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Layout.PaddingProperty,
                Value = new global::Microsoft.Maui.Thickness(0)
            };
            style3.Setters.Add(setter21);
            var setter22 = new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Grid.ColumnSpacingProperty,
                Value = 0.0
            };
            style3.Setters.Add(setter22);
            var setter23 = new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Grid.RowSpacingProperty,
                Value = 0.0
            };
            style3.Setters.Add(setter23);
            return style3;
        }
    }
}
