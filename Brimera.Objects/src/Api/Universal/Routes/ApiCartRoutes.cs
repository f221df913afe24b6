/*
 * Four cart route constants, each "/Cart/" plus its name, e.g. "/Cart/Accept".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiCartRoutes
    {
        public const string Scope = "/Cart/";
        public const string List = Scope + "List";
        public const string Refuse = Scope + "Refuse";
        public const string Restore = Scope + "Restore";
        public const string Accept = Scope + "Accept";
    }
}
