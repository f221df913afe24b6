/*
 * Holds the settings for charging sales to folios through a remote booking and finance API:
 * endpoint and token URLs, credentials, charge names and sub-account ids per sales type code, and
 * a list of tax mappings. An instance round-trips through JSON via Deserialize, Serialize and
 * ToString, which ApaleoSystemConfigurationStateManager uses to load it from and store it in the
 * configuration state. The URL helpers append fixed API paths to Url. GetChargeName,
 * GetChargeSubAccountId and GetMappingFromTaxCode pick per-sale values, and only GetChargeName
 * falls back to a general value. Stored properties raise change notification only when their value
 * actually changes.
 */
using Brimera.ApplicationObjects;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class ApaleoConfig : BaseObject
	{
		public const string TokenName = "Apaleo";

		private string _PropertyIds;
		private string _TokenUrl;
		private bool _PostExternalFolioCharge;
		private string _ExternalFolioDebitorType;
		private bool _IsActive;
		private bool _IsDetailedFormat;
		private string _Url;
		private string _UserName;
		private string _Password;
		private string _ChargeName;
		private string _SPChargeName;
		private string _EMPChargeName;
		private string _BARChargeName;
		private string _DIRChargeName;
		private string _TERChargeName;
		private string _WEBChargeName;
		private string _LIVChargeName;
		private string _LIMChargeName;
		private string _SPChargeSubAccountId;
		private string _EMPChargeSubAccountId;
		private string _BARChargeSubAccountId;
		private string _DIRChargeSubAccountId;
		private string _TERChargeSubAccountId;
		private string _WEBChargeSubAccountId;
		private string _LIVChargeSubAccountId;
		private string _LIMChargeSubAccountId;
		private string _ChargeServiceType;
		private string _PosCustomerLogin;

		/// <summary>
		/// Null or empty JSON returns a fresh instance with the constructor defaults and never
		/// reaches ObjectHelper.
		/// </summary>
		public static ApaleoConfig Deserialize(string dataInJson)
		{
			if (!string.IsNullOrEmpty(dataInJson))
			{
				return ObjectHelper.DeserializeObject<ApaleoConfig>(dataInJson, true);
			}
			return new ApaleoConfig();
		}

		/// <summary>
		/// Passes the same ObjectHelper flag as Deserialize, so the two calls match; ToString
		/// delegates here.
		/// </summary>
		public static string Serialize(ApaleoConfig data)
		{
			return ObjectHelper.SerializeObject(data, true);
		}

		/// <summary>
		/// Starts as an empty list so GetMappingFromTaxCode can loop over a new instance; if the
		/// setter is given null, that loop throws.
		/// </summary>
		private List<ApaleoChargeMapping> _ChargeMappings = new List<ApaleoChargeMapping>();

		/// <summary>
		/// Seeds the API base, the token endpoint and the debitor type; every other field starts at
		/// its type default (null or false).
		/// </summary>
		public ApaleoConfig()
		{
			_Url = "https://api.apaleo.com";
			_TokenUrl = "https://identity.apaleo.com/connect/token";
			_ExternalFolioDebitorType = "Company";
		}

		/// <summary>
		/// Joins the parts with "/" exactly as given and trims nothing, so the result is Url, one
		/// slash, then the path.
		/// </summary>
		public static string Combine(params string[] paths)
		{
			return string.Join("/", paths);
		}

		/// <summary>
		/// Computed on each read from the current Url, so changing Url moves this and every other
		/// endpoint helper at once; it has no DataMember and is not serialized.
		/// </summary>
		public string ReservationUrl
		{
			get
			{
				return Combine(new string[]
				{
					Url,
					"booking/v1/reservations"
				});
			}
		}

		public string FolioUrl
		{
			get
			{
				return Combine(new string[]
				{
					Url,
					"finance/v1/folios"
				});
			}
		}

		/// <summary>
		/// Also used verbatim as the prefix in GetChargeSubAccountId, so its value becomes part of
		/// every sub-account id returned.
		/// </summary>
		[DataMember]
		public string PropertyIds
		{
			get
			{
				return _PropertyIds;
			}
			set
			{
				if (_PropertyIds != value)
				{
					_PropertyIds = value;
					NotifyPropertyChanged("PropertyIds");
				}
			}
		}

		[DataMember]
		public string TokenUrl
		{
			get
			{
				return _TokenUrl;
			}
			set
			{
				if (_TokenUrl != value)
				{
					_TokenUrl = value;
					NotifyPropertyChanged("TokenUrl");
				}
			}
		}

		[DataMember]
		public bool PostExternalFolioCharge
		{
			get
			{
				return _PostExternalFolioCharge;
			}
			set
			{
				if (_PostExternalFolioCharge != value)
				{
					_PostExternalFolioCharge = value;
					NotifyPropertyChanged("PostExternalFolioCharge");
				}
			}
		}

		[DataMember]
		public string ExternalFolioDebitorType
		{
			get
			{
				return _ExternalFolioDebitorType;
			}
			set
			{
				if (_ExternalFolioDebitorType != value)
				{
					_ExternalFolioDebitorType = value;
					NotifyPropertyChanged("ExternalFolioDebitorType");
				}
			}
		}

		[DataMember]
		public bool IsActive
		{
			get
			{
				return _IsActive;
			}
			set
			{
				if (_IsActive != value)
				{
					_IsActive = value;
					NotifyPropertyChanged("IsActive");
				}
			}
		}

		/// <summary>
		/// True only when web mode is on, the connected services include PmsApaleo, and both
		/// IsActive and PostExternalFolioCharge are set. The collection is read only when
		/// SystemConfig.IsWebEnabled is true, and it must not be null in that case.
		/// </summary>
		public bool CanTransferCashDrawerReport(ICollection<string> availableConnectedServices)
		{
			return SystemConfig.IsWebEnabled && availableConnectedServices.Contains("PmsApaleo") && IsActive && PostExternalFolioCharge;
		}

		[DataMember]
		public bool IsDetailedFormat
		{
			get
			{
				return _IsDetailedFormat;
			}
			set
			{
				if (_IsDetailedFormat != value)
				{
					_IsDetailedFormat = value;
					NotifyPropertyChanged("IsDetailedFormat");
				}
			}
		}

		/// <summary>
		/// Replacing the list raises a notification, but edits made inside the existing list do
		/// not, because the setter compares references only.
		/// </summary>
		[DataMember]
		public List<ApaleoChargeMapping> ChargeMappings
		{
			get
			{
				return _ChargeMappings;
			}
			set
			{
				if (_ChargeMappings != value)
				{
					_ChargeMappings = value;
					NotifyPropertyChanged("ChargeMappings");
				}
			}
		}

		/// <summary>
		/// Scans the list in order and returns the first mapping whose PosTaxCode equals taxCode by
		/// ordinal comparison, or null when none match. With duplicate codes the earlier entry
		/// wins, and a null taxCode matches an entry whose PosTaxCode is null.
		/// </summary>
		public ApaleoChargeMapping GetMappingFromTaxCode(string taxCode)
		{
			foreach (ApaleoChargeMapping apaleoChargeMapping in ChargeMappings)
			{
				if (apaleoChargeMapping.PosTaxCode == taxCode)
				{
					return apaleoChargeMapping;
				}
			}
			return null;
		}

		[DataMember]
		public string Url
		{
			get
			{
				return _Url;
			}
			set
			{
				if (_Url != value)
				{
					_Url = value;
					NotifyPropertyChanged("Url");
				}
			}
		}

		[DataMember]
		public string UserName
		{
			get
			{
				return _UserName;
			}
			set
			{
				if (_UserName != value)
				{
					_UserName = value;
					NotifyPropertyChanged("UserName");
				}
			}
		}

		/// <summary>
		/// The password is serialized through SecretStringConverter instead of the default string
		/// handling.
		/// </summary>
		[DataMember]
		[JsonConverter(typeof(SecretStringConverter))]
		public string Password
		{
			get
			{
				return _Password;
			}
			set
			{
				if (_Password != value)
				{
					_Password = value;
					NotifyPropertyChanged("Password");
				}
			}
		}

		/// <summary>
		/// Returns the JSON form, which the state manager writes into OpeConfig during Synchronize.
		/// </summary>
		public override string ToString()
		{
			return Serialize(this);
		}

		[DataMember]
		public string ChargeName
		{
			get
			{
				return _ChargeName;
			}
			set
			{
				if (_ChargeName != value)
				{
					_ChargeName = value;
					NotifyPropertyChanged("ChargeName");
				}
			}
		}

		[DataMember]
		public string SPChargeName
		{
			get
			{
				return _SPChargeName;
			}
			set
			{
				if (_SPChargeName != value)
				{
					_SPChargeName = value;
					NotifyPropertyChanged("SPChargeName");
				}
			}
		}

		[DataMember]
		public string EMPChargeName
		{
			get
			{
				return _EMPChargeName;
			}
			set
			{
				if (_EMPChargeName != value)
				{
					_EMPChargeName = value;
					NotifyPropertyChanged("EMPChargeName");
				}
			}
		}

		[DataMember]
		public string BARChargeName
		{
			get
			{
				return _BARChargeName;
			}
			set
			{
				if (_BARChargeName != value)
				{
					_BARChargeName = value;
					NotifyPropertyChanged("BARChargeName");
				}
			}
		}

		[DataMember]
		public string DIRChargeName
		{
			get
			{
				return _DIRChargeName;
			}
			set
			{
				if (_DIRChargeName != value)
				{
					_DIRChargeName = value;
					NotifyPropertyChanged("DIRChargeName");
				}
			}
		}

		[DataMember]
		public string TERChargeName
		{
			get
			{
				return _TERChargeName;
			}
			set
			{
				if (_TERChargeName != value)
				{
					_TERChargeName = value;
					NotifyPropertyChanged("TERChargeName");
				}
			}
		}

		[DataMember]
		public string WEBChargeName
		{
			get
			{
				return _WEBChargeName;
			}
			set
			{
				if (_WEBChargeName != value)
				{
					_WEBChargeName = value;
					NotifyPropertyChanged("WEBChargeName");
				}
			}
		}

		[DataMember]
		public string LIVChargeName
		{
			get
			{
				return _LIVChargeName;
			}
			set
			{
				if (_LIVChargeName != value)
				{
					_LIVChargeName = value;
					NotifyPropertyChanged("LIVChargeName");
				}
			}
		}

		[DataMember]
		public string LIMChargeName
		{
			get
			{
				return _LIMChargeName;
			}
			set
			{
				if (_LIMChargeName != value)
				{
					_LIMChargeName = value;
					NotifyPropertyChanged("LIMChargeName");
				}
			}
		}

		[DataMember]
		public string SPChargeSubAccountId
		{
			get
			{
				return _SPChargeSubAccountId;
			}
			set
			{
				if (_SPChargeSubAccountId != value)
				{
					_SPChargeSubAccountId = value;
					NotifyPropertyChanged("SPChargeSubAccountId");
				}
			}
		}

		[DataMember]
		public string EMPChargeSubAccountId
		{
			get
			{
				return _EMPChargeSubAccountId;
			}
			set
			{
				if (_EMPChargeSubAccountId != value)
				{
					_EMPChargeSubAccountId = value;
					NotifyPropertyChanged("EMPChargeSubAccountId");
				}
			}
		}

		[DataMember]
		public string BARChargeSubAccountId
		{
			get
			{
				return _BARChargeSubAccountId;
			}
			set
			{
				if (_BARChargeSubAccountId != value)
				{
					_BARChargeSubAccountId = value;
					NotifyPropertyChanged("BARChargeSubAccountId");
				}
			}
		}

		[DataMember]
		public string DIRChargeSubAccountId
		{
			get
			{
				return _DIRChargeSubAccountId;
			}
			set
			{
				if (_DIRChargeSubAccountId != value)
				{
					_DIRChargeSubAccountId = value;
					NotifyPropertyChanged("DIRChargeSubAccountId");
				}
			}
		}

		[DataMember]
		public string TERChargeSubAccountId
		{
			get
			{
				return _TERChargeSubAccountId;
			}
			set
			{
				if (_TERChargeSubAccountId != value)
				{
					_TERChargeSubAccountId = value;
					NotifyPropertyChanged("TERChargeSubAccountId");
				}
			}
		}

		[DataMember]
		public string WEBChargeSubAccountId
		{
			get
			{
				return _WEBChargeSubAccountId;
			}
			set
			{
				if (_WEBChargeSubAccountId != value)
				{
					_WEBChargeSubAccountId = value;
					NotifyPropertyChanged("WEBChargeSubAccountId");
				}
			}
		}

		[DataMember]
		public string LIVChargeSubAccountId
		{
			get
			{
				return _LIVChargeSubAccountId;
			}
			set
			{
				if (_LIVChargeSubAccountId != value)
				{
					_LIVChargeSubAccountId = value;
					NotifyPropertyChanged("LIVChargeSubAccountId");
				}
			}
		}

		[DataMember]
		public string LIMChargeSubAccountId
		{
			get
			{
				return _LIMChargeSubAccountId;
			}
			set
			{
				if (_LIMChargeSubAccountId != value)
				{
					_LIMChargeSubAccountId = value;
					NotifyPropertyChanged("LIMChargeSubAccountId");
				}
			}
		}

		[DataMember]
		public string ChargeServiceType
		{
			get
			{
				return _ChargeServiceType;
			}
			set
			{
				if (_ChargeServiceType != value)
				{
					_ChargeServiceType = value;
					NotifyPropertyChanged("ChargeServiceType");
				}
			}
		}

		[DataMember]
		public string PosCustomerLogin
		{
			get
			{
				return _PosCustomerLogin;
			}
			set
			{
				if (_PosCustomerLogin != value)
				{
					_PosCustomerLogin = value;
					NotifyPropertyChanged("PosCustomerLogin");
				}
			}
		}

		/// <summary>
		/// Folio actions use a different path from FolioUrl; folioId is concatenated without
		/// escaping, so it must already be URL-safe.
		/// </summary>
		public string GetFolioCloseUrl(string folioId)
		{
			return Combine(new string[]
			{
				Url,
				"finance/v1/folio-actions/" + folioId + "/close"
			});
		}

		public string GetFolioActionChargesUrl(string folioId)
		{
			return Combine(new string[]
			{
				Url,
				"finance/v1/folio-actions/" + folioId + "/charges"
			});
		}

		/// <summary>
		/// Payments and refunds use the folio resource path, with the external folio id placed
		/// between the base path and the action segment.
		/// </summary>
		public string GetFolioPaymentUrl(string externalFolioId)
		{
			return Combine(new string[]
			{
				Url,
				"finance/v1/folios/" + externalFolioId + "/payments"
			});
		}

		public string GetFolioRefundUrl(string externalFolioId)
		{
			return Combine(new string[]
			{
				Url,
				"finance/v1/folios/" + externalFolioId + "/refunds"
			});
		}

		/// <summary>
		/// Picks the charge name set for a sales type code, matching the codes exactly and
		/// case-sensitively; an unknown code or an empty specific name falls back to ChargeName.
		/// Example: "BAR" with an empty BARChargeName returns ChargeName, and "bar" matches
		/// nothing, so it also returns ChargeName.
		/// </summary>
		public string GetChargeName(string salesTypeCode)
		{
			string text = null;
			if (salesTypeCode == "DIR")
			{
				text = DIRChargeName;
			}
			else if (salesTypeCode == "BAR")
			{
				text = BARChargeName;
			}
			else if (salesTypeCode == "SP")
			{
				text = SPChargeName;
			}
			else if (salesTypeCode == "WEB")
			{
				text = WEBChargeName;
			}
			else if (salesTypeCode == "EMP")
			{
				text = EMPChargeName;
			}
			else if (salesTypeCode == "LIM")
			{
				text = LIMChargeName;
			}
			else if (salesTypeCode == "LIV")
			{
				text = LIVChargeName;
			}
			else if (salesTypeCode == "TER")
			{
				text = TERChargeName;
			}
			// The fallback covers an empty string as well as null, so clearing a specific name
			// sends that sales type back to the general charge name.
			if (string.IsNullOrEmpty(text))
			{
				text = ChargeName;
			}
			return text;
		}

		/// <summary>
		/// Resolves the sub-account id for a sales type code with the same matching as
		/// GetChargeName but no fallback, then prefixes it with PropertyIds and a hyphen. Example:
		/// PropertyIds "P1" and BARChargeSubAccountId "7" give "P1-7" for "BAR"; an unknown code
		/// returns null.
		/// </summary>
		public string GetChargeSubAccountId(string salesTypeCode)
		{
			string text = null;
			if (salesTypeCode == "DIR")
			{
				text = DIRChargeSubAccountId;
			}
			else if (salesTypeCode == "BAR")
			{
				text = BARChargeSubAccountId;
			}
			else if (salesTypeCode == "SP")
			{
				text = SPChargeSubAccountId;
			}
			else if (salesTypeCode == "WEB")
			{
				text = WEBChargeSubAccountId;
			}
			else if (salesTypeCode == "EMP")
			{
				text = EMPChargeSubAccountId;
			}
			else if (salesTypeCode == "LIM")
			{
				text = LIMChargeSubAccountId;
			}
			else if (salesTypeCode == "LIV")
			{
				text = LIVChargeSubAccountId;
			}
			else if (salesTypeCode == "TER")
			{
				text = TERChargeSubAccountId;
			}
			// The prefix is added only to a non-empty id, so null or empty comes back unchanged
			// and callers can test for it. A null PropertyIds concatenates as empty, giving "-7".
			if (!string.IsNullOrEmpty(text))
			{
				text = PropertyIds + "-" + text;
			}
			return text;
		}
	}
}
