/*
 * Key/value header pair serialized as a data contract. It also holds constant header key names as
 * const strings, which are compiled into calling code.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal
{
    [DataContract]
    public class ApiHeader
    {
        public const string HeaderTokenKey = "CarreToken";

        public const string HeaderUserNameKey = "CarreUserName";

        public const string HeaderPwdKey = "CarrePwd";

        public const string HeaderSecretKey = "CarreSecretKey";

        public const string HeaderPeltarixPairingKey = "X-Peltarix-Pairing";

        public const string HeaderCloudUserKey = "CarreCloudUser";

        /// <summary>
        /// Key and Value start as empty strings rather than null when the object is constructed
        /// with new.
        /// </summary>
        [DataMember]
        public string Key { get; set; } = string.Empty;

        [DataMember]
        public string Value { get; set; } = string.Empty;
    }
}
