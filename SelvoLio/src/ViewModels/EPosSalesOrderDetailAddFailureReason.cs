/*
 * Same members and order as the kiosk variant but a distinct type; None is member 0 and the
 * default.
 */
namespace SelvoLio.ViewModels;

public enum EPosSalesOrderDetailAddFailureReason
{
    None,
    ProductUnavailable,
    StockInsufficient,
    ProductNotFound
}
