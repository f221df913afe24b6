using MudBlazor;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Bills
{
    /// <summary>Back-office bill documents: a piece filter, a search and state tabs over the
    /// month's documents (or the whole period's for the overdue tabs), with summary figures and
    /// invoice reminders.</summary>
    [Authorize]
    public partial class BillDocumentsPage : ComponentBase
    {
        [Inject] private IDialogService DialogService { get; set; } = default!;
        [Inject] private NavigationOrchestratorService Navigation { get; set; } = default!;
        [Inject] private IInvoiceSystemLicence InvoiceSystemLicence { get; set; } = default!;
        [Inject] private CustomerAccountApiService CustomerAccountApi { get; set; } = default!;
        [Inject] private IStringLocalizer<Resources.BillsText> L { get; set; } = default!;
        [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

        private BillDocument[] _Documents = [];
        private IReadOnlyList<BillDocument> _Shown = [];
        private BillDocument? _Selected;
        private BillPieceFilter _Piece;
        private BillStateTab _Tab;
        private string? _Search;
        private Dictionary<BillStateTab, int> _Counts = [];
        private bool _Loading = true;
        private bool _LicenceEnabled;
        /// <summary>
        /// Starts on the first of the current month; every month value keeps day 1 so comparisons
        /// match.
        /// </summary>
        private DateTime _Month = new(System.DateTime.Today.Year, System.DateTime.Today.Month, 1);
        /// <summary>Summary figures; hidden when their fetch fails.</summary>
        private BillDashboard? _Dashboard;
        /// <summary>A row's dialog is open.</summary>
        private bool _Opening;
        private string? _Error;
        /// <summary>Why the reminder could not be sent.</summary>
        private string? _ActionError;
        /// <summary>A notice raised by the reminder panel.</summary>
        private string? _Notice;
        /// <summary>The invoice's panel; ref-captured so reminders prepare it.</summary>
        private InvoiceReminderPanel? _Reminder;
        /// <summary>Mirrors bubbled up from the panel, which owns the sending state.</summary>
        private bool _Reminding;

        private string? RemainingText(BillDocument document) => document.Remaining > 0 ? Currency.Format(document.Remaining) : null;
        /// <summary>
        /// Documents in a monthly invoice and documents neither invoiced nor paid show no due date
        /// of their own.
        /// </summary>
        private static string? DueText(BillDocument document) => document.IsInMonthlyInvoice || document.State is not (EBillDocumentState.Invoiced or EBillDocumentState.Paid) || document.PrintedDueDate is null
            ? null : document.PrintedDueDate.Value.ToString("dd/MM/yyyy");
        /// <summary>
        /// The extra class lets narrow card layouts hide a cell whose value is absent.
        /// </summary>
        private static string NaClass(string? value) => value is null ? " bl-na" : string.Empty;

        private decimal ShownRemaining => _Shown.Sum(document => document.Remaining);
        private bool Busy => _Loading || _Opening || _Reminding;
        /// <summary>The pager, shown only for long lists; a null `PagerContent` renders the table
        /// without a footer.</summary>
        private RenderFragment TablePager => b => { b.OpenComponent<MudTablePager>(0); b.CloseComponent(); };
        /// <summary>The whole-period tabs need the licence and are hidden without it.</summary>
        private BillStateTab[] VisibleTabs => Enum.GetValues<BillStateTab>().Where(tab => _LicenceEnabled || !BillListFilter.NeedsWholePeriod(tab)).ToArray();

        protected override async Task OnInitializedAsync()
        {
            // Read once on load; the visible tabs and reminder columns depend on it for the page's
            // life.
            _LicenceEnabled = await InvoiceSystemLicence.IsDeblockedAsync();
            await LoadAsync();
        }

        private async Task LoadAsync()
        {
            _Loading = true;
            _Error = null;
            _Selected = null;
            // The panel is closed before reloading so a reminder prepared for a row of the old set
            // is not left open over the new one.
            if (_Reminder is not null) await _Reminder.CloseAsync();
            try
            {
                var dashboard = await CustomerAccountApi.GetBillDashboardApiAsync();
                // A failed summary fetch hides the dashboard but does not block the list; only a
                // failed document fetch sets the error.
                _Dashboard = dashboard is { IsSuccess: true } success ? success.Data : null;
                // The whole-period tabs use the overdue filter and ignore the month, so a month
                // change while on them changes nothing until a month tab is chosen again.
                var filter = BillListFilter.NeedsWholePeriod(_Tab) ? BillListFilter.OverdueFilter() : BillListFilter.MonthFilter(_Month);
                var result = await CustomerAccountApi.GetBillDocumentsApiAsync(filter);
                if (result is { IsSuccess: true, Data: { } data })
                    _Documents = data;
                else
                {
                    _Documents = [];
                    _Error = L.ApiErrorText(result.ErrorMessage);
                }
                RefreshView();
            }
            finally
            {
                _Loading = false;
            }
        }

        private async Task SelectMonthAsync((DateTime From, DateTime To) range)
        {
            // The selector gives a range, but only its start month matters: any day in March gives
            // the 1st of March, and a repeat of the current month skips the reload.
            var month = new DateTime(range.From.Year, range.From.Month, 1);
            if (Busy || month == _Month) return;
            _Month = month;
            await LoadAsync();
        }

        private void SelectPiece(BillPieceFilter piece)
        {
            _Piece = piece;
            RefreshView();
        }

        private void Search(string text)
        {
            _Search = text;
            RefreshView();
        }

        private async Task SelectTabAsync(int index)
        {
            // The index comes from the tabs built over the visible set, and a missing tab gives -1
            // from Array.IndexOf, which this check rejects.
            if (Busy || index < 0 || index >= VisibleTabs.Length) return;
            var previous = BillListFilter.NeedsWholePeriod(_Tab);
            _Tab = VisibleTabs[index];
            // Crossing between a month tab and a whole-period tab changes the server filter, so
            // only that crossing reloads; a move within the same kind filters the loaded set
            // again.
            if (previous != BillListFilter.NeedsWholePeriod(_Tab))
                await LoadAsync();
            else
                RefreshView();
        }

        /// <summary>The client-side subset over the loaded set, plus every visible tab's count
        /// (its own filter and search) — a tab without the licence is neither displayed nor
        /// loaded, so it is never counted. The selection is dropped when its row left the set.</summary>
        private void RefreshView()
        {
            _Shown = BillListFilter.Apply(_Documents, _Piece, _Tab, _Search);
            _Counts = VisibleTabs.ToDictionary(tab => tab, tab => BillListFilter.Apply(_Documents, _Piece, tab, _Search).Count);
            // The selection is kept by reference, so after a reload it is dropped even when the
            // same document is in the new set.
            if (_Selected is not null && !_Shown.Contains(_Selected)) _Selected = null;
        }

        /// <summary>Selects the row and opens its dialog, which can prepare a reminder or reload
        /// the list.</summary>
        private async Task OpenDocumentAsync(TableRowClickEventArgs<BillDocument> args)
        {
            if (Busy || args.Item is not { } document) return;
            _Selected = document;
            _Opening = true;
            try
            {
                // Reminding is offered only with the licence and for a document that can be
                // reminded; the dialog gets the reload so its changes show in the list.
                await BillDocumentDialog.ShowAsync(DialogService, document, _LicenceEnabled && BillListFilter.CanRemind(document),
                    () => RemindAsync(document), null, LoadAsync);
            }
            finally
            {
                _Opening = false;
            }
        }

        private Task RemindAsync(BillDocument document)
        {
            _ActionError = null;
            _Notice = null;
            // With no panel captured yet, the reminder does nothing and the cleared messages stay
            // empty.
            return _Reminder is not null ? _Reminder.PrepareAsync(document.CustomerId) : Task.CompletedTask;
        }
    }
}
