/*
 * Builds two styles in code: one for pages and their subclasses, one for borders. Both read light
 * and dark colors from __root.Resources when called, so those color keys must already be there.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
namespace SelvoLio.Views;

public partial class AccountSettingsView : ContentPage
{
    private sealed partial class ResourceBuilder
    {
        internal Style CreatePageStyle()
        {
            // ApplyToDerivedTypes lets this style also match ContentPage and other Page
            // subclasses, not just Page itself.
            Style pageStyle = new Style(typeof(Page))
            {
                ApplyToDerivedTypes = true,
            };

            // With the iOS safe area turned off, page insets come only from the padding setter
            // below.
            pageStyle.Setters.Add(new Setter
            {
                Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
                Value = false,
            });

            pageStyle.Setters.Add(new Setter
            {
                Property = Page.PaddingProperty,
                Value = new DynamicResource("PageSafeAreaPadding"),
            });

            pageStyle.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // The lookup and cast run once, here; a missing key or a value that is not a
                    // Color throws.
                    Light = (Color)__root.Resources["White"],
                    Dark = (Color)__root.Resources["Black"],
                }),
            });

            return pageStyle;
        }

        internal Style CreateBorderStyle()
        {
            // Without ApplyToDerivedTypes, this style matches only Border itself, not its
            // subclasses.
            Style borderStyle = new Style(typeof(Border));

            borderStyle.Setters.Add(new Setter
            {
                Property = Border.StrokeProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["Gray200"],
                    Dark = (Color)__root.Resources["Gray500"],
                }),
            });

            borderStyle.Setters.Add(new Setter
            {
                Property = Border.StrokeShapeProperty,
                Value = new Rectangle(),
            });

            borderStyle.Setters.Add(new Setter
            {
                Property = View.MarginProperty,
                Value = new Thickness(0d),
            });

            borderStyle.Setters.Add(new Setter
            {
                Property = Border.StrokeThicknessProperty,
                Value = 1d,
            });

            return borderStyle;
        }
    }
}
