/*
 * Builds two code-defined styles for the launch view. The Page style also reaches derived page
 * types. It turns off the iOS safe area, takes its padding from a resource and sets a themed
 * background. The Border style sets a themed stroke, rectangular shape, zero margin and a one-unit
 * stroke. Both read colors from Resources by key, so those keys must exist first.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views;

public partial class LaunchView
{
    private Style CreatePageStyle()
    {
        // Without ApplyToDerivedTypes, a Style for Page would not match subclasses such as
        // ContentPage.
        var style = new Style(typeof(Page))
        {
            ApplyToDerivedTypes = true
        };
        // With the iOS safe area off, the padding set next is the only inset applied.
        style.Setters.Add(new Setter
        {
            Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
            Value = false
        });
        style.Setters.Add(new Setter
        {
            Property = Page.PaddingProperty,
            Value = new DynamicResource("PageSafeAreaPadding")
        });
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                // The colors are read once, when the style is built, so later edits to these keys
                // do not reach it.
                Light = (Microsoft.Maui.Graphics.Color)Resources["White"],
                Dark = (Microsoft.Maui.Graphics.Color)Resources["Black"]
            })
        });
        return style;
    }

    private Style CreateBorderStyle()
    {
        var style = new Style(typeof(Border));
        style.Setters.Add(new Setter
        {
            Property = Border.StrokeProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Microsoft.Maui.Graphics.Color)Resources["Gray200"],
                Dark = (Microsoft.Maui.Graphics.Color)Resources["Gray500"]
            })
        });
        style.Setters.Add(new Setter
        {
            Property = Border.StrokeShapeProperty,
            Value = new Rectangle()
        });
        style.Setters.Add(new Setter
        {
            Property = View.MarginProperty,
            Value = new Thickness(0d)
        });
        style.Setters.Add(new Setter
        {
            Property = Border.StrokeThicknessProperty,
            Value = 1d
        });
        return style;
    }
}
