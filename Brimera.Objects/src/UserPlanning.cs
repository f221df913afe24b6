/*
 * Holds a user's list of planning entries and a modification date, and turns itself into text and
 * back through ObjectHelper. User keeps that text in PlanningValue and rewrites it from ToString
 * whenever this object raises PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class UserPlanning : BaseObject
    {
        public UserPlanning()
        {
            this.PlanningEntries = new List<PlanningEntry>();            
        }

        [DataMember]
        public List<PlanningEntry> PlanningEntries { get; set; }

        /// <summary>
        /// The field initializer uses the current local time. Its setter's notification is what
        /// makes User write the planning back into PlanningValue.
        /// </summary>
        private DateTime _ModifiedDate = DateTime.Now;        

        [DataMember]
        public DateTime ModifiedDate
        {
            get { return _ModifiedDate; }
            set
            {
                if (_ModifiedDate != value)
                {
                    _ModifiedDate = value;
                    NotifyPropertyChanged("ModifiedDate");
                }
            }
        }


        public static string Serialize(UserPlanning o)
        {
            return ObjectHelper.SerializeObject(o, false);
        }

        /// <summary>
        /// Never returns null: empty input, or a null result from ObjectHelper, gives a new
        /// planning with an empty entry list.
        /// </summary>
        public static UserPlanning Deserialize(string s)
        {
            UserPlanning up;

            if (!string.IsNullOrEmpty(s))
            {
                up = ObjectHelper.DeserializeObject<UserPlanning>(s, false);
            }
            else
            {
                up = null;
            }
            if (up == null)
            {
                up = new UserPlanning();

            }
            return up;

        }

        public override string ToString()
        {
            return Serialize(this);
        }

    }
}
