/*
 * Route constants for database splits, each "/DbSplit/" plus the constant's own name, e.g.
 * RepairSplit is "/DbSplit/RepairSplit"; seven paths in all.
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiDbSplitRoutes
    {
        public const string Scope = "/DbSplit/";
        public const string GetDbSplits = Scope + "GetDbSplits";
        public const string SplitMonths = Scope + "SplitMonths";
        public const string CreateOrUpdateSplit = Scope + "CreateOrUpdateSplit";
        public const string RepairSplit = Scope + "RepairSplit";
        public const string RequestSplit = Scope + "RequestSplit";
        public const string CheckSplits = Scope + "CheckSplits";
        public const string GetSplitAlerts = Scope + "GetSplitAlerts";
    }
}
