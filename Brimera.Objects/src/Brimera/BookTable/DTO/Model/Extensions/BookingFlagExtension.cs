/*
 * Reads and writes the IsPrinted bit inside BookingInfos.Flags, leaving the other bits alone. A
 * null booking reads as not printed and makes the setter do nothing.
 */
namespace Brimera.BookTable.DTO.Model.Extensions;

public static class BookingFlagExtension
{
    public static bool GetIsPrinted(this BookingInfos bookingInfos)
    {
        if (bookingInfos is null)
            return false;
        return (bookingInfos.Flags & (uint)EBookingFlag.IsPrinted) == (uint)EBookingFlag.IsPrinted;
    }

    public static void SetIsPrinted(this BookingInfos bookingInfos, bool value)
    {
        if (bookingInfos is null)
            return;
        // OR sets the bit. XOR only runs after confirming the bit is set, so it can only clear it.
        // The last branch reassigns the same value, which the Flags setter treats as no change.
        if (value)
            bookingInfos.Flags |= (uint)EBookingFlag.IsPrinted;
        else
        if (GetIsPrinted(bookingInfos))
            bookingInfos.Flags ^= (uint)EBookingFlag.IsPrinted;
        else
            bookingInfos.Flags = bookingInfos.Flags;
    }
}
