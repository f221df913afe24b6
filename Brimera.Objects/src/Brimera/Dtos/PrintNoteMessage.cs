/*
 * Serialized request to print a note for one order. It records the creating user, machine and
 * time, the business entity code and the point-of-sale machine meant to print it.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos {

    [DataContract()]
    public class PrintNoteMessage {

        [DataMember]
        public Guid OrderId { get; set; }

        [DataMember]
        public string BusinessEntityCode { get; set; }

        [DataMember]
        public string CreateUserLogin { get; set; }

        [DataMember]
        public string CreateMachineName { get; set; }

        [DataMember]
        public DateTime CreateDate { get; set; }

        [DataMember]
        public string TargetPosMachineName { get; set; }
    }
}
