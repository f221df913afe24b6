/*
 * Scrollable view whose content and layout come entirely from its XAML markup.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs
{
    public partial class WelcomeTabContent : ScrollView
    {
        public WelcomeTabContent()
        {
            // Builds the XAML-defined children; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
