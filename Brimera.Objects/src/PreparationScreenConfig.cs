/*
 * Holds six on/off display options for a preparation screen and converts them to and from JSON
 * through ObjectHelper. Every flag starts false, both from the constructor and when Deserialize
 * receives empty text. Each setter raises a change notification only when the value actually
 * changes.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class PreparationScreenConfig : BaseObject
    {
        private bool _DisplayCashInStatus;
        private bool _LineUpActive;
        private bool _GroupByPlanificationSlot;
        private bool _ColorItems;
        private bool _DisplayTarget;
        private bool _DisplayDuration;

        /// <summary>
        /// Sets every flag to false explicitly. This matches the C# default for bool, so a new
        /// instance and an empty-text Deserialize result have the same values.
        /// </summary>
        public PreparationScreenConfig()
        {
            _LineUpActive = false;
            _GroupByPlanificationSlot = false;
            _DisplayDuration = false;
            _DisplayTarget = false;
            _ColorItems = false;
            _DisplayCashInStatus = false;
        }

        /// <summary>
        /// Null or empty text short-circuits to a default instance rather than reaching the
        /// deserializer.
        /// </summary>
        public static PreparationScreenConfig Deserialize(string dataInJson)
        {
            if (string.IsNullOrEmpty(dataInJson))
            {
                return new PreparationScreenConfig();
            }
            else
            {
                return ObjectHelper.DeserializeObject<PreparationScreenConfig>(dataInJson, true);
            }
        }

        /// <summary>
        /// Passes the same boolean argument to ObjectHelper as Deserialize does.
        /// </summary>
        public static string Serialize(PreparationScreenConfig data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        /// <summary>
        /// All six flags are data members, so each one is kept in the JSON written by Serialize and
        /// restored by Deserialize.
        /// </summary>
        [DataMember]
        public bool DisplayCashInStatus
        {
            get { return _DisplayCashInStatus; }
            set
            {
                if (_DisplayCashInStatus != value)
                {
                    _DisplayCashInStatus = value;
                    NotifyPropertyChanged("DisplayCashInStatus");
                }
            }
        }

        [DataMember]
        public bool LineUpActive
        {
            get { return _LineUpActive; }
            set
            {
                if (_LineUpActive != value)
                {
                    _LineUpActive = value;
                    NotifyPropertyChanged("LineUpActive");
                }
            }
        }

        [DataMember]
        public bool GroupByPlanificationSlot
        {
            get { return _GroupByPlanificationSlot; }
            set
            {
                if (_GroupByPlanificationSlot != value)
                {
                    _GroupByPlanificationSlot = value;
                    NotifyPropertyChanged("GroupByPlanificationSlot");
                }
            }
        }

        [DataMember]
        public bool ColorItems
        {
            get { return _ColorItems; }
            set
            {
                if (_ColorItems != value)
                {
                    _ColorItems = value;
                    NotifyPropertyChanged("ColorItems");
                }
            }
        }

        [DataMember]
        public bool DisplayTarget
        {
            get { return _DisplayTarget; }
            set
            {
                if (_DisplayTarget != value)
                {
                    _DisplayTarget = value;
                    NotifyPropertyChanged("DisplayTarget");
                }
            }
        }

        [DataMember]
        public bool DisplayDuration
        {
            get { return _DisplayDuration; }
            set { if (_DisplayDuration != value) { _DisplayDuration = value; NotifyPropertyChanged("DisplayDuration"); } }
        }

        /// <summary>
        /// Returns the JSON form, which the screen's configuration manager stores in OpeConfig
        /// during Synchronize.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
