/*
 * Two route constants: "/Health/GetReport" and "/Health/RebuildReport".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiHealthRoutes
    {
        public const string Scope = "/Health/";
        public const string GetReport = Scope + "GetReport";
        public const string RebuildReport = Scope + "RebuildReport";
    }
}
