using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Diagnostics.CodeAnalysis;

namespace SelvoLio.ViewModels
{
    [QueryProperty(nameof(PosContext), nameof(PosContext))]
    public partial class PosOrderViewModel : BasePosPageViewModel
    {
    }
}
