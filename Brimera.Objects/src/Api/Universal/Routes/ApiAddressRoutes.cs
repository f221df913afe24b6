/*
 * Two route constants; Address resolves to "/Adress/Adress".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiAddressRoutes
    {
        public const string Scope = "/Adress/";
        public const string Address = Scope + "Adress";
    }
}
