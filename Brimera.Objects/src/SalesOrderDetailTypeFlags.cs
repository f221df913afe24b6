/*
 * Values for the order-detail type field held in bits 0xE00: Set, Compo and SpecialOfferSet are
 * single bits and the rest are their unions, e.g. Package 0x600 and LinkedSet 0xE00. Mask selects
 * the field, and ResetMask clears it along with the sign bit.
 */
namespace Brimera.Objects
{
    public class SalesOrderDetailTypeFlags
    {
        public const int Normal = 0;
        public const int Set = 0x200;
        public const int Compo = 0x400;
        public const int Package = Set | Compo;
        public const int SpecialOfferSet = 2048;
        public const int DiscountVoucher = Set | SpecialOfferSet;
        public const int SPSet = Compo | SpecialOfferSet;
        public const int LinkedSet = Set | Compo | SpecialOfferSet;
        public const int Mask = 3584;
        public const int ResetMask = int.MaxValue & ~(3584);
    }
}
