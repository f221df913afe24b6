/*
 * Edits four free-text fields of a sales order in a MudBlazor dialog and hands the edits back as
 * an update request. OnInitialized copies the order's values into local fields, so typing in the
 * dialog leaves the Order object itself unchanged. Submit closes the dialog with an
 * UpdateSalesOrderInformationRequest built from those fields and the order's id. AskAsync shows
 * the dialog, awaits it, and returns that request, or null if the dialog was cancelled.
 */
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

[Authorize]
public partial class TicketInfoDialog
{
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;
    [Parameter, EditorRequired] public SalesOrder Order { get; set; } = null!;
    [Parameter] public string Title { get; set; } = string.Empty;

    private string _RefData = string.Empty;
    private string _Information = string.Empty;
    private string _CustomerComment = string.Empty;
    private string _SourceOrigin = string.Empty;

    /// <summary>
    /// Nulls become empty strings, so a field that was null and left untouched is sent back as an
    /// empty string rather than null.
    /// </summary>
    protected override void OnInitialized()
    {
        _RefData = Order.RefData ?? string.Empty;
        _Information = Order.Information ?? string.Empty;
        _CustomerComment = Order.CustomerComment ?? string.Empty;
        _SourceOrigin = Order.SourceOrigin ?? string.Empty;
    }

    private void Submit()
    {
        // Every field is sent whether changed or not, tied to the order by its SalesOrderId.
        MudDialog.Close(DialogResult.Ok(new UpdateSalesOrderInformationRequest
                                        {
                                            SalesOrderId = Order.SalesOrderId,
                                            RefData = _RefData,
                                            Information = _Information,
                                            CustomerComment = _CustomerComment,
                                            SourceOrigin = _SourceOrigin
                                        }));
    }

    public static async Task<UpdateSalesOrderInformationRequest?> AskAsync(IDialogService dialogService, string title, SalesOrder order)
    {
        DialogParameters<TicketInfoDialog> parameters = new()
                                                        {
                                                            { x => x.Title, title },
                                                            { x => x.Order, order },
                                                        };

        IDialogReference dialog = await dialogService.ShowAsync<TicketInfoDialog>(title, parameters);
        DialogResult? result = await dialog.Result;
        // A cancelled dialog, or result data of any other type, yields null.
        return result is { Canceled: false } ? result.Data as UpdateSalesOrderInformationRequest : null;
    }
}
