/*
 * Holds a scope prefix and the one config path concatenated from it at compile time.
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiRenriLiaPlusRoutes
    {
        /// <summary>
        /// Single route "/RenriLiaPlus/RenriLiaPlusConfig".
        /// </summary>
        public const string Scope = "/RenriLiaPlus/";
        public const string RenriLiaPlusConfig = Scope + "RenriLiaPlusConfig";
    }
}
