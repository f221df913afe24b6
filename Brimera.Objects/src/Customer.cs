/*
 * Holds one customer record as a serializable data contract. Its backed properties raise change
 * notifications through NotifyPropertyChanged only when the new value differs from the stored one.
 * Several computed properties read another stored field instead of their own: the reward count
 * lives in PasswordSalt, the advertising flags in ExtraI1, and option queries go through a
 * CustomerOptionsManager built from the Options string. The setters of those backing fields also
 * announce the computed names that depend on them, so bound views re-read them. Static members
 * supply cash-in method codes with their labels, connector locations and a formatter for
 * advertising flags.
 */
using System;
using System.Runtime.Serialization;
using Brimera.Common;
using System.Text;

namespace Brimera.Objects
{
    [DataContract]
    public class Customer : BaseObject
    {
        public static readonly string FilePrefix = "CUST";
        /// <summary>
        /// The two cash-in method codes. S_GetDiplayedCashInMethod compares a stored code against
        /// exactly these strings, so changing either value changes which stored codes get a label.
        /// </summary>
        public static readonly string CashInMethod_FreeAmount = "FREE";
        public static readonly string CashInMethod_TotalReceiptAmount = "RECEIPT";

        /// <summary>
        /// Maps a cash-in code to its French on-screen label using ordinal, case-sensitive string
        /// equality. A null, differently cased or unknown code falls through to an empty string
        /// instead of throwing; for example "receipt" gives "".
        /// </summary>
        public static string S_GetDiplayedCashInMethod(string cashInMethod)
        {
            if (cashInMethod == Customer.CashInMethod_TotalReceiptAmount)
            {
                return "SELECTION TICKETS";
            }
            else if (cashInMethod == Customer.CashInMethod_FreeAmount)
            {
                return "ENCAISSEMENT LIBRE";
            }
            return string.Empty;
        }

        /// <summary>
        /// Fixed absolute directory and executable names for three external connector programs,
        /// paired as directory then file name. Because they are static readonly rather than const,
        /// other assemblies read the current value at run time instead of copying it in at compile
        /// time.
        /// </summary>
        public static readonly string PEPPIA_Dll_Directory = @"C:\BrimeraTools\PeppiaConnector";
        public static readonly string PEPPIA_Dll_Name = @"Brimera.Partner.Peppia.WinForms.exe";

        public static readonly string BELORDER_Connector_Directory = @"C:\BrimeraTools\BelorderConnector";
        public static readonly string BELORDER_Connector_Name = @"BelorderProxy.exe";

        public static readonly string QRCodeAnalyzer_Connector_Directory = @"C:\BrimeraTools\QRCodeAnalyzerConnector";
        public static readonly string QRCodeAnalyzer_Connector_Name = @"Brimera.WebDataConnector.exe";

        public Customer()
        {
            // The chained assignment gives CreateDate, xModifiedDate and ModifiedDate the same
            // local-time instant, so a new customer starts with all three equal.
            this.CreateDate = this.xModifiedDate = this.ModifiedDate = DateTime.Now;
        }

        [DataMember]
        public Guid CustomerId
        {
            get;
            set;
        }

        private string _AccountNumber;

        [DataMember]
        public string AccountNumber
        {
            get
            {
                return this._AccountNumber;
            }
            set
            {
                // The equality guard keeps the assignment of an unchanged value silent. Every
                // backed setter in this class follows the same pattern, so the string passed to
                // NotifyPropertyChanged must match the property name exactly for bindings to
                // refresh.
                if (this._AccountNumber != value)
                {
                    this._AccountNumber = value;
                    this.NotifyPropertyChanged("AccountNumber");
                }
            }
        }

        private string _AlternateAccountNumber;

        [DataMember]
        public string AlternateAccountNumber
        {
            get
            {
                return this._AlternateAccountNumber;
            }
            set
            {
                if (this._AlternateAccountNumber != value)
                {
                    this._AlternateAccountNumber = value;
                    this.NotifyPropertyChanged("AlternateAccountNumber");
                }
            }
        }

