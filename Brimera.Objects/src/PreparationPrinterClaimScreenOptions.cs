/*
 * Holds the settings of a preparation printer or claim screen as one change-notifying object that
 * turns into text and back through Deserialize, Serialize and ToString. Each enum-typed setting is
 * kept in an int field behind a [DataMember] int property. An unmarked enum property casts to and
 * from that int and writes through the int property, so one equality check and one set of
 * notifications serve both views. Computed members such as SalesTypeCodesAsList, DisplayedHorizon,
 * IsTransferActionOnClosing and the font size name and flags are evaluated on each read, and the
 * setters they depend on also raise their names. Defaults come from field initializers and the
 * constructor.
 */
using Brimera.Common;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Under the data contract attributes, only members marked [DataMember] take part in
    /// serialization, so the enum views and computed properties are left out and rebuilt from the
    /// stored ints and strings.
    /// </summary>
    [DataContract]
    public class PreparationPrinterClaimScreenOptions : BaseObject
    {
        /// <summary>
        /// Assigns backing fields directly rather than through the properties, so construction
        /// raises no change notifications. The other defaults come from field initializers, which
        /// run before this body.
        /// </summary>
        public PreparationPrinterClaimScreenOptions()
        {
            this._PrintInternalCode = false;
            this._PrintName = true;
            this._PrintPreparation_EnableMinHeight = false;
            this._PrintPreparation_CPL = 42;
        }

        private string _Name;
        [DataMember]
        public string Name
        {
            get { return this._Name; }
            set
            {
                // String != compares by value, so assigning an equal string, including null over
                // null, raises nothing.
                if (this._Name != value)
                {
                    this._Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        private string _SalesTypeCodes;
        [DataMember]
        public string SalesTypeCodes
        {
            get { return this._SalesTypeCodes; }
            set
            {
                if (this._SalesTypeCodes != value)
                {
                    this._SalesTypeCodes = value;
                    NotifyPropertyChanged("SalesTypeCodes");
                    // SalesTypeCodesAsList has no field of its own and is computed from this
                    // string, so it is notified here as well.
                    NotifyPropertyChanged("SalesTypeCodesAsList");
                }
            }
        }
        public string[] SalesTypeCodesAsList
        {
            get
            {
                // Null, empty or blank text gives an empty array without calling the splitter; any
                // other text is split on commas by StringServices.SplitAndTrim.
                if (string.IsNullOrWhiteSpace(this.SalesTypeCodes))
                    return new string[] { };
                else
                    return StringServices.SplitAndTrim(',', this.SalesTypeCodes);
            }
            set
            {
                // Joins with comma and space, so setting {"A", "B"} stores "A, B". An empty array
                // stores an empty string, which the getter turns back into an empty array. Writing
                // through SalesTypeCodes keeps the change check and both notifications in one
                // place.
                this.SalesTypeCodes = string.Join(", ", value);
            }
        }

        private int _PrintLocationValues;
        [DataMember]
        public int PrintLocationValues
        {
            get { return this._PrintLocationValues; }
            set
            {
                if (this._PrintLocationValues != value)
                {
                    this._PrintLocationValues = value;
                    NotifyPropertyChanged("PrintLocationValues");
                    // PrintLocations is a cast view of this int and has no field of its own, so it
                    // is notified alongside.
                    NotifyPropertyChanged("PrintLocations");
                }
            }
        }
        public EPrintLocation PrintLocations
        {
            // Casting an int to an enum does not check it, so any stored value comes back as an
            // EPrintLocation even when no named member matches.
            get { return (EPrintLocation)this._PrintLocationValues; }
            set { this.PrintLocationValues = (int)value; }
        }

        private int _SyncPrintLocationValues;
        [DataMember]
        public int SyncPrintLocationValues
        {
            get { return this._SyncPrintLocationValues; }
            set
            {
                if (this._SyncPrintLocationValues != value)
                {
                    this._SyncPrintLocationValues = value;
                    NotifyPropertyChanged("SyncPrintLocationValues");
                    NotifyPropertyChanged("SyncPrintLocations");
                }
            }
        }
        /// <summary>
        /// Same int-backed pattern as PrintLocations, but in a separate field, so the two location
        /// sets change independently.
        /// </summary>
        public EPrintLocation SyncPrintLocations
        {
            get { return (EPrintLocation)this._SyncPrintLocationValues; }
            set { this.SyncPrintLocationValues = (int)value; }
        }

        private int _LineGroupModeValue;
        [DataMember]
        public int LineGroupModeValue
        {
            get { return this._LineGroupModeValue; }
            set
            {
                if (this._LineGroupModeValue != value)
                {
                    this._LineGroupModeValue = value;
                    NotifyPropertyChanged("LineGroupModeValue");
                    NotifyPropertyChanged("LineGroupMode");
                }
            }
        }
        public EPrintPreparationLineGroupMode LineGroupMode
        {
            // Casts on every read; changes go through LineGroupModeValue, whose setter raises both
            // names.
            get { return (EPrintPreparationLineGroupMode)this._LineGroupModeValue; }
            set { this.LineGroupModeValue = (int)value; }
        }

        private int _DocumentGroupModeValue;
        [DataMember]
        public int DocumentGroupModeValue
        {
            get { return this._DocumentGroupModeValue; }
            set
            {
                if (this._DocumentGroupModeValue != value)
                {
                    this._DocumentGroupModeValue = value;
                    NotifyPropertyChanged("DocumentGroupModeValue");
                    NotifyPropertyChanged("DocumentGroupMode");
                }
            }
        }
        public EPrintPreparationDocumentGroupMode DocumentGroupMode
        {
            get { return (EPrintPreparationDocumentGroupMode)this._DocumentGroupModeValue; }
            set { this.DocumentGroupModeValue = (int)value; }
        }

        /// <summary>
        /// Unlike most int-backed settings here, this one does not start at 0, so a fresh object
        /// begins with a non-zero touch action; TargetTransferSendStatusValue likewise starts at 2.
        /// </summary>
        private int _ActionOnTouchValue = 4;
        [DataMember]
        public int ActionOnTouchValue
        {
            get { return this._ActionOnTouchValue; }
            set
            {
                if (this._ActionOnTouchValue != value)
                {
                    this._ActionOnTouchValue = value;
                    NotifyPropertyChanged("ActionOnTouchValue");
                    NotifyPropertyChanged("ActionOnTouch");
                }
            }
        }
        public EPrintPreparationSendStatusAction ActionOnTouch
        {
            get { return (EPrintPreparationSendStatusAction)this._ActionOnTouchValue; }
            set { this.ActionOnTouchValue = (int)value; }
        }

        private int _ActionOnClosingValue;
        [DataMember]
        public int ActionOnClosingValue
        {
            get { return this._ActionOnClosingValue; }
            set
            {
                if (this._ActionOnClosingValue != value)
                {
                    this._ActionOnClosingValue = value;
                    NotifyPropertyChanged("ActionOnClosingValue");
                    NotifyPropertyChanged("ActionOnClosing");
                    // IsTransferActionOnClosing is derived from this value and has no setter of
                    // its own to raise it, so it is notified here too.
                    NotifyPropertyChanged("IsTransferActionOnClosing");
                }
            }
        }
        public EPrintPreparationClosingAction ActionOnClosing
        {
            get { return (EPrintPreparationClosingAction)this._ActionOnClosingValue; }
            set { this.ActionOnClosingValue = (int)value; }
        }
        /// <summary>
        /// Evaluated from ActionOnClosing on each read. The two target-transfer settings below are
        /// stored whatever this flag says.
        /// </summary>
        public bool IsTransferActionOnClosing { get { return this.ActionOnClosing == EPrintPreparationClosingAction.Transfer; } }

        private int _TargetTransferPrintLocationValue;
        [DataMember]
        public int TargetTransferPrintLocationValue
        {
            get { return this._TargetTransferPrintLocationValue; }
            set
            {
                if (this._TargetTransferPrintLocationValue != value)
                {
                    this._TargetTransferPrintLocationValue = value;
                    NotifyPropertyChanged("TargetTransferPrintLocationValue");
                    NotifyPropertyChanged("TargetTransferPrintLocation");
                }
            }
        }
        public EPrintLocation TargetTransferPrintLocation
        {
            get { return (EPrintLocation)this._TargetTransferPrintLocationValue; }
            set { this.TargetTransferPrintLocationValue = (int)value; }
        }

        private int _TargetTransferSendStatusValue = 2;
        [DataMember]
        public int TargetTransferSendStatusValue
        {
            get { return this._TargetTransferSendStatusValue; }
            set
            {
                if (this._TargetTransferSendStatusValue != value)
                {
                    this._TargetTransferSendStatusValue = value;
                    NotifyPropertyChanged("TargetTransferSendStatusValue");
                    NotifyPropertyChanged("TargetTransferSendStatus");
                }
            }
        }
        public ESendStatus TargetTransferSendStatus
        {
            get { return (ESendStatus)this._TargetTransferSendStatusValue; }
            set { this.TargetTransferSendStatusValue = (int)value; }
        }

        /// <summary>
        /// Each of the three threshold setters accepts any int on its own. The defaults 3, 5 and 10
        /// rise in that order and stay under the 15-minute HorizonInMin default.
        /// </summary>
        private int _ShowInfoInMin = 3;
        [DataMember]
        public int ShowInfoInMin
        {
            get { return this._ShowInfoInMin; }
            set
            {
                if (this._ShowInfoInMin != value)
                {
                    this._ShowInfoInMin = value;
                    NotifyPropertyChanged("ShowInfoInMin");
                }
            }
        }
        private int _ShowWarnInMin = 5;
        [DataMember]
        public int ShowWarnInMin
        {
            get { return this._ShowWarnInMin; }
            set
            {
                if (this._ShowWarnInMin != value)
                {
                    this._ShowWarnInMin = value;
                    NotifyPropertyChanged("ShowWarnInMin");
                }
            }
        }
        private int _ShowAlertInMin = 10;
        [DataMember]
        public int ShowAlertInMin
        {
            get { return this._ShowAlertInMin; }
            set
            {
                if (this._ShowAlertInMin != value)
                {
                    this._ShowAlertInMin = value;
                    NotifyPropertyChanged("ShowAlertInMin");
                }
            }
        }
        private int _HorizonInMin = 15;
        [DataMember]
        public int HorizonInMin
        {
            get { return this._HorizonInMin; }
            set
            {
                if (this._HorizonInMin != value)
                {
                    this._HorizonInMin = value;
                    NotifyPropertyChanged("HorizonInMin");
                    // DisplayedHorizon is formatted from this value, so it is notified with it.
                    NotifyPropertyChanged("DisplayedHorizon");
                }
            }
        }
        public string DisplayedHorizon
        {
            get
            {
                // Under an hour the raw count is shown, e.g. 15 gives "15 MINUTES"; zero and
                // negative values also take this branch.
                if (this.HorizonInMin < 60)
                {
                    return this.HorizonInMin + " MINUTES";
                }
                else
                {
                    // From 60 up, the value becomes whole hours plus two-digit minutes: 90 gives
                    // TotalHours 1.5, floored to 1, and Minutes 30, so "1H30". 60 gives "1H00" and
                    // 1500 gives "25H00", because TotalHours is not capped at 24 while Minutes is
                    // only the remainder within the hour.
                    TimeSpan span = TimeSpan.FromMinutes(this.HorizonInMin);
                    return $"{Math.Floor(span.TotalHours)}H{span.Minutes.ToString("00")}";
                }
            }
        }

        /// <summary>
        /// The boolean and text print settings from here on raise only their own name, since no
        /// computed member reads them.
        /// </summary>
        private bool _PrintInternalCode;
        [DataMember]
        public bool PrintInternalCode
        {
            get { return _PrintInternalCode; }
            set
            {
                if (_PrintInternalCode != value)
                {
                    _PrintInternalCode = value;
                    NotifyPropertyChanged("PrintInternalCode");
                }
            }
        }
        private bool _PrintLogo;
        [DataMember]
        public bool PrintLogo
        {
            get { return _PrintLogo; }
            set
            {
                if (_PrintLogo != value)
                {
                    _PrintLogo = value;
                    NotifyPropertyChanged("PrintLogo");
                }
            }
        }
        private bool _PrintName;
        [DataMember]
        public bool PrintName
        {
            get { return _PrintName; }
            set
            {
                if (_PrintName != value)
                {
                    _PrintName = value;
                    NotifyPropertyChanged("PrintName");
                }
            }
        }
        private bool _PrintNameBarCode;
        [DataMember]
        public bool PrintNameBarCode
        {
            get { return _PrintNameBarCode; }
            set
            {
                if (_PrintNameBarCode != value)
                {
                    _PrintNameBarCode = value;
                    NotifyPropertyChanged("PrintNameBarCode");
                }
            }
        }
        /// <summary>
        /// Stored as given, null included. Nothing here limits its length to PrintPreparation_CPL.
        /// </summary>
        private string _PrintPreparation_Footer;
        [DataMember]
        public string PrintPreparation_Footer
        {
            get { return _PrintPreparation_Footer; }
            set
            {
                if (_PrintPreparation_Footer != value)
                {
                    _PrintPreparation_Footer = value;
                    NotifyPropertyChanged("PrintPreparation_Footer");
                }
            }
        }
        private bool _Behaviour_PrintSyncDetails = false;
        [DataMember]
        public bool Behaviour_PrintSyncDetails
        {
            get { return _Behaviour_PrintSyncDetails; }
            set
            {
                if (_Behaviour_PrintSyncDetails != value)
                {
                    _Behaviour_PrintSyncDetails = value;
                    NotifyPropertyChanged("Behaviour_PrintSyncDetails");
                }
            }
        }
        private bool _Behaviour_ReverseBlock = false;
        [DataMember]
        public bool Behaviour_ReverseBlock
        {
            get { return _Behaviour_ReverseBlock; }
            set
            {
                if (_Behaviour_ReverseBlock != value)
                {
                    _Behaviour_ReverseBlock = value;
                    NotifyPropertyChanged("Behaviour_ReverseBlock");
                }
            }
        }
        private bool _PrintPreparation_EnableMinHeight = false;
        /// <summary>
        /// Activer la hauteur minimum d'impression
        /// </summary>
        [DataMember]
        public bool PrintPreparation_EnableMinHeight
        {
            get { return _PrintPreparation_EnableMinHeight; }
            set
            {
                if (_PrintPreparation_EnableMinHeight != value)
                {
                    _PrintPreparation_EnableMinHeight = value;
                    NotifyPropertyChanged("PrintPreparation_EnableMinHeight");
                }
            }
        }
        private bool _PrintPreparation_IsDetailFontSizeEqualRoot;
        /// <summary>
        /// La taille de police des typologies est la même que celle de la ligne principale
        /// </summary>
        [DataMember]
        public bool PrintPreparation_IsDetailFontSizeEqualRoot
        {
            get { return _PrintPreparation_IsDetailFontSizeEqualRoot; }
            set
            {
                if (_PrintPreparation_IsDetailFontSizeEqualRoot != value)
                {
                    _PrintPreparation_IsDetailFontSizeEqualRoot = value;
                    NotifyPropertyChanged("PrintPreparation_IsDetailFontSizeEqualRoot");
                }
            }
        }
        private bool _PrintPreparation_IsSyncItemFontSizeEqualRoot;
        /// <summary>
        /// La taille de police des accompagnement est la même que celle de la ligne principale
        /// </summary>
        [DataMember]
        public bool PrintPreparation_IsSyncItemFontSizeEqualRoot
        {
            get { return _PrintPreparation_IsSyncItemFontSizeEqualRoot; }
            set
            {
                if (_PrintPreparation_IsSyncItemFontSizeEqualRoot != value)
                {
                    _PrintPreparation_IsSyncItemFontSizeEqualRoot = value;
                    NotifyPropertyChanged("PrintPreparation_IsSyncItemFontSizeEqualRoot");
                }
            }
        }
        private int _PrintPreparation_CPL;
        /// <summary>
        /// Nombre de caractères par ligne
        /// </summary>
        [DataMember]
        public int PrintPreparation_CPL
        {
            get { return _PrintPreparation_CPL; }
            set
            {
                if (_PrintPreparation_CPL != value)
                {
                    _PrintPreparation_CPL = value;
                    NotifyPropertyChanged("PrintPreparation_CPL");
                }
            }
        }
        private int _PrintPreparation_FontSize;
        [DataMember]
        public int PrintPreparation_FontSize
        {
            get { return _PrintPreparation_FontSize; }
            set
            {
                if (_PrintPreparation_FontSize != value)
                {
                    _PrintPreparation_FontSize = value;
                    NotifyPropertyChanged("PrintPreparation_FontSize");
                    // Four computed members read this value, so each is notified: the display name
                    // and the three size flags.
                    NotifyPropertyChanged("PrintPreparation_FontSizeName");
                    NotifyPropertyChanged("IsNormal_PrintPreparation_FontSize");
                    NotifyPropertyChanged("IsNormalPlus_PrintPreparation_FontSize");
                    NotifyPropertyChanged("IsDoubleWidthAndHeight_PrintPreparation_FontSize");
                }
            }
        }
        /// <summary>
        /// Checks the three flags in turn. Each matches a different number, so at most one is true.
        /// Values other than 0, 1 and 2 fall through to string.Empty, e.g. 3 gives an empty name.
        /// </summary>
        public string PrintPreparation_FontSizeName
        {
            get
            {
                if (IsNormal_PrintPreparation_FontSize)
                {
                    return "NORMAL";
                }
                else
                {
                    if (IsNormalPlus_PrintPreparation_FontSize)
                    {
                        return "GRANDE";
                    }
                    else
                    {
                        if (IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                        {
                            return "TRES GRANDE";
                        }
                    }
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// The mapping is not in numeric order: 2 reads as NORMAL, 0 as GRANDE and 1 as TRES
        /// GRANDE. The constructor leaves _PrintPreparation_FontSize at 0, so a fresh object shows
        /// GRANDE rather than NORMAL.
        /// </summary>
        public bool IsNormal_PrintPreparation_FontSize
        {
            get { return PrintPreparation_FontSize == 2; }
        }
        public bool IsNormalPlus_PrintPreparation_FontSize
        {
            get { return PrintPreparation_FontSize == 0; }
        }
        public bool IsDoubleWidthAndHeight_PrintPreparation_FontSize
        {
            get { return PrintPreparation_FontSize == 1; }
        }
        /// <summary>
        /// Null or empty text yields a constructor-built default without parsing. Whitespace-only
        /// text still goes to ObjectHelper.DeserializeObject, and whatever that returns, null
        /// included, is passed back unchanged.
        /// </summary>
        public static PreparationPrinterClaimScreenOptions Deserialize(string dataInJson)
        {
            if (string.IsNullOrEmpty(dataInJson))
                return new PreparationPrinterClaimScreenOptions();
            else
                return ObjectHelper.DeserializeObject<PreparationPrinterClaimScreenOptions>(dataInJson, false);
        }
        /// <summary>
        /// Calls ObjectHelper with the same false flag that Deserialize uses, so both directions
        /// call it with matching arguments.
        /// </summary>
        public static string Serialize(PreparationPrinterClaimScreenOptions data)
        {
            return ObjectHelper.SerializeObject(data, false);
        }
        /// <summary>
        /// Returns the serialized text rather than a short label; the state manager's Synchronize
        /// stores this result in OpeConfig.
        /// </summary>
        public override string ToString()
        {
            return PreparationPrinterClaimScreenOptions.Serialize(this);
        }
    }
}
