/*
 * Serializable result of a gift card product query: the returned products as an array, plus a
 * numeric result code and a message.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class GiftCardProductGetResult : BaseObject
    {
        public GiftCardProductGetResult() { }

        [DataMember]
        public GiftCardProduct[] GiftCardProducts { get; set; }
        [DataMember]
        public int ResultCode { get; set; }
        [DataMember]
        public string ResultMessage { get; set; }
    }
}
