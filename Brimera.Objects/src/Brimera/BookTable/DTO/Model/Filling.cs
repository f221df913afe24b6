/*
 * Counters for bookings, requests, tables, seats and guests, plus a fill rate as a double.
 */
namespace Brimera.BookTable.DTO.Model;

public class Filling
{
    public int TotalBooking { get; set; }
    public int TotalRequest { get; set; }
    public int TotalTables { get; set; }
    public int TotalSeats { get; set; }
    public int TotalGuestCount { get; set; }
    public int TotalRequiredGuest { get; set; }
    public int BookedTables { get; set; }
    public int FreeTables { get; set; }
    public int BookedSeats { get; set; }
    public int FreeSeats { get; set; }
    public double Rate { get; set; }
}
