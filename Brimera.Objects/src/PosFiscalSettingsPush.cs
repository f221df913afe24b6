using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Fiscal settings pushed to a POS : VAT regime, last known backup success (UTC) and who changed them.
    /// </summary>
    [DataContract]
    public class PosFiscalSettingsPush
    {
        /// <summary>
        /// VAT regime text sent to the POS.
        /// </summary>
        [DataMember]
        public string VatRegime { get; set; }

        /// <summary>
        /// Null means there is no known successful backup.
        /// </summary>
        [DataMember]
        public DateTime? LastBackupSuccessUtc { get; set; }

        [DataMember]
        public string ChangedBy { get; set; }

        /// <summary>
        /// Parameterless constructor kept for deserializers that need one.
        /// </summary>
        public PosFiscalSettingsPush() { }
    }
}