        /// <summary>
        /// Plain auto-properties like this one raise no change notification, unlike the backed
        /// properties around them.
        /// </summary>
        [DataMember]
        public DateTime CreateDate
        {
            get;
            set;
        }

        [DataMember]
        public DateTime ModifiedDate
        {
            get;
            set;
        }

        private string _Login;

        [DataMember]
        public string Login
        {
            get
            {
                return this._Login;
            }
            set
            {
                if (this._Login != value)
                {
                    this._Login = value;
                    this.NotifyPropertyChanged("Login");
                }
            }
        }

        private string _Email;

        [DataMember]
        public string Email
        {
            get
            {
                return this._Email;
            }
            set
            {
                if (this._Email != value)
                {
                    this._Email = value;
                    this.NotifyPropertyChanged("Email");
                }
            }
        }

        private string _Email2;

        [DataMember]
        public string Email2
        {
            get
            {
                return this._Email2;
            }
            set
            {
                if (this._Email2 != value)
                {
                    this._Email2 = value;
                    this.NotifyPropertyChanged("Email2");
                }
            }
        }

        private string _BillingEmail;

        [DataMember]
        public string BillingEmail
        {
            get
            {
                return this._BillingEmail;
            }
            set
            {
                if (this._BillingEmail != value)
                {
                    this._BillingEmail = value;
                    this.NotifyPropertyChanged("BillingEmail");
                }
            }
        }

        private bool _IsActive;

        [DataMember]
        public bool IsActive
        {
            get
            {
                return this._IsActive;
            }
            set
            {
                if (this._IsActive != value)
                {
                    this._IsActive = value;
                    this.NotifyPropertyChanged("IsActive");
                }
            }
        }

        private string _PasswordHash;

        [DataMember]
        public string PasswordHash
        {
            get
            {
                return this._PasswordHash;
            }
            set
            {
                if (this._PasswordHash != value)
                {
                    this._PasswordHash = value;
                    this.NotifyPropertyChanged("PasswordHash");
                }
            }
        }

        private string _PasswordSalt;

        [DataMember]
        public string PasswordSalt
        {
            get
            {
                return this._PasswordSalt;
            }
            set
            {
                if (this._PasswordSalt != value)
                {
                    this._PasswordSalt = value;
                    this.NotifyPropertyChanged("PasswordSalt");
                    // StartedCustomerOptionFlags reads this same field, so its listeners are told
                    // about every change made here. That includes the writes coming from
                    // AddReward, RemoveReward and GetRewardCount.
                    this.NotifyPropertyChanged("StartedCustomerOptionFlags");
                }
            }
        }

        /// <summary>
        /// A second name for PasswordSalt: reading returns it and writing goes through the
        /// PasswordSalt setter, so notifications for both names fire from there. It has no
        /// DataMember attribute, so it adds nothing to the serialized form.
        /// </summary>
        public string StartedCustomerOptionFlags
        {
            get
            {
                return this.PasswordSalt;
            }
            set
            {
                this.PasswordSalt = value;
            }
        }

        private string _Password;

        [DataMember]
        public string Password
        {
            get
            {
                return this._Password;
            }
            set
            {
                if (this._Password != value)
                {
                    this._Password = value;
                    this.NotifyPropertyChanged("Password");
                }
            }
        }

        private bool _UseClearPassword;

        [DataMember]
        public bool UseClearPassword
        {
            get
            {
                return this._UseClearPassword;
            }
            set
            {
                if (this._UseClearPassword != value)
                {
                    this._UseClearPassword = value;
                    this.NotifyPropertyChanged("UseClearPassword");
                }
            }
        }

        private string _ImageSource;

        [DataMember]
        public string ImageSource
        {
            get
            {
                return this._ImageSource;
            }
            set
            {
                if (this._ImageSource != value)
                {
                    this._ImageSource = value;
                    this.NotifyPropertyChanged("ImageSource");
                }
            }
        }

        private string _Description;

