/*
 * Holds the inputs for a proof PDF request: sales order id, quantity, name, total value, user
 * login and machine name. The plain auto-properties raise no change notification, and TotalValue
 * is non-nullable, unlike the one on SalesOrderProof.
 */
using Brimera.Objects.Extensions;

using System;
using System.Text.Json.Serialization;
using Brimera.Objects;
using System.Runtime.Serialization;
using Newtonsoft.Json.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderProofPdfRequest : BaseObject
    {
        #region Properties

        [DataMember]
        public Guid SalesOrderId { get; set; }
        [DataMember]
        public int Qty { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public decimal TotalValue { get; set; }
        [DataMember]
        public string UserLogin { get; set; }
        [DataMember]
        public string PosMachineName { get; set; }

        #endregion Properties
    }
}
