/*
 * Holds a default location, stored either as a nullable id or as a plain index, and converts to
 * and from JSON through ObjectHelper. DefaultIndexIn turns these into a position in a list of
 * shown location ids, preferring the id over the index.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class MapOptions : BaseObject
    {
        int _DefaultLocationIndex;
        Guid? _DefaultLocationId;

        public MapOptions()
        {
        }

        public static MapOptions Deserialize(string dataInJson)
        {
            // A null or empty string yields a new instance with both fields at their C# defaults,
            // without calling the deserializer.
            if (!string.IsNullOrEmpty(dataInJson))
            {
                return ObjectHelper.DeserializeObject<MapOptions>(dataInJson, true);
            }
            return new MapOptions();
        }

        public static string Serialize(MapOptions data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        #region Properties

        [DataMember]
        public int DefaultLocationIndex
        {
            get
            {
                return _DefaultLocationIndex;
            }
            set
            {
                if (_DefaultLocationIndex != value)
                {
                    _DefaultLocationIndex = value;
                    NotifyPropertyChanged("DefaultLocationIndex");
                }
            }
        }

        [DataMember]
        public Guid? DefaultLocationId
        {
            get
            {
                return _DefaultLocationId;
            }
            set
            {
                if (_DefaultLocationId != value)
                {
                    _DefaultLocationId = value;
                    NotifyPropertyChanged("DefaultLocationId");
                }
            }
        }

        #endregion Properties

        /// <summary>
        /// When an id is set, the stored index is ignored and the id's position in the list is
        /// returned, with a missing id clamped to 0. Example: with [A, B, C], id B gives 1; id D
        /// gives IndexOf -1, and Math.Max turns that into 0. With no id, the stored index is
        /// returned unchecked against the list.
        /// </summary>
        public int DefaultIndexIn(IList<Guid> shownLocationIds)
        {
            if (this.DefaultLocationId == null)
            {
                return this.DefaultLocationIndex;
            }
            return Math.Max(shownLocationIds.IndexOf(this.DefaultLocationId.Value), 0);
        }

        /// <summary>
        /// The JSON form returned here is what MapConfigurationStateManager stores in OpeConfig.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
