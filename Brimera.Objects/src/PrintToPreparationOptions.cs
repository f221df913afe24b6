/*
 * Holds a set of printing options as one change-notifying object that can be turned to and from a
 * JSON string. Deserialize builds an instance from stored text, or returns constructor defaults
 * when the text is null or empty, and Serialize and ToString turn an instance back into text. Most
 * stored options are DataMember properties whose setters write a private backing field and call
 * the inherited NotifyPropertyChanged only when the value actually changes. A few read-only
 * properties derive from PrintPreparation_FontSize and Behaviour_TargetStatusOnClick. The setters
 * of those two properties also raise notifications under the derived names, so a bound view
 * refreshes both.
 */
using Brimera.Common;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Brimera.Objects
{
    /// <summary>
    /// With DataContract, only members marked DataMember belong to the contract. That covers the
    /// stored properties but not the private fields, the static PrintPreparationMinHeight or the
    /// derived read-only properties.
    /// </summary>
    [DataContract()]
    public class PrintToPreparationOptions : BaseObject
    {

        #region Variables

        /// <summary>
        /// Backing fields for the notifying properties below. Any field the constructor does not
        /// set keeps the language default: false for bools, 0 for ints, null for strings and int?.
        /// </summary>
        private bool _PrintOwner, _PrintLocationItem, _Group, _PrintPerSod, _PrintHeaderSalesOrderName, _Ordered, _PrintInternalCode;
        private bool _PrintBusinessHeaderOnOrder, _PrintLogo, _PrintName, _PrintNameBarCode;
        private bool _Behaviour_AdvancedLifecycle, _Behaviour_ShippedActionEnabled, _Behaviour_PrintLevelSeparator;
        private bool _Behaviour_CutLevelSeparator, _Behaviour_ReverseBlock;
        private bool _Behaviour_PrintSyncProducts, _Behaviour_PrintSyncDetails;
        private bool _Behaviour_SyncProducts, _Behaviour_AlwaysPrintToPreparationPrinters;
        private bool _Behaviour_AlwaysWholeOrder;
        private bool _Behaviour_PrintOrderSync, _Behaviour_PrintCompleteSync;
        private bool _Behaviour_PrintAllPrintLocations;
        private bool _Behaviour_PrintOnSendedStatus, _Behaviour_PrintOnRequestedStatus, _Behaviour_PrintOnReadyStatus, _Behaviour_PrintOnShippedStatus;
        private bool _Behaviour_PrintLabelOnSendStatus, _Behaviour_PrintLabelAvailable, _Behaviour_PrintLabelOnShippedStatus;
        private bool _Behaviour_PrintLabelOnReadyStatus;
        private bool _Behaviour_PrintRequestedDetail, _Behaviour_PrintRequestedLevel0, _Behaviour_AutoShippedAfterRequest, _Behaviour_PrintRequestedLevelOthers;
        private bool _PrintPreparation_Name_Guest_OnHeader, _PrintPreparation_Name_Guest_OnFooter;
        private bool _PrintPreparation_EnableMinHeight;
        private bool _PrintPreparation_IsDetailFontSizeEqualRoot, _PrintPreparation_IsSyncItemFontSizeEqualRoot;
        /// <summary>
        /// Starts at 0 by language default, but the constructor overwrites it with 42 directly,
        /// without raising a notification.
        /// </summary>
        private int _PrintPreparation_CPL;
        private string _PrintPreparation_Header, _PrintPreparation_Footer;
        /// <summary>
        /// Left at 0 by the constructor, so a new instance reports
        /// IsNormalPlus_PrintPreparation_FontSize as true and PrintPreparation_FontSizeName as
        /// "GRANDE".
        /// </summary>
        private int _PrintPreparation_FontSize;
        /// <summary>
        /// Null means no target status is chosen, and Behaviour_TargetStatusOnClickEnum then also
        /// returns null.
        /// </summary>
        private int? _Behaviour_TargetStatusOnClick;
        /// <summary>
        /// The field initializer runs before the constructor body, so every new instance starts
        /// with "Black". A deserialized instance keeps this value unless the JSON supplies another
        /// one.
        /// </summary>
        private string _Behaviour_NotInPrintLocationForeColor = "Black";
        private string _LabelPrinterIp;

        #endregion

        /// <summary>
        /// Entry point for loading options from stored text. Callers always get an instance back
        /// for null or empty input, never a null from this branch.
        /// </summary>
        public static PrintToPreparationOptions Deserialize(string optionsInJson)
        {
            // IsNullOrEmpty does not catch whitespace, so a string of only spaces still goes to
            // ObjectHelper.DeserializeObject. What happens then depends on that helper.
            if (!string.IsNullOrEmpty(optionsInJson))
                return ObjectHelper.DeserializeObject<PrintToPreparationOptions>(optionsInJson);
            else
                return new PrintToPreparationOptions();
        }

        /// <summary>
        /// Writes the instance through ObjectHelper.SerializeObject. Deserialize is the reverse
        /// step for text produced here.
        /// </summary>
        public static string Serialize(PrintToPreparationOptions userOption)
        {
            return ObjectHelper.SerializeObject(userOption);
        }

        /// <summary>
        /// Sets the defaults that differ from the language defaults. Some go through the public
        /// setters and some go straight to the backing fields. The setters raise notifications, but
        /// nothing can be subscribed yet inside the constructor, so both routes end with the same
        /// state.
        /// </summary>
        public PrintToPreparationOptions()
        {
            // Already false by language default. The setter's equality guard returns at once, so
            // this line changes nothing and raises no notification.
            PrintInternalCode = false;
            PrintName = true;
            Behaviour_AlwaysPrintToPreparationPrinters = true;
            Behaviour_PrintOnRequestedStatus = true;
            Behaviour_PrintLevelSeparator = true;
            Behaviour_PrintRequestedLevelOthers = true;
            Behaviour_SyncProducts = true;
            Behaviour_PrintSyncProducts = true;
            Behaviour_PrintRequestedDetail = true;
            // Both copy counts are plain auto-properties, so setting them here or later never
            // raises a change notification.
            Behaviour_PrintCopies = 1;
            Behaviour_RequestCopies = 1;
            PrintPreparation_Name_Guest_OnHeader = true;
            // Same as PrintInternalCode above: false is already the default, and the guard in the
            // setter makes this a no-op.
            PrintPreparation_EnableMinHeight = false;

            // Written to the field directly, so Group starts true without going through its
            // setter. _PrintHeaderSalesOrderName below is already false, so its line does not
            // change the state.
            _Group = true;
            _PrintHeaderSalesOrderName = false;

            // Default characters per line for a new instance. A deserialized instance keeps this
            // value unless the JSON sets PrintPreparation_CPL.
            _PrintPreparation_CPL = 42;
            Behaviour_ShippedActionEnabled = true;
        }

        /// <summary>
        /// Static and public, so this one value is shared by every instance and any code can change
        /// it at run time. It has no DataMember and is not part of the per-instance JSON.
        /// </summary>
        public static int PrintPreparationMinHeight = 5;

        /// <summary>
        /// Returns the JSON form of the instance. Logging or string interpolation of an instance
        /// therefore prints its full serialized options.
        /// </summary>
        public override string ToString()
        {
            return PrintToPreparationOptions.Serialize(this);
        }

        #region Common

        /// <summary>
        /// Common pattern for every notifying property in this class: the getter returns the
        /// backing field, and the setter compares first so that equal values raise nothing.
        /// </summary>
        [DataMember]
        public bool PrintOwner
        {
            get { return _PrintOwner; }
            set
            {
                // The early return stops repeated notifications when a binding writes back the
                // same value. It also means only real changes reach listeners of
                // NotifyPropertyChanged.
                if (_PrintOwner == value) return;
                _PrintOwner = value;
                NotifyPropertyChanged("PrintOwner");
            }
        }

        /// <summary>
        /// An auto-property with no backing field or notification. DefaultValue is metadata only
        /// and assigns nothing, so the value stays false until it is set or deserialized.
        /// </summary>
        [DataMember, DefaultValue(false)]
        public bool PrintCustomerDetail { get; set; }

        /// <summary>
        /// The DefaultValue(true) attribute does not set the property, and the constructor does not
        /// set it either. A new instance therefore reads false here, and the same applies to
        /// PrintMachine below.
        /// </summary>
        [DataMember, DefaultValue(true)]
        public bool PrintUser { get; set; }

        [DataMember, DefaultValue(true)]
        public bool PrintMachine { get; set; }

        [DataMember]
        public bool PrintLocationItem
        {
            get { return _PrintLocationItem; }
            set
            {
                if (_PrintLocationItem == value) return;
                _PrintLocationItem = value;
                NotifyPropertyChanged("PrintLocationItem");
            }
        }

        /// <summary>
        /// Its backing field is set to true in the constructor, so Group is one of the few options
        /// that starts enabled.
        /// </summary>
        [DataMember]
        public bool Group
        {
            get { return _Group; }
            set
            {
                if (_Group == value) return;
                _Group = value;
                NotifyPropertyChanged("Group");
            }
        }

        [DataMember]
        public bool PrintPerSod
        {
            get { return _PrintPerSod; }
            set
            {
                if (_PrintPerSod == value) return;
                _PrintPerSod = value;
                NotifyPropertyChanged("PrintPerSod");
            }
        }

        /// <summary>
        /// Si está a true, imprime el nombre de la comanda 
        /// </summary>
        [DataMember]
        public bool PrintHeaderSalesOrderName
        {
            get { return _PrintHeaderSalesOrderName; }
            set
            {
                if (_PrintHeaderSalesOrderName == value) return;
                _PrintHeaderSalesOrderName = value;
                NotifyPropertyChanged("PrintHeaderSalesOrderName");
            }
        }

        [DataMember]
        public bool Ordered
        {
            get { return _Ordered; }
            set
            {
                if (_Ordered == value) return;
                _Ordered = value;
                NotifyPropertyChanged("Ordered");
            }
        }

        [DataMember]
        public bool PrintInternalCode
        {
            get { return _PrintInternalCode; }
            set
            {
                if (_PrintInternalCode == value) return;
                _PrintInternalCode = value;
                NotifyPropertyChanged("PrintInternalCode");
            }
        }

        [DataMember]
        public bool PrintBusinessHeaderOnOrder
        {
            get { return _PrintBusinessHeaderOnOrder; }
            set
            {
                if (_PrintBusinessHeaderOnOrder == value) return;
                _PrintBusinessHeaderOnOrder = value;
                NotifyPropertyChanged("PrintBusinessHeaderOnOrder");
            }
        }

        [DataMember]
        public bool PrintLogo
        {
            get { return _PrintLogo; }
            set
            {
                if (_PrintLogo == value) return;
                _PrintLogo = value;
                NotifyPropertyChanged("PrintLogo");
            }
        }

        [DataMember]
        public bool PrintName
        {
            get { return _PrintName; }
            set
            {
                if (_PrintName == value) return;
                _PrintName = value;
                NotifyPropertyChanged("PrintName");
            }
        }

        [DataMember]
        public bool PrintNameBarCode
        {
            get { return _PrintNameBarCode; }
            set
            {
                if (_PrintNameBarCode == value) return;
                _PrintNameBarCode = value;
                NotifyPropertyChanged("PrintNameBarCode");
            }
        }

        #endregion

        #region Behaviour

        /// <summary>
        /// The Behaviour properties follow the same compare, assign, notify pattern. Only the ones
        /// the constructor touches start at true, and all the others start false.
        /// </summary>
        [DataMember]
        public bool Behaviour_AdvancedLifecycle
        {
            get { return _Behaviour_AdvancedLifecycle; }
            set
            {
                if (_Behaviour_AdvancedLifecycle == value) return;
                _Behaviour_AdvancedLifecycle = value;
                NotifyPropertyChanged("Behaviour_AdvancedLifecycle");
            }
        }

        /// <summary>
        /// Set to true in the constructor through this setter, so a new instance starts with it
        /// enabled.
        /// </summary>
        [DataMember]
        public bool Behaviour_ShippedActionEnabled
        {
            get { return _Behaviour_ShippedActionEnabled; }
            set
            {
                if (_Behaviour_ShippedActionEnabled == value) return;
                _Behaviour_ShippedActionEnabled = value;
                NotifyPropertyChanged("Behaviour_ShippedActionEnabled");
            }
        }

        [DataMember]
        public bool Behaviour_PrintLevelSeparator
        {
            get { return _Behaviour_PrintLevelSeparator; }
            set
            {
                if (_Behaviour_PrintLevelSeparator == value) return;
                _Behaviour_PrintLevelSeparator = value;
                NotifyPropertyChanged("Behaviour_PrintLevelSeparator");
            }
        }

        [DataMember]
        public bool Behaviour_CutLevelSeparator
        {
            get { return _Behaviour_CutLevelSeparator; }
            set
            {
                if (_Behaviour_CutLevelSeparator == value) return;
                _Behaviour_CutLevelSeparator = value;
                NotifyPropertyChanged("Behaviour_CutLevelSeparator");
            }
        }

        [DataMember]
        public bool Behaviour_ReverseBlock
        {
            get { return _Behaviour_ReverseBlock; }
            set
            {
                if (_Behaviour_ReverseBlock == value) return;
                _Behaviour_ReverseBlock = value;
                NotifyPropertyChanged("Behaviour_ReverseBlock");
            }
        }

        [DataMember]
        public bool Behaviour_PrintSyncProducts
        {
            get { return _Behaviour_PrintSyncProducts; }
            set
            {
                if (_Behaviour_PrintSyncProducts == value) return;
                _Behaviour_PrintSyncProducts = value;
                NotifyPropertyChanged("Behaviour_PrintSyncProducts");
            }
        }

        [DataMember]
        public bool Behaviour_PrintSyncDetails
        {
            get { return _Behaviour_PrintSyncDetails; }
            set
            {
                if (_Behaviour_PrintSyncDetails == value) return;
                _Behaviour_PrintSyncDetails = value;
                NotifyPropertyChanged("Behaviour_PrintSyncDetails");
            }
        }

        [DataMember]
        public bool Behaviour_SyncProducts
        {
            get { return _Behaviour_SyncProducts; }
            set
            {
                if (_Behaviour_SyncProducts == value) return;
                _Behaviour_SyncProducts = value;
                NotifyPropertyChanged("Behaviour_SyncProducts");
            }
        }

        [DataMember]
        public bool Behaviour_AlwaysPrintToPreparationPrinters
        {
            get { return _Behaviour_AlwaysPrintToPreparationPrinters; }
            set
            {
                if (_Behaviour_AlwaysPrintToPreparationPrinters == value) return;
                _Behaviour_AlwaysPrintToPreparationPrinters = value;
                NotifyPropertyChanged("Behaviour_AlwaysPrintToPreparationPrinters");
            }
        }

        [DataMember]
        public bool Behaviour_AlwaysWholeOrder
        {
            get { return _Behaviour_AlwaysWholeOrder; }
            set
            {
                if (_Behaviour_AlwaysWholeOrder == value) return;
                _Behaviour_AlwaysWholeOrder = value;
                NotifyPropertyChanged("Behaviour_AlwaysWholeOrder");
            }
        }

        [DataMember]
        public bool Behaviour_PrintOrderSync
        {
            get { return _Behaviour_PrintOrderSync; }
            set
            {
                if (_Behaviour_PrintOrderSync == value) return;
                _Behaviour_PrintOrderSync = value;
                NotifyPropertyChanged("Behaviour_PrintOrderSync");
            }
        }

        [DataMember]
        public bool Behaviour_PrintCompleteSync
        {
            get { return _Behaviour_PrintCompleteSync; }
            set
            {
                if (_Behaviour_PrintCompleteSync == value) return;
                _Behaviour_PrintCompleteSync = value;
                NotifyPropertyChanged("Behaviour_PrintCompleteSync");
            }
        }

        [DataMember]
        public bool Behaviour_PrintAllPrintLocations
        {
            get { return _Behaviour_PrintAllPrintLocations; }
            set
            {
                if (_Behaviour_PrintAllPrintLocations == value) return;
                _Behaviour_PrintAllPrintLocations = value;
                NotifyPropertyChanged("Behaviour_PrintAllPrintLocations");
            }
        }

        [DataMember]
        public bool Behaviour_PrintOnSendedStatus
        {
            get { return _Behaviour_PrintOnSendedStatus; }
            set
            {
                if (_Behaviour_PrintOnSendedStatus == value) return;
                _Behaviour_PrintOnSendedStatus = value;
                NotifyPropertyChanged("Behaviour_PrintOnSendedStatus");
            }
        }

        [DataMember]
        public bool Behaviour_PrintOnRequestedStatus
        {
            get { return _Behaviour_PrintOnRequestedStatus; }
            set
            {
                if (_Behaviour_PrintOnRequestedStatus == value) return;
                _Behaviour_PrintOnRequestedStatus = value;
                NotifyPropertyChanged("Behaviour_PrintOnRequestedStatus");
            }
        }

        [DataMember]
        public bool Behaviour_PrintOnReadyStatus
        {
            get { return _Behaviour_PrintOnReadyStatus; }
            set
            {
                if (_Behaviour_PrintOnReadyStatus == value) return;
                _Behaviour_PrintOnReadyStatus = value;
                NotifyPropertyChanged("Behaviour_PrintOnReadyStatus");
            }
        }

        [DataMember]
        public bool Behaviour_PrintOnShippedStatus
        {
            get { return _Behaviour_PrintOnShippedStatus; }
            set
            {
                if (_Behaviour_PrintOnShippedStatus == value) return;
                _Behaviour_PrintOnShippedStatus = value;
                NotifyPropertyChanged("Behaviour_PrintOnShippedStatus");
            }
        }

        [DataMember]
        public bool Behaviour_PrintLabelOnSendStatus
        {
            get { return _Behaviour_PrintLabelOnSendStatus; }
            set
            {
                if (_Behaviour_PrintLabelOnSendStatus == value) return;
                _Behaviour_PrintLabelOnSendStatus = value;
                NotifyPropertyChanged("Behaviour_PrintLabelOnSendStatus");
            }
        }

        [DataMember]
        public bool Behaviour_PrintLabelAvailable
        {
            get { return _Behaviour_PrintLabelAvailable; }
            set
            {
                if (_Behaviour_PrintLabelAvailable == value) return;
                _Behaviour_PrintLabelAvailable = value;
                NotifyPropertyChanged("Behaviour_PrintLabelAvailable");
            }
        }

        /// <summary>
        /// The only string option in the Behaviour group. Its starting value comes from the field
        /// initializer rather than the constructor.
        /// </summary>
        [DataMember]
        public string Behaviour_NotInPrintLocationForeColor
        {
            get { return _Behaviour_NotInPrintLocationForeColor; }
            set
            {
                // String == compares contents in C#, so assigning an equal string with a different
                // reference raises no notification. Changing between null and a text value does
                // raise one.
                if (_Behaviour_NotInPrintLocationForeColor == value) return;
                _Behaviour_NotInPrintLocationForeColor = value;
                NotifyPropertyChanged("Behaviour_NotInPrintLocationForeColor");
            }
        }

        [DataMember]
        public bool Behaviour_PrintLabelOnShippedStatus
        {
            get { return _Behaviour_PrintLabelOnShippedStatus; }
            set
            {
                if (_Behaviour_PrintLabelOnShippedStatus == value) return;
                _Behaviour_PrintLabelOnShippedStatus = value;
                NotifyPropertyChanged("Behaviour_PrintLabelOnShippedStatus");
            }
        }

        [DataMember]
        public bool Behaviour_PrintLabelOnReadyStatus
        {
            get { return _Behaviour_PrintLabelOnReadyStatus; }
            set
            {
                if (_Behaviour_PrintLabelOnReadyStatus == value) return;
                _Behaviour_PrintLabelOnReadyStatus = value;
                NotifyPropertyChanged("Behaviour_PrintLabelOnReadyStatus");
            }
        }

        [DataMember]
        public bool Behaviour_PrintRequestedDetail
        {
            get { return _Behaviour_PrintRequestedDetail; }
            set
            {
                if (_Behaviour_PrintRequestedDetail == value) return;
                _Behaviour_PrintRequestedDetail = value;
                NotifyPropertyChanged("Behaviour_PrintRequestedDetail");
            }
        }

        [DataMember]
        public bool Behaviour_PrintRequestedLevel0
        {
            get { return _Behaviour_PrintRequestedLevel0; }
            set
            {
                if (_Behaviour_PrintRequestedLevel0 == value) return;
                _Behaviour_PrintRequestedLevel0 = value;
                NotifyPropertyChanged("Behaviour_PrintRequestedLevel0");
            }
        }

        [DataMember]
        public bool Behaviour_AutoShippedAfterRequest
        {
            get { return _Behaviour_AutoShippedAfterRequest; }
            set
            {
                if (_Behaviour_AutoShippedAfterRequest == value) return;
                _Behaviour_AutoShippedAfterRequest = value;
                NotifyPropertyChanged("Behaviour_AutoShippedAfterRequest");
            }
        }

        [DataMember]
        public bool Behaviour_PrintRequestedLevelOthers
        {
            get { return _Behaviour_PrintRequestedLevelOthers; }
            set
            {
                if (_Behaviour_PrintRequestedLevelOthers == value) return;
                _Behaviour_PrintRequestedLevelOthers = value;
                NotifyPropertyChanged("Behaviour_PrintRequestedLevelOthers");
            }
        }

        /// <summary>
        /// The constructor sets this and Behaviour_RequestCopies to 1. Neither property checks its
        /// range, so 0 or a negative number is stored as given.
        /// </summary>
        [DataMember]
        public int Behaviour_PrintCopies { get; set; }

        [DataMember]
        public int Behaviour_RequestCopies { get; set; }

        #endregion

        #region Print preparation

        /// <summary>
        /// PrintPreparation_Name_Guest_OnHeader starts true from the constructor, and the footer
        /// counterpart below starts false.
        /// </summary>
        [DataMember]
        public bool PrintPreparation_Name_Guest_OnHeader
        {
            get { return _PrintPreparation_Name_Guest_OnHeader; }
            set
            {
                if (_PrintPreparation_Name_Guest_OnHeader == value) return;
                _PrintPreparation_Name_Guest_OnHeader = value;
                NotifyPropertyChanged("PrintPreparation_Name_Guest_OnHeader");
            }
        }

        [DataMember]
        public bool PrintPreparation_Name_Guest_OnFooter
        {
            get { return _PrintPreparation_Name_Guest_OnFooter; }
            set
            {
                if (_PrintPreparation_Name_Guest_OnFooter == value) return;
                _PrintPreparation_Name_Guest_OnFooter = value;
                NotifyPropertyChanged("PrintPreparation_Name_Guest_OnFooter");
            }
        }

        [DataMember]
        public bool PrintPreparation_EnableMinHeight
        {
            get { return _PrintPreparation_EnableMinHeight; }
            set
            {
                if (_PrintPreparation_EnableMinHeight == value) return;
                _PrintPreparation_EnableMinHeight = value;
                NotifyPropertyChanged("PrintPreparation_EnableMinHeight");
            }
        }

        [DataMember]
        public bool PrintPreparation_IsDetailFontSizeEqualRoot
        {
            get { return _PrintPreparation_IsDetailFontSizeEqualRoot; }
            set
            {
                if (_PrintPreparation_IsDetailFontSizeEqualRoot == value) return;
                _PrintPreparation_IsDetailFontSizeEqualRoot = value;
                NotifyPropertyChanged("PrintPreparation_IsDetailFontSizeEqualRoot");
            }
        }

        [DataMember]
        public bool PrintPreparation_IsSyncItemFontSizeEqualRoot
        {
            get { return _PrintPreparation_IsSyncItemFontSizeEqualRoot; }
            set
            {
                if (_PrintPreparation_IsSyncItemFontSizeEqualRoot == value) return;
                _PrintPreparation_IsSyncItemFontSizeEqualRoot = value;
                NotifyPropertyChanged("PrintPreparation_IsSyncItemFontSizeEqualRoot");
            }
        }

        /// <summary>
        /// Caractes por línea
        /// </summary>
        [DataMember]
        public int PrintPreparation_CPL
        {
            get { return _PrintPreparation_CPL; }
            // Accepts any int, including 0 or negative values. The guard only suppresses the
            // notification when the value is equal to the current one.
            set
            {
                if (_PrintPreparation_CPL == value) return;
                _PrintPreparation_CPL = value;
                NotifyPropertyChanged("PrintPreparation_CPL");
            }
        }

        [DataMember]
        public string PrintPreparation_Header
        {
            get { return _PrintPreparation_Header; }
            set
            {
                if (_PrintPreparation_Header == value) return;
                _PrintPreparation_Header = value;
                NotifyPropertyChanged("PrintPreparation_Header");
            }
        }

        [DataMember]
        public string PrintPreparation_Footer
        {
            get { return _PrintPreparation_Footer; }
            set
            {
                if (_PrintPreparation_Footer == value) return;
                _PrintPreparation_Footer = value;
                NotifyPropertyChanged("PrintPreparation_Footer");
            }
        }

        [DataMember]
        public int PrintPreparation_FontSize
        {
            get { return _PrintPreparation_FontSize; }
            // After a change, this setter raises notifications for the font size itself and for
            // the four read-only properties computed from it. That is how bound views of the name
            // and the three Is flags refresh. A new property derived from the font size also needs
            // a notification here.
            set
            {
                if (_PrintPreparation_FontSize == value) return;
                _PrintPreparation_FontSize = value;
                NotifyPropertyChanged("PrintPreparation_FontSize");
                NotifyPropertyChanged("PrintPreparation_FontSizeName");
                NotifyPropertyChanged("IsNormal_PrintPreparation_FontSize");
                NotifyPropertyChanged("IsNormalPlus_PrintPreparation_FontSize");
                NotifyPropertyChanged("IsDoubleWidthAndHeight_PrintPreparation_FontSize");
            }
        }

        #endregion

        [DataMember]
        public int? Behaviour_TargetStatusOnClick
        {
            get { return _Behaviour_TargetStatusOnClick; }
            // For int?, == is lifted, so null compared with null returns early, while a change
            // between null and a number notifies. The second notification is for the derived enum
            // view.
            set
            {
                if (_Behaviour_TargetStatusOnClick == value) return;
                _Behaviour_TargetStatusOnClick = value;
                NotifyPropertyChanged("Behaviour_TargetStatusOnClick");
                NotifyPropertyChanged("Behaviour_TargetStatusOnClickEnum");
            }
        }

        #region Label

        [DataMember]
        public string LabelPrinterIp
        {
            get { return _LabelPrinterIp; }
            set
            {
                if (_LabelPrinterIp == value) return;
                _LabelPrinterIp = value;
                NotifyPropertyChanged("LabelPrinterIp");
            }
        }

        #endregion

        /// <summary>
        /// Has no DataMember and no backing field. Its value is recomputed from
        /// Behaviour_TargetStatusOnClick on every read.
        /// </summary>
        public ESendStatus? Behaviour_TargetStatusOnClickEnum
        {
            get
            {
                if (Behaviour_TargetStatusOnClick == null)
                    return null;

                // The cast from int to enum does no range check, so a stored number with no
                // matching ESendStatus member still comes back as an ESendStatus value.
                return (ESendStatus)Behaviour_TargetStatusOnClick.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Maps the current font size to a display label by checking the three Is properties in
        /// turn. For example, a size of 2 gives "NORMAL", 0 gives "GRANDE" and 1 gives "TRES
        /// GRANDE".
        /// </summary>
        public string PrintPreparation_FontSizeName
        {
            get
            {
                // The three checks test distinct values and cannot overlap, so their order does
                // not change the result. Any other size, such as 3 or -1, falls through to the
                // empty string.
                if (IsNormal_PrintPreparation_FontSize)
                    return "NORMAL";
                else if (IsNormalPlus_PrintPreparation_FontSize)
                    return "GRANDE";
                else if (IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                    return "TRES GRANDE";
                else return string.Empty;
            }
        }

        /// <summary>
        /// True only when PrintPreparation_FontSize is exactly 2.
        /// </summary>
        public bool IsNormal_PrintPreparation_FontSize
        {
            get { return PrintPreparation_FontSize == 2; }
        }

        public bool IsNormalPlus_PrintPreparation_FontSize
        {
            // True only for size 0, which is also the starting value, because the constructor
            // never sets the font size.
            get { return PrintPreparation_FontSize == 0; }
        }

        /// <summary>
        /// True only for size 1. Sizes 0, 1 and 2 are the only ones that produce a non-empty
        /// PrintPreparation_FontSizeName.
        /// </summary>
        public bool IsDoubleWidthAndHeight_PrintPreparation_FontSize
        {
            get { return PrintPreparation_FontSize == 1; }
        }
    }
}
