/*
 * Declares data-contract types for advance invoices and their settings. An AdvanceInvoice carries
 * customer identity, a TTC total, a signature, per-rate lines and optional mentions. A settings
 * object and a request object hold the two mention texts and the advance switches. A request
 * carries a day count for quotation reminders.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class AdvanceInvoice
	{
		[DataMember] public string BillNumber { get; set; }
		[DataMember] public DateTime BillDate { get; set; }
		[DataMember] public string AdvanceTicketNumber { get; set; }
		[DataMember] public string OrderNumber { get; set; }
		[DataMember] public string CustomerName { get; set; }
		[DataMember] public string CustomerSiren { get; set; }
		[DataMember] public string CustomerSiret { get; set; }
		[DataMember] public string CustomerNaf { get; set; }
		[DataMember] public string CustomerVatNumber { get; set; }
		[DataMember] public string CustomerAddressLine1 { get; set; }
		[DataMember] public string CustomerAddressLine2 { get; set; }
		[DataMember] public string CustomerPostalCode { get; set; }
		[DataMember] public string CustomerCity { get; set; }
		[DataMember] public string CustomerCountry { get; set; }
		[DataMember] public decimal TotalTtc { get; set; }
		[DataMember] public string DigitalSignature { get; set; }
		[DataMember] public AdvanceInvoiceLine[] Lines { get; set; }
		/// <summary>
		/// With Newtonsoft.Json, a null Mentions array is omitted from the output; the DataMember
		/// attribute alone would still emit it as null.
		/// </summary>
		[DataMember][Newtonsoft.Json.JsonPropertyAttribute(DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore)] public string[] Mentions { get; set; }
	}

	[DataContract]
	public class AdvanceInvoiceLine
	{
		[DataMember] public int OperationCategory { get; set; }
		/// <summary>
		/// TaxRate is a double while the amounts are decimal, so computing an amount from the rate
		/// needs an explicit conversion.
		/// </summary>
		[DataMember] public double TaxRate { get; set; }
		[DataMember] public decimal AmountTtc { get; set; }
	}

	[DataContract]
	public class AdvanceMentionsSettings : BaseObject
	{
		[DataMember] public string FirmCommitmentMention { get; set; }
		[DataMember] public string NoInterestMention { get; set; }
		[DataMember] public string DefaultFirmCommitmentMention { get; set; }
		[DataMember] public string DefaultNoInterestMention { get; set; }
		[DataMember] public DateTime? LastChangeDate { get; set; }
		/// <summary>
		/// DataContractSerializer runs no initializers, so after it deserializes a payload without
		/// History this list can still be null.
		/// </summary>
		[DataMember] public System.Collections.Generic.List<AdvanceMentionsVersion> History { get; set; } = new System.Collections.Generic.List<AdvanceMentionsVersion>();
		[DataMember] public bool AdvanceSwitchAvailable { get; set; }
		[DataMember] public bool IsAdvanceDisabled { get; set; }
		[DataMember] public bool IsVatOnDebits { get; set; }
		[DataMember] public bool IsAdvanceSalesOrderManaged { get; set; }
	}

	[DataContract]
	public class AdvanceMentionsRequest : BaseObject
	{
		[DataMember] public string FirmCommitmentMention { get; set; }
		[DataMember] public string NoInterestMention { get; set; }
		[DataMember] public bool IsAdvanceDisabled { get; set; }
		/// <summary>
		/// Paired with IsAdvanceDisabled, which as a plain bool cannot by itself tell false from
		/// not supplied.
		/// </summary>
		[DataMember] public bool IsAdvanceDisabledKnown { get; set; }
	}

	[DataContract]
	public class QuotationReminderRequest : BaseObject
	{
		/// <summary>
		/// No range is enforced here, so zero or negative day counts pass through unchanged.
		/// </summary>
		[DataMember] public int Days { get; set; }
	}
}
