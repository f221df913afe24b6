/*
 * Numeric result codes for gift card product operations: OK is 0 and KO_Referenced is 1.
 */
namespace Brimera.Objects
{
    public class GiftCardProductResultCode
    {
        public GiftCardProductResultCode() { }

        public static readonly int OK = 0;
        public static readonly int KO_Referenced = 1;
    }
}
