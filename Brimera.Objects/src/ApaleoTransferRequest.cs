/*
 * Data contract for a transfer request linking a sales order to a reservation and guest, with the
 * user login and POS machine name.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ApaleoTransferRequest
    {
        [DataMember] public Guid SalesOrderId { get; set; }
        [DataMember] public string ReservationId { get; set; }
        [DataMember] public string GuestName { get; set; }
        [DataMember] public string UserLogin { get; set; }
        [DataMember] public string PosMachineName { get; set; }
    }
}
