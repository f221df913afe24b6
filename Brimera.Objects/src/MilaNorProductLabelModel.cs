/*
 * Carries the text of a product label as string pairs: for details, allergens, information,
 * packaging and expiry dates, lot number, net weight and price, a Prefix property holds the
 * leading text and a second property holds the value, alongside a barcode, product name and store
 * identity. Setters call NotifyPropertyChanged from BaseObject only on change. The copy
 * constructor duplicates every property of another model, and CreateTestInstance takes the
 * prefixes from a FactoryProductLabelConfig and the values from fixed samples.
 */
namespace Brimera.Objects
{
	public class MilaNorProductLabelModel : BaseObject
	{
		/// <summary>
		/// Leaves all nineteen properties null.
		/// </summary>
		public MilaNorProductLabelModel()
		{
		}

		/// <summary>
		/// Copies all nineteen properties through their setters, so each non-null copied value
		/// calls NotifyPropertyChanged on the new object; a null source yields an empty model
		/// instead of throwing. Strings are immutable, so sharing them with the source is harmless.
		/// A property added to the class must also be copied here, or copies silently lose it.
		/// </summary>
		public MilaNorProductLabelModel(MilaNorProductLabelModel source)
		{
			if (source != null)
			{
				BarCode = source.BarCode;
				ProductName = source.ProductName;
				PrefixProductDetail = source.PrefixProductDetail;
				ProductDetail = source.ProductDetail;
				PrefixAllergens = source.PrefixAllergens;
				Allergens = source.Allergens;
				PrefixInformation = source.PrefixInformation;
				Information = source.Information;
				PrefixPackagingDate = source.PrefixPackagingDate;
				PackagingDate = source.PackagingDate;
				PrefixExpiryDate = source.PrefixExpiryDate;
				ExpiryDate = source.ExpiryDate;
				PrefixLotNumber = source.PrefixLotNumber;
				LotNumber = source.LotNumber;
				PrefixNetWeight = source.PrefixNetWeight;
				NetWeight = source.NetWeight;
				Price = source.Price;
				PrefixPrice = source.PrefixPrice;
				StoreIdentity = source.StoreIdentity;
			}
		}

		/// <summary>
		/// Each Prefix field pairs with one value field; BarCode, ProductName and StoreIdentity
		/// have no prefix.
		/// </summary>
		private string _BarCode;
		private string _ProductName;
		private string _ProductDetail;
		private string _PrefixProductDetail;
		private string _PrefixAllergens;
		private string _Allergens;
		private string _PrefixInformation;
		private string _Information;
		private string _PrefixLotNumber;
		private string _LotNumber;
		private string _PrefixPrice;
		private string _Price;
		private string _PrefixNetWeight;
		private string _NetWeight;
		private string _PackagingDate;
		private string _PrefixPackagingDate;
		private string _ExpiryDate;
		private string _PrefixExpiryDate;
		private string _StoreIdentity;

		public string BarCode
		{
			get { return _BarCode; }
			set
			{
				if (_BarCode != value)
				{
					_BarCode = value;
					NotifyPropertyChanged("BarCode");
				}
			}
		}
		
		public string ProductName
		{
			get { return _ProductName; }
			set
			{
				if (_ProductName != value)
				{
					_ProductName = value;
					NotifyPropertyChanged("ProductName");
				}
			}
		}

		public string ProductDetail
		{
			get { return _ProductDetail; }
			set
			{
				if (_ProductDetail != value)
				{
					_ProductDetail = value;
					NotifyPropertyChanged("ProductDetail");
				}
			}
		}

		/// <summary>
		/// Leading text for ProductDetail; CreateTestInstance fills it from the config's
		/// PrefixDetails, whose name differs from this one.
		/// </summary>
		public string PrefixProductDetail
		{
			get { return _PrefixProductDetail; }
			set
			{
				if (_PrefixProductDetail != value)
				{
					_PrefixProductDetail = value;
					NotifyPropertyChanged("PrefixProductDetail");
				}
			}
		}

		public string PrefixAllergens
		{
			get { return _PrefixAllergens; }
			set
			{
				if (_PrefixAllergens != value)
				{
					_PrefixAllergens = value;
					NotifyPropertyChanged("PrefixAllergens");
				}
			}
		}

		public string Allergens
		{
			get { return _Allergens; }
			set
			{
				if (_Allergens != value)
				{
					_Allergens = value;
					NotifyPropertyChanged("Allergens");
				}
			}
		}

		public string PrefixInformation
		{
			get { return _PrefixInformation; }
			set
			{
				if (_PrefixInformation != value)
				{
					_PrefixInformation = value;
					NotifyPropertyChanged("PrefixInformation");
				}
			}
		}

		public string Information
		{
			get { return _Information; }
			set
			{
				if (_Information != value)
				{
					_Information = value;
					NotifyPropertyChanged("Information");
				}
			}
		}

