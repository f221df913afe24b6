using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// One payment type as shown on the till. Colors travel as strings, so their format is agreed
    /// between the two sides.
    /// </summary>
    [DataContract]
    public partial class PaymentType
    {
        [DataMember] public System.Guid PaymentTypeId { get; set; }
        /// <summary>Position in the lists of the till and the back office.</summary>
        [DataMember] public int Index { get; set; }
        [DataMember] public bool OpenCashDrawer { get; set; }
        [DataMember] public string ExternalRef { get; set; }

        public string Label => GetPaymentTypeLabel(Type);

        /// <summary>A code the program knows by name (see PaymentTypeCatalog): its code stays as it is.</summary>
        public bool IsFixed => Find(Type) != null;

        [DataMember]
        public bool IsActive
        {
            get;
            set;
        }

        [DataMember]
        public string Type
        {
            get;
            set;
        }

        [DataMember]
        public string BackColor
        {
            get;
            set;
        }

        [DataMember]
        public string ForeColor
        {
            get;
            set;
        }

        [DataMember]
        public string Description
        {
            get;
            set;
        }

        /// <summary>Name of the type's logo on the till (e.g. "cbb32").</summary>
        [DataMember]
        public string ImageSource { get; set; }
    }
}
