/*
 * Describes a request to set a target send status on one document for a set of print locations,
 * optionally limited to listed sales order detail ids.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class ClaimPreparationPrinterDocumentSetSendStatusTransaction
    {
        [DataMember]
        public string DocumentId { get; set; }
        [DataMember]
        public int PrintLocationValues { get; set; }
        /// <summary>
        /// This property is not a data member, so only the int is serialized; it is a typed view
        /// that reads and writes PrintLocationValues.
        /// </summary>
        public EPrintLocation PrintLocations { get { return (EPrintLocation)PrintLocationValues; } set { PrintLocationValues = (int)value; } }
        [DataMember]
        public List<Guid> OnlyTheseSalesOrderDetailIds { get; set; }
        [DataMember]
        public int TargetSendStatus { get; set; }
    }
}
