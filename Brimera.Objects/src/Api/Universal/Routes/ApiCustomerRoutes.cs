/*
 * Route constants for customers, each "/Customer/" plus the constant's own name, e.g.
 * CustomerByEmail is "/Customer/CustomerByEmail".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiCustomerRoutes
    {
        public const string Scope = "/Customer/";
        /// <summary>
        /// CustomerLines, Customer and Customers share the same start, and Customer is a prefix of
        /// many others here, so matching must use the full path.
        /// </summary>
        public const string CustomerLines = Scope + "CustomerLines";
        public const string Customer = Scope + "Customer";
        public const string UpsertFromSirene = Scope + "UpsertFromSirene";
        public const string Customers = Scope + "Customers";
        public const string CustomerByLogin = Scope + "CustomerByLogin";
        public const string CustomerByAccountNumber = Scope + "CustomerByAccountNumber";
        public const string CustomerByEmail = Scope + "CustomerByEmail";
        public const string ChangeLogin = Scope + "ChangeLogin";
        public const string CandidateLogin = Scope + "CandidateLogin";
        public const string AccountNumber = Scope + "AccountNumber";
        public const string Anonymize = Scope + "Anonymize";
        public const string CustomerReport = Scope + "CustomerReport";
        public const string PrimaryAddress = Scope + "PrimaryAddress";
        public const string PersonDetails = Scope + "PersonDetails";
        public const string WebCustomers = Scope + "WebCustomers";
        public const string CustomerSearch = Scope + "CustomerSearch";
        public const string CustomerDetail = Scope + "CustomerDetail";
    }
}
