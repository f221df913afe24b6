/*
 * Route constants for customer accounts, each "/CustomerAccount/" plus the constant's own name,
 * e.g. AccountBalance is "/CustomerAccount/AccountBalance".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiCustomerAccountRoutes
    {
        public const string Scope = "/CustomerAccount/";
        public const string AccountBalance = Scope + "AccountBalance";
        public const string AccountLines = Scope + "AccountLines";
        /// <summary>
        /// Transaction, SalesOrderTransaction and NewSalesOrderTransaction share endings, so they
        /// are distinct only as whole strings; the same holds for AccountOperations and
        /// AccountOperationReport.
        /// </summary>
        public const string Transaction = Scope + "Transaction";
        public const string SalesOrderTransaction = Scope + "SalesOrderTransaction";
        public const string CancelInvoiceSettlement = Scope + "CancelInvoiceSettlement";
        public const string NewSalesOrderTransaction = Scope + "NewSalesOrderTransaction";
        public const string AddSalesOrderToAccount = Scope + "AddSalesOrderToAccount";
        public const string InitAccountBalances = Scope + "InitAccountBalances";
        public const string SyncAccountData = Scope + "SyncAccountData";
        public const string AccountReport = Scope + "AccountReport";
        public const string AccountOperations = Scope + "AccountOperations";
        public const string AccountOperationReport = Scope + "AccountOperationReport";
        public const string TransactionReport = Scope + "TransactionReport";
        public const string AccountsToDate = Scope + "AccountsToDate";
    }
}
