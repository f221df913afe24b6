namespace Brimera.Objects.BookingApi
{
    /// <summary>
    /// Constants partagées entre Booking (Communication) et Plus (Postsales).
    /// </summary>
    public static class Constants
    {
        /// <summary>BackStore LogicalStore Level pour un tenant de niveau Free.</summary>
        public const int STORE_LEVEL_FREE = 1;

        /// <summary>BackStore LogicalStore Level pour un tenant de niveau Paid.</summary>
        public const int STORE_LEVEL_PAID = 2;

        /// <summary>BackStore LogicalStore Level pour un tenant de niveau Dev.</summary>
        public const int STORE_LEVEL_DEV = 3;
    }
}
