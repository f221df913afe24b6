/*
 * Models a task with a begin and optional end date, status values and an hourly rate, with every
 * stored property raising a change notification when its value changes. The setters of BeginDate,
 * EndDate and HourlyRate also notify the derived Duration, DurationString and CurrentAmount, which
 * are recomputed on each read from the current clock. Status values are stored as ints and exposed
 * as enums through casting wrappers. UserTaskFilter carries the criteria for searching tasks by
 * user, begin date range and status.
 */
using Brimera.ApplicationObjects;
using System;

namespace Brimera.Objects
{
    [System.Runtime.Serialization.DataContract]
    public class UserTask : BaseObject
    {

        public const string AnonymousUserTaskCodePrefix = "ANONYMOUS_";


        //---------------------------------------------------
        //---------------------------------------------------
        public UserTask()
        {
        }

        /// <summary>
        /// A null TaskCode counts as not anonymous; the prefix test is case-sensitive under the
        /// invariant culture.
        /// </summary>
        public bool IsAnonymous => TaskCode != null && TaskCode.StartsWith(AnonymousUserTaskCodePrefix, StringComparison.InvariantCulture);

        #region Properties

        private System.Guid _UserTaskId;
        [System.Runtime.Serialization.DataMember]
        public System.Guid UserTaskId
        {
            get { return _UserTaskId; }
            set
            {
                if (_UserTaskId != value)
                {
                    _UserTaskId = value;
                    NotifyPropertyChanged("UserTaskId");
                }
            }
        }

        /// <summary>
        /// The backing fields are public, so assigning one directly skips the change notification
        /// that the property setter raises.
        /// </summary>
        public System.DateTime _xModifiedDate = System.DateTime.Now;
        [System.Runtime.Serialization.DataMember]
        public System.DateTime xModifiedDate
        {
            get { return _xModifiedDate; }
            set
            {
                if (_xModifiedDate != value)
                {
                    _xModifiedDate = value;
                    NotifyPropertyChanged("xModifiedDate");
                }
            }
        }
        public System.DateTime _CreateDate = System.DateTime.Now;
        [System.Runtime.Serialization.DataMember]
        public System.DateTime CreateDate
        {
            get { return _CreateDate; }
            set
            {
                if (_CreateDate != value)
                {
                    _CreateDate = value;
                    NotifyPropertyChanged("CreateDate");
                }
            }
        }
        public string _TaskCode;
        [System.Runtime.Serialization.DataMember]
        public string TaskCode
        {
            get { return _TaskCode; }
            set
            {
                if (_TaskCode != value)
                {
                    _TaskCode = value;
                    NotifyPropertyChanged("TaskCode");
                }
            }
        }
        public string _CreateUserLogin;
        [System.Runtime.Serialization.DataMember]
        public string CreateUserLogin
        {
            get { return _CreateUserLogin; }
            set
            {
                if (_CreateUserLogin != value)
                {
                    _CreateUserLogin = value;
                    NotifyPropertyChanged("CreateUserLogin");
                }
            }
        }
        public string _AffectedUserLogin;
        [System.Runtime.Serialization.DataMember]
        public string AffectedUserLogin
        {
            get { return _AffectedUserLogin; }
            set
            {
                if (_AffectedUserLogin != value)
                {
                    _AffectedUserLogin = value;
                    NotifyPropertyChanged("AffectedUserLogin");
                }
            }
        }
        public string _Comment;
        [System.Runtime.Serialization.DataMember]
        public string Comment
        {
            get { return _Comment; }
            set
            {
                if (_Comment != value)
                {
                    _Comment = value;
                    NotifyPropertyChanged("Comment");
                }
            }
        }
        /// <summary>
        /// Changing the begin date also changes the elapsed time and amount, so the derived values
        /// are notified too.
        /// </summary>
        public System.DateTime _BeginDate = System.DateTime.Now;
        [System.Runtime.Serialization.DataMember]
        public System.DateTime BeginDate
        {
            get { return _BeginDate; }
            set
            {
                if (_BeginDate != value)
                {
                    _BeginDate = value;
                    NotifyPropertyChanged("BeginDate");
                    NotifyAmountChanged();
                }
            }
        }
        /// <summary>
        /// Null means the task is still running, in which case the derived values measure up to the
        /// current time.
        /// </summary>
        public System.DateTime? _EndDate;
        [System.Runtime.Serialization.DataMember]
        public System.DateTime? EndDate
        {
            get { return _EndDate; }
            set
            {
                if (_EndDate != value)
                {
                    _EndDate = value;
                    NotifyPropertyChanged("EndDate");
                    NotifyAmountChanged();
                }
            }
        }
        public int _TaskStatusValue;
        [System.Runtime.Serialization.DataMember]
        public int TaskStatusValue
        {
            get { return _TaskStatusValue; }
            set
            {
                if (_TaskStatusValue != value)
                {
                    _TaskStatusValue = value;
                    NotifyPropertyChanged("TaskStatusValue");
                    // Notifying TaskStatus as well keeps views bound to the enum wrapper in step
                    // with the int.
                    NotifyPropertyChanged("TaskStatus");
                }
            }
        }
        public EUserTaskStatus TaskStatus
        {
            // Any int is cast without checking, so a stored value outside EUserTaskStatus
            // round-trips unchanged.
            get { return (EUserTaskStatus)TaskStatusValue; }
            // Goes through TaskStatusValue so the same equality check and both notifications
            // apply.
            set { TaskStatusValue = (int)value; }
        }
        public int _ValidationStatusValue;
        [System.Runtime.Serialization.DataMember]
        public int ValidationStatusValue
        {
            get { return _ValidationStatusValue; }
            set
            {
                if (_ValidationStatusValue != value)
                {
                    _ValidationStatusValue = value;
                    NotifyPropertyChanged("ValidationStatusValue");
                    NotifyPropertyChanged("ValidationStatus");
                }
            }
        }
        public EUserTaskValidationStatus ValidationStatus
        {
            // Same casting wrapper as TaskStatus, backed by ValidationStatusValue.
            get { return (EUserTaskValidationStatus)ValidationStatusValue; }
            set { ValidationStatusValue = (int)value; }
        }
        public int? _ValidedDurationInS;
        [System.Runtime.Serialization.DataMember]
        public int? ValidedDurationInS
        {
            get { return _ValidedDurationInS; }
            set
            {
                if (_ValidedDurationInS != value)
                {
                    _ValidedDurationInS = value;
                    NotifyPropertyChanged("ValidedDurationInS");
                }
            }
        }
        public decimal? _ValidedValue;
        [System.Runtime.Serialization.DataMember]
        public decimal? ValidedValue
        {
            get { return _ValidedValue; }
            set
            {
                if (_ValidedValue != value)
                {
                    _ValidedValue = value;
                    NotifyPropertyChanged("ValidedValue");
                }
            }
        }
        [System.Runtime.Serialization.DataMember]
        public int xFlags
        {
            get { return _xFlags; }
            set
            {
                if (_xFlags != value)
                {
                    _xFlags = value;
                    NotifyPropertyChanged("xFlags");
                }
            }
        }
        /// <summary>
        /// Backing field for xFlags, declared after its property; AdditionalInfo follows the same
        /// pattern with its field below it.
        /// </summary>
        public int _xFlags;
        [System.Runtime.Serialization.DataMember]
        public string AdditionalInfo
        {
            get { return _AdditionalInfo; }
            set
            {
                if (_AdditionalInfo != value)
                {
                    _AdditionalInfo = value;
                    NotifyPropertyChanged("AdditionalInfo");
                }
            }
        }
        public string _AdditionalInfo;
        /// <summary>
        /// Changing the rate changes CurrentAmount, so the derived values are notified as well.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public decimal? HourlyRate
        {
            get { return _HourlyRate; }
            set
            {
                if (_HourlyRate != value)
                {
                    _HourlyRate = value;
                    NotifyPropertyChanged("HourlyRate");
                    NotifyAmountChanged();
                }
            }
        }
        public decimal? _HourlyRate;

