using Brimera.Common.Objects;
using SelvoLio.Controls;
using SelvoLio.ViewModels;
using SelvoLio.Views.Dialogs;
using WCV = Brimera.CarreWebComponents.PosView;

namespace SelvoLio.Views
{
    public partial class KeyboardSettingsFormDialog : ContentPage
    {

    }
}
