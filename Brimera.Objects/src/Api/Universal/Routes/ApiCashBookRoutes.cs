/*
 * Route constants for the cash book, each "/CashBook/" plus the constant's name, e.g. Movements is
 * "/CashBook/Movements".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiCashBookRoutes
    {
        public const string Scope = "/CashBook/";
        public const string Month = Scope + "Month";
        public const string Movements = Scope + "Movements";
        public const string Item = Scope + "Item";
        public const string Inventory = Scope + "Inventory";
        public const string Settings = Scope + "Settings";
    }
}
