/*
 * A ScrollView whose constructor only builds its XAML-declared layout and adds no logic.
 */
using Brimera.Objects.Config;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class PaymentTabContent : ScrollView
{
    public PaymentTabContent()
    {
        // Creates the XAML-declared child elements, which exist only after this call.
        InitializeComponent();
    }
}
