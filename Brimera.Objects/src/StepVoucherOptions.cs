/*
 * Holds the numeric settings and the conditions text of a step voucher, serialized to and from
 * JSON through ObjectHelper. Each setter calls NotifyPropertyChanged only when the value actually
 * changes.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class StepVoucherOptions : BaseObject
    {
        // UTILISER LORS DE VOTRE PROCHAIN REPAS. PAS DE RENDU MONNAIE.
        private string _Condition;
        /// <summary>
        /// The day counts are doubles, so fractional days can be stored.
        /// </summary>
        private double _StartValidityInDay;
        private double _DurationInDay;
        private double _VoucherValue;
        private double _Step;

        /// <summary>
        /// Unlike the other option classes, empty or null input gives null instead of a default
        /// object, so callers must handle a missing configuration themselves.
        /// </summary>
        public static StepVoucherOptions Deserialize(string optionsInJson)
        {
            if (!string.IsNullOrEmpty(optionsInJson))
                return ObjectHelper.DeserializeObject<StepVoucherOptions>(optionsInJson, true);
            else
                return null;
        }
        public static string Serialize(StepVoucherOptions options)
        {
            return ObjectHelper.SerializeObject(options, true);
        }

        /// <summary>
        /// The defaults are VoucherValue 1, Step 10, StartValidityInDay 1 and DurationInDay 30,
        /// plus a fixed one-line conditions text.
        /// </summary>
        public StepVoucherOptions()
        {
            // Initial values
            _VoucherValue = 1;
            _Step = 10;
            _StartValidityInDay = 1;
            _DurationInDay = 30;
            _Condition = string.Format("A UTILISER LORS DE VOTRE PROCHAIN REPAS. PAS DE RENDU MONNAIE.");
        }
        [DataMember]
        public string Condition
        {
            get => _Condition;
            set
            {
                if (_Condition != value)
                {
                    _Condition = value;
                    NotifyPropertyChanged(nameof(Condition));
                }
            }
        }
        [DataMember]
        public double StartValidityInDay
        {
            get => _StartValidityInDay;
            set
            {
                // With doubles, != is true for NaN compared with NaN, so assigning NaN notifies on
                // every call even when NaN is already stored.
                if (_StartValidityInDay != value)
                {
                    _StartValidityInDay = value;
                    NotifyPropertyChanged(nameof(StartValidityInDay));
                }
            }
        }
        [DataMember]
        public double DurationInDay
        {
            get => _DurationInDay;
            set
            {
                if (_DurationInDay != value)
                {
                    _DurationInDay = value;
                    NotifyPropertyChanged(nameof(DurationInDay));
                }
            }
        }
        [DataMember]
        public double VoucherValue
        {
            get => _VoucherValue;
            set
            {
                if (_VoucherValue != value)
                {
                    _VoucherValue = value;
                    NotifyPropertyChanged(nameof(VoucherValue));
                }
            }
        }
        [DataMember]
        public double Step
        {
            get => _Step;
            set
            {
                if (_Step != value)
                {
                    _Step = value;
                    NotifyPropertyChanged(nameof(Step));
                }
            }
        }
        /// <summary>
        /// Returns the JSON text, so printing the object shows its serialized settings.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
