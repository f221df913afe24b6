/*
 * Holds a serializable pricing rule: on which weekdays and in which time window a price type and a
 * keyboard page type apply. Each stored property raises change notifications for itself and for
 * the display strings built from it. Days holds weekday indexes from 0 (Sunday) to 6 (Saturday),
 * which a static table turns into three-letter labels. IsMatch decides whether the rule applies at
 * a given moment by checking IsOn, then the day, then a time window that includes its start and
 * excludes its end.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    [DataContract]
    public class PricingPlanningRule : BaseObject
    {
        private String _Name;
        private bool _IsOn;
        private int _Pos;
        private int[] _Days;
        private int _Begin;
        private int _BeginMn;
        private int _End;
        private int _EndMn;
        private int _Price;
        private int _Kb;

        #region additional data

        /// <summary>
        /// Keys run 0 to 6 in the same order as DayOfWeek, so 0 is Sunday; the static constructor
        /// fills the table once, before first use of the type.
        /// </summary>
        private static Dictionary<int, String> DayStringDictionary;
        static PricingPlanningRule()
        {
            DayStringDictionary = new Dictionary<int, string>();
            DayStringDictionary.Add(1, "LUN");
            DayStringDictionary.Add(2, "MAR");
            DayStringDictionary.Add(3, "MER");
            DayStringDictionary.Add(4, "JEU");
            DayStringDictionary.Add(5, "VEN");
            DayStringDictionary.Add(6, "SAM");
            DayStringDictionary.Add(0, "DIM");
        }

        /// <summary>
        /// Any index outside 0 to 6, such as 7 or -1, returns null instead of throwing.
        /// </summary>
        public static string DayToString(int day)
        {
            if (!DayStringDictionary.ContainsKey(day))
            {
                return null;
            }
            return DayStringDictionary[day];
        }

        #endregion

        public PricingPlanningRule()
        {

        }

        /// <summary>
        /// Null or empty Days means not configured; IsDayIndexMatch also never matches such a rule.
        /// </summary>
        public bool IsConfigured
        {
            get { return Days != null && Days.Length > 0; }
        }

        [DataMember]
        public String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }
        [DataMember]
        public bool IsOn
        {
            get
            {
                return _IsOn;
            }
            set
            {
                if (_IsOn != value)
                {
                    _IsOn = value;
                    NotifyPropertyChanged("IsOn");
                }
            }
        }
        [DataMember]
        public int Pos
        {
            get
            {
                return _Pos;
            }
            set
            {
                if (_Pos != value)
                {
                    _Pos = value;
                    NotifyPropertyChanged("Pos");
                }
            }
        }
        /// <summary>
        /// Pos values 0 to 4 each pick a colour name; any other Pos, including negative values,
        /// falls back to White.
        /// </summary>
        public String BackColor
        {
            get
            {
                if (this.Pos == 0)
                    return "White";
                if (this.Pos == 1)
                    return "LightSteelBlue";
                if (this.Pos == 2)
                    return "LightBlue";
                if (this.Pos == 3)
                    return "LightYellow";
                if (this.Pos == 4)
                    return "LightGoldenrodYellow";

                return "White";
            }
        }
        public string PosAsString
        {
            get
            {
                // Pos is zero-based, so Pos 0 is shown as "1".
                return (this.Pos + 1).ToString();
            }
        }
        [DataMember]
        public int[] Days
        {
            get
            {
                return _Days;
            }
            set
            {
                // This compares array references, so changing an element of the current array
                // raises no notification; only assigning another array does.
                if (_Days != value)
                {
                    _Days = value;
                    NotifyPropertyChanged("Days");
                    NotifyPropertyChanged("DaysAsString");
                }
            }
        }

        public string DaysAsString
        {
            get
            {
                // Each label is followed by ", " and the final two characters are cut off, so {1,
                // 3} gives "LUN, MER". Null or empty Days gives "". An unknown index formats its
                // null label as an empty entry, so {1, 9} gives "LUN, ".
                StringBuilder str = new StringBuilder();
                if (Days == null)
                    return str.ToString();
                foreach (int day in Days)
                {
                    str.AppendFormat("{0}, ",DayToString(day));
                }
               
                if (str.Length > 2)
                {
                    str.Remove(str.Length - 2, 2);
                }
                return str.ToString();
            }
        }
        [DataMember]
        public int Begin
        {
            get
            {
                return _Begin;
            }
            set
            {
                if (_Begin != value)
                {
                    _Begin = value;
                    NotifyPropertyChanged("Begin");
                    NotifyPropertyChanged("BeginAsString");
                }
            }
        }
        [DataMember]
        public int BeginMn
        {
            get
            {
                return _BeginMn;
            }
            set
            {
                if (_BeginMn != value)
                {
                    _BeginMn = value;
                    NotifyPropertyChanged("BeginMn");
                    NotifyPropertyChanged("BeginAsString");
                }
            }
        }
        public String BeginAsString
        {
            get
            {
                // Minutes are taken modulo 60 only for display: Begin 8 with BeginMn 75 shows
                // "08H15", while BeginTimeSpan carries all 75 minutes and becomes 09:15.
                return string.Format("{0:00}H{1:00}", Begin, (this.BeginMn % 60));
            }
        }
        [DataMember]
        public int End
        {
            get
            {
                return _End;
            }
            set
            {
                if (_End != value)
                {
                    _End = value;
                    NotifyPropertyChanged("End");
                    NotifyPropertyChanged("EndAsString");
                }
            }
        }
        [DataMember]
        public int EndMn
        {
            get
            {
                return _EndMn;
            }
            set
            {
                if (_EndMn != value)
                {
                    _EndMn = value;
                    NotifyPropertyChanged("EndMn");
                    NotifyPropertyChanged("EndAsString");
                }
            }
        }
        public String EndAsString
        {
            get
            {
                // Same formatting as BeginAsString, using End and EndMn.
                return string.Format("{0:00}H{1:00}", End, (this.EndMn % 60));
            }
        }
        [DataMember]
        public int Price
        {
            get
            {
                return _Price;
            }
            set
            {
                if (_Price != value)
                {
                    _Price = value;
                    // Price is an id resolved through PriceTypeMode, so the display name is
                    // refreshed along with it.
                    NotifyPropertyChanged("Price");
                    NotifyPropertyChanged("PriceTypeAsString");
                }
            }
        }
        public String PriceTypeAsString
        {
            get
            {
                // The lookup runs again on every read; nothing is cached.
                PriceTypeMode currentPlan = PriceTypeMode.GetById(Price);
                return currentPlan.Name;
            }
        }
        public string PriceTypeAsCode
        {
            get
            {
                PriceTypeMode currentPlan = PriceTypeMode.GetById(Price);
                return currentPlan.Code;
            }
        }
        [DataMember]
        public int Kb
        {
            get
            {
                return _Kb;
            }
            set
            {
                if (_Kb != value)
                {
                    _Kb = value;
                    // Kb is stored as an int and only cast when read, so KbEnum accepts any value
                    // without a range check.
                    NotifyPropertyChanged("Kb");
                    NotifyPropertyChanged("KbEnum");
                }
            }
        }

        public EProductPageType KbEnum
        {
            get
            {
                return (EProductPageType)Kb;
            }
        }

        public string KeyboardAsCode
        {
            get
            {
                // A new ProductPageOptions instance is created on every read to turn the page type
                // into its code.
                ProductPageOptions productOptions = new ProductPageOptions();

                return productOptions.GetProductPagesTypeCode((EProductPageType)Kb);
            }
        }

        public TimeSpan BeginTimeSpan
        {
            // TimeSpan normalises minutes of 60 or more into hours, so Begin 8 with BeginMn 75
            // yields 09:15.
            get { return new TimeSpan(Begin, BeginMn, 0); }
        }
        public TimeSpan EndTimeSpan
        {
            get { return new TimeSpan(End, EndMn, 0); }
        }

        public bool IsDayMatch(DateTime dateTime)
        {
            // Casting DayOfWeek gives 0 for Sunday up to 6 for Saturday, the same indexes Days and
            // DayStringDictionary use.
            return IsDayIndexMatch((int)dateTime.DayOfWeek);
        }

        public bool IsDayIndexMatch(int dayIndex)
        {
            if (Days == null)
                return false;
            foreach (int day in Days)
            {
                if (day == dayIndex)
                    return true;
            }
            return false;
        }

        public bool IsTimeMatch(DateTime dateTime)
        {
            // Seconds and smaller units are dropped, so 10:30:45 is compared as 10:30.
            TimeSpan testSpan = new TimeSpan(dateTime.Hour, dateTime.Minute, 0);

            TimeSpan endSpan = EndTimeSpan;
            // An end of 00:00 is read as end of day (23:59:59). A rule from 22:00 to 00:00
            // therefore matches 23:30. For any other end earlier than the begin, no time is both
            // at or after the begin and before the end.
            if (endSpan == TimeSpan.Zero)
                endSpan = new TimeSpan(23, 59, 59);
            // The begin is inclusive and the end exclusive: a window from 08:00 to 12:00 matches
            // 08:00 and 11:59 but not 12:00.
            return testSpan >= BeginTimeSpan && testSpan < endSpan;
        }

        public bool IsMatch(DateTime dateTime)
        {
            // A rule that is switched off never matches, whatever its days and times; the day is
            // checked before the time.
            if (!IsOn)
                return false;
            if (!IsDayMatch(dateTime))
                return false;
            return IsTimeMatch(dateTime);
        }
    }
}
