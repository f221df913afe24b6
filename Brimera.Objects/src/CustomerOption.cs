/*
 * Represents one option attached to a customer, as a data contract on BaseObject. It holds a
 * status, lifecycle dates, copies of customer contact fields and generic extra slots.
 * AdditionalInfo is parsed on first use into FidelityProgramData, and the cached result is dropped
 * whenever AdditionalInfo changes. The fidelity helpers compare OptionId with ids from
 * FidelityProgramConfigurationStateManager and read the parsed data. RemovesRewardOnCancel returns
 * true only for a Started option: always when the program is not total-point, and otherwise only
 * when the option is a voucher.
 */
using System.Runtime.Serialization;
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    [DataContract]
    public class CustomerOption : BaseObject
    {
        public CustomerOption()
        {
        }

        [DataMember]
        public Guid CustomerOptionId { get; set; }

        /// <summary>
        /// These two timestamps are auto-properties and raise no notification, unlike the
        /// properties below.
        /// </summary>
        [DataMember]
        public DateTime xModifiedDate { get; set; }

        [DataMember]
        public DateTime xCreateDate { get; set; }

        /// <summary>
        /// Declared non-nullable, but it stays null until assigned because the empty constructor
        /// sets nothing; the same holds for Reference, AdditionalInfo and the customer copies.
        /// </summary>
        [DataMember]
        public string Comment
        {
            get => _Comment;
            set
            {
                // As in every notifying setter here, the equality guard means reassigning the same
                // value raises nothing.
                if (_Comment != value)
                {
                    _Comment = value;
                    NotifyPropertyChanged(nameof(Comment));
                }
            }
        }

        [DataMember]
        public string Reference
        {
            get => _Reference;
            set
            {
                if (_Reference != value)
                {
                    _Reference = value;
                    NotifyPropertyChanged(nameof(Reference));
                }
            }
        }

        [DataMember]
        public string AdditionalInfo
        {
            get => _AdditionalInfo;
            set
            {
                if (_AdditionalInfo != value)
                {
                    _AdditionalInfo = value;
                    // The cache is cleared before notifying, so the next read of
                    // FidelityProgramData, even from a change handler, parses the new text instead
                    // of returning the old result. Only AdditionalInfo itself is notified, not
                    // FidelityProgramData.
                    _FidelityProgramData = null;
                    NotifyPropertyChanged(nameof(AdditionalInfo));
                }
            }
        }

        /// <summary>
        /// RemovesRewardOnCancel can return true only while this is Started.
        /// </summary>
        [DataMember]
        public ECustomerOptionStatus OptionStatus
        {
            get => _OptionStatus;
            set
            {
                if (_OptionStatus != value)
                {
                    _OptionStatus = value;
                    NotifyPropertyChanged(nameof(OptionStatus));
                }
            }
        }

        /// <summary>
        /// Each date is stored on its own. Nothing in this class fills a date or checks it against
        /// OptionStatus when the status changes.
        /// </summary>
        [DataMember]
        public DateTime? NewDate
        {
            get => _NewDate;
            set
            {
                if (_NewDate != value)
                {
                    _NewDate = value;
                    NotifyPropertyChanged(nameof(NewDate));
                }
            }
        }

        [DataMember]
        public DateTime? ProcessingDate
        {
            get => _ProcessingDate;
            set
            {
                if (_ProcessingDate != value)
                {
                    _ProcessingDate = value;
                    NotifyPropertyChanged(nameof(ProcessingDate));
                }
            }
        }

        [DataMember]
        public DateTime? ValidatedDate
        {
            get => _ValidatedDate;
            set
            {
                if (_ValidatedDate != value)
                {
                    _ValidatedDate = value;
                    NotifyPropertyChanged(nameof(ValidatedDate));
                }
            }
        }

        [DataMember]
        public DateTime? StartedDate
        {
            get => _StartedDate;
            set
            {
                if (_StartedDate != value)
                {
                    _StartedDate = value;
                    NotifyPropertyChanged(nameof(StartedDate));
                }
            }
        }

        [DataMember]
        public DateTime? SuspendedDate
        {
            get => _SuspendedDate;
            set
            {
                if (_SuspendedDate != value)
                {
                    _SuspendedDate = value;
                    NotifyPropertyChanged(nameof(SuspendedDate));
                }
            }
        }

        [DataMember]
        public DateTime? ObsoletedDate
        {
            get => _ObsoletedDate;
            set
            {
                if (_ObsoletedDate != value)
                {
                    _ObsoletedDate = value;
                    NotifyPropertyChanged(nameof(ObsoletedDate));
                }
            }
        }

        [DataMember]
        public DateTime? CanceledDate
        {
            get => _CanceledDate;
            set
            {
                if (_CanceledDate != value)
                {
                    _CanceledDate = value;
                    NotifyPropertyChanged(nameof(CanceledDate));
                }
            }
        }

        [DataMember]
        public DateTime? ClosedDate
        {
            get => _ClosedDate;
            set
            {
                if (_ClosedDate != value)
                {
                    _ClosedDate = value;
                    NotifyPropertyChanged(nameof(ClosedDate));
                }
            }
        }

        [DataMember]
        public Guid CustomerId
        {
            get => _CustomerId;
            set
            {
                if (_CustomerId != value)
                {
                    _CustomerId = value;
                    NotifyPropertyChanged(nameof(CustomerId));
                }
            }
        }

        [DataMember]
        public string CustomerAccountNumber
        {
            get => _CustomerAccountNumber;
            set
            {
                if (_CustomerAccountNumber != value)
                {
                    _CustomerAccountNumber = value;
                    NotifyPropertyChanged(nameof(CustomerAccountNumber));
                }
            }
        }

        [DataMember]
        public string CustomerLogin
        {
            get => _CustomerLogin;
            set
            {
                if (_CustomerLogin != value)
                {
                    _CustomerLogin = value;
                    NotifyPropertyChanged(nameof(CustomerLogin));
                }
            }
        }

        [DataMember]
        public string CustomerEmail
        {
            get => _CustomerEmail;
            set
            {
                if (_CustomerEmail != value)
                {
                    _CustomerEmail = value;
                    NotifyPropertyChanged(nameof(CustomerEmail));
                }
            }
        }

        [DataMember]
        public string CustomerMobile
        {
            get => _CustomerMobile;
            set
            {
                if (_CustomerMobile != value)
                {
                    _CustomerMobile = value;
                    NotifyPropertyChanged(nameof(CustomerMobile));
                }
            }
        }

        /// <summary>
        /// Changing OptionId changes which fidelity checks match. Only OptionId itself is notified,
        /// not the derived flags or DisplayValue.
        /// </summary>
        [DataMember]
        public Guid OptionId
        {
            get => _OptionId;
            set
            {
                if (_OptionId != value)
                {
                    _OptionId = value;
                    NotifyPropertyChanged(nameof(OptionId));
                }
            }
        }

        /// <summary>
        /// Parsed on first read and cached in _FidelityProgramData. A null result is not cached, so
        /// while AdditionalInfo does not parse into data, every read calls Deserialize again.
        /// </summary>
        public FidelityProgramData? FidelityProgramData => _FidelityProgramData ?? (_FidelityProgramData = Objects.FidelityProgramData.Deserialize(AdditionalInfo));

        /// <summary>
        /// True only when OptionId equals the configured Fidelity11_Id. IsVisitCountFidelityType
        /// below works the same way with Fidelity2_Id.
        /// </summary>
        public bool IsTotalPointFidelityType => OptionId == FidelityProgramConfigurationStateManager.Fidelity11_Id;
        
        /// <summary>
        /// Permet de savoir si une option de fidelité est un Bon de Remise.
        /// </summary>
        public bool IsTotalPointVoucher => IsTotalPointVoucherOf(OptionId, FidelityProgramData);

        /// <summary>
        /// Static, so callers can test an id and data pair without a CustomerOption instance. All
        /// four tests must pass: the Fidelity11 id, data present, a non-zero RewardValue and an
        /// empty Data collection. Data with RewardValue 10 and one Data item is not a voucher, and
        /// neither is RewardValue 0 with no items.
        /// </summary>
        public static bool IsTotalPointVoucherOf(Guid optionId, FidelityProgramData? data) =>
            optionId == FidelityProgramConfigurationStateManager.Fidelity11_Id && data is not null && data.RewardValue != 0 && data.Data.Count == 0;
        
        /// <summary>
        /// Devions nous supprimer la récompense réalisé avec cette option au moment de son annulation.
        /// </summary>
        /// <param name="isTotalPointProgram">Si l'utilisateur a fait une conversion de ses points en récompense.</param>
        /// <returns>Vrai si elle doit être supprimée.</returns>
        public bool RemovesRewardOnCancel(bool isTotalPointProgram) => OptionStatus == ECustomerOptionStatus.Started && (!isTotalPointProgram || IsTotalPointVoucher);

        /// <summary>
        /// Retourne le commentaire à utiliser pour la création d'une option de type 1 qui représente un Bon de Remise.
        /// </summary>
        public static string TotalPointVoucherComment(double rewardValue) => $"1 REMISE DE {Math.Abs(rewardValue):0.00} {SystemConfig.CurrencySymbol}";

        public bool IsVisitCountFidelityType => OptionId == FidelityProgramConfigurationStateManager.Fidelity2_Id;
        
        
        /// <summary>
        /// Non-null only for the total-point type with an ExtendValue: 150 gives "150 PTS". Any
        /// other option, or no value, gives null.
        /// </summary>
        public string DisplayValue => ExtendValue.HasValue && IsTotalPointFidelityType ? $"{ExtendValue} PTS" : null;

        /// <summary>
        /// The Extra slots notify like the main fields, but the Extend properties below are
        /// auto-properties with no notification.
        /// </summary>
        [DataMember]
        public int? ExtraI1
        {
            get => _ExtraI1;
            set
            {
                if (_ExtraI1 != value)
                {
                    _ExtraI1 = value;
                    NotifyPropertyChanged(nameof(ExtraI1));
                }
            }
        }

        [DataMember]
        public int? ExtraI2
        {
            get => _ExtraI2;
            set
            {
                if (_ExtraI2 != value)
                {
                    _ExtraI2 = value;
                    NotifyPropertyChanged(nameof(ExtraI2));
                }
            }
        }

        [DataMember]
        public string? ExtraS1
        {
            get => _ExtraS1;
            set
            {
                if (_ExtraS1 != value)
                {
                    _ExtraS1 = value;
                    NotifyPropertyChanged(nameof(ExtraS1));
                }
            }
        }

        [DataMember]
        public string? ExtraS2
        {
            get => _ExtraS2;
            set
            {
                if (_ExtraS2 != value)
                {
                    _ExtraS2 = value;
                    NotifyPropertyChanged(nameof(ExtraS2));
                }
            }
        }

        /// <summary>
        /// Pour la fidélité à durée limitée, ça nous informe de la date de fin aprèsvprologation, car elle peut avoir lieu plusieurs fois
        /// </summary>
        [DataMember]
        public DateTime? ExtendEndDate { get; set; }

        [DataMember]
        public string? ExtendConditionRef { get; set; }

        [DataMember]
        public int? ExtendStatus { get; set; }

        [DataMember]
        public string? ExtendBarCode { get; set; }

        /// <summary>
        /// Read by DisplayValue, which shows it only for the Fidelity11 option.
        /// </summary>
        [DataMember]
        public decimal? ExtendValue { get; set; }

        /// <summary>
        /// Backing fields for the notifying properties; writing them directly skips
        /// NotifyPropertyChanged.
        /// </summary>
        private string? _Comment;
        private string? _Reference;
        private string? _AdditionalInfo;
        private ECustomerOptionStatus _OptionStatus;
        private DateTime? _NewDate;
        private DateTime? _ProcessingDate;
        private DateTime? _ValidatedDate;
        private DateTime? _StartedDate;
        private DateTime? _SuspendedDate;
        private DateTime? _ObsoletedDate;
        private DateTime? _CanceledDate;
        private DateTime? _ClosedDate;
        private Guid _CustomerId;
        private string _CustomerAccountNumber;
        private string _CustomerLogin;
        private string _CustomerEmail;
        private string _CustomerMobile;
        private Guid _OptionId;
        /// <summary>
        /// Parsed form of AdditionalInfo. The FidelityProgramData getter fills it and the
        /// AdditionalInfo setter resets it to null.
        /// </summary>
        private FidelityProgramData? _FidelityProgramData;
        private int? _ExtraI1;
        private int? _ExtraI2;
        private string? _ExtraS1;
        private string? _ExtraS2;
    }
}
