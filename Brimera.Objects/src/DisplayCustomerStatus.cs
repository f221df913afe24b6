/*
 * French display labels for the deleted and active customer states.
 */
namespace Brimera.Objects
{
    public class DisplayCustomerStatus
    {
        public const string Deleted = "Supprimé";
        public const string Active = "Actif";
    }
}
