/*
 * Defines two serializable data-contract types: ProductLabel, whose ProductId and LabelCode
 * setters call NotifyPropertyChanged with the property's name only when the value actually
 * changes, and ProductLabelAssignment, a plain holder pairing one product id with a set of label
 * codes.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    [DataContractAttribute]
    public class ProductLabel : BaseObject
    {
        private Guid _ProductId;

        private string _LabelCode;

        public ProductLabel()
            : base()
        {
        }

        #region DATA FIELDS
        [DataMember]
        public Guid ProductId
        {
            get
            {
                return this._ProductId;
            }
            set
            {
                // Guid equality compares by value, so assigning the same id again sends no
                // notification.
                if ((this._ProductId.Equals(value) != true))
                {
                    this._ProductId = value;
                    this.NotifyPropertyChanged("ProductId");
                }
            }
        }

        [DataMember]
        public string LabelCode
        {
            get
            {
                return this._LabelCode;
            }
            set
            {
                // String inequality compares contents, so an equal string, or null over null,
                // leaves the field and notifications untouched.
                if ((this._LabelCode != value))
                {
                    this._LabelCode = value;
                    this.NotifyPropertyChanged("LabelCode");
                }
            }
        }

        #endregion

        #region SYNC FIELDS
        /// <summary>
        /// This auto-property never calls NotifyPropertyChanged.
        /// </summary>
        [DataMember]
        public DateTime xModifiedDate
        { get; set; }

        #endregion
    }

    [DataContractAttribute]
    public class ProductLabelAssignment
    {
        public ProductLabelAssignment()
            : base()
        {
        }

        public ProductLabelAssignment(Guid productId, string[] labelCodes)
        {
            this.ProductId = productId;
            // The array reference is stored as given, so later changes to the caller's array show
            // through here.
            this.LabelCodes = labelCodes;
        }

        [DataMember]
        public Guid ProductId
        { get; set; }

        [DataMember]
        public string[] LabelCodes
        { get; set; }
    }
}
