/*
 * Carries a live snapshot of a point-of-sale session: closed and current sales totals, guest and
 * order counts, cancelled and long-open orders, and report dates. Every data property raises a
 * change notification only when its value actually differs. HasChanges compares a selected subset
 * of these figures to decide whether a new snapshot should be published. Serialize and Deserialize
 * convert through ObjectHelper, and the DateTimeId helpers map dates to and from a fourteen-digit
 * text form.
 */
namespace Brimera.Objects
{
	using System;
	using System.Globalization;
	using System.Runtime.Serialization;

	[DataContract]
	public class RealTimeData : BaseObject
	{
		/// <summary>
		/// Backing fields for the notifying properties below; the nullable ones stay null until a
		/// value is supplied.
		/// </summary>
		private string _Comment;
		private string _Title;
		private DateTime _Date;
		private string _SourcePosMachineName;

		private string _BrimeraCode;
		private string _ReportNumber;
		private decimal _ClosedSalesOrdersTotalDue;
		private int _ClosedGuestCount;
		private int _ClosedSalesOrderCount;
		private decimal _SessionSalesOrdersTotalDue;
		private int _SessionGuestCount;
		private int _SessionSalesOrderCount;
		private DateTime? _NextConfigObjectImportDate;
		private DateTime? _ServiceStartDate;
		private DateTime? _LastReportDate;
		private DateTime? _LastReportArchivedDate;
		private int? _LongOpenSalesOrderCount;
		private int? _LongOpenMinutes;
		private int? _CancelledSalesOrderCount;
		private decimal? _CancelledSalesOrdersTotalDue;
		private double? _SessionItemCount;

		/// <summary>
		/// Returns true when the figures differ and are worth publishing. With no previous value
		/// any next value counts as a change; a null next never does. Comment, Title, Date,
		/// BrimeraCode and NextConfigObjectImportDate are not compared, so changing only these
		/// reports no change.
		/// </summary>
		public static bool HasChanges(RealTimeData previous, RealTimeData next)
		{
			if (previous == null)
				return true;
			if (next == null)
				return false;
			// Nullable members compare null as a value of its own, so going from null to 0 counts
			// as a change. Strings compare by content, and dates compare by ticks without regard
			// to DateTimeKind.
			return previous.ClosedGuestCount != next.ClosedGuestCount ||
			       previous.ClosedSalesOrderCount != next.ClosedSalesOrderCount ||
			       previous.ClosedSalesOrdersTotalDue != next.ClosedSalesOrdersTotalDue ||
			       previous.ReportNumber != next.ReportNumber ||
			       previous.SessionGuestCount != next.SessionGuestCount ||
			       previous.SessionSalesOrderCount != next.SessionSalesOrderCount ||
			       previous.SessionSalesOrdersTotalDue != next.SessionSalesOrdersTotalDue ||
			       previous.SourcePosMachineName != next.SourcePosMachineName ||
			       previous.LongOpenSalesOrderCount != next.LongOpenSalesOrderCount ||
			       previous.LongOpenMinutes != next.LongOpenMinutes ||
			       previous.CancelledSalesOrderCount != next.CancelledSalesOrderCount ||
			       previous.CancelledSalesOrdersTotalDue != next.CancelledSalesOrdersTotalDue ||
			       previous.ServiceStartDate != next.ServiceStartDate ||
			       previous.LastReportDate != next.LastReportDate ||
			       previous.LastReportArchivedDate != next.LastReportArchivedDate ||
			       previous.SessionItemCount != next.SessionItemCount;
		}

		public static RealTimeData Deserialize(string data)
		{
			// Empty input gives a fresh instance with an empty Title and SourcePosMachineName
			// instead of null, so callers get an object even when nothing is stored.
			return string.IsNullOrEmpty(data) ?
					new RealTimeData()
							:
				        ObjectHelper.DeserializeObject<RealTimeData>(data, true);
		}

		public static string Serialize(RealTimeData data)
		{
			return ObjectHelper.SerializeObject(data, true);
		}

