using SelvoLio.Controls;
using SelvoLio.ViewModels;
using SelvoLio.Views.Dialogs;

namespace SelvoLio.Views
{
    public partial class KeyboardSettingsFormDialog : ContentPage
    {

    }
}
