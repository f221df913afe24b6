/*
 * Stores one calendar month of sales figures in array form, as serializable data contracts.
 * MonthSummary is the root: it names the month with a string and a DayCount, stamps ComputedAt and
 * an optional Through, and holds the series and row objects. Each series or row type mirrors a
 * single-value type from the window result, replacing each number with an array: MonthDaySeries
 * mirrors WindowTotal, MonthHourSeries mirrors WeekHourSummary, MonthProductRow mirrors
 * ProductSummary, and likewise for the lost, issue, VAT and named types. The types only carry
 * data, and nothing here fills the arrays or checks that their lengths agree.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Brimera.Objects.Api.Universal.Payloads
{

	/// <summary>
	/// Pre-aggregated sales statistics for one calendar month.
	/// </summary>
	[DataContract]
	public class MonthSummary
	{
		/// <summary>
		/// These are only declared constants, with ReadableVersion the lower of the two. Nothing in
		/// these types compares Version against them.
		/// </summary>
		public const int CurrentVersion = 4;
		public const int ReadableVersion = 2;

		[DataMember]
		public int Version { get; set; }
		[DataMember]
		public string Month { get; set; }
		[DataMember]
		public int DayCount { get; set; }
		[DataMember]
		public DateTime? Through { get; set; }
		[DataMember]
		public DateTime ComputedAt { get; set; }
		[DataMember]
		public List<MonthVatRow> VatRates { get; set; }
		[DataMember]
		public MonthLostSeries Losts { get; set; }
		[DataMember]
		public MonthIssueSeries Issues { get; set; }
		/// <summary>
		/// Days and Hours start as empty series objects whose arrays are all null. VatRates, Losts,
		/// Issues, Creators, Channels and Gaps start null themselves.
		/// </summary>
		[DataMember]
		public MonthDaySeries Days { get; set; } = new MonthDaySeries ();
		[DataMember]
		public MonthHourSeries Hours { get; set; } = new MonthHourSeries ();
		[DataMember]
		public List<MonthProductRow> Products { get; set; } = new List<MonthProductRow> ();
		[DataMember]
		public List<MonthNamedRow> Users { get; set; } = new List<MonthNamedRow> ();
		[DataMember]
		public List<MonthNamedRow> Payments { get; set; } = new List<MonthNamedRow> ();
		[DataMember]
		public List<MonthNamedRow> SalesTypes { get; set; } = new List<MonthNamedRow> ();
		[DataMember]
		public List<MonthNamedRow> Creators { get; set; }
		[DataMember]
		public List<MonthNamedRow> Channels { get; set; }
		[DataMember]
		public List<MonthCashGapRow> Gaps { get; set; }
	}

	/// <summary>
	/// Holds an int Day where CashGapSummary holds a full Date, so building a summary from a row
	/// also needs the month.
	/// </summary>
	[DataContract]
	public class MonthCashGapRow
	{
		[DataMember]
		public string Report { get; set; }
		[DataMember]
		public int Day { get; set; }
		[DataMember]
		public string Type { get; set; }
		[DataMember]
		public decimal Gap { get; set; }
	}

	/// <summary>
	/// Array form of VatRateSummary: Rate stays a single value while Ht and Vat become arrays.
	/// </summary>
	[DataContract]
	public class MonthVatRow
	{
		[DataMember]
		public decimal Rate { get; set; }
		[DataMember]
		public decimal[] Ht { get; set; }
		[DataMember]
		public decimal[] Vat { get; set; }
	}

	[DataContract]
	public class MonthLostSeries
	{
		[DataMember]
		public decimal[] Ttc { get; set; }
		[DataMember]
		public decimal[] Ht { get; set; }
		[DataMember]
		public double[] Qty { get; set; }
		[DataMember]
		public int[] Lines { get; set; }
		[DataMember]
		public int[] Tickets { get; set; }
	}

	[DataContract]
	public class MonthIssueSeries
	{
		[DataMember]
		public int[] Cancelled { get; set; }
		[DataMember]
		public int[] Abandoned { get; set; }
		[DataMember]
		public int[] Negative { get; set; }
		[DataMember]
		public decimal[] NegativeTotal { get; set; }
		[DataMember]
		public int[] ManualDrawer { get; set; }
		[DataMember]
		public int[] Duplicata { get; set; }
		[DataMember]
		public double[] LineCancelled { get; set; }
	}

	/// <summary>
	/// Has a same-named array for every WindowTotal member except OpenDays. Each array can be null
	/// on its own, including those that match nullable totals such as Offered.
	/// </summary>
	[DataContract]
	public class MonthDaySeries
	{
		[DataMember]
		public decimal[] Ttc { get; set; }
		[DataMember]
		public decimal[] Ht { get; set; }
		[DataMember]
		public decimal[] Vat { get; set; }
		[DataMember]
		public int[] Tickets { get; set; }
		[DataMember]
		public int[] Guests { get; set; }
		[DataMember]
		public decimal[] Discount { get; set; }
		[DataMember]
		public decimal[] Offered { get; set; }
		[DataMember]
		public decimal[] DiscountHt { get; set; }
		[DataMember]
		public decimal[] OfferedHt { get; set; }
		[DataMember]
		public int[] Tables { get; set; }
		[DataMember]
		public int[] TableGuests { get; set; }
		[DataMember]
		public int[] Visits { get; set; }
		[DataMember]
		public decimal[] OnAccount { get; set; }
		[DataMember]
		public decimal[] Tips { get; set; }
		[DataMember]
		public decimal[] EveningTtc { get; set; }
		[DataMember]
		public decimal[] EveningHt { get; set; }
		[DataMember]
		public int[] EveningTickets { get; set; }
		[DataMember]
		public int[] EveningGuests { get; set; }
		[DataMember]
		public long[] TicketSeconds { get; set; }
		[DataMember]
		public int[] TicketsTimed { get; set; }
		[DataMember]
		public long[] TableSeconds { get; set; }
		[DataMember]
		public int[] TablesTimed { get; set; }
		[DataMember]
		public decimal[] GiftCardSold { get; set; }
		[DataMember]
		public decimal[] CashGap { get; set; }
		[DataMember]
		public int[] CashGapZ { get; set; }
	}

	/// <summary>
	/// Jagged counterparts of WeekHourSummary's Ttc, Count and Ht, with no dimensions fixed here.
	/// </summary>
	[DataContract]
	public class MonthHourSeries
	{
		[DataMember]
		public decimal[][] Ttc { get; set; }
		[DataMember]
		public int[][] Count { get; set; }
		[DataMember]
		public decimal[][] Ht { get; set; }
	}

	/// <summary>
	/// Array form of ProductSummary: the descriptive strings stay single values while Qty, Ttc,
	/// Discount and Ht become arrays. It has no Board flag or ShouldSerialize methods, so none of
	/// its members are gated the way ProductSummary's are.
	/// </summary>
	[DataContract]
	public class MonthProductRow
	{
		[DataMember]
		public string Code { get; set; }
		[DataMember]
		public string Label { get; set; }
		[DataMember]
		public string Family { get; set; }
		[DataMember]
		public string Category { get; set; }
		[DataMember]
		public string SubCategory { get; set; }
		[DataMember]
		public double[] Qty { get; set; }
		[DataMember]
		public decimal[] Ttc { get; set; }
		[DataMember]
		public decimal[] Discount { get; set; }
		[DataMember]
		public decimal[] Ht { get; set; }
	}

	/// <summary>
	/// Array form of NamedSummary, with Count as an int[] alongside Ttc and Ht.
	/// </summary>
	[DataContract]
	public class MonthNamedRow
	{
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public decimal[] Ttc { get; set; }
		[DataMember]
		public int[] Count { get; set; }
		[DataMember]
		public decimal[] Ht { get; set; }
	}
}