        #endregion Properties

        #region Calculated
        /// <summary>
        /// Grows while EndDate is null, yet no notification fires as time passes; only changes to
        /// the dates or rate raise one. For BeginDate 09:00, no EndDate and a clock at 10:30, it
        /// gives 1:30:00.
        /// </summary>
        public TimeSpan Duration => (EndDate ?? System.DateTime.Now) - BeginDate;
        
        public string DurationString
        {
            get
            {
                // Whole days are folded into hours, so 1 day 2 h 5 min 7 s is shown as "26h 05m
                // 07s" and hours may exceed two digits.
                int hours = (Duration.Days * 24) + Duration.Hours;
                int minutes = Duration.Minutes;
                int seconds = Duration.Seconds;
                return $"{hours:D2}h {minutes:D2}m {seconds:D2}s";
            }
        }

        /// <summary>
        /// Seconds times the per-second rate, with a null rate counted as zero; 5400 s at a rate of
        /// 20 gives about 30. It reads the clock separately from Duration, so the two can differ
        /// slightly for a running task.
        /// </summary>
        public decimal CurrentAmount => (decimal)((EndDate ?? System.DateTime.Now) - BeginDate).TotalSeconds * ((HourlyRate ?? 0) / 3600);
        /// <summary>
        /// Ended counts as finished only with an EndDate, while Canceled and Paused count whatever
        /// EndDate holds.
        /// </summary>
        public bool IsFinish => (EndDate != null && TaskStatus == EUserTaskStatus.Ended) || TaskStatus == EUserTaskStatus.Canceled || TaskStatus == EUserTaskStatus.Paused;
        /// <summary>
        /// Raises the notifications for the three derived values, so bound views re-read them.
        /// </summary>
        public void NotifyAmountChanged()
        {
            NotifyPropertyChanged("CurrentAmount");
            NotifyPropertyChanged("Duration");
            NotifyPropertyChanged("DurationString");
        }
        #endregion Calculated
    }


    /// <summary>
    /// Plain auto-properties with no change notifications; the status criteria are nullable ints
    /// rather than the enums, and the date bounds default to DateTime.MinValue when unset.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class UserTaskFilter : BaseObject
    {
        //---------------------------------------------------
        //---------------------------------------------------
        public UserTaskFilter()
        {
        }



        #region Visual Properties

        [System.Runtime.Serialization.DataMember]
        public string AffectedUserLogin { get; set; }
        [System.Runtime.Serialization.DataMember]
        public System.DateTime BeginDateMin { get; set; }
        [System.Runtime.Serialization.DataMember]
        public System.DateTime BeginDateMax { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int? TaskStatus { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int? ValidationStatus { get; set; }


        #endregion VisualProperties
    }
}
