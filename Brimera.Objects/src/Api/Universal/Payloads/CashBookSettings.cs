using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    /// <summary>
    /// Cash book settings : cash fund use, default cash float and the fund and control options.
    /// </summary>
    [DataContract]
    public class CashBookSettings
    {
        /// <summary>
        /// Whether the cash fund is used.
        /// </summary>
        [DataMember]
        public bool UseCashFund { get; set; }

        /// <summary>
        /// Default cash float. Zero is allowed; a negative value is refused.
        /// </summary>
        [DataMember]
        public decimal ESPValue { get; set; }

        /// <summary>
        /// Whether the previous fund is resumed.
        /// </summary>
        [DataMember]
        public bool ResumePreviousFund { get; set; }

        /// <summary>
        /// Whether a withdrawal is made automatically at closing.
        /// </summary>
        [DataMember]
        public bool AutoClosingWithdrawal { get; set; }

        /// <summary>
        /// Semi-automatic control option.
        /// </summary>
        [DataMember]
        public bool IsSemiAutomaticControl { get; set; }

        /// <summary>
        /// Blind check option.
        /// </summary>
        [DataMember]
        public bool SwitchToBlindCheck { get; set; }

        /// <summary>Reason of a refusal these settings make on their own, or null when nothing to refuse.</summary>
        public string GetRefusal()
        {
            // Only the default float is checked; the flags accept any value.
            return ESPValue < 0 ? "LE FOND DE CAISSE PAR DÉFAUT NE PEUT PAS ÊTRE NÉGATIF" : null;
        }
    }
}
