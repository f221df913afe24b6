using SelvoLio.Models;
using SelvoLio.ViewModels;
using Brimera.Objects.UIConfig;

namespace SelvoLio.Views;

public partial class KioskOrderMainVerticalView : ContentPage
{

}
