using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
	/// <summary>
	/// Configuration of the CARRE WebApp service, stored as JSON in the system configuration.
	/// </summary>
	[DataContract]
	public class ZalneRexConfig : BaseObject
	{
		/// <summary>
		/// The API key goes through SecretStringConverter when written to or read from JSON.
		/// </summary>
		bool _UseZalneRex;
		string _ApiKey;

		/// <summary>
		/// Codes of the enabled WebApps. Empty by default.
		/// </summary>
		List<string> _EnabledWebApps = new List<string>();

		public static ZalneRexConfig Deserialize(string dataInJson)
		{
			if (!string.IsNullOrEmpty(dataInJson))
			{
				return ObjectHelper.DeserializeObject<ZalneRexConfig>(dataInJson, false);
			}

			ZalneRexConfig config = new ZalneRexConfig();

			return config;
		}

		public static string Serialize(ZalneRexConfig data)
		{
			return ObjectHelper.SerializeObject(data, false);
		}

		public ZalneRexConfig()
		{
		}

		[DataMember]
		public bool UseZalneRex
		{
			get
			{
				return _UseZalneRex;
			}
			set
			{
				if (_UseZalneRex != value)
				{
					_UseZalneRex = value;
					NotifyPropertyChanged("UseZalneRex");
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

		/// <summary>
		/// True when the service is switched on and a key is configured.
		/// </summary>
		public bool IsZalneRexEnabled
		{
			get
			{
				return UseZalneRex && !string.IsNullOrEmpty(ApiKey);
			}
		}

		[DataMember]
		public List<string> EnabledWebApps
		{
			get
			{
				return _EnabledWebApps;
			}
			set
			{
				// A null assignment becomes an empty list, so EnabledWebApps is never null.
				_EnabledWebApps = value ?? new List<string>();
				NotifyPropertyChanged("EnabledWebApps");
			}
		}

		/// <summary>True when the given WebApp is enabled AND the service is active.</summary>
		public bool IsWebAppEnabled(string code)
		{
			// The list is only consulted when the service is on and a key is set.
			return UseZalneRex && !string.IsNullOrEmpty(ApiKey) && EnabledWebApps.Contains(code);
		}

		public void SetWebAppEnabled(string code, bool enabled)
		{
			// Returns early when the state already matches, so no duplicate code is added and no
			// extra notification is raised.
			if (enabled == EnabledWebApps.Contains(code))
			{
				return;
			}
			if (enabled)
			{
				// Mutates the list in place and then notifies by name.
				EnabledWebApps.Add(code);
			}
			else
			{
				EnabledWebApps.Remove(code);
			}
			NotifyPropertyChanged("EnabledWebApps");
		}

		public override string ToString()
		{
			return Serialize(this);
		}
	}
}
