/*
 * Store settings grouped into appearance, booking fields, booking list, map and general sections.
 * Each section starts as a default instance, never null.
 */
namespace Brimera.BookTable.DTO.Model;

public class StoreConfig
{
    public StoreConfigAppearance Appearance { get; set; } = new();
    public StoreConfigBookingFields BookingFields { get; set; } = new();
    public StoreConfigBookingList BookingList { get; set; } = new();
    public StoreConfigMap Map { get; set; } = new();
    public StoreConfigGeneral General { get; set; } = new();
}
