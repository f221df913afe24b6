/*
 * Route constants under "/FiscalArchive/"; every value ends with a slash, e.g. GetArchives is
 * "/FiscalArchive/GetArchives/".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiFiscalArchiveRoutes
    {
        public const string Scope = "/FiscalArchive/";
        public const string GetArchives = Scope + "GetArchives/";
        public const string GetArchiveContent = Scope + "GetArchiveContent/";
        public const string SaveArchive = Scope + "SaveArchive/";
        public const string GetPeriodGrandTotals = Scope + "GetPeriodGrandTotals/";
    }
}
