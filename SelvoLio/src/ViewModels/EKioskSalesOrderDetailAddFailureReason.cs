/*
 * Reasons a kiosk sales-order detail can fail to be added; None is member 0 and so the default.
 */
namespace SelvoLio.ViewModels;

public enum EKioskSalesOrderDetailAddFailureReason
{
    None,
    ProductUnavailable,
    StockInsufficient,
    ProductNotFound
}
