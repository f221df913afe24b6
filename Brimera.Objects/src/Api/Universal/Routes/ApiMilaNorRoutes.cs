/*
 * Holds a scope prefix and one path constant concatenated from it at compile time.
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiMilaNorRoutes
    {
        /// <summary>
        /// Single route "/MilaNor/Day".
        /// </summary>
        public const string Scope = "/MilaNor/";
        public const string Day = Scope + "Day";
    }
}
