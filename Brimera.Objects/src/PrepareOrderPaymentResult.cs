/*
 * Returns a sales order prepared for payment as a data contract: the order itself, its detail and
 * payment arrays, three decimal totals and a flag for on-account settlement, all data members.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    #region PrepareOrderPaymentResult 
    [DataContract]
    public class PrepareOrderPaymentResult : BaseObject
    {
        #region Contructor

        #endregion
        #region Properties
  

        [DataMember]
        public SalesOrder SalesOrder { get; set; }
        
        [DataMember]
        public SalesOrderDetail[] SalesOrderDetails { get; set; }


        [DataMember]
        public SalesOrderPayment[] SalesOrderPayments { get; set; }


        /// <summary>
        /// Gross, Deposits and Net are plain stored values; nothing in this class computes one from
        /// the others or checks that they agree.
        /// </summary>
        [DataMember]
        public decimal Gross { get; set; }


        [DataMember]
        public decimal Deposits { get; set; }


        [DataMember]
        public decimal Net { get; set; }

        
        /// <summary>
        /// Indique que le règlement en compte client est autorisé 
        /// </summary>
        [DataMember]
        public bool OnAccountAllowed { get; set; }

        #endregion
	}
    #endregion
}
