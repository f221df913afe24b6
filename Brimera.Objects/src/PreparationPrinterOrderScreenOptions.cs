/*
 * Holds the settings of an order preparation screen and of the preparation tickets it prints, as
 * an object that the static Serialize and Deserialize pair turns into a string and back. Most
 * settings are plain integers, flags or strings behind [DataMember] properties. Their setters skip
 * unchanged values and then call NotifyPropertyChanged, both for themselves and for the names of
 * the typed or read-only views computed from them. Enum-typed properties such as PrintLocations or
 * LineGroupMode only cast to and from the stored integer, so writing through either side ends in
 * the same setter and raises the same notifications. ToString returns the serialized form, and
 * Clone round-trips through it, copying by hand the only stored value that has no DataMember
 * attribute.
 */
using Brimera.Common;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Under data contract serialization only members marked [DataMember] take part. Here each of
    /// those is a property over a private field. Computed views such as MaxStepLocation,
    /// SalesTypeCodesAsList or DetailFontSize, and the runtime-only IsPlanifiedProductionMode,
    /// carry no such mark.
    /// </summary>
    [DataContract]
    public class PreparationPrinterOrderScreenOptions : BaseObject
    {
        #region Specific field by user store
        /// <summary>
        /// These three strings have no initializer and the constructor does not set them, so they
        /// stay null until assigned. SalesTypeCodes holds a comma-separated list that
        /// SalesTypeCodesAsList splits on read.
        /// </summary>
        private string _LabelPrinterIp;
        private string _Name;
        private string _SalesTypeCodes;
        #endregion

        #region Field
        /// <summary>
        /// Print locations are kept as a combined bit set in one integer, read through
        /// PrintLocations, MaxStepLocation and GetFirstSelectedPrintLocation. A new instance starts
        /// with only the KitchenPrinter1 bits set, so one location is selected by default.
        /// </summary>
        private int _PrintLocationValues = (int)EPrintLocation.KitchenPrinter1;
        /// <summary>
        /// Same bit-set encoding as _PrintLocationValues, but it starts at zero with no location
        /// selected.
        /// </summary>
        private int _SyncPrintLocationValues;
        private bool _AllowDragNDrop = true;
        private bool _DisplayCashInStatus = true;
        /// <summary>
        /// Stored as integers and cast to EPrintPreparationLineGroupMode and
        /// EPrintPreparationDocumentGroupMode on read. The line grouping starts at 0 and the
        /// document grouping at 1, whatever members those numbers map to.
        /// </summary>
        private int _LineGroupModeValue;
        private int _DocumentGroupModeValue = 1;
        private bool _IsParentSalesOrderDetailDisplayed;
        private bool _AutoBuzzNotification;
        private bool _IsNotificationPanelVisible;
        private int _NotificationPanelModeValue;
        private bool _IsProductionPanelVisible;
        private int _ProductionPanelModeValue;
        private bool _IsPrintLocationNameVisible;
        /// <summary>
        /// _ActionOnTouchValue is read both as an EPrintPreparationSendStatusAction and as an
        /// ESendStatus, so its number must make sense in both enums. The minimum action starts at
        /// 2.
        /// </summary>
        private int _ActionOnTouchValue;
        private int _ActionOnTouchMinValue = 2;
        private bool _SetToReadyFirst;
        private bool _AutoPrintNotification;
        private bool _PrintLabelOnAction;
        private bool _PrintLabelOnClosingAction;
        private bool _PrintOrderOnClosingAction;
        private int _ActionOnClosingValue;
        private int _TargetTransferPrintLocationValue;
        /// <summary>
        /// Cast to ESendStatus on read, starting at 2.
        /// </summary>
        private int _TargetTransferSendStatusValue = 2;
        /// <summary>
        /// The info, warning and alert delays start at 0, 1 and 2 minutes. The setters accept any
        /// integer and do not keep them in order.
        /// </summary>
        private int _ShowInfoInMin;
        private int _ShowWarnInMin = 1;
        private int _ShowAlertInMin = 2;
        /// <summary>
        /// HorizonInMin feeds DisplayedHorizon. With the default 15 it reads "15 MINUTES".
        /// RefreshStatusesIntervalInS starts at 6.
        /// </summary>
        private int _HorizonInMin = 15;
        private int _RefreshStatusesIntervalInS = 6;
        private bool _PrintInternalCode;
        private bool _PrintLogo;
        private bool _PrintBusinessHeaderOnOrder;
        private bool _PrintSalesOrderInformation = true;
        private bool _PrintCustomerComment = true;
        /// <summary>
        /// This field has no initializer, so it is false until the constructor body sets it to
        /// true; a new instance therefore prints the name by default.
        /// </summary>
        private bool _PrintName;
        private bool _PrintNameBarCode;
        private string _PrintPreparation_Footer;
        private bool _PrintPrintCashInStatus;
        private bool _Behaviour_PrintSyncDetails;
        private bool _Behaviour_ReverseBlock;
        private bool _PrintPreparation_EnableMinHeight;
        private bool _PrintPreparation_IsDetailFontSizeEqualRoot;
        private bool _PrintPreparation_IsSyncItemFontSizeEqualRoot;
        /// <summary>
        /// 42 is set here and again in the constructor, so both places must change together to
        /// alter the default.
        /// </summary>
        private int _PrintPreparation_CPL = 42;
        /// <summary>
        /// Zero is the code that IsNormalPlus_PrintPreparation_FontSize tests for, so a new
        /// instance reports "GRANDE" from PrintPreparation_FontSizeName rather than "NORMAL".
        /// </summary>
        private int _PrintPreparation_FontSize;
        private int _RefreshModeValue;
        private bool _UseStepDisplay;
        private bool _HideReadyAndMore;
        private bool _HidePreparingAndMore;
        private bool _HidePreparedAndMore;
        private bool _HideBeforePrepared;
        private bool _OrderByPlanificationDate;

        #region Panel order
        /// <summary>
        /// Undo starts visible, while history, print level and product category start hidden.
        /// </summary>
        private bool _IsUndoVisible = true;
        private bool _IsHistoryVisible = false;
        private bool _IsPrintLevelVisible = false;
        private bool _IsProductCategoryVisible = false;
        #endregion

        #region CustomScreenSize
        private bool _IsCustomScreenSize = false;
        /// <summary>
        /// These defaults lie inside the ranges the matching setters enforce: height 366–2400,
        /// width 512–4092, header 30–100, font 14–64. They are written straight to the fields, so
        /// the checks never run on them.
        /// </summary>
        private double _ScreenHeight = 768;
        private double _ScreenWidth = 1024;

        private double _LevelHeaderHeight = 30;
        private double _LineFontSize = 18;
        #endregion
        #endregion

        #region Serialization
        /// <summary>
        /// Gives a fully default instance for null or empty text instead of calling the
        /// deserializer, so callers always get an object back for missing settings. Non-empty text
        /// goes to ObjectHelper.DeserializeObject with false as its second argument.
        /// </summary>
        public static PreparationPrinterOrderScreenOptions Deserialize(string dataInJson)
        {
            if (!string.IsNullOrEmpty(dataInJson))
            {
                return ObjectHelper.DeserializeObject<PreparationPrinterOrderScreenOptions>(dataInJson, false);
            }
            return new PreparationPrinterOrderScreenOptions();
        }
        /// <summary>
        /// Counterpart of Deserialize, passing the same false flag to ObjectHelper. ToString and
        /// Clone both build on it.
        /// </summary>
        public static string Serialize(PreparationPrinterOrderScreenOptions data)
        {
            return ObjectHelper.SerializeObject(data, false);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Field initializers run before the base constructor and this body runs after it. The
        /// assignments here reach the fields directly, so they neither raise notifications nor pass
        /// the screen-size range checks. Most repeat the initializer values; only _PrintName
        /// actually changes, from false to true.
        /// </summary>
        public PreparationPrinterOrderScreenOptions() : base()
        {
            _PrintInternalCode = false;
            _PrintName = true;

            _PrintPreparation_EnableMinHeight = false;
            _PrintPreparation_CPL = 42;

            #region CustomScreenSize

            _IsCustomScreenSize = false;
            _ScreenHeight = 768;
            _ScreenWidth = 1024;

            _LevelHeaderHeight = 30;
            _LineFontSize = 18;
            #endregion
            _IsUndoVisible = true;
            _IsHistoryVisible = false;
        }
        #endregion

        #region Specific field by user store
        [DataMember]
        public string LabelPrinterIp
        {
            get
            {
                return _LabelPrinterIp;
            }
            // The same pattern recurs in every [DataMember] setter below: return early when the
            // value is unchanged, otherwise store it and notify. Assigning the current value again
            // therefore raises no notification.
            set
            {
                if (_LabelPrinterIp == value)
                {
                    return;
                }
                _LabelPrinterIp = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                // Written as a != test instead of an early return, which behaves the same. String
                // comparison is by value, so assigning an equal string raises nothing.
                if (_Name != value)
                {
                    _Name = value;
                    NotifyPropertyChanged();
                }
            }
        }

        [DataMember]
        public string SalesTypeCodes
        {
            get
            {
                return _SalesTypeCodes;
            }
            set
            {
                // Also names SalesTypeCodesAsList, because that list is computed from this string
                // on every read and has no field of its own.
                if (_SalesTypeCodes != value)
                {
                    _SalesTypeCodes = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged("SalesTypeCodesAsList");
                }
            }
        }

        /// <summary>
        /// Null, empty or whitespace-only text gives an empty array. Otherwise the text is split on
        /// commas by StringServices.SplitAndTrim. For example, "A, B" reads as the pieces A and B,
        /// after whatever trimming that helper applies.
        /// </summary>
        public string[] SalesTypeCodesAsList
        {
            get
            {
                if (string.IsNullOrWhiteSpace(SalesTypeCodes))
                {
                    return new string[] { };
                }

                return StringServices.SplitAndTrim(',', SalesTypeCodes);
            }
            // Joins with ", " and assigns through SalesTypeCodes, so both notifications fire. An
            // empty array stores "", which reads back as an empty array. A null array makes
            // string.Join throw ArgumentNullException before anything is stored.
            set
            {
                SalesTypeCodes = string.Join(", ", value);
            }
        }
        #endregion

        #region PrintLocation
        [DataMember]
        public int PrintLocationValues
        {
            get
            {
                return _PrintLocationValues;
            }
            // Besides its own name, it notifies PrintLocations and MaxStepLocation, since both are
            // computed from this integer. GetFirstSelectedPrintLocation is a method and gets no
            // notification.
            set
            {
                if (_PrintLocationValues == value)
                {
                    return;
                }

                _PrintLocationValues = value;
                NotifyPropertyChanged();

                NotifyPropertyChanged("PrintLocations");
                NotifyPropertyChanged("MaxStepLocation");
            }
        }
        /// <summary>
        /// A plain cast in both directions. The setter goes through PrintLocationValues, so it gets
        /// that setter's equality check and notifications.
        /// </summary>
        public EPrintLocation PrintLocations
        {
            get
            {
                return (EPrintLocation)_PrintLocationValues;
            }
            set
            {
                PrintLocationValues = (int)value;
            }
        }
        /// <summary>
        /// Tests locations from the last preparation printer down to the first kitchen printer and
        /// returns the first whose bits are all present. With Bar2 and Prepa1 selected this gives
        /// PrepaPrinter1, while GetFirstSelectedPrintLocation, scanning the other way, gives
        /// BarPrinter2.
        /// </summary>
        public EPrintLocation MaxStepLocation
        {
            get
            {
                if ((PrintLocations & EPrintLocation.PrepaPrinter4) == EPrintLocation.PrepaPrinter4)
                {
                    return EPrintLocation.PrepaPrinter4;
                }
                if ((PrintLocations & EPrintLocation.PrepaPrinter3) == EPrintLocation.PrepaPrinter3)
                {
                    return EPrintLocation.PrepaPrinter3;
                }
                if ((PrintLocations & EPrintLocation.PrepaPrinter2) == EPrintLocation.PrepaPrinter2)
                {
                    return EPrintLocation.PrepaPrinter2;
                }
                if ((PrintLocations & EPrintLocation.PrepaPrinter1) == EPrintLocation.PrepaPrinter1)
                {
                    return EPrintLocation.PrepaPrinter1;
                }
                if ((PrintLocations & EPrintLocation.BarPrinter4) == EPrintLocation.BarPrinter4)
                {
                    return EPrintLocation.BarPrinter4;
                }
                if ((PrintLocations & EPrintLocation.BarPrinter3) == EPrintLocation.BarPrinter3)
                {
                    return EPrintLocation.BarPrinter3;
                }
                if ((PrintLocations & EPrintLocation.BarPrinter2) == EPrintLocation.BarPrinter2)
                {
                    return EPrintLocation.BarPrinter2;
                }
                if ((PrintLocations & EPrintLocation.BarPrinter1) == EPrintLocation.BarPrinter1)
                {
                    return EPrintLocation.BarPrinter1;
                }
                if ((PrintLocations & EPrintLocation.KitchenPrinter4) == EPrintLocation.KitchenPrinter4)
                {
                    return EPrintLocation.KitchenPrinter4;
                }
                if ((PrintLocations & EPrintLocation.KitchenPrinter3) == EPrintLocation.KitchenPrinter3)
                {
                    return EPrintLocation.KitchenPrinter3;
                }
                if ((PrintLocations & EPrintLocation.KitchenPrinter2) == EPrintLocation.KitchenPrinter2)
                {
                    return EPrintLocation.KitchenPrinter2;
                }
                if ((PrintLocations & EPrintLocation.KitchenPrinter1) == EPrintLocation.KitchenPrinter1)
                {
                    return EPrintLocation.KitchenPrinter1;
                }

                // With no location matched, the result falls back to KitchenPrinter1, the same
                // value as that location's own branch. The result therefore cannot tell an empty
                // selection from one holding only KitchenPrinter1.
                return EPrintLocation.KitchenPrinter1;
            }
        }

        [DataMember]
        public int SyncPrintLocationValues
        {
            get
            {
                return _SyncPrintLocationValues;
            }
            // Same bit-set encoding and notify pattern as PrintLocationValues. Only
            // SyncPrintLocations depends on it, so only that name is notified besides its own.
            set
            {
                if (_SyncPrintLocationValues == value)
                {
                    return;
                }

                _SyncPrintLocationValues = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("SyncPrintLocations");
            }
        }
        public EPrintLocation SyncPrintLocations
        {
            get
            {
                return (EPrintLocation)_SyncPrintLocationValues;
            }
            set
            {
                SyncPrintLocationValues = (int)value;
            }
        }

        [DataMember]
        public bool AllowDragNDrop
        {
            get
            {
                return _AllowDragNDrop;
            }
            set
            {
                if (_AllowDragNDrop == value)
                {
                    return;
                }

                _AllowDragNDrop = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public bool DisplayCashInStatus
        {
            get
            {
                return _DisplayCashInStatus;
            }
            set
            {
                if (_DisplayCashInStatus == value)
                {
                    return;
                }

                _DisplayCashInStatus = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        #region LineGroup
        [DataMember]
        public int LineGroupModeValue
        {
            get
            {
                return _LineGroupModeValue;
            }
            // Notifies the enum view and all three IsLineGroup flags. A single change can flip one
            // flag off and another on, and listeners of each flag must hear it.
            set
            {
                if (_LineGroupModeValue == value)
                {
                    return;
                }

                _LineGroupModeValue = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("LineGroupMode");
                NotifyPropertyChanged("IsLineGroupNone");
                NotifyPropertyChanged("IsLineGroupQty");
                NotifyPropertyChanged("IsLineGroupProductName");
            }
        }

        [DataMember]
        public bool IsParentSalesOrderDetailDisplayed
        {
            get
            {
                return _IsParentSalesOrderDetailDisplayed;
            }
            set
            {
                if (_IsParentSalesOrderDetailDisplayed == value)
                {
                    return;
                }

                _IsParentSalesOrderDetailDisplayed = value;
                NotifyPropertyChanged();
            }
        }

        public EPrintPreparationLineGroupMode LineGroupMode
        {
            get
            {
                return (EPrintPreparationLineGroupMode)_LineGroupModeValue;
            }
            set
            {
                LineGroupModeValue = (int)value;
            }
        }
        /// <summary>
        /// The three IsLineGroup properties act like radio buttons. Setting one to true switches
        /// LineGroupMode to it, and the change then reaches all of them through LineGroupModeValue.
        /// Setting one to false does nothing, so the mode changes only when another option is set
        /// true.
        /// </summary>
        public bool IsLineGroupNone
        {
            get
            {
                return LineGroupMode == EPrintPreparationLineGroupMode.None;
            }
            set
            {
                if (value)
                {
                    LineGroupMode = EPrintPreparationLineGroupMode.None;
                }
            }
        }
        public bool IsLineGroupQty
        {
            get
            {
                return LineGroupMode == EPrintPreparationLineGroupMode.Qty;
            }
            set
            {
                if (value)
                {
                    LineGroupMode = EPrintPreparationLineGroupMode.Qty;
                }
            }
        }
        public bool IsLineGroupProductName
        {
            get
            {
                return LineGroupMode == EPrintPreparationLineGroupMode.ProductName;
            }
            set
            {
                if (value)
                {
                    LineGroupMode = EPrintPreparationLineGroupMode.ProductName;
                }
            }
        }
        #endregion

        #region DocumentGroup
        [DataMember]
        public int DocumentGroupModeValue
        {
            get
            {
                return _DocumentGroupModeValue;
            }
            set
            {
                if (_DocumentGroupModeValue == value)
                {
                    return;
                }

                _DocumentGroupModeValue = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("DocumentGroupMode");
            }
        }
        public EPrintPreparationDocumentGroupMode DocumentGroupMode
        {
            get
            {
                return (EPrintPreparationDocumentGroupMode)_DocumentGroupModeValue;
            }
            set
            {
                DocumentGroupModeValue = (int)value;
            }
        }
        #endregion

        #region NotificationPanel

        [DataMember]
        public bool AutoBuzzNotification
        {
            get
            {
                return _AutoBuzzNotification;
            }
            set
            {
                if (_AutoBuzzNotification == value)
                {
                    return;
                }

                _AutoBuzzNotification = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public bool IsNotificationPanelVisible
        {
            get
            {
                return _IsNotificationPanelVisible;
            }
            set
            {
                if (_IsNotificationPanelVisible == value)
                {
                    return;
                }

                _IsNotificationPanelVisible = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public int NotificationPanelModeValue
        {
            get
            {
                return _NotificationPanelModeValue;
            }
            set
            {
                if (_NotificationPanelModeValue == value)
                {
                    return;
                }

                _NotificationPanelModeValue = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("NotificationPanelMode");
            }
        }
        /// <summary>
        /// Reads through the NotificationPanelModeValue property rather than the field, which
        /// returns the same integer. The setter relies on that property's equality check and
        /// notifications.
        /// </summary>
        public EPrintPreparationNotificationPanelMode NotificationPanelMode
        {
            get
            {
                return (EPrintPreparationNotificationPanelMode)NotificationPanelModeValue;
            }
            set
            {
                NotificationPanelModeValue = (int)value;
            }
        }
        #endregion

        #region ProductionPanel
        [DataMember]
        public bool IsProductionPanelVisible
        {
            get
            {
                return _IsProductionPanelVisible;
            }
            set
            {
                if (_IsProductionPanelVisible == value)
                {
                    return;
                }

                _IsProductionPanelVisible = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public int ProductionPanelModeValue
        {
            get
            {
                return _ProductionPanelModeValue;
            }
            set
            {
                if (_ProductionPanelModeValue == value)
                {
                    return;
                }

                _ProductionPanelModeValue = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("ProductionPanelMode");
            }
        }
        public EPrintPreparationProductionPanelMode ProductionPanelMode
        {
            get
            {
                return (EPrintPreparationProductionPanelMode)ProductionPanelModeValue;
            }
            set
            {
                ProductionPanelModeValue = (int)value;
            }
        }
        #endregion

        #region PrintLocation
        [DataMember]
        public bool IsPrintLocationNameVisible
        {
            get
            {
                return _IsPrintLocationNameVisible;
            }
            set
            {
                if (_IsPrintLocationNameVisible == value)
                {
                    return;
                }

                _IsPrintLocationNameVisible = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        #region Feature
        [DataMember]
        public int ActionOnTouchValue
        {
            get
            {
                return _ActionOnTouchValue;
            }
            // Also notifies TargetSendStatus and DisplayTargetSendStatus, because both read this
            // same integer under a different enum. Without those names their displayed text would
            // go stale after a change.
            set
            {
                if (_ActionOnTouchValue == value)
                {
                    return;
                }

                _ActionOnTouchValue = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("ActionOnTouch");

                NotifyPropertyChanged("TargetSendStatus");
                NotifyPropertyChanged("DisplayTargetSendStatus");
            }
        }
        public EPrintPreparationSendStatusAction ActionOnTouch
        {
            get
            {
                return (EPrintPreparationSendStatusAction)_ActionOnTouchValue;
            }
            set
            {
                ActionOnTouchValue = (int)value;
            }
        }

        /// <summary>
        /// Reads the same integer as ActionOnTouch, but cast to ESendStatus. The resulting status
        /// is whatever ESendStatus member has that number, and there is no setter of its own.
        /// </summary>
        public ESendStatus TargetSendStatus
        {
            get
            {
                return (ESendStatus)_ActionOnTouchValue;
            }
        }
        /// <summary>
        /// Upper-cases the display name of TargetSendStatus given by GetDisplayName. It is
        /// recomputed on each read and refreshed through the ActionOnTouchValue notifications.
        /// </summary>
        public string DisplayTargetSendStatus
        {
            get
            {
                return TargetSendStatus.GetDisplayName().ToUpper();
            }
        }

        /// <summary>
        /// Cast to EPrintPreparationSendStatusAction on read, like ActionOnTouchValue. The setter
        /// does not check it against ActionOnTouchValue or keep the two in any order.
        /// </summary>
        [DataMember]
        public int ActionOnTouchMinValue
        {
            get
            {
                return _ActionOnTouchMinValue;
            }
            set
            {
                if (_ActionOnTouchMinValue == value)
                {
                    return;
                }

                _ActionOnTouchMinValue = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("ActionOnTouchMin");
            }
        }
        public EPrintPreparationSendStatusAction ActionOnTouchMin
        {
            get
            {
                return (EPrintPreparationSendStatusAction)_ActionOnTouchMinValue;
            }
            set
            {
                ActionOnTouchMinValue = (int)value;
            }
        }

        [DataMember]
        public bool SetToReadyFirst
        {
            get
            {
                return _SetToReadyFirst;
            }
            set
            {
                if (_SetToReadyFirst == value)
                {
                    return;
                }

                _SetToReadyFirst = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public bool AutoPrintNotification
        {
            get
            {
                return _AutoPrintNotification;
            }
            set
            {
                if (_AutoPrintNotification == value)
                {
                    return;
                }

                _AutoPrintNotification = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public bool PrintLabelOnAction
        {
            get
            {
                return _PrintLabelOnAction;
            }
            set
            {
                if (_PrintLabelOnAction == value)
                {
                    return;
                }

                _PrintLabelOnAction = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public bool PrintLabelOnClosingAction
        {
            get
            {
                return _PrintLabelOnClosingAction;
            }
            set
            {
                if (_PrintLabelOnClosingAction == value)
                {
                    return;
                }

                _PrintLabelOnClosingAction = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public bool PrintOrderOnClosingAction
        {
            get
            {
                return _PrintOrderOnClosingAction;
            }
            set
            {
                if (_PrintOrderOnClosingAction == value)
                {
                    return;
                }

                _PrintOrderOnClosingAction = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public int ActionOnClosingValue
        {
            get
            {
                return _ActionOnClosingValue;
            }
            // Also notifies IsTransferActionOnClosing, which is true only while this value casts
            // to EPrintPreparationClosingAction.Transfer.
            set
            {
                if (_ActionOnClosingValue == value)
                {
                    return;
                }

                _ActionOnClosingValue = value;
                NotifyPropertyChanged();

                NotifyPropertyChanged("ActionOnClosing");
                NotifyPropertyChanged("IsTransferActionOnClosing");
            }
        }
        public EPrintPreparationClosingAction ActionOnClosing
        {
            get
            {
                return (EPrintPreparationClosingAction)_ActionOnClosingValue;
            }
            set
            {
                ActionOnClosingValue = (int)value;
            }
        }
        /// <summary>
        /// A read-only test over ActionOnClosing with no field of its own. It stays current through
        /// the notification raised by ActionOnClosingValue.
        /// </summary>
        public bool IsTransferActionOnClosing
        {
            get
            {
                return ActionOnClosing == EPrintPreparationClosingAction.Transfer;
            }
        }

        /// <summary>
        /// Holds an EPrintLocation as an integer, in the same encoding as PrintLocationValues.
        /// Nothing here ties it to the locations selected there.
        /// </summary>
        [DataMember]
        public int TargetTransferPrintLocationValue
        {
            get
            {
                return _TargetTransferPrintLocationValue;
            }
            set
            {
                if (_TargetTransferPrintLocationValue == value)
                {
                    return;
                }

                _TargetTransferPrintLocationValue = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("TargetTransferPrintLocation");
            }
        }
        public EPrintLocation TargetTransferPrintLocation
        {
            get
            {
                return (EPrintLocation)_TargetTransferPrintLocationValue;
            }
            set
            {
                TargetTransferPrintLocationValue = (int)value;
            }
        }


        /// <summary>
        /// Cast to ESendStatus on read, starting at 2. Like the other enum-backed integers, any
        /// number is accepted, including ones that match no enum member.
        /// </summary>
        [DataMember]
        public int TargetTransferSendStatusValue
        {
            get
            {
                return _TargetTransferSendStatusValue;
            }
            set
            {
                if (_TargetTransferSendStatusValue == value)
                {
                    return;
                }

                _TargetTransferSendStatusValue = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("TargetTransferSendStatus");
            }
        }
        public ESendStatus TargetTransferSendStatus
        {
            get
            {
                return (ESendStatus)_TargetTransferSendStatusValue;
            }
            set
            {
                TargetTransferSendStatusValue = (int)value;
            }
        }

        /// <summary>
        /// No range or ordering check, so zero or negative minutes, or a warning delay above the
        /// alert delay, are stored as given.
        /// </summary>
        [DataMember]
        public int ShowInfoInMin
        {
            get
            {
                return _ShowInfoInMin;
            }
            set
            {
                if (_ShowInfoInMin == value)
                {
                    return;
                }

                _ShowInfoInMin = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public int ShowWarnInMin
        {
            get
            {
                return _ShowWarnInMin;
            }
            set
            {
                if (_ShowWarnInMin == value)
                {
                    return;
                }

                _ShowWarnInMin = value;
                NotifyPropertyChanged();
            }
        }
        [DataMember]
        public int ShowAlertInMin
        {
            get
            {
                return _ShowAlertInMin;
            }
            set
            {
                if (_ShowAlertInMin == value)
                {
                    return;
                }

                _ShowAlertInMin = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public int HorizonInMin
        {
            get
            {
                return _HorizonInMin;
            }
            // Also notifies DisplayedHorizon, which formats this number on each read.
            set
            {
                if (_HorizonInMin == value)
                {
                    return;
                }

                _HorizonInMin = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("DisplayedHorizon");
            }
        }
        [DataMember]
        public int RefreshStatusesIntervalInS
        {
            get
            {
                return _RefreshStatusesIntervalInS;
            }
            // Any integer is stored, including zero or negative intervals; no range check applies
            // here, unlike the screen-size setters.
            set
            {
                if (_RefreshStatusesIntervalInS == value)
                {
                    return;
                }

                _RefreshStatusesIntervalInS = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Values under 60, negatives included, read as a bare number of minutes. For example, 15
        /// gives "15 MINUTES".
        /// </summary>
        public string DisplayedHorizon
        {
            get
            {
                if (HorizonInMin < 60)
                {
                    return HorizonInMin.ToString() + " MINUTES";
                }

                // Larger values are split into whole hours and remaining minutes. 90 gives
                // TotalHours 1.5, floored to 1, and Minutes 30, so "1H30". 1500 gives "25H00",
                // because TotalHours keeps counting past a day while Minutes holds only the part
                // within the hour.
                var span = System.TimeSpan.FromMinutes(HorizonInMin);
                return $"{System.Math.Floor(span.TotalHours)}H{span.Minutes.ToString("00")}";
            }
        }
        #endregion

        #region Print
        [DataMember]
        public bool PrintInternalCode
        {
            get
            {
                return _PrintInternalCode;
            }
            set
            {
                if (_PrintInternalCode == value)
                {
                    return;
                }

                _PrintInternalCode = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public bool PrintLogo
        {
            get
            {
                return _PrintLogo;
            }
            set
            {
                if (_PrintLogo == value)
                {
                    return;
                }

                _PrintLogo = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public bool PrintBusinessHeaderOnOrder
        {
            get
            {
                return _PrintBusinessHeaderOnOrder;
            }
            set
            {
                if (_PrintBusinessHeaderOnOrder == value)
                {
                    return;
                }

                _PrintBusinessHeaderOnOrder = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public bool PrintName
        {
            get
            {
                return _PrintName;
            }
            set
            {
                if (_PrintName == value)
                {
                    return;
                }

                _PrintName = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public bool PrintNameBarCode
        {
            get
            {
                return _PrintNameBarCode;
            }
            set
            {
                if (_PrintNameBarCode == value)
                {
                    return;
                }

                _PrintNameBarCode = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Stored as given, with no trimming or null check. Only equal strings skip the
        /// notification.
        /// </summary>
        [DataMember]
        public string PrintPreparation_Footer
        {
            get
            {
                return _PrintPreparation_Footer;
            }
            set
            {
                if (_PrintPreparation_Footer == value)
                {
                    return;
                }

                _PrintPreparation_Footer = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public bool PrintPrintCashInStatus
        {
            get
            {
                return _PrintPrintCashInStatus;
            }
            set
            {
                if (_PrintPrintCashInStatus == value)
                {
                    return;
                }

                _PrintPrintCashInStatus = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public bool PrintSalesOrderInformation
        {
            get
            {
                return _PrintSalesOrderInformation;
            }
            set
            {
                if (_PrintSalesOrderInformation == value)
                {
                    return;
                }

                _PrintSalesOrderInformation = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public bool PrintCustomerComment
        {
            get
            {
                return _PrintCustomerComment;
            }
            set
            {
                if (_PrintCustomerComment == value)
                {
                    return;
                }

                _PrintCustomerComment = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        #region Behavior
        [DataMember]
        public bool Behaviour_PrintSyncDetails
        {
            get
            {
                return _Behaviour_PrintSyncDetails;
            }
            set
            {
                if (_Behaviour_PrintSyncDetails == value)
                {
                    return;
                }

                _Behaviour_PrintSyncDetails = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public bool Behaviour_ReverseBlock
        {
            get
            {
                return _Behaviour_ReverseBlock;
            }
            set
            {
                if (_Behaviour_ReverseBlock == value)
                {
                    return;
                }

                _Behaviour_ReverseBlock = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        #region PrintLayout
        [DataMember]
        public bool PrintPreparation_EnableMinHeight
        {
            get
            {
                return _PrintPreparation_EnableMinHeight;
            }
            set
            {
                if (_PrintPreparation_EnableMinHeight == value)
                {
                    return;
                }

                _PrintPreparation_EnableMinHeight = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public bool PrintPreparation_IsDetailFontSizeEqualRoot
        {
            get
            {
                return _PrintPreparation_IsDetailFontSizeEqualRoot;
            }
            set
            {
                if (_PrintPreparation_IsDetailFontSizeEqualRoot == value)
                {
                    return;
                }

                _PrintPreparation_IsDetailFontSizeEqualRoot = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public bool PrintPreparation_IsSyncItemFontSizeEqualRoot
        {
            get
            {
                return _PrintPreparation_IsSyncItemFontSizeEqualRoot;
            }
            set
            {
                if (_PrintPreparation_IsSyncItemFontSizeEqualRoot == value)
                {
                    return;
                }

                _PrintPreparation_IsSyncItemFontSizeEqualRoot = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public int PrintPreparation_CPL
        {
            get
            {
                return _PrintPreparation_CPL;
            }
            set
            {
                if (_PrintPreparation_CPL == value)
                {
                    return;
                }

                _PrintPreparation_CPL = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public int PrintPreparation_FontSize
        {
            get
            {
                return _PrintPreparation_FontSize;
            }
            // Notifies the font-size name and the three code tests as well. All of them read this
            // one integer, and each changes to and from true together.
            set
            {
                if (_PrintPreparation_FontSize == value)
                {
                    return;
                }

                _PrintPreparation_FontSize = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("PrintPreparation_FontSizeName");

                NotifyPropertyChanged("IsNormal_PrintPreparation_FontSize");
                NotifyPropertyChanged("IsNormalPlus_PrintPreparation_FontSize");
                NotifyPropertyChanged("IsDoubleWidthAndHeight_PrintPreparation_FontSize");
            }
        }
        /// <summary>
        /// Maps the numeric code to a label through the three tests in order. Code 2 gives
        /// "NORMAL", 0 gives "GRANDE" and 1 gives "TRES GRANDE". Any other number gives an empty
        /// string.
        /// </summary>
        public string PrintPreparation_FontSizeName
        {
            get
            {
                if (IsNormal_PrintPreparation_FontSize)
                {
                    return "NORMAL";
                }
                if (IsNormalPlus_PrintPreparation_FontSize)
                {
                    return "GRANDE";
                }
                if (IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                {
                    return "TRES GRANDE";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The codes do not follow the label order: 2 is normal, 0 is the larger size and 1 is
        /// double width and height. Any other stored number leaves all three tests false.
        /// </summary>
        public bool IsNormal_PrintPreparation_FontSize
        {
            get
            {
                return PrintPreparation_FontSize == 2;
            }
        }
        public bool IsNormalPlus_PrintPreparation_FontSize
        {
            get
            {
                return PrintPreparation_FontSize == 0;
            }
        }
        public bool IsDoubleWidthAndHeight_PrintPreparation_FontSize
        {
            get
            {
                return PrintPreparation_FontSize == 1;
            }
        }
        #endregion

        #region Display
        [DataMember]
        public int RefreshModeValue
        {
            get
            {
                return _RefreshModeValue;
            }
            // Cast to EPrintPreparationRefreshMode on read, and notifies that view by name.
            set
            {
                if (_RefreshModeValue == value)
                {
                    return;
                }

                _RefreshModeValue = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("RefreshMode");
            }
        }
        public EPrintPreparationRefreshMode RefreshMode
        {
            get
            {
                return (EPrintPreparationRefreshMode)_RefreshModeValue;
            }
            set
            {
                RefreshModeValue = (int)value;
            }
        }

        [DataMember]
        public bool UseStepDisplay
        {
            get
            {
                return _UseStepDisplay;
            }
            set
            {
                if (_UseStepDisplay == value)
                {
                    return;
                }

                _UseStepDisplay = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The four Hide flags are separate booleans. The setters do not make one imply another, so
        /// any combination can be stored.
        /// </summary>
        [DataMember]
        public bool HideReadyAndMore
        {
            get
            {
                return _HideReadyAndMore;
            }
            set
            {
                if (_HideReadyAndMore == value)
                {
                    return;
                }

                _HideReadyAndMore = value;
                NotifyPropertyChanged();
            }
        }
        [DataMember]
        public bool HidePreparingAndMore
        {
            get
            {
                return _HidePreparingAndMore;
            }
            set
            {
                if (_HidePreparingAndMore == value)
                {
                    return;
                }

                _HidePreparingAndMore = value;
                NotifyPropertyChanged();
            }
        }
        [DataMember]
        public bool HidePreparedAndMore
        {
            get
            {
                return _HidePreparedAndMore;
            }
            set
            {
                if (_HidePreparedAndMore == value)
                {
                    return;
                }

                _HidePreparedAndMore = value;
                NotifyPropertyChanged();
            }
        }
        [DataMember]
        public bool HideBeforePrepared
        {
            get
            {
                return _HideBeforePrepared;
            }
            set
            {
                if (_HideBeforePrepared == value)
                {
                    return;
                }

                _HideBeforePrepared = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public bool OrderByPlanificationDate
        {
            get
            {
                return _OrderByPlanificationDate;
            }
            set
            {
                if (_OrderByPlanificationDate == value)
                {
                    return;
                }

                _OrderByPlanificationDate = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        #region Object
        /// <summary>
        /// Returns the full serialized text rather than a short description. That text is the input
        /// Clone feeds back to Deserialize.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }

        /// <summary>
        /// Copies by round-tripping through the serialized text, so only data the serializer writes
        /// reaches the new instance.
        /// </summary>
        public PreparationPrinterOrderScreenOptions Clone()
        {
            var result = Deserialize(ToString());
            // IsPlanifiedProductionMode has no DataMember attribute, so it is copied by hand
            // instead of through the serialized text.
            result.IsPlanifiedProductionMode = IsPlanifiedProductionMode;
            return result;
        }
        #endregion

        /// <summary>
        /// Scans in the reverse order of MaxStepLocation: kitchen printers 1–4, then bar 1–4, then
        /// preparation 1–4. It returns the first location whose bits are all set, so with
        /// KitchenPrinter3 and BarPrinter1 selected the result is KitchenPrinter3.
        /// </summary>
        public EPrintLocation GetFirstSelectedPrintLocation()
        {
            if ((PrintLocationValues & (int)EPrintLocation.KitchenPrinter1) == (int)EPrintLocation.KitchenPrinter1)
            {
                return EPrintLocation.KitchenPrinter1;
            }
            if ((PrintLocationValues & (int)EPrintLocation.KitchenPrinter2) == (int)EPrintLocation.KitchenPrinter2)
            {
                return EPrintLocation.KitchenPrinter2;
            }
            if ((PrintLocationValues & (int)EPrintLocation.KitchenPrinter3) == (int)EPrintLocation.KitchenPrinter3)
            {
                return EPrintLocation.KitchenPrinter3;
            }
            if ((PrintLocationValues & (int)EPrintLocation.KitchenPrinter4) == (int)EPrintLocation.KitchenPrinter4)
            {
                return EPrintLocation.KitchenPrinter4;
            }
            if ((PrintLocationValues & (int)EPrintLocation.BarPrinter1) == (int)EPrintLocation.BarPrinter1)
            {
                return EPrintLocation.BarPrinter1;
            }
            if ((PrintLocationValues & (int)EPrintLocation.BarPrinter2) == (int)EPrintLocation.BarPrinter2)
            {
                return EPrintLocation.BarPrinter2;
            }
            if ((PrintLocationValues & (int)EPrintLocation.BarPrinter3) == (int)EPrintLocation.BarPrinter3)
            {
                return EPrintLocation.BarPrinter3;
            }
            if ((PrintLocationValues & (int)EPrintLocation.BarPrinter4) == (int)EPrintLocation.BarPrinter4)
            {
                return EPrintLocation.BarPrinter4;
            }
            if ((PrintLocationValues & (int)EPrintLocation.PrepaPrinter1) == (int)EPrintLocation.PrepaPrinter1)
            {
                return EPrintLocation.PrepaPrinter1;
            }
            if ((PrintLocationValues & (int)EPrintLocation.PrepaPrinter2) == (int)EPrintLocation.PrepaPrinter2)
            {
                return EPrintLocation.PrepaPrinter2;
            }
            if ((PrintLocationValues & (int)EPrintLocation.PrepaPrinter3) == (int)EPrintLocation.PrepaPrinter3)
            {
                return EPrintLocation.PrepaPrinter3;
            }
            if ((PrintLocationValues & (int)EPrintLocation.PrepaPrinter4) == (int)EPrintLocation.PrepaPrinter4)
            {
                return EPrintLocation.PrepaPrinter4;
            }

            // An empty selection falls back to KitchenPrinter1, the same value returned when only
            // that location is selected.
            return EPrintLocation.KitchenPrinter1;
        }

        #region Panel order
        [DataMember]
        public bool IsUndoVisible
        {
            get
            {
                return _IsUndoVisible;
            }
            set
            {
                if (_IsUndoVisible == value)
                {
                    return;
                }

                _IsUndoVisible = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public bool IsHistoryVisible
        {
            get
            {
                return _IsHistoryVisible;
            }
            set
            {
                if (_IsHistoryVisible == value)
                {
                    return;
                }

                _IsHistoryVisible = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public bool IsPrintLevelVisible
        {
            get
            {
                return _IsPrintLevelVisible;
            }
            set
            {
                if (_IsPrintLevelVisible == value)
                {
                    return;
                }

                _IsPrintLevelVisible = value;
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public bool IsProductCategoryVisible
        {
            get
            {
                return _IsProductCategoryVisible;
            }
            set
            {
                if (_IsProductCategoryVisible == value)
                {
                    return;
                }

                _IsProductCategoryVisible = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// A plain auto-property with no backing field, no change notification and no DataMember
        /// attribute. It lives only in memory, which is why Clone copies it explicitly.
        /// </summary>
        public bool IsPlanifiedProductionMode { get; set; }

        #region CustomScreenSize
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
                NotifyPropertyChanged();
            }
        }

        [DataMember]
        public double ScreenHeight
        {
            get
            {
                return _ScreenHeight;
            }
            // Values below 366 or above 2400 are dropped before the equality check. The old height
            // stays and no notification is raised, so a caller cannot tell the write was refused.
            set
            {
                if (value < 366 || value > 2400)
                {
                    return;
                }

                if (_ScreenHeight == value)
                {
                    return;
                }

                _ScreenHeight = value;
                NotifyPropertyChanged();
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
                // Accepts 512 to 4092 inclusive. Values outside that range are ignored and keep
                // the previous width without notifying.
                if (value < 512 || value > 4092)
                {
                    return;
                }

                if (_ScreenWidth == value)
                {
                    return;
                }

                _ScreenWidth = value;
                NotifyPropertyChanged();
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
                // Accepts 30 to 100 inclusive; anything else leaves the height as it was, with no
                // notification.
                if (value < 30 || value > 100)
                {
                    return;
                }

                if (_LevelHeaderHeight == value)
                {
                    return;
                }

                _LevelHeaderHeight = value;

                NotifyPropertyChanged();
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
                // Accepts 14 to 64 inclusive. A change also notifies DetailFontSize and
                // LineFontStretch, since both are computed from this value.
                if (value < 14 || value > 64)
                {
                    return;
                }

                if (_LineFontSize == value)
                {
                    return;
                }

                _LineFontSize = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("DetailFontSize");
                NotifyPropertyChanged("LineFontStretch");
            }
        }
        /// <summary>
        /// Four fifths of the line font size; the default 18 gives 14.4 and the minimum 14 gives
        /// 11.2.
        /// </summary>
        public double DetailFontSize
        {
            get
            {
                return LineFontSize * 0.8;
            }
        }

        /// <summary>
        /// Uses the same 0.8 factor as DetailFontSize, so the default 18 gives 14.4. It is
        /// recomputed from LineFontSize on each read.
        /// </summary>
        public double PrintLocationNameFontSize
        {
            get
            {
                return LineFontSize * 0.8;
            }
        }

        /// <summary>
        /// Narrows the font as the line size grows. Sizes above 20 use UltraCondensed, sizes above
        /// 18 up to 20 use Condensed, and 18 or less use Normal. The default 18 is therefore
        /// Normal, 19 is Condensed and 24 is UltraCondensed.
        /// </summary>
        public EFontStretch LineFontStretch
        {
            get
            {
                if (LineFontSize > 20)
                {
                    return EFontStretch.UltraCondensed;
                }
                if (LineFontSize > 18)
                {
                    return EFontStretch.Condensed;
                }
                return EFontStretch.Normal;
            }
        }
        #endregion
    }
}
