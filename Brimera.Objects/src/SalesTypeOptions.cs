/*
 * Gathers settings keyed by sales type code (visibility flags, an open-order time limit, a
 * post-print action, preparation-date and location flags, product page kinds, special offer set
 * and grouping modes) into one DataContract object that round-trips through JSON via ObjectHelper.
 * Every DataMember setter calls NotifyPropertyChanged only when the value changes. A few derived
 * properties without DataMember read the stored ones, and the setters of
 * AfterPrintSalesOrderActionValue, ComputeSpecialOfferSetAlgo, SetMode and AdjectiveMode also
 * notify the derived name. GetProductPagesType and SetProductPagesType map a sales type code onto
 * one of the eight page properties.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesTypeOptions : BaseObject
    {
        /// <summary>
        /// These are the backing fields for the DataMember properties below; any not set in the
        /// constructor or by an initializer starts at the C# default (false, 0 or null).
        /// </summary>
        bool _IsPrintSpeedProofVisible;
        bool _IsTipVisible;
        bool _IsGuestCountVisible;
        bool _IsHealthStatusVisibleToAll;
        bool _IsTechAdminList;
        /// <summary>
        /// These are the bounds and fallback for LongOpenSalesOrderMinutes: valid values run from 1
        /// to 1440 inclusive, and AppliedLongOpenSalesOrderMinutes replaces anything outside that
        /// range with 60.
        /// </summary>
        public const int DefaultLongOpenSalesOrderMinutes = 60;
        public const int MinLongOpenSalesOrderMinutes = 1;
        public const int MaxLongOpenSalesOrderMinutes = 1440;
        int _LongOpenSalesOrderMinutes;
        bool _SalesOrderDetailDistinct;
        bool _IsLineMode;
        bool _QuitAfterPrintSalesOrder;
        bool _CashInAfterPrintSalesOrder;
        /// <summary>
        /// Null means no explicit action was stored, which makes AfterPrintSalesOrderAction fall
        /// back on QuitAfterPrintSalesOrder.
        /// </summary>
        int? _AfterPrintSalesOrderActionValue;
        bool _SetNameToSalesOrder;
        int _AutoValidAfterMonneyBackZeroInS;
        /// <summary>
        /// This is the only field with an initializer: it starts at 180, while
        /// AutoValidAfterMonneyBackZeroInS is set to 30 by the constructor.
        /// </summary>
        int _AutoValidAfterMonneyBackInS = 180;
        bool _EMP_PreparationDateRequired;
        bool _LIV_PreparationDateRequired;
        bool _SP_PreparationDateRequired;
        bool _EMP_PrintNoteAfterRequest;
        bool _LIV_PrintNoteAfterRequest;
        int _SP_ProductPages;
        int _EMP_ProductPages;
        int _LIV_ProductPages;
        int _BAR_ProductPages;
        bool _DIR_IsLocationRequired;
        bool _EMP_IsLocationRequired;
        bool _SP_IsLocationRequired;
        bool _LIV_IsLocationRequired;
        bool _BAR_IsLocationRequired;
        bool _TER_IsLocationRequired;
        int _DIR_ProductPages;
        int _LIM_ProductPages;
        int _TER_ProductPages;
        int _UBE_ProductPages;
        bool _ComputeSpecialOfferSet;
        bool _UseLessExpensive;
        int _ComputeSpecialOfferSetAlgo;
        /// <summary>
        /// IsSpecialOfferSetOptimal reports true when ComputeSpecialOfferSetAlgo equals this value.
        /// </summary>
        public const int OptimalSpecialOfferSetAlgo = 6;
        bool _SpecialOfferSetTaxProrata;
        /// <summary>
        /// SetMode and AdjectiveMode are plain ints read through IsSetModeGrouped and
        /// IsAdjectiveModeGrouped, where 1 means grouped.
        /// </summary>
        int _SetMode;
        int _AdjectiveMode;

        /// <summary>
        /// Sets the non-zero defaults: guest count and health status visible, LIV preparation date
        /// required, a 60-minute long-open threshold and 30 for AutoValidAfterMonneyBackZeroInS.
        /// The explicit false assignments match the C# defaults. AutoValidAfterMonneyBackZeroInS
        /// goes through its setter, so NotifyPropertyChanged runs during construction.
        /// SalesOrderDetailDistinct also uses its setter, but false equals the field's default, so
        /// it notifies nothing.
        /// </summary>
        public SalesTypeOptions()
        {
            this.SalesOrderDetailDistinct = false;
            this._LIV_PreparationDateRequired = true;
            this._EMP_PreparationDateRequired = false;
            this.AutoValidAfterMonneyBackZeroInS = 30;
            this._IsPrintSpeedProofVisible = false;
            this._IsGuestCountVisible = true;
            this._IsHealthStatusVisibleToAll = true;
            this._LongOpenSalesOrderMinutes = SalesTypeOptions.DefaultLongOpenSalesOrderMinutes;
            this._CashInAfterPrintSalesOrder = false;
        }

        public static SalesTypeOptions Deserialize(string dataInJson)
        {
            // Null or empty input returns a constructor-built instance, so the constructor
            // defaults apply.
            if (!string.IsNullOrEmpty(dataInJson))
            {
                return ObjectHelper.DeserializeObject<SalesTypeOptions>(dataInJson, true);
            }
            return new SalesTypeOptions();
        }

        public static string Serialize(SalesTypeOptions data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        #region Properties

        [DataMember]
        public bool IsPrintSpeedProofVisible
        {
            get
            {
                return _IsPrintSpeedProofVisible;
            }
            set
            {
                // Every DataMember setter in this class follows this pattern: compare with the
                // stored value, and only on a change store it and call NotifyPropertyChanged with
                // the name as a string literal, which must be kept equal to the property name when
                // renaming.
                if (_IsPrintSpeedProofVisible != value)
                {
                    _IsPrintSpeedProofVisible = value;
                    NotifyPropertyChanged("IsPrintSpeedProofVisible");
                }
            }
        }

        /// <summary>
        /// Starts false, unlike IsGuestCountVisible and IsHealthStatusVisibleToAll, which the
        /// constructor sets to true.
        /// </summary>
        [DataMember]
        public bool IsTipVisible
        {
            get
            {
                return _IsTipVisible;
            }
            set
            {
                if (_IsTipVisible != value)
                {
                    _IsTipVisible = value;
                    NotifyPropertyChanged("IsTipVisible");
                }
            }
        }

        [DataMember]
        public bool IsGuestCountVisible
        {
            get
            {
                return _IsGuestCountVisible;
            }
            set
            {
                if (_IsGuestCountVisible != value)
                {
                    _IsGuestCountVisible = value;
                    NotifyPropertyChanged("IsGuestCountVisible");
                }
            }
        }

        [DataMember]
        public bool IsHealthStatusVisibleToAll
        {
            get
            {
                return _IsHealthStatusVisibleToAll;
            }
            set
            {
                if (_IsHealthStatusVisibleToAll != value)
                {
                    _IsHealthStatusVisibleToAll = value;
                    NotifyPropertyChanged("IsHealthStatusVisibleToAll");
                }
            }
        }

        [DataMember]
        public bool IsTechAdminList
        {
            get
            {
                return _IsTechAdminList;
            }
            set
            {
                if (_IsTechAdminList != value)
                {
                    _IsTechAdminList = value;
                    NotifyPropertyChanged("IsTechAdminList");
                }
            }
        }

        /// <summary>
        /// A double argument accepts fractional values as well, and the int property converts
        /// implicitly. Both bounds are inclusive: 1 and 1440 pass, while 0 and 1441 fail.
        /// </summary>
        public static bool IsValidLongOpenSalesOrderMinutes(double minutes)
        {
            return minutes >= SalesTypeOptions.MinLongOpenSalesOrderMinutes && minutes <= SalesTypeOptions.MaxLongOpenSalesOrderMinutes;
        }

        /// <summary>
        /// This property is derived and not serialized: it returns the stored minutes when they are
        /// in range, otherwise the 60-minute default. Example: a stored 0 gives 60, 90 gives 90,
        /// and 2000 gives 60. Setting LongOpenSalesOrderMinutes notifies only its own name, not
        /// this one.
        /// </summary>
        public int AppliedLongOpenSalesOrderMinutes
        {
            get
            {
                if (!SalesTypeOptions.IsValidLongOpenSalesOrderMinutes(LongOpenSalesOrderMinutes))
                {
                    return SalesTypeOptions.DefaultLongOpenSalesOrderMinutes;
                }
                return LongOpenSalesOrderMinutes;
            }
        }

        /// <summary>
        /// This is the raw stored value with no range check; read AppliedLongOpenSalesOrderMinutes
        /// when an in-range value is needed.
        /// </summary>
        [DataMember]
        public int LongOpenSalesOrderMinutes
        {
            get
            {
                return _LongOpenSalesOrderMinutes;
            }
            set
            {
                if (_LongOpenSalesOrderMinutes != value)
                {
                    _LongOpenSalesOrderMinutes = value;
                    NotifyPropertyChanged("LongOpenSalesOrderMinutes");
                }
            }
        }

        [DataMember]
        public bool SalesOrderDetailDistinct
        {
            get
            {
                return _SalesOrderDetailDistinct;
            }
            set
            {
                if (_SalesOrderDetailDistinct != value)
                {
                    _SalesOrderDetailDistinct = value;
                    NotifyPropertyChanged("SalesOrderDetailDistinct");
                }
            }
        }

        [DataMember]
        public bool IsLineMode
        {
            get
            {
                return _IsLineMode;
            }
            set
            {
                if (_IsLineMode != value)
                {
                    _IsLineMode = value;
                    NotifyPropertyChanged("IsLineMode");
                }
            }
        }

        /// <summary>
        /// AfterPrintSalesOrderAction consults this flag only while AfterPrintSalesOrderActionValue
        /// is null.
        /// </summary>
        [DataMember]
        public bool QuitAfterPrintSalesOrder
        {
            get
            {
                return _QuitAfterPrintSalesOrder;
            }
            set
            {
                if (_QuitAfterPrintSalesOrder != value)
                {
                    _QuitAfterPrintSalesOrder = value;
                    NotifyPropertyChanged("QuitAfterPrintSalesOrder");
                }
            }
        }

        /// <summary>
        /// Starts false through the constructor and is stored independently of
        /// AfterPrintSalesOrderAction.
        /// </summary>
        [DataMember]
        public bool CashInAfterPrintSalesOrder
        {
            get
            {
                return _CashInAfterPrintSalesOrder;
            }
            set
            {
                if (_CashInAfterPrintSalesOrder != value)
                {
                    _CashInAfterPrintSalesOrder = value;
                    NotifyPropertyChanged("CashInAfterPrintSalesOrder");
                }
            }
        }

        /// <summary>
        /// Holds the enum as an int; the setter notifies both this name and
        /// AfterPrintSalesOrderAction because the latter is computed from it.
        /// </summary>
        [DataMember]
        public int? AfterPrintSalesOrderActionValue
        {
            get
            {
                return _AfterPrintSalesOrderActionValue;
            }
            set
            {
                if (_AfterPrintSalesOrderActionValue != value)
                {
                    _AfterPrintSalesOrderActionValue = value;
                    NotifyPropertyChanged("AfterPrintSalesOrderActionValue");
                    NotifyPropertyChanged("AfterPrintSalesOrderAction");
                }
            }
        }

        /// <summary>
        /// Not a DataMember. When no value is stored, QuitAfterPrintSalesOrder true gives Quit and
        /// false gives Nothing. Once a value is stored it is cast back to the enum and the bool is
        /// no longer consulted. Setting this property stores the int, so the stored value takes
        /// over from then on.
        /// </summary>
        public EAfterPrintSalesOrderAction AfterPrintSalesOrderAction
        {
            get
            {
                if (AfterPrintSalesOrderActionValue == null)
                {
                    return QuitAfterPrintSalesOrder ? EAfterPrintSalesOrderAction.Quit : EAfterPrintSalesOrderAction.Nothing;
                }
                else
                {
                    // There is no range check: any stored int is cast to the enum, including
                    // numbers with no named member.
                    return (EAfterPrintSalesOrderAction)AfterPrintSalesOrderActionValue.Value;
                }
            }
            set
            {
                AfterPrintSalesOrderActionValue = (int)value;
            }
        }

        [DataMember]
        public bool SetNameToSalesOrder
        {
            get
            {
                return _SetNameToSalesOrder;
            }
            set
            {
                if (_SetNameToSalesOrder != value)
                {
                    _SetNameToSalesOrder = value;
                    NotifyPropertyChanged("SetNameToSalesOrder");
                }
            }
        }

        [DataMember]
        public int AutoValidAfterMonneyBackZeroInS
        {
            get
            {
                return _AutoValidAfterMonneyBackZeroInS;
            }
            set
            {
                if (_AutoValidAfterMonneyBackZeroInS != value)
                {
                    _AutoValidAfterMonneyBackZeroInS = value;
                    NotifyPropertyChanged("AutoValidAfterMonneyBackZeroInS");
                }
            }
        }

        /// <summary>
        /// The constructor does not touch this property; its 180 comes from the field initializer,
        /// which runs before the constructor body.
        /// </summary>
        [DataMember]
        public int AutoValidAfterMonneyBackInS
        {
            get
            {
                return _AutoValidAfterMonneyBackInS;
            }
            set
            {
                if (_AutoValidAfterMonneyBackInS != value)
                {
                    _AutoValidAfterMonneyBackInS = value;
                    NotifyPropertyChanged("AutoValidAfterMonneyBackInS");
                }
            }
        }

        /// <summary>
        /// There is one flag per prefix, and only LIV starts true, set in the constructor. This
        /// class offers no lookup by sales type code for these flags.
        /// </summary>
        [DataMember]
        public bool EMP_PreparationDateRequired
        {
            get
            {
                return _EMP_PreparationDateRequired;
            }
            set
            {
                if (_EMP_PreparationDateRequired != value)
                {
                    _EMP_PreparationDateRequired = value;
                    NotifyPropertyChanged("EMP_PreparationDateRequired");
                }
            }
        }

        [DataMember]
        public bool LIV_PreparationDateRequired
        {
            get
            {
                return _LIV_PreparationDateRequired;
            }
            set
            {
                if (_LIV_PreparationDateRequired != value)
                {
                    _LIV_PreparationDateRequired = value;
                    NotifyPropertyChanged("LIV_PreparationDateRequired");
                }
            }
        }

        [DataMember]
        public bool SP_PreparationDateRequired
        {
            get
            {
                return _SP_PreparationDateRequired;
            }
            set
            {
                if (_SP_PreparationDateRequired != value)
                {
                    _SP_PreparationDateRequired = value;
                    NotifyPropertyChanged("SP_PreparationDateRequired");
                }
            }
        }

        [DataMember]
        public bool EMP_PrintNoteAfterRequest
        {
            get
            {
                return _EMP_PrintNoteAfterRequest;
            }
            set
            {
                if (_EMP_PrintNoteAfterRequest != value)
                {
                    _EMP_PrintNoteAfterRequest = value;
                    NotifyPropertyChanged("EMP_PrintNoteAfterRequest");
                }
            }
        }

        [DataMember]
        public bool LIV_PrintNoteAfterRequest
        {
            get
            {
                return _LIV_PrintNoteAfterRequest;
            }
            set
            {
                if (_LIV_PrintNoteAfterRequest != value)
                {
                    _LIV_PrintNoteAfterRequest = value;
                    NotifyPropertyChanged("LIV_PrintNoteAfterRequest");
                }
            }
        }

        /// <summary>
        /// The ProductPages values are ints holding an EProductPageType cast by
        /// SetProductPagesType. All start at 0, and GetProductPagesTypeByCode also returns 0 for
        /// unknown codes, so a 0 result does not say which case applied.
        /// </summary>
        [DataMember]
        public int SP_ProductPages
        {
            get
            {
                return _SP_ProductPages;
            }
            set
            {
                if (_SP_ProductPages != value)
                {
                    _SP_ProductPages = value;
                    NotifyPropertyChanged("SP_ProductPages");
                }
            }
        }

        [DataMember]
        public int EMP_ProductPages
        {
            get
            {
                return _EMP_ProductPages;
            }
            set
            {
                if (_EMP_ProductPages != value)
                {
                    _EMP_ProductPages = value;
                    NotifyPropertyChanged("EMP_ProductPages");
                }
            }
        }

        [DataMember]
        public int LIV_ProductPages
        {
            get
            {
                return _LIV_ProductPages;
            }
            set
            {
                if (_LIV_ProductPages != value)
                {
                    _LIV_ProductPages = value;
                    NotifyPropertyChanged("LIV_ProductPages");
                }
            }
        }

        [DataMember]
        public int BAR_ProductPages
        {
            get
            {
                return _BAR_ProductPages;
            }
            set
            {
                if (_BAR_ProductPages != value)
                {
                    _BAR_ProductPages = value;
                    NotifyPropertyChanged("BAR_ProductPages");
                }
            }
        }

        /// <summary>
        /// There are six location flags, using the page prefixes except LIM and UBE. All start
        /// false and have no code-based lookup here.
        /// </summary>
        [DataMember]
        public bool DIR_IsLocationRequired
        {
            get
            {
                return _DIR_IsLocationRequired;
            }
            set
            {
                if (_DIR_IsLocationRequired != value)
                {
                    _DIR_IsLocationRequired = value;
                    NotifyPropertyChanged("DIR_IsLocationRequired");
                }
            }
        }

        [DataMember]
        public bool EMP_IsLocationRequired
        {
            get
            {
                return _EMP_IsLocationRequired;
            }
            set
            {
                if (_EMP_IsLocationRequired != value)
                {
                    _EMP_IsLocationRequired = value;
                    NotifyPropertyChanged("EMP_IsLocationRequired");
                }
            }
        }

        [DataMember]
        public bool SP_IsLocationRequired
        {
            get
            {
                return _SP_IsLocationRequired;
            }
            set
            {
                if (_SP_IsLocationRequired != value)
                {
                    _SP_IsLocationRequired = value;
                    NotifyPropertyChanged("SP_IsLocationRequired");
                }
            }
        }

        [DataMember]
        public bool LIV_IsLocationRequired
        {
            get
            {
                return _LIV_IsLocationRequired;
            }
            set
            {
                if (_LIV_IsLocationRequired != value)
                {
                    _LIV_IsLocationRequired = value;
                    NotifyPropertyChanged("LIV_IsLocationRequired");
                }
            }
        }

        [DataMember]
        public bool BAR_IsLocationRequired
        {
            get
            {
                return _BAR_IsLocationRequired;
            }
            set
            {
                if (_BAR_IsLocationRequired != value)
                {
                    _BAR_IsLocationRequired = value;
                    NotifyPropertyChanged("BAR_IsLocationRequired");
                }
            }
        }

        [DataMember]
        public bool TER_IsLocationRequired
        {
            get
            {
                return _TER_IsLocationRequired;
            }
            set
            {
                if (_TER_IsLocationRequired != value)
                {
                    _TER_IsLocationRequired = value;
                    NotifyPropertyChanged("TER_IsLocationRequired");
                }
            }
        }

        [DataMember]
        public int DIR_ProductPages
        {
            get
            {
                return _DIR_ProductPages;
            }
            set
            {
                if (_DIR_ProductPages != value)
                {
                    _DIR_ProductPages = value;
                    NotifyPropertyChanged("DIR_ProductPages");
                }
            }
        }

        [DataMember]
        public int LIM_ProductPages
        {
            get
            {
                return _LIM_ProductPages;
            }
            set
            {
                if (_LIM_ProductPages != value)
                {
                    _LIM_ProductPages = value;
                    NotifyPropertyChanged("LIM_ProductPages");
                }
            }
        }

        [DataMember]
        public int TER_ProductPages
        {
            get
            {
                return _TER_ProductPages;
            }
            set
            {
                if (_TER_ProductPages != value)
                {
                    _TER_ProductPages = value;
                    NotifyPropertyChanged("TER_ProductPages");
                }
            }

        }

        /// <summary>
        /// This property is reached through a sales type code that differs from its prefix; see
        /// GetProductPagesTypeByCode.
        /// </summary>
        [DataMember]
        public int UBE_ProductPages
        {
            get
            {
                return _UBE_ProductPages;
            }
            set
            {
                if (_UBE_ProductPages != value)
                {
                    _UBE_ProductPages = value;
                    NotifyPropertyChanged("UBE_ProductPages");
                }
            }
        }

        /// <summary>
        /// Stored independently of ComputeSpecialOfferSetAlgo; nothing in this class makes one
        /// depend on the other.
        /// </summary>
        [DataMember]
        public bool ComputeSpecialOfferSet
        {
            get
            {
                return _ComputeSpecialOfferSet;
            }
            set
            {
                if (_ComputeSpecialOfferSet != value)
                {
                    _ComputeSpecialOfferSet = value;
                    NotifyPropertyChanged("ComputeSpecialOfferSet");
                }
            }
        }

        [DataMember]
        public bool UseLessExpensive
        {
            get
            {
                return _UseLessExpensive;
            }
            set
            {
                if (_UseLessExpensive != value)
                {
                    _UseLessExpensive = value;
                    NotifyPropertyChanged("UseLessExpensive");
                }
            }
        }

        /// <summary>
        /// The setter also notifies IsSpecialOfferSetOptimal, which is computed from this value.
        /// </summary>
        [DataMember]
        public int ComputeSpecialOfferSetAlgo
        {
            get
            {
                return _ComputeSpecialOfferSetAlgo;
            }
            set
            {
                if (_ComputeSpecialOfferSetAlgo != value)
                {
                    _ComputeSpecialOfferSetAlgo = value;
                    NotifyPropertyChanged("ComputeSpecialOfferSetAlgo");
                    NotifyPropertyChanged("IsSpecialOfferSetOptimal");
                }
            }
        }

        /// <summary>
        /// Read-only and not serialized: true only when the algorithm number equals
        /// OptimalSpecialOfferSetAlgo. A new instance holds 0, so it starts false.
        /// </summary>
        public bool IsSpecialOfferSetOptimal
        {
            get => this.ComputeSpecialOfferSetAlgo == SalesTypeOptions.OptimalSpecialOfferSetAlgo;
        }

        [DataMember]
        public bool SpecialOfferSetTaxProrata
        {
            get
            {
                return _SpecialOfferSetTaxProrata;
            }
            set
            {
                if (_SpecialOfferSetTaxProrata != value)
                {
                    _SpecialOfferSetTaxProrata = value;
                    NotifyPropertyChanged("SpecialOfferSetTaxProrata");
                }
            }
        }

        #region

        /// <summary>
        /// A non-null Kb on the sales type takes precedence over the per-code setting; otherwise
        /// the lookup uses salesType.Code.
        /// </summary>
        public int GetProductPagesType(SalesType salesType)
        {
            if (salesType.Kb != null)
            {
                return salesType.Kb.Value;
            }
            return GetProductPagesTypeByCode(salesType.Code);
        }

        /// <summary>
        /// Compares exactly and case-sensitively against eight codes, in order; any other code,
        /// including null or a different casing, returns 0. The last code contains a space and maps
        /// to UBE_ProductPages, the one property whose prefix is not the code itself.
        /// </summary>
        int GetProductPagesTypeByCode(string salesTypeCode)
        {
            if (salesTypeCode == "BAR")
            {
                return BAR_ProductPages;
            }
            if (salesTypeCode == "DIR")
            {
                return DIR_ProductPages;
            }
            if (salesTypeCode == "EMP")
            {
                return EMP_ProductPages;
            }
            if (salesTypeCode == "LIV")
            {
                return LIV_ProductPages;
            }
            if (salesTypeCode == "SP")
            {
                return SP_ProductPages;
            }
            if (salesTypeCode == "LIM")
            {
                return LIM_ProductPages;
            }
            if (salesTypeCode == "TER")
            {
                return TER_ProductPages;
            }
            if (salesTypeCode == "UBER EATS")
            {
                return UBE_ProductPages;
            }


            return 0;
        }

        /// <summary>
        /// Mirrors GetProductPagesTypeByCode with the same eight codes: stores the enum as an int
        /// in the matching property and returns. A null value or an unknown code changes nothing,
        /// silently. Kb is untouched, so GetProductPagesType still returns Kb for sales types that
        /// carry one.
        /// </summary>
        public void SetProductPagesType(string salesTypeCode, EProductPageType? salesTypeProductPages)
        {
            if (salesTypeProductPages != null)
            {
                if (salesTypeCode == "BAR")
                {
                    // Example: BAR with a value whose int is 2 sets BAR_ProductPages to 2, and a
                    // later lookup of BAR by code returns 2.
                    BAR_ProductPages = (int)salesTypeProductPages;
                    return;
                }
                if (salesTypeCode == "DIR")
                {
                    DIR_ProductPages = (int)salesTypeProductPages;
                    return;
                }
                if (salesTypeCode == "EMP")
                {
                    EMP_ProductPages = (int)salesTypeProductPages;
                    return;
                }
                if (salesTypeCode == "LIV")
                {
                    LIV_ProductPages = (int)salesTypeProductPages;
                    return;
                }
                if (salesTypeCode == "SP")
                {
                    SP_ProductPages = (int)salesTypeProductPages;
                    return;
                }
                if (salesTypeCode == "LIM")
                {
                    LIM_ProductPages = (int)salesTypeProductPages;
                    return;
                }
                if (salesTypeCode == "TER")
                {
                    TER_ProductPages = (int)salesTypeProductPages;
                    return;
                }
                if (salesTypeCode == "UBER EATS")
                {
                    UBE_ProductPages = (int)salesTypeProductPages;
                    return;
                }
            }
        }

        #endregion

        /// <summary>
        /// The setter also notifies IsSetModeGrouped, since that flag is read from this number.
        /// </summary>
        [DataMember]
        public int SetMode
        {
            get
            {
                return _SetMode;
            }
            set
            {
                if (_SetMode != value)
                {
                    _SetMode = value;
                    NotifyPropertyChanged("SetMode");
                    NotifyPropertyChanged("IsSetModeGrouped");
                }
            }
        }

        /// <summary>
        /// 1 reads as grouped and any other number as not grouped. Writing true stores 1 and
        /// writing false stores 2, not 0. A new instance (SetMode 0) therefore reads false, yet
        /// setting it to false still changes SetMode from 0 to 2 and notifies.
        /// </summary>
        public bool IsSetModeGrouped
        {
            get => this.SetMode == 1;
            set
            {
                if (value == true)
                {
                    this.SetMode = 1;
                }
                else
                {
                    this.SetMode = 2;
                }
            }
        }

        /// <summary>
        /// The setter also notifies IsAdjectiveModeGrouped.
        /// </summary>
        [DataMember]
        public int AdjectiveMode
        {
            get
            {
                return _AdjectiveMode;
            }
            set
            {
                if (_AdjectiveMode != value)
                {
                    _AdjectiveMode = value;
                    NotifyPropertyChanged("AdjectiveMode");
                    NotifyPropertyChanged("IsAdjectiveModeGrouped");
                }
            }
        }

        /// <summary>
        /// Reads the same way as IsSetModeGrouped, but writing false stores 0 rather than 2, so
        /// false on a new instance leaves AdjectiveMode at 0 and notifies nothing.
        /// </summary>
        public bool IsAdjectiveModeGrouped
        {
            get => this.AdjectiveMode == 1;
            set
            {
                if (value == true)
                {
                    this.AdjectiveMode = 1;
                }
                else
                {
                    this.AdjectiveMode = 0;
                }
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Returns the JSON text that SalesTypeOptionsConfigurationStateManager writes into
        /// OpeConfig.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }

        #endregion Public Methods
    }
}
