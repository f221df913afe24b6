/*
 * Data contracts for a cash automate exchange: a status snapshot with two availability flags, a
 * start request carrying a kind, an amount and a sales order id, a request that names an operation
 * by id, and an operation snapshot with its state and running amounts. The OperationId string in
 * CashAutomateOperationRequest is the same key that CashAutomateOperation carries.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
	[DataContract]
	public class CashAutomateStatus
	{
		[DataMember]
		public Boolean IsEspAutoAvailable { get; set; }
		[DataMember]
		public Boolean IsPayDeskAvailable { get; set; }
		[DataMember]
		public String  System             { get; set; }
		[DataMember]
		public String  Message            { get; set; }
	}

	[DataContract]
	public class CashAutomateStartRequest
	{
		[DataMember]
		public ECashAutomateKind Kind         { get; set; }
		[DataMember]
		public Decimal          Amount       { get; set; }
		[DataMember]
		public String           SalesOrderId { get; set; }
	}

	[DataContract]
	public class CashAutomateOperationRequest
	{
		[DataMember]
		public String OperationId { get; set; }
	}

	[DataContract]
	public class CashAutomateOperation
	{
		[DataMember]
		public String                   OperationId  { get; set; }
		[DataMember]
		public ECashAutomateKind     Kind         { get; set; }
		[DataMember]
		public ECashAutomateOperationState State        { get; set; }
		[DataMember]
		public Decimal          Amount       { get; set; }
		[DataMember]
		public Decimal          Received     { get; set; }
		[DataMember]
		public Decimal          Returned     { get; set; }
		[DataMember]
		public Decimal          Remaining    { get; set; }
		[DataMember]
		public Decimal          NetValue     { get; set; }
		[DataMember]
		public Decimal          CardReceived { get; set; }
		[DataMember]
		public String           CardReference{ get; set; }
		[DataMember]
		public String           Message      { get; set; }

		/// <summary>
		/// Not serialized, because it has no DataMember attribute, so a receiver recomputes it from
		/// State. Every state other than InProgress counts as final, including any other value the
		/// enum holds.
		/// </summary>
		public Boolean IsFinal => State != ECashAutomateOperationState.InProgress;
	}
}
