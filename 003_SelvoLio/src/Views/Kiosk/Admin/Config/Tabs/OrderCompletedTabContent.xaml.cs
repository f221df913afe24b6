using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class OrderCompletedTabContent : ScrollView
{
    /// <summary>
    /// Layout lives in the paired XAML; this constructor only loads it.
    /// </summary>
    public OrderCompletedTabContent()
    {
        // Must run before any named XAML element is accessed.
        InitializeComponent();
    }
}
