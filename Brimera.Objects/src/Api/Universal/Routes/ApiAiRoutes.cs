/*
 * Route constants for the AI endpoints, each "/Ai/" plus the constant's own name, e.g. Translate
 * is "/Ai/Translate"; all eight are compile-time strings, usable in attributes and switch cases.
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiAiRoutes
    {
        public const string Scope = "/Ai/";
        public const string Translate = Scope + "Translate";
        public const string GenerateTags = Scope + "GenerateTags";
        public const string AssignTags = Scope + "AssignTags";
        public const string GetTranslateButtonLabel = Scope + "GetTranslateButtonLabel";
        public const string GetButtonLabel = Scope + "GetButtonLabel";
        public const string Describe = Scope + "Describe";
        public const string DescribeImage = Scope + "DescribeImage";
        public const string ImportMenuCard = Scope + "ImportMenuCard";
    }
}
