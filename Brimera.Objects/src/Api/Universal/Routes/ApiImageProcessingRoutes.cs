/*
 * Two route constants: "/ImageProcessing/Crop" and "/ImageProcessing/RemoveBackground".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiImageProcessingRoutes
    {
        public const string Scope = "/ImageProcessing/";
        public const string Crop = Scope + "Crop";
        public const string RemoveBackground = Scope + "RemoveBackground";
    }
}
