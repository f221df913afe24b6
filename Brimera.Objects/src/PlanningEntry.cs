/*
 * One weekly planning slot: a name, a daily hour window, seven weekday flags and an hourly rate,
 * all serialized as data members. Every setter compares before storing and raises
 * NotifyPropertyChanged with the property name only when the value actually changes.
 * User.GetPlannifiedUserList reads the weekday flags of a user's entries to decide who is planned
 * on a given date.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class PlanningEntry : BaseObject
    {
        private string _Name = string.Empty;
        /// <summary>
        /// The default window runs from 9:00 to 23:00. Each bound is set independently, and neither
        /// setter reads the other bound.
        /// </summary>
        private TimeSpan _MinHour = new TimeSpan(9, 0, 0);        
        private TimeSpan _MaxHour = new TimeSpan(23, 0, 0);        

        [DataMember]
        public string Name
        {
            get { return _Name; }
            set
            {
                // Assigning the same value does nothing, so listeners only see real changes; every
                // other setter in this class follows the same pattern.
                if (_Name != value)
                {
                    _Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        [DataMember]
        public TimeSpan MinHour
        {
            get { return _MinHour; }
            set
            {
                if (_MinHour != value)
                {
                    _MinHour = value;
                    NotifyPropertyChanged("MinHour");
                }
            }
        }

        [DataMember]
        public TimeSpan MaxHour
        {
            get { return _MaxHour; }
            set
            {
                if (_MaxHour != value)
                {
                    _MaxHour = value;
                    NotifyPropertyChanged("MaxHour");
                }
            }
        }

        /// <summary>
        /// Weekday flags are false by default. GetPlannifiedUserList reads Day1 as Monday through
        /// Day7 as Sunday, matching DayOfWeek by name rather than by its numeric value, where
        /// Sunday is 0, so a Sunday date checks Day7.
        /// </summary>
        private bool _Day1;
        private bool _Day2;
        private bool _Day3;
        private bool _Day4;
        private bool _Day5;
        private bool _Day6;
        private bool _Day7;
        
        [DataMember]
        public bool Day1
        {
            get { return _Day1; }
            set
            {
                if (_Day1 != value)
                {
                    _Day1 = value;
                    NotifyPropertyChanged("Day1");
                }
            }
        }

        [DataMember]
        public bool Day2
        {
            get { return _Day2; }
            set
            {
                if (_Day2 != value)
                {
                    _Day2 = value;
                    NotifyPropertyChanged("Day2");
                }
            }
        }

        [DataMember]
        public bool Day3
        {
            get { return _Day3; }
            set
            {
                if (_Day3 != value)
                {
                    _Day3 = value;
                    NotifyPropertyChanged("Day3");
                }
            }
        }

        [DataMember]
        public bool Day4
        {
            get { return _Day4; }
            set
            {
                if (_Day4 != value)
                {
                    _Day4 = value;
                    NotifyPropertyChanged("Day4");
                }
            }
        }

        [DataMember]
        public bool Day5
        {
            get { return _Day5; }
            set
            {
                if (_Day5 != value)
                {
                    _Day5 = value;
                    NotifyPropertyChanged("Day5");
                }
            }
        }

        [DataMember]
        public bool Day6
        {
            get { return _Day6; }
            set
            {
                if (_Day6 != value)
                {
                    _Day6 = value;
                    NotifyPropertyChanged("Day6");
                }
            }
        }

        [DataMember]
        public bool Day7
        {
            get { return _Day7; }
            set
            {
                if (_Day7 != value)
                {
                    _Day7 = value;
                    NotifyPropertyChanged("Day7");
                }
            }
        }

        private decimal _HourlyRate;

        /// <summary>
        /// Decimal keeps exact amounts such as cents. The rate is zero until set, and any value,
        /// including a negative one, is stored as given.
        /// </summary>
        [DataMember]
        public decimal HourlyRate
        {
            get { return _HourlyRate; }
            set
            {

                if (_HourlyRate != value)
                {
                    _HourlyRate = value;
                    NotifyPropertyChanged("HourlyRate");
                }
            }
        }
    }
}
