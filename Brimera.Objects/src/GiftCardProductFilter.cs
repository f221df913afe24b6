/*
 * Serializable filter for gift card product queries: an optional product id and an OnlyAvailable
 * flag that defaults to false.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class GiftCardProductFilter : BaseObject
    {
        public GiftCardProductFilter() { }

        [DataMember]
        public Guid? ProductId { get; set; }
        [DataMember]
        public bool OnlyAvailable { get; set; }
    }
}
