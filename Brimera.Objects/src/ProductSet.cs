/*
 * Product set record with notifying ProductId, IsActive and ProductSetType, plus three numeric
 * codes for set types.
 */
#nullable enable
using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ProductSet : BaseObject
    {
        private Guid _ProductId;
        private bool _IsActive;
        private int _ProductSetType;

        public ProductSet()
        {
        }
        public static readonly String FilePrefix = "PS__";
        /// <summary>
        /// The type codes 1, 2 and 3 are static readonly ints rather than const, so they cannot
        /// serve as switch case labels or attribute arguments. ProductPage.GetFinalPriceType
        /// returns ProductModifier for Set pages.
        /// </summary>
        public static readonly int Composition = 2;
        public static readonly int Set = 1; 
        public static readonly int ProductModifier = 3;
        [DataMember]
        public DateTime xModifiedDate { get; set; }
        /// <summary>
        /// Plain auto-property, so changing the id raises no notification, unlike the properties
        /// below.
        /// </summary>
        [DataMember]
        public Guid ProductSetId { get; set; }
        [DataMember]
        public Guid ProductId
        {
            get { return _ProductId; }
            set
            {
                if (_ProductId != value)
                {
                    _ProductId = value;
                    NotifyPropertyChanged("ProductId");
                }
            }
        }
        [DataMember]
        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                if (_IsActive != value)
                {
                    _IsActive = value;
                    NotifyPropertyChanged("IsActive");
                }
            }
        }
        /// <summary>
        /// Any int is accepted; nothing here checks that the value matches one of the codes above.
        /// </summary>
        [DataMember]
        public int ProductSetType
        {
            get { return _ProductSetType; }
            set
            {
                if (_ProductSetType != value)
                {
                    _ProductSetType = value;
                    NotifyPropertyChanged("ProductSetType");
                }
            }
        }
     }
}
