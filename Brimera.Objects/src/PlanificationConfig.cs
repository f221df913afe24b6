/*
 * Holds a store's order-planning settings: one or two daily time ranges split into slots of
 * SlotValueInMin minutes, per-slot caps on orders and items, a look-ahead horizon in minutes and
 * several default flags, all stored as JSON through ObjectHelper. Every setter raises a change
 * notification only when the value differs, and the AlertOption, StatusControlOption and
 * HorizonInMin setters also notify the property derived from them. The GetBegin/GetEnd methods
 * place the stored TimeSpans on a given date and replace a span over 24 hours with a fixed default
 * as they go. The GetMax methods add a per-slot cap once for each slot in the active ranges.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Planification configuration of a store<br/>
    /// Each store could have different initializations (7 on Monday, 2 on Wednesday ...)
    /// </summary>
    [DataContract]
    public class PlanificationConfig : BaseObject
    {
        #region Constructor

        /// <summary>
        /// These are the defaults Deserialize also returns for empty text.
        /// UseGlobalCustomerOrderNumber, StatusControlOption and ShowSelectCustomer are not set
        /// here and start at false or 0, and HorizonInMin takes 720 from its field initializer.
        /// </summary>
        public PlanificationConfig()
        {
            // Range 1 is 08:00 to 22:30. Range 2 starts as 00:00 to 00:00, so even with
            // IsTime2Active true it adds no slots until EndTime2 is set after BeginTime2.
            _BeginTime1 = new TimeSpan(8, 0, 0);
            _EndTime1 = new TimeSpan(22, 30, 0);
            _BeginTime2 = new TimeSpan(0, 0, 0);
            _EndTime2 = new TimeSpan(0, 0, 0);
            _SendToPreparationDefaultValue = true;
            _PrintNoteDefaultValue = false;
            _OnHoldDefaultValue = false;
            _IsTime2Active = true;
            _IsWholeDaySlot = false;
            _MaxCountPerSlot = 10;
            _MaxItemCountPerSlot = 50;
            // With 30-minute slots, range 1 holds 29 slots (08:00, 08:30 … 22:00), so the defaults
            // give GetMaxCountPerDay 29 × 10 = 290 and GetMaxItemCountPerDay 29 × 50 = 1450.
            _SlotValueInMin = 30;
            _AlertOption = 1;
            _ShowCount = true;
            _ShowItemCount = false;
            _PaidBeforeShipped = true;
        }
        #endregion

        #region Deserialization / Deserialization
        /// <summary>
        /// Json From -> Object
        /// </summary>
        /// <param name="dataInJson"></param>
        /// <returns></returns>
        public static PlanificationConfig Deserialize(string dataInJson)
        {
            // Null or empty text yields a new instance carrying the constructor defaults, so this
            // branch never returns null.
            if (string.IsNullOrEmpty(dataInJson))
            {
                return new PlanificationConfig();
            }
            else
            {
                // Passes the same true flag that Serialize passes to SerializeObject;
                // PreparationLastStepConfig calls both helpers without it.
                return ObjectHelper.DeserializeObject<PlanificationConfig>(dataInJson, true);
            }
        }
        /// <summary>
        /// Object -> Json string
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string Serialize(PlanificationConfig data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }
        #endregion

        #region UseGlobalCustomerOrderNumber
        private bool _UseGlobalCustomerOrderNumber;
        [DataMember]
        public bool UseGlobalCustomerOrderNumber
        {
            get
            {
                return _UseGlobalCustomerOrderNumber;
            }
            set
            {
                if (_UseGlobalCustomerOrderNumber != value)
                {
                    _UseGlobalCustomerOrderNumber = value;
                    NotifyPropertyChanged(nameof(UseGlobalCustomerOrderNumber));
                }
            }
        }
        #endregion
        #region IsTimeActive
        private bool _IsWholeDaySlot;
        [DataMember]
        public bool IsWholeDaySlot
        {
            get
            {
                return _IsWholeDaySlot;
            }
            set
            {
                if (_IsWholeDaySlot != value)
                {
                    _IsWholeDaySlot = value;
                    NotifyPropertyChanged(nameof(IsWholeDaySlot));
                }
            }
        }
        #endregion
        /// <summary>
        /// Column count for a slot length: the first matching check wins, so 60 gives 4, 20 gives 6
        /// and 30 gives 8, and other values use the division below.
        /// </summary>
        public int GetColumnCount()
        {
            if (SlotValueInMin == 60)
            {
                return 4;
            }
            if (SlotValueInMin == 20)
            {
                return 6;
            }
            if (SlotValueInMin == 20)
            {
                return 3;
            }
            if (SlotValueInMin == 30)
            {
                return 8;
            }
            // Integer division: 15 gives 4, 45 gives 1, anything above 60 gives 0, and 0 throws
            // DivideByZeroException.
            return 60 / SlotValueInMin;
        }
        #region SlotValueInMin
        /// <summary>
        /// Must stay above zero: it is the divisor in GetColumnCount and the step of every slot
        /// loop in GetMaxCountPerDay and GetMaxItemCountPerDay, and those loops only move forward
        /// with a positive step.
        /// </summary>
        private int _SlotValueInMin;
        [DataMember]
        public int SlotValueInMin
        {
            get
            {
                return _SlotValueInMin;
            }
            set
            {
                if (_SlotValueInMin != value)
                {
                    _SlotValueInMin = value;
                    NotifyPropertyChanged(nameof(SlotValueInMin));
                }
            }
        }
        #endregion
        #region HorizonInMin
        /// <summary>
        /// 720 minutes by default, which DisplayedHorizon shows as 12H00.
        /// </summary>
        private int _HorizonInMin = 720;
        [DataMember]
        public int HorizonInMin
        {
            get
            {
                return _HorizonInMin;
            }
            set
            {
                if (_HorizonInMin != value)
                {
                    _HorizonInMin = value;
                    NotifyPropertyChanged(nameof(HorizonInMin));
                    // DisplayedHorizon is computed and has no field of its own, so bindings learn
                    // of its change only through this second notification.
                    NotifyPropertyChanged(nameof(DisplayedHorizon));
                }
            }
        }
        public string DisplayedHorizon
        {
            get
            {
                // Below an hour the raw minutes are shown, so 45 gives "45 MINUTES".
                if (HorizonInMin < 60)
                {
                    return HorizonInMin.ToString() + " MINUTES";
                }

                // TimeSpan.FromMinutes takes a double, so any int minute count converts exactly.
                TimeSpan horizon = TimeSpan.FromMinutes(HorizonInMin);

                // TotalHours is floored rather than using Hours, so spans past a day keep
                // counting: 90 gives 1H30, and 1500 gives 25H00 rather than 1H00.
                return $"{Math.Floor(horizon.TotalHours)}H{horizon.Minutes.ToString("00")}";
            }
        }
        #endregion
        #region SendToPreparationDefaultValue
        private bool _SendToPreparationDefaultValue;
        [DataMember]
        public bool SendToPreparationDefaultValue
        {
            get
            {
                return _SendToPreparationDefaultValue;
            }
            set
            {
                if (_SendToPreparationDefaultValue != value)
                {
                    _SendToPreparationDefaultValue = value;
                    NotifyPropertyChanged(nameof(SendToPreparationDefaultValue));
                }
            }
        }
        #endregion
        #region PrintNoteDefaultValue
        private bool _PrintNoteDefaultValue;
        [DataMember]
        public bool PrintNoteDefaultValue
        {
            get
            {
                return _PrintNoteDefaultValue;
            }
            set
            {
                if (_PrintNoteDefaultValue != value)
                {
                    _PrintNoteDefaultValue = value;
                    NotifyPropertyChanged(nameof(PrintNoteDefaultValue));
                }
            }
        }
        #endregion
        #region OnHoldDefaultValue
        private bool _OnHoldDefaultValue;
        [DataMember]
        public bool OnHoldDefaultValue
        {
            get
            {
                return _OnHoldDefaultValue;
            }
            set
            {
                if (_OnHoldDefaultValue != value)
                {
                    _OnHoldDefaultValue = value;
                    NotifyPropertyChanged(nameof(OnHoldDefaultValue));
                }
            }
        }
        #endregion
        #region MaxItemCountPerSlot
        private int _MaxItemCountPerSlot;
        [DataMember]
        public int MaxItemCountPerSlot
        {
            get
            {
                return _MaxItemCountPerSlot;
            }
            set
            {
                if (_MaxItemCountPerSlot != value)
                {
                    _MaxItemCountPerSlot = value;
                    NotifyPropertyChanged(nameof(MaxItemCountPerSlot));
                }
            }
        }
        #endregion
        #region MaxCountPerSlot
        private int _MaxCountPerSlot;
        [DataMember]
        public int MaxCountPerSlot
        {
            get
            {
                return _MaxCountPerSlot;
            }
            set
            {
                if (_MaxCountPerSlot != value)
                {
                    _MaxCountPerSlot = value;
                    NotifyPropertyChanged(nameof(MaxCountPerSlot));
                }
            }
        }
        #endregion
        #region AlertOption
        /// <summary>
        /// Stored as an int for serialization; AlertOptionEnum is its typed view, and the setter
        /// notifies both names.
        /// </summary>
        private int _AlertOption;
        [DataMember]
        public int AlertOption
        {
            get
            {
                return _AlertOption;
            }
            set
            {
                if (_AlertOption != value)
                {
                    _AlertOption = value;
                    NotifyPropertyChanged(nameof(AlertOption));
                    NotifyPropertyChanged(nameof(AlertOptionEnum));
                }
            }
        }
        public EPlanificationAlertOption AlertOptionEnum
        {
            get
            {
                // The cast accepts any int, so a stored value with no matching
                // EPlanificationAlertOption member comes back as that bare number.
                return (EPlanificationAlertOption)AlertOption;
            }
            set
            {
                // Routed through AlertOption so its equality check and both notifications apply.
                AlertOption = (int)value;
            }
        }
        #endregion
        #region StatusControlOption
        /// <summary>
        /// Not set in the constructor, so it stays 0 until assigned.
        /// </summary>
        private int _StatusControlOption;
        [DataMember]
        public int StatusControlOption
        {
            get
            {
                return _StatusControlOption;
            }
            set
            {
                if (_StatusControlOption != value)
                {
                    _StatusControlOption = value;
                    NotifyPropertyChanged(nameof(StatusControlOption));
                    NotifyPropertyChanged(nameof(StatusControlOptionEnum));
                }
            }
        }
        public EPlanificationStatusControlOption StatusControlOptionEnum
        {
            get
            {
                // The same unchecked int cast as AlertOptionEnum.
                return (EPlanificationStatusControlOption)StatusControlOption;
            }
            set
            {
                // Goes through StatusControlOption so its equality check and both notifications
                // apply.
                StatusControlOption = (int)value;
            }
        }
        #endregion
        #region PaidBeforeShipped
        private bool _PaidBeforeShipped;
        [DataMember]
        public bool PaidBeforeShipped
        {
            get
            {
                return _PaidBeforeShipped;
            }
            set
            {
                if (_PaidBeforeShipped != value)
                {
                    _PaidBeforeShipped = value;
                    NotifyPropertyChanged(nameof(PaidBeforeShipped));
                }
            }
        }
        #endregion
        #region ShowCount
        private bool _ShowCount;
        [DataMember]
        public bool ShowCount
        {
            get
            {
                return _ShowCount;
            }
            set
            {
                if (_ShowCount != value)
                {
                    _ShowCount = value;
                    NotifyPropertyChanged(nameof(ShowCount));
                }
            }
        }
        #endregion
        #region ShowItemCount
        private bool _ShowItemCount;
        [DataMember]
        public bool ShowItemCount
        {
            get
            {
                return _ShowItemCount;
            }
            set
            {
                if (_ShowItemCount != value)
                {
                    _ShowItemCount = value;
                    NotifyPropertyChanged(nameof(ShowItemCount));
                }
            }
        }
        #endregion
        #region ShowSelectCustomer
        private bool _ShowSelectCustomer;
        [DataMember]
        public bool ShowSelectCustomer
        {
            get
            {
                return _ShowSelectCustomer;
            }
            set
            {
                if (_ShowSelectCustomer != value)
                {
                    _ShowSelectCustomer = value;
                    NotifyPropertyChanged(nameof(ShowSelectCustomer));
                }
            }
        }
        #endregion
        #region Time
        #region BeginTime1
        private TimeSpan _BeginTime1;
        [DataMember]
        public TimeSpan BeginTime1
        {
            get
            {
                return _BeginTime1;
            }
            set
            {
                if (_BeginTime1 != value)
                {
                    _BeginTime1 = value;
                    NotifyPropertyChanged(nameof(BeginTime1));
                }
            }
        }

        public DateTime GetBeginDateTime1(DateTime date)
        {
            // The year/month/day constructor drops the time of day and gives a
            // DateTimeKind.Unspecified value, whatever date.Kind was.
            DateTime dateTime = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
            // Exactly 24 hours passes and lands on the next midnight. Above that, the setter
            // replaces the stored value with 08:00, which raises a notification and changes the
            // config that a later Synchronize writes out, so 30:00 becomes 08:00 on the given
            // date.
            if (BeginTime1.TotalHours > 24)
            {
                //
                // TimeSpan can be higher than One day (for log purpose can be intersting ...)
                // But we cane set possible time
                // 
                BeginTime1 = new TimeSpan(8, 0, 0);

            }
            // Adds the possibly reset time to midnight, giving 08:00 on the given date with the
            // defaults.
            return dateTime.Add(BeginTime1);
        }
        #endregion
        #region EndTime1
        private TimeSpan _EndTime1;
        [DataMember]
        public TimeSpan EndTime1
        {
            get
            {
                return _EndTime1;
            }
            set
            {
                if (_EndTime1 != value)
                {
                    _EndTime1 = value;
                    NotifyPropertyChanged(nameof(EndTime1));
                }
            }
        }

        public DateTime GetEndDateTime1(DateTime date)
        {
            DateTime dateTime = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
            // Same rule as GetBeginDateTime1, with 22:30 as the fallback. There is no rollover to
            // the next day here, so an end before the begin stays on the same date.
            if (EndTime1.TotalHours > 24)
            {
                //
                // TimeSpan can be higher than One day (for log purpose can be intersting ...)
                // But we cane set possible time
                // 
                EndTime1 = new TimeSpan(22, 30, 0);
            }
            return dateTime.Add(EndTime1);
        }
        #endregion
        #region IsTime2Active
        private bool _IsTime2Active;
        [DataMember]
        public bool IsTime2Active
        {
            get
            {
                return _IsTime2Active;
            }
            set
            {
                if (_IsTime2Active != value)
                {
                    _IsTime2Active = value;
                    NotifyPropertyChanged(nameof(IsTime2Active));
                }
            }
        }
        #endregion
        #region BeginTime2
        private TimeSpan _BeginTime2;
        [DataMember]
        public TimeSpan BeginTime2
        {
            get
            {
                return _BeginTime2;
            }
            set
            {
                if (_BeginTime2 != value)
                {
                    _BeginTime2 = value;
                    NotifyPropertyChanged(nameof(BeginTime2));
                }
            }
        }

        public DateTime GetBeginDateTime2(DateTime date)
        {
            DateTime dateTime = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
            // The fallback here is 18:30, not the 00:00 the constructor gives BeginTime2.
            if (BeginTime2.TotalHours > 24)
            {
                //
                // TimeSpan can be higher than One day (for log purpose can be intersting ...)
                // But we cane set possible time
                // 
                BeginTime2 = new TimeSpan(18, 30, 0);
            }
            return dateTime.Add(BeginTime2);
        }
        #endregion
        #region EndTime2
        private TimeSpan _EndTime2;
        [DataMember]
        public TimeSpan EndTime2
        {
            get
            {
                return _EndTime2;
            }
            set
            {
                if (_EndTime2 != value)
                {
                    _EndTime2 = value;
                    NotifyPropertyChanged(nameof(EndTime2));
                }
            }
        }

        public DateTime GetEndDateTime2(DateTime date)
        {
            DateTime dateTime = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
            // The reset uses 22:30 as in GetEndDateTime1 and runs before the comparison with
            // BeginTime2 below, so the rollover test sees the replaced value.
            if (EndTime2.TotalHours > 24)
            {
                //
                // TimeSpan can be higher than One day (for log purpose can be intersting ...)
                // But we cane set possible time
                // 
                EndTime2 = new TimeSpan(22, 30, 0);
            }
            // An end earlier than the begin is taken as past midnight: begin 18:30 and end 01:00
            // give 01:00 on the following day. Equal times stay on the same date.
            if (EndTime2 < BeginTime2)
            {
                return dateTime.AddDays(1).Add(EndTime2);
            }
            return dateTime.Add(EndTime2);
        }
        #endregion
        #region  Display 
        /// <summary>
        /// The hh and mm TimeSpan formats print the hours and minutes components with two digits
        /// and drop whole days, so the defaults print 08H00-22H30. The time setters do not notify
        /// these names.
        /// </summary>
        public string Time1DisplayString => $"{BeginTime1:hh}H{BeginTime1:mm}-{EndTime1:hh}H{EndTime1:mm}";

        /// <summary>
        /// With the constructor defaults this prints 00H00-00H00.
        /// </summary>
        public string Time2DisplayString => $"{BeginTime2:hh}H{BeginTime2:mm}-{EndTime2:hh}H{EndTime2:mm}";
        #endregion
        /// <summary>
        /// Adds MaxCountPerSlot once for each slot start from the begin time while it is before the
        /// end, so a partial last slot counts in full: 08:00 to 08:45 with 30-minute slots gives
        /// starts at 08:00 and 08:30, which is two slots.
        /// </summary>
        public int GetMaxCountPerDay()
        {
            int result = 0;
            // TimeSpan comparison and Add work on the full span, so a range 1 end above 24 hours
            // is counted as stored. Only the GetBegin/GetEnd methods replace such values.
            for (TimeSpan slotTime = BeginTime1; slotTime < EndTime1; slotTime = slotTime.Add(new TimeSpan(0, SlotValueInMin, 0)))
            {
                result += MaxCountPerSlot;
            }
            // Range 2 adds capacity only when IsTime2Active is set and its end is after its start.
            for (TimeSpan slotTime = BeginTime2; IsTime2Active && slotTime < EndTime2; slotTime = slotTime.Add(new TimeSpan(0, SlotValueInMin, 0)))
            {
                result += MaxCountPerSlot;
            }
            return result;
        }

        /// <summary>
        /// Walks the same slots as GetMaxCountPerDay, so the result is that slot count times
        /// MaxItemCountPerSlot.
        /// </summary>
        public int GetMaxItemCountPerDay()
        {
            int result = 0;
            for (TimeSpan slotTime = BeginTime1; slotTime < EndTime1; slotTime = slotTime.Add(new TimeSpan(0, SlotValueInMin, 0)))
            {
                result += MaxItemCountPerSlot;
            }
            for (TimeSpan slotTime = BeginTime2; IsTime2Active && slotTime < EndTime2; slotTime = slotTime.Add(new TimeSpan(0, SlotValueInMin, 0)))
            {
                result += MaxItemCountPerSlot;
            }
            return result;
        }
        #endregion
        /// <summary>
        /// Returns the JSON from Serialize, which the planification state manager's Synchronize
        /// stores as OpeConfig.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
