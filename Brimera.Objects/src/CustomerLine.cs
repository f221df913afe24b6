/*
 * Holds one customer row as a data contract on BaseObject: stored fields plus read-only views
 * derived from them for display. Several properties keep a private backing field and call
 * NotifyPropertyChanged only when the new value differs. The rest are plain auto-properties that
 * notify nothing. Option-based flags go through a CustomerOptionsManager, which is built from the
 * Options string on first use and then reused.
 */
using System.Runtime.Serialization;

using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    [DataContract]
    public class CustomerLine : BaseObject
    {
        public CustomerLine()
        {
        }
        [DataMember]
        public DateTime BirdthDate { get; set; }
        [DataMember]
        public DateTime CreateDate { get; set; }
        [DataMember]
        public DateTime ModifiedDate { get; set; }
        [DataMember]
        public Guid CustomerId { get; set; }
        [DataMember]
        public string? AccountNumber
        {
            get => _AccountNumber;
            set
            {
                // Because of this equality guard, assigning the same value again raises no
                // notification. Every notifying setter in this class uses the same pattern.
                if (_AccountNumber != value)
                {
                    _AccountNumber = value;
                    NotifyPropertyChanged(nameof(AccountNumber));
                }
            }
        }
        [DataMember]
        public string? Description
        {
            get => _Description;
            set
            {
                if (_Description != value)
                {
                    _Description = value;
                    NotifyPropertyChanged(nameof(Description));
                }
            }
        }
        [DataMember]
        public string? Login
        {
            get => _Login;
            set
            {
                if (_Login != value)
                {
                    _Login = value;
                    NotifyPropertyChanged(nameof(Login));
                }
            }
        }
        [DataMember]
        public string? Email
        {
            get => _Email;
            set
            {
                if (_Email != value)
                {
                    _Email = value;
                    NotifyPropertyChanged(nameof(Email));
                }
            }
        }
        [DataMember]
        public string? Email2
        {
            get => _Email2;
            set
            {
                if (_Email2 != value)
                {
                    _Email2 = value;
                    NotifyPropertyChanged(nameof(Email2));
                }
            }
        }
        /// <summary>
        /// From here to PrimaryAddressPostalCode the properties are auto-properties, so changes to
        /// them call no NotifyPropertyChanged.
        /// </summary>
        [DataMember]
        public string? FirstName { get; set; }
        [DataMember]
        public string? LastName { get; set; }
        [DataMember]
        public string? Gender { get; set; }
        [DataMember]
        public string? Phone { get; set; }
        [DataMember]
        public string? Mobile { get; set; }
        [DataMember]
        public string? PrimaryAddressLine1 { get; set; }
        [DataMember]
        public string? PrimaryAddressCity { get; set; }
        [DataMember]
        public string? PrimaryAddressPostalCode { get; set; }
        [DataMember]
        public bool IsActive
        {
            get => _IsActive;
            set
            {
                if (_IsActive != value)
                {
                    _IsActive = value;
                    NotifyPropertyChanged(nameof(IsActive));
                }
            }
        }
        [DataMember]
        public string? ImageSource
        {
            get => _ImageSource;
            set
            {
                if (_ImageSource != value)
                {
                    _ImageSource = value;
                    NotifyPropertyChanged(nameof(ImageSource));
                }
            }
        }
        [DataMember]
        public ECustomerStatus Status
        {
            get => _Status;
            set
            {
                if (_Status != value)
                {
                    _Status = value;
                    NotifyPropertyChanged(nameof(Status));
                }
            }
        }
        /// <summary>
        /// Depends on the numeric order of ECustomerStatus: any status whose underlying value is 5
        /// or more counts as obsolete. Inserting or renumbering enum members shifts this test.
        /// </summary>
        public bool IsObsoleteStatus { get => (int) Status >= 5; }
        [DataMember]
        public string? Options { get; set; }
        [DataMember]
        public string? Rewards { get; set; }
        [DataMember]
        public string? AccountInfos { get; set; }
        [DataMember]
        public decimal AccountBalance { get; set; }
        [DataMember]
        public DateTime? LastVisitDate { get; set; }
        [DataMember]
        public int? VisitCount { get; set; }
        [DataMember]
        public decimal AccountFidelityPoints { get; set; }
        [DataMember]
        public decimal? SessionTotalDue { get; set; }
        [DataMember]
        public decimal? AuthorizedOutstanding { get; set; }
        /// <summary>
        /// This label and the amount below are both null when AuthorizedOutstanding is unset, so
        /// they appear or disappear together. The amount text comes from SystemConfig.FormatAmount.
        /// </summary>
        public string AuthorizedOutstandingLabel => AuthorizedOutstanding == null ? null : 
            "PLAFOND";

        public string AuthorizedOutstandingAmount => AuthorizedOutstanding == null ? null : SystemConfig.FormatAmount(AuthorizedOutstanding.Value);

        [DataMember]
        public bool IsSociety { get; set; }

        [DataMember]
        public string? GroupInfo { get; set; }

        [DataMember]
        public int? AdvertisingOption { get; set; }

        public string? DisplayedOptions => OptionsManager.GetDiplayedOptions();

        /// <summary>
        /// Empty strings count as missing. With both numbers set, the mobile comes first: Mobile
        /// "0600" and Phone "0100" give "0600/0100". With only one set, that one is returned. With
        /// neither, the result is null.
        /// </summary>
        public string? AllPhones => string.IsNullOrEmpty(Phone) ? (string.IsNullOrEmpty(Mobile) ? null : Mobile) : (string.IsNullOrEmpty(Mobile) ? Phone : $"{Mobile}/{Phone}");

        /// <summary>
        /// Follows the same rule as AllPhones, but Email comes before Email2 in the joined value.
        /// </summary>
        public string? AllEmails => string.IsNullOrEmpty(Email) ? (string.IsNullOrEmpty(Email2) ? null : Email2) : (string.IsNullOrEmpty(Email2) ? Email : $"{Email}/{Email2}");

        /// <summary>
        /// Cache for the options manager; it stays null until OptionsManager is first read.
        /// </summary>
        private CustomerOptionsManager? _OptionsManager;
        /// <summary>
        /// Built once from Options on first access and then reused. The Options setter does not
        /// clear this cache, so assigning Options after the first read leaves DisplayedOptions and
        /// both option flags based on the earlier string.
        /// </summary>
        private CustomerOptionsManager OptionsManager => _OptionsManager ?? (_OptionsManager = new CustomerOptionsManager(Options));

        /// <summary>
        /// Both flags ask the cached manager whether the given option code is present in Options.
        /// </summary>
        public bool IsDiffPayment => OptionsManager.HasOption(CustomerOptionCodes.Option_DIFF);

        public bool HasCTicOption => OptionsManager.HasOption(CustomerOptionCodes.Option_CTIC);

        /// <summary>
        /// AdvertisingOption is stored as a nullable int and cast to the enum here before
        /// conversion; a null value stays null through the cast.
        /// </summary>
        public string? DisplayAdvertisingOption => Customer.ConvertToDisplayString((ECustomerAdvertisingOption?)AdvertisingOption);

        [DataMember]
        public string? SystemInfo
        {
            get => _SystemInfo;
            set
            {
                if (_SystemInfo != value)
                {
                    _SystemInfo = value;
                    NotifyPropertyChanged(nameof(SystemInfo));
                }
            }
        }

        [DataMember]
        public string? AdditionnalInformation
        {
            get => _AdditionnalInformation;
            set
            {
                if (_AdditionnalInformation != value)
                {
                    _AdditionnalInformation = value;
                    NotifyPropertyChanged(nameof(AdditionnalInformation));
                }
            }
        }

        /// <summary>
        /// Backing fields for the notifying properties. Writing a field directly skips
        /// NotifyPropertyChanged, so set values through the properties.
        /// </summary>
        private string? _AccountNumber;
        private string? _Description;
        private string? _Login;
        private string? _Email;
        private string? _Email2;
        private bool _IsActive;
        private string? _ImageSource;
        private ECustomerStatus _Status;
        private string? _SystemInfo;
        private string? _AdditionnalInformation;
    }
}
