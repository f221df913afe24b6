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
    }
}
