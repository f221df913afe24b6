/*
 * Four route constants under "/CashAutomate/": Status, Start, Poll and Cancel, each Scope plus its
 * name.
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiCashAutomateRoutes
    {
        public const string Scope = "/CashAutomate/";
        public const string Status = Scope + "Status";
        public const string Start = Scope + "Start";
        public const string Poll = Scope + "Poll";
        public const string Cancel = Scope + "Cancel";
    }
}