		/// <summary>
		/// Chains to the titled constructor so both paths start with the same empty machine name.
		/// </summary>
		public RealTimeData() : this(string.Empty) {}

		public RealTimeData(string title)
		{
			_Title = title;
			// Starts empty rather than null.
			_SourcePosMachineName = string.Empty;
		}

		[DataMember]
		public string Comment
		{
			get { return _Comment; }
			// Assigning the current value again raises no PropertyChanged event; the same pattern
			// holds for every setter in this class.
			set
			{
				if (_Comment != value)
				{
					_Comment = value;
					NotifyPropertyChanged("Comment");
				}
			}
		}

		[DataMember]
		public string Title
		{
			get { return _Title; }
			set
			{
				if (_Title != value)
				{
					_Title = value;
					NotifyPropertyChanged("Title");
				}
			}
		}

		[DataMember]
		public DateTime Date
		{
			get { return _Date; }
			// DateTime equality compares ticks only, so assigning the same instant with another
			// Kind raises no notification.
			set
			{
				if (_Date != value)
				{
					_Date = value;
					NotifyPropertyChanged("Date");
				}
			}
		}

		[DataMember]
		public string SourcePosMachineName
		{
			get { return _SourcePosMachineName; }
			set
			{
				if (_SourcePosMachineName != value)
				{
					_SourcePosMachineName = value;
					NotifyPropertyChanged("SourcePosMachineName");
				}
			}
		}

		[DataMember]
		public string BrimeraCode
		{
			get { return _BrimeraCode; }
			set
			{
				if (_BrimeraCode != value)
				{
					_BrimeraCode = value;
					NotifyPropertyChanged("BrimeraCode");
				}
			}
		}

		[DataMember]
		public string ReportNumber
		{
			get { return _ReportNumber; }
			set
			{
				if (_ReportNumber != value)
				{
					_ReportNumber = value;
					NotifyPropertyChanged("ReportNumber");
				}
			}
		}

		[DataMember]
		public decimal ClosedSalesOrdersTotalDue
		{
			get { return _ClosedSalesOrdersTotalDue; }
			set
			{
				if (_ClosedSalesOrdersTotalDue != value)
				{
					_ClosedSalesOrdersTotalDue = value;
					NotifyPropertyChanged("ClosedSalesOrdersTotalDue");
				}
			}
		}

		[DataMember]
		public int ClosedGuestCount
		{
			get { return _ClosedGuestCount; }
			set
			{
				if (_ClosedGuestCount != value)
				{
					_ClosedGuestCount = value;
					NotifyPropertyChanged("ClosedGuestCount");
				}
			}
		}

		[DataMember]
		public int ClosedSalesOrderCount
		{
			get { return _ClosedSalesOrderCount; }
			set
			{
				if (_ClosedSalesOrderCount != value)
				{
					_ClosedSalesOrderCount = value;
					NotifyPropertyChanged("ClosedSalesOrderCount");
				}
			}
		}

		[DataMember]
		public decimal SessionSalesOrdersTotalDue
		{
			get { return _SessionSalesOrdersTotalDue; }
			set
			{
				if (_SessionSalesOrdersTotalDue != value)
				{
					_SessionSalesOrdersTotalDue = value;
					NotifyPropertyChanged("SessionSalesOrdersTotalDue");
				}
			}
		}

		[DataMember]
		public int SessionGuestCount
		{
			get { return _SessionGuestCount; }
			set
			{
				if (_SessionGuestCount != value)
				{
					_SessionGuestCount = value;
					NotifyPropertyChanged("SessionGuestCount");
				}
			}
		}

		[DataMember]
		public int SessionSalesOrderCount
		{
			get { return _SessionSalesOrderCount; }
			set
			{
				if (_SessionSalesOrderCount != value)
				{
					_SessionSalesOrderCount = value;
					NotifyPropertyChanged("SessionSalesOrderCount");
				}
			}
		}

