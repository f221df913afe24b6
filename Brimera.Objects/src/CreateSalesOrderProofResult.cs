/*
 * Reply to a sales-order proof creation request, serialized as a data contract: a status value, an
 * error message, the proof number and the order data.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CreateSalesOrderProofResult
    {
        [DataMember]
        public ECreateSalesOrderProofStatus Status { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public string ProofNumber { get; set; }

        [DataMember]
        public SalesOrderObjectData Data { get; set; }
    }
}
