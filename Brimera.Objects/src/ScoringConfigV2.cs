/*
 * Stores scoring objectives as an array of nullable decimals whose length encodes the period: 1
 * for a year, 7 for weekdays, 12 for months or 52 for weeks. Setting Type replaces Data with a new
 * all-null array of the matching size. Setting Data derives Type from the array's length, so the
 * two properties stay consistent. Only the array is written to JSON, and on reading its length
 * restores the type.
 */
using System;

namespace Brimera.Objects
{
    public class ScoringConfigV2 : BaseObject
    {
        private ScoringConfigType _type;
        private decimal?[] _data;
        public ScoringConfigType Type
        { 
            set { 
                if (_type != value)
                {
                    // ChangeType assigns through the Data property, so listeners see a Data
                    // notification before the Type one; an unlisted enum value changes the type
                    // but keeps the old array.
                    ChangeType(value);
                    NotifyPropertyChanged("Type");
                }
            }
            get { return _type; } 
        }
        public decimal?[] Data
        {
            get
            {
                return _data;
            }
            set
            {
                // This is a reference comparison, so a distinct array with equal contents still
                // replaces the data and notifies.
                if (_data != value)
                {
                    SetData(value);
                    NotifyPropertyChanged("Data");
                }
            }
        }

        private void ChangeType(ScoringConfigType newType)
        {
            _type = newType;
            switch (newType)
            {
                case ScoringConfigType.OneYear:
                    Data = new decimal?[1];
                    break;
                case ScoringConfigType.TwelveMonths:
                    Data = new decimal?[12];
                    break;
                case ScoringConfigType.SevenWeekdays:
                    Data = new decimal?[7];
                    break;
                case ScoringConfigType.FiftyTwoWeeks:
                    Data = new decimal?[52];
                    break;
                default:
                    break;
            }
        }

        private void SetData(decimal?[] newData)
        {
            // A null array leaves both fields unchanged.
            if (newData == null) return;
            switch (newData.Length)
            {
                case 1:
                    _type = ScoringConfigType.OneYear;
                    break;
                case 7:
                    _type = ScoringConfigType.SevenWeekdays;
                    break;
                case 12:
                    _type = ScoringConfigType.TwelveMonths;
                break;
                case 52:
                    _type = ScoringConfigType.FiftyTwoWeeks;
                    break;
                // Any other length, such as 10, throws before _data is assigned, so the previous
                // array and type are kept.
                default:
                    throw new ArgumentException("Données de scoring de taille incohérente");
            }
            _data = newData;
        }
        
        #region Static

        public static string Serialize(ScoringConfigV2 config)
        {
            // A null config or null Data gives an empty string, which Deserialize turns back into
            // a config with null Data.
            if (config?.Data != null)
            {
                return ObjectHelper.SerializeObject(config.Data, true);
            }
            return string.Empty;
        }

        public override string ToString()
        {
            return Serialize(this);
        }

        public static ScoringConfigV2 Deserialize(string dataInJson)
        {
            var scoringConfig = new ScoringConfigV2();
            if (!string.IsNullOrEmpty(dataInJson))
            {
                // The parsed array goes through the Data setter, so its length sets Type, and a
                // length outside 1, 7, 12 or 52 throws here.
                scoringConfig.Data = ObjectHelper.DeserializeObject<decimal?[]>(dataInJson, true);
            }
            return scoringConfig;
        }

        #endregion Static
    }
}
