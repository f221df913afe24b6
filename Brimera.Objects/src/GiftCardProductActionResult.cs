/*
 * Serializable outcome of an action on a gift card product: it can carry both the GiftCardProduct
 * and a Product, plus a numeric result code and a message.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class GiftCardProductActionResult : BaseObject
    {
        public GiftCardProductActionResult() { }

        [DataMember]
        public GiftCardProduct GiftCardProduct { get; set; }
        [DataMember]
        public Product Product { get; set; }
        [DataMember]
        public int ResultCode { get; set; }
        [DataMember]
        public string ResultMessage { get; set; }
    }
}
