/*
 * Holds one modifier group attached to a product: its title and page, how many selections the
 * group and each of its items allow, and an extra unit price. Every notifying setter raises
 * NotifyPropertyChanged from BaseObject only when the stored value actually changes. The
 * selection-count setters also clamp what they store. Deserialize and Serialize round-trip the
 * object through ObjectHelper's JSON with the same second argument, and ToString reuses Serialize.
 * Product exposes its Modifiers array as a list of these and builds a description from each one's
 * Title or PageName.
 */
using System;
using System.Runtime.Serialization;
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    [DataContractAttribute]
    public class ProductModifier : BaseObject
    {
        #region CONSTRUCTOR/DESERIALIZATION
        /// <summary>
        /// Unlike the filter classes, empty input yields a new instance with default limits, never
        /// null.
        /// </summary>
        public static ProductModifier Deserialize(string objectInJson)
        {
            // Both null and "" take the constructor path. Whitespace-only text is not empty here,
            // so it goes to the deserializer.
            if (!String.IsNullOrEmpty(objectInJson))
            {
                return ObjectHelper.DeserializeObject<ProductModifier>(objectInJson, true);
            }
            return new ProductModifier();
        }
        public static string Serialize(ProductModifier options)
        {
            return ObjectHelper.SerializeObject(options, true);
        }

        /// <summary>
        /// Returns the full JSON form, so logging or display shows the serialised object.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }

        /// <summary>
        /// Defaults: the group allows 0 to 1 selections, and each item 0 to 1 with a default
        /// quantity of 0.
        /// </summary>
        public ProductModifier()
            : base()
        {
            // These defaults are written to the fields directly. No change notification fires and
            // the setters' clamping is skipped, but every value already lies in the range the
            // setters keep.
            this._GMinSelCount = 0;
            this._GMaxSelCount = 1;

            this._IDefQty = 0;
            this._IMaxSelCount = 1;
            this._IMinSelCount = 0;

            this._ExtraUnitPrice = 0m;
        }
        #endregion

        #region DATA FIELDS
        private string _Title;
        /// <summary>
        /// Product.GetProductModifiersDescription shows this title and falls back to PageName when
        /// it is null or empty.
        /// </summary>
        [DataMember]
        public string Title
        {
            get { return this._Title; }
            set
            {
                // Assigning an equal string notifies nothing; every notifying setter below follows
                // the same pattern.
                if (this._Title != value)
                {
                    this._Title = value;
                    this.NotifyPropertyChanged("Title");
                }
            }
        }

        private string _PageName;
        [DataMember]
        public string PageName
        {
            get { return this._PageName; }
            set
            {
                if (this._PageName != value)
                {
                    this._PageName = value;
                    this.NotifyPropertyChanged("PageName");
                }
            }
        }

        /// <summary>
        /// PageId is an auto-property with no change check, so setting it raises no notification,
        /// unlike Title and PageName.
        /// </summary>
        [DataMember]
        public Guid PageId
        {
            get;set;
        }

        private int _GMinSelCount;
        [DataMember]
        public int GMinSelCount
        {
            get
            {
                return this._GMinSelCount;
            }
            // The value is clamped to 0..50 after the change check, so the notification reports
            // the clamped value.
            set
            {
                // The check compares the raw value, not the clamped one. With the field at 50,
                // setting 80 passes the check, stores 50 again and still notifies. With the field
                // at 0, setting -5 likewise stores 0 and notifies.
                if (this._GMinSelCount != value)
                {
                    this._GMinSelCount = value;
                    if (this._GMinSelCount < 0)
                    {
                        this._GMinSelCount = 0;
                    }
                    if (this._GMinSelCount > 50)
                    {
                        this._GMinSelCount = 50;
                    }
                    this.NotifyPropertyChanged("GMinSelCount");
                }
            }
        }

        private int _GMaxSelCount;
        [DataMember]
        public int GMaxSelCount
        {
            get
            {
                return this._GMaxSelCount;
            }
            // Any negative value collapses to -1; no upper clamp is applied here.
            set
            {
                // After this clamp, -1 is the only negative the field holds: setting -7 stores -1.
                // Setting -7 again passes the check, since -1 differs from -7, and notifies again.
                if (this._GMaxSelCount != value)
                {
                    this._GMaxSelCount = value;
                    if (this._GMaxSelCount < 0)
                    {
                        this._GMaxSelCount = -1;
                    }
                    this.NotifyPropertyChanged("GMaxSelCount");
                }
            }
        }

        private int _IDefQty;
        [DataMember]
        public int IDefQty
        {
            get
            {
                return this._IDefQty;
            }
            set
            {
                // IDefQty is not clamped: a negative value, or one above IMaxSelCount, is stored
                // as given.
                if (this._IDefQty != value)
                {
                    this._IDefQty = value;
                    this.NotifyPropertyChanged("IDefQty");
                }
            }
        }

        private int _IMinSelCount;
        [DataMember]
        public int IMinSelCount
        {
            get
            {
                return this._IMinSelCount;
            }
            set
            {
                if (this._IMinSelCount != value)
                {
                    // This is the same 0 to 50 clamp as GMinSelCount: 60 stores 50 and -2 stores
                    // 0.
                    this._IMinSelCount = value;
                    if (this._IMinSelCount < 0)
                    {
                        this._IMinSelCount = 0;
                    }
                    if (this._IMinSelCount > 50)
                    {
                        this._IMinSelCount = 50;
                    }
                    this.NotifyPropertyChanged("IMinSelCount");
                }
            }
        }

        private int _IMaxSelCount;
        [DataMember]
        public int IMaxSelCount
        {
            get
            {
                return this._IMaxSelCount;
            }
            // Negatives become -1, as in GMaxSelCount. Nothing keeps the maximum at or above
            // IMinSelCount.
            set
            {
                if (this._IMaxSelCount != value)
                {
                    this._IMaxSelCount = value;
                    if (this._IMaxSelCount < 0)
                    {
                        this._IMaxSelCount = -1;
                    }
                    this.NotifyPropertyChanged("IMaxSelCount");
                }
            }
        }

        /// <summary>
        /// Not a DataMember, so it is not serialised and comes back at 1.0 after a round trip.
        /// </summary>
        private Double _AddiRatio = 1.0;
        public Double AddiRatio
        {
            get
            {
                return this._AddiRatio;
            }
            set
            {
                if (this._AddiRatio != value)
                {
                    // With a Double, NaN never equals itself, so assigning NaN while NaN is stored
                    // notifies every time.
                    this._AddiRatio = value;
                    this.NotifyPropertyChanged("AddiRatio");
                }
            }
        }

        private decimal _ExtraUnitPrice;
        [DataMember]
        public decimal ExtraUnitPrice
        {
            get
            {
                return this._ExtraUnitPrice;
            }
            set
            {
                // There is no sign or range check here, so a negative extra price is stored as
                // given.
                if (this._ExtraUnitPrice != value)
                {
                    this._ExtraUnitPrice = value;
                    this.NotifyPropertyChanged("ExtraUnitPrice");
                }
            }
        }

        private int _IncludingQty;
        [DataMember]
        public int IncludingQty
        {
            get
            {
                return this._IncludingQty;
            }
            // Negative values are raised to 0.
            set
            {
                // As with the other clamped setters, setting -3 while the field is 0 passes the
                // check, stores 0 and notifies.
                if (this._IncludingQty != value)
                {
                    this._IncludingQty = value;
                    if (this._IncludingQty < 0)
                    {
                        this._IncludingQty = 0;
                    }
                    this.NotifyPropertyChanged("IncludingQty");
                }
            }
        }

        #endregion
    }
}
