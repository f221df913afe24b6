/*
 * Carries the three inputs of a payment-preparation request as a data contract: the sales order's
 * Guid, the user's login and the point-of-sale machine name, each a data member.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    #region PrepareOrderPaymentRequest 
    [DataContract]
    public class PrepareOrderPaymentRequest : BaseObject
    {
        #region Contructor

        #endregion
        #region Properties
  

        [DataMember]
        public Guid SalesOrderId { get; set; }
        
        [DataMember]
        public string UserLogin { get; set; }


        [DataMember]
        public string PosMachineName { get; set; }
        
        #endregion
	}
    #endregion
}
