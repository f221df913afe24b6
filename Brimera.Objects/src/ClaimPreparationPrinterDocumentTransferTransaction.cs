/*
 * Describes a request to move several documents from source print locations to one target location
 * with a target send status. Each enum is serialized as an int data member, and a typed property
 * without DataMember reads and writes it.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ClaimPreparationPrinterDocumentTransferTransaction
    {
        [DataMember]
        public string[] DocumentIds { get; set; }
        [DataMember]
        public int PrintLocationValues { get; set; }
        public EPrintLocation PrintLocations { get { return (EPrintLocation)PrintLocationValues; } set { PrintLocationValues = (int)value; } }
        [DataMember]
        public int TargetPrintLocationValue { get; set; }
        public EPrintLocation TargetPrintLocation { get { return (EPrintLocation)TargetPrintLocationValue; } set { TargetPrintLocationValue = (int)value; } }
        [DataMember]
        public int TargetSendStatusValue { get; set; }
        /// <summary>
        /// The casts do not check their values, so an int that matches no enum member still
        /// converts both ways.
        /// </summary>
        public ESendStatus TargetSendStatus { get { return (ESendStatus)TargetSendStatusValue; } set { TargetSendStatusValue = (int)value; } }
    }
}
