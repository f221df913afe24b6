/*
 * Raises a change notification for RemainingDue whenever AmountDue or TotalReceived changes, so
 * views bound to RemainingDue read it again.
 */
using SelvoLio.Models;
using SelvoLio.Services;
using SelvoLio.Services.Kiosk;
using Brimera.Objects;
using Brimera.Objects.ApiClient;
using Brimera.Objects.Pos;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels;

public partial class PosPaymentOverlayViewModel : BaseBusinessPageViewModel
{
    #region Partial methods

    /// <summary>
    /// The new value is ignored; RemainingDue is re-read when the notification is raised.
    /// </summary>
    partial void OnAmountDueChanged(decimal value) => OnPropertyChanged(nameof(RemainingDue));

    /// <summary>
    /// Same notification as for AmountDue.
    /// </summary>
    partial void OnTotalReceivedChanged(decimal value) => OnPropertyChanged(nameof(RemainingDue));

    #endregion
}
