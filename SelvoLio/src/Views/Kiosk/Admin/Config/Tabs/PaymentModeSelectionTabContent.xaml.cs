/*
 * Code-behind for a scrollable tab whose layout comes from its compiled XAML.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentModeSelectionTabContent : ScrollView
    {
        public PaymentModeSelectionTabContent()
        {
            // Builds the XAML-declared controls, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
