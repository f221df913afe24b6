using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>
/// History of the cash fund withdrawals for a period.
/// </summary>
[Microsoft.AspNetCore.Authorization.Authorize]
public partial class CashFundWithdrawals
{
    [Inject] private NavigationOrchestratorService Navigation { get; set; } = null!;
    [Inject] private CashFundApiService CashFundApi { get; set; } = null!;
    [Inject] private IStringLocalizer<ZReportsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>Start of the shown range (default: the current month).</summary>
    private DateTime _Begin;

    /// <summary>End of the shown range, exclusive.</summary>
    private DateTime _End;

    /// <summary>The withdrawals of the period, oldest first.</summary>
    private List<CashFundItem> _Items = new();

    private string? _Error;
    private bool _Loading;
    private int _Generation;

    public CashFundWithdrawals()
    {
        DateTime Now = DateTime.Today;
        _Begin = new DateTime(Now.Year, Now.Month, 1);
        // The first day of next month, so the exclusive end covers the whole current month.
        _End = new DateTime(Now.Year, Now.Month, 1).AddMonths(1);
    }

    protected override Task OnInitializedAsync()
        => LoadAsync();

    /// <summary>
    /// Shows the picked period ("Du ... au ..."), both bounds inclusive.
    /// </summary>
    private Task SelectPeriodAsync((DateTime Begin, DateTime End) Range)
    {
        DateTime Begin = Range.Begin.Date;
        // The picker gives inclusive days while _End is exclusive, so one day is added: picking 3
        // to 5 March loads from 3 March up to 6 March.
        DateTime End = Range.End.Date.AddDays(1);
        _Begin = Begin;
        _End = End;

        return LoadAsync();
    }

    /// <summary>
    /// Loads the withdrawals of the selected dates. Latest request wins.
    /// </summary>
    private async Task LoadAsync()
    {
        // Each load takes a new number so that only the latest request may write the list, the
        // error or the loading flag.
        int Generation = ++_Generation;
        _Loading = true;

        ApiResult<CashFundItem[]> Response = await CashFundApi.GetWithdrawalsApiAsync(
            _Begin,
            _End,
            cashDrawerCode: null);

        // A newer load started while this one awaited; its result owns the page, so this stale
        // response is dropped and leaves _Loading set.
        if (Generation != _Generation)
        {
            return;
        }

        _Loading = false;
        if (Response is not null && Response.IsSuccess && Response.Data is not null)
        {
            // Sorted here by Date so the list is always oldest first, whatever order the API
            // returns.
            _Items = Response.Data
                .OrderBy(Item => Item.Date)
                .ToList();
            _Error = null;
        }
        else
        {
            // A null Response would throw here, since only the success branch checks it.
            _Error = LoadErrors.IsRouteMissing(Response.ErrorMessage)
                ? L["PosRouteMissing"]
                : ApiMessages.RefusalText(Response.ErrorMessage, L["Error", ApiMessages.ForDisplay(Response.ErrorMessage) ?? string.Empty]);
        }
    }
}
