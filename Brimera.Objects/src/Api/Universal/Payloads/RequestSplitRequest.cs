/*
 * Split request carrying a LastMonth date and the requesting UserLogin.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class RequestSplitRequest
    {
        [DataMember]
        public DateTime LastMonth { get; set; }

        [DataMember]
        public string UserLogin { get; set; }
    }
}
