/*
 * Data contracts for a reservation lookup result: a list of reservation lines, each with id,
 * guest, room and stay dates, plus an error message.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ApaleoReservationLine
    {
        [DataMember] public string ReservationId { get; set; }
        [DataMember] public string GuestName { get; set; }
        [DataMember] public string Room { get; set; }
        [DataMember] public DateTime Arrival { get; set; }
        [DataMember] public DateTime Departure { get; set; }
    }

    [DataContract]
    public class ApaleoReservationsResult
    {
        /// <summary>
        /// Starts as an empty list, so a new result holds no reservations rather than a null list.
        /// </summary>
        [DataMember] public List<ApaleoReservationLine> Reservations { get; set; } = new List<ApaleoReservationLine>();
        [DataMember] public string ErrorMessage { get; set; }
    }
}
