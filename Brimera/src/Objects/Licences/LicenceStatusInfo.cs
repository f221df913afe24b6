/*
 * Holds the licence-subscription state as a JSON data object and converts it to and from text with
 * Json.NET. Deserialize falls back to a new default object when the input is unusable, and
 * Serialize writes every public property. Each property setter raises the inherited change
 * notification only when the value really changes. Instances start in "Demo" subscription mode
 * until a value is assigned or read from JSON.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Licences
{
	// Sur les caisses, données véhiculées dans le service SaveLicence
	// reçu lors de la souscription à une licence
	public class LicenceStatusInfo : BaseObject
	{
		private string _SubscriptionMode;
		private string _SalesStatus;
		private decimal? _PricePerMonth;
		private decimal? _FinalTotalPrice;
		private string _ExtendedLicenceLevelName;
		private string _PrimaryLicenceLevelName;
		private string _ExtendedLicenceProfilName;
		private string _PrimaryLicenceProfilName;
		private string _PostalCode;
		private string _City;
		private string _AddressLine1;
		private string _AddressLine2;
		private string _AltId1;
		private string _AltId2;
		private string _AltId3;
		private string _Vendor;
		private string _Version;

		/// <summary>
		/// Returns a fresh default instance, with SubscriptionMode "Demo", when the text is null,
		/// empty, or does not begin with "{". Text with leading whitespace, such as " {...}",
		/// therefore also gets defaults. A null result from Json.NET falls back to a default
		/// instance as well, so callers never receive null.
		/// </summary>
		public static LicenceStatusInfo Deserialize(string dataInJson)
		{
			if (!string.IsNullOrEmpty(dataInJson) && dataInJson.StartsWith("{"))
				return JsonConvert.DeserializeObject<LicenceStatusInfo>(dataInJson) ?? new LicenceStatusInfo();
			else
				return new LicenceStatusInfo();
		}

		/// <summary>
		/// Json.NET writes the object as a JSON string; a null item produces the text "null".
		/// </summary>
		public static string Serialize(LicenceStatusInfo item)
		{
			return JsonConvert.SerializeObject(item);
		}

		// Default values
		public LicenceStatusInfo()
			: base()
		{
			// Json.NET builds objects through this parameterless constructor and then assigns only
			// the members found in the JSON, so a payload without SubscriptionMode keeps "Demo".
			_SubscriptionMode = "Demo";
		}

		[DataMember()]
		public string SubscriptionMode
		{
			get { return _SubscriptionMode; }
			set
			{
				// Assigning the same value raises no notification; the string comparison is
				// ordinal and case-sensitive.
				if (_SubscriptionMode != value)
				{
					_SubscriptionMode = value;
					NotifyPropertyChanged("SubscriptionMode");
				}
			}
		}

		[DataMember()]
		public string SalesStatus
		{
			get { return _SalesStatus; }
			set
			{
				if (_SalesStatus != value)
				{
					_SalesStatus = value;
					NotifyPropertyChanged("SalesStatus");
				}
			}
		}

		public decimal? PricePerMonth
		{
			get { return _PricePerMonth; }
			set
			{
				// Lifted nullable comparison: null to null is equal and raises nothing, while null
				// to 0 counts as a change and notifies.
				if (_PricePerMonth != value)
				{
					_PricePerMonth = value;
					NotifyPropertyChanged("PricePerMonth");
				}
			}
		}

		public decimal? FinalTotalPrice
		{
			get { return _FinalTotalPrice; }
			set
			{
				// Same nullable rule as PricePerMonth: going from null to 0 notifies, and null to
				// null does not.
				if (_FinalTotalPrice != value)
				{
					_FinalTotalPrice = value;
					NotifyPropertyChanged("FinalTotalPrice");
				}
			}
		}

		[DataMember()]
		public string ExtendedLicenceLevelName
		{
			get { return _ExtendedLicenceLevelName; }
			set
			{
				if (_ExtendedLicenceLevelName != value)
				{
					_ExtendedLicenceLevelName = value;
					NotifyPropertyChanged("ExtendedLicenceLevelName");
				}
			}
		}

		[DataMember()]
		public string PrimaryLicenceLevelName
		{
			get { return _PrimaryLicenceLevelName; }
			set
			{
				if (_PrimaryLicenceLevelName != value)
				{
					_PrimaryLicenceLevelName = value;
					NotifyPropertyChanged("PrimaryLicenceLevelName");
				}
			}
		}

		public string ExtendedLicenceProfilName
		{
			get { return _ExtendedLicenceProfilName; }
			set
			{
				if (_ExtendedLicenceProfilName != value)
				{
					_ExtendedLicenceProfilName = value;
					NotifyPropertyChanged("ExtendedLicenceProfilName");
				}
			}
		}

		[DataMember()]
		public string PrimaryLicenceProfilName
		{
			get { return _PrimaryLicenceProfilName; }
			set
			{
				if (_PrimaryLicenceProfilName != value)
				{
					_PrimaryLicenceProfilName = value;
					NotifyPropertyChanged("PrimaryLicenceProfilName");
				}
			}
		}

		[DataMember()]
		public string PostalCode
		{
			get { return _PostalCode; }
			set
			{
				if (_PostalCode != value)
				{
					_PostalCode = value;
					NotifyPropertyChanged("PostalCode");
				}
			}
		}

		[DataMember()]
		public string City
		{
			get { return _City; }
			set
			{
				if (_City != value)
				{
					_City = value;
					NotifyPropertyChanged("City");
				}
			}
		}

		[DataMember()]
		public string AddressLine1
		{
			get { return _AddressLine1; }
			set
			{
				if (_AddressLine1 != value)
				{
					_AddressLine1 = value;
					NotifyPropertyChanged("AddressLine1");
				}
			}
		}

		public string AddressLine2
		{
			get { return _AddressLine2; }
			set
			{
				if (_AddressLine2 != value)
				{
					_AddressLine2 = value;
					NotifyPropertyChanged("AddressLine2");
				}
			}
		}

		[DataMember()]
		public string AltId1
		{
			get { return _AltId1; }
			set
			{
				if (_AltId1 != value)
				{
					_AltId1 = value;
					NotifyPropertyChanged("AltId1");
				}
			}
		}

		public string AltId2
		{
			get { return _AltId2; }
			set
			{
				if (_AltId2 != value)
				{
					_AltId2 = value;
					NotifyPropertyChanged("AltId2");
				}
			}
		}

		public string AltId3
		{
			get { return _AltId3; }
			set
			{
				if (_AltId3 != value)
				{
					_AltId3 = value;
					NotifyPropertyChanged("AltId3");
				}
			}
		}

		[DataMember()]
		public string Vendor
		{
			get { return _Vendor; }
			set
			{
				if (_Vendor != value)
				{
					_Vendor = value;
					NotifyPropertyChanged("Vendor");
				}
			}
		}

		[DataMember()]
		public string Version
		{
			get { return _Version; }
			set
			{
				if (_Version != value)
				{
					_Version = value;
					NotifyPropertyChanged("Version");
				}
			}
		}
	}
}
