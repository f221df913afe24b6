using SelvoLio.ViewModels;
using Brimera.Objects.Config;
using Brimera.Objects.UIConfig;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class GeneralAppearanceTabContent : ScrollView
{
}
