/*
 * Holds credentials, a store id and an active flag for a booking integration, round-tripped as
 * JSON via Deserialize, Serialize and ToString for BookingSystemConfigurationStateManager.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
	[DataContract]
	public class BookingConfig : BaseObject
	{
		private string _UserName;
		private string _Password;
		private string _StoreId;
		private bool _Active;

		public BookingConfig()
		{
		}

		/// <summary>
		/// Passes the text straight to ObjectHelper with no empty check, unlike the sibling
		/// configs; its state manager checks OpeConfig for empty before calling.
		/// </summary>
		public static BookingConfig Deserialize(string dataInJson)
		{
			return ObjectHelper.DeserializeObject<BookingConfig>(dataInJson, false);
		}

		public static string Serialize(BookingConfig data)
		{
			return ObjectHelper.SerializeObject(data, false);
		}

		/// <summary>
		/// True only when user name, password and store id are all non-empty. Active is not
		/// checked, so a complete but inactive config still reports true.
		/// </summary>
		public bool IsConfigOk
		{
			get
			{
				return !string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(Password) && !string.IsNullOrEmpty(StoreId);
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

		[DataMember]
		public string StoreId
		{
			get
			{
				return _StoreId;
			}
			set
			{
				if (_StoreId != value)
				{
					_StoreId = value;
					NotifyPropertyChanged("StoreId");
				}
			}
		}

		[DataMember]
		public bool Active
		{
			get
			{
				return _Active;
			}
			set
			{
				if (_Active != value)
				{
					_Active = value;
					NotifyPropertyChanged("Active");
				}
			}
		}

		public override string ToString()
		{
			return Serialize(this);
		}
	}
}
