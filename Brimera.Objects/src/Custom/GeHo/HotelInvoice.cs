/*
 * Invoice record with reservation, customer, room, invoice number, arrival and departure dates,
 * and enum-typed kinds.
 */
using System;

namespace Brimera.Objects.Custom.GeHo;

public class HotelInvoice
{
    public string ResNumber { get; set; }
    public string CustomerId { get; set; }
    public string RoomNo { get; set; }
    public InvoiceType InvoiceType { get; set; }
    public string CustomerName { get; set; }
    public string CompanyName { get; set; }
    public BoardType BoardType { get; set; }
    public string InvoiceNumber { get; set; }
    public DateTime Arrival { get; set; }
    public DateTime Departure { get; set; }
    public string FactKey { get; set; }
}

/// <summary>
/// None is 0, so a field that was never assigned reads as None.
/// </summary>
public enum InvoiceType
{
    None = 0,
    Check = 1,
    Invoice = 2
}

/// <summary>
/// Board kinds are numbered 1 to 4; 0 (None) is the default value of an unset field.
/// </summary>
public enum BoardType
{
    None = 0,
    EP = 1,
    BB = 2,
    HB = 3,
    FB = 4
}
