/*
 * Route constants for bill groups, each "/BillGroup/" plus a suffix equal to the constant's name,
 * so BillGroups is "/BillGroup/BillGroups" and CreateMonthlyBillGroups is
 * "/BillGroup/CreateMonthlyBillGroups".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiBillGroupRoutes
    {
        public const string Scope = "/BillGroup/";
        public const string CreateBillGroup = Scope + "CreateBillGroup";
        /// <summary>
        /// CreateBillGroupFromToBillWithPayments extends the previous path, so the two differ only
        /// by their trailing text and must be compared as whole strings.
        /// </summary>
        public const string CreateBillGroupFromToBill = Scope + "CreateBillGroupFromToBill";
        public const string CreateBillGroupFromToBillWithPayments = Scope + "CreateBillGroupFromToBillWithPayments";
        public const string RegenerateBillGroup = Scope + "RegenerateBillGroup";
        public const string BillGroups = Scope + "BillGroups";
        public const string SalesOrdersInBillGroup = Scope + "SalesOrdersInBillGroup";
        public const string SalesOrderDetailsInBillGroup = Scope + "SalesOrderDetailsInBillGroup";
        public const string SalesOrdersByCustomer = Scope + "SalesOrdersByCustomer";
        public const string CustomerSalesOrders = Scope + "CustomerSalesOrders";
        public const string SalesOrderPaymentsInAccount = Scope + "SalesOrderPaymentsInAccount";
        public const string BillableAccounts = Scope + "BillableAccounts";
        /// <summary>
        /// No value here ends with a slash, unlike the BlobData and FiscalArchive route classes.
        /// </summary>
        public const string CreateMonthlyBillGroups = Scope + "CreateMonthlyBillGroups";
    }
}
