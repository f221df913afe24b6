/*
 * Route constants for the cash fund, each "/CashFund/" plus the constant's own name, e.g.
 * CorrectOpening is "/CashFund/CorrectOpening"; seven paths in all.
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiCashFundRoutes
    {
        public const string Scope = "/CashFund/";
        public const string State = Scope + "State";
        public const string Open = Scope + "Open";
        public const string Contribute = Scope + "Contribute";
        public const string Withdraw = Scope + "Withdraw";
        public const string CorrectOpening = Scope + "CorrectOpening";
        public const string Withdrawals = Scope + "Withdrawals";
        public const string Archived = Scope + "Archived";
    }
}
