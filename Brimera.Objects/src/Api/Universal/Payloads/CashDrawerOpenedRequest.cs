using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    /// <summary>
    /// Opening of a cash drawer : the user and the PosMachine that open it.
    /// </summary>
    [DataContract]
    public class CashDrawerOpenedRequest
    {
        /// <summary>
        /// Login of the user opening the drawer.
        /// </summary>
        [DataMember]
        public string UserLogin { get; set; }

        /// <summary>
        /// PosMachine on which the drawer is opened.
        /// </summary>
        [DataMember]
        public string PosMachineName { get; set; }
    }
}
