/*
 * Route constants for inventory forms and campaigns, each "/Inventory/" plus the constant's own
 * name, e.g. CloseForm is "/Inventory/CloseForm" and CloseCampaign is "/Inventory/CloseCampaign";
 * nine paths in all.
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiInventoryRoutes
    {
        public const string Scope = "/Inventory/";
        public const string InventoryForms = Scope + "InventoryForms";
        public const string InventoryLines = Scope + "InventoryLines";
        public const string SetLines = Scope + "SetLines";
        public const string NewForm = Scope + "NewForm";
        public const string AddLines = Scope + "AddLines";
        public const string CloseForm = Scope + "CloseForm";
        public const string DeleteForm = Scope + "DeleteForm";
        public const string CloseCampaign = Scope + "CloseCampaign";
        public const string DuplicateForm = Scope + "DuplicateForm";
    }
}
