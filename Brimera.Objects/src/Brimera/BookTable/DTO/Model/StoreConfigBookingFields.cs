/*
 * Field describes one booking form entry: whether it is required, where it sits and which image
 * index it uses. StoreConfigBookingFields holds one Field for each of six entries, each with a
 * default type and position.
 */
namespace Brimera.BookTable.DTO.Model;

public class Field
{
    public BookingFieldType Type { get; set; } = BookingFieldType.Optional;
    public int Position { get; set; }
    public int ImageIndex { get; set; }
}

public class StoreConfigBookingFields
{
    /// <summary>
    /// The defaults place the entries in positions 0 to 5. Guest count is mandatory, phone is
    /// additional, and the rest are optional.
    /// </summary>
    public Field GuestCount { get; set; } = new() { Position = 0, Type = BookingFieldType.Mandatory };
    public Field Phone { get; set; } = new() { Position = 1, Type = BookingFieldType.Additional };
    public Field Mail { get; set; } = new() { Position = 2, Type = BookingFieldType.Optional };
    public Field Table { get; set; } = new() { Position = 3, Type = BookingFieldType.Optional };
    public Field Comment { get; set; } = new() { Position = 4, Type = BookingFieldType.Optional };
    public Field Tags { get; set; } = new() { Position = 5, Type = BookingFieldType.Optional };
}
