/*
 * Targets one user login and POS machine, to mark new messages as delivered, with LimitCreatedDate
 * as the creation-date limit.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class SetNewMessagesToDeliveredPayload
    {
        [DataMember]
        public string TargetUserLogin { get; set; }

        [DataMember]
        public string TargetPosMachineName { get; set; }

        [DataMember]
        public DateTime LimitCreatedDate { get; set; }
    }
}
