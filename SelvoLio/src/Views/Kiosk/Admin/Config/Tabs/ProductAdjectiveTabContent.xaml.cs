/*
 * Scrollable view whose content comes entirely from its paired XAML markup, built in the
 * constructor.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs
{
    public partial class ProductAdjectiveTabContent : ScrollView
    {
        public ProductAdjectiveTabContent()
        {
            InitializeComponent();
        }
    }
}
