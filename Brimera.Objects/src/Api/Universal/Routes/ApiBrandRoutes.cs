/*
 * Route constants Brands and Brand, built as "/Brand/" plus each name.
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiBrandRoutes
    {
        public const string Scope = "/Brand/";
        public const string Brands = Scope + "Brands";
        public const string Brand = Scope + "Brand";
    }
}
