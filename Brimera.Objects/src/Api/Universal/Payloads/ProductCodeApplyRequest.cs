/*
 * Request to apply product codes. It carries the caller's login and POS machine, plain int Target
 * and Field selectors, and the ProductCodeItem entries to write.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductCodeApplyRequest
    {
        [DataMember]
        public string UserLogin { get; set; }

        [DataMember]
        public string PosMachineName { get; set; }

        [DataMember]
        public int Target { get; set; }

        [DataMember]
        public int Field { get; set; }

        [DataMember]
        public ProductCodeItem[] Items { get; set; }
    }
}
