/*
 * One route constant, GetLogEvents, at "/Log/GetLogEvents".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiLogRoutes
    {
        public const string Scope = "/Log/";
        public const string GetLogEvents = Scope + "GetLogEvents";
    }
}
