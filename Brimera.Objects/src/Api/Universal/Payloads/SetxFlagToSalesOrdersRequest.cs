/*
 * Sets an int flag value on the sales orders matched by a SalesOrderFilter, on behalf of a user
 * and POS machine.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class SetxFlagToSalesOrdersRequest
    {
        [DataMember]
        public SalesOrderFilter Filter { get; set; }

        [DataMember]
        public int FlagToSet { get; set; }

        [DataMember]
        public string UserLogin { get; set; }

        [DataMember]
        public string PosMachineName { get; set; }
    }
}
