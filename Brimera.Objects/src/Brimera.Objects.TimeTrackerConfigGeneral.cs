/*
 * Holds general time-tracker settings, namely a blob code string, a theme name and a manager flag,
 * and converts them to and from JSON through ObjectHelper, passing false on both paths.
 */
namespace Brimera.Objects
{
    using System.Runtime.Serialization;

    [DataContract]
    public class TimeTrackerConfigGeneral : BaseObject
    {
        public static TimeTrackerConfigGeneral Deserialize(string dataInJson)
        {
            // The result starts null, so both empty input and a null parse result end in a new
            // default instance.
            TimeTrackerConfigGeneral? result = null;
            if (!string.IsNullOrEmpty(dataInJson))
                result = ObjectHelper.DeserializeObject<TimeTrackerConfigGeneral>(dataInJson, false);
            return result ?? new TimeTrackerConfigGeneral();
        }

        public static string Serialize(TimeTrackerConfigGeneral data)
        {
            return ObjectHelper.SerializeObject(data, false);
        }

        string _TimeTrackerBlobCode;
        [DataMember]
        public string TimeTrackerBlobCode
        {
            get => _TimeTrackerBlobCode;
            set { if (_TimeTrackerBlobCode != value) { _TimeTrackerBlobCode = value; NotifyPropertyChanged("TimeTrackerBlobCode"); } }
        }
        
        /// <summary>
        /// The theme starts as "Unspecified" rather than null for every newly constructed object,
        /// including the fallback in Deserialize.
        /// </summary>
        string _TimeTrackerTheme = "Unspecified";
        [DataMember]
        public string TimeTrackerTheme
        {
            get => _TimeTrackerTheme;
            set { if (_TimeTrackerTheme != value) { _TimeTrackerTheme = value; NotifyPropertyChanged("TimeTrackerTheme"); } }
        }

        /// <summary>
        /// This is an auto-property, so unlike the other two it sends no change notification.
        /// </summary>
        [DataMember]
        public bool IsManagerEnabled { get; set; }


        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
