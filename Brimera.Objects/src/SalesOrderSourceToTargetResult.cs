/*
 * Pairs a source and a target sales order for data-contract transfer; each is set on its own.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContractAttribute()]
    public class SalesOrderSourceToTargetResult
    {
        [DataMemberAttribute()]
        public SalesOrder SalesOrderSource { get; set; }


        [DataMemberAttribute()]
        public SalesOrder SalesOrderTarget { get; set; }
    }
}
