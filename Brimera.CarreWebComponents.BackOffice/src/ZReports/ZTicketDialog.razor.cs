using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.Objects;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>
/// Modal displaying one order's tickets through the ticket panel.
/// </summary>
[Authorize]
public partial class ZTicketDialog : ComponentBase
{
    /// <summary>
    /// Provides the Close button label.
    /// </summary>
    [Inject] private IStringLocalizer<ZReportsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;
    /// <summary>
    /// Cascaded by MudDialog; it is only set when the component is opened through the dialog
    /// service.
    /// </summary>
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;

    /// <summary>The order whose tickets are shown.</summary>
    [Parameter, EditorRequired] public SalesOrder Order { get; set; } = null!;

    /// <summary>All orders of the Z (already fetched by the caller).</summary>
    [Parameter] public IReadOnlyList<SalesOrder> Orders { get; set; } = [];

    /// <summary>Opens the ticket strips for one order.</summary>
    public static async Task ShowAsync(IDialogService dialogService, SalesOrder order, IReadOnlyList<SalesOrder>? orders = null)
    {
        // Keys must match the parameter property names, so nameof keeps them in step with any
        // rename.
        DialogParameters parameters = new()
        {
            { nameof(Order), order },
            { nameof(Orders), orders ?? [order] },
        };
        // The order's ActualNumber becomes the dialog title.
        var dialog = await dialogService.ShowAsync<ZTicketDialog>(order.ActualNumber, parameters,
            new DialogOptions { MaxWidth = MaxWidth.ExtraLarge, FullWidth = true, CloseButton = true });
        // Completes only when the dialog is closed, so callers that await ShowAsync resume after
        // it closes.
        await dialog.Result;
    }
}
