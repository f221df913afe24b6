/*
 * Carries a request to give the listed printer documents a new position date, within print
 * locations kept as a serialized int that PrintLocations casts to and from EPrintLocation.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Brimera.Objects
{
    [DataContract]
    public class OrderPreparationPrinterDocumentUpdateTransaction
    {
        [DataMember]
        public List<string> DocumentIds { get; set; }

        [DataMember]
        public int PrintLocationValues { get; set; }

        public EPrintLocation PrintLocations
        {
            get { return (EPrintLocation)this.PrintLocationValues; }
            set { this.PrintLocationValues = (int)value; }
        }

        [DataMember]
        public DateTime? TargetPositionDate { get; set; }
    }
}
