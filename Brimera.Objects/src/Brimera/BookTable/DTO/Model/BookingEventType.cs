namespace Brimera.BookTable.DTO.Model
{
    /* Warning: Enumerate types change related to these files
     * BookingEvent.cs
     * IAllBookingManager.cs
     * BookingSlotDto.cs
     */

    public enum BookingEventType
    {
        /// <summary>
        /// Event: booking was created
        /// </summary>
        Created = 0,
        /// <summary>
        /// Event: a confirmation was required
        /// </summary>
        Required = 1,
        /// <summary>
        /// Event: booking has been accepted
        /// </summary>
        Accepted = 2,
        /// <summary>
        /// Event: booking has been confirmed by hotel manager
        /// </summary>
        Confirmed = 3,
        /// <summary>
        /// Event: booking has been canceled by user
        /// </summary>
        UserCanceled = 4,
        /// <summary>
        /// Event: booking has been canceled by booking manager
        /// </summary>
        ManagerCanceled = 5,
        /// <summary>
        /// Event: booking has been flaged as 'No Show'
        /// </summary>
        NoShow = 6,
        /// <summary>
        /// Event: guests are arrived at the hotel
        /// </summary>
        Arrived = 7,        
        /// <summary>
        /// Event: guests are seated to their table
        /// </summary>
        Seated = 8,  
        /// <summary>
        /// Event: order has been taken
        /// </summary>
        Ordered = 9,            
        /// <summary>
        /// Event: guests are served
        /// </summary>
        Served = 10,        
        /// <summary>
        /// Event: guests have paid
        /// </summary>
        Paid = 11,
        /// <summary>
        /// Event: guests are gone home
        /// </summary>
        Finished = 12,
        /// <summary>
        /// Event: booking updated
        /// </summary>
        Updated = 13,
    }
}
