/*
 * Holds one accounting-export configuration: file naming, the accounting profile, sales
 * granularity, payment source and journals to export, and automatic-sending settings with
 * recipients and a scheduled period. Each stored value sits in a private field behind a property
 * whose setter calls NotifyPropertyChanged only when the value differs. Journals is kept as one
 * delimited string and turned into a code list on demand by ParseJournals and NormalizeJournals.
 * PeriodTypeValue and NextBeginDate feed the computed PeriodType and NextEndDate, so their setters
 * also announce those derived names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class AccountingExportDataModel : BaseObject
    {
        private string _Name;
        private string _FileNamePrefix;
        private string _FileExtension;
        private string _Description;

        /// <summary>
        /// Journals holds the raw delimited text; code lists are derived from it on request and
        /// never stored.
        /// </summary>
        private string _AccountingProfile;
        private string _SalesGranularity;
        private string _PaymentsSource;
        private string _Journals;

        private bool _IsAutoSend;
        private string _ToMails;
        private DateTime? _NextSendDate;
        /// <summary>
        /// Raw number behind PeriodType; the cast there does not check it against the enum's
        /// defined members.
        /// </summary>
        private int _PeriodTypeValue;
        private DateTime? _NextBeginDate;

        public AccountingExportDataModel()
        {
        }

        [DataMember]
        public string Name
        {
            get { return _Name; }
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
        public string FileNamePrefix
        {
            get { return _FileNamePrefix; }
            set
            {
                if (_FileNamePrefix != value)
                {
                    _FileNamePrefix = value;
                    NotifyPropertyChanged("FileNamePrefix");
                }
            }
        }

        [DataMember]
        public string FileExtension
        {
            get { return _FileExtension; }
            set
            {
                if (_FileExtension != value)
                {
                    _FileExtension = value;
                    NotifyPropertyChanged("FileExtension");
                }
            }
        }

        [DataMember]
        public string Description
        {
            get { return _Description; }
            set
            {
                if (_Description != value)
                {
                    _Description = value;
                    NotifyPropertyChanged("Description");
                }
            }
        }

        [DataMember]
        public string AccountingProfile
        {
            get { return _AccountingProfile; }
            set
            {
                if (_AccountingProfile != value)
                {
                    _AccountingProfile = value;
                    NotifyPropertyChanged("AccountingProfile");
                }
            }
        }

        [DataMember]
        public string SalesGranularity
        {
            get { return _SalesGranularity; }
            set
            {
                if (_SalesGranularity != value)
                {
                    _SalesGranularity = value;
                    NotifyPropertyChanged("SalesGranularity");
                }
            }
        }

        [DataMember]
        public string PaymentsSource
        {
            get { return _PaymentsSource; }
            set
            {
                if (_PaymentsSource != value)
                {
                    _PaymentsSource = value;
                    NotifyPropertyChanged("PaymentsSource");
                }
            }
        }

        [DataMember]
        public string Journals
        {
            get { return _Journals; }
            set
            {
                if (_Journals != value)
                {
                    _Journals = value;
                    NotifyPropertyChanged("Journals");
                }
            }
        }

        /// <summary>
        /// Recomputed on every call from the current Journals string, and ToList builds a new list
        /// each time, so callers may change the result without touching this object.
        /// </summary>
        public List<string> JournalCodes() => ParseJournals(_Journals);

        /// <summary>
        /// Splits on both comma and semicolon and drops empty pieces before normalizing; a null
        /// string gives an empty list. Example: "ab; cd,AB , " splits into "ab", " cd", "AB ", " ",
        /// which normalize to AB and CD.
        /// </summary>
        public static List<string> ParseJournals(string journals)
            => NormalizeJournals((journals ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries));

        /// <summary>
        /// Trims and upper-cases with the invariant culture, then drops blanks and duplicates. Null
        /// input or null items count as empty, so codes that differ only in case or surrounding
        /// spaces collapse to one.
        /// </summary>
        public static List<string> NormalizeJournals(IEnumerable<string> journals)
            => (journals ?? Enumerable.Empty<string>())
                .Select(x => (x ?? string.Empty).Trim().ToUpperInvariant())
                .Where(x => x.Length > 0)
                .Distinct()
                .ToList();

        [DataMember]
        public bool IsAutoSend
        {
            get { return _IsAutoSend; }
            set
            {
                if (_IsAutoSend != value)
                {
                    _IsAutoSend = value;
                    NotifyPropertyChanged("IsAutoSend");
                }
            }
        }

        [DataMember]
        public string ToMails
        {
            get { return _ToMails; }
            set
            {
                if (_ToMails != value)
                {
                    _ToMails = value;
                    NotifyPropertyChanged("ToMails");
                }
            }
        }

        [DataMember]
        public DateTime? NextSendDate
        {
            get { return _NextSendDate; }
            set
            {
                if (_NextSendDate != value)
                {
                    _NextSendDate = value;
                    NotifyPropertyChanged("NextSendDate");
                }
            }
        }

        [DataMember]
        public int PeriodTypeValue
        {
            get { return _PeriodTypeValue; }
            set
            {
                if (_PeriodTypeValue != value)
                {
                    _PeriodTypeValue = value;
                    // PeriodType and NextEndDate are both computed from this value and have no
                    // setter of their own, so they are announced here.
                    NotifyPropertyChanged("PeriodTypeValue");
                    NotifyPropertyChanged("PeriodType");
                    NotifyPropertyChanged("NextEndDate");
                }
            }
        }

        /// <summary>
        /// Computed on each read; a number outside the enum's named values still casts and falls to
        /// the default branch in NextEndDate.
        /// </summary>
        public EAccountingExportPeriodType PeriodType => (EAccountingExportPeriodType)_PeriodTypeValue;

        [DataMember]
        public DateTime? NextBeginDate
        {
            get { return _NextBeginDate; }
            set
            {
                if (_NextBeginDate != value)
                {
                    _NextBeginDate = value;
                    // NextEndDate is computed from this value, so it is announced as well.
                    NotifyPropertyChanged("NextBeginDate");
                    NotifyPropertyChanged("NextEndDate");
                }
            }
        }

        /// <summary>
        /// Computed on every read and not stored; it also depends on the clock, so its value can
        /// change without any notification.
        /// </summary>
        public DateTime? NextEndDate
        {
            get
            {
                if (NextBeginDate == null)
                    return null;

                // Today's date is the result for every period type other than Month and Day.
                DateTime nextEndDate = DateTime.Now.Date;
                if (PeriodType == EAccountingExportPeriodType.Month)
                {
                    // AddMonths clamps to the month's end, so a begin on the 31st before a 30-day
                    // month ends on the 30th.
                    nextEndDate = NextBeginDate.Value.AddMonths(1);
                }
                else if (PeriodType == EAccountingExportPeriodType.Day)
                {
                    // Exact DateTime comparison: only when the begin date equals today's midnight
                    // does the end move one day past it; otherwise the end stays today, and a
                    // begin carrying a time of day never matches.
                    if (nextEndDate == NextBeginDate.Value)
                        nextEndDate = NextBeginDate.Value.AddDays(1);
                }
                return nextEndDate;
            }
        }
    }
}
