namespace Brimera.Objects.Pad
{
    public enum EPadFunction
    {
        /// <summary>
        /// Implicit values; the kiosk functions come after the pad ones, so keep appending at the
        /// end.
        /// </summary>
        PendingSalesOrders,
        Pay,
        ClosedSalesOrders,
        NewLimonadeSalesOrder,
        NewDirectSalesOrder,
        PrintNote,

        //Kiosk functions
        ClaimNextLevel,
        BackOffice,
        CartRequests
    }
}
