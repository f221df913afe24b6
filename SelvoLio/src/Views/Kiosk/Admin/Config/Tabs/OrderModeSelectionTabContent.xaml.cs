/*
 * A scrollable MAUI view whose layout comes entirely from its XAML markup.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs
{
    public partial class OrderModeSelectionTabContent : ScrollView
    {
        public OrderModeSelectionTabContent()
        {
            // Builds the XAML-declared controls; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
