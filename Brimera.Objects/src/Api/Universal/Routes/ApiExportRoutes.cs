/*
 * One route constant, ExportLineData, at "/Export/ExportLineData".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiExportRoutes
    {
        public const string Scope = "/Export/";
        public const string ExportLineData = Scope + "ExportLineData";
    }
}
