/*
 * Route constants for business management reports, each "/BusinessManagement/" plus the constant's
 * name, e.g. GrandTotals is "/BusinessManagement/GrandTotals".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiBusinessManagementRoutes
    {
        public const string Scope = "/BusinessManagement/";
        public const string CashDrawerMultiPdf = Scope + "CashDrawerMultiPdf";
        public const string CashDrawerPdf = Scope + "CashDrawerPdf";
        public const string CashDrawerReports = Scope + "CashDrawerReports";
        public const string FinancialPeriods = Scope + "FinancialPeriods";
        public const string Scoring = Scope + "Scoring";
        public const string GrandTotals = Scope + "GrandTotals";
    }
}