		/// <summary>
		/// Amount still to be cashed in for the session: with 1500 due in the session and 1200 on
		/// closed orders, this gives 300. It is derived on each read, has no DataMember, and raises
		/// no notification of its own.
		/// </summary>
		public decimal ToCashIn
		{
			get { return SessionSalesOrdersTotalDue - ClosedSalesOrdersTotalDue; }
		}

		/// <summary>
		/// Has no DataMember, so it is not carried through Serialize and Deserialize.
		/// </summary>
		public ArchiveServerCredential Parent { get; set; }

		[DataMember]
		public DateTime? NextConfigObjectImportDate
		{
			get { return _NextConfigObjectImportDate; }
			set
			{
				if (_NextConfigObjectImportDate != value)
				{
					_NextConfigObjectImportDate = value;
					NotifyPropertyChanged("NextConfigObjectImportDate");
				}
			}
		}

		[DataMember]
		public DateTime? ServiceStartDate
		{
			get { return _ServiceStartDate; }
			set
			{
				if (_ServiceStartDate != value)
				{
					_ServiceStartDate = value;
					NotifyPropertyChanged("ServiceStartDate");
				}
			}
		}

		[DataMember]
		public DateTime? LastReportDate
		{
			get { return _LastReportDate; }
			set
			{
				if (_LastReportDate != value)
				{
					_LastReportDate = value;
					NotifyPropertyChanged("LastReportDate");
				}
			}
		}

		[DataMember]
		public DateTime? LastReportArchivedDate
		{
			get { return _LastReportArchivedDate; }
			set
			{
				if (_LastReportArchivedDate != value)
				{
					_LastReportArchivedDate = value;
					NotifyPropertyChanged("LastReportArchivedDate");
				}
			}
		}

		[DataMember]
		public int? LongOpenSalesOrderCount
		{
			get { return _LongOpenSalesOrderCount; }
			set
			{
				if (_LongOpenSalesOrderCount != value)
				{
					_LongOpenSalesOrderCount = value;
					NotifyPropertyChanged("LongOpenSalesOrderCount");
				}
			}
		}

		[DataMember]
		public int? LongOpenMinutes
		{
			get { return _LongOpenMinutes; }
			set
			{
				if (_LongOpenMinutes != value)
				{
					_LongOpenMinutes = value;
					NotifyPropertyChanged("LongOpenMinutes");
				}
			}
		}

		[DataMember]
		public int? CancelledSalesOrderCount
		{
			get { return _CancelledSalesOrderCount; }
			set
			{
				if (_CancelledSalesOrderCount != value)
				{
					_CancelledSalesOrderCount = value;
					NotifyPropertyChanged("CancelledSalesOrderCount");
				}
			}
		}

		[DataMember]
		public decimal? CancelledSalesOrdersTotalDue
		{
			get { return _CancelledSalesOrdersTotalDue; }
			set
			{
				if (_CancelledSalesOrdersTotalDue != value)
				{
					_CancelledSalesOrdersTotalDue = value;
					NotifyPropertyChanged("CancelledSalesOrdersTotalDue");
				}
			}
		}

		/// <summary>
		/// A double, so the comparisons here and in HasChanges are exact: values that differ only
		/// by rounding noise count as different.
		/// </summary>
		[DataMember]
		public double? SessionItemCount
		{
			get { return _SessionItemCount; }
			set
			{
				if (_SessionItemCount != value)
				{
					_SessionItemCount = value;
					NotifyPropertyChanged("SessionItemCount");
				}
			}
		}

		/// <summary>
		/// Expects exactly fourteen digits, year first, down to seconds; other input makes
		/// ParseExact throw a FormatException, and null throws an ArgumentNullException.
		/// </summary>
		public static DateTime FromDateTimeId(string dateTimeId)
		{
			return DateTime.ParseExact(dateTimeId, "yyyyMMddHHmmss", CultureInfo.CurrentCulture);
		}

		public static string ToDateTimeId(DateTime date)
		{
			// Uses the current culture and drops fractions of a second, so a round trip through
			// FromDateTimeId returns the date truncated to whole seconds.
			return date.ToString("yyyyMMddHHmmss");
		}
	}
}
