using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;
public partial class OrderTabContent : ScrollView
{
    /// <summary>
    /// Code-behind only; bindings and layout come from the XAML.
    /// </summary>
    public OrderTabContent()
    {
        // Must run first so named XAML elements exist before use.
        InitializeComponent();
    }
}
