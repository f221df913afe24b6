/*
 * Builds four styles in code for this page: page, Border, Shadow and BoxView. Each is a Style
 * whose setters fix layout values and pick colors from this page's Resources, with separate light
 * and dark values where they differ. The color keys must be found from Resources and must hold
 * Color values, or the lookup or the cast fails.
 */
using RenriLia.Plus.ApiClient;

using Brimera.Objects.ApiClient;

using MauiPopup.Views;

using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;

using iOSPage = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page;

namespace SelvoLio.Views
{
    public partial class TimeTrackingUserHomeView : ContentPage
    {
        private Style CreatePageStyle()
        {
            // Because ApplyToDerivedTypes is true, the style also matches pages whose type derives
            // from Page, not only Page itself.
            var pageStyle = new Style(typeof(Page))
            {
                ApplyToDerivedTypes = true
            };
            // The iOS safe area is turned off and replaced by padding taken from the
            // "PageSafeAreaPadding" resource, so the page controls its own insets.
            pageStyle.Setters.Add(new Setter { Property = iOSPage.UseSafeAreaProperty, Value = false });
            // A DynamicResource is re-read when that resource entry changes, so the padding can be
            // updated after the style is applied.
            pageStyle.Setters.Add(new Setter { Property = Page.PaddingProperty, Value = new DynamicResource("PageSafeAreaPadding") });
            pageStyle.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["White"], Dark = (Color)Resources["Black"] })
            });
            return pageStyle;
        }

        private Style CreateBorderStyle()
        {
            var borderStyle = new Style(typeof(Border));
            borderStyle.Setters.Add(new Setter
            {
                Property = Border.StrokeProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray200"], Dark = (Color)Resources["Gray500"] })
            });
            // A Rectangle stroke shape gives square corners, drawn with a 1-unit stroke and no
            // outer margin.
            borderStyle.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Rectangle() });
            borderStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            borderStyle.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
            return borderStyle;
        }

        private Style CreateShadowStyle()
        {
            var shadowStyle = new Style(typeof(Shadow));
            shadowStyle.Setters.Add(new Setter { Property = Shadow.RadiusProperty, Value = 15f });
            shadowStyle.Setters.Add(new Setter { Property = Shadow.OpacityProperty, Value = 0.5f });
            // Light and Dark both use "White", so the shadow color stays the same in both themes.
            shadowStyle.Setters.Add(new Setter
            {
                Property = Shadow.BrushProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["White"], Dark = (Color)Resources["White"] })
            });
            // An offset of (10, 10) moves the shadow 10 units right and 10 units down from its
            // element.
            shadowStyle.Setters.Add(new Setter { Property = Shadow.OffsetProperty, Value = new Point(10d, 10d) });
            return shadowStyle;
        }

        private Style CreateBoxViewStyle()
        {
            var boxViewStyle = new Style(typeof(BoxView));
            // The fill follows the theme: "Gray950" in light mode and "Gray200" in dark mode.
            boxViewStyle.Setters.Add(new Setter
            {
                Property = BoxView.ColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray950"], Dark = (Color)Resources["Gray200"] })
            });
            return boxViewStyle;
        }
    }
}
