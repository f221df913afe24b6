/*
 * Gesture locks: None is 0, then six locks numbered 1 to 6.
 */
namespace Brimera.Objects.Permissions
{
    public enum GestureLock
    {
        None,
        CancelSalesOrder,
        Discount,
        OpenDrawer,
        ChangeQty,
        ChangePreparingQty,
        PrintNote
    }
}
