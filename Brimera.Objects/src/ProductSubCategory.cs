/*
 * Holds one product sub-category as a serializable record: display names and aliases, codes,
 * colours, image and the id of its parent category. Most properties raise NotifyPropertyChanged
 * from BaseObject only when the assigned value differs from the stored one, so a repeated
 * assignment produces no event. The modified date, the sub-category id and the accounting group
 * code are plain auto-properties and raise no notification. A sub-category counts as the
 * placeholder 'none' entry purely by its name, and Clone gives a shallow copy.
 */
using Brimera.ApplicationObjects;
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ProductSubCategory : BaseObject
    {
        /// <summary>
        /// These are static readonly fields rather than const, so other assemblies read the value
        /// at run time instead of compiling it in.
        /// </summary>
        public static readonly string FilePrefix = "PSC_";
        public static readonly string EcoPartProductSubCategoryName = "ECO-PART";
        /// <summary>
        /// IsNone and IsFixed test Name against NoProductSubCategoryName and never look at this id.
        /// </summary>
        public static readonly Guid NoProductSubCategoryId = new Guid("00000000-0000-0000-0000-000000000000");
        /// <summary>
        /// IsNone compares with ordinal, case-sensitive string equality, so a lower-case spelling
        /// or a name with trailing spaces is not treated as the placeholder.
        /// </summary>
        public const string NoProductSubCategoryName = "AUCUNE";
        public ProductSubCategory()
        {

        }
        /// <summary>
        /// MemberwiseClone copies every field, including those declared in BaseObject. The fields
        /// declared here are strings, Guids and a DateTime, so setting a property on the copy
        /// leaves the original unchanged.
        /// </summary>
        public ProductSubCategory Clone()
        {
            return (ProductSubCategory)MemberwiseClone();
        }
        #region Properties
        /// <summary>
        /// Unlike the backed properties below, these three auto-properties raise no change
        /// notification when set.
        /// </summary>
        [DataMember]
        public DateTime xModifiedDate { get; set; }

        [DataMember]
        public Guid ProductSubCategoryId { get; set; }

        [DataMember]
        public string AccountingAccountGroupCode { get; set; }

        private string _Name;
        [DataMember]
        public string Name
        {
            get { return _Name; }
            set
            {
                // String != is ordinal value equality, so reassigning the same text, or null over
                // null, raises nothing.
                if (_Name != value)
                {
                    _Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }
        
        private string _Code;
        [DataMember]
        public string Code
        {
            get { return _Code; }
            set
            {
                if (_Code != value)
                {
                    _Code = value;
                    NotifyPropertyChanged("Code");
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

        private string _ExternalRef;
        [DataMember]
        public string ExternalRef
        {
            get { return _ExternalRef; }
            set
            {
                if (_ExternalRef != value)
                {
                    _ExternalRef = value;
                    NotifyPropertyChanged("ExternalRef");
                }
            }
        }

        private string _ExternalUpSellProductPageName;
        [DataMember]
        public string ExternalUpSellProductPageName
        {
            get { return _ExternalUpSellProductPageName; }
            set
            {
                if (_ExternalUpSellProductPageName != value)
                {
                    _ExternalUpSellProductPageName = value;
                    NotifyPropertyChanged("ExternalUpSellProductPageName");
                }
            }
        }

        private string _BackColor;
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

        private string _ForeColor;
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

        private string _AdditionalProperties;
        [DataMember]
        public string AdditionalProperties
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
        /// Guid != compares values, so setting the same id again raises no ProductCategoryId
        /// notification.
        /// </summary>
        private Guid _ProductCategoryId;
        [DataMember]
        public Guid ProductCategoryId
        {
            get { return _ProductCategoryId; }
            set
            {
                if (_ProductCategoryId != value)
                {
                    _ProductCategoryId = value;
                    NotifyPropertyChanged("ProductCategoryId");
                }
            }
        }

        private string _ImageSource;
        [DataMember]
        public string ImageSource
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

        /// <summary>
        /// A null Name gives false. Changing Name raises only a Name notification and none for
        /// IsNone or IsFixed, so a listener that shows these learns of the change only through the
        /// Name event.
        /// </summary>
        public bool IsNone
        {
            get
            {
                return this.Name == NoProductSubCategoryName;
            }
        }

        /// <summary>
        /// Returns IsNone, so the placeholder is the only sub-category reported as fixed.
        /// </summary>
        public bool IsFixed
        {
            get
            {
                return IsNone;
            }
        }

        #endregion
    }
}
