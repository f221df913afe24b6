/*
 * Business gestures at the till, from cash-in to quantity reductions. Values follow declaration
 * order from 0, so inserting a member shifts every later value.
 */
namespace Brimera.Objects.Permissions
{
    public enum Gesture
    {
        CashIn,
        SplitSalesOrder,
        PrintNote,
        LineFree,
        LineDiscount,
        LineUnitPrice,
        LineNegativePrice,
        FreeLine,
        PriceTypeChange,
        OpenCashDrawer,
        CancelSalesOrder,
        DeclareLost,
        ProductReturn,
        ReduceQuantityBeforeSend,
        ReduceQuantityAfterSend,
        ReduceQuantityAfterNote,
    }
}
