/*
 * Link record between a product set and a product page, holding the page's position and maximum
 * selection count, plus two static rules for the minimum selection count. For set pages the
 * minimum falls back on the page name; for compositions it falls back on the maximum. Only the
 * page id, index and count notify on change.
 */
#nullable enable
using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ProductSetPage : BaseObject
    {
        private Guid _ProductPageId;
        private int _Index;
        private int _MaxSelectionCount;

        public ProductSetPage()
        {
        }
        public static readonly String FilePrefix = "PSP_";
        [DataMember]
        public DateTime xModifiedDate { get; set; }
        [DataMember]
        public Guid ProductSetPageId { get; set; }
        [DataMember]
        public Guid ProductSetId { get; set; }
        [DataMember]
        public Guid ProductPageId
        {
            get { return _ProductPageId; }
            set
            {
                if (_ProductPageId != value)
                {
                    _ProductPageId = value;
                    NotifyPropertyChanged("ProductPageId");
                }
            }
        }
        [DataMember]
        public int Index
        {
            get { return _Index; }
            set
            {
                if (_Index != value)
                {
                    _Index = value;
                    NotifyPropertyChanged("Index");
                }
            }
        }
        [DataMember]
        public int MaxSelectionCount
        {
            get { return _MaxSelectionCount; }
            set
            {
                if (_MaxSelectionCount != value)
                {
                    _MaxSelectionCount = value;
                    NotifyPropertyChanged("MaxSelectionCount");
                }
            }
        }
        //==============================
        // SPÉCIFICITÉS DU PAGE SET
        //==============================
        public static int GetMinSelectionCountForSet(int? minSelectionCount, string? productPageName)
        {
            // An explicit minimum always wins, even 0 or a negative value.
            if (minSelectionCount.HasValue)
                return minSelectionCount.Value;

            // Without one, a name starting with "(" gives 0, and any other name, null included,
            // gives 1. So (null, "(Sauce)") returns 0, (null, "Drinks") returns 1 and (2,
            // "(Sauce)") returns 2. This is the same name test as ProductPage.IsOptionalChoice.
            return (productPageName != null && productPageName.StartsWith("("))
                ? 0
                : 1;
        }
        //==============================
        // SPÉCIFICITÉS DU PROD COMP
        //==============================
        public static int GetMinSelectionCountForComposition(int? minSelectionCount, int maxSelectionCount)
        {
            // With no explicit minimum, the whole maximum is required: (null, 3) returns 3 and (0,
            // 3) returns 0. There is no clamping, so (5, 3) returns 5.
            return minSelectionCount ?? maxSelectionCount;
        }

    }
}
