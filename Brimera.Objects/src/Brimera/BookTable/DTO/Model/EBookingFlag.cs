/*
 * A flags enum for bookings; its one bit, IsPrinted, has value 1.
 */
using System;

namespace Brimera.BookTable.DTO.Model
{
    [Flags]
    public enum EBookingFlag
    {
        IsPrinted = (1 << 0),                  // 0000 0001
    }
}
