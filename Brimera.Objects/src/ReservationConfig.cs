/*
 * Holds the settings of an external reservation integration and turns them to and from serialized
 * text through ObjectHelper, with ToString giving the same text as Serialize.
 */
namespace Brimera.Objects
{
    /// <summary>Configuration d'une intégration de réservations externe.</summary>
    [System.Runtime.Serialization.DataContract]
    public class ReservationConfig : BaseObject
    {
        public static ReservationConfig Deserialize(string dataInJson)
        {
            return ObjectHelper.DeserializeObject<ReservationConfig>(dataInJson);
        }

        public static string Serialize(ReservationConfig data)
        {
            return ObjectHelper.SerializeObject(data);
        }

        /// <summary>
        /// Serialized under the name NoShowProposalDelay, so stored data uses that key, not the
        /// property name; it starts at 15 when the object is built with new.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "NoShowProposalDelay")]
        public int LateDelay { get; set; } = 15;

        [System.Runtime.Serialization.DataMember]
        public bool SendWalkIns { get; set; } = true;

        private bool _IsActive;

        [System.Runtime.Serialization.DataMember]
        public bool IsActive
        {
            get { return _IsActive; }
            set {
                // The change notification is raised only when the value really changes, so setting
                // the same value twice raises one event.
                if (_IsActive != value) {
                    _IsActive = value;
                    NotifyPropertyChanged("IsActive");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        public string BookingsFile { get; set; }
        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
