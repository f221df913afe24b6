/*
 * Holds four optional yearly objectives as a serializable settings object. Each setter stores its
 * value and raises a change notification only when the new value differs from the current one. The
 * static Serialize and Deserialize pair converts the object to and from JSON through ObjectHelper,
 * and ToString returns that same JSON.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class ScoringConfig : BaseObject
	{
		private decimal? _TotalDueObjectivePerYear;
		private decimal? _GuestCountObjectivePerYear;
		private decimal? _SalesOrderCountObjectivePerYear;
		private decimal? _SalesOrderSalesCountObjectivePerYear;

		[DataMember]
		public decimal? TotalDueObjectivePerYear
		{
			set
			{
				// The nullable comparison treats two nulls as equal, so assigning null again
				// raises nothing, while a change to or from null does notify.
				if (_TotalDueObjectivePerYear != value)
				{
					_TotalDueObjectivePerYear = value;
					NotifyPropertyChanged("TotalDueObjectivePerYear");
				}
			}
			get
			{
				return _TotalDueObjectivePerYear;
			}
		}

		[DataMember]
		public decimal? GuestCountObjectivePerYear
		{
			set
			{
				if (_GuestCountObjectivePerYear != value)
				{
					_GuestCountObjectivePerYear = value;
					NotifyPropertyChanged("GuestCountObjectivePerYear");
				}
			}
			get
			{
				return _GuestCountObjectivePerYear;
			}
		}

		[DataMember]
		public decimal? SalesOrderCountObjectivePerYear
		{
			set
			{
				if (_SalesOrderCountObjectivePerYear != value)
				{
					_SalesOrderCountObjectivePerYear = value;
					NotifyPropertyChanged("SalesOrderCountObjectivePerYear");
				}
			}
			get
			{
				return _SalesOrderCountObjectivePerYear;
			}
		}

		[DataMember]
		public decimal? SalesOrderSalesCountObjectivePerYear
		{
			set
			{
				if (_SalesOrderSalesCountObjectivePerYear != value)
				{
					_SalesOrderSalesCountObjectivePerYear = value;
					NotifyPropertyChanged("SalesOrderSalesCountObjectivePerYear");
				}
			}
			get
			{
				return _SalesOrderSalesCountObjectivePerYear;
			}
		}

		#region Static

		public static ScoringConfig Deserialize(string dataInJson)
		{
			// Null or empty input skips parsing and returns a new instance whose four objectives
			// are all null.
			if (!string.IsNullOrEmpty(dataInJson))
			{
				return ObjectHelper.DeserializeObject<ScoringConfig>(dataInJson, true);
			}
			else
			{
				return new ScoringConfig();
			}
		}

		public static string Serialize(ScoringConfig options)
		{
			return ObjectHelper.SerializeObject(options, true);
		}

		#endregion Static

		#region Public

		/// <summary>
		/// Returns the JSON text, so logging the object shows its stored objectives.
		/// </summary>
		override public string ToString()
		{
			return Serialize(this);
		}
		#endregion
	}
}
