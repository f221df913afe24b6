/*
 * Holds per-product preparation options: a list of product ids and the preparation status to apply
 * on touch, stored as an int with an ESendStatus view over it. Deserialize and ToString convert
 * the object to and from a JSON string through ObjectHelper, and the per-product manager uses them
 * to persist it in OpeConfig.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    public class PreparationPerProductOptions : BaseObject
    {
        List<Guid> _ProductIds;
        int _TargetPreparationStatusWhenTouchValue;

        public static PreparationPerProductOptions Deserialize(string dataInJson)
        {
            // A null or empty string yields a fresh default object without calling the
            // deserializer.
            if (!string.IsNullOrEmpty(dataInJson))
            {
                return ObjectHelper.DeserializeObject<PreparationPerProductOptions>(dataInJson, true);
            }
            return new PreparationPerProductOptions();
        }

        public static string Serialize(PreparationPerProductOptions data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }


        [DataMember]
        public List<Guid> ProductIds
        {
            get { return _ProductIds; }
            set
            {
                if (_ProductIds != value)
                {
                    _ProductIds = value;
                    NotifyPropertyChanged("ProductIds");
                }
            }
        }

        [DataMember]
        public int TargetPreparationStatusWhenTouchValue
        {
            get { return _TargetPreparationStatusWhenTouchValue; }
            set
            {
                if (_TargetPreparationStatusWhenTouchValue != value)
                {
                    _TargetPreparationStatusWhenTouchValue = value;
                    NotifyPropertyChanged("TargetPreparationStatusWhenTouchValue");
                    // TargetPreparationStatusWhenTouch is computed from this value, so its
                    // listeners are notified as well.
                    NotifyPropertyChanged("TargetPreparationStatusWhenTouch");
                }
            }
        }

        public ESendStatus TargetPreparationStatusWhenTouch
        {
            get { return (ESendStatus)TargetPreparationStatusWhenTouchValue; }
            // Setting the enum goes through the int setter, so the equality check and both
            // notifications apply once.
            set { TargetPreparationStatusWhenTouchValue = (int)value; }
        }

        public PreparationPerProductOptions()
            : base()
        {
            _ProductIds = new List<Guid>();
            // Defaults are an empty id list and a status value of 5.
            _TargetPreparationStatusWhenTouchValue = 5;
        }


        public override string ToString()
        {
            return PreparationPerProductOptions.Serialize(this);
        }
    }
}
