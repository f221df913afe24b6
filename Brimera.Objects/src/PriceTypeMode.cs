using System;
using System.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// Price tier a sale is made at. Id is the number sales types and pricing rules store;
    /// PriceIndex is the product price tier (0 normal, 1 high, 2 low, 3 to 5), or -1 for the
    /// prices that are not a tier of their own (composition, extra, custom).
    /// </summary>
    public class PriceTypeMode
    {
        public static readonly PriceTypeMode NORMAL = new PriceTypeMode(0, "NORMAL", "NORMAL", 0);
        public static readonly PriceTypeMode HAUT = new PriceTypeMode(1, "HAUT", "HAUT", 1);
        public static readonly PriceTypeMode BAS = new PriceTypeMode(2, "BAS", "BAS", 2);
        public static readonly PriceTypeMode PRIX3 = new PriceTypeMode(3, "PRIX3", "PRIX 3", 3);
        public static readonly PriceTypeMode PRIX4 = new PriceTypeMode(4, "PRIX4", "PRIX 4", 4);
        public static readonly PriceTypeMode PRIX5 = new PriceTypeMode(5, "PRIX5", "PRIX 5", 5);
        public static readonly PriceTypeMode COMPO = new PriceTypeMode(6, "COMPO", "COMPOSITION", -1);
        public static readonly PriceTypeMode SUPPL = new PriceTypeMode(7, "SUPPL", "SUPPLEMENT", -1);
        public static readonly PriceTypeMode CUSTOM = new PriceTypeMode(8, "CUSTOM", "PRIX LIBRE", -1);

        public static readonly PriceTypeMode[] PriceTypeModes = { NORMAL, HAUT, BAS, PRIX3, PRIX4, PRIX5, COMPO, SUPPL, CUSTOM };

        private PriceTypeMode(int id, string code, string name, int priceIndex)
        {
            Id = id;
            Code = code;
            Name = name;
            PriceIndex = priceIndex;
        }

        public int Id { get; }
        public string Code { get; }
        public string Name { get; }
        public int PriceIndex { get; }

        /// <summary>An unknown id gives NORMAL.</summary>
        public static PriceTypeMode GetById(int id) => PriceTypeModes.FirstOrDefault(it => it.Id == id) ?? NORMAL;

        public static PriceTypeMode GetByPriceIndex(int priceIndex) => PriceTypeModes.FirstOrDefault(it => it.PriceIndex == priceIndex) ?? NORMAL;

        public static PriceTypeMode GetByName(string name) => PriceTypeModes.FirstOrDefault(it => it.Name == name || it.Code == name) ?? NORMAL;

        /// <summary>Tier of a sale of this type: the pricing rule's when one applies, else the sales type's.</summary>
        public static PriceTypeMode SaleTariff(SalesType salesType, PricingPlanningRule rule = null)
            => GetById(rule?.Price ?? salesType.PriceType);

        public override string ToString() => Name;
    }
}
