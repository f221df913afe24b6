/*
 * Scope has no trailing slash, so State equals Scope and Validate is
 * "/FiscalConfiguration/Validate".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiFiscalConfigurationRoutes
    {
        public const string Scope = "/FiscalConfiguration";
        public const string State = Scope;
        public const string Validate = Scope + "/Validate";
    }
}
