/*
 * Three route constants, each "/ExternalEdition/" plus the constant's name, e.g.
 * "/ExternalEdition/OrderExternalEditionStartRequest".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiExternalEditionRoutes
    {
        public const string Scope = "/ExternalEdition/";
        public const string OrderExternalEditionStartRequest = Scope + "OrderExternalEditionStartRequest";
        public const string OrderExternalEditionEndRequest = Scope + "OrderExternalEditionEndRequest";
        public const string OrderExternalEditionAddLineRequest = Scope + "OrderExternalEditionAddLineRequest";
    }
}
