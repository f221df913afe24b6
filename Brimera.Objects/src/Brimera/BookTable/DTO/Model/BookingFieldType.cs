/*
 * Booking field settings, numbered 0 to 3 from Disabled to Mandatory.
 */
namespace Brimera.BookTable.DTO.Model
{
    public enum BookingFieldType
    {
        Disabled = 0,
        Optional = 1,
        Additional = 2,
        Mandatory = 3,
    }
}
