/*
 * Holds a licence key and a list of user name, password and database name entries, turned into and
 * out of a string through ObjectHelper. Deserialize returns a new empty instance for a null or
 * empty string, and the constructor has already created that instance's list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public sealed class FixedCredentialDictionary : BaseObject
	{
		private string _LicenceKey;

		public static FixedCredentialDictionary Deserialize(string dataInJson)
		{
			if (!string.IsNullOrEmpty(dataInJson))
				return ObjectHelper.DeserializeObject<FixedCredentialDictionary>(dataInJson);
			else
				return new FixedCredentialDictionary();
		}

		public static string Serialize(FixedCredentialDictionary data)
		{
			return ObjectHelper.SerializeObject(data);
		}

		public FixedCredentialDictionary()
		{
			FixedCredentials = new List<FixedCredential>();
		}

		[DataMember]
		public string LicenceKey
		{
			get { return _LicenceKey; }
			set
			{
				// Assigning the same key again raises no notification, so only a real change calls
				// NotifyPropertyChanged.
				if (_LicenceKey == value)
					return;

				_LicenceKey = value;
				NotifyPropertyChanged(nameof(LicenceKey));
			}
		}

		[DataMember]
		public List<FixedCredential> FixedCredentials { get; set; }
	}

	public class FixedCredential
	{
		[DataMember]
		public string UserName { get; set; }

		[DataMember]
		public string Password { get; set; }

		[DataMember]
		public string DbName { get; set; }
	}
}
