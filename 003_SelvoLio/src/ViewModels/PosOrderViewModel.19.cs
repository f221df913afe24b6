using Brimera.ZalneRex.Agent.Contracts.Common;
using Brimera.ZalneRex.Agent.Contracts.Enums;
using Brimera.ZalneRex.Agent.Contracts.VmModel;
using Brimera.ZalneRex.Agent.Contracts.VmModel.Dto;
using Brimera.CarreWebComponents.Agent.Controllers;
using Brimera.CarreWebComponents.Agent.Navigation;
using RenriLia.Plus.ApiClient.Client;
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
