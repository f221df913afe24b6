/*
 * Describes one product page as a data-contract object with change-notifying properties, plus
 * static helpers that read meaning out of its text fields. Most setters follow one pattern:
 * compare the new value with the backing field, store it, then call NotifyPropertyChanged with the
 * property name, so assigning an equal value raises nothing. Several flags are computed rather
 * than stored: ContainsP2 is parsed from AdditionalProperties, the page-type checks come from
 * PageType, IsAutoFillProductPage from NameAlias1 and IsOptionalChoice from Name. Because the
 * class carries DataContract, only members marked DataMember are serialized, so these computed
 * flags travel only through the fields they are read from.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ProductPage : BaseObject
    {
        /// <summary>
        /// Backing fields for the notifying properties; strings start as null, numbers at 0,
        /// _IsVisible at false and _PageType at the enum's zero value.
        /// </summary>
        private string _Name;
        private string _NameAlias1;
        private string _NameAlias2;
        private string _BackColor;
        private string _ForeColor;
        private string _AdditionalProperties;
        private string _Description;
        private string _ImageSource;
        private int _PageIndex;
        private int _VisibleIndex;
        private int _PriceType;
        private bool _IsVisible;
        private EProductPageType _PageType;
        private int _SalesOrderDetailLevel;
        private Guid? _DisplayedProductSubCategoryId;

        public ProductPage()
        {
        }
        /// <summary>
        /// Static readonly rather than const, so the prefix is read at run time and cannot appear
        /// in constant expressions or case labels.
        /// </summary>
        public static readonly string FilePrefix = "PP__";
        /// <summary>
        /// Fixed id that IsStandardLinkedSetProductPage compares ProductPageId against, so only a
        /// page carrying exactly this id is singled out.
        /// </summary>
        public static readonly Guid StandardLinkedSetProductPageId = Guid.Parse("FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF");
        /// <summary>
        /// Collects the linked page ids of items that have one, in grid order: ascending Row, then
        /// ascending Column within a row. Items without a link are dropped and duplicate ids are
        /// kept. For example, items at (1,2)-&gt;A, (0,5)-&gt;B and (1,0)-&gt;C give B, C, A. The
        /// result is a new list, so later changes to the source sequence do not alter it.
        /// </summary>
        public static IReadOnlyList<Guid> GetSubPageIds(IEnumerable<ProductItem> items) =>
                items.Where(it => it.LinkedProductPageId.HasValue)
                     .OrderBy(it => it.Row)
                     .ThenBy(it => it.Column)
                     .Select(it => it.LinkedProductPageId!.Value).ToList();
        /// <summary>
        /// Reads the category as the first part of an alias written as bracketed parts joined by
        /// "],[". Splitting "[Pizza],[Veg]" gives "[Pizza" and "Veg]", and trimming every leading
        /// and trailing bracket yields "Pizza". An alias with no separator, such as "Pizza", is
        /// returned whole, and null or empty input returns null.
        /// </summary>
        public static string? GetProductCategory(string? nameAlias)
        {
            if (string.IsNullOrEmpty(nameAlias)) return null;
            // RemoveEmptyEntries drops empty pieces, so an alias that is only "],[" yields no
            // parts and therefore null.
            var parts = nameAlias.Split(new[] { "],[" }, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length > 0 ? parts[0].Trim('[', ']') : null;
        }
        /// <summary>
        /// Uses the same split as GetProductCategory but returns the second part: "[Pizza],[Veg]"
        /// gives "Veg", a single-part alias gives null, and any parts after the second are ignored.
        /// </summary>
        public static string? GetProductSubCategory(string? nameAlias)
        {
            if (string.IsNullOrEmpty(nameAlias)) return null;
            var parts = nameAlias.Split(new[] { "],[" }, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length > 1 ? parts[1].Trim('[', ']') : null;
        }
        /// <summary>
        /// True when the text contains the marker [P2] anywhere. The search is ordinal and
        /// case-sensitive, so [p2] does not count, and null gives false.
        /// </summary>
        public static bool GetContainsP2(string? additionalProperties) =>
            additionalProperties != null && additionalProperties.Contains("[P2]");
        public bool IsStandardLinkedSetProductPage => ProductPageId == StandardLinkedSetProductPageId;
        /// <summary>
        /// Plain auto-property, like ProductPageId below, so setting it raises no change
        /// notification.
        /// </summary>
        [DataMember]
        public DateTime xModifiedDate { get; set; }
        /// <summary>
        /// The string comparison is by value, so assigning equal text, or null over null, is
        /// silent.
        /// </summary>
        [DataMember]
        public String? Name
        {
            get { return _Name; }
            set
            {
                if (_Name != value) 
                {
                    _Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }
        [DataMember]
        public Guid ProductPageId { get; set; }
        [DataMember]
        public String? NameAlias1
        {
            get { return _NameAlias1; }
            set
            {
                if (_NameAlias1 != value) 
                {
                    _NameAlias1 = value;
                    NotifyPropertyChanged("NameAlias1");
                }
            }
        }
        /// <summary>
        /// True when NameAlias1 holds any non-whitespace text; null, empty or blank aliases give
        /// false.
        /// </summary>
        public bool IsAutoFillProductPage => !string.IsNullOrWhiteSpace(NameAlias1);
        [DataMember]
        public String? NameAlias2
        {
            get { return _NameAlias2; }
            set
            {
                if (_NameAlias2 != value) 
                {
                    _NameAlias2 = value;
                    NotifyPropertyChanged("NameAlias2");
                }
            }
        }
        [DataMember]
        public String? BackColor
        {
            get { return _BackColor; }
            set
            {
                if (_BackColor != value) 
                {
                    _BackColor = value;
                    NotifyPropertyChanged("BackColor");
                }
            }
        }
        [DataMember]
        public String? ForeColor
        {
            get { return _ForeColor; }
            set
            {
                if (_ForeColor != value) 
                {
                    _ForeColor = value;
                    NotifyPropertyChanged("ForeColor");
                }
            }
        }
        [DataMember]
        public String? AdditionalProperties
        {
            get { return _AdditionalProperties; }
            set
            {
                if (_AdditionalProperties != value) 
                {
                    _AdditionalProperties = value;
                    NotifyPropertyChanged("AdditionalProperties");
                }
            }
        }
        /// <summary>
        /// Stores no field of its own: it reads and toggles the [P2] marker inside
        /// AdditionalProperties, and the getter parses that text on each read.
        /// </summary>
        public bool ContainsP2
        {
            get { return GetContainsP2(_AdditionalProperties); }
            set 
            { 
                // Nothing happens when the requested state already holds, so this setter never
                // appends the marker twice.
                if (ContainsP2 != value) 
                {
                    // Null text becomes empty first so that += has a string to work on. Switching
                    // off never reaches this point with null, because ContainsP2 is already false
                    // then.
                    if (_AdditionalProperties == null) _AdditionalProperties = string.Empty;
                    if (!value)
                    {
                        // Removes every occurrence, e.g. "[A][P2][B][P2]" becomes "[A][B]".
                        _AdditionalProperties = _AdditionalProperties.Replace("[P2]", "");
                    }
                    else
                    {
                        // Appends at the end, e.g. "[A]" becomes "[A][P2]", and text that was null
                        // becomes "[P2]".
                        _AdditionalProperties += "[P2]";
                    }
                    // The notification is raised under the name ContainsP2.
                    NotifyPropertyChanged("ContainsP2");
                }
            }
        }
        [DataMember]
        public String? Description
        {
            get { return _Description; }
            set
            {
                if (_Description != value) 
                {
                    _Description = value;
                    NotifyPropertyChanged("Description");
                }
            }
        }
        [DataMember]
        public String? ImageSource
        {
            get { return _ImageSource; }
            set
            {
                if (_ImageSource != value) 
                {
                    _ImageSource = value;
                    NotifyPropertyChanged("ImageSource");
                }
            }
        }
        [DataMember]
        public int PageIndex
        {
            get { return _PageIndex; }
            set
            {
                if (_PageIndex != value) 
                {
                    _PageIndex = value;
                    NotifyPropertyChanged("PageIndex");
                }
            }
        }
        [DataMember]
        public int VisibleIndex
        {
            get { return _VisibleIndex; }
            set
            {
                if (_VisibleIndex != value) 
                {
                    _VisibleIndex = value;
                    NotifyPropertyChanged("VisibleIndex");
                }
            }
        }
        [DataMember]
        public int PriceType
        {
            get { return _PriceType; }
            set
            {
                if (_PriceType != value) 
                {
                    _PriceType = value;
                    NotifyPropertyChanged("PriceType");
                }
            }
        }
        /// <summary>
        /// Set pages return ProductSet.ProductModifier, which is 3, whatever PriceType holds; every
        /// other page type returns its stored PriceType. For example, a Set page with PriceType 1
        /// returns 3, while a Standard page with PriceType 1 returns 1.
        /// </summary>
        public int GetFinalPriceType()
        {
            if (IsSetPageType) 
            {
                return ProductSet.ProductModifier;
            }
            else
            {
                return PriceType;
            }
        }
        [DataMember]
        public bool IsVisible
        {
            get { return _IsVisible; }
            set
            {
                if (_IsVisible != value) 
                {
                    _IsVisible = value;
                    NotifyPropertyChanged("IsVisible");
                }
            }
        }
        [DataMember]
        public EProductPageType PageType
        {
            get { return _PageType; }
            set
            {
                if (_PageType != value) 
                {
                    _PageType = value;
                    NotifyPropertyChanged("PageType");
                }
            }
        }
        /// <summary>
        /// Each check is a plain equality on PageType, so at most one of these three can be true at
        /// a time.
        /// </summary>
        public bool IsSetPageType => PageType == EProductPageType.Set;
        public bool IsSideDishPageType => PageType == EProductPageType.SideDish;
        public bool IsModifierProductPageType => PageType == EProductPageType.ProductModifier;
        /// <summary>
        /// Covers Standard and Alternate1 through Alternate36. Set, SideDish, ProductModifier and
        /// any other enum value give false.
        /// </summary>
        public bool IsStandardPageType => PageType == EProductPageType.Alternate1
                                       || PageType == EProductPageType.Alternate2
                                       || PageType == EProductPageType.Alternate3
                                       || PageType == EProductPageType.Alternate4
                                       || PageType == EProductPageType.Alternate5
                                       || PageType == EProductPageType.Alternate6
                                       || PageType == EProductPageType.Alternate7
                                       || PageType == EProductPageType.Alternate8
                                       || PageType == EProductPageType.Alternate9
                                       || PageType == EProductPageType.Alternate10
                                       || PageType == EProductPageType.Alternate11
                                       || PageType == EProductPageType.Alternate12
                                       || PageType == EProductPageType.Alternate13
                                       || PageType == EProductPageType.Alternate14
                                       || PageType == EProductPageType.Alternate15
                                       || PageType == EProductPageType.Alternate16
                                       || PageType == EProductPageType.Alternate17
                                       || PageType == EProductPageType.Alternate18
                                       || PageType == EProductPageType.Alternate19
                                       || PageType == EProductPageType.Alternate20
                                       || PageType == EProductPageType.Alternate21
                                       || PageType == EProductPageType.Alternate22
                                       || PageType == EProductPageType.Alternate23
                                       || PageType == EProductPageType.Alternate24
                                       || PageType == EProductPageType.Alternate25
                                       || PageType == EProductPageType.Alternate26
                                       || PageType == EProductPageType.Alternate27
                                       || PageType == EProductPageType.Alternate28
                                       || PageType == EProductPageType.Alternate29
                                       || PageType == EProductPageType.Alternate30
                                       || PageType == EProductPageType.Alternate31
                                       || PageType == EProductPageType.Alternate32
                                       || PageType == EProductPageType.Alternate33
                                       || PageType == EProductPageType.Alternate34
                                       || PageType == EProductPageType.Alternate35
                                       || PageType == EProductPageType.Alternate36
                                       || PageType == EProductPageType.Standard;
        [DataMember]
        public Int32 SalesOrderDetailLevel
        {
            get { return _SalesOrderDetailLevel; }
            set
            {
                if (_SalesOrderDetailLevel != value)
                {
                    _SalesOrderDetailLevel = value;
                    NotifyPropertyChanged("SalesOrderDetailLevel");
                }
            }
        }
        /// <summary>
        /// Nullable Guid compared with lifted inequality: null to null is silent, while null to a
        /// value, or back, notifies.
        /// </summary>
        [DataMember]
        public Guid? DisplayedProductSubCategoryId
        {
            get { return _DisplayedProductSubCategoryId; }
            set
            {
                if (_DisplayedProductSubCategoryId != value)
                {
                    _DisplayedProductSubCategoryId = value;
                    NotifyPropertyChanged("DisplayedProductSubCategoryId");
                }
            }
        }
        //==============================
        // Optional choice sets are shown in () because they may be omitted.
        //==============================
        public bool IsOptionalChoice => Name != null && Name.StartsWith("(");


    }
}
