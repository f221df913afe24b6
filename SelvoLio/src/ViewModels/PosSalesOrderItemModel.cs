/*
 * Wraps one cart row for display: a product or modifier line, an adjective line, a special offer
 * line or a level separator, each made by its own constructor that sets Type and the fields that
 * kind uses. All rows but level separators point back to their owning PosSalesOrderDetailModel.
 * IsSameCartRow lets callers match rows across rebuilds by type, then by level or by owner
 * reference plus adjective index.
 */
using Brimera.Objects;

namespace SelvoLio.ViewModels
{
    public class PosSalesOrderItemModel : BaseObject
    {
        public PosSalesOrderItemModel(PosSalesOrderDetailModel posSalesOrderDetail, bool isSubDetail = false)
        {
            // isSubDetail picks SubSalesOrderDetail, otherwise SalesOrderDetail; IsEditableLine
            // treats both kinds as editable.
            Type = isSubDetail
                ? ESalesOrderItemType.SubSalesOrderDetail
                : ESalesOrderItemType.SalesOrderDetail;

            PosSalesOrderDetail = posSalesOrderDetail;
        }

        public PosSalesOrderItemModel(PosSalesOrderDetailModel owner, string label, int adjectiveIndex)
        {
            Type = ESalesOrderItemType.Adjective;
            PosSalesOrderDetail = owner;
            Label = label;
            AdjectiveIndex = adjectiveIndex;
        }

        public PosSalesOrderItemModel(PosSalesOrderDetailModel owner, SalesOrderDetailSpecialOffer specialOffer)
        {
            Type = ESalesOrderItemType.SpecialOffer;
            PosSalesOrderDetail = owner;
            SpecialOffer = specialOffer;
        }

        public PosSalesOrderItemModel(PosSalesOrderDetailLevelModel posSalesOrderDetailLevel)
        {
            // No owner is set here, so PosSalesOrderDetail stays null and AdjectiveIndex keeps its
            // -1 default.
            Type = ESalesOrderItemType.SalesOrderDetailLevel;
            PosSalesOrderDetailLevel = posSalesOrderDetailLevel;
        }

        public ESalesOrderItemType Type { get; }
        public PosSalesOrderDetailModel PosSalesOrderDetail { get; }
        public PosSalesOrderDetailLevelModel PosSalesOrderDetailLevel { get; }
        public SalesOrderDetailSpecialOffer SpecialOffer { get; }
        public string Label { get; }
        /// <summary>
        /// -1 for actual product,
        /// We will use this property to indicate if the displayed object
        /// is an actual product or an adjective
        /// </summary>
        public int AdjectiveIndex { get; } = -1;
        /// <summary>
        /// Adjective, special offer and level rows return false here.
        /// </summary>
        public bool IsEditableLine => Type == ESalesOrderItemType.SubSalesOrderDetail || Type == ESalesOrderItemType.SalesOrderDetail;

        // Selected state for checkbox display (not persisted)
        bool _IsSelected;
        public bool IsSelected
        {
            get => _IsSelected;
            set
            {
                if (_IsSelected == value) return;
                _IsSelected = value;
                NotifyPropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// True when <paramref name="other"/> refers to the same logical cart row.
        /// </summary>
        public bool IsSameCartRow(PosSalesOrderItemModel other)
        {
            if (other == null || other.Type != Type)
                return false;

            // Levels compare by number, so a separator rebuilt as a new instance for level 2 still
            // matches the old level 2 row.
            if (Type == ESalesOrderItemType.SalesOrderDetailLevel)
                return PosSalesOrderDetailLevel?.Level == other.PosSalesOrderDetailLevel?.Level;

            // Owners compare by reference; two adjective rows of one product differ by index,
            // while the product row itself has -1.
            return ReferenceEquals(PosSalesOrderDetail, other.PosSalesOrderDetail)
                   && AdjectiveIndex == other.AdjectiveIndex;
        }
    }
}
