/*
 * Three route constants, each "/Config/" plus the constant's name, e.g. CloudCredential is
 * "/Config/CloudCredential".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiConfigRoutes
    {
        public const string Scope = "/Config/";
        public const string ConfigObject = Scope + "ConfigObject";
        public const string ImportProductConfigObject = Scope + "ImportProductConfigObject";
        public const string CloudCredential = Scope + "CloudCredential";
    }
}
