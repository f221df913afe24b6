/*
 * Holds the cash fund settings: one cash amount and four flags. Each setter raises a change
 * notification through BaseObject, but only when the value really changes. Deserialize turns
 * stored text back into an instance, and ToString calls Serialize to produce that text.
 * AlphanumericESPValueString builds a spelled-out form of the amount for display.
 */
using Brimera.ApplicationObjects;
using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Security.Cryptography;

namespace Brimera.Objects
{
    /// <summary>
    /// Classe contenant les données du fond de caisse.
    /// </summary>
    [DataContract]
    public class CashFundData : BaseObject
    {
        private decimal _ESPValue;
        private bool _PromptESPValue;
        private bool _ResumePreviousFund;
        private bool _IsBindedWithCashBook;
        private bool _AutoClosingWithdrawal;

        /// <summary>
        /// Deserialisation
        /// </summary>
        /// <param name="dataInJson"></param>
        /// <returns></returns>
        public static CashFundData Deserialize(string dataInJson)
        {
            // A null or empty input does not reach the deserializer; it returns a new instance
            // with the constructor defaults.
            return string.IsNullOrEmpty(dataInJson) ? new CashFundData() : ObjectHelper.DeserializeObject<CashFundData>(dataInJson, true);
        }
        /// <summary>
        /// Sérialisation
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string Serialize(CashFundData data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        public CashFundData()
        {
            // Defaults for a new instance: bound to the cash book and resuming the previous fund,
            // with no amount prompt and no automatic closing withdrawal. These are also the values
            // returned by Deserialize for empty input.
            _PromptESPValue = false;
            _IsBindedWithCashBook = true;
            _ResumePreviousFund = true;
            _AutoClosingWithdrawal = false;
        }

        /// <summary>
        ///  Valeur en espèces.
        /// </summary>
        [DataMember]
        public decimal ESPValue
        {
            get { return _ESPValue; }
            set
            {
                // The equality check keeps the notification from firing when the same amount is
                // assigned again, so listeners only see real changes.
                if (_ESPValue != value)
                {
                    _ESPValue = value;
                    NotifyPropertyChanged("ESPValue");

                }
            }
        }
        /// <summary>
        /// Chaîne alphanumérique représentant la valeur en espèces
        /// </summary>
        public string AlphanumericESPValueString
        {
            get
            {
                // The invariant culture always gives "." as the decimal separator, so the Replace
                // finds it whatever the current culture is. For example, 12.5 formats to "12.50"
                // and becomes "12 <symbol> ET 50CTS". Zero also takes this branch.
                if (_ESPValue >= 0.0M)
                    return _ESPValue.ToString("0.00", CultureInfo.InvariantCulture).Replace(".", " " + SystemConfig.CurrencySymbol + " ET ") + "CTS";
                // A negative amount is formatted from its absolute value and prefixed instead of
                // showing a minus sign. For example, -3.05 becomes "MOINS 3 <symbol> ET 05CTS".
                return "MOINS " + Math.Abs(_ESPValue).ToString("0.00", CultureInfo.InvariantCulture).Replace(".", " " + SystemConfig.CurrencySymbol + " ET ") + "CTS";
            }
        }
        /// <summary>
        /// Flag.
        /// </summary>
        [DataMember]
        public bool PromptESPValue
        {
            get { return _PromptESPValue; }
            set
            {
                if (_PromptESPValue != value)
                {
                    _PromptESPValue = value;
                    NotifyPropertyChanged("PromptESPValue");

                }
            }
        }
        /// <summary>
        /// Flag.
        /// </summary>
        [DataMember]
        public bool ResumePreviousFund
        {
            get { return _ResumePreviousFund; }
            set
            {
                if (_ResumePreviousFund != value)
                {
                    _ResumePreviousFund = value;
                    NotifyPropertyChanged("ResumePreviousFund");

                }
            }
        }
        /// <summary>
        /// Flag.
        /// </summary>
        [DataMember]
        public bool IsBindedWithCashBook
        {
            get { return _IsBindedWithCashBook; }
            set
            {
                if (_IsBindedWithCashBook != value)
                {
                    _IsBindedWithCashBook = value;
                    NotifyPropertyChanged("IsBindedWithCashBook");

                }
            }
        }
        /// <summary>
        /// Flag.
        /// </summary>
        [DataMember]
        public bool AutoClosingWithdrawal
        {
            get { return _AutoClosingWithdrawal; }
            set
            {
                if (_AutoClosingWithdrawal != value)
                {
                    _AutoClosingWithdrawal = value;
                    NotifyPropertyChanged("AutoClosingWithdrawal");

                }
            }
        }

        /// <summary>
        /// Représentation JSON
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns the serialized text, so ToString and Serialize(this) give the same result.
            return Serialize(this);
        }
    }
}
