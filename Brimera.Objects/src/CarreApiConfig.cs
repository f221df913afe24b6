/*
 * Holds settings for posting order, product event and cart status documents to an event endpoint:
 * an active flag, credentials, an enable flag for each document kind, and a server index for each
 * kind that chooses between a built-in URL and a custom one. The Get*Url methods resolve each
 * index, the IsCustom*Svr properties expose index zero for binding, and each index setter also
 * announces the matching IsCustom*Svr change. The object round-trips through JSON for
 * CarreApiSystemConfigurationStateManager.
 */
using System.Runtime.Serialization;
using Brimera.ApplicationObjects;
using Newtonsoft.Json;

namespace Brimera.Objects
{
	[DataContract]
	public class CarreApiConfig : BaseObject
	{
		/// <summary>
		/// Built-in endpoints, returned when the matching server index is 1.
		/// </summary>
		public const string OrderUrl1 = "https://api.eventhub.example/evt/order";
		public const string ProductEventUrl1 = "https://api.eventhub.example/evt/product";
		public const string CartStatusUrl1 = "https://api.eventhub.example/evt/cart";

		private bool _IsActive;
		private int _OrderSvrIndex;
		private string _CustomOrderUrl;
		private int _ProductSvrIndex;
		private string _CustomProductEventUrl;
		private string _UserName;
		private string _Password;
		private bool _PostProductEventDocument;
		private bool _PostOrderStatusDocument;
		private bool _PostCartStatusDocument;
		private int _CartStatusSvrIndex;
		private string _CustomCartStatusUrl;

		/// <summary>
		/// Null or empty JSON returns a new instance whose three server indexes are 1, so all three
		/// getters return the built-in endpoints.
		/// </summary>
		public static CarreApiConfig Deserialize(string dataInJson)
		{
			if (string.IsNullOrEmpty(dataInJson))
			{
				return new CarreApiConfig();
			}
			return ObjectHelper.DeserializeObject<CarreApiConfig>(dataInJson, true);
		}

		public static string Serialize(CarreApiConfig data)
		{
			return ObjectHelper.SerializeObject(data, true);
		}

		/// <summary>
		/// Assigns through the setters, so during construction each index moves from 0 to 1 and
		/// raises both its own notification and its IsCustom*Svr notification.
		/// </summary>
		public CarreApiConfig()
		{
			OrderSvrIndex = 1;
			ProductSvrIndex = 1;
			CartStatusSvrIndex = 1;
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
		public int OrderSvrIndex
		{
			get
			{
				return _OrderSvrIndex;
			}
			set
			{
				if (_OrderSvrIndex != value)
				{
					_OrderSvrIndex = value;
					NotifyPropertyChanged("OrderSvrIndex");
					// IsCustomOrderSvr is computed from OrderSvrIndex and raises nothing itself,
					// so this second call keeps bound views up to date.
					NotifyPropertyChanged("IsCustomOrderSvr");
				}
			}
		}

		public bool IsCustomOrderSvr
		{
			get
			{
				return OrderSvrIndex == 0;
			}
		}

		/// <summary>
		/// Index 1 selects the built-in URL and any other value selects CustomOrderUrl. Example:
		/// index 2 returns CustomOrderUrl even though IsCustomOrderSvr is false, because that
		/// property checks only for 0.
		/// </summary>
		public string GetOrderUrl()
		{
			if (OrderSvrIndex == 1)
			{
				return OrderUrl1;
			}
			return CustomOrderUrl;
		}

		[DataMember]
		public string CustomOrderUrl
		{
			get
			{
				return _CustomOrderUrl;
			}
			set
			{
				if (_CustomOrderUrl != value)
				{
					_CustomOrderUrl = value;
					NotifyPropertyChanged("CustomOrderUrl");
				}
			}
		}

		[DataMember]
		public int ProductSvrIndex
		{
			get
			{
				return _ProductSvrIndex;
			}
			set
			{
				if (_ProductSvrIndex != value)
				{
					_ProductSvrIndex = value;
					NotifyPropertyChanged("ProductSvrIndex");
					NotifyPropertyChanged("IsCustomProductSvr");
				}
			}
		}

		public bool IsCustomProductSvr
		{
			get
			{
				return ProductSvrIndex == 0;
			}
		}

		/// <summary>
		/// Follows the same rule as GetOrderUrl: only 1 selects the built-in product URL, and any
		/// other index returns CustomProductEventUrl, which may be null.
		/// </summary>
		public string GetProductEventUrl()
		{
			if (ProductSvrIndex == 1)
			{
				return ProductEventUrl1;
			}
			return CustomProductEventUrl;
		}

		[DataMember]
		public string CustomProductEventUrl
		{
			get
			{
				return _CustomProductEventUrl;
			}
			set
			{
				if (_CustomProductEventUrl != value)
				{
					_CustomProductEventUrl = value;
					NotifyPropertyChanged("CustomProductEventUrl");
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
		/// Password serialization goes through SecretStringConverter.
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

		[DataMember]
		public bool PostProductEventDocument
		{
			get
			{
				return _PostProductEventDocument;
			}
			set
			{
				if (_PostProductEventDocument != value)
				{
					_PostProductEventDocument = value;
					NotifyPropertyChanged("PostProductEventDocument");
				}
			}
		}

		[DataMember]
		public bool PostOrderStatusDocument
		{
			get
			{
				return _PostOrderStatusDocument;
			}
			set
			{
				if (_PostOrderStatusDocument != value)
				{
					_PostOrderStatusDocument = value;
					NotifyPropertyChanged("PostOrderStatusDocument");
				}
			}
		}

		[DataMember]
		public bool PostCartStatusDocument
		{
			get
			{
				return _PostCartStatusDocument;
			}
			set
			{
				if (_PostCartStatusDocument != value)
				{
					_PostCartStatusDocument = value;
					NotifyPropertyChanged("PostCartStatusDocument");
				}
			}
		}

		[DataMember]
		public int CartStatusSvrIndex
		{
			get
			{
				return _CartStatusSvrIndex;
			}
			set
			{
				if (_CartStatusSvrIndex != value)
				{
					_CartStatusSvrIndex = value;
					NotifyPropertyChanged("CartStatusSvrIndex");
					NotifyPropertyChanged("IsCustomCartStatusSvr");
				}
			}
		}

		public bool IsCustomCartStatusSvr
		{
			get
			{
				return CartStatusSvrIndex == 0;
			}
		}

		/// <summary>
		/// Chooses the URL the same way as the other getters, keyed on CartStatusSvrIndex.
		/// </summary>
		public string GetCartStatusUrl()
		{
			if (CartStatusSvrIndex == 1)
			{
				return CartStatusUrl1;
			}
			return CustomCartStatusUrl;
		}

		[DataMember]
		public string CustomCartStatusUrl
		{
			get
			{
				return _CustomCartStatusUrl;
			}
			set
			{
				if (_CustomCartStatusUrl != value)
				{
					_CustomCartStatusUrl = value;
					NotifyPropertyChanged("CustomCartStatusUrl");
				}
			}
		}

		/// <summary>
		/// Returns the JSON form that the state manager stores in OpeConfig.
		/// </summary>
		public override string ToString()
		{
			return Serialize(this);
		}
	}
}
