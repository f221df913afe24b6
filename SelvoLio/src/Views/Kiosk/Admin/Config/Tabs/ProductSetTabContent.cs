/*
 * A scrollable MAUI view whose constructor sets up its contents by calling InitializeComponent.
 */
#pragma warning disable
namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs
{
    public partial class ProductSetTabContent : global::Microsoft.Maui.Controls.ScrollView
    {
        public ProductSetTabContent()
        {
            this.InitializeComponent();
        }
    }
}
