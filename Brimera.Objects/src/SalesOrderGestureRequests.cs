/*
 * Request and result contracts for gestures applied to an existing sales order. Most requests
 * derive from SalesOrderGestureRequest, which identifies the order, the user and the POS machine.
 * SalesOrderReasonGestureRequest adds a reason text, and further subclasses add fields specific to
 * each gesture. Several subclasses add no members, so only their type tells those gestures apart.
 * Results pair the affected order or a print result with an error message string.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Stands outside the gesture hierarchy: it carries its own order id and POS machine name but
    /// no user login.
    /// </summary>
    [DataContract]
    public class UpdateSalesOrderInformationRequest
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }
        [DataMember]
        public string RefData { get; set; }
        [DataMember]
        public string Information { get; set; }
        [DataMember]
        public string CustomerComment { get; set; }
        [DataMember]
        public string SourceOrigin { get; set; }
        [DataMember]
        public string PosMachineName { get; set; }
    }

    /// <summary>
    /// Names the new customer only by login and has no user or POS fields.
    /// </summary>
    [DataContract]
    public class ChangeSalesOrderCustomerRequest
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }
        [DataMember]
        public string CustomerLogin { get; set; }
    }

    [DataContract]
    public class SalesOrderGestureRequest
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }
        [DataMember]
        public string UserLogin { get; set; }
        [DataMember]
        public string PosMachineName { get; set; }
    }

    [DataContract]
    public class SalesOrderReasonGestureRequest : SalesOrderGestureRequest
    {
        [DataMember]
        public string Reason { get; set; }
    }

    [DataContract]
    public class SetSalesOrderDiscountRequest : SalesOrderReasonGestureRequest
    {
        [DataMember]
        public double DiscountPercentInfo { get; set; }
    }

    [DataContract]
    public class FreeSalesOrderRequest : SalesOrderReasonGestureRequest
    {
    }

    [DataContract]
    public class DeclareLostRequest : SalesOrderReasonGestureRequest
    {
        [DataMember]
        public string SecurityCode { get; set; }
    }

    [DataContract]
    public class ChangeSalesTypeRequest : SalesOrderGestureRequest
    {
        [DataMember]
        public Guid SalesTypeId { get; set; }
    }

    [DataContract]
    public class TransformSalesOrderRequest : SalesOrderGestureRequest
    {
        /// <summary>
        /// Nullable, so a transform can be requested without a price type.
        /// </summary>
        [DataMember]
        public int? PriceType { get; set; }
    }

    [DataContract]
    public class TransformToCustomerOrderRequest : SalesOrderGestureRequest
    {
        /// <summary>
        /// Nullable, so a customer order can be requested without a planned date.
        /// </summary>
        [DataMember]
        public DateTime? PlanificationDate { get; set; }
        [DataMember]
        public string OrderInformation { get; set; }
        [DataMember]
        public string CustomerComment { get; set; }
    }

    /// <summary>
    /// Adds the returned product, an optional product configuration, a security code and an
    /// operation id on top of the reason and base gesture fields.
    /// </summary>
    [DataContract]
    public class ReturnProductRequest : SalesOrderReasonGestureRequest
    {
        [DataMember]
        public Guid ProductId { get; set; }
        [DataMember]
        public Guid? ProductConfigurationId { get; set; }
        [DataMember]
        public string SecurityCode { get; set; }
        [DataMember]
        public Guid OperationId { get; set; }

        /// <summary>
        /// Static and not a DataMember, so it is shared by the type and never serialized; it holds
        /// four fixed reason strings.
        /// </summary>
        public static readonly string[] Reasons = new string[] { "PRODUIT DEFECTUEUX", "ECHANGE CLIENT", "RETOUR CLIENT", "AUTRES" };
    }

    [DataContract]
    public class ComputeOffersRequest : SalesOrderGestureRequest
    {
    }

    [DataContract]
    public class CancelOffersRequest : SalesOrderGestureRequest
    {
    }

    [DataContract]
    public class PrintLostRequest : SalesOrderGestureRequest
    {
    }

    [DataContract]
    public class PrintLostResult
    {
        [DataMember]
        public SalesOrderPrintResult Print { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }
    }

    [DataContract]
    public class PrintCreditNoteRequest : SalesOrderGestureRequest
    {
    }

    [DataContract]
    public class PrintCreditNoteResult
    {
        [DataMember]
        public SalesOrderPrintResult Print { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// General gesture result that returns the order state together with an error message text.
    /// </summary>
    [DataContract]
    public class SalesOrderGestureResult
    {
        [DataMember]
        public SalesOrder SalesOrder { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }
    }
}
