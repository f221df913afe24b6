/*
 * Describes a tax rate entry with a display name, code, accounting group code, active flag, rate
 * value, additional info and identity fields, serialized through DataContract. Six names are
 * recognised as fixed taxes by IsFixedTax. Most properties call NotifyPropertyChanged only when
 * the value changes, while Version, xModifiedDate and TaxId are plain auto-properties that notify
 * nothing. FormattedValue turns the rate into percentage text only when the tax has a non-empty
 * TaxId.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class Tax : BaseObject
    {
        /// <summary>
        /// The six names below are the ones IsFixedTax accepts, each compared exactly as written,
        /// including the space in "SS TVA".
        /// </summary>
        public static readonly string FilePrefix = "TAX_";
        public static readonly string Tax_SS_TVA = "SS TVA";
        public static readonly string Tax_TVAZERO = "TVAZERO";
        public static readonly string Tax_PART = "PART";
        public static readonly string Tax_INTER = "INTER";
        public static readonly string Tax_REDUIT = "REDUIT";
        public static readonly string Tax_NORMAL = "NORMAL";
        /// <summary>
        /// Equal to Guid.Empty; FormattedValue tests TaxId against Guid.Empty directly, which gives
        /// the same result.
        /// </summary>
        public static readonly Guid EmptyTaxId = Guid.Empty;

        /// <summary>
        /// Uses string ==, which is ordinal and case-sensitive, so "normal" or "NORMAL " returns
        /// false, as does null.
        /// </summary>
        public static bool IsFixedTax(string taxName)
        {
            if (taxName == Tax_SS_TVA)
                return true;
            if (taxName == Tax_TVAZERO)
                return true;
            if (taxName == Tax_PART)
                return true;
            if (taxName == Tax_INTER)
                return true;
            if (taxName == Tax_REDUIT)
                return true;
            if (taxName == Tax_NORMAL)
                return true;
            return false;
        }

        // Name -----------------------------------------------------------------------------------------------
        private string _Name;
        [DataMember]
        public string Name
        {
            get => _Name;
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    NotifyPropertyChanged(nameof(Name));
                }
            }
        }

        // AccountingAccountGroupCode  -----------------------------------------------------------------------------------------------
        private string _AccountingAccountGroupCode;
        [DataMember]
        public string AccountingAccountGroupCode
        {
            get => _AccountingAccountGroupCode;
            set
            {
                if (_AccountingAccountGroupCode != value)
                {
                    _AccountingAccountGroupCode = value;
                    NotifyPropertyChanged(nameof(AccountingAccountGroupCode));
                }
            }
        }

        // Code  -----------------------------------------------------------------------------------------------
        private string _Code;
        [DataMember]
        public string Code
        {
            get => _Code;
            set
            {
                if (_Code != value)
                {
                    _Code = value;
                    NotifyPropertyChanged(nameof(Code));
                }
            }
        }

        // IsActive  -----------------------------------------------------------------------------------------------
        private bool _IsActive;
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

        // Value  -----------------------------------------------------------------------------------------------
        private double _Value;
        /// <summary>
        /// FormattedValue formats this with "P", which multiplies by 100, so a twenty percent rate
        /// is stored as 0.2.
        /// </summary>
        [DataMember]
        public double Value
        {
            get => _Value;
            set
            {
                // Doubles compare exactly here, so a rate that differs only by a rounding error
                // still counts as a change and notifies.
                if (_Value != value)
                {
                    _Value = value;
                    NotifyPropertyChanged(nameof(Value));
                }
            }
        }

        // Version  -----------------------------------------------------------------------------------------------
        [DataMember]
        public int Version { get; set; }

        // xModifiedDate  -----------------------------------------------------------------------------------------------
        [DataMember]
        public DateTime xModifiedDate { get; set; }

        // TaxId  -----------------------------------------------------------------------------------------------
        [DataMember]
        public Guid TaxId { get; set; }

        /// <summary>
        /// Returns null for a tax without an id; otherwise it returns the rate as a percentage in
        /// the current culture, so under the invariant culture 0.2 gives "20.00 %".
        /// </summary>
        public string FormattedValue
        {
            get
            {
                if (TaxId == Guid.Empty)
                {
                    return null;
                }
                return Value.ToString($"P");
            }
        }

        // AdditionalInfo -----------------------------------------------------------------------------------------------
        private string _AdditionalInfo;
        /// <summary>
        /// Free text that this class does not interpret.
        /// </summary>
        [DataMember]
        public string AdditionalInfo
        {
            get => _AdditionalInfo;
            set
            {
                if (_AdditionalInfo != value)
                {
                    _AdditionalInfo = value;
                    NotifyPropertyChanged(nameof(AdditionalInfo));
                }
            }
        }
    }
}
