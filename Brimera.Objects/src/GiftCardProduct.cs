/*
 * Bindable product record for gift cards with data-contract serialization. Each tracked property
 * keeps its value in a private backing field and calls NotifyPropertyChanged only when the new
 * value differs from the stored one. ProductStatus also drives the derived IsLocked flag, which is
 * not serialized, so its setter raises a second notification for IsLocked. xModifiedDate,
 * CreateDate and ProductId are plain auto-properties that raise nothing, and the two colour
 * properties start with a default name rather than null.
 */
using Brimera.Common;
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class GiftCardProduct : BaseObject
    {
        /// <summary>
        /// CreateDate is stamped with local time, not UTC, when the object is constructed; any
        /// later assignment replaces that value.
        /// </summary>
        public GiftCardProduct()
        {
            CreateDate = DateTime.Now;
        }

        /// <summary>
        /// These first three properties raise no change notification, so views bound to them do not
        /// refresh when they are assigned.
        /// </summary>
        [DataMember]
        public DateTime xModifiedDate { get; set; }
        [DataMember]
        public DateTime CreateDate { get; set; }
        [DataMember]
        public Guid ProductId { get; set; }

        /// <summary>
        /// Backing field for ProductStatus; it holds the enum's default value until a status is
        /// assigned.
        /// </summary>
        private EProductStatus _ProductStatus;
        [DataMember]
        public EProductStatus ProductStatus
        {
            get
            {
                return _ProductStatus;
            }

            set
            {
                // The equality guard stops a repeated assignment of the same status from raising
                // events. IsLocked is notified as well because its value is computed from
                // ProductStatus and it has no setter of its own to raise it.
                if (_ProductStatus != value)
                {
                    _ProductStatus = value;

                    NotifyPropertyChanged("ProductStatus");
                    NotifyPropertyChanged("IsLocked");
                }
            }
        }

        /// <summary>
        /// Not a data member: it is true for Locked or Deactivated and false for every other
        /// status, and it is recomputed on each read.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return (ProductStatus == EProductStatus.Locked || ProductStatus == EProductStatus.Deactivated);
            }
        }

        private string _ProductSubCategoryName;
        [DataMember]
        public string ProductSubCategoryName
        {
            get { return _ProductSubCategoryName; }
            set
            {
                // Like every string property here, the != test is an ordinal value comparison, so
                // changing null to an empty string counts as a change and raises the notification.
                if (_ProductSubCategoryName != value)
                {
                    _ProductSubCategoryName = value;
                    NotifyPropertyChanged("ProductSubCategoryName");
                }
            }
        }

        private string _ProductCategoryName;
        [DataMember]
        public string ProductCategoryName
        {
            get { return _ProductCategoryName; }
            set
            {
                if (_ProductCategoryName != value)
                {
                    _ProductCategoryName = value;
                    NotifyPropertyChanged("ProductCategoryName");
                }
            }
        }

        private string _Name;
        [DataMember]
        public string Name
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

        private string _InternalCode;
        [DataMember]
        public string InternalCode
        {
            get { return _InternalCode; }
            set
            {
                if (_InternalCode != value)
                {
                    _InternalCode = value;
                    NotifyPropertyChanged("InternalCode");
                }
            }
        }

        private string _BarCode;
        [DataMember]
        public string BarCode
        {
            get { return _BarCode; }
            set
            {
                if (_BarCode != value)
                {
                    _BarCode = value;
                    NotifyPropertyChanged("BarCode");
                }
            }
        }

        /// <summary>
        /// NameAlias1 and NameAlias2 are independent: changing one never raises the other's
        /// notification.
        /// </summary>
        private string _NameAlias1;
        [DataMember]
        public string NameAlias1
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

        private string _NameAlias2;
        [DataMember]
        public string NameAlias2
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

        /// <summary>
        /// Starts as "White" rather than null, so a new product has a colour name before any
        /// assignment; assigning "White" again raises nothing.
        /// </summary>
        string _BackColor = "White";
        [DataMember]
        public string BackColor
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

        /// <summary>
        /// Defaults to "Black" and follows the same rule as BackColor.
        /// </summary>
        string _ForeColor = "Black";
        [DataMember]
        public string ForeColor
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

        private string _Description;
        [DataMember]
        public string Description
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

        private string _CatalogDescription;
        [DataMember]
        public string CatalogDescription
        {
            get { return _CatalogDescription; }
            set
            {
                if (_CatalogDescription != value)
                {
                    _CatalogDescription = value;
                    NotifyPropertyChanged("CatalogDescription");
                }
            }
        }


        private Guid _ProductSubCategoryId;
        [DataMember]
        public Guid ProductSubCategoryId
        {
            get { return _ProductSubCategoryId; }
            set
            {
                // Guids compare by value, so assigning an equal Guid, for example one parsed again
                // from the same text, raises nothing.
                if (_ProductSubCategoryId != value)
                {
                    _ProductSubCategoryId = value;
                    NotifyPropertyChanged("ProductSubCategoryId");
                }
            }
        }




        private string _ImageSource;
        [DataMember]
        public string ImageSource
        {
            get
            {
                return _ImageSource;
            }
            set
            {
                if (_ImageSource != value)
                {
                    _ImageSource = value;
                    NotifyPropertyChanged("ImageSource");
                }
            }
        }

        private bool _IsPriceRequired;
        [DataMember]
        public bool IsPriceRequired
        {
            get
            {
                return _IsPriceRequired;
            }
            set
            {
                // The boolean flags default to false and notify only when the value actually
                // flips.
                if (_IsPriceRequired != value)
                {
                    _IsPriceRequired = value;
                    NotifyPropertyChanged("IsPriceRequired");
                }
            }
        }

        private bool _IsAdjectiveRequired;
        [DataMember]
        public bool IsAdjectiveRequired
        {
            get
            {
                return _IsAdjectiveRequired;
            }
            set
            {
                if (_IsAdjectiveRequired != value)
                {
                    _IsAdjectiveRequired = value;
                    NotifyPropertyChanged("IsAdjectiveRequired");
                }
            }
        }

        private bool _IsActive;
        [DataMember]
        public bool IsActive
        {
            get
            {
                return _IsActive;
            }
            set
            {
                if (_IsActive != value)
                {
                    _IsActive = value;
                    NotifyPropertyChanged("IsActive");
                }
            }
        }


        private decimal _StandardUnitSellPrice;
        [DataMember]
        public decimal StandardUnitSellPrice
        {
            get { return _StandardUnitSellPrice; }
            set
            {
                // Decimal equality ignores scale. Setting 10.00m over a stored 10.0m counts as no
                // change, so no event is raised and the stored value keeps its old scale, which
                // shows when it is formatted.
                if (_StandardUnitSellPrice != value)
                {
                    _StandardUnitSellPrice = value;
                    NotifyPropertyChanged("StandardUnitSellPrice");
                }
            }
        }

        private decimal _EcoTax;
        [DataMember]
        public decimal EcoTax
        {
            get { return _EcoTax; }
            set
            {
                // Follows the same decimal rule as StandardUnitSellPrice.
                if (_EcoTax != value)
                {
                    _EcoTax = value;
                    NotifyPropertyChanged("EcoTax");
                }
            }
        }




        private string _Family;
        [DataMember]
        public string Family
        {
            get { return _Family; }
            set
            {
                if (_Family != value)
                {
                    _Family = value;
                    NotifyPropertyChanged("Family");
                }
            }
        }

        private decimal? _Duration;
        [DataMember]
        public decimal? Duration
        {
            get { return _Duration; }
            set
            {
                // The lifted != on decimal? treats null and 0 as different, so a change from null
                // to 0 or from 0 to null raises Duration. Assigning null over null raises nothing.
                if (_Duration != value)
                {
                    _Duration = value;
                    NotifyPropertyChanged("Duration");
                }
            }
        }

    }
}