		public string PrefixLotNumber
		{
			get { return _PrefixLotNumber; }
			set
			{
				if (_PrefixLotNumber != value)
				{
					_PrefixLotNumber = value;
					NotifyPropertyChanged("PrefixLotNumber");
				}
			}
		}

		public string LotNumber
		{
			get { return _LotNumber; }
			set
			{
				if (_LotNumber != value)
				{
					_LotNumber = value;
					NotifyPropertyChanged("LotNumber");
				}
			}
		}

		/// <summary>
		/// Price is display text that includes its currency sign, as in the sample "7,42 €", so no
		/// numeric formatting or rounding happens here.
		/// </summary>
		public string PrefixPrice
		{
			get { return _PrefixPrice; }
			set
			{
				if (_PrefixPrice != value)
				{
					_PrefixPrice = value;
					NotifyPropertyChanged("PrefixPrice");
				}
			}
		}

		public string Price
		{
			get { return _Price; }
			set
			{
				if (_Price != value)
				{
					_Price = value;
					NotifyPropertyChanged("Price");
				}
			}
		}

		public string PrefixNetWeight
		{
			get { return _PrefixNetWeight; }
			set
			{
				if (_PrefixNetWeight != value)
				{
					_PrefixNetWeight = value;
					NotifyPropertyChanged("PrefixNetWeight");
				}
			}
		}

		/// <summary>
		/// NetWeight also keeps its unit inside the string, as in "250.00 g"; the sample uses a
		/// decimal dot while Price uses a comma.
		/// </summary>
		public string NetWeight
		{
			get { return _NetWeight; }
			set
			{
				if (_NetWeight != value)
				{
					_NetWeight = value;
					NotifyPropertyChanged("NetWeight");
				}
			}
		}

		public string PackagingDate
		{
			get { return _PackagingDate; }
			set
			{
				if (_PackagingDate != value)
				{
					_PackagingDate = value;
					NotifyPropertyChanged("PackagingDate");
				}
			}
		}

		public string PrefixPackagingDate
		{
			get { return _PrefixPackagingDate; }
			set
			{
				if (_PrefixPackagingDate != value)
				{
					_PrefixPackagingDate = value;
					NotifyPropertyChanged("PrefixPackagingDate");
				}
			}
		}

		/// <summary>
		/// ExpiryDate and PackagingDate are plain strings in day.month.year form in the sample;
		/// nothing compares or validates them.
		/// </summary>
		public string ExpiryDate
		{
			get { return _ExpiryDate; }
			set
			{
				if (_ExpiryDate != value)
				{
					_ExpiryDate = value;
					NotifyPropertyChanged("ExpiryDate");
				}
			}
		}

		public string PrefixExpiryDate
		{
			get { return _PrefixExpiryDate; }
			set
			{
				if (_PrefixExpiryDate != value)
				{
					_PrefixExpiryDate = value;
					NotifyPropertyChanged("PrefixExpiryDate");
				}
			}
		}
		public string StoreIdentity
		{
			get { return _StoreIdentity; }
			set
			{
				if (_StoreIdentity != value)
				{
					_StoreIdentity = value;
					NotifyPropertyChanged("StoreIdentity");
				}
			}
		}

		/// <summary>
		/// Builds a new sample with every prefix read from productLabelConfig and every value
		/// fixed. A null productLabelConfig throws a NullReferenceException on the first prefix
		/// read, and prefixes that are null in the config stay null here.
		/// </summary>
		public static MilaNorProductLabelModel CreateTestInstance(FactoryProductLabelConfig productLabelConfig)
		{
			return new MilaNorProductLabelModel
			{
				BarCode = "2025001251445",
				ProductName = "Pizza Napolitaine",
				PrefixProductDetail = productLabelConfig.PrefixDetails,
				ProductDetail = "Sans sel",
				PrefixInformation = productLabelConfig.PrefixInformation,
				Information = "Farine, tomate, fromage, jambon, olive",
				PrefixAllergens = productLabelConfig.PrefixAllergens,
				Allergens = "Gluten, lactose",
				PrefixPackagingDate = productLabelConfig.PrefixPackagingDate,
				PackagingDate = "19.09.2025",
				PrefixExpiryDate = productLabelConfig.PrefixExpiryDate,
				ExpiryDate = "22.09.2025",
				PrefixLotNumber = productLabelConfig.PrefixLotNumber,
				LotNumber = "AZ123456789",
				PrefixNetWeight = productLabelConfig.PrefixNetWeight,
				NetWeight = "250.00 g",
				Price = "7,42 €",
				PrefixPrice = productLabelConfig.PrefixPrice,
				StoreIdentity = "Boutique Exemple - Centre"
			};
		}
	}
}
