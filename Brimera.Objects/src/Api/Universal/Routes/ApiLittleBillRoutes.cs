/*
 * Five route constants under "/LittleBill/", each Scope plus the constant's name, e.g.
 * IdentifyCustomerFromQr is "/LittleBill/IdentifyCustomerFromQr".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiLittleBillRoutes
    {
        public const string Scope = "/LittleBill/";
        public const string LittleBillKioskConfig = Scope + "LittleBillKioskConfig";
        public const string SearchCustomers = Scope + "SearchCustomers";
        public const string IdentifyCustomerFromQr = Scope + "IdentifyCustomerFromQr";
        public const string Loyalty = Scope + "Loyalty";
        public const string Stores = Scope + "Stores";
    }
}
