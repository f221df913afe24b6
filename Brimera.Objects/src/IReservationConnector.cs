/*
 * Reads one day's bookings, and creates or updates a single booking, returning a Booking from each
 * call.
 */
using Brimera.BookTable.DTO.Model;
using System;

namespace Brimera.Objects
{
    public interface IReservationConnector
    {
        Booking[] GetBookings(DateTime day);
        Booking Update(Booking booking);
        Booking Create(Booking booking);
    }
}
