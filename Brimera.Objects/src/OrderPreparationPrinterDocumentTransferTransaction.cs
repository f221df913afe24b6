/*
 * Carries a request to move printer documents to another print location and set a new send status.
 * Each enum is stored as a serialized int field, and the matching enum property only casts to and
 * from it, so only the int values are serialized.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class OrderPreparationPrinterDocumentTransferTransaction
    {
        [DataMember]
        public string[] DocumentIds { get; set; }

        [DataMember]
        public int PrintLocationValues { get; set; }

        /// <summary>
        /// This property is not a DataMember: it reads and writes PrintLocationValues, so setting
        /// either one keeps both in step.
        /// </summary>
        public EPrintLocation PrintLocations
        {
            get { return (EPrintLocation)this.PrintLocationValues; }
            set { this.PrintLocationValues = (int)value; }
        }

        [DataMember]
        public int TargetPrintLocationValue { get; set; }

        public EPrintLocation TargetPrintLocation
        {
            get { return (EPrintLocation)this.TargetPrintLocationValue; }
            set { this.TargetPrintLocationValue = (int)value; }
        }

        [DataMember]
        public int TargetSendStatusValue { get; set; }

        public ESendStatus TargetSendStatus
        {
            get { return (ESendStatus)this.TargetSendStatusValue; }
            set { this.TargetSendStatusValue = (int)value; }
        }
    }
}
