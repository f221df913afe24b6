/*
 * A ScrollView whose content and layout come from its paired XAML markup.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

#pragma warning disable CS0169
#pragma warning disable CS0414

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs
{
    public partial class CartTabContent : ScrollView
    {
        public CartTabContent()
        {
            // Builds the XAML-declared children; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
