/*
 * Models an element placed on a sales location, the type that SalesLocationRules works with.
 * OrdersOn picks the orders whose SalesLocationItemId equals this item's SalesLocationItemId, and
 * UniqueByName matches Name exactly and returns the item only when no other item has that name.
 * Besides a name, sales type, image, capacity, description and extra properties, the item carries
 * a main rectangle, two optional alternative rectangles, a group label, colours, an item type and
 * a ProfilId string. Setters notify through BaseObject's NotifyPropertyChanged only on an actual
 * change. The identifier and xModifiedDate notify nothing, and ItemType is left out of the
 * DataContract.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesLocationItem : BaseObject
    {
        /// <summary>
        /// Static and the same for every instance, so it is not written out with the DataContract.
        /// </summary>
        public static readonly string FilePrefix = "SLI_";

        /// <summary>
        /// Left empty because DataContractSerializer creates instances without calling it, so field
        /// setup here would not reach deserialized items.
        /// </summary>
        public SalesLocationItem()
        {
        }

        /// <summary>
        /// Auto-property without notification; SalesLocationRules.OrdersOn compares it with
        /// SalesOrder.SalesLocationItemId, so after it changes, orders that hold the old Guid no
        /// longer match this item.
        /// </summary>
        [DataMember]
        public Guid SalesLocationItemId { get; set; }

        private string _Name;
        [DataMember]
        public string Name
        {
            get { return _Name; }
            set
            {
                // SalesLocationRules.UniqueByName compares names with ==, which is ordinal and
                // case-sensitive: "T1" and "t1" are different, and two items both named "T1" make
                // that lookup return null.
                if (_Name != value)
                {
                    _Name = value;
                    this.NotifyPropertyChanged("Name");
                }
            }
        }

        private Guid _SalesTypeId;
        [DataMember]
        public Guid SalesTypeId
        {
            get { return _SalesTypeId; }
            set
            {
                // Guid.Empty is the default, so assigning Guid.Empty to a fresh item raises no
                // notification.
                if (_SalesTypeId != value)
                {
                    _SalesTypeId = value;
                    this.NotifyPropertyChanged("SalesTypeId");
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
                    this.NotifyPropertyChanged("ImageSource");
                }
            }
        }

        /// <summary>
        /// Capacity is stored without bounds, so zero or negative values pass through unchanged.
        /// </summary>
        private int _Capacity;
        [DataMember]
        public int Capacity
        {
            get { return _Capacity; }
            set
            {
                if (_Capacity != value)
                {
                    _Capacity = value;
                    this.NotifyPropertyChanged("Capacity");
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
                    this.NotifyPropertyChanged("Description");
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
                    this.NotifyPropertyChanged("AdditionalProperties");
                }
            }
        }

        [DataMember]
        public DateTime xModifiedDate { get; set; }

        /// <summary>
        /// Ties the item to a SalesLocation through a Guid property of the same name; an unset
        /// value stays Guid.Empty.
        /// </summary>
        private Guid _SalesLocationId;
        [DataMember]
        public Guid SalesLocationId
        {
            get { return _SalesLocationId; }
            set
            {
                if (_SalesLocationId != value)
                {
                    _SalesLocationId = value;
                    this.NotifyPropertyChanged("SalesLocationId");
                }
            }
        }

        /// <summary>
        /// Top, Left, Width and Height form the main rectangle and are stored as given, with no
        /// range check.
        /// </summary>
        private int _Top;
        [DataMember]
        public int Top
        {
            get { return _Top; }
            set
            {
                if (_Top != value)
                {
                    _Top = value;
                    this.NotifyPropertyChanged("Top");
                }
            }
        }

        private int _Left;
        [DataMember]
        public int Left
        {
            get { return _Left; }
            set
            {
                if (_Left != value)
                {
                    _Left = value;
                    this.NotifyPropertyChanged("Left");
                }
            }
        }

        private int _Width;
        [DataMember]
        public int Width
        {
            get { return _Width; }
            set
            {
                if (_Width != value)
                {
                    _Width = value;
                    this.NotifyPropertyChanged("Width");
                }
            }
        }

        private int _Height;
        [DataMember]
        public int Height
        {
            get { return _Height; }
            set
            {
                if (_Height != value)
                {
                    _Height = value;
                    this.NotifyPropertyChanged("Height");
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
                    this.NotifyPropertyChanged("BackColor");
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
                    this.NotifyPropertyChanged("ForeColor");
                }
            }
        }

        /// <summary>
        /// Free string with no validation; an ordinal comparison decides whether it changed, so
        /// null and empty are not the same.
        /// </summary>
        private string _Group;
        [DataMember]
        public string Group
        {
            get { return _Group; }
            set
            {
                if (_Group != value)
                {
                    _Group = value;
                    this.NotifyPropertyChanged("Group");
                }
            }
        }

        /// <summary>
        /// Both Alt sets are nullable, where null means the value is not set. The lifted != treats
        /// null and null as equal, so clearing an already null value raises nothing, while going
        /// from 3 to null or from null to 3 notifies.
        /// </summary>
        private int? _AltTop1;
        [DataMember]
        public int? AltTop1
        {
            get { return _AltTop1; }
            set
            {
                if (_AltTop1 != value)
                {
                    _AltTop1 = value;
                    this.NotifyPropertyChanged("AltTop1");
                }
            }
        }

        private int? _AltLeft1;
        [DataMember]
        public int? AltLeft1
        {
            get { return _AltLeft1; }
            set
            {
                if (_AltLeft1 != value)
                {
                    _AltLeft1 = value;
                    this.NotifyPropertyChanged("AltLeft1");
                }
            }
        }

        private int? _AltWidth1;
        [DataMember]
        public int? AltWidth1
        {
            get { return _AltWidth1; }
            set
            {
                if (_AltWidth1 != value)
                {
                    _AltWidth1 = value;
                    this.NotifyPropertyChanged("AltWidth1");
                }
            }
        }

        private int? _AltHeight1;
        [DataMember]
        public int? AltHeight1
        {
            get { return _AltHeight1; }
            set
            {
                if (_AltHeight1 != value)
                {
                    _AltHeight1 = value;
                    this.NotifyPropertyChanged("AltHeight1");
                }
            }
        }

        private int? _AltTop2;
        [DataMember]
        public int? AltTop2
        {
            get { return _AltTop2; }
            set
            {
                if (_AltTop2 != value)
                {
                    _AltTop2 = value;
                    this.NotifyPropertyChanged("AltTop2");
                }
            }
        }

        private int? _AltLeft2;
        [DataMember]
        public int? AltLeft2
        {
            get { return _AltLeft2; }
            set
            {
                if (_AltLeft2 != value)
                {
                    _AltLeft2 = value;
                    this.NotifyPropertyChanged("AltLeft2");
                }
            }
        }

        private int? _AltWidth2;
        [DataMember]
        public int? AltWidth2
        {
            get { return _AltWidth2; }
            set
            {
                if (_AltWidth2 != value)
                {
                    _AltWidth2 = value;
                    this.NotifyPropertyChanged("AltWidth2");
                }
            }
        }

        private int? _AltHeight2;
        [DataMember]
        public int? AltHeight2
        {
            get { return _AltHeight2; }
            set
            {
                if (_AltHeight2 != value)
                {
                    _AltHeight2 = value;
                    this.NotifyPropertyChanged("AltHeight2");
                }
            }
        }

        /// <summary>
        /// ItemType has no DataMember attribute, so DataContract serialization skips it: a
        /// deserialized item holds the enum's zero value until code sets it.
        /// </summary>
        private ESalesLocationItemType _ItemType;
        public ESalesLocationItemType ItemType
        {
            get { return _ItemType; }
            set
            {
                // Same test as the other setters written the other way round: an equal value
                // returns before any notification.
                if (_ItemType == value) return;
                _ItemType = value;
                this.NotifyPropertyChanged("ItemType");
            }
        }

        /// <summary>
        /// Kept as a string, not a Guid; it is compared by ordinal value like the other strings, so
        /// null and empty differ.
        /// </summary>
        private string _ProfilId;
        [DataMember]
        public string ProfilId
        {
            get { return _ProfilId; }
            set
            {
                if (_ProfilId != value)
                {
                    _ProfilId = value;
                    this.NotifyPropertyChanged("ProfilId");
                }
            }
        }
    }
}
