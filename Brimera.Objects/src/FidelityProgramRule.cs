/*
 * Holds one fidelity program rule as a serializable, change-notifying object: what a customer must
 * buy or reach (required products, quantity, total due) and what they receive (reward product,
 * quantity, value, voucher). Each setter stores a value only when it differs and then notifies for
 * itself and for any computed property that reads it, so bound views of Rule,
 * DisplayedRequiredProduct, DisplayedRewardProduct and DisplayedReward refresh. Required products
 * are held either as a list or as three single category, subcategory and product name fields;
 * GetRequiredProducts merges both forms and SetRequiredProducts clears the single fields.
 * IsRequiredIdenticalTo and IsRequiredCoveredBy compare the required products of two rules.
 */
using Brimera.ApplicationObjects;
using Brimera.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Brimera.Objects
{
    /// <summary>
    /// With DataContract, serializers that honor it include only DataMember members, so computed
    /// display strings and the Is...Type flags are never stored, while the private RequiredProducts
    /// list is.
    /// </summary>
    [DataContract()]
    public sealed class FidelityProgramRule : BaseObject
    {
        private DateTime? _BeginDate;
        private DateTime? _EndDate;
        private string _Name;
        private bool _IsValid;
        private string _ValidyMessage;
        private EFidelityProgramType _FidelityProgramType;
        private double _RequiredQty;
        private double _RequiredTotalDue;
        private ERequiredProductType _RequiredProductType;
        /// <summary>
        /// Stays null until the RequiredProducts getter first reads it and creates an empty list.
        /// </summary>
        private List<FidelityRequiredProduct> _RequiredProducts;
        private string _RequiredProductName;
        private string _RequiredProductSubCategoryName;
        private string _RequiredProductCategoryName;
        private ERewardCalculationMethod _RewardCalculationMethod;
        private ERewardProductType _RewardProductType;
        private string _RewardProductName;
        private string _RewardProductSubCategoryName;
        private string _RewardProductCategoryName;
        /// <summary>
        /// Starts at 1 from the constructor, so a new rule rewards one unit unless changed.
        /// </summary>
        private double _RewardQty;
        private double _RewardValue;
        private string _RewardDiscountVoucherName;

        /// <summary>
        /// A null or empty input yields a fresh default rule (RewardQty 1) instead of null, so
        /// callers always get an instance; any other text goes to ObjectHelper with the same flag
        /// that Serialize uses.
        /// </summary>
        public static FidelityProgramRule Deserialize(string dataInJson)
        {
            if(!string.IsNullOrEmpty(dataInJson))
            {
                return ObjectHelper.DeserializeObject<FidelityProgramRule>(dataInJson, true);
            }
            else
            {
                return new FidelityProgramRule();
            }
        }
        public static string Serialize(FidelityProgramRule data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }
        public FidelityProgramRule()
        {
            _RewardQty = 1;
        }
        /// <summary>
        /// Returns the serialized JSON, so logging or interpolating a rule shows all its stored
        /// members.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }
        /// <summary>
        /// Clears dates, required thresholds, required product fields, RewardValue and Name; the
        /// program type, validity, reward product fields, RewardQty, calculation method and voucher
        /// name keep their values.
        /// </summary>
        public void Reset()
        {
            BeginDate = null;
            EndDate = null;
            RequiredQty = 0;
            RequiredTotalDue = 0;
            RequiredProductName = null;
            RequiredProductSubCategoryName = null;
            RequiredProductCategoryName = null;
            // A new list is assigned rather than the old one cleared, so the reference check in
            // the setter sees a change and raises notifications, and any holder of the old list
            // keeps its items.
            RequiredProducts = new List<FidelityRequiredProduct>();
            RewardValue = 0;
            Name = string.Empty;
        }
        [DataMember()]
        public DateTime? BeginDate
        {
            get => _BeginDate;
            set
            {
                if (_BeginDate != value)
                {
                    _BeginDate = value;
                    NotifyPropertyChanged();
                }
            }
        }
        [DataMember()]
        public DateTime? EndDate
        {
            get => _EndDate;
            set
            {
                if (_EndDate != value)
                {
                    _EndDate = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Chooses one text builder by FidelityProgramType; a type not listed here gives an empty
        /// string.
        /// </summary>
        public string Rule
        {
            get
            {
                if (FidelityProgramType == EFidelityProgramType.Product)
                {
                    return GetProductRule();
                }
                else if (FidelityProgramType == EFidelityProgramType.TotalDue)
                {
                    return GetTotalDueRule();
                }
                else if (FidelityProgramType == EFidelityProgramType.TotalDueVisitCount)
                {
                    return GetTotalDueVisitCountRule();
                }
                else if (FidelityProgramType == EFidelityProgramType.VisitCount)
                {
                    return GetVisitCountRule();
                }
                else if (FidelityProgramType == EFidelityProgramType.ProductCount)
                {
                    return GetProductCountRule();
                }
                else if (FidelityProgramType == EFidelityProgramType.TotalPoint)
                {
                    return GetTotaPointRule();
                }
                else if (FidelityProgramType == EFidelityProgramType.Activation)
                {
                    return GetActivationRule();
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// These flags are computed on every read and are notified from the FidelityProgramType
        /// setter, which is the only input they depend on.
        /// </summary>
        public bool IsProductFidelityProgramType => FidelityProgramType == EFidelityProgramType.Product;
        public bool IsTotalDueFidelityProgramType => FidelityProgramType == EFidelityProgramType.TotalDue;
        public bool IsTotalDueVisitCountFidelityProgramType => FidelityProgramType == EFidelityProgramType.TotalDueVisitCount;
        public bool IsTotalPointFidelityProgramType => FidelityProgramType == EFidelityProgramType.TotalPoint;
        public bool IsVisitCountFidelityProgramType => FidelityProgramType == EFidelityProgramType.VisitCount;
        public bool IsActivationFidelityProgramType => FidelityProgramType == EFidelityProgramType.Activation;
        public bool IsProductCountFidelityProgramType => FidelityProgramType == EFidelityProgramType.ProductCount;
        public string GetTotalDueRule()
        {
            var rule = new StringBuilder();
            return rule.ToString();
        }
        public string GetTotaPointRule()
        {
            var rule = new StringBuilder();
            return rule.ToString();
        }
        public string GetTotalDueVisitCountRule()
        {
            var rule = new StringBuilder();
            return rule.ToString();
        }
        public string GetVisitCountRule()
        {
            var rule = new StringBuilder();
            return rule.ToString();
        }
        public string GetProductCountRule()
        {
            var rule = new StringBuilder();
            return rule.ToString();
        }
        public string GetActivationRule()
        {
            var rule = new StringBuilder();
            return rule.ToString();
        }
        public string GetProductRule()
        {
            var rule = new StringBuilder();
            return rule.ToString();
        }
        [DataMember()]
        public string Name
        {
            get => _Name;
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    NotifyPropertyChanged();
                }
            }
        }
        [DataMember()]
        public bool IsValid
        {
            get => _IsValid;
            set
            {
                if (_IsValid != value)
                {
                    _IsValid = value;
                    NotifyPropertyChanged();
                }
            }
        }
        [DataMember()]
        public string ValidyMessage
        {
            get => _ValidyMessage;
            set
            {
                if (_ValidyMessage != value)
                {
                    _ValidyMessage = value;
                    NotifyPropertyChanged();
                }
            }
        }
        [DataMember()]
        public EFidelityProgramType FidelityProgramType
        {
            get => _FidelityProgramType;
            set
            {
                if (_FidelityProgramType != value)
                {
                    _FidelityProgramType = value;
                    NotifyPropertyChanged();
                    // Rule and every Is...Type flag derive from the type, so each is notified here
                    // alongside the property itself.
                    NotifyPropertyChanged(nameof(Rule));
                    NotifyPropertyChanged(nameof(IsProductFidelityProgramType));
                    NotifyPropertyChanged(nameof(IsProductCountFidelityProgramType));
                    NotifyPropertyChanged(nameof(IsVisitCountFidelityProgramType));
                    NotifyPropertyChanged(nameof(IsTotalPointFidelityProgramType));
                    NotifyPropertyChanged(nameof(IsTotalDueFidelityProgramType));
                    NotifyPropertyChanged(nameof(IsTotalDueVisitCountFidelityProgramType));
                    NotifyPropertyChanged(nameof(IsActivationFidelityProgramType));
                }
            }
        }
        [DataMember()]
        public double RequiredQty
        {
            get => _RequiredQty;
            set
            {
                if (_RequiredQty != value)
                {
                    _RequiredQty = value;
                    NotifyPropertyChanged();
                }
            }
        }

        [DataMember()]
        public double RequiredTotalDue
        {
            get => _RequiredTotalDue;
            set
            {
                if (_RequiredTotalDue != value)
                {
                    _RequiredTotalDue = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(Rule));
                    NotifyPropertyChanged(nameof(DisplayedRequiredProduct));
                }
            }
        }
        [DataMember()]
        public ERequiredProductType RequiredProductType
        {
            get => _RequiredProductType;
            set
            {
                if (_RequiredProductType != value)
                {
                    _RequiredProductType = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(Rule));
                    NotifyPropertyChanged(nameof(IsProductRequiredProductType));
                    NotifyPropertyChanged(nameof(DisplayedRequiredProduct));
                    NotifyPropertyChanged(nameof(DisplayedReward));
                }
            }
        }
        /// <summary>
        /// Reads the field directly; the RequiredProductType setter notifies this flag when the
        /// field changes.
        /// </summary>
        public bool IsProductRequiredProductType => _RequiredProductType == ERequiredProductType.Product;

        /// <summary>
        /// Summary of what must be reached or bought, tested in order: points programs, then a
        /// single named product, then the joined list. Example: a TotalPoint rule with
        /// RequiredTotalDue 10 and RequiredQty 1 yields the formatted amount of 10 followed by "
        /// =&gt; 1 POINT(S)".
        /// </summary>
        public string DisplayedRequiredProduct
        {
            get
            {
                // The points check comes first, so a TotalPoint rule shows its threshold even when
                // RequiredProductType is Product.
                if (IsTotalPointFidelityProgramType)
                {
                    return $"{SystemConfig.FormatAmount((decimal)RequiredTotalDue)} => {RequiredQty} POINT(S)";
                }
                else if(IsProductRequiredProductType)
                {
                    return RequiredProductName;
                }
                else
                {
                    // Items are joined with ", " through their own ToString; "TOUT" is the text
                    // for an empty result.
                    var targets = GetRequiredProducts().ToList();
                    return targets.Count > 0 ? string.Join(", ", targets) : "TOUT";
                }
            }
        }
        /// <summary>
        /// Private, but marked DataMember so the list round-trips through serialization while
        /// callers go through GetRequiredProducts and SetRequiredProducts. The getter creates the
        /// list on first read, so it never returns null.
        /// </summary>
        [DataMember()]
        private List<FidelityRequiredProduct> RequiredProducts
        {
            get { return _RequiredProducts ?? (_RequiredProducts = new List<FidelityRequiredProduct>()); }
            set
            {
                // Compares references, not contents: changing items inside the same list and
                // assigning it back raises no notification.
                if (!ReferenceEquals(_RequiredProducts, value))
                {
                    _RequiredProducts = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(Rule));
                    NotifyPropertyChanged(nameof(DisplayedRequiredProduct));
                }
            }
        }

        /// <summary>
        /// A non-empty stored list is returned as the same instance, so a caller that edits it
        /// changes this rule without notifications. Otherwise a new one-item list is built from the
        /// three single name fields, even when all three are null, so the result always holds at
        /// least one item.
        /// </summary>
        public List<FidelityRequiredProduct> GetRequiredProducts()
        {
            if(RequiredProducts.Count > 0)
            {
                return RequiredProducts;
            }
            else
            {
                return new List<FidelityRequiredProduct>
                {
                    new FidelityRequiredProduct
                    {
                        CategoryName = RequiredProductCategoryName,
                        SubCategoryName = RequiredProductSubCategoryName,
                        ProductName = RequiredProductName,
                    }
                };
            }
        }
        /// <summary>
        /// The list replaces the single name fields, so the fields are cleared after it is stored.
        /// Passing null leaves the getter to create an empty list, after which GetRequiredProducts
        /// falls back to one item whose names are all null.
        /// </summary>
        public void SetRequiredProducts(List<FidelityRequiredProduct> targets)
        {
            RequiredProducts = targets;
            RequiredProductCategoryName = null;
            RequiredProductSubCategoryName = null;
            RequiredProductName = null;
        }
        /// <summary>
        /// Needs a non-null other, since its members are read at once. Requires the same
        /// RequiredProductType and RequiredProductName, then compares both product sets as sorted
        /// ToString texts, so order is ignored but duplicates count: [A, B] equals [B, A], while
        /// [A, A] differs from [A].
        /// </summary>
        public bool IsRequiredIdenticalTo(FidelityProgramRule other)
        {
            if(RequiredProductType == other.RequiredProductType && RequiredProductName == other.RequiredProductName)
            {
                var reqProducts = GetRequiredProducts();
                var otherProducts = other.GetRequiredProducts();
                return reqProducts.Select(it => it.ToString()).OrderBy(it => it).SequenceEqual(otherProducts.Select(it => it.ToString()).OrderBy(it => it));
            }
            return false;
        }
        /// <summary>
        /// True when either rule has RequiredProductType All; otherwise true when at least one
        /// required item of this rule is matched by some required item of other. Both lists are
        /// built before the All check; other must not be null.
        /// </summary>
        public bool IsRequiredCoveredBy(FidelityProgramRule other)
        {
            var reqProducts = GetRequiredProducts();
            var otherProducts = other.GetRequiredProducts();
            if (RequiredProductType == ERequiredProductType.All || other.RequiredProductType == ERequiredProductType.All)
            {
                return true;
            }
            // TargetMatches is called on other's item with this rule's item as argument, so the
            // match direction follows the other rule's targets.
            return reqProducts.Any(t => otherProducts.Any(o => o.TargetMatches(t)));
        }
        #region PRODUCT
        /// <summary>
        /// Besides its own notifications, this name feeds DisplayedRequiredProduct,
        /// IsRequiredIdenticalTo, and RewardProductName when the reward type is SameAsRequired.
        /// </summary>
        [DataMember()]
        public string RequiredProductName
        {
            get => _RequiredProductName;
            set
            {
                if (_RequiredProductName != value)
                {
                    _RequiredProductName = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(Rule));
                    NotifyPropertyChanged(nameof(DisplayedRequiredProduct));
                }
            }
        }
        [DataMember()]
        public string RequiredProductSubCategoryName
        {
            get => _RequiredProductSubCategoryName;
            set
            {
                if (_RequiredProductSubCategoryName != value)
                {
                    _RequiredProductSubCategoryName = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(Rule));
                    NotifyPropertyChanged(nameof(DisplayedRequiredProduct));
                }
            }
        }
        [DataMember()]
        public string RequiredProductCategoryName
        {
            get => _RequiredProductCategoryName;
            set
            {
                if (_RequiredProductCategoryName != value)
                {
                    _RequiredProductCategoryName = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(Rule));
                    NotifyPropertyChanged(nameof(DisplayedRequiredProduct));
                }
            }
        }
        #endregion //PRODUCT
        [DataMember()]
        public ERewardCalculationMethod RewardCalculationMethod
        {
            get => _RewardCalculationMethod;
            set
            {
                if (_RewardCalculationMethod != value)
                {
                    _RewardCalculationMethod = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(Rule));
                    NotifyPropertyChanged(nameof(DisplayedReward));
                }
            }
        }
        public bool IsProductRewardProductType => _RewardProductType == ERewardProductType.Product;

        /// <summary>
        /// Reward target text, tested in order: empty for points programs, the product name for a
        /// Product reward, then "Category-Subcategory" when a subcategory is set, then the category
        /// alone, else "TOUT". Example: category "A" and subcategory "B" give "A-B"; an empty
        /// subcategory with category "A" gives "A".
        /// </summary>
        public string DisplayedRewardProduct
        {
            get
            {
                if(IsTotalPointFidelityProgramType)
                {
                    return $"";
                }
                else
                {
                    if (IsProductRewardProductType)
                    {
                        return RewardProductName;
                    }
                    else if (!string.IsNullOrEmpty(RewardProductSubCategoryName))
                    {
                        return $"{RewardProductCategoryName}-{RewardProductSubCategoryName}";
                    }
                    else if (!string.IsNullOrEmpty(RewardProductCategoryName))
                    {
                        return $"{RewardProductCategoryName}";
                    }
                    else
                    {
                        return $"TOUT";
                    }
                }
            }
        }
        #region PRODUCT
        [DataMember()]
        public ERewardProductType RewardProductType
        {
            get => _RewardProductType;
            set
            {
                if (_RewardProductType != value)
                {
                    _RewardProductType = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(Rule));
                    NotifyPropertyChanged(nameof(IsProductRewardProductType));
                    NotifyPropertyChanged(nameof(DisplayedRewardProduct));
                    NotifyPropertyChanged(nameof(DisplayedReward));
                }
            }
        }
        [DataMember()]
        public string RewardProductName
        {
            // Under SameAsRequired the getter mirrors RequiredProductName while the setter still
            // writes the private field, which shows again once the reward type changes. A
            // serializer reading this property stores the mirrored value under SameAsRequired.
            get => RewardProductType == ERewardProductType.SameAsRequired ? RequiredProductName : _RewardProductName;
            set
            {
                if (_RewardProductName != value)
                {
                    _RewardProductName = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(Rule));
                    NotifyPropertyChanged(nameof(DisplayedRewardProduct));
                }
            }
        }
        [DataMember()]
        public string RewardProductSubCategoryName
        {
            // Mirrors RequiredProductSubCategoryName under SameAsRequired, as the name above does,
            // so DisplayedRewardProduct then builds its text from the required fields.
            get => RewardProductType == ERewardProductType.SameAsRequired ? RequiredProductSubCategoryName : _RewardProductSubCategoryName;
            set
            {
                if (_RewardProductSubCategoryName != value)
                {
                    _RewardProductSubCategoryName = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(Rule));
                    NotifyPropertyChanged(nameof(DisplayedRewardProduct));
                }
            }
        }        
        [DataMember()]
        public string RewardProductCategoryName
        {
            // Mirrors RequiredProductCategoryName under SameAsRequired; otherwise returns the
            // value set here.
            get => RewardProductType == ERewardProductType.SameAsRequired ? RequiredProductCategoryName : _RewardProductCategoryName;
            set
            {
                if (_RewardProductCategoryName != value)
                {
                    _RewardProductCategoryName = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(Rule));
                    NotifyPropertyChanged(nameof(DisplayedRewardProduct));
                }
            }
        }
        #endregion //PRODUCT
        [DataMember()]
        public double RewardQty
        {
            get => _RewardQty;
            set
            {
                if (_RewardQty != value)
                {
                    _RewardQty = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(Rule));
                    NotifyPropertyChanged(nameof(DisplayedReward));
                }
            }
        }
        [DataMember()]
        public double RewardValue
        {
            get => _RewardValue;
            set
            {
                if (_RewardValue != value)
                {
                    _RewardValue = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(Rule));
                    NotifyPropertyChanged(nameof(DisplayedReward));
                }
            }
        }

        [DataMember()]
        public string RewardDiscountVoucherName
        {
            get => _RewardDiscountVoucherName;
            set
            {
                if (_RewardDiscountVoucherName != value)
                {
                    _RewardDiscountVoucherName = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(Rule));
                    NotifyPropertyChanged(nameof(DisplayedReward));
                }
            }
        }
        /// <summary>
        /// Maps the program type and calculation method to a fixed label; any combination not
        /// listed returns null. The final branch covers every other type, such as TotalDue and
        /// Activation, and only labels the Value method.
        /// </summary>
        public string RewardName
        {
            get
            {
                string rewardName = null;
                if (FidelityProgramType == EFidelityProgramType.Product)
                {
                    if (RewardCalculationMethod == ERewardCalculationMethod.Percent)
                    {
                        rewardName = $"PRODUIT";
                    }
                    else if (RewardCalculationMethod == ERewardCalculationMethod.Free)
                    {
                        rewardName = $"GRATUIT";
                    }
                    else if (RewardCalculationMethod == ERewardCalculationMethod.Value)
                    {
                        rewardName = $"REDUCTION";
                    }
                }
                else if (FidelityProgramType == EFidelityProgramType.VisitCount)
                {
                    if (RewardCalculationMethod == ERewardCalculationMethod.Percent)
                    {
                        rewardName = $"COMMANDE";
                    }
                }
                else if (FidelityProgramType == EFidelityProgramType.TotalDueVisitCount)
                {
                    if (RewardCalculationMethod == ERewardCalculationMethod.PercentTotalDue)
                    {
                        rewardName = $"COMMANDE";
                    }
                }
                else if (FidelityProgramType == EFidelityProgramType.ProductCount)
                {
                    if (RewardCalculationMethod == ERewardCalculationMethod.Percent)
                    {
                        rewardName = $"COMMANDE";
                    }
                }                
                else if (FidelityProgramType == EFidelityProgramType.TotalPoint)
                {
                    if (RewardCalculationMethod == ERewardCalculationMethod.Free)
                    {
                        rewardName = $"PRODUIT GRATUIT";
                    }
                    else if (RewardCalculationMethod == ERewardCalculationMethod.Value)
                    {
                        rewardName = $"REDUCTION";
                    }
                }
                else
                {
                    if (RewardCalculationMethod == ERewardCalculationMethod.Value)
                    {
                        rewardName = $"BON DE REDUCTION";
                    }
                }
                return rewardName;
            }
        }
        /// <summary>
        /// A TotalPoint rule is handled first and only by the Free and Value methods; every other
        /// type is formatted by calculation method alone, and an unlisted method returns null.
        /// RewardValue is a fraction formatted with the p specifier, so Percent with RewardQty 2,
        /// product X and RewardValue 0.1 shows "2 X A" followed by ten percent in the current
        /// culture's style.
        /// </summary>
        public string DisplayedReward
        {
            get
            {
                string reward = null;
                
                if (FidelityProgramType == EFidelityProgramType.TotalPoint)
                {
                    if (RewardCalculationMethod == ERewardCalculationMethod.Free)
                    {
                        reward = $"CHOISIR 1 PRODUIT GRATUIT";
                    }
                    else if (RewardCalculationMethod == ERewardCalculationMethod.Value)
                    {
                        reward = $"{RewardQty} POINTS = REDUCTION DE {SystemConfig.FormatDeviceAmount((decimal)RewardValue)}";
                    }
                }
                else if (RewardCalculationMethod == ERewardCalculationMethod.Percent)
                {
                    reward = $"{RewardQty} {DisplayedRewardProduct} A {RewardValue:p}";
                }
                else if (RewardCalculationMethod == ERewardCalculationMethod.PercentTotalDue)
                {
                    reward = $"{RewardQty} REDUCTION DE {RewardValue:p} SUR CA";
                }
                else if (RewardCalculationMethod == ERewardCalculationMethod.Free)
                {
                    // The plural suffix depends on RewardQty > 1, so 1 gives "GRATUIT" and 2 or
                    // 1.5 gives "GRATUITS".
                    reward = $"{RewardQty} {DisplayedRewardProduct} GRATUIT{(RewardQty > 1 ? "S" : "")}";
                }
                else if (RewardCalculationMethod == ERewardCalculationMethod.Value)
                {
                    reward = $"{RewardQty} REDUCTION DE {SystemConfig.FormatDeviceAmount((decimal)RewardValue)}";
                }

                return reward;
            }
        }
        /// <summary>
        /// Returns exactly DisplayedReward, so both texts always match.
        /// </summary>
        public string FullDisplayedReward
        {
            get
            {
                return DisplayedReward;
            }
        }
    }
}
