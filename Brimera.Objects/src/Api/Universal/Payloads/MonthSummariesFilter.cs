/*
 * Defines the data contracts for a sales-history query and its answer. A MonthSummariesFilter
 * carries flags plus a list of DateWindow entries, and HasInvalidWindow is the only check on those
 * entries: it rejects windows that run backwards or that last MaxWindowMonths months or more. The
 * answer, MonthSummariesResult, holds WindowSummary entries, each with a WindowTotal and optional
 * breakdowns by day, hour, product and named group. ProductSummary adds a fallback key and an
 * internal Board flag that gates three of its members through ShouldSerialize methods.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Brimera.Objects.Api.Universal.Payloads
{

	/// <summary>
	/// One history request: any number of windows, each with its own
	/// selection and its own level of detail.
	/// </summary>
	[DataContract]
	public class MonthSummariesFilter
	{
		/// <summary>
		/// Exclusive upper bound on a window's length in calendar months: HasInvalidWindow refuses
		/// a window whose end reaches its begin plus this many months.
		/// </summary>
		public const int MaxWindowMonths = 72;

		/// <summary>
		/// Refuses malformed windows: begin past end, or spanning
		/// MaxWindowMonths or more.
		/// </summary>
		public bool HasInvalidWindow ()
		{
			// Only the Date parts are compared, so times of day are ignored and a single-day
			// window, where begin equals end, passes. For a begin on the 15th of a month, the
			// limit is the 15th of the month 72 months later: an end the day before that passes,
			// and an end on that day is refused. AddMonths clamps to the target month's last day,
			// so a begin on the 31st can give a limit on the 30th. An empty Windows list yields
			// false.
			return Windows.Exists (w => w.EndDate.Date < w.BeginDate.Date
				|| w.BeginDate.Date.AddMonths (MaxWindowMonths)
				<= w.EndDate.Date);
		}

		[DataMember]
		public bool WithDays { get; set; }
		[DataMember]
		public bool WithHours { get; set; }
		[DataMember]
		public bool WithProducts { get; set; }
		[DataMember]
		public bool WithUsers { get; set; }
		[DataMember]
		public bool WithPayments { get; set; }
		[DataMember]
		public bool WithSalesTypes { get; set; }
		[DataMember]
		public int TopProducts { get; set; }
		[DataMember]
		public bool Refresh { get; set; }
		[DataMember]
		public bool WithToday { get; set; }
		[DataMember]
		public bool WithOffered { get; set; }
		[DataMember]
		public bool WithBoard { get; set; }
		[DataMember]
		public List<DateWindow> Windows { get; set; } = new List<DateWindow> ();
	}

	/// <summary>
	/// One requested span. HasInvalidWindow reads only the dates of BeginDate and EndDate, and
	/// Detail and Grid are flags carried per window.
	/// </summary>
	[DataContract]
	public class DateWindow
	{
		[DataMember]
		public DateTime BeginDate { get; set; }
		[DataMember]
		public DateTime EndDate { get; set; }
		[DataMember]
		public bool Detail { get; set; }
		[DataMember]
		public bool Grid { get; set; }
	}

	[DataContract]
	public class MonthSummariesResult
	{
		[DataMember]
		public List<WindowSummary> Windows { get; set; } = new List<WindowSummary> ();
	}

	/// <summary>
	/// When constructed, Total, Days, Hours, Products, Users, Payments and SalesTypes start as
	/// empty objects, while WeekHours, VatRates, Losts, Issues, Weekdays, Creators, Channels and
	/// Gaps start null, so readers must check those before use.
	/// </summary>
	[DataContract]
	public class WindowSummary
	{
		[DataMember]
		public DateTime BeginDate { get; set; }
		[DataMember]
		public DateTime EndDate { get; set; }
		[DataMember]
		public WindowTotal Total { get; set; } = new WindowTotal ();
		[DataMember]
		public WeekHourSummary WeekHours { get; set; }
		[DataMember]
		public List<VatRateSummary> VatRates { get; set; }
		[DataMember]
		public LostSummary Losts { get; set; }
		[DataMember]
		public IssueSummary Issues { get; set; }
		[DataMember]
		public List<DaySummary> Days { get; set; } = new List<DaySummary> ();
		[DataMember]
		public List<HourSummary> Hours { get; set; } = new List<HourSummary> ();
		[DataMember]
		public List<WeekdaySummary> Weekdays { get; set; }
		[DataMember]
		public List<ProductSummary> Products { get; set; } = new List<ProductSummary> ();
		[DataMember]
		public List<NamedSummary> Users { get; set; } = new List<NamedSummary> ();
		[DataMember]
		public List<NamedSummary> Payments { get; set; } = new List<NamedSummary> ();
		[DataMember]
		public List<NamedSummary> SalesTypes { get; set; } = new List<NamedSummary> ();
		[DataMember]
		public List<NamedSummary> Creators { get; set; }
		[DataMember]
		public List<NamedSummary> Channels { get; set; }
		[DataMember]
		public List<CashGapSummary> Gaps { get; set; }
	}

	/// <summary>
	/// Carries a full Date, where MonthCashGapRow holds only an int Day.
	/// </summary>
	[DataContract]
	public class CashGapSummary
	{
		[DataMember]
		public string Report { get; set; }
		[DataMember]
		public DateTime Date { get; set; }
		[DataMember]
		public string Type { get; set; }
		[DataMember]
		public decimal Gap { get; set; }
	}

	[DataContract]
	public class WeekdaySummary
	{
		[DataMember]
		public int OpenDays { get; set; }
		[DataMember]
		public decimal Ttc { get; set; }
		[DataMember]
		public decimal Ht { get; set; }
		[DataMember]
		public int Tickets { get; set; }
	}

	/// <summary>
	/// Three separate jagged arrays. Nothing here fixes their dimensions or ties their shapes
	/// together.
	/// </summary>
	[DataContract]
	public class WeekHourSummary
	{
		[DataMember]
		public int[][] Count { get; set; }
		[DataMember]
		public decimal[][] Ttc { get; set; }
		[DataMember]
		public decimal[][] Ht { get; set; }
	}

	[DataContract]
	public class VatRateSummary
	{
		[DataMember]
		public decimal Rate { get; set; }
		[DataMember]
		public decimal Ht { get; set; }
		[DataMember]
		public decimal Vat { get; set; }
	}

	[DataContract]
	public class LostSummary
	{
		[DataMember]
		public decimal Ttc { get; set; }
		[DataMember]
		public decimal Ht { get; set; }
		[DataMember]
		public double Qty { get; set; }
		[DataMember]
		public int Lines { get; set; }
		[DataMember]
		public int Tickets { get; set; }
	}

	[DataContract]
	public class IssueSummary
	{
		[DataMember]
		public int Cancelled { get; set; }
		[DataMember]
		public int Abandoned { get; set; }
		[DataMember]
		public int Negative { get; set; }
		[DataMember]
		public decimal? NegativeTotal { get; set; }
		[DataMember]
		public int ManualDrawer { get; set; }
		[DataMember]
		public int Duplicata { get; set; }
		[DataMember]
		public double LineCancelled { get; set; }
	}

	/// <summary>
	/// The non-nullable members always carry a number, defaulting to zero. The nullable ones can be
	/// left null, and a reader should keep null apart from zero.
	/// </summary>
	[DataContract]
	public class WindowTotal
	{
		[DataMember]
		public decimal Ttc { get; set; }
		[DataMember]
		public decimal Ht { get; set; }
		[DataMember]
		public decimal Vat { get; set; }
		[DataMember]
		public int Tickets { get; set; }
		[DataMember]
		public int Guests { get; set; }
		[DataMember]
		public decimal Discount { get; set; }
		[DataMember]
		public decimal? Offered { get; set; }
		[DataMember]
		public decimal? DiscountHt { get; set; }
		[DataMember]
		public decimal? OfferedHt { get; set; }
		[DataMember]
		public int? Tables { get; set; }
		[DataMember]
		public int? TableGuests { get; set; }
		[DataMember]
		public int? Visits { get; set; }
		[DataMember]
		public decimal? OnAccount { get; set; }
		[DataMember]
		public decimal? Tips { get; set; }
		[DataMember]
		public int? OpenDays { get; set; }
		[DataMember]
		public decimal? EveningTtc { get; set; }
		[DataMember]
		public decimal? EveningHt { get; set; }
		[DataMember]
		public int? EveningTickets { get; set; }
		[DataMember]
		public int? EveningGuests { get; set; }
		[DataMember]
		public long? TicketSeconds { get; set; }
		[DataMember]
		public int? TicketsTimed { get; set; }
		[DataMember]
		public long? TableSeconds { get; set; }
		[DataMember]
		public int? TablesTimed { get; set; }
		[DataMember]
		public decimal? GiftCardSold { get; set; }
		[DataMember]
		public decimal? CashGap { get; set; }
		[DataMember]
		public int? CashGapZ { get; set; }
	}

	[DataContract]
	public class DaySummary
	{
		[DataMember]
		public DateTime Date { get; set; }
		[DataMember]
		public decimal Ttc { get; set; }
		[DataMember]
		public decimal Ht { get; set; }
		[DataMember]
		public decimal Vat { get; set; }
		[DataMember]
		public int Tickets { get; set; }
		[DataMember]
		public int Guests { get; set; }
		[DataMember]
		public decimal Discount { get; set; }
	}

	[DataContract]
	public class HourSummary
	{
		[DataMember]
		public int Hour { get; set; }
		[DataMember]
		public decimal Ttc { get; set; }
		[DataMember]
		public int Count { get; set; }
		[DataMember]
		public decimal? Ht { get; set; }
	}

	[DataContract]
	public class ProductSummary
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
		public double Qty { get; set; }
		[DataMember]
		public decimal Ttc { get; set; }
		[DataMember]
		public decimal Discount { get; set; }
		[DataMember]
		public decimal? Ht { get; set; }

		/// <summary>
		/// Returns code when it has text. Otherwise it returns the label prefixed with '#', or "#?"
		/// when the label is null. For example, code "A12" gives "A12", empty code with label
		/// "Soup" gives "#Soup", and an empty label gives just "#".
		/// </summary>
		public static string KeyOf (string code, string label)
		{
			if (!string.IsNullOrEmpty (code)) {
				return code;
			};
			return "#" + (label ?? "?");
		}

		public string Key ()
		{
			return KeyOf (Code, Label);
		}

		/// <summary>
		/// Not marked DataMember, so DataContractSerializer neither writes nor reads it. It only
		/// drives the three ShouldSerialize methods below.
		/// </summary>
		internal bool Board
		{
			get;
			set;
		}

		/// <summary>
		/// When Board is true, this method and the two below return false. A serializer that
		/// honours the ShouldSerialize naming pattern then leaves out Family, SubCategory and
		/// Discount, while Code, Label, Category, Qty, Ttc and Ht are unaffected.
		/// </summary>
		public bool ShouldSerializeFamily ()
		{
			return !Board;
		}

		public bool ShouldSerializeSubCategory ()
		{
			return !Board;
		}

		public bool ShouldSerializeDiscount ()
		{
			return !Board;
		}
	}

	[DataContract]
	public class NamedSummary
	{
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public decimal Ttc { get; set; }
		[DataMember]
		public int Count { get; set; }
		[DataMember]
		public decimal? Ht { get; set; }
	}

	/// <summary>
	/// Through and ComputedAt are nullable here, unlike MonthSummary.ComputedAt, so a line can
	/// carry no computation time.
	/// </summary>
	[DataContract]
	public class MonthSummaryLine
	{
		[DataMember]
		public string Month { get; set; }
		[DataMember]
		public bool Present { get; set; }
		[DataMember]
		public int Version { get; set; }
		[DataMember]
		public DateTime? Through { get; set; }
		[DataMember]
		public DateTime? ComputedAt { get; set; }
		[DataMember]
		public decimal Ttc { get; set; }
		[DataMember]
		public decimal? Ht { get; set; }
		[DataMember]
		public int Products { get; set; }
		[DataMember]
		public int Size { get; set; }
		[DataMember]
		public bool Current { get; set; }
		[DataMember]
		public bool Rebuilding { get; set; }
	}

	/// <summary>
	/// MonthsKept is a count kept apart from Months.Count, and nothing here keeps the two equal.
	/// </summary>
	[DataContract]
	public class MonthSummaryLinesResult
	{
		[DataMember]
		public int MonthsKept { get; set; }
		[DataMember]
		public List<MonthSummaryLine> Months { get; set; } = new List<MonthSummaryLine> ();
	}
}
