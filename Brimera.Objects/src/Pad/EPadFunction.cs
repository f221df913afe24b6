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
        CartRequests,
        /// <summary>The order zone: kept off the pad settings' editable list.</summary>
        OrderZone,
        // Names the pad's functions menu gives to these functions.
        PendingSales = PendingSalesOrders,
        ClosedSales = ClosedSalesOrders,
        CashIn = Pay,
        Limit = NewLimonadeSalesOrder,
        ExternalTerminals = CartRequests,
    }
}
