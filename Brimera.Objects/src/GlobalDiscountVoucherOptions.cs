/*
 * Holds the editable settings of a discount voucher (title, currency symbol, conditions text and a
 * validity window) and converts them to and from JSON through ObjectHelper. A state manager stores
 * the JSON produced by ToString and rebuilds the object with Deserialize, which falls back to the
 * constructor defaults when the stored text is null or empty. Each property setter calls
 * NotifyPropertyChanged only when the new value differs from the stored one.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class GlobalDiscountVoucherOptions : BaseObject
    {
        private string _CurrencySymbol;
        private string _Title;
        private string _Conditions;
        private DateTime _StartDate;
        private DateTime _EndDate;

        public static GlobalDiscountVoucherOptions Deserialize(string optionsInJson)
        {
            if (!string.IsNullOrEmpty(optionsInJson))
                return ObjectHelper.DeserializeObject<GlobalDiscountVoucherOptions>(optionsInJson, true);
            else
                return new GlobalDiscountVoucherOptions();
        }
        public static string Serialize(GlobalDiscountVoucherOptions options)
        {
            return ObjectHelper.SerializeObject(options, true);
        }

        /// <summary>
        /// The default window starts at today's local midnight and ends 90 days later, also at
        /// midnight; the default conditions text spans three lines separated by \n.
        /// </summary>
        public GlobalDiscountVoucherOptions()
        {
            _Title = $"BON DE REDUCTION";
            _CurrencySymbol = "Eur";
            _StartDate = DateTime.Now.Date;
            _EndDate = DateTime.Now.Date.AddDays(90);
            _Conditions = $"SUR REMISE DE CE COUPON.\nOFFRE CUMULABLE A HAUTEUR DE 10 Eur PAR COMMANDE.\nAUCUN RENDU MONNAIE ACCORDE";
        }
        [DataMember]
        public string CurrencySymbol
        {
            get => _CurrencySymbol;
            set
            {
                if (_CurrencySymbol != value)
                {
                    _CurrencySymbol = value;
                    NotifyPropertyChanged(nameof(CurrencySymbol));
                }
            }
        }
        [DataMember]
        public string Title
        {
            get => _Title;
            set
            {
                if (_Title != value)
                {
                    _Title = value;
                    NotifyPropertyChanged(nameof(Title));
                }
            }
        }
        [DataMember]
        public string Conditions
        {
            get => _Conditions;
            set
            {
                if (_Conditions != value)
                {
                    _Conditions = value;
                    NotifyPropertyChanged(nameof(Conditions));
                }
            }
        }
        /// <summary>
        /// DateTime equality compares ticks only, so assigning the same instant with a different
        /// Kind does not count as a change and raises no notification.
        /// </summary>
        [DataMember]
        public DateTime StartDate
        {
            get => _StartDate;
            set
            {
                if (_StartDate != value)
                {
                    _StartDate = value;
                    NotifyPropertyChanged(nameof(StartDate));
                }
            }
        }
        [DataMember]
        public DateTime EndDate
        {
            get => _EndDate;
            set
            {
                if (_EndDate != value)
                {
                    _EndDate = value;
                    NotifyPropertyChanged(nameof(EndDate));
                }
            }
        }
        /// <summary>
        /// Returns the JSON form, which is the text the voucher state manager writes into its
        /// configuration record.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
