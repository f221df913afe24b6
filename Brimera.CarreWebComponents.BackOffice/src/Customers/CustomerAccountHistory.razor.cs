/*
 * Shows a customer's account history for one month alongside the account balance as of now, inside
 * a back-office screen that requires authorization. On initialization the balance request and the
 * month's operations request run at the same time, each writing its own fields. Month changes come
 * through SelectMonthAsync, which resets _Month and re-reads the operations. The shared _Version
 * counter lets only the most recent operations request update the lines, the report, the error and
 * the loading flag.
 */
using System.Linq;

namespace Brimera.CarreWebComponents.BackOffice.Customers
{
    [Microsoft.AspNetCore.Authorization.Authorize]
    public partial class CustomerAccountHistory : Microsoft.AspNetCore.Components.ComponentBase
    {
        /// <summary>
        /// Filled from the report's transaction lines for the selected month, sorted by transaction
        /// date; it is cleared and refilled on each accepted read.
        /// </summary>
        private readonly System.Collections.Generic.List<Brimera.Objects.SalesOrderTransactionLine> _Lines
            = new System.Collections.Generic.List<Brimera.Objects.SalesOrderTransactionLine>();
        private Brimera.Objects.SalesOrderTransactionLinesReportItem _Report;
        /// <summary>
        /// Stays null when the balance call fails or no report item has a title with the expected
        /// prefix.
        /// </summary>
        private System.Nullable<decimal> _BalanceNow;
        private string _Error;
        private int _Version;
        /// <summary>
        /// Always the first day of a month, starting with the current one; SelectMonthAsync keeps
        /// that form.
        /// </summary>
        private System.DateTime _Month = new System.DateTime(System.DateTime.Today.Year, System.DateTime.Today.Month, 1);
        private System.DateTime _BalanceDate = System.DateTime.Now;
        private bool _Loading = true;
        [Microsoft.AspNetCore.Components.Inject] private System.IServiceProvider Services { get; set; }
        [Microsoft.AspNetCore.Components.Inject] private Brimera.CarreWebComponents.Services.IPosContext PosContext { get; set; }
        [Microsoft.AspNetCore.Components.Inject] private Brimera.Objects.Services.ApiServices.CustomerAccountApiService AccountApi { get; set; }
        [Microsoft.AspNetCore.Components.Inject] private Microsoft.Extensions.Localization.IStringLocalizer<Brimera.CarreWebComponents.BackOffice.Customers.Resources.CustomersText> L { get; set; }
        [Microsoft.AspNetCore.Components.Inject] private Brimera.ApplicationObjects.EstablishmentCurrency Currency { get; set; }
        /// <summary>
        /// The default instance means CustomerId and Login can be read without a null check before
        /// the parent sets the parameter.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter, Microsoft.AspNetCore.Components.EditorRequired] public Brimera.Objects.CustomerLine Line { get; set; } = new Brimera.Objects.CustomerLine();
        [Microsoft.AspNetCore.Components.Parameter] public Microsoft.AspNetCore.Components.EventCallback OnClose { get; set; }
        [Microsoft.AspNetCore.Components.Parameter] public bool IsPro { get; set; }
        [Microsoft.AspNetCore.Components.Parameter] public bool CanOperate { get; set; }
        /// <summary>Droit CirculationAdministration « gestion des comptes clients » : l'écran se suffit à lui-même (le parent n'en vérifie rien), on le contrôle aussi ici, comme CustomerAccountCashInTickets.</summary>
        [Microsoft.AspNetCore.Components.Parameter] public bool AllowCashInTickets { get; set; } = true;
        [Microsoft.AspNetCore.Components.Parameter] public Microsoft.AspNetCore.Components.EventCallback<string> OnOperation { get; set; }
        protected override async System.Threading.Tasks.Task OnInitializedAsync()
        {
            this.Services.ObservePermission(Brimera.Objects.Permissions.UserPermission.CirculationAdministration, true, "CustomerAccountHistory.Access");
            // The two reads can run concurrently because they write separate fields.
            await System.Threading.Tasks.Task.WhenAll(this.ReadBalanceAsync(), this.ReadMonthAsync());
        }
        private async System.Threading.Tasks.Task ReadBalanceAsync()
        {
            // Captured just before the request, so the end date sent is the moment this read
            // started.
            this._BalanceDate = System.DateTime.Now;
            Brimera.TechnicalServices.ApiResult<Brimera.Objects.ReportPrintResult> result = await this.AccountApi.GetAccountReportApiAsync(new Brimera.Objects.CustomerAccountReportRequest
            {
                PrintType = Brimera.Objects.ECustomerAccountReportPrintType.GivenDateALAFF193BalancePrint,
                CustomerId = this.Line.CustomerId,
                EndDate = this._BalanceDate,
                PrinterUserLogin = this.Line.Login,
                PrinterPosMachineName = this.PosContext.ServerMachineName,
                WithPrinting = false
            });
            // The balance is taken from the first single report item whose title starts with the
            // fixed prefix; a failed result, a missing item list or no match all give null.
            this._BalanceNow = result?.IsSuccess == true ? result.Data?.ReportItems?
                .OfType<Brimera.Objects.SingleReportItem>()
                .FirstOrDefault(item => item.Title?.StartsWith("SOLDE AU") == true)?.Value : null;
        }
        // Autonome : chaque période, qu'elle vienne du composant ou du code, relit les opérations, invalide les demandes antérieures (_Version) et purge l'historique de la période précédente.
        private async System.Threading.Tasks.Task ReadMonthAsync()
        {
            // Each call takes a new number; a call made for month A gets 1, and a quick switch to
            // month B gets 2.
            int version = ++this._Version;
            this._Loading = true;
            this._Error = null;
            Brimera.Objects.CustomerSaleRules.MonthBounds(this._Month, out System.DateTime begin, out System.DateTime end);
            Brimera.TechnicalServices.ApiResult<Brimera.Objects.ReportPrintResult> result = await this.AccountApi.GetAccountOperationsApiAsync(new Brimera.Objects.CustomerAccountOperationsRequest
            {
                CustomerId = this.Line.CustomerId,
                BeginDate = begin,
                EndDate = end,
                UserLogin = this.Line.Login,
                PosMachineName = this.PosContext.ServerMachineName
            });
            // When A's response arrives after B was requested, 1 differs from 2, so the stale
            // result is dropped and B's read alone updates the state and the loading flag.
            if (version != this._Version) return;
            // The previous month's lines are cleared only once an accepted response has arrived.
            this._Lines.Clear();
            this._Report = null;
            if (result?.IsSuccess == true && result.Data?.ReportItems?.OfType<Brimera.Objects.SalesOrderTransactionLinesReportItem>().FirstOrDefault() is Brimera.Objects.SalesOrderTransactionLinesReportItem item)
            {
                this._Report = item;
                // A null line collection is treated as empty, so a successful report with no lines
                // leaves an empty history and no error.
                this._Lines.AddRange((item.SalesOrderTransactionLines ?? System.Array.Empty<Brimera.Objects.SalesOrderTransactionLine>())
                    .OrderBy(line => line.TransactionDate));
            }
            else
            {
                // Falls back to the localized read-failure text when the API message yields
                // nothing to display.
                this._Error = Brimera.CarreWebComponents.BackOffice.Components.ApiMessages.ForDisplay(result?.ErrorMessage) ?? this.L["CustomerReadFailed"];
            }
            this._Loading = false;
        }
        /// <summary>
        /// Only the first date of the range is used, so a range starting on the 17th of a month
        /// selects the 1st of that month.
        /// </summary>
        private System.Threading.Tasks.Task SelectMonthAsync(System.ValueTuple<System.DateTime, System.DateTime> range) { this._Month = new System.DateTime(range.Item1.Year, range.Item1.Month, 1); return this.ReadMonthAsync(); }
    }
}
