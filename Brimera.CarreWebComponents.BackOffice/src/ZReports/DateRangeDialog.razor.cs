/*
 * Shows a MudBlazor dialog for choosing a date range and returns the choice as a pair of dates.
 * AskAsync passes an optional starting pair, as a DateRange, and the Future flag to the dialog,
 * then awaits its result.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

[Authorize]
public partial class DateRangeDialog
{
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;
    [Parameter] public DateRange? Initial { get; set; }
    [Parameter] public bool Future { get; set; }

    private DateRange? _Range;

    protected override void OnInitialized()
    {
        _Range = Initial;
    }

    public static async Task<(DateTime From, DateTime To)?> AskAsync(IDialogService dialogService, string title, (DateTime From, DateTime To)? initial = null, bool future=false)
    {
        DialogParameters<DateRangeDialog> dp = new()
        {
            { dialog => dialog.Initial, initial is null ? null : new DateRange(initial.Value.From, initial.Value.To) },
            { dialog => dialog.Future, future }
        };
        IDialogReference dialog = await dialogService.ShowAsync<DateRangeDialog>(title, dp, new DialogOptions { MaxWidth = MaxWidth.Large });
        DialogResult? result = await dialog.Result;
        // Null unless the dialog was confirmed with a DateRange whose ends are both set; time of
        // day is dropped, so 14:30 on a day becomes that day at midnight.
        return (result is { Canceled: false } && result.Data is DateRange { Start: { } from, End: { } to })
            ? (from.Date, to.Date)
            : null;
    }
}
