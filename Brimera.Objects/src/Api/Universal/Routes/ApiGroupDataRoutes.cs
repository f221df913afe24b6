/*
 * One route constant, GetGroupData, at "/GroupData/GetGroupData".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiGroupDataRoutes
    {
        public const string Scope = "/GroupData/";
        public const string GetGroupData = Scope + "GetGroupData";
    }
}
