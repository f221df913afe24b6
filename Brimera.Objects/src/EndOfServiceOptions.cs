/*
 * Holds the end-of-service settings and the planned close timestamps, stored as JSON through the
 * static Serialize and Deserialize pair. Keys such as Mode, ActionBeforeClose and ActionAfterClose
 * are kept as strings, and read-only properties resolve them through CheckMode,
 * ActionBeforeCloseCondition and AfterZCloseAction, so each string setter also notifies its
 * derived property. The Init methods fill missing close dates with a 04:00 moment that is pushed
 * forward when already past. GetCloseSlot and AlignToCloseTime then move the day, month and
 * financial period dates onto the close time read from CloseDayDate, a chain that SetCloseTime
 * drives when only the time of day changes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class EndOfServiceOptions : BaseObject
    {
        /// <summary>
        /// These texts are the stored values of ActionAfterClose, and AfterZCloseAction.GetByAction
        /// resolves them, so changing a constant would stop previously saved JSON from matching it.
        /// </summary>
        public const string ActionAfterClose_GoBackward = "ActionAfterClose_GoBackward";
        public const string ActionAfterClose_Disconnect = "ActionAfterClose_Disconnect";
        public const string ActionAfterClose_Shutdown = "ActionAfterClose_Shutdown";
        public const string ActionAfterClose_CloseExe = "ActionAfterClose_CloseExe";
        public const string ActionAfterClose_RestartExe = "ActionAfterClose_RestartExe";
        public const string ActionAfterClose_Restart = "ActionAfterClose_Restart";

        /// <summary>
        /// These texts are the stored values of ActionBeforeClose, resolved through
        /// ActionBeforeCloseCondition.GetByCondition. The constructor sets none of them, so
        /// ActionBeforeClose starts null.
        /// </summary>
        public const string ActionBeforeClose_WarnPendingSalesOrders = "ActionBeforeClose_WarnPendingSalesOrders";
        public const string ActionBeforeClose_IgnorePendingSalesOrders = "ActionBeforeClose_IgnorePendingSalesOrders";
        public const string ActionBeforeClose_ErrorPendingSalesOrders = "ActionBeforeClose_ErrorPendingSalesOrders";

        /// <summary>
        /// Holds the key that CheckMode.GetByMode resolves. The constructor seeds it with
        /// CheckMode.Nothing.Mode.
        /// </summary>
        private string _Mode;

        private bool _IsHourDescending;
        private DateTime? _PeriodBeginDate;

        private string _ActionBeforeClose;
        private string _ActionAfterClose;

        private DateTime? _CloseDayDate;
        private string _AutoZCloseFrequencyValue;
        private DateTime? _AutoZCloseDateTime;
        private DateTime? _CloseMonthDate;
        private DateTime? _CloseFinancialPeriodDate;
        private DateTime? _SendAccountingExport1MonthDate;
        private DateTime? _SendAccountingExport2MonthDate;

        public static EndOfServiceOptions Deserialize(string optionsInJson)
        {
            if (!string.IsNullOrEmpty(optionsInJson))
            {
                return ObjectHelper.DeserializeObject<EndOfServiceOptions>(optionsInJson, true);
            }
            return new EndOfServiceOptions();
        }

        public static string Serialize(EndOfServiceOptions options)
        {
            return ObjectHelper.SerializeObject(options, true);
        }

        /// <summary>
        /// Mode starts at the CheckMode.Nothing key and ActionAfterClose at
        /// ActionAfterClose_Disconnect. Every other member stays null or false until it is set or
        /// loaded.
        /// </summary>
        public EndOfServiceOptions()
        {
            _Mode = CheckMode.Nothing.Mode;

            _ActionAfterClose = ActionAfterClose_Disconnect;
        }

        /// <summary>
        /// Under [DataMember] without an explicit Name, the JSON key follows the property name.
        /// Renaming this or any other data member would therefore stop stored settings from loading
        /// into it.
        /// </summary>
        [DataMember]
        public string Mode
        {
            get { return _Mode; }
            set
            {
                if (_Mode != value)
                {
                    _Mode = value;
                    NotifyPropertyChanged("Mode");
                    // CheckMode has no field of its own and is recomputed from Mode, so it must be
                    // notified here for bound views to refresh.
                    NotifyPropertyChanged("CheckMode");
                }
            }
        }

        [DataMember]
        public bool IsHourDescending
        {
            get { return _IsHourDescending; }
            set
            {
                if (_IsHourDescending != value)
                {
                    _IsHourDescending = value;
                    NotifyPropertyChanged("IsHourDescending");
                }
            }
        }

        /// <summary>
        /// This property is looked up afresh on every read and is not a data member, so only the
        /// Mode string reaches the JSON.
        /// </summary>
        public CheckMode CheckMode
        {
            get { return CheckMode.GetByMode(Mode); }
        }

        [DataMember]
        public DateTime? PeriodBeginDate
        {
            get { return _PeriodBeginDate; }
            set
            {
                if (_PeriodBeginDate != value)
                {
                    _PeriodBeginDate = value;
                    NotifyPropertyChanged("PeriodBeginDate");
                }
            }
        }

        public override string ToString()
        {
            return Serialize(this);
        }

        // Comportement avant la cloture : warn / ignore / error des commandes restant à produire 
        [DataMember]
        public string ActionBeforeClose
        {
            get { return _ActionBeforeClose; }
            set
            {
                if (_ActionBeforeClose != value)
                {
                    _ActionBeforeClose = value;
                    NotifyPropertyChanged("ActionBeforeClose");
                    NotifyPropertyChanged("ActionBeforeCloseCondition");
                }
            }
        }

        public ActionBeforeCloseCondition ActionBeforeCloseCondition
        {
            // The result is recomputed from the stored string on each read. Its change
            // notification comes from the ActionBeforeClose setter.
            get { return ActionBeforeCloseCondition.GetByCondition(ActionBeforeClose); }
        }

        // Comportement après la cloture : goBackward / disconnect / shutdown / closeExe / restartExe / restart  
        [DataMember]
        public string ActionAfterClose
        {
            get { return _ActionAfterClose; }
            set
            {
                if (_ActionAfterClose != value)
                {
                    _ActionAfterClose = value;
                    NotifyPropertyChanged("ActionAfterClose");
                    // The derived property is notified under the name AfterZCloseAction. That
                    // string must stay equal to the property name below.
                    NotifyPropertyChanged("AfterZCloseAction");
                }
            }
        }

        public AfterZCloseAction AfterZCloseAction
        {
            get { return AfterZCloseAction.GetByAction(ActionAfterClose); }
        }

        // Heure de clôture Date et Heure prévues de la clôture = aujourd'hui à l'heure de clôture 
        [DataMember]
        public DateTime? CloseDayDate
        {
            get { return _CloseDayDate; }
            set
            {
                if (_CloseDayDate != value)
                {
                    _CloseDayDate = value;
                    NotifyPropertyChanged("CloseDayDate");
                }
            }
        }

        [DataMember]
        public string AutoZCloseFrequencyValue
        {
            get { return _AutoZCloseFrequencyValue; }
            set
            {
                if (_AutoZCloseFrequencyValue != value)
                {
                    _AutoZCloseFrequencyValue = value;
                    NotifyPropertyChanged("AutoZCloseFrequencyValue");
                    NotifyPropertyChanged("AutoZCloseFrequency");
                }
            }
        }

        public AutoZCloseFrequency AutoZCloseFrequency
        {
            // AutoZCloseFrequencyValue is resolved on each read, and the setter above raises both
            // names when it changes.
            get { return AutoZCloseFrequency.GetByValue(AutoZCloseFrequencyValue); }
        }

        [DataMember]
        public DateTime? AutoZCloseDateTime
        {
            get { return _AutoZCloseDateTime; }
            set
            {
                if (_AutoZCloseDateTime != value)
                {
                    _AutoZCloseDateTime = value;
                    NotifyPropertyChanged("AutoZCloseDateTime");
                }
            }
        }

        // forcecloture qui met la date and time de la cloture prévue au premier du mois a l'heure de cloture (sans date)
        [DataMember]
        public DateTime? CloseMonthDate
        {
            get { return _CloseMonthDate; }
            set
            {
                if (_CloseMonthDate != value)
                {
                    _CloseMonthDate = value;
                    NotifyPropertyChanged("CloseMonthDate");
                }
            }
        }

        [DataMember]
        public DateTime? CloseFinancialPeriodDate
        {
            get { return _CloseFinancialPeriodDate; }
            set
            {
                if (_CloseFinancialPeriodDate != value)
                {
                    _CloseFinancialPeriodDate = value;
                    NotifyPropertyChanged("CloseFinancialPeriodDate");
                }
            }
        }

        // envoi des écritures comptables si parametres associés 
        [DataMember]
        public DateTime? SendAccountingExport1MonthDate
        {
            get { return _SendAccountingExport1MonthDate; }
            set
            {
                if (_SendAccountingExport1MonthDate != value)
                {
                    _SendAccountingExport1MonthDate = value;
                    NotifyPropertyChanged("SendAccountingExport1MonthDate");
                }
            }
        }

        [DataMember]
        public DateTime? SendAccountingExport2MonthDate
        {
            get { return _SendAccountingExport2MonthDate; }
            set
            {
                if (_SendAccountingExport2MonthDate != value)
                {
                    _SendAccountingExport2MonthDate = value;
                    NotifyPropertyChanged("SendAccountingExport2MonthDate");
                }
            }
        }

        /// <summary>
        /// Fills only the dates that are null and keeps existing values, even past ones.
        /// AlignCloseDates and SetCloseTime rely on this so that their .Value reads cannot fail.
        /// </summary>
        public void InitCloseDates()
        {
            InitCloseDayDate();
            InitCloseMonthDate();
            InitCloseFinancialPeriodDate();
        }

        public void InitCloseDayDate()
        {
            DateTime? before4am = CloseDayDate;
            if (!before4am.HasValue)
            {
                // The default is today at 04:00, or tomorrow once that moment has passed. At 10:30
                // on day D it gives D+1 04:00, and at 02:00 it gives D 04:00.
                before4am = DateTime.Now.Date.AddHours(4);
                if (before4am < DateTime.Now)
                {
                    before4am = before4am.Value.AddDays(1);
                }
            }
            // Writing back an unchanged date raises no notification, because the setter compares
            // first.
            CloseDayDate = before4am;
        }

        public void InitCloseMonthDate()
        {
            DateTime? beginningOfMonthBefore4am = CloseMonthDate;
            if (!beginningOfMonthBefore4am.HasValue)
            {
                // The base is whatever MonthObject.GetMonthDateTime returns for the current year
                // and month, plus four hours. If that moment is already past, it moves one month
                // ahead.
                beginningOfMonthBefore4am = MonthObject.GetMonthDateTime(DateTime.Now.Year, DateTime.Now.Month).AddHours(4);
                if (beginningOfMonthBefore4am < DateTime.Now)
                {
                    beginningOfMonthBefore4am = beginningOfMonthBefore4am.Value.AddMonths(1);
                }
            }
            CloseMonthDate = beginningOfMonthBefore4am;
        }

        public void InitCloseFinancialPeriodDate()
        {
            DateTime? beginningOfYearBefore4am = CloseFinancialPeriodDate;
            if (!beginningOfYearBefore4am.HasValue)
            {
                // The same rule applies with month 1 of the current year, pushed one year ahead
                // when already past.
                beginningOfYearBefore4am = MonthObject.GetMonthDateTime(DateTime.Now.Year, 1).AddHours(4);
                if (beginningOfYearBefore4am < DateTime.Now)
                {
                    beginningOfYearBefore4am = beginningOfYearBefore4am.Value.AddYears(1);
                }
            }
            CloseFinancialPeriodDate = beginningOfYearBefore4am;
        }

        /// <summary>
        /// Gives the hour and minute of CloseDayDate with seconds dropped, so a stored 22:30:45
        /// yields 22:30. With no CloseDayDate it gives four hours, matching the 04:00 used by the
        /// Init methods.
        /// </summary>
        public TimeSpan CloseTime
        {
            get
            {
                if (!CloseDayDate.HasValue)
                    return TimeSpan.FromHours(4);
                return new TimeSpan(CloseDayDate.Value.Hour, CloseDayDate.Value.Minute, 0);
            }
        }

        // A close slot is a boundary day expressed at close time.
        public static DateTime GetCloseSlot(DateTime boundary, TimeSpan closeTime)
        {
            // Close times from 12:00 onward land on the evening before the boundary day. Boundary
            // D with 04:00 gives D 04:00, and with 22:30 gives D-1 22:30. Only the Hours component
            // decides which side of midnight is used.
            return boundary.AddDays(closeTime.Hours >= 12 ? -1 : 0).Add(closeTime);
        }

        public DateTime AlignToCloseTime(DateTime closeDate)
        {
            // Adding twelve hours before taking the date recovers the boundary a slot belongs to:
            // anything from D-1 12:00 up to D 11:59 maps to D. For example, D-1 22:30 becomes D
            // 10:30, whose date is D, so with a 04:00 close time the result is D 04:00.
            return GetCloseSlot(closeDate.AddHours(12).Date, CloseTime);
        }

        // When close time changes, stored slot timestamps must move to the new close-time variant.
        public void AlignCloseDates()
        {
            // The Init call comes first so that none of the three .Value reads below meets a null
            // date.
            InitCloseDates();
            // CloseDayDate is aligned first. Its hour and minute stay the same, so the CloseTime
            // used by the next two lines does not change.
            CloseDayDate = AlignToCloseTime(CloseDayDate.Value);
            CloseMonthDate = AlignToCloseTime(CloseMonthDate.Value);
            CloseFinancialPeriodDate = AlignToCloseTime(CloseFinancialPeriodDate.Value);
        }

        public static BusinessEntityFinancialPeriod GetPendingFinancialPeriod(IEnumerable<BusinessEntityFinancialPeriod> financialPeriods, DateTime now)
        {
            // Null items are dropped and the rest are sorted by BeginDate. A null or empty input,
            // or one holding only nulls, returns null.
            List<BusinessEntityFinancialPeriod> periods = financialPeriods?.Where(it => it != null).OrderBy(it => it.BeginDate).ToList();
            if (periods == null || periods.Count == 0)
            {
                return null;
            }

            // The active period is the latest one that began at or before now. If every period
            // starts later, the earliest is taken. A period whose EndDate is after now is returned
            // as is.
            BusinessEntityFinancialPeriod active = periods.LastOrDefault(it => it.BeginDate <= now) ?? periods[0];
            if (active.EndDate > now)
            {
                return active;
            }

            // Once the active period has ended, the first period beginning after now is preferred.
            // The comparison with active.BeginDate stops the fallback earliest period from
            // choosing itself. With no later period the ended one is returned, so this line never
            // yields null.
            return periods.FirstOrDefault(it => it.BeginDate > now && it.BeginDate > active.BeginDate) ?? active;
        }

        public DateTime? GetPlannedFinancialPeriodClose(IEnumerable<BusinessEntityFinancialPeriod> financialPeriods, DateTime now)
        {
            BusinessEntityFinancialPeriod period = GetPendingFinancialPeriod(financialPeriods, now);
            // The pending period's EndDate is moved onto the close time: an end at 23:59 on day D
            // plus twelve hours falls on D+1, so with 04:00 it becomes D+1 04:00. With no period,
            // the stored CloseFinancialPeriodDate is returned, which may be null.
            return period == null ? CloseFinancialPeriodDate : AlignToCloseTime(period.EndDate);
        }

        // SetCloseTime moves close dates when changing only the time slot.
        public void SetCloseTime(TimeSpan closeTime)
        {
            InitCloseDates();
            // The boundary comes from the old CloseDayDate, so the day is kept and only the time
            // moves. An old D 04:00 with a new time of 23:00 gives D-1 23:00.
            DateTime boundary = CloseDayDate.Value.AddHours(12).Date;
            CloseDayDate = GetCloseSlot(boundary, closeTime);
            // CloseDayDate must be set before this call, because AlignCloseDates reads the new
            // close time from it to move the month and financial period dates.
            AlignCloseDates();
        }
    }
}
