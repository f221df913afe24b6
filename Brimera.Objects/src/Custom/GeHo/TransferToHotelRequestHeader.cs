/*
 * Transfer header: date, invoice number, room, FactKey, POS and zone as strings, plus seats, table
 * and a double total.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Custom.GeHo;

[DataContract(
    Name = "Header",
    Namespace = "urn:GeHoRestaurantIntf")]
public class TransferToHotelRequestHeader
{
    [DataMember]
    public string Date { get; set; }

    [DataMember]
    public string InvoiceNumber { get; set; }

    [DataMember]
    public string RoomNo { get; set; }

    [DataMember]
    public string FactKey { get; set; }

    [DataMember]
    public string Pos { get; set; }

    [DataMember]
    public string Zone { get; set; }

    /// <summary>
    /// Seats and TableNum are non-nullable ints, so an unset value is sent as 0 rather than
    /// omitted.
    /// </summary>
    [DataMember]
    public int Seats { get; set; }

    [DataMember]
    public int TableNum { get; set; }

    [DataMember]
    public double TotalAmountIT { get; set; }
}
