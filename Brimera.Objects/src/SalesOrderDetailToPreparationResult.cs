/*
 * Sorts sales order detail lines into twelve arrays, four each for kitchen, bar and Prepa slots
 * numbered 1 to 4, all carried over data contract.
 */
using System.Runtime.Serialization;
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    [DataContractAttribute()]
    public class SalesOrderDetailToPreparationResult
    {
        [DataMemberAttribute()]
        public SalesOrderDetail[] Kitchen1SalesOrderDetails { get; set; }

        [DataMemberAttribute()]
        public SalesOrderDetail[] Kitchen2SalesOrderDetails { get; set; }

        [DataMemberAttribute()]
        public SalesOrderDetail[] Kitchen3SalesOrderDetails { get; set; }

        [DataMemberAttribute()]
        public SalesOrderDetail[] Kitchen4SalesOrderDetails { get; set; }

        [DataMemberAttribute()]
        public SalesOrderDetail[] Bar1SalesOrderDetails { get; set; }

        [DataMemberAttribute()]
        public SalesOrderDetail[] Bar2SalesOrderDetails { get; set; }

        [DataMemberAttribute()]
        public SalesOrderDetail[] Bar3SalesOrderDetails { get; set; }

        [DataMemberAttribute()]
        public SalesOrderDetail[] Bar4SalesOrderDetails { get; set; }


        [DataMemberAttribute()]
        public SalesOrderDetail[] Prepa1SalesOrderDetails { get; set; }

        [DataMemberAttribute()]
        public SalesOrderDetail[] Prepa2SalesOrderDetails { get; set; }

        [DataMemberAttribute()]
        public SalesOrderDetail[] Prepa3SalesOrderDetails { get; set; }

        [DataMemberAttribute()]
        public SalesOrderDetail[] Prepa4SalesOrderDetails { get; set; }
        
        /// <summary>
        /// Has no DataMember attribute, so DataContractSerializer leaves this order out of the
        /// payload and a deserialized result has it null.
        /// </summary>
        public SalesOrder TempSalesOrder { get; set; }
    }
}
