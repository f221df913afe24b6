/*
 * Keeps the pricing switches that decide which alternate price levels are offered and whether a
 * zero alternate price falls back to the standard one. GetPrice picks one of several candidate
 * prices by price mode. Its Product and ProductLine overloads read those candidates from the item,
 * and its int overloads first resolve a mode through PriceTypeMode.GetById.
 * GetEnabledPriceTypeModes and GetNextPriceType use the enable flags to filter and step through
 * the modes.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class PricingOptions : BaseObject
    {
        private bool _UseStandardPriceIfZero;
        /// <summary>
        /// Price levels 1 and 2 start enabled and levels 3 to 5 start disabled;
        /// UseStandardPriceIfZero starts off.
        /// </summary>
        private bool _IsPrice1Enabled = true;
        private bool _IsPrice2Enabled = true;
        private bool _IsPrice3Enabled;
        private bool _IsPrice4Enabled;
        private bool _IsPrice5Enabled;

        /// <summary>
        /// Has no empty-text check, unlike the other option types here. The pricing manager calls
        /// it only with non-empty text.
        /// </summary>
        public static PricingOptions Deserialize(string optionsInJson)
        {
            return ObjectHelper.DeserializeObject<PricingOptions>(optionsInJson, false);
        }

        public static string Serialize(PricingOptions options)
        {
            return ObjectHelper.SerializeObject(options, true);
        }

        public PricingOptions()
        {
        }

        public override string ToString()
        {
            return Serialize(this);
        }

        [DataMember]
        public bool UseStandardPriceIfZero { get { return _UseStandardPriceIfZero; } set { if (_UseStandardPriceIfZero != value) { _UseStandardPriceIfZero = value; NotifyPropertyChanged("UseStandardPriceIfZero"); } } }
        [DataMember]
        public bool IsPrice1Enabled { get { return _IsPrice1Enabled; } set { if (_IsPrice1Enabled != value) { _IsPrice1Enabled = value; NotifyPropertyChanged("IsPrice1Enabled"); } } }
        [DataMember]
        public bool IsPrice2Enabled { get { return _IsPrice2Enabled; } set { if (_IsPrice2Enabled != value) { _IsPrice2Enabled = value; NotifyPropertyChanged("IsPrice2Enabled"); } } }
        [DataMember]
        public bool IsPrice3Enabled { get { return _IsPrice3Enabled; } set { if (_IsPrice3Enabled != value) { _IsPrice3Enabled = value; NotifyPropertyChanged("IsPrice3Enabled"); } } }
        [DataMember]
        public bool IsPrice4Enabled { get { return _IsPrice4Enabled; } set { if (_IsPrice4Enabled != value) { _IsPrice4Enabled = value; NotifyPropertyChanged("IsPrice4Enabled"); } } }
        [DataMember]
        public bool IsPrice5Enabled { get { return _IsPrice5Enabled; } set { if (_IsPrice5Enabled != value) { _IsPrice5Enabled = value; NotifyPropertyChanged("IsPrice5Enabled"); } } }

        /// <summary>
        /// Levels 1 to 5 map as HAUT to p1, BAS to p2, PRIX3 to p3, PRIX4 to p4 and PRIX5 to p5. A
        /// zero there is returned as is unless UseStandardPriceIfZero is on, in which case normal
        /// is used. For example, BAS with p2 at 0 and normal at 4.50 gives 0 with the switch off
        /// and 4.50 with it on. COMPO, SUPPL and CUSTOM return their own prices with no fallback,
        /// and any other mode returns normal.
        /// </summary>
        public decimal GetPrice(PriceTypeMode priceTypeMode, decimal normal, decimal p1, decimal p2, decimal p3, decimal p4, decimal p5, decimal compoPrice, decimal extraPrice, decimal customPrice)
        {
            if (priceTypeMode == PriceTypeMode.PRIX5)
            {
                return (p5 != 0 || UseStandardPriceIfZero == false) ? p5 : normal;
            }

            if (priceTypeMode == PriceTypeMode.PRIX4)
            {
                return (p4 != 0 || UseStandardPriceIfZero == false) ? p4 : normal;
            }

            if (priceTypeMode == PriceTypeMode.PRIX3)
            {
                return (p3 != 0 || UseStandardPriceIfZero == false) ? p3 : normal;
            }

            if (priceTypeMode == PriceTypeMode.BAS)
            {
                return (p2 != 0 || UseStandardPriceIfZero == false) ? p2 : normal;
            }

            if (priceTypeMode == PriceTypeMode.HAUT)
            {
                return (p1 != 0 || UseStandardPriceIfZero == false) ? p1 : normal;
            }

            if (priceTypeMode == PriceTypeMode.COMPO)
            {
                return compoPrice;
            }

            if (priceTypeMode == PriceTypeMode.SUPPL)
            {
                return extraPrice;
            }

            if (priceTypeMode == PriceTypeMode.CUSTOM)
            {
                return customPrice;
            }

            return normal;
        }

        public decimal GetPrice(int priceType, Product product)
        {
            PriceTypeMode priceTypeMode = PriceTypeMode.GetById(priceType);

            return GetPrice(priceTypeMode, product);
        }

        /// <summary>
        /// Passes the high price as p1 and the low price as p2; a missing extra or custom price
        /// becomes 0.
        /// </summary>
        public decimal GetPrice(PriceTypeMode priceTypeMode, Product product)
        {
            return GetPrice(priceTypeMode, product.StandardUnitSellPrice, product.HighUnitSellPrice, product.LowUnitSellPrice, product.UnitSellPrice3,
                product.UnitSellPrice4, product.UnitSellPrice5, product.SetUnitSellPrice, product.ExtraUnitSellPrice.GetValueOrDefault(), product.CustomUnitSellPrice.GetValueOrDefault());
        }

        public decimal GetPrice(int priceType, ProductLine productLine)
        {
            PriceTypeMode priceTypeMode = PriceTypeMode.GetById(priceType);

            return GetPrice(priceTypeMode, productLine);
        }

        /// <summary>
        /// Product lines supply no extra or custom price, so SUPPL and CUSTOM yield 0 for them.
        /// Missing prices for levels 3 to 5 become 0 and may then fall back to the standard price.
        /// </summary>
        public decimal GetPrice(PriceTypeMode priceTypeMode, ProductLine productLine)
        {
            return GetPrice(priceTypeMode, productLine.StandardUnitSellPrice, productLine.HighUnitSellPrice, productLine.LowUnitSellPrice,
                productLine.UnitSellPrice3.GetValueOrDefault(), productLine.UnitSellPrice4.GetValueOrDefault(), productLine.UnitSellPrice5.GetValueOrDefault(), productLine.SetUnitSellPrice, 0, 0);
        }

        /// <summary>
        /// Keeps the order of PriceTypeMode.PriceTypeModes. Modes with PriceIndex 0 are always
        /// included, indexes 1 to 5 only when their switch is on, and any other index is left out.
        /// </summary>
        public List<PriceTypeMode> GetEnabledPriceTypeModes()
        {
            List<PriceTypeMode> priceTypeModes = new List<PriceTypeMode>();

            foreach (PriceTypeMode priceTypeMode in PriceTypeMode.PriceTypeModes)
            {
                if (priceTypeMode.PriceIndex == 0)
                {
                    priceTypeModes.Add(priceTypeMode);
                }
                else if (priceTypeMode.PriceIndex == 1 && IsPrice1Enabled)
                {
                    priceTypeModes.Add(priceTypeMode);
                }
                else if (priceTypeMode.PriceIndex == 2 && IsPrice2Enabled)
                {
                    priceTypeModes.Add(priceTypeMode);
                }
                else if (priceTypeMode.PriceIndex == 3 && IsPrice3Enabled)
                {
                    priceTypeModes.Add(priceTypeMode);
                }
                else if (priceTypeMode.PriceIndex == 4 && IsPrice4Enabled)
                {
                    priceTypeModes.Add(priceTypeMode);
                }
                else if (priceTypeMode.PriceIndex == 5 && IsPrice5Enabled)
                {
                    priceTypeModes.Add(priceTypeMode);
                }
            }

            return priceTypeModes;
        }

        /// <summary>
        /// Steps through NORMAL, HAUT, BAS, PRIX3, PRIX4 and PRIX5. It returns NORMAL as soon as
        /// the next level is disabled or the current mode is outside this chain. With the default
        /// switches the cycle is NORMAL, HAUT, BAS, NORMAL. A disabled level is not skipped over,
        /// so with level 1 off, NORMAL stays NORMAL.
        /// </summary>
        public PriceTypeMode GetNextPriceType(int currentPriceType)
        {
            PriceTypeMode priceTypeMode = PriceTypeMode.GetById(currentPriceType);

            if (priceTypeMode == PriceTypeMode.NORMAL && IsPrice1Enabled)
            {
                return PriceTypeMode.HAUT;
            }

            if (priceTypeMode == PriceTypeMode.HAUT && IsPrice2Enabled)
            {
                return PriceTypeMode.BAS;
            }

            if (priceTypeMode == PriceTypeMode.BAS && IsPrice3Enabled)
            {
                return PriceTypeMode.PRIX3;
            }

            if (priceTypeMode == PriceTypeMode.PRIX3 && IsPrice4Enabled)
            {
                return PriceTypeMode.PRIX4;
            }

            if (priceTypeMode == PriceTypeMode.PRIX4 && IsPrice5Enabled)
            {
                return PriceTypeMode.PRIX5;
            }

            return PriceTypeMode.NORMAL;
        }
    }
}
