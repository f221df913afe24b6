/*
 * Route path constants for accounting mapping, each formed at compile time as Scope plus the
 * constant's own name, so List is "/AccountingMapping/List".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiAccountingMappingRoutes
    {
        /// <summary>
        /// Leading and trailing slashes let suffixes append directly; changing Scope moves every
        /// route in the class.
        /// </summary>
        public const string Scope = "/AccountingMapping/";
        public const string List = Scope + "List";
        public const string Models = Scope + "Models";
        public const string SaveModel = Scope + "SaveModel";
        public const string DeleteModel = Scope + "DeleteModel";
        public const string Get = Scope + "Get";
        public const string Validate = Scope + "Validate";
        public const string Import = Scope + "Import";
        public const string Activate = Scope + "Activate";
        public const string Run = Scope + "Run";
        public const string Preview = Scope + "Preview";
        public const string MonthState = Scope + "MonthState";
        public const string Send = Scope + "Send";
    }
}
