/*
 * A scroll view whose content comes from its paired XAML markup, built by the constructor.
 */
using Brimera.Objects.Kiosk;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs
{
    public partial class OrderTabContent : ScrollView
    {
        public OrderTabContent()
        {
            // Named elements from the XAML stay null until this call creates them.
            InitializeComponent();
        }
    }
}
