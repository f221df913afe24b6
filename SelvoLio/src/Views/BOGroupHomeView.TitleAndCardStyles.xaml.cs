/*
 * Builds two theme-aware styles in code: one for labels and one for borders. Each call returns a
 * new Style as object. Both read color resources from the page's root element through __root, so
 * those resources must be present before either method runs. Colors are wrapped in app-theme
 * bindings so that light and dark appearances follow the current theme.
 */
namespace SelvoLio.Views;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Devices;
public partial class BOGroupHomeView : global::Microsoft.Maui.Controls.ContentPage
{
    private sealed partial class bkq
    {
        /// <summary>
        /// Returns a bold label style using the NunitoRegular font, centered horizontally and
        /// vertically.
        /// </summary>
        internal object whk()
        {
            // Light and dark text colors come from the Gray900 and White resources, and a value
            // that is not a Color fails at the cast. The font size is picked once, when the style
            // is built: double2 when the device idiom is Phone, double0 for every other idiom.
            global::Microsoft.Maui.Controls.Style whi = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label)) { Setters = { new global::Microsoft.Maui.Controls.Setter {Property=global::Microsoft.Maui.Controls.Label.FontFamilyProperty, Value="NunitoRegular"}, new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.TextColorProperty, Value=AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light=((global::Microsoft.Maui.Graphics.Color)(((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["Gray900"])), Dark=((global::Microsoft.Maui.Graphics.Color)(((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["White"])) }) }, new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.FontAttributesProperty, Value=(global::Microsoft.Maui.Controls.FontAttributes.Bold) }, new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty, Value=(global::Microsoft.Maui.TextAlignment.Center) }, new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty, Value=(global::Microsoft.Maui.TextAlignment.Center) }, new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty, Value=(DeviceInfo.Idiom == DeviceIdiom.Phone ? double2 : double0) } } };
            return whi;
        }

        /// <summary>
        /// Returns a border style with stroke thickness 1, corners rounded to radius 5, and zero
        /// margin.
        /// </summary>
        internal object whl()
        {
            // The stroke uses Gray200 in both themes, so only the background changes with the
            // theme: White in light mode, Black in dark mode.
            global::Microsoft.Maui.Controls.Style whm = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Border)) { Setters = { new global::Microsoft.Maui.Controls.Setter {Property=global::Microsoft.Maui.Controls.Border.StrokeProperty, Value=AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light=((global::Microsoft.Maui.Graphics.Color)(((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["Gray200"])), Dark=((global::Microsoft.Maui.Graphics.Color)(((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["Gray200"])) }) }, new global::Microsoft.Maui.Controls.Setter {Property=global::Microsoft.Maui.Controls.Border.StrokeShapeProperty, Value=new global::Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius=new global::Microsoft.Maui.CornerRadius(5) }}, new global::Microsoft.Maui.Controls.Setter {Property=global::Microsoft.Maui.Controls.View.MarginProperty, Value=new global::Microsoft.Maui.Thickness(0)}, new global::Microsoft.Maui.Controls.Setter {Property=global::Microsoft.Maui.Controls.Border.StrokeThicknessProperty, Value=1d}, new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, Value=AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light=((global::Microsoft.Maui.Graphics.Color)(((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["White"])), Dark=((global::Microsoft.Maui.Graphics.Color)(((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["Black"])) }) } } };
            return whm;
        }
    }
}
