/*
 * Serializable container for a list of BrimeraInstance entries that round-trips through JSON; an
 * empty or null input to Deserialize gives an object with an empty list rather than null.
 */
using Brimera.Objects;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public sealed class InstancesData : BaseObject
    {
        private List<BrimeraInstance> _Instances;

        public static InstancesData Deserialize(string dataInJson)
        {
            if (!string.IsNullOrEmpty(dataInJson))
                return ObjectHelper.DeserializeObject<InstancesData>(dataInJson, true);
            else
                return new InstancesData();
        }
        public static string Serialize(InstancesData data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }
        public InstancesData()
        {
            // Assigned through the property, so NotifyPropertyChanged is called during
            // construction.
            Instances = new List<BrimeraInstance>();
        }

        public override string ToString()
        {
            return Serialize(this);
        }

        [DataMember]
        public List<BrimeraInstance> Instances
        {
            get => _Instances;
            // The comparison is by reference, so adding or removing items in the existing list
            // raises no notification; only assigning a different list does.
            set
            {
                if (_Instances != value)
                {
                    _Instances = value;
                    NotifyPropertyChanged(nameof(Instances));
                }
            }
        }
    }
}
