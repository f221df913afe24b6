/*
 * A scrollable MAUI view whose constructor only builds its XAML-declared content.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class GeneralAppearanceTabContent : ScrollView
{
    public GeneralAppearanceTabContent()
    {
        InitializeComponent();
    }
}
