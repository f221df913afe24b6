/*
 * Confirms a supplier receipt. The user picks a receipt date and, only when a line is short,
 * chooses whether to create the missing items. The choices go to the caller's Save callback, and
 * the dialog closes with true on success. An error message from Save is shown as a snackbar, and
 * the dialog stays open.
 */
using System;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Stock.Resources;
using Brimera.Objects.Api.Universal.Payloads;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stock;

[Authorize]
public partial class SupplierReceiptValidateDialog : ComponentBase
{
    [CascadingParameter]
    private IMudDialogInstance? MudDialog { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IStringLocalizer<StockText> L { get; set; } = null!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    [Parameter]
    public DateTime? InitialDate { get; set; }

    [Parameter, EditorRequired]
    public Guid SalesOrderId { get; set; }

    // TRUE when any line is short — only then is the create-missing toggle shown.
    [Parameter]
    public bool HasShortfall { get; set; }

    [Parameter, EditorRequired]
    public Func<SupplierReceiptValidateRequest, Task<string?>> Save { get; set; } = null!;

    private DateTime? _Date;
    private bool _CreateMissing;
    private bool _Busy;

    protected override void OnInitialized()
    {
        // When no date is given, today is used. A given value loses its time part, so 14:30 on a
        // day becomes midnight of that day.
        _Date = (InitialDate ?? DateTime.Today).Date;
    }

    private async Task SaveAsync()
    {
        _Busy = true;
        try
        {
            var error = await Save(new SupplierReceiptValidateRequest
            {
                SalesOrderId = SalesOrderId,
                ReceiptDate = _Date,
                CreateMissing = HasShortfall && _CreateMissing
            });

            if (error != null)
            {
                Snackbar.Add(error, Severity.Error);
                return;
            }

            // Callers receive only a success flag, not an id.
            MudDialog?.Close(DialogResult.Ok(true));
        }
        finally
        {
            _Busy = false;
        }
    }
}
