/*
 * Four route constants under "/CustomerOutstanding/": List, Set, Check and Force.
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiCustomerOutstandingRoutes
    {
        public const string Scope = "/CustomerOutstanding/";
        public const string List = Scope + "List";
        public const string Set = Scope + "Set";
        public const string Check = Scope + "Check";
        public const string Force = Scope + "Force";
    }
}
