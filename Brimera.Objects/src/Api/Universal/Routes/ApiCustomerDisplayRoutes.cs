/*
 * One route constant, Receipts, whose value "/CustomerDisplay/Receipts/" ends with a slash.
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiCustomerDisplayRoutes
    {
        public const string Scope = "/CustomerDisplay/";
        public const string Receipts = Scope + "Receipts/";
    }
}
