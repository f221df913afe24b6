/*
 * String codes for operation kinds, compared as text rather than numbers.
 */
namespace Brimera.Objects
{
    public class CashDroOperationType
    {
        public const string Sell = "4";
        public const string Payment = "3";
        public const string Charge = "1";
        public const string WithDraw = "2";
    }
}
