using SelvoLio.ViewModels;
using Brimera.Objects.Kiosk;

#if ANDROID
using Android.Graphics;
#endif

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class OrderCompletedTabContent : ScrollView
{

    private KioskConfigDialogModel? ViewModel => BindingContext as KioskConfigDialogModel;

}
