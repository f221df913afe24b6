/*
 * Route constants under "/Adjective/": Adjectives and Adjective, differing only by the plural.
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiAdjectiveRoutes
    {
        public const string Scope = "/Adjective/";
        public const string Adjectives = Scope + "Adjectives";
        public const string Adjective = Scope + "Adjective";
    }
}
