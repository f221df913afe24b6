/*
 * Request payload for creating a deposit against a sales order. It carries an amount, a payment
 * type, codes for the operation, cash drawer, user and POS machine, and an optional planned date.
 * It derives from BaseObject, so any data members declared there are serialized along with these.
 */
using Brimera.ApplicationObjects;
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CreateDepositRequest : BaseObject
    {
        /// <summary>
        /// Guid is a value type, so this is Guid.Empty until it is set.
        /// </summary>
        [DataMember]
        public Guid SalesOrderId { get; set; }

        [DataMember]
        public string OperationId { get; set; }

        [DataMember]
        public string PaymentType { get; set; }

        [DataMember]
        public decimal Value { get; set; }

        [DataMember]
        public string AdditionalInfo { get; set; }

        [DataMember]
        public string OperationCode { get; set; }

        [DataMember]
        public string CashDrawerCode { get; set; }

        [DataMember]
        public string UserLogin { get; set; }

        [DataMember]
        public string PosMachineName { get; set; }

        /// <summary>
        /// Nullable, so a request with no planned date stays distinct from any real date.
        /// </summary>
        [DataMember]
        public DateTime? PlanificationDate { get; set; }

        [DataMember]
        public string OrderInformation { get; set; }

        [DataMember]
        public string CustomerComment { get; set; }
    }
}
