/*
 * Values for the detail-type field held in the four bits 0xF000 of a detail's flags. Mask (0xF000)
 * selects that field, and ResetMask (0x0FFF) keeps the low twelve bits.
 */
namespace Brimera.Objects
{
    public class DetailTypeFlags
    {
        public const int SideDish = 0x1000; //4096
        public const int SetElement = 0x2000; //8192
        /// <summary>
        /// The composites overlap: CompoElement is 0x3000, PackageElement 0x5000, TaxPartElement
        /// 0x6000 (the same bits as SetElement | WWO) and SeparatorElement 0x7000. A type is
        /// therefore told apart by comparing the masked field with a value, not by testing one bit.
        /// </summary>
        public const int CompoElement = SetElement | SideDish;
        public const int WWO = 0x4000; //16384
        public const int PackageElement = SideDish | WWO;
        public const int TaxPartElement = 0x6000; //24576
        public const int SeparatorElement = SetElement | SideDish | TaxPartElement;
        public const int AdjectiveElement = 0x8000; //32768

        public const int RootSalesOrderDetail = 0;        
        
        public const int Mask = 61440;
        public const int ResetMask = 4095;
    }
}
