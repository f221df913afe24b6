/*
 * Serializable summary of VAT rates in use: an overall product count, a name for the zero rate,
 * and one entry per rate with that rate's own product count.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class FranchiseVatRates
    {
        [DataMember]
        public int ProductCount { get; set; }
        [DataMember]
        public string ZeroTaxName { get; set; }
        [DataMember]
        public List<FranchiseVatRate> Rates { get; set; } = new List<FranchiseVatRate>();
    }

    [DataContract]
    public class FranchiseVatRate
    {
        [DataMember]
        public double Rate { get; set; }
        [DataMember]
        public int ProductCount { get; set; }
    }
}
