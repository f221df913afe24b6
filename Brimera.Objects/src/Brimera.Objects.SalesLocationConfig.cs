/*
 * Holds serializable settings for a sales location: whether a waiting indicator is enabled and its
 * delay, whether it blinks and its blink delay, and two nullable map-save timestamps. It converts
 * to and from JSON through ObjectHelper, with ToString returning the JSON. No defaults are set, so
 * a new instance has both switches false, both delays 0 and both dates null.
 */
namespace Brimera.Objects
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class SalesLocationConfig : BaseObject
    {
        bool _IsWaitingIndicatorEnabled;
        int _WaitingIndicatorDelay;
        bool _IsWaitingIndicatorBlinkEnabled;
        int _WaitingIndicatorBlinkDelay;
        DateTime? _MapSave1Date;
        DateTime? _MapSave2Date;

        public SalesLocationConfig()
        {

        }

        /// <summary>
        /// Null or empty text returns a new default instance without reaching ObjectHelper.
        /// </summary>
        public static SalesLocationConfig Deserialize(string dataInJson)
        {
            if (string.IsNullOrEmpty(dataInJson))
                return new SalesLocationConfig();

            return ObjectHelper.DeserializeObject<SalesLocationConfig>(dataInJson, true);
        }

        public static string Serialize(SalesLocationConfig data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        [DataMember]
        public bool IsWaitingIndicatorEnabled
        {
            get => _IsWaitingIndicatorEnabled;
            set { if (_IsWaitingIndicatorEnabled != value) { _IsWaitingIndicatorEnabled = value; NotifyPropertyChanged("IsWaitingIndicatorEnabled"); } }
        }
        [DataMember]
        public int WaitingIndicatorDelay
        {
            get => _WaitingIndicatorDelay;
            // There is no range check: 0 or negative delays are stored as given, and no unit is
            // fixed here.
            set { if (_WaitingIndicatorDelay != value) { _WaitingIndicatorDelay = value; NotifyPropertyChanged("WaitingIndicatorDelay"); } }
        }

        [DataMember]
        public bool IsWaitingIndicatorBlinkEnabled
        {
            get => _IsWaitingIndicatorBlinkEnabled;
            set { if (_IsWaitingIndicatorBlinkEnabled != value) { _IsWaitingIndicatorBlinkEnabled = value; NotifyPropertyChanged("IsWaitingIndicatorBlinkEnabled"); } }
        }
        [DataMember]
        public int WaitingIndicatorBlinkDelay
        {
            get => _WaitingIndicatorBlinkDelay;
            set { if (_WaitingIndicatorBlinkDelay != value) { _WaitingIndicatorBlinkDelay = value; NotifyPropertyChanged("WaitingIndicatorBlinkDelay"); } }
        }

        [DataMember]
        public DateTime? MapSave1Date
        {
            get => _MapSave1Date;
            // The comparison uses lifted DateTime? equality, so null to null is no change, while
            // null to a date, or one date to another, notifies.
            set { if (_MapSave1Date != value) { _MapSave1Date = value; NotifyPropertyChanged("MapSave1Date"); } }
        }
        [DataMember]
        public DateTime? MapSave2Date
        {
            get => _MapSave2Date;
            set { if (_MapSave2Date != value) { _MapSave2Date = value; NotifyPropertyChanged("MapSave2Date"); } }
        }

        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
