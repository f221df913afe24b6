/*
 * Defines a serializable set of payment settings: visibility switches for payment types,
 * SendAmount…ToTpe switches, credit note terms, start and length values for fields of a TR
 * barcode, RF credentials, the CashAutomate mode and a list of selected payment type ids. Most
 * stored settings are [DataMember] properties whose setter raises a change notification only when
 * the value really changes. The constructor fills defaults, Deserialize builds an instance from
 * JSON text or a default one for empty text, and ToString gives the JSON through Serialize, which
 * is how PaymentTypeOptionsConfigurationStateManager stores it in OpeConfig.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects {
    /// <summary>
    /// Under DataContract rules only members marked [DataMember] are serialized, so
    /// CashAutomateMode is left out and comes back through CashAutomateModeValue.
    /// </summary>
    [DataContract]
    public class PaymentTypeOptions : BaseObject {

        private bool _IsPaymentTypesVisibleOnSalesOrderView;
        [DataMember]
        public bool IsPaymentTypesVisibleOnSalesOrderView {
            get { return _IsPaymentTypesVisibleOnSalesOrderView; }
            set {
                // The setter compares first, so writing the value already held raises no
                // PropertyChanged; the other settable properties use the same guard, except the
                // auto-property SelectedPaymentTypeIds.
                if (_IsPaymentTypesVisibleOnSalesOrderView != value) {
                    _IsPaymentTypesVisibleOnSalesOrderView = value;
                    NotifyPropertyChanged("IsPaymentTypesVisibleOnSalesOrderView");
                }
            }
        }

        private bool _IsPaymentTypesVisibleOnBoulangerie;
        [DataMember]
        public bool IsPaymentTypesVisibleOnBoulangerie {
            get { return _IsPaymentTypesVisibleOnBoulangerie; }
            set {
                if (_IsPaymentTypesVisibleOnBoulangerie != value) {
                    _IsPaymentTypesVisibleOnBoulangerie = value;
                    NotifyPropertyChanged("IsPaymentTypesVisibleOnBoulangerie");
                }
            }
        }

        /// <summary>
        /// Like IsPaymentTypesVisibleOnBoulangerie, this starts true, while
        /// IsPaymentTypesVisibleOnSalesOrderView starts false.
        /// </summary>
        private bool _IsCashInVisibleOnBoulangerie;
        [DataMember]
        public bool IsCashInVisibleOnBoulangerie {
            get { return _IsCashInVisibleOnBoulangerie; }
            set {
                if (_IsCashInVisibleOnBoulangerie != value) {
                    _IsCashInVisibleOnBoulangerie = value;
                    NotifyPropertyChanged("IsCashInVisibleOnBoulangerie");
                }
            }
        }

        private bool _IsSubtotalCB_CRTBlocked;
        [DataMember]
        public bool IsSubtotalCB_CRTBlocked {
            get { return _IsSubtotalCB_CRTBlocked; }
            set {
                // Defaults to false, as does IsSubtotalTRBlocked; both are written directly to
                // their fields in the constructor.
                if (_IsSubtotalCB_CRTBlocked != value) {
                    _IsSubtotalCB_CRTBlocked = value;
                    NotifyPropertyChanged("IsSubtotalCB_CRTBlocked");
                }
            }
        }

        private bool _IsSubtotalTRBlocked;
        [DataMember]
        public bool IsSubtotalTRBlocked {
            get { return _IsSubtotalTRBlocked; }
            set {
                if (_IsSubtotalTRBlocked != value) {
                    _IsSubtotalTRBlocked = value;
                    NotifyPropertyChanged("IsSubtotalTRBlocked");
                }
            }
        }

        /// <summary>
        /// Starts true; the constructor sets it through the property, so a PropertyChanged for it
        /// is raised during construction.
        /// </summary>
        private bool _ShowCustomAmount;
        [DataMember]
        public bool ShowCustomAmount {
            get { return _ShowCustomAmount; }
            set {
                if (_ShowCustomAmount != value) {
                    _ShowCustomAmount = value;
                    NotifyPropertyChanged("ShowCustomAmount");
                }
            }
        }

        /// <summary>
        /// Of the four SendAmount…ToTpe switches only this one defaults to true; the CB_CLESS,
        /// CB_CRT and AMEX variants keep the bool default false.
        /// </summary>
        private bool _SendAmountCBToTpe;
        [DataMember]
        public bool SendAmountCBToTpe {
            get { return _SendAmountCBToTpe; }
            set {
                if (_SendAmountCBToTpe != value) {
                    _SendAmountCBToTpe = value;
                    NotifyPropertyChanged("SendAmountCBToTpe");
                }
            }
        }

        private bool _SendAmountCB_CLESSToTpe;
        [DataMember]
        public bool SendAmountCB_CLESSToTpe {
            get { return _SendAmountCB_CLESSToTpe; }
            set {
                if (_SendAmountCB_CLESSToTpe != value) {
                    _SendAmountCB_CLESSToTpe = value;
                    NotifyPropertyChanged("SendAmountCB_CLESSToTpe");
                }
            }
        }

        private bool _SendAmountCB_CRTToTpe;
        [DataMember]
        public bool SendAmountCB_CRTToTpe {
            get { return _SendAmountCB_CRTToTpe; }
            set {
                if (_SendAmountCB_CRTToTpe != value) {
                    _SendAmountCB_CRTToTpe = value;
                    NotifyPropertyChanged("SendAmountCB_CRTToTpe");
                }
            }
        }

        private bool _SendAmountAMEXToTpe;
        [DataMember]
        public bool SendAmountAMEXToTpe {
            get { return _SendAmountAMEXToTpe; }
            set {
                if (_SendAmountAMEXToTpe != value) {
                    _SendAmountAMEXToTpe = value;
                    NotifyPropertyChanged("SendAmountAMEXToTpe");
                }
            }
        }

        private double _CreditNoteValidityInDay;
        [DataMember]
        public double CreditNoteValidityInDay {
            get { return _CreditNoteValidityInDay; }
            set {
                // Exact double comparison: 180 and 180.0 are the same value, but any result
                // differing in the last bit counts as a change.
                if (_CreditNoteValidityInDay != value) {
                    _CreditNoteValidityInDay = value;
                    NotifyPropertyChanged("CreditNoteValidityInDay");
                }
            }
        }

        private string _CreditNoteConditions;
        [DataMember]
        public string CreditNoteConditions {
            get { return _CreditNoteConditions; }
            set {
                // String != compares text, so assigning equal text raises nothing, while null and
                // the empty string count as different values.
                if (_CreditNoteConditions != value) {
                    _CreditNoteConditions = value;
                    NotifyPropertyChanged("CreditNoteConditions");
                }
            }
        }

        /// <summary>
        /// Held as a string, so leading zeros are kept exactly as entered.
        /// </summary>
        private string _CreditNoteForceAcceptCode;
        [DataMember]
        public string CreditNoteForceAcceptCode {
            get { return _CreditNoteForceAcceptCode; }
            set {
                if (_CreditNoteForceAcceptCode != value) {
                    _CreditNoteForceAcceptCode = value;
                    NotifyPropertyChanged("CreditNoteForceAcceptCode");
                }
            }
        }

        private bool _CreditNote_PrintVoucher;
        [DataMember]
        public bool CreditNote_PrintVoucher
        {
            get { return _CreditNote_PrintVoucher; }
            set {
                if (_CreditNote_PrintVoucher != value) {
                    _CreditNote_PrintVoucher = value;
                    NotifyPropertyChanged("CreditNote_PrintVoucher");
                }
            }
        }
        /// <summary>
        /// TR_UseBarcode is a separate switch; the layout values below keep their defaults whether
        /// it is on or off.
        /// </summary>
        private bool _TR_UseBarcode;
        [DataMember]
        public bool TR_UseBarcode {
            get { return _TR_UseBarcode; }
            set {
                if (_TR_UseBarcode != value) {
                    _TR_UseBarcode = value;
                    NotifyPropertyChanged("TR_UseBarcode");
                }
            }
        }

        private int _TR_BarcodeLength;
        [DataMember]
        public int TR_BarcodeLength {
            get { return _TR_BarcodeLength; }
            set {
                if (_TR_BarcodeLength != value) {
                    _TR_BarcodeLength = value;
                    NotifyPropertyChanged("TR_BarcodeLength");
                }
            }
        }

        /// <summary>
        /// Stored as given, with no range check in this class, like the other TR_Barcode values.
        /// </summary>
        private int _TR_BarcodeValueStart;
        [DataMember]
        public int TR_BarcodeValueStart {
            get { return _TR_BarcodeValueStart; }
            set {
                if (_TR_BarcodeValueStart != value) {
                    _TR_BarcodeValueStart = value;
                    NotifyPropertyChanged("TR_BarcodeValueStart");
                }
            }
        }

        private int _TR_BarcodeValueLength;
        [DataMember]
        public int TR_BarcodeValueLength {
            get { return _TR_BarcodeValueLength; }
            set {
                if (_TR_BarcodeValueLength != value) {
                    _TR_BarcodeValueLength = value;
                    NotifyPropertyChanged("TR_BarcodeValueLength");
                }
            }
        }

        private int _TR_BarcodeProviderStart;
        [DataMember]
        public int TR_BarcodeProviderStart {
            get { return _TR_BarcodeProviderStart; }
            set {
                if (_TR_BarcodeProviderStart != value) {
                    _TR_BarcodeProviderStart = value;
                    NotifyPropertyChanged("TR_BarcodeProviderStart");
                }
            }
        }

        private int _TR_BarcodeProviderLength;
        [DataMember]
        public int TR_BarcodeProviderLength {
            get { return _TR_BarcodeProviderLength; }
            set {
                if (_TR_BarcodeProviderLength != value) {
                    _TR_BarcodeProviderLength = value;
                    NotifyPropertyChanged("TR_BarcodeProviderLength");
                }
            }
        }

        private int _TR_BarcodeYearStart;
        [DataMember]
        public int TR_BarcodeYearStart {
            get { return _TR_BarcodeYearStart; }
            set {
                if (_TR_BarcodeYearStart != value) {
                    _TR_BarcodeYearStart = value;
                    NotifyPropertyChanged("TR_BarcodeYearStart");
                }
            }
        }

        private int _TR_BarcodeYearLength;
        [DataMember]
        public int TR_BarcodeYearLength {
            get { return _TR_BarcodeYearLength; }
            set {
                if (_TR_BarcodeYearLength != value) {
                    _TR_BarcodeYearLength = value;
                    NotifyPropertyChanged("TR_BarcodeYearLength");
                }
            }
        }

        private int _TR_BarcodeLimitMonth;
        [DataMember]
        public int TR_BarcodeLimitMonth {
            get { return _TR_BarcodeLimitMonth; }
            set {
                if (_TR_BarcodeLimitMonth != value) {
                    _TR_BarcodeLimitMonth = value;
                    NotifyPropertyChanged("TR_BarcodeLimitMonth");
                }
            }
        }

        private int _TR_BarcodeLimitDay;
        [DataMember]
        public int TR_BarcodeLimitDay {
            get { return _TR_BarcodeLimitDay; }
            set {
                if (_TR_BarcodeLimitDay != value) {
                    _TR_BarcodeLimitDay = value;
                    NotifyPropertyChanged("TR_BarcodeLimitDay");
                }
            }
        }

        /// <summary>
        /// Defaults to false; the constructor does not touch it.
        /// </summary>
        private bool _TR_AutoConvertToCreditNote;
        [DataMember]
        public bool TR_AutoConvertToCreditNote
        {
            get { return _TR_AutoConvertToCreditNote; }
            set
            {
                if (_TR_AutoConvertToCreditNote != value) {
                    _TR_AutoConvertToCreditNote = value;
                    NotifyPropertyChanged("TR_AutoConvertToCreditNote");
                }
            }
        }


        /// <summary>
        /// Along with [DataMember], Newtonsoft's JsonConverter attribute routes this value through
        /// SecretStringConverter when it is written to or read from JSON, instead of the default
        /// string handling.
        /// </summary>
        private string _RF_User;
        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string RF_User {
            get { return _RF_User; }
            set {
                if (_RF_User != value) {
                    _RF_User = value;
                    NotifyPropertyChanged("RF_User");
                }
            }
        }

        /// <summary>
        /// Uses the same SecretStringConverter as RF_User and RF_ApiKey.
        /// </summary>
        private string _RF_Pwd;
        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string RF_Pwd {
            get { return _RF_Pwd; }
            set {
                if (_RF_Pwd != value) {
                    _RF_Pwd = value;
                    NotifyPropertyChanged("RF_Pwd");
                }
            }
        }

        private string _RF_ApiKey;
        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string RF_ApiKey
        {
            get { return _RF_ApiKey; }
            set {
                if (_RF_ApiKey != value) {
                    _RF_ApiKey = value;
                    NotifyPropertyChanged("RF_ApiKey");
                }
            }
        }

        private int _CashAutomateModeValue;
        [DataMember]
        public int CashAutomateModeValue {
            get { return _CashAutomateModeValue; }
            set {
                if (_CashAutomateModeValue != value) {
                    _CashAutomateModeValue = value;
                    NotifyPropertyChanged("CashAutomateModeValue");
                    // Also announces CashAutomateMode, since that property has no field and is
                    // computed from this value on each read.
                    NotifyPropertyChanged("CashAutomateMode");
                }
            }
        }

        public ECashAutomateMode CashAutomateMode {
            // Plain cast of the stored int; C# enum casts accept any integer, so an unknown stored
            // number passes through as is.
            get { return (ECashAutomateMode)this.CashAutomateModeValue; }
            
        }

        /// <summary>
        /// Defaults to false and has no link to CashAutomateModeValue inside this class.
        /// </summary>
        private bool _IsCashAutomateConfirm;
        [DataMember]
        public bool IsCashAutomateConfirm
        {
            get { return _IsCashAutomateConfirm; }
            set {
                if (_IsCashAutomateConfirm != value) {
                    _IsCashAutomateConfirm = value;
                    NotifyPropertyChanged("IsCashAutomateConfirm");
                }
            }
        }

        /// <summary>
        /// Auto-property: replacing the list or changing its contents raises no PropertyChanged.
        /// The constructor starts it as an empty list.
        /// </summary>
        [DataMember]
        public List<Guid> SelectedPaymentTypeIds { get; set; }

        private bool _WEB_FreeSli;
        [DataMember]
        public bool WEB_FreeSli {
            get { return _WEB_FreeSli; }
            set {
                if (_WEB_FreeSli != value) {
                    _WEB_FreeSli = value;
                    // Calls NotifyPropertyChanged through this., which behaves the same as the
                    // unqualified calls elsewhere.
                    this.NotifyPropertyChanged("WEB_FreeSli");
                }
            }
        }

		/// <summary>
		/// Fills defaults: the first four assignments go through properties and raise
		/// PropertyChanged, and the field writes after them skip both the guard and the
		/// notifications.
		/// </summary>
		public PaymentTypeOptions() : base() {
            this.CreditNoteValidityInDay = 180d;
            this.CreditNoteConditions = "UTILISABLE EN UNE SEULE FOIS SUR PRESENTATION DE CE BON";
            this.ShowCustomAmount = true;
            this.SendAmountCBToTpe = true;
            this._IsPaymentTypesVisibleOnSalesOrderView = false;
            this._IsPaymentTypesVisibleOnBoulangerie = true;
            this._IsCashInVisibleOnBoulangerie = true;
            this._IsSubtotalTRBlocked = false;
            this._IsSubtotalCB_CRTBlocked = false;

            // Default layout for a 24-character code: the 5-character value field starts at 11,
            // and 11 + 5 = 16 is where the 1-character provider field starts, so the two sit back
            // to back; the 1-character year field at 23 gives 23 + 1 = 24, equal to
            // TR_BarcodeLength.
            this._TR_BarcodeLength = 24;
            this._TR_BarcodeProviderLength = 1;
            this._TR_BarcodeProviderStart = 16;
            this._TR_BarcodeValueLength = 5;
            this._TR_BarcodeValueStart = 11;
            this._TR_BarcodeLimitDay = 5;
            this._TR_BarcodeLimitMonth = 2;
            this._TR_BarcodeYearLength = 1;
            this._TR_BarcodeYearStart = 23;

            this._CreditNoteForceAcceptCode = "789";

            // RF_User starts empty rather than null, while RF_ApiKey is not set and stays null.
            this._RF_User = string.Empty;
            this._RF_Pwd = "<RF_DEFAULT_PASSWORD>";

            // Starting with an empty list lets callers add ids to a new instance without a null
            // check.
            this.SelectedPaymentTypeIds = new List<Guid>();
        }

        /// <summary>
        /// Null or empty text gives a new default instance; otherwise whatever ObjectHelper returns
        /// for the JSON, null included, is returned as is, and
        /// PaymentTypeOptionsConfigurationStateManager swaps a null for a new instance.
        /// </summary>
        public static PaymentTypeOptions Deserialize(string dataInJson) {
            if (!string.IsNullOrEmpty(dataInJson)) {
                return ObjectHelper.DeserializeObject<PaymentTypeOptions>(dataInJson, true);
            } else {
                return new PaymentTypeOptions();
            }
        }

        /// <summary>
        /// Uses the same ObjectHelper flag value as Deserialize, so writing and reading share one
        /// setting.
        /// </summary>
        public static string Serialize(PaymentTypeOptions data) {
            return ObjectHelper.SerializeObject(data, true);
        }

		/// <summary>
		/// ToString returns the JSON text, which is what
		/// PaymentTypeOptionsConfigurationStateManager.Synchronize stores in OpeConfig.
		/// </summary>
		public override string ToString() {
			return Serialize(this);
		}
    }
}
