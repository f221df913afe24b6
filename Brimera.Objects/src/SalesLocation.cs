/*
 * Holds one sales location as a DataContract record: an identifier, a display name, image and back
 * colour strings, a flag for the POS machine's visibility, an ordering index, a description and a
 * free-form string of additional properties. Every settable member other than the Guid identifier
 * and xModifiedDate calls BaseObject's NotifyPropertyChanged with its own name. It does so only
 * when the assigned value differs from the stored one, so a real change gives exactly one
 * notification.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesLocation : BaseObject
    {
        /// <summary>
        /// Because it is static, this value is shared by every SalesLocation and is not serialized
        /// with an instance.
        /// </summary>
        public static readonly string FilePrefix = "SL_";

        /// <summary>
        /// Left empty: DataContractSerializer builds instances without running constructors, so
        /// setup placed here would not apply to deserialized objects.
        /// </summary>
        public SalesLocation()
        {
        }

        /// <summary>
        /// Plain auto-property with no change notification; SalesLocationItem and
        /// SalesLocationDecoration each carry a Guid property with this same name.
        /// </summary>
        [DataMember]
        public Guid SalesLocationId { get; set; }

        private string _Name;
        [DataMember]
        public string Name
        {
            get { return _Name; }
            set
            {
                // Strings compare by value with !=, so assigning an equal string raises nothing,
                // while switching between null and an empty string counts as a change and
                // notifies.
                if (_Name != value)
                {
                    _Name = value;
                    this.NotifyPropertyChanged("Name");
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

        private bool _IsPosMachineVisible;
        [DataMember]
        public bool IsPosMachineVisible
        {
            get { return _IsPosMachineVisible; }
            set
            {
                if (_IsPosMachineVisible != value)
                {
                    _IsPosMachineVisible = value;
                    this.NotifyPropertyChanged("IsPosMachineVisible");
                }
            }
        }

        /// <summary>
        /// Stored with no range check, so zero and negative values are kept as given.
        /// </summary>
        private int _OrderIndex;
        [DataMember]
        public int OrderIndex
        {
            get { return _OrderIndex; }
            set
            {
                if (_OrderIndex != value)
                {
                    _OrderIndex = value;
                    this.NotifyPropertyChanged("OrderIndex");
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

        /// <summary>
        /// Plain auto-property: setting it raises no notification, and an instance that never sets
        /// it keeps DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime xModifiedDate { get; set; }
    }
}
