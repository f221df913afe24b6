/*
 * A MudBlazor confirmation dialog that asks for an inventory date before closing the sheet
 * identified by SalesOrderId, with its markup built by hand in BuildRenderTree. OnInitialized
 * seeds _Date, the date picker writes changes back into _Date, and the Save button is enabled only
 * while a date is set. SaveAsync sends the order id and date to the caller's Save delegate, which
 * returns null on success or an error text. On success the dialog closes with Ok(true). On error
 * the text is shown in a snackbar and the dialog stays open for another try.
 */
using Brimera.ApplicationObjects;
using System;
using System.Threading.Tasks;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Stock.Resources;
using Brimera.Objects.Api.Universal.Payloads;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stock;

[Authorize]
public class InventoryCloseDialog : ComponentBase
{
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = null!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IStringLocalizer<StockText> L { get; set; } = null!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    [Parameter]
    [EditorRequired]
    public Func<InventoryCloseFormRequest, Task<string?>> Save { get; set; } = null!;

    [Parameter]
    [EditorRequired]
    public Guid SalesOrderId { get; set; }

    [Parameter]
    public DateTime? InitialDate { get; set; }

    private DateTime? _Date;
    private bool _Busy;

    protected override void OnInitialized()
    {
        // Falls back to today when no initial date is given. The time part is dropped, so an
        // InitialDate of 14:30 on some day becomes midnight of that same day.
        _Date = (InitialDate ?? DateTime.Today).Date;
    }

    private async Task SaveAsync()
    {
        // This is set before the await so the first re-render of the event handler passes
        // Busy=true to the action buttons while Save is running.
        _Busy = true;
        try
        {
            string? error = await Save(new InventoryCloseFormRequest { SalesOrderId = SalesOrderId, InventoryDate = _Date });
            // Only null means success, so an empty string still counts as an error and keeps the
            // dialog open.
            if (error is not null)
            {
                Snackbar.Add(error, Severity.Error);
                // Leaves the dialog open so the user can change the date and retry. The finally
                // block still clears _Busy.
                return;
            }
            MudDialog.Close(DialogResult.Ok(true));
        }
        finally
        {
            // Runs on success, on error and when Save throws, so the buttons never stay stuck in
            // the busy state. An exception still propagates to the caller.
            _Busy = false;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "Class", "dlg-compact");
        builder.AddAttribute(2, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudText>(3);
            title.AddComponentParameter(4, "Typo", Typo.h6);
            title.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(6, L["CloseSheet"].Value)));
            title.CloseComponent();
        }));
        builder.AddAttribute(7, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudDatePicker>(8);
            content.AddComponentParameter(9, "T", "DateTime?");
            content.AddComponentParameter(10, "Label", L["InventoryDate"].Value);
            // Blocks picking a date later than today.
            content.AddComponentParameter(11, "MaxDate", (DateTime?)DateTime.Today);
            content.AddComponentParameter(12, "Required", true);
            content.AddComponentParameter(13, "RequiredError", L["RequiredField"].Value);
            content.AddComponentParameter(14, "Variant", Variant.Outlined);
            content.AddComponentParameter(15, "Margin", Margin.Dense);
            content.AddComponentParameter(16, "Class", "mb-3");
            content.AddComponentParameter(17, "Date", _Date);
            // The callback is bound to this component, so each change re-renders the dialog and
            // recomputes CanSave from the new _Date.
            content.AddComponentParameter(18, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, value => _Date = value));
            content.CloseComponent();
            content.AddMarkupContent(19, "\r\n        ");
            content.OpenComponent<MudAlert>(20);
            content.AddComponentParameter(21, "Severity", Severity.Warning);
            content.AddComponentParameter(22, "Dense", true);
            content.AddComponentParameter(23, "Variant", Variant.Outlined);
            content.AddAttribute(24, "ChildContent", (RenderFragment)(text => text.AddContent(25, L["CloseSheetConfirm"].Value)));
            content.CloseComponent();
        }));
        builder.AddAttribute(26, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<EditDialogActions>(27);
            // Clearing the picker sets _Date to null, which disables Save. SaveAsync therefore
            // normally sends a non-null date.
            actions.AddComponentParameter(28, "CanSave", _Date.HasValue);
            actions.AddComponentParameter(29, "Busy", _Busy);
            actions.AddComponentParameter(30, "OnSave", EventCallback.Factory.Create(this, SaveAsync));
            actions.AddComponentParameter(31, "OnCancel", EventCallback.Factory.Create(this, () => MudDialog.Cancel()));
            actions.AddComponentParameter(32, "SaveLabel", L["CloseSheet"].Value);
            actions.AddComponentParameter(33, "CancelLabel", L["Cancel"].Value);
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
