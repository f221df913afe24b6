/*
 * Data contracts for carts, orders, claims, payments, order slots and external order editing, each
 * a set of auto-properties with no behaviour. Requests nest: a CartDocument or OrderDocument wraps
 * a header (Cart or Order) plus line arrays, and each line can hold child lines of its own type in
 * Details. Result classes pair a ResultCode int, whose meaning comes from the matching
 * *ResultCodes constants class where one exists, with a free-text Message. With [DataMember] given
 * no Name, each property's C# name is its wire name, so renaming a property changes the contract.
 */
using Brimera.Objects;
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
	/// <summary>
	/// The range is sent as DateTime values, unlike GetExportFilePayload, which carries its range
	/// as strings; Type is free text with no allowed set declared here.
	/// </summary>
	[DataContract()]
	public class CashBookMovementsPayload
	{
		[DataMember()]
		public DateTime BeginDate { get; set; }
		[DataMember()]
		public DateTime EndDate { get; set; }
		[DataMember()]
		public string Type { get; set; }
	}

	/// <summary>
	/// Header of a cart, sent with its CartLine array inside CartDocument. Most amounts and counts
	/// are nullable, so an absent value stays distinct from zero.
	/// </summary>
	[DataContract()]
	public class Cart
	{
		[DataMember()]
		public Guid? CartId { get; set; }
		[DataMember()]
		public string BusinessEntityCode { get; set; }
		[DataMember()]
		public string ExternalOrderNumber { get; set; }
		[DataMember()]
		public string InternalOrderNumber { get; set; }
		[DataMember()]
		public DateTime OrderDate { get; set; }
		[DataMember()]
		public string OrderUserLogin { get; set; }
		/// <summary>
		/// Cart holds PlanificationDate as DateTimeOffset? while Order holds it as DateTime?, so
		/// copying it from Cart to Order needs a conversion such as ?.DateTime.
		/// </summary>
		[DataMember()]
		public DateTimeOffset? PlanificationDate { get; set; }
		[DataMember()]
		public DateTimeOffset? PlanificationDateOffset { get; set; }
		[DataMember()]
		public string OrderMachineName { get; set; }
		[DataMember()]
		public string Location { get; set; }
		[DataMember()]
		public string Name { get; set; }
		[DataMember()]
		public int? GuestCount { get; set; }
		[DataMember()]
		public decimal? SubTotal { get; set; }
		[DataMember()]
		public decimal? DiscountValue { get; set; }
		[DataMember()]
		public decimal? TotalTaxExcluding { get; set; }
		[DataMember()]
		public decimal? TotalTaxAmount { get; set; }
		[DataMember()]
		public decimal? TotalTaxIncluding { get; set; }
		[DataMember()]
		public string CustomerInformation { get; set; }
		[DataMember()]
		public string CustomerComment { get; set; }
		[DataMember()]
		public string SourceOrigin { get; set; }
		[DataMember()]
		public string SalesTypeName { get; set; }
		[DataMember()]
		public DateTime? ReservationDate { get; set; }
		[DataMember()]
		public DateTimeOffset? ReservationDateOffset { get; set; }
		/// <summary>
		/// These four properties have no [DataMember]; because the class has [DataContract], the
		/// data-contract serializers leave them out, so the receiver sees null, or 0 for Status.
		/// Order, by contrast, marks its reservation fields as members.
		/// </summary>
		public int? ReservationDuration { get; set; }
		public string ReservationNumber { get; set; }
		public string ReservationComment { get; set; }
		public int Status { get; set; }
	}

	[DataContract()]
	public class CartDocument
	{
		/// <summary>
		/// Each CartLine also carries its own CartId, and nothing here keeps it equal to
		/// Cart.CartId.
		/// </summary>
		[DataMember()]
		public Cart Cart { get; set; }
		[DataMember()]
		public CartLine[] CartLines { get; set; }
		[DataMember()]
		public string CustomerLogin { get; set; }
		[DataMember()]
		public string VerificationCode { get; set; }
		/// <summary>
		/// Nullable flags, so a sender can leave them unset rather than forcing false.
		/// </summary>
		[DataMember()]
		public bool? SetOnHold { get; set; }
		[DataMember()]
		public bool? UseVendorPrice { get; set; }
	}

	[DataContract]
	public class CartDocumentResult
	{
		[DataMember()]
		public CartDocument CartDocument { get; set; }
		[DataMember()]
		public int ResultCode { get; set; }
		[DataMember()]
		public string Message { get; set; }
	}

	/// <summary>
	/// The codes are const, so their values are copied into each consuming assembly at compile
	/// time; changing a number needs those assemblies rebuilt. Value 7 means InvalidSalesOrder here
	/// but UnknownPaymentType in OrderDocumentResultCodes, so read a code against the class that
	/// matches its result type.
	/// </summary>
	public class CartDocumentResultCodes
	{
		public const int OK = 0;
		public const int DataRequired = 1;
		public const int BusinessEntityCodeInvalid = 2;
		public const int UnknownCustomerLogin = 3;
		public const int UnknownProduct = 4;
		public const int UnknownSalesOrder = 5;
		public const int ClosedSalesOrder = 6;
		public const int InvalidSalesOrder = 7;
	}

	[DataContract()]
	public class CartInfoTransaction
	{
		[DataMember()]
		public Guid SalesOrderId { get; set; }
		[DataMember()]
		public string UserLogin { get; set; }
		[DataMember()]
		public string MachineName { get; set; }
		[DataMember()]
		public string AdditionnalInformation { get; set; }
	}

	/// <summary>
	/// One cart line; Details nests further CartLine objects, so lines form a tree of any depth
	/// that the serializer walks recursively. Apart from its id names, the element type of Details
	/// and the extra UnitPriceTaxExcluding, its members mirror OrderLine by name and type.
	/// </summary>
	[DataContract()]
	public class CartLine
	{
		[DataMember()]
		public Guid? CartLineId { get; set; }
		[DataMember()]
		public Guid? CartId { get; set; }
		[DataMember()]
		public string OrderUserLogin { get; set; }
		[DataMember()]
		public string OrderMachineName { get; set; }
		[DataMember()]
		public DateTime CreateDate { get; set; }
		[DataMember()]
		public int? Level { get; set; }
		[DataMember()]
		public string GuestName { get; set; }
		[DataMember()]
		public Guid? ProductId { get; set; }
		[DataMember()]
		public string ProductCode { get; set; }
		[DataMember()]
		public string ProductName { get; set; }
		/// <summary>
		/// Quantity is a double so fractions are allowed, while prices are decimal; multiplying
		/// ProductQty by UnitPrice needs an explicit cast, since C# has no implicit conversion
		/// between the two.
		/// </summary>
		[DataMember()]
		public double ProductQty { get; set; }
		[DataMember()]
		public int? PriceType { get; set; }
		/// <summary>
		/// Non-nullable, so a missing price reads as 0, unlike the nullable totals below.
		/// </summary>
		[DataMember()]
		public decimal UnitPrice { get; set; }
		[DataMember()]
		public decimal? UnitPriceTaxExcluding { get; set; }
		[DataMember()]
		public bool IsFree { get; set; }
		[DataMember()]
		public string TaxCode { get; set; }
		[DataMember()]
		public double? TaxRate { get; set; }
		[DataMember()]
		public double? DiscountRateInfo { get; set; }
		[DataMember()]
		public decimal? DiscountValue { get; set; }
		[DataMember()]
		public decimal? TotalTaxAmount { get; set; }
		[DataMember()]
		public decimal? TotalTaxExcluding { get; set; }
		[DataMember()]
		public decimal? TotalTaxIncluding { get; set; }
		[DataMember()]
		public CartLine[] Details { get; set; }
		[DataMember()]
		public string[] Adjectives { get; set; }
		[DataMember()]
		public int? SendStatus { get; set; }
		[DataMember()]
		public string SourceOrigin { get; set; }
		[DataMember()]
		public int? ProductSetPageIndex { get; set; }
		[DataMember()]
		public int? DetailType { get; set; }
		[DataMember()]
		public Guid? ProductConfigurationId { get; set; }
		[DataMember()]
		public string OperationCode { get; set; }
	}

	[DataContract()]
	public class CartStatusDocument
	{
		[DataMember()]
		public Cart Cart { get; set; }
		/// <summary>
		/// A plain int; no enum or constants for its values are declared here.
		/// </summary>
		[DataMember()]
		public int CartStatus { get; set; }
		[DataMember()]
		public DateTime? StatusDate { get; set; }
	}

	[DataContract()]
	public class ClaimTransaction
	{
		[DataMember()]
		public Guid OrderId { get; set; }
		[DataMember()]
		public string BusinessEntityCode { get; set; }
		[DataMember()]
		public string CreateUserLogin { get; set; }
		[DataMember()]
		public string CreateMachineName { get; set; }
		[DataMember()]
		public DateTime CreateDate { get; set; }
		[DataMember()]
		public int? LevelToClaim { get; set; }
		[DataMember()]
		public Guid[] OrderLineIds { get; set; }
	}

	[DataContract]
	public class ClaimTransactionResult
	{
		[DataMember()]
		public int ResultCode { get; set; }
		[DataMember()]
		public string Message { get; set; }
	}

	/// <summary>
	/// BusinessEntityCodeInvalid is 1 here but 2 in the cart and order code classes, so these
	/// constants are not interchangeable.
	/// </summary>
	public class ClaimTransactionResultCodes
	{
		public const int OK = 0;
		public const int BusinessEntityCodeInvalid = 1;
	}

	/// <summary>
	/// Unlike the other payloads, this class has no [DataContract], so the data-contract serializer
	/// includes every public read/write property; the dates are strings with no format enforced
	/// here.
	/// </summary>
	public class GetExportFilePayload
	{
		public string ExportModelName { get; set; }
		public string BeginDate { get; set; }
		public string EndDate { get; set; }
	}

	/// <summary>
	/// Header of an order, shaped like Cart but with its own OrderId, a CartId link, and extra
	/// fields such as AdditionalInfo, EditMachineName, NoteCount and SalesLocationItemId.
	/// </summary>
	[DataContract()]
	public class Order
	{
		[DataMember()]
		public Guid? OrderId { get; set; }
		[DataMember()]
		public Guid? CartId { get; set; }
		[DataMember()]
		public string BusinessEntityCode { get; set; }
		[DataMember()]
		public string ExternalOrderNumber { get; set; }
		[DataMember()]
		public string InternalOrderNumber { get; set; }
		[DataMember()]
		public DateTime OrderDate { get; set; }
		[DataMember()]
		public string OrderUserLogin { get; set; }
		[DataMember()]
		public string Location { get; set; }
		[DataMember()]
		public string AdditionalInfo { get; set; }
		[DataMember()]
		public DateTime? PlanificationDate { get; set; }
		[DataMember()]
		public DateTimeOffset? PlanificationDateOffset { get; set; }
		[DataMember()]
		public string OrderMachineName { get; set; }
		[DataMember()]
		public string EditMachineName { get; set; }
		[DataMember()]
		public string Name { get; set; }
		[DataMember()]
		public int? GuestCount { get; set; }
		[DataMember()]
		public decimal? SubTotal { get; set; }
		[DataMember()]
		public decimal? DiscountValue { get; set; }
		[DataMember()]
		public decimal? TotalTaxExcluding { get; set; }
		[DataMember()]
		public decimal? TotalTaxAmount { get; set; }
		[DataMember()]
		public decimal? TotalTaxIncluding { get; set; }
		[DataMember()]
		public string CustomerInformation { get; set; }
		[DataMember()]
		public string CustomerComment { get; set; }
		[DataMember()]
		public string SourceOrigin { get; set; }
		[DataMember()]
		public string SalesTypeName { get; set; }
		[DataMember()]
		public DateTime? ReservationDate { get; set; }
		[DataMember()]
		public DateTimeOffset? ReservationDateOffset { get; set; }
		[DataMember()]
		public int? ReservationDuration { get; set; }
		[DataMember()]
		public string ReservationNumber { get; set; }
		[DataMember()]
		public string ReservationComment { get; set; }
		[DataMember()]
		public int? NoteCount { get; set; }
		[DataMember()]
		public Guid? SalesLocationItemId { get; set; }
	}

	/// <summary>
	/// Carries payment lines alongside the order lines; SendToPreparation is nullable so it can be
	/// left unset.
	/// </summary>
	[DataContract()]
	public class OrderDocument
	{
		[DataMember()]
		public Order Order { get; set; }
		[DataMember()]
		public OrderLine[] OrderLines { get; set; }
		[DataMember()]
		public string CustomerLogin { get; set; }
		[DataMember()]
		public bool? SendToPreparation { get; set; }
		[DataMember()]
		public OrderPaymentLine[] OrderPaymentLines { get; set; }
	}

	[DataContract]
	public class OrderDocumentResult
	{
		[DataMember()]
		public OrderDocument OrderDocument { get; set; }
		[DataMember()]
		public int ResultCode { get; set; }
		[DataMember()]
		public string Message { get; set; }
	}

	/// <summary>
	/// Values 0 to 6 share names and numbers with CartDocumentResultCodes; from 7 on they differ.
	/// </summary>
	public class OrderDocumentResultCodes
	{
		public const int OK = 0;
		public const int DataRequired = 1;
		public const int BusinessEntityCodeInvalid = 2;
		public const int UnknownCustomerLogin = 3;
		public const int UnknownProduct = 4;
		public const int UnknownSalesOrder = 5;
		public const int ClosedSalesOrder = 6;
		public const int UnknownPaymentType = 7;
		public const int Unauthorized = 8;
		public const int InvalidOperation = 9;
	}

	/// <summary>
	/// OrderId is non-nullable here, while the start request makes it nullable and the end request
	/// has no OrderId at all.
	/// </summary>
	[DataContract()]
	public class OrderExternalEditionAddLineRequest
	{
		[DataMember()]
		public string TargetPosMachineName { get; set; }
		[DataMember()]
		public Guid OrderId { get; set; }
		[DataMember()]
		public string ExternalAppName { get; set; }
		[DataMember()]
		public OrderLine OrderLine { get; set; }
	}

	[DataContract()]
	public class OrderExternalEditionEndRequest
	{
		[DataMember()]
		public string TargetPosMachineName { get; set; }
		[DataMember()]
		public string ExternalAppName { get; set; }
		[DataMember()]
		public string Title { get; set; }
		[DataMember()]
		public string MesssageForCustomer { get; set; }
		[DataMember()]
		public string MesssageForUser { get; set; }
	}

	[DataContract()]
	public class OrderExternalEditionStartRequest
	{
		[DataMember()]
		public string TargetPosMachineName { get; set; }
		[DataMember()]
		public Guid? OrderId { get; set; }
		[DataMember()]
		public string ExternalAppName { get; set; }
		[DataMember()]
		public string Title { get; set; }
		[DataMember()]
		public string MesssageForCustomer { get; set; }
		[DataMember()]
		public string MesssageForUser { get; set; }
	}

	/// <summary>
	/// Details holds child OrderLine objects, forming a tree of any depth.
	/// </summary>
	[DataContract()]
	public class OrderLine
	{
		[DataMember()]
		public Guid? OrderLineId { get; set; }
		[DataMember()]
		public Guid? OrderId { get; set; }
		[DataMember()]
		public string OrderUserLogin { get; set; }
		[DataMember()]
		public string OrderMachineName { get; set; }
		[DataMember()]
		public DateTime CreateDate { get; set; }
		[DataMember()]
		public int? Level { get; set; }
		[DataMember()]
		public string GuestName { get; set; }
		[DataMember()]
		public Guid? ProductId { get; set; }
		[DataMember()]
		public string ProductCode { get; set; }
		[DataMember()]
		public string ProductName { get; set; }
		[DataMember()]
		public double ProductQty { get; set; }
		[DataMember()]
		public int? PriceType { get; set; }
		[DataMember()]
		public decimal UnitPrice { get; set; }
		[DataMember()]
		public bool IsFree { get; set; }
		[DataMember()]
		public string TaxCode { get; set; }
		[DataMember()]
		public double? TaxRate { get; set; }
		[DataMember()]
		public double? DiscountRateInfo { get; set; }
		[DataMember()]
		public decimal? DiscountValue { get; set; }
		[DataMember()]
		public decimal? TotalTaxAmount { get; set; }
		[DataMember()]
		public decimal? TotalTaxExcluding { get; set; }
		[DataMember()]
		public decimal? TotalTaxIncluding { get; set; }
		[DataMember()]
		public OrderLine[] Details { get; set; }
		[DataMember()]
		public string[] Adjectives { get; set; }
		[DataMember()]
		public int? SendStatus { get; set; }
		[DataMember()]
		public string SourceOrigin { get; set; }
		[DataMember()]
		public int? ProductSetPageIndex { get; set; }
		[DataMember()]
		public int? DetailType { get; set; }
		[DataMember()]
		public Guid? ProductConfigurationId { get; set; }
		[DataMember()]
		public string OperationCode { get; set; }
	}

	/// <summary>
	/// Value is a non-nullable decimal that reads as 0 when missing, while TipValue and Extra are
	/// nullable so an absent tip or extra stays distinct from zero; TransactionCmds is an opaque
	/// string not read here.
	/// </summary>
	[DataContract()]
	public class OrderPaymentLine
	{
		[DataMember()]
		public Guid? OrderPaymentId { get; set; }
		[DataMember()]
		public Guid? OrderId { get; set; }
		[DataMember()]
		public string BusinessEntityCode { get; set; }
		[DataMember()]
		public string CreateUserLogin { get; set; }
		[DataMember()]
		public string CreateMachineName { get; set; }
		[DataMember()]
		public DateTime CreateDate { get; set; }
		[DataMember()]
		public string PaymentType { get; set; }
		[DataMember()]
		public decimal Value { get; set; }
		[DataMember()]
		public string OperationCode { get; set; }
		[DataMember()]
		public string SourceOrigin { get; set; }
		[DataMember()]
		public decimal? TipValue { get; set; }
		[DataMember()]
		public decimal? Extra { get; set; }
		[DataMember()]
		public string TransactionCmds { get; set; }
	}

	/// <summary>
	/// The counters are independent ints; nothing in this class keeps RemainingCount, Count,
	/// DoneCount or IsFull consistent with MaxCount, so whoever fills it must set them together.
	/// </summary>
	[DataContract()]
	public class OrderSlot
	{
		[DataMember()]
		public DateTime BeginDateTime { get; set; }
		[DataMember()]
		public DateTime EndDateTime { get; set; }
		[DataMember()]
		public string Name { get; set; }
		[DataMember()]
		public int SlotDurationInMin { get; set; }
		[DataMember()]
		public int MaxCount { get; set; }
		[DataMember()]
		public int MaxItemCount { get; set; }
		[DataMember()]
		public int ItemCount { get; set; }
		[DataMember()]
		public int Count { get; set; }
		[DataMember()]
		public int DoneItemCount { get; set; }
		[DataMember()]
		public int RemainingItemCount { get; set; }
		[DataMember()]
		public int RemainingCount { get; set; }
		[DataMember()]
		public int DoneCount { get; set; }
		[DataMember()]
		public bool IsFull { get; set; }
		/// <summary>
		/// A raw int with no named values declared here.
		/// </summary>
		[DataMember()]
		public int OverflowBehaviour { get; set; }
	}

	[DataContract()]
	public class OrderSlotRequest
	{
		[DataMember()]
		public DateTime Date { get; set; }
	}

	/// <summary>
	/// Unlike the cart and order results, no constants class for this ResultCode is declared here.
	/// </summary>
	[DataContract()]
	public class OrderSlotResult
	{
		[DataMember()]
		public OrderSlot[] Slots { get; set; }
		[DataMember()]
		public int ResultCode { get; set; }
		[DataMember()]
		public string Message { get; set; }
		[DataMember()]
		public DateTime BeginDate { get; set; }
		[DataMember()]
		public DateTime EndDate { get; set; }
	}

	/// <summary>
	/// The dates are nullable and stay null until set, but the status and level ints default to 0,
	/// so 0 cannot be told apart from a missing value; among the levels only NextLevel is nullable.
	/// </summary>
	[DataContract()]
	public class OrderStatusDocument
	{
		[DataMember()]
		public Order Order { get; set; }
		[DataMember()]
		public int OrderStatus { get; set; }
		[DataMember()]
		public int PreparationStatus { get; set; }
		[DataMember()]
		public DateTime? CreateDate { get; set; }
		[DataMember()]
		public DateTime? SendToPreparationDate { get; set; }
		[DataMember()]
		public DateTime? ShippedDate { get; set; }
		[DataMember()]
		public DateTime? ClosedDate { get; set; }
		[DataMember()]
		public DateTime? CanceledDate { get; set; }
		[DataMember()]
		public int CurrentLevel { get; set; }
		[DataMember()]
		public int CurrentLevelPreparationStatus { get; set; }
		[DataMember()]
		public int? NextLevel { get; set; }
	}

	/// <summary>
	/// Content is a byte array, which the data-contract serializers write as base64 text, making it
	/// about a third larger on the wire.
	/// </summary>
	[DataContract]
	public class PdfReceiptPrintResult
	{
		[DataMember()]
		public string DocumentName { get; set; }
		[DataMember()]
		public byte[] Content { get; set; }
	}

	[DataContract]
	public class PostMessageResult
	{
		[DataMember()]
		public int ResultCode { get; set; }
		[DataMember()]
		public string Message { get; set; }
	}
}
