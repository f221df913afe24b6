/*
 * Holds the service settings stored as JSON: a master switch, a key, endpoints, a plan, processing
 * times and two dated feature switches. Each setter raises a change notification only when it
 * alters a value. Deserialize returns a default instance for null or empty input. Beyond plain
 * storage, the class parses the processing-time list, reports the plan tier and delegates the
 * dated invoicing check to ElectronicInvoicingRules.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
	/// <summary>
	/// Configuration of the RENRILIA + cloud service, stored as JSON in the system configuration.
	/// </summary>
	[DataContract]
	public class RenriLiaPlusConfig : BaseObject
	{
		bool _UseRenriLiaPlus;
		string _ApiKey;
		string _BaseUrl = "http://localhost:5065";
		string _PortalUrl;
		string _AccessEmail;
		DateTime? _ArchiveTransmissionStartDate;
		string _VatRegime;
		string _Plan;

		/// <summary>
		/// Processing times with format <c>HH:mm</c>, separated by <c>;</c>.
		/// </summary>
		string _CustomerRequestsProcessingTimes;
		bool _IsElectronicInvoicingEnabled;
		DateTime? _ElectronicInvoicingEnabledAtUtc;
		bool _IsEReportingEnabled;
		DateTime? _EReportingEnabledAtUtc;

		public static RenriLiaPlusConfig Deserialize(string dataInJson)
		{
			if (!string.IsNullOrEmpty(dataInJson))
			{
				return ObjectHelper.DeserializeObject<RenriLiaPlusConfig>(dataInJson, false);
			}

			RenriLiaPlusConfig config = new RenriLiaPlusConfig();

			return config;
		}

		public static string Serialize(RenriLiaPlusConfig data)
		{
			return ObjectHelper.SerializeObject(data, false);
		}

		public RenriLiaPlusConfig()
		{
		}

		[DataMember]
		public bool UseRenriLiaPlus
		{
			get
			{
				return _UseRenriLiaPlus;
			}
			set
			{
				if (_UseRenriLiaPlus != value)
				{
					_UseRenriLiaPlus = value;
					NotifyPropertyChanged("UseRenriLiaPlus");
				}
			}
		}

		[DataMember]
		[JsonConverter(typeof(SecretStringConverter))]
		public string ApiKey
		{
			get
			{
				return _ApiKey;
			}
			set
			{
				if (_ApiKey != value)
				{
					_ApiKey = value;
					NotifyPropertyChanged("ApiKey");
				}
			}
		}

		[DataMember]
		public string BaseUrl
		{
			get
			{
				// Reads fall back to the default whenever the field is null or empty, so clearing
				// the URL never gives callers an empty BaseUrl.
				if (string.IsNullOrEmpty(_BaseUrl))
				{
					return "http://localhost:5065";
				}
				return _BaseUrl;
			}
			set
			{
				if (_BaseUrl != value)
				{
					_BaseUrl = value;
					NotifyPropertyChanged("BaseUrl");
				}
			}
		}

		[DataMember]
		public string PortalUrl
		{
			get
			{
				return _PortalUrl;
			}
			set
			{
				if (_PortalUrl != value)
				{
					_PortalUrl = value;
					NotifyPropertyChanged("PortalUrl");
				}
			}
		}

		[DataMember]
		public string AccessEmail
		{
			get
			{
				return _AccessEmail;
			}
			set
			{
				if (_AccessEmail != value)
				{
					_AccessEmail = value;
					NotifyPropertyChanged("AccessEmail");
				}
			}
		}

		[DataMember]
		public DateTime? ArchiveTransmissionStartDate
		{
			get
			{
				return _ArchiveTransmissionStartDate;
			}
			set
			{
				// A nullable comparison treats null and a value as different, so clearing the date
				// also notifies.
				if (_ArchiveTransmissionStartDate != value)
				{
					_ArchiveTransmissionStartDate = value;
					NotifyPropertyChanged("ArchiveTransmissionStartDate");
				}
			}
		}

		[DataMember]
		public string VatRegime
		{
			get
			{
				return _VatRegime;
			}
			set
			{
				if (_VatRegime != value)
				{
					_VatRegime = value;
					NotifyPropertyChanged("VatRegime");
				}
			}
		}

		[DataMember]
		public string Plan
		{
			get
			{
				return _Plan;
			}
			set
			{
				if (_Plan != value)
				{
					_Plan = value;
					NotifyPropertyChanged("Plan");
				}
			}
		}

		/// <summary>True when the subscribed plan is Premium.</summary>
		public bool IsPremium
		{
			get
			{
				// The match is case-insensitive, so a Plan of premium or PREMIUM counts, while
				// null gives false.
				return string.Equals(_Plan, "Premium", StringComparison.OrdinalIgnoreCase);
			}
		}

		[DataMember]
		public string CustomerRequestsProcessingTimes
		{
			get
			{
				return _CustomerRequestsProcessingTimes;
			}
			set
			{
				if (_CustomerRequestsProcessingTimes != value)
				{
					_CustomerRequestsProcessingTimes = value;
					NotifyPropertyChanged("CustomerRequestsProcessingTimes");
				}
			}
		}

		/// <summary>
		/// Builds a sorted, duplicate-free list from the stored string. Entries that are not in
		/// hour:minute form are skipped rather than reported, and a null string gives an empty
		/// array. For example, "12:30; 08:00;;12:30;25:00" yields 08:00 and 12:30: the split
		/// removes the empty entry, 25:00 fails to parse and the second 12:30 is a duplicate.
		/// </summary>
		public TimeSpan[] GetCustomerRequestsProcessingTimes()
		{
			List<TimeSpan> times = new List<TimeSpan>();
			string[] parts = (CustomerRequestsProcessingTimes ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string part in parts)
			{
				TimeSpan parsed;
				// Trim allows spaces around each entry, and the Contains check keeps only the
				// first of any equal times.
				if (TimeSpan.TryParseExact(part.Trim(), @"hh\:mm", CultureInfo.InvariantCulture, out parsed) && !times.Contains(parsed))
				{
					times.Add(parsed);
				}
			}
			// Sorting happens after filtering, so callers get ascending times whatever the input
			// order.
			times.Sort();
			return times.ToArray();
		}

		[DataMember]
		public bool IsElectronicInvoicingEnabled
		{
			get
			{
				return _IsElectronicInvoicingEnabled;
			}
			set
			{
				if (_IsElectronicInvoicingEnabled != value)
				{
					_IsElectronicInvoicingEnabled = value;
					NotifyPropertyChanged("IsElectronicInvoicingEnabled");
				}
			}
		}

		[DataMember]
		public DateTime? ElectronicInvoicingEnabledAtUtc
		{
			get
			{
				return _ElectronicInvoicingEnabledAtUtc;
			}
			set
			{
				if (_ElectronicInvoicingEnabledAtUtc != value)
				{
					_ElectronicInvoicingEnabledAtUtc = value;
					NotifyPropertyChanged("ElectronicInvoicingEnabledAtUtc");
				}
			}
		}

		[DataMember]
		public bool IsEReportingEnabled
		{
			get
			{
				return _IsEReportingEnabled;
			}
			set
			{
				if (_IsEReportingEnabled != value)
				{
					_IsEReportingEnabled = value;
					NotifyPropertyChanged("IsEReportingEnabled");
				}
			}
		}

		[DataMember]
		public DateTime? EReportingEnabledAtUtc
		{
			get
			{
				return _EReportingEnabledAtUtc;
			}
			set
			{
				if (_EReportingEnabledAtUtc != value)
				{
					_EReportingEnabledAtUtc = value;
					NotifyPropertyChanged("EReportingEnabledAtUtc");
				}
			}
		}

		public bool IsRenriLiaPlusEnabled
		{
			get
			{
				// Mirrors the switch alone and does not look at ApiKey.
				return this.UseRenriLiaPlus;
			}
		}

		public bool IsElectronicInvoicingActive(DateTime today, out DateTime? enabledAtUtc)
		{
			// The enabled flag and its UTC timestamp go to ElectronicInvoicingRules, which decides
			// the result for the given day and assigns enabledAtUtc.
			return ElectronicInvoicingRules.IsEffectivelyEnabled(IsElectronicInvoicingEnabled, ElectronicInvoicingEnabledAtUtc, today, out enabledAtUtc);
		}

		/// <summary>
		/// Each name matches the string its property passes to NotifyPropertyChanged, so renaming
		/// one of those properties requires updating this list.
		/// </summary>
		public static readonly string[] ConformityTrackedProperties = new string[]
		{
			"UseRenriLiaPlus", "IsElectronicInvoicingEnabled", "IsEReportingEnabled"
		};

		public override string ToString()
		{
			return Serialize(this);
		}
	}
}
