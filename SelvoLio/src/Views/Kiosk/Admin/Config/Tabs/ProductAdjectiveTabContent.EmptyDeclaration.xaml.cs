using SelvoLio.ViewModels;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class ProductAdjectiveTabContent : ScrollView
{
}
