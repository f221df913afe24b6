/*
 * Result codes for gift card sales order detail operations; OK is never assigned, so it keeps the
 * int default of 0.
 */
namespace Brimera.Objects
{
    public class GiftCardSalesOrderDetailResultCode
    {
        public static readonly int OK;
    }
}
