/*
 * Builds a BoxView style whose Color follows the app theme, taking its light and dark values from
 * this page's resources.
 */
#nullable disable
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace SelvoLio.Views;

public partial class DeviceDiagnosticsView : ContentPage
{
    private Style BuildSeparatorStyle()
    {
        return new Style(typeof(BoxView))
        {
            Setters =
            {
                new Setter
                {
                    Property = BoxView.ColorProperty,
                    Value = AppThemeBindings.Create(new AppThemeBindingExtension
                    {
                        Light = Resources["Gray950"],
                        Dark = Resources["Gray200"]
                    })
                }
            }
        };
    }
}