        [DataMember]
        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                if (this._Description != value)
                {
                    this._Description = value;
                    this.NotifyPropertyChanged("Description");
                }
            }
        }

        private ECustomerStatus _Status;

        [DataMember]
        public ECustomerStatus Status
        {
            get
            {
                return this._Status;
            }
            set
            {
                if (this._Status != value)
                {
                    this._Status = value;
                    this.NotifyPropertyChanged("Status");
                }
            }
        }
        /// <summary>
        /// True for Obsolete and for every status whose underlying value is greater, so the result
        /// depends on the declaration order of ECustomerStatus. Any member declared after Obsolete
        /// with a higher value also counts as obsolete.
        /// </summary>
        public bool IsObsoleteStatus
        {
            get
            {
                return this.Status >= ECustomerStatus.Obsolete;
            }
        }

        [DataMember]
        public DateTime xModifiedDate
        {
            get;
            set;
        }

        [DataMember]
        public Guid? PersonId
        {
            get;
            set;
        }

        private string _BasicAddress;

        [DataMember]
        public string BasicAddress
        {
            get
            {
                return this._BasicAddress;
            }
            set
            {
                if (this._BasicAddress != value)
                {
                    this._BasicAddress = value;
                    this.NotifyPropertyChanged("BasicAddress");
                }
            }
        }

        [DataMember]
        public Guid? AccountingAccountId
        {
            get;
            set;
        }

        [DataMember]
        public decimal CustomerAccountFidelityPoints
        {
            get;
            set;
        }

        [DataMember]
        public decimal CustomerAccountBalance
        {
            get;
            set;
        }

        /// <summary>
        /// Date du dernier achat faisant l'obtet d'une compta
        /// </summary>
        [DataMember]
        public DateTime? LastVisitDate
        {
            get;
            set;
        }

        /// <summary>
        /// Nombre d'achats d'achats faisant l'obtet d'une compta
        /// </summary>
        [DataMember]
        public int VisitCount
        {
            get;
            set;
        }

        /// <summary>
        /// Besides being stored, AltId1 feeds Typology, but only while IsSociety is true.
        /// </summary>
        private string _AltId1;

        [DataMember]
        public string AltId1
        {
            get
            {
                return this._AltId1;
            }
            set
            {
                if (this._AltId1 != value)
                {
                    this._AltId1 = value;
                    this.NotifyPropertyChanged("AltId1");
                }
            }
        }

        private string _AltId2;

        [DataMember]
        public string AltId2
        {
            get
            {
                return this._AltId2;
            }
            set
            {
                if (this._AltId2 != value)
                {
                    this._AltId2 = value;
                    this.NotifyPropertyChanged("AltId2");
                }
            }
        }

        private string _AltId3;

        [DataMember]
        public string AltId3
        {
            get
            {
                return this._AltId3;
            }
            set
            {
                if (this._AltId3 != value)
                {
                    this._AltId3 = value;
                    this.NotifyPropertyChanged("AltId3");
                }
            }
        }

        private string _NameAlias1;

        [DataMember]
        public string NameAlias1
        {
            get
            {
                return this._NameAlias1;
            }
            set
            {
                if (this._NameAlias1 != value)
                {
                    this._NameAlias1 = value;
                    this.NotifyPropertyChanged("NameAlias1");
                }
            }
        }

        private string _NameAlias2;

        [DataMember]
        public string NameAlias2
        {
            get
            {
                return this._NameAlias2;
            }
            set
            {
                if (this._NameAlias2 != value)
                {
                    this._NameAlias2 = value;
                    this.NotifyPropertyChanged("NameAlias2");
                }
            }
        }

        private string _ContactName;

        [DataMember]
        public string ContactName
        {
            get
            {
                return this._ContactName;
            }
            set
            {
                if (this._ContactName != value)
                {
                    this._ContactName = value;
                    this.NotifyPropertyChanged("ContactName");
                }
            }
        }

        [DataMember]
        public int xFlags
        {
            get;
            set;
        }

        private bool _IsSociety;

        [DataMember]
        public bool IsSociety
        {
            get
            {
                return this._IsSociety;
            }
            set
            {
                if (this._IsSociety != value)
                {
                    this._IsSociety = value;

                    // IsDiffPayment and IsDirectPayment are announced as well, so bindings on
                    // those flags re-read them whenever the customer switches between society and
                    // individual.
                    this.NotifyPropertyChanged("IsSociety");
                    this.NotifyPropertyChanged("IsDiffPayment");
                    this.NotifyPropertyChanged("IsDirectPayment");
                }
            }
        }

        private decimal? _AllTotalDue;

        [DataMember]
        public decimal? AllTotalDue
        {
            get
            {
                return this._AllTotalDue;
            }
            set
            {
                // Comparison on nullable values is lifted: going from null to 0 counts as a change
                // and notifies, while null to null does not.
                if (this._AllTotalDue != value)
                {
                    this._AllTotalDue = value;
                    this.NotifyPropertyChanged("AllTotalDue");
                }
            }
        }

        private decimal? _SessionTotalDue;

        [DataMember]
        public decimal? SessionTotalDue
        {
            get
            {
                return this._SessionTotalDue;
            }
            set
            {
                if (this._SessionTotalDue != value)
                {
                    this._SessionTotalDue = value;
                    this.NotifyPropertyChanged("SessionTotalDue");
                }
            }
        }

        private int? _ExtraI1;

        [DataMember]
        public int? ExtraI1
        {
            get
            {
                return this._ExtraI1;
            }
            set
            {
                if (this._ExtraI1 != value)
                {
                    this._ExtraI1 = value;
                    // ExtraI1 is the storage behind AdvertisingOption, so the four properties
                    // derived from it are announced too. Writing AdvertisingOption lands here and
                    // fires all five names.
                    this.NotifyPropertyChanged("ExtraI1");
                    this.NotifyPropertyChanged("DisplayAdvertisingOption");
                    this.NotifyPropertyChanged("AdvertisingOption");
                    this.NotifyPropertyChanged("HasAdvertisingOptionMail");
                    this.NotifyPropertyChanged("HasAdvertisingOptionSms");
                }
            }
        }

        /// <summary>
        /// ExtraI2 is the second input to Typology. Its setter announces only its own name.
        /// </summary>
        private int? _ExtraI2;

        [DataMember]
        public int? ExtraI2
        {
            get
            {
                return this._ExtraI2;
            }
            set
            {
                if (this._ExtraI2 != value)
                {
                    this._ExtraI2 = value;
                    this.NotifyPropertyChanged("ExtraI2");
                }
            }
        }

        /// <summary>
        /// Computed on every read by CustomerTypology.Get. AltId1 is passed only for societies and
        /// null otherwise, so an individual's AltId1 never affects the result; ExtraI2 is passed in
        /// both cases.
        /// </summary>
        public string Typology
        {
            get
            {
                return CustomerTypology.Get(this.IsSociety ? this.AltId1 : null, this.ExtraI2);
            }
        }

        private string _ExtraS1;

        [DataMember]
        public string ExtraS1
        {
            get
            {
                return this._ExtraS1;
            }
            set
            {
                if (this._ExtraS1 != value)
                {
                    this._ExtraS1 = value;
                    this.NotifyPropertyChanged("ExtraS1");
                }
            }
        }

        private string _ExtraS2;

        [DataMember]
        public string ExtraS2
        {
            get
            {
                return this._ExtraS2;
            }
            set
            {
                if (this._ExtraS2 != value)
                {
                    this._ExtraS2 = value;
                    this.NotifyPropertyChanged("ExtraS2");
                }
            }
        }

        /// <summary>
        /// Falls back to Email2 only when Email is null or empty. A whitespace-only Email is still
        /// returned, and when both are empty the result is Email2 as stored, possibly null.
        /// </summary>
        public string GetFirstEmail()
        {
            if (string.IsNullOrEmpty(this.Email))
            {
                return this.Email2;
            }

            return this.Email;
        }

        private string _GroupInfo;

        [DataMember]
        public string GroupInfo
        {
            get
            {
                return this._GroupInfo;
            }
            set
            {
                if (this._GroupInfo != value)
                {
                    this._GroupInfo = value;
                    this.NotifyPropertyChanged("GroupInfo");
                }
            }
        }

        private string _Options;

        [DataMember]
        public string Options
        {
            get
            {
                return this._Options;
            }
            set
            {
                if (this._Options != value)
                {
                    this._Options = value;
                    // The manager is rebuilt before any notification goes out. Handlers reacting
                    // to the names below therefore already query the new option string.
                    this._OptionsManager = new CustomerOptionsManager(this._Options);

                    this.NotifyPropertyChanged("Options");
                    this.NotifyPropertyChanged("IsDiffPayment");
                    this.NotifyPropertyChanged("IsDirectPayment");
                    this.NotifyPropertyChanged("DiscountCustomerOptionDetail");
                    this.NotifyPropertyChanged("HasVipOrAutOptions");
                    this.NotifyPropertyChanged("DisplayedOptions");
                    this.NotifyPropertyChanged("VipOrAutOptions");
                    this.NotifyPropertyChanged("HasCTicOption");
                    this.NotifyPropertyChanged("HasCLbrOption");
                }
            }
        }

        /// <summary>
        /// Like the other option-derived properties below, this is computed on each read through
        /// OptionsManager, so it follows the current Options string without any cached copy of its
        /// own.
        /// </summary>
        public string DisplayedOptions
        {
            get
            {
                return this.OptionsManager.GetDiplayedOptions();
            }
        }

        /// <summary>
        /// Each payment flag asks the manager whether one specific option code is present in the
        /// parsed Options.
        /// </summary>
        public bool IsDirectPayment
        {
            get
            {
                return this.OptionsManager.HasOption(CustomerOptionCodes.Option_DIRC);
            }
        }

        public bool IsDiffPayment
        {
            get
            {
                return this.OptionsManager.HasOption(CustomerOptionCodes.Option_DIFF);
            }
        }

        /// <summary>
        /// HasVipOrAutOptions and VipOrAutOptions both come from the manager's discount-option
        /// queries, so they change only when Options changes.
        /// </summary>
        public bool HasVipOrAutOptions
        {
            get
            {
                return this.OptionsManager.HasDiscountOption();
            }
        }

        public string VipOrAutOptions
        {
            get
            {
                return this.OptionsManager.GetDiplayedDiscountOptions();
            }
        }

        /// <summary>
        /// The CTIC and CLBR checks use the same single-code lookup as the payment flags.
        /// </summary>
        public bool HasCTicOption
        {
            get
            {
                return this.OptionsManager.HasOption(CustomerOptionCodes.Option_CTIC);
            }
        }

        public bool HasCLbrOption
        {
            get
            {
                return this.OptionsManager.HasOption(CustomerOptionCodes.Option_CLBR);
            }
        }

        /// <summary>
        /// Returns the same text as VipOrAutOptions. The Options setter announces both names.
        /// </summary>
        public string DiscountCustomerOptionDetail
        {
            get
            {
                return this.OptionsManager.GetDiplayedDiscountOptions();
            }
        }

        /// <summary>
        /// True only when the stored reward count is above zero, so an empty, zero or negative
        /// count reads as false. Reading this can write PasswordSalt, because GetRewardCount
        /// converts "R"-style values in place.
        /// </summary>
        public bool HasStartedCustomerOptions
        {
            get
            {
                return this.GetRewardCount() > 0;
            }
        }

        /// <summary>
        /// Increments the count stored as text in PasswordSalt. It calls GetRewardCount first, so
        /// an "R"-style value is converted before the addition; for example "RR" reads as 2 and
        /// becomes "3". The write goes through the setter, so the PasswordSalt and
        /// StartedCustomerOptionFlags notifications fire.
        /// </summary>
        public void AddReward()
        {
            this.PasswordSalt = (this.GetRewardCount() + 1).ToString();
        }

        /// <summary>
        /// Decrements the same counter by one. A count of 2 becomes "1", and a count of 0 becomes
        /// "-1".
        /// </summary>
        public void RemoveReward()
        {
            this.PasswordSalt = (this.GetRewardCount() - 1).ToString();
        }

        /// <summary>
        /// Reads the reward count kept in PasswordSalt. Null, empty or whitespace-only text gives 0
        /// without writing anything.
        /// </summary>
        public int GetRewardCount()
        {
            if (string.IsNullOrWhiteSpace(this.PasswordSalt))
            {
                return 0;
            }
            // A value starting with "R" is taken as one mark per character and is replaced in
            // place by its length; for example "RRR" becomes "3". Because the write goes through
            // the setter, a plain read here can raise change notifications.
            if (this.PasswordSalt.StartsWith("R"))
            {
                this.PasswordSalt = this.PasswordSalt.Length.ToString();
            }

            // The numeric text is converted with ToInt, passing 0 as its fallback argument.
            return this.PasswordSalt.ToInt(0);
        }

        private string _SystemInfo;

        [DataMember]
        public string SystemInfo
        {
            get
            {
                return this._SystemInfo;
            }
            set
            {
                if (this._SystemInfo != value)
                {
                    this._SystemInfo = value;
                    this.NotifyPropertyChanged("SystemInfo");
                }
            }
        }

        private string _AdditionnalInformation;

        [DataMember]
        public string AdditionnalInformation
        {
            get
            {
                return this._AdditionnalInformation;
            }
            set
            {
                if (this._AdditionnalInformation != value)
                {
                    this._AdditionnalInformation = value;
                    this.NotifyPropertyChanged("AdditionnalInformation");
                }
            }
        }

        private string _IndexId;

        [DataMember]
        public string IndexId
        {
            get
            {
                return this._IndexId;
            }
            set
            {
                if (this._IndexId != value)
                {
                    this._IndexId = value;
                    this.NotifyPropertyChanged("IndexId");
                }
            }
        }

        private decimal? _InitialAllTotalDue;

        [DataMember]
        public decimal? InitialAllTotalDue
        {
            get
            {
                return this._InitialAllTotalDue;
            }
            set
            {
                if (this._InitialAllTotalDue != value)
                {
                    this._InitialAllTotalDue = value;
                    this.NotifyPropertyChanged("InitialAllTotalDue");
                }
            }
        }

        private decimal? _InitialCustomerAccountBalance;

        [DataMember]
        public decimal? InitialCustomerAccountBalance
        {
            get
            {
                return this._InitialCustomerAccountBalance;
            }
            set
            {
                if (this._InitialCustomerAccountBalance != value)
                {
                    this._InitialCustomerAccountBalance = value;
                    this.NotifyPropertyChanged("InitialCustomerAccountBalance");
                }
            }
        }

        private DateTime? _InitialCustomerAccountBalanceDate;

        [DataMember]
        public DateTime? InitialCustomerAccountBalanceDate
        {
            get
            {
                return this._InitialCustomerAccountBalanceDate;
            }
            set
            {
                if (this._InitialCustomerAccountBalanceDate != value)
                {
                    this._InitialCustomerAccountBalanceDate = value;
                    this.NotifyPropertyChanged("InitialCustomerAccountBalanceDate");
                }
            }
        }

        private decimal? _InitialSessionTotalDue;

        [DataMember]
        public decimal? InitialSessionTotalDue
        {
            get
            {
                return this._InitialSessionTotalDue;
            }
            set
            {
                if (this._InitialSessionTotalDue != value)
                {
                    this._InitialSessionTotalDue = value;
                    this.NotifyPropertyChanged("InitialSessionTotalDue");
                }
            }
        }

        private decimal? _PartPatronale;

        [DataMember]
        public decimal? PartPatronale
        {
            get
            {
                return this._PartPatronale;
            }
            set
            {
                if (this._PartPatronale != value)
                {
                    this._PartPatronale = value;
                    this.NotifyPropertyChanged("PartPatronale");
                }
            }
        }

        private decimal? _PointsPatronaux;

        [DataMember]
        public decimal? PointsPatronaux
        {
            get
            {
                return this._PointsPatronaux;
            }
            set
            {
                if (this._PointsPatronaux != value)
                {
                    this._PointsPatronaux = value;
                    this.NotifyPropertyChanged("PointsPatronaux");
                }
            }
        }

        private decimal? _AdministrationPatronale;

        [DataMember]
        public decimal? AdministrationPatronale
        {
            get
            {
                return this._AdministrationPatronale;
            }
            set
            {
                if (this._AdministrationPatronale != value)
                {
                    this._AdministrationPatronale = value;
                    this.NotifyPropertyChanged("AdministrationPatronale");
                }
            }
        }

        /// <summary>
        /// Views ExtraI1 as flags through a direct cast in both directions, with no check that the
        /// integer matches defined members. Null stays null and is displayed as unknown.
        /// </summary>
        public ECustomerAdvertisingOption? AdvertisingOption
        {
            get
            {
                return (ECustomerAdvertisingOption?)this.ExtraI1;
            }
            set
            {
                // The write goes through the ExtraI1 setter, so assigning the same flags again is
                // silent, while a change fires ExtraI1 plus its derived names.
                this.ExtraI1 = (int?)value;
            }
        }
        /// <summary>
        /// renvoie si le mode Sms est accepté
        /// </summary>
        public bool HasAdvertisingOptionSms
        {
            get
            {
                if (this.AdvertisingOption.HasValue)
                {
                    // Bit test: true whenever the Sms bit is set, whatever other bits are present.
                    // For example Mail|Sms makes both this and HasAdvertisingOptionMail true, and
                    // a null option makes both false.
                    return (this.AdvertisingOption.Value & ECustomerAdvertisingOption.Sms) == ECustomerAdvertisingOption.Sms;
                }
                return false;
            }
        }
        /// <summary>
        /// renvoie si le mode Mail est accepté
        /// </summary>
        public bool HasAdvertisingOptionMail
        {
            get
            {
                if (this.AdvertisingOption.HasValue)
                {
                    return (this.AdvertisingOption.Value & ECustomerAdvertisingOption.Mail) == ECustomerAdvertisingOption.Mail;
                }
                return false;
            }
        }
        /// <summary>
        /// retourne l'affichage
        /// </summary>
        public string DisplayAdvertisingOption
        {
            get
            {
                // Recomputed on each read from ExtraI1 through the static formatter below.
                return Customer.ConvertToDisplayString(this.AdvertisingOption);
            }
        }

        /// <summary>
        /// Builds a comma-separated list of the display names of the flags that are set, with Mail
        /// always listed before Sms.
        /// </summary>
        public static string ConvertToDisplayString(ECustomerAdvertisingOption? option)
        {
            if (!option.HasValue)
            {
                // Null means no choice was recorded and gets its own label. A value with neither
                // bit set, such as 0, instead yields an empty string.
                return "Inconnu";
            }
            else
            {
                StringBuilder sb = new StringBuilder();

                if ((option.Value & ECustomerAdvertisingOption.Mail) == ECustomerAdvertisingOption.Mail)
                {
                    sb.Append(ECustomerAdvertisingOption.Mail.GetDisplayName()).Append(", ");
                }
                if ((option.Value & ECustomerAdvertisingOption.Sms) == ECustomerAdvertisingOption.Sms)
                {
                    sb.Append(ECustomerAdvertisingOption.Sms.GetDisplayName()).Append(", ");
                }
                if (sb.Length > 0)
                {
                    // Each name is appended with a trailing ", ", so the last two characters are
                    // dropped; both flags give "Mail-name, Sms-name" with no dangling comma. The
                    // length check keeps Remove from running on an empty builder.
                    sb.Remove(sb.Length - 2, 2);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Cache of the parsed Options string, created lazily or replaced by the Options setter.
        /// </summary>
        private CustomerOptionsManager _OptionsManager;
        public CustomerOptionsManager OptionsManager
        {
            get
            {
                // Created here when the Options setter has never run with a different value, for
                // instance on a fresh customer whose Options is still null. Otherwise the setter
                // replaces it on every real change.
                return this._OptionsManager ?? (this._OptionsManager = new CustomerOptionsManager(this._Options));
            }
        }

    }
}
