/*
 * Five label route constants, each "/Label/" plus the constant's name, e.g. SaveProductLabels is
 * "/Label/SaveProductLabels".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiLabelRoutes
    {
        public const string Scope = "/Label/";
        public const string Labels = Scope + "Labels";
        public const string Label = Scope + "Label";
        public const string ReInitLabels = Scope + "ReInitLabels";
        public const string ProductLabels = Scope + "ProductLabels";
        public const string SaveProductLabels = Scope + "SaveProductLabels";
    }
}
