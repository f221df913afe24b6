/*
 * ZalneRexConfig and WebAppSwitches are each Scope plus their own name, e.g.
 * "/ZalneRex/WebAppSwitches".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiZalneRexRoutes
    {
        /// <summary>
        /// Two routes under "/ZalneRex/".
        /// </summary>
        public const string Scope = "/ZalneRex/";
        public const string ZalneRexConfig = Scope + "ZalneRexConfig";
        public const string WebAppSwitches = Scope + "WebAppSwitches";
    }
}
