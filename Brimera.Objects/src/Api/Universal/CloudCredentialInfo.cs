/*
 * Data contract holding a cloud user name, password, server index and FTP flag; the password alone
 * gets a custom Json.NET converter.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal
{
    /// <summary>
    /// One cloud login and one FTP server slot.
    /// </summary>
    [DataContract]
    public class CloudCredentialInfo
    {
        [DataMember]
        public string CloudUserName { get; set; }

        /// <summary>
        /// Json.NET applies SecretStringConverter to this property only; the DataContract
        /// serializer ignores this attribute.
        /// </summary>
        [JsonConverter(typeof(SecretStringConverter))]
        [DataMember]
        public string CloudPassword { get; set; }

        [DataMember]
        public int ServerIndex { get; set; }

        [DataMember]
        public bool IsFtpCloudActive { get; set; }
    }
}
