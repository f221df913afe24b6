/*
 * Query for scheduled messages, narrowed by a message action and a target machine name.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class GetScheduledMessagesRequest
    {
        [DataMember]
        public string MessageAction { get; set; }
        [DataMember]
        public string TargetPosMachineName { get; set; }
    }
}
