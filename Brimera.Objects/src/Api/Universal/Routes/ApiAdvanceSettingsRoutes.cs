/*
 * Route constants Mentions and SetMentions, each built as "/AdvanceSettings/" plus its own name.
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiAdvanceSettingsRoutes
    {
        public const string Scope = "/AdvanceSettings/";
        public const string Mentions = Scope + "Mentions";
        public const string SetMentions = Scope + "SetMentions";
    }
}
