/*
 * Holds one set of pad display and behaviour settings as a change-notifying object that
 * round-trips through JSON. Every property follows the same pattern: the setter compares the new
 * value with its backing field and, only when they differ, stores it and raises
 * NotifyPropertyChanged with the property's name as a string literal, so renaming a property means
 * updating that literal too. Deserialize and CreateDefault both hand back a usable instance,
 * falling back on a freshly constructed one whose initializers set four visibility flags to true
 * and PadTheme to "Unspecified". Serialize and ToString produce the same JSON through
 * ObjectHelper.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects.Pad
{
	[DataContract]
	public class PadAppearanceConfig : BaseObject
	{
		private string _Name;
		/// <summary>
		/// Nullable so a size can be left unset, unlike _KeyboardStyle, which always holds an enum
		/// value and starts at that enum's zero value.
		/// </summary>
		private double? _CartHeightPercent;
		private double? _CartRowHeight;
		private double? _CartFontSize;
		private double? _ProductPageRowHeight;
		private double? _ProductPageButtonWidth;
		private double? _ProductItemRowHeight;
		private EPadKeyboardStyle _KeyboardStyle;
		private double? _ActionRowHeight;
		private double? _ProductItemFontSize;
		/// <summary>
		/// Nullable, unlike _KeyboardStyle; EffectiveProductKeyboardStyle reads this field directly
		/// to pick the product page keyboard.
		/// </summary>
		private EPadKeyboardStyle? _ProductKeyboardStyle;
		private bool _HideKeyboardImages;
		/// <summary>
		/// The three lists have no initializer, so on a new instance Functions, PaymentTypeCodes
		/// and SalesTypeCodes are null and callers must handle that.
		/// </summary>
		private List<PadFunctionConfig> _Functions;
		private EPadUserLoginMode _UserLoginMode;
		private EPadPendingViewModes _PendingViewModes;
		private List<string> _PaymentTypeCodes;
		private List<string> _SalesTypeCodes;
		private int? _CompletedCountdownInS;

		/// <summary>
		/// These four flags start true, while every other bool field starts false.
		/// </summary>
		private bool _IsSalesOrderSplitVisible = true;
		private bool _IsSalesOrderPaymentSplitVisible = true;
		private bool _IsPrintProofVisible = true;
		private bool _IsAddNewSalesOrderVisible = true;
		private EMapStrictMode _MapStrictMode;
		private bool _IsMapFirst;
		private int _DefaultSalesLocationIndex;
		private bool _ShowDrawingMapFirst;
		private bool _IsConfigProtected;
		private ESetMode _SetMode;
		private EAdjectiveMode _AdjectiveMode;
		/// <summary>
		/// A new instance reports "Unspecified" rather than null; setting null afterwards is a real
		/// change and raises a notification.
		/// </summary>
		private string _PadTheme = "Unspecified";
		private string _PadBlobCode;

		/// <summary>
		/// Gives the same state as the fallback in Deserialize: only the field initializers apply.
		/// </summary>
		public static PadAppearanceConfig CreateDefault()
		{
			return new PadAppearanceConfig();
		}

		public static PadAppearanceConfig Deserialize(string dataInJson)
		{
			// A null or empty string skips the helper entirely, so Deserialize("") returns a fresh
			// default without reaching ObjectHelper.
			var padAppearanceConfig = string.IsNullOrEmpty(dataInJson) ? null : ObjectHelper.DeserializeObject<PadAppearanceConfig>(dataInJson);
			// Covers the case where the helper yields null, so whenever this method returns, it
			// returns an instance.
			if (padAppearanceConfig == null)
			{
				padAppearanceConfig = new PadAppearanceConfig();
			}

			return padAppearanceConfig;
		}

		/// <summary>
		/// Delegates straight to ObjectHelper with no handling of its own; ToString uses this same
		/// path.
		/// </summary>
		public static string Serialize(PadAppearanceConfig data)
		{
			return ObjectHelper.SerializeObject(data);
		}

		[DataMember]
		public string Name
		{
			get { return _Name; }
			set
			{
				// Skipping equal values keeps repeated assignments, such as setting Name to its
				// current text, from raising PropertyChanged again; strings compare by value here.
				if (_Name != value)
				{
					_Name = value;
					NotifyPropertyChanged("Name");
				}
			}
		}

		[DataMember]
		public double? CartHeightPercent
		{
			get { return _CartHeightPercent; }
			set
			{
				// Lifted comparison on double?: null to 12.5 raises a notification, while null to
				// null and 12.5 to 12.5 do not.
				if (_CartHeightPercent != value)
				{
					_CartHeightPercent = value;
					NotifyPropertyChanged("CartHeightPercent");
				}
			}
		}

		[DataMember]
		public double? CartRowHeight
		{
			get { return _CartRowHeight; }
			set
			{
				if (_CartRowHeight != value)
				{
					_CartRowHeight = value;
					NotifyPropertyChanged("CartRowHeight");
				}
			}
		}

		[DataMember]
		public double? CartFontSize
		{
			get { return _CartFontSize; }
			set
			{
				if (_CartFontSize != value)
				{
					_CartFontSize = value;
					NotifyPropertyChanged("CartFontSize");
				}
			}
		}

		[DataMember]
		public double? ProductPageRowHeight
		{
			get { return _ProductPageRowHeight; }
			set
			{
				if (_ProductPageRowHeight != value)
				{
					_ProductPageRowHeight = value;
					NotifyPropertyChanged("ProductPageRowHeight");
				}
			}
		}

		[DataMember]
		public double? ProductPageButtonWidth
		{
			get { return _ProductPageButtonWidth; }
			set
			{
				if (_ProductPageButtonWidth != value)
				{
					_ProductPageButtonWidth = value;
					NotifyPropertyChanged("ProductPageButtonWidth");
				}
			}
		}

		[DataMember]
		public double? ProductItemRowHeight
		{
			get { return _ProductItemRowHeight; }
			set
			{
				if (_ProductItemRowHeight != value)
				{
					_ProductItemRowHeight = value;
					NotifyPropertyChanged("ProductItemRowHeight");
				}
			}
		}

		[DataMember]
		public EPadKeyboardStyle KeyboardStyle
		{
			get { return _KeyboardStyle; }
			set
			{
				if (_KeyboardStyle != value)
				{
					_KeyboardStyle = value;
					NotifyPropertyChanged("KeyboardStyle");
				}
			}
		}

		[DataMember]
		public double? ActionRowHeight
		{
			get { return _ActionRowHeight; }
			set
			{
				if (_ActionRowHeight != value)
				{
					_ActionRowHeight = value;
					NotifyPropertyChanged("ActionRowHeight");
				}
			}
		}

		[DataMember]
		public double? ProductItemFontSize
		{
			get { return _ProductItemFontSize; }
			set
			{
				if (_ProductItemFontSize != value)
				{
					_ProductItemFontSize = value;
					NotifyPropertyChanged("ProductItemFontSize");
				}
			}
		}

		[DataMember]
		public EPadKeyboardStyle? ProductKeyboardStyle
		{
			get { return _ProductKeyboardStyle; }
			set
			{
				// Lifted comparison on a nullable enum, so clearing the style to null counts as a
				// change. Only "ProductKeyboardStyle" is raised, not
				// EffectiveProductKeyboardStyle, even though that derived value can change with
				// it.
				if (_ProductKeyboardStyle != value)
				{
					_ProductKeyboardStyle = value;
					NotifyPropertyChanged("ProductKeyboardStyle");
				}
			}
		}

		/// <summary>
		/// Keyboard style used on the product page: Flow when the product keyboard style is set to Flow, Pad otherwise (including when it is not set).
		/// </summary>
		public EPadKeyboardStyle EffectiveProductKeyboardStyle => _ProductKeyboardStyle == EPadKeyboardStyle.Flow ? EPadKeyboardStyle.Flow : EPadKeyboardStyle.Pad;

		[DataMember]
		public bool HideKeyboardImages
		{
			get { return _HideKeyboardImages; }
			set
			{
				if (_HideKeyboardImages != value)
				{
					_HideKeyboardImages = value;
					NotifyPropertyChanged("HideKeyboardImages");
				}
			}
		}

		[DataMember]
		public List<PadFunctionConfig> Functions
		{
			get { return _Functions; }
			set
			{
				// List equality is by reference: mutating the current list in place, or assigning
				// the same instance back, raises no notification; only a different list instance
				// or null does.
				if (_Functions != value)
				{
					_Functions = value;
					NotifyPropertyChanged("Functions");
				}
			}
		}

		[DataMember]
		public EPadUserLoginMode UserLoginMode
		{
			get { return _UserLoginMode; }
			set
			{
				if (_UserLoginMode != value)
				{
					_UserLoginMode = value;
					NotifyPropertyChanged("UserLoginMode");
				}
			}
		}

		[DataMember]
		public EPadPendingViewModes PendingViewModes
		{
			get { return _PendingViewModes; }
			set
			{
				if (_PendingViewModes != value)
				{
					_PendingViewModes = value;
					NotifyPropertyChanged("PendingViewModes");
				}
			}
		}

		[DataMember]
		public List<string> PaymentTypeCodes
		{
			get { return _PaymentTypeCodes; }
			set
			{
				if (_PaymentTypeCodes != value)
				{
					_PaymentTypeCodes = value;
					NotifyPropertyChanged("PaymentTypeCodes");
				}
			}
		}

		[DataMember]
		public List<string> SalesTypeCodes
		{
			get { return _SalesTypeCodes; }
			set
			{
				if (_SalesTypeCodes != value)
				{
					_SalesTypeCodes = value;
					NotifyPropertyChanged("SalesTypeCodes");
				}
			}
		}

		[DataMember]
		public int? CompletedCountdownInS
		{
			get { return _CompletedCountdownInS; }
			set
			{
				// No range check; zero or negative counts are stored as given.
				if (_CompletedCountdownInS != value)
				{
					_CompletedCountdownInS = value;
					NotifyPropertyChanged("CompletedCountdownInS");
				}
			}
		}

		[DataMember]
		public bool IsSalesOrderSplitVisible
		{
			get { return _IsSalesOrderSplitVisible; }
			set
			{
				if (_IsSalesOrderSplitVisible != value)
				{
					_IsSalesOrderSplitVisible = value;
					NotifyPropertyChanged("IsSalesOrderSplitVisible");
				}
			}
		}

		[DataMember]
		public bool IsSalesOrderPaymentSplitVisible
		{
			get { return _IsSalesOrderPaymentSplitVisible; }
			set
			{
				if (_IsSalesOrderPaymentSplitVisible != value)
				{
					_IsSalesOrderPaymentSplitVisible = value;
					NotifyPropertyChanged("IsSalesOrderPaymentSplitVisible");
				}
			}
		}

		[DataMember]
		public bool IsPrintProofVisible
		{
			get { return _IsPrintProofVisible; }
			set
			{
				if (_IsPrintProofVisible != value)
				{
					_IsPrintProofVisible = value;
					NotifyPropertyChanged("IsPrintProofVisible");
				}
			}
		}

		[DataMember]
		public bool IsAddNewSalesOrderVisible
		{
			get { return _IsAddNewSalesOrderVisible; }
			set
			{
				if (_IsAddNewSalesOrderVisible != value)
				{
					_IsAddNewSalesOrderVisible = value;
					NotifyPropertyChanged("IsAddNewSalesOrderVisible");
				}
			}
		}
		[DataMember]
		public EMapStrictMode MapStrictMode
		{
			get { return _MapStrictMode; }
			set
			{
				if (_MapStrictMode != value)
				{
					_MapStrictMode = value;
					NotifyPropertyChanged("MapStrictMode");
				}
			}
		}
		[DataMember]
		public bool IsMapFirst
		{
			get { return _IsMapFirst; }
			set
			{
				if (_IsMapFirst != value)
				{
					_IsMapFirst = value;
					NotifyPropertyChanged("IsMapFirst");
				}
			}
		}
		[DataMember]
		public int DefaultSalesLocationIndex
		{
			get { return _DefaultSalesLocationIndex; }
			set
			{
				// Any int is accepted, including negative values; nothing in this class checks it
				// against a list of sales locations.
				if (_DefaultSalesLocationIndex != value)
				{
					_DefaultSalesLocationIndex = value;
					NotifyPropertyChanged("DefaultSalesLocationIndex");
				}
			}
		}
		[DataMember]
		public bool ShowDrawingMapFirst
		{
			get { return _ShowDrawingMapFirst; }
			set
			{
				if (_ShowDrawingMapFirst != value)
				{
					_ShowDrawingMapFirst = value;
					NotifyPropertyChanged("ShowDrawingMapFirst");
				}
			}
		}
		[DataMember]
		public bool IsConfigProtected
		{
			get { return _IsConfigProtected; }
			set
			{
				if (_IsConfigProtected != value)
				{
					_IsConfigProtected = value;
					NotifyPropertyChanged("IsConfigProtected");
				}
			}
		}
		[DataMember]
		public ESetMode SetMode
		{
			get { return _SetMode; }
			set
			{
				if (_SetMode != value)
				{
					_SetMode = value;
					NotifyPropertyChanged("SetMode");
				}
			}
		}

		[DataMember]
		public EAdjectiveMode AdjectiveMode
		{
			get { return _AdjectiveMode; }
			set
			{
				if (_AdjectiveMode != value)
				{
					_AdjectiveMode = value;
					NotifyPropertyChanged("AdjectiveMode");
				}
			}
		}

		/// <summary>
		/// Theme used by the pad; 'Unspecified' by default.
		/// </summary>
		[DataMember]
		public string PadTheme
		{
			get { return _PadTheme; }
			set
			{
				if (_PadTheme != value)
				{
					_PadTheme = value;
					NotifyPropertyChanged("PadTheme");
				}
			}
		}

		[DataMember]
		public string PadBlobCode
		{
			get { return _PadBlobCode; }
			set
			{
				if (_PadBlobCode != value)
				{
					_PadBlobCode = value;
					NotifyPropertyChanged("PadBlobCode");
				}
			}
		}

        /// <summary>
        /// Returns the full JSON form, so logging or debugging output shows every serialized
        /// setting rather than the type name.
        /// </summary>
        public override string ToString()
        {
            return PadAppearanceConfig.Serialize(this);
        }
    }
}
