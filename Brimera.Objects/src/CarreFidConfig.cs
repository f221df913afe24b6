/*
 * Holds a settings record stored as JSON: an active flag, an endpoint, AT, Usr, Pwd, an API
 * selector and PosId. Each setter raises a change notification only when the value actually
 * changes. Deserialize returns a fresh default instance for null or empty input. ToString
 * serializes the current state, and the state manager writes that text back. ApiToUse is the
 * single stored selector; ApiToUseEnum, UseApiV1 and UseApiV2 are computed from it and refreshed
 * through its setter.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
	[DataContract]
	public class CarreFidConfig : BaseObject
	{
		bool _IsActive;
		string _AT;
		string _Uri;
		string _Usr;
		string _Pwd;
		int _ApiToUse;
		string _PosId;

		public static CarreFidConfig Deserialize(string dataInJson)
		{
			if (!string.IsNullOrEmpty(dataInJson))
			{
				return ObjectHelper.DeserializeObject<CarreFidConfig>(dataInJson, false);
			}

			CarreFidConfig config = new CarreFidConfig();

			return config;
		}

		public static string Serialize(CarreFidConfig data)
		{
			return ObjectHelper.SerializeObject(data, false);
		}

		/// <summary>
		/// The default selector is 1, so a new or empty-input instance reports UseApiV1 true and
		/// UseApiV2 false.
		/// </summary>
		public CarreFidConfig()
		{
			_ApiToUse = 1;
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

		[DataMember]
		public string AT
		{
			get
			{
				return _AT;
			}
			set
			{
				if (_AT != value)
				{
					_AT = value;
					NotifyPropertyChanged("AT");
				}
			}
		}

		[DataMember]
		public string Uri
		{
			get
			{
				return _Uri;
			}
			set
			{
				if (_Uri != value)
				{
					_Uri = value;
					NotifyPropertyChanged("Uri");
				}
			}
		}

		[DataMember]
		public string Usr
		{
			get
			{
				return _Usr;
			}
			set
			{
				if (_Usr != value)
				{
					_Usr = value;
					NotifyPropertyChanged("Usr");
				}
			}
		}

		[DataMember]
		[JsonConverter(typeof(SecretStringConverter))]
		public string Pwd
		{
			get
			{
				return _Pwd;
			}
			set
			{
				if (_Pwd != value)
				{
					_Pwd = value;
					NotifyPropertyChanged("Pwd");
				}
			}
		}

		[DataMember]
		public int ApiToUse
		{
			get
			{
				return _ApiToUse;
			}
			set
			{
				if (_ApiToUse != value)
				{
					_ApiToUse = value;
					NotifyPropertyChanged("ApiToUse");
					// The derived properties have no notifying setters of their own, so each
					// change is announced here for all of them.
					NotifyPropertyChanged("UseApiV1");
					NotifyPropertyChanged("UseApiV2");
					NotifyPropertyChanged("ApiToUseEnum");
				}
			}
		}

		public EApiVersion ApiToUseEnum
		{
			get
			{
				// This is a plain cast with no range check; a stored value such as 3 makes both
				// UseApiV1 and UseApiV2 false.
				return (EApiVersion)ApiToUse;
			}
			set
			{
				ApiToUse = (int)value;
			}
		}

		[DataMember]
		public string PosId
		{
			get
			{
				return _PosId;
			}
			set
			{
				if (_PosId != value)
				{
					_PosId = value;
					NotifyPropertyChanged("PosId");
				}
			}
		}

		public bool UseApiV1
		{
			get
			{
				return ApiToUse == 1;
			}
		}
		public bool UseApiV2
		{
			get
			{
				return ApiToUse == 2;
			}
		}

		public override string ToString()
		{
			return Serialize(this);
		}
	}
}
