/*
 * Holds printer endpoints, a name, POS ids and screen layout sizes, serialized as JSON. The
 * numeric layout setters silently ignore values outside fixed ranges instead of throwing, so the
 * previous value stays and no notification fires. LineFontSize also drives two computed values,
 * DetailFontSize and LineFontStretch, and its setter announces both.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class MilaNorServerConfig : BaseObject
	{
		string[] _PosIds;
		string _LabelPrinterIp;
		string _ProductLabelPrinterIp;
		string _CustomerOrderPrinterIp;
		/// <summary>
		/// The field initializers give the defaults: port 9100 for each printer, a header height of
		/// 30, a font size of 18 and a 1024 by 768 screen.
		/// </summary>
		string _FactoryName = "ATELIER";
		int _LabelPrinterPort = 9100;
		int _ProductLabelPrinterPort = 9100;
		int _CustomerOrderPrinterPort = 9100;
		double _LevelHeaderHeight = 30;
		double _LineFontSize = 18;
		double _ScreenHeight = 768;
		double _ScreenWidth = 1024;
		bool _IsCustomScreenSize;

		public MilaNorServerConfig()
		{
		}

		public static MilaNorServerConfig Deserialize(string dataInJson)
		{
			if (string.IsNullOrEmpty(dataInJson))
			{
				return new MilaNorServerConfig();
			}
			return ObjectHelper.DeserializeObject<MilaNorServerConfig>(dataInJson, false);
		}

		public static string Serialize(MilaNorServerConfig data)
		{
			return ObjectHelper.SerializeObject(data, false);
		}

		[DataMember]
		public string[] PosIds
		{
			get
			{
				return _PosIds;
			}
			set
			{
				// Arrays compare by reference here, so assigning a new array with identical items
				// still counts as a change and notifies.
				if (Equals(_PosIds, value))
				{
					return;
				}
				_PosIds = value;
				NotifyPropertyChanged("PosIds");
			}
		}

		[DataMember]
		public string FactoryName
		{
			get
			{
				return _FactoryName;
			}
			set
			{
				if (_FactoryName != value)
				{
					_FactoryName = value;
					NotifyPropertyChanged("FactoryName");
				}
			}
		}

		[DataMember]
		public string LabelPrinterIp
		{
			get
			{
				return _LabelPrinterIp;
			}
			set
			{
				if (_LabelPrinterIp != value)
				{
					_LabelPrinterIp = value;
					NotifyPropertyChanged("LabelPrinterIp");
				}
			}
		}

		[DataMember]
		public int LabelPrinterPort
		{
			get
			{
				return _LabelPrinterPort;
			}
			set
			{
				if (_LabelPrinterPort != value)
				{
					_LabelPrinterPort = value;
					NotifyPropertyChanged("LabelPrinterPort");
				}
			}
		}

		[DataMember]
		public string ProductLabelPrinterIp
		{
			get
			{
				return _ProductLabelPrinterIp;
			}
			set
			{
				if (_ProductLabelPrinterIp != value)
				{
					_ProductLabelPrinterIp = value;
					NotifyPropertyChanged("ProductLabelPrinterIp");
				}
			}
		}

		[DataMember]
		public int ProductLabelPrinterPort
		{
			get
			{
				return _ProductLabelPrinterPort;
			}
			set
			{
				if (_ProductLabelPrinterPort != value)
				{
					_ProductLabelPrinterPort = value;
					NotifyPropertyChanged("ProductLabelPrinterPort");
				}
			}
		}

		[DataMember]
		public string CustomerOrderPrinterIp
		{
			get
			{
				return _CustomerOrderPrinterIp;
			}
			set
			{
				if (_CustomerOrderPrinterIp != value)
				{
					_CustomerOrderPrinterIp = value;
					NotifyPropertyChanged("CustomerOrderPrinterIp");
				}
			}
		}

		[DataMember]
		public int CustomerOrderPrinterPort
		{
			get
			{
				return _CustomerOrderPrinterPort;
			}
			set
			{
				if (_CustomerOrderPrinterPort != value)
				{
					_CustomerOrderPrinterPort = value;
					NotifyPropertyChanged("CustomerOrderPrinterPort");
				}
			}
		}

		[DataMember]
		public double LevelHeaderHeight
		{
			get
			{
				return _LevelHeaderHeight;
			}
			set
			{
				// The accepted range is 30 to 100 inclusive; for example, 25 or 120 is dropped and
				// the height stays as it was.
				if (value < 30 || value > 100)
				{
					return;
				}
				if (_LevelHeaderHeight == value)
				{
					return;
				}
				_LevelHeaderHeight = value;
				NotifyPropertyChanged("LevelHeaderHeight");
			}
		}

		[DataMember]
		public double LineFontSize
		{
			get
			{
				return _LineFontSize;
			}
			set
			{
				// The accepted range is 14 to 64 inclusive; any other value leaves the size
				// unchanged.
				if (value < 14 || value > 64)
				{
					return;
				}
				if (_LineFontSize == value)
				{
					return;
				}
				_LineFontSize = value;
				NotifyPropertyChanged("LineFontSize");
				// Both computed properties depend on LineFontSize, so they are announced together
				// with it.
				NotifyPropertyChanged("DetailFontSize");
				NotifyPropertyChanged("LineFontStretch");
			}
		}
		public double DetailFontSize
		{
			get
			{
				// For example, a line size of 20 gives details at 16.
				return (LineFontSize * 0.8);
			}
		}
		public EFontStretch LineFontStretch
		{
			get
			{
				// The thresholds are strict: up to 18 is Normal, above 18 up to 20 is Condensed,
				// and above 20 is UltraCondensed, so 24 gives UltraCondensed.
				if(LineFontSize > 20)
				{
					return EFontStretch.UltraCondensed;
				}
				else if(LineFontSize > 18)
				{
					return EFontStretch.Condensed;
				}
				else
				{
					return EFontStretch.Normal;
				}
			}
		}

		[DataMember]
		public bool IsCustomScreenSize
		{
			get
			{
				return _IsCustomScreenSize;
			}
			set
			{
				if (_IsCustomScreenSize == value)
				{
					return;
				}
				_IsCustomScreenSize = value;
				NotifyPropertyChanged("IsCustomScreenSize");
			}
		}

		[DataMember]
		public double ScreenHeight
		{
			get
			{
				return _ScreenHeight;
			}
			set
			{
				// The height must lie between 366 and 2400 inclusive.
				if (value < 366 || value > 2400)
				{
					return;
				}
				if (_ScreenHeight == value)
				{
					return;
				}
				_ScreenHeight = value;
				NotifyPropertyChanged("ScreenHeight");
			}
		}

		[DataMember]
		public double ScreenWidth
		{
			get
			{
				return _ScreenWidth;
			}
			set
			{
				// The width must lie between 512 and 4092 inclusive.
				if (value < 512 || value > 4092)
				{
					return;
				}
				if (_ScreenWidth == value)
				{
					return;
				}
				_ScreenWidth = value;
				NotifyPropertyChanged("ScreenWidth");
			}
		}

		/// <summary>
		/// Uses the same helper as Serialize, so ToString returns the JSON form that the state
		/// manager stores.
		/// </summary>
		public override string ToString()
		{
			return Serialize(this);
		}
	}
}
