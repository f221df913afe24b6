/*
 * Wraps the list of predefined scale tares for JSON storage. A new instance starts with an empty,
 * non-null list, Serialize and ToString write it through ObjectHelper, and Deserialize reads it
 * back.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ScaleTareOption : BaseObject
    {
        /// <summary>
        /// Unlike Serialize, this passes false, and it has no empty-text check, so null or empty
        /// input goes straight to ObjectHelper.
        /// </summary>
        public static ScaleTareOption Deserialize(string optionsInJson)
        {
            return ObjectHelper.DeserializeObject<ScaleTareOption>(optionsInJson, false);
        }

        public static string Serialize(ScaleTareOption options)
        {
            return ObjectHelper.SerializeObject(options, true);
        }
        public ScaleTareOption()
        {
            _PredefinedScaleTares = new List<ScaleTare>();
        }

        List<ScaleTare> _PredefinedScaleTares;
        [DataMember]
        public List<ScaleTare> PredefinedScaleTares
        {
            get { return _PredefinedScaleTares; }
            // The comparison is by reference, so adding to or removing from the current list does
            // not notify.
            set { if (_PredefinedScaleTares != value) { _PredefinedScaleTares = value; NotifyPropertyChanged("PredefinedScaleTares"); } }
        }

        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
