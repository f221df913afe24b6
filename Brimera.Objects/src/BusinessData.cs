/*
 * Keeps a per-day ledger for one business: a list of BusinessDataDay records, each linked back to
 * this owner and to the day before it, plus opening values and their total. Init seeds the opening
 * values and builds every day from the start of the init month through the current month, then has
 * each day compute its balances. BuildMonth and SyncResults push an ExportLineDataResult into days
 * by date, and only BuildMonth creates missing days. Date lookups ignore any day before InitDate,
 * and ReOrderDays restores date order and predecessor links after days are appended out of order.
 */
using Brimera.ApplicationObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// BusinessData document
    /// </summary>
    [DataContract]
    public class BusinessData : BaseObject
    {
        private bool _DisplayCashInCashControl;
        private DateTime _xModifiedDate;
        private DateTime _LastDaySyncDate;
        private DateTime _LastxModifiedSyncDate;
        private DateTime _InitDate;
        private List<NameValueLine> _InitValues;
        private List<BusinessDataDay> _BusinessDataDays;

        public static BusinessData Deserialize(string dataString)
        {
            if (!string.IsNullOrEmpty(dataString))
                return Brimera.Objects.ObjectHelper.DeserializeObject<BusinessData>(dataString, true);
            return new BusinessData();
        }

        public static string Serialize(BusinessData businessData)
        {
            return Brimera.Objects.ObjectHelper.SerializeObject(businessData, true);
        }

        /// <summary>
        /// InitDate and both sync dates start at today's midnight, while xModifiedDate keeps the
        /// time of day.
        /// </summary>
        public BusinessData()
        {
            _InitDate = DateTime.Now.Date;
            _DisplayCashInCashControl = true;
            xModifiedDate = DateTime.Now;
            _LastxModifiedSyncDate = DateTime.Now.Date;
            _LastDaySyncDate = DateTime.Now.Date;

        }

        [DataMember]
        public bool DisplayCashInCashControl
        {
            get { return _DisplayCashInCashControl; }
            set
            {
                if (_DisplayCashInCashControl != value)
                {
                    _DisplayCashInCashControl = value;
                    NotifyPropertyChanged("DisplayCashInCashControl");
                }
            }
        }

        [DataMember]
        public DateTime xModifiedDate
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


        [DataMember]
        public DateTime LastDaySyncDate
        {
            get { return _LastDaySyncDate; }
            set
            {
                if (_LastDaySyncDate != value)
                {
                    _LastDaySyncDate = value;
                    NotifyPropertyChanged("LastDaySyncDate");
                }
            }
        }

        [DataMember]
        public DateTime LastxModifiedSyncDate
        {
            get { return _LastxModifiedSyncDate; }
            set
            {
                if (_LastxModifiedSyncDate != value)
                {
                    _LastxModifiedSyncDate = value;
                    NotifyPropertyChanged("LastxModifiedSyncDate");
                }
            }
        }

        /// <summary>
        /// Sum of the non-zero opening values; in this class only Init sets it.
        /// </summary>
        [DataMember]
        public decimal InitBalance { get; private set; }

        /// <summary>
        /// A string defining the device and the A.I.S.A.N.C.E. software
        /// </summary>
        [DataMember]
        public string BrimeraCode { get; set; }

        [DataMember]
        public DateTime InitDate
        {
            get { return _InitDate; }
            // Only Init assigns it here, and every assignment is announced, even of an unchanged
            // date.
            private set
            {
                _InitDate = value;
                NotifyPropertyChanged("InitDate");
            }
        }

        [DataMember]
        public List<NameValueLine> InitValues
        {
            get { return _InitValues ?? (_InitValues = new List<NameValueLine>()); }
            set
            {
                _InitValues = value;
            }
        }

        [DataMember]
        public List<BusinessDataDay> BusinessDataDays
        {
            get { return _BusinessDataDays ?? (_BusinessDataDays = new List<BusinessDataDay>()); }
            set
            {
                _BusinessDataDays = value;
            }
        }

        /// <summary>
        /// initValues must not be null. Zero-valued lines are dropped, and an empty set gives
        /// InitBalance 0. Both sync dates move back to the first of the init month, and days are
        /// rebuilt month by month through the current month inclusive: an init date in March with
        /// the clock in May builds March, April and May. Days of the first month before InitDate
        /// are created but hidden from GetDay and GetDays.
        /// </summary>
        public void Init(IEnumerable<NameValueLine> initValues, DateTime initDate)
        {
            this.InitDate = initDate;
            this.InitValues = new List<NameValueLine>(initValues.Where(it => it.Value != 0));
            this.InitBalance = this.InitValues.Select(it => it.Value).DefaultIfEmpty().Sum();

            DateTime startDate = new DateTime(initDate.Year, initDate.Month, 1);
            this.LastDaySyncDate = startDate;
            this.LastxModifiedSyncDate = startDate;

            // Clearing first makes BuildMonth create every day afresh rather than reuse older
            // records.
            this.BusinessDataDays.Clear();

            DateTime endDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            while (startDate <= endDate)
            {
                this.BuildMonth(startDate.Year, startDate.Month, null);
                startDate = startDate.AddMonths(1);
            }

            // Runs after all days exist and are linked to their predecessors.
            this.ComputeAllRecursiveData();
        }

        public void ComputeAllRecursiveData()
        {
            foreach (BusinessDataDay businessDataDay in this.BusinessDataDays)
            {
                // The value is discarded; the read is done only for what the getter computes on
                // each day, in list order.
                _ = businessDataDay.BalancesByType;
            }
        }

        public void ReOrderDays()
        {
            // Days are appended in creation order, so sorting by Date comes before relinking. Each
            // day after the first gets the one before it as predecessor, the earliest day keeps
            // the predecessor it had, and every day is reattached to this owner.
            List<BusinessDataDay> new_List = this.BusinessDataDays.OrderBy(it => it.Date).ToList();
            for (int index = new_List.Count - 1; index >= 0; index--)
            {
                if (index > 0)
                    new_List[index].PreviousBusinessDataDay = new_List[index - 1];
                new_List[index].BusinessData = this;
            }
            this.BusinessDataDays = new_List;
        }

        public IEnumerable<BusinessDataDay> BuildMonth(int year, int month, ExportLineDataResult dataResult)
        {
            List<BusinessDataDay> businessDataDayList = new List<BusinessDataDay>();
            int num = DateTime.DaysInMonth(year, month);
            DateTime startDate = new DateTime(year, month, 1);
            // The last day of the previous month is the first predecessor; it is null when that
            // day lies before InitDate or was never built, as for the first month in Init.
            BusinessDataDay day = this.GetDay(startDate.AddDays(-1.0));
            for (int day1 = 1; day1 <= num; ++day1)
                {
                    DateTime date = new DateTime(year, month, day1);
                    // Existing days are reused as they are, without relinking their predecessor;
                    // only new days are chained to the day handled just before.
                    BusinessDataDay businessDataDay = this.BusinessDataDays.Where(it => it.Date == date).FirstOrDefault();
                    if (businessDataDay == null)
                        businessDataDay = this.AddDay(date, day);
                    businessDataDayList.Add(businessDataDay);
                    // A null result only builds or collects the days, as Init does.
                    if (dataResult != null)
                        businessDataDay.SyncResult(dataResult);
                    day = businessDataDay;
                }
                return businessDataDayList;
        }

        /// <summary>
        /// Walks one day at a time from BeginDate up to but excluding EndDate, yet the do-while
        /// always handles BeginDate even when it is not before EndDate. Missing days and days
        /// before InitDate are skipped, and only days whose SyncResult returns true are returned.
        /// </summary>
        public List<BusinessDataDay> SyncResults(ExportLineDataResult dataResult)
        {
            DateTime endDate = dataResult.EndDate;
            DateTime beginDate = dataResult.BeginDate;
            List<BusinessDataDay> businessDataDayList = new List<BusinessDataDay>();
            do
            {
                BusinessDataDay day = this.GetDay(beginDate);
                if (day != null && day.SyncResult(dataResult))
                    businessDataDayList.Add(day);
                beginDate = beginDate.AddDays(1.0);
            }
            while (beginDate < endDate);
            return businessDataDayList;
        }

        private BusinessDataDay AddDay(DateTime date, BusinessDataDay previousBusinessDataDay)
        {
            BusinessDataDay businessDataDay = new BusinessDataDay();
            businessDataDay.Date = date;
            businessDataDay.BusinessData = this;
            businessDataDay.PreviousBusinessDataDay = previousBusinessDataDay;
            this.BusinessDataDays.Add(businessDataDay);
            return businessDataDay;
        }

        /// <summary>
        /// Matches the exact DateTime, so the date must be at midnight like the days BuildMonth
        /// creates. Any date before InitDate gives null, so if InitDate carries a time of day, the
        /// record at its own midnight is hidden too.
        /// </summary>
        public BusinessDataDay GetDay(DateTime date)
         {
            if (date >= InitDate)
            {
                return this.BusinessDataDays.Where(it => it.Date == date).FirstOrDefault();
            }
            else
                return null;
        }

        /// <summary>
        /// Half-open range from the first of the month to the first of the next, minus days before
        /// InitDate, copied to a new list.
        /// </summary>
        public IEnumerable<BusinessDataDay> GetDays(int year, int month)
        {
            DateTime startDate = new DateTime(year, month, 1);
            DateTime endDate = startDate.AddMonths(1);
            return this.BusinessDataDays.Where(it => it.Date >= startDate && it.Date < endDate).Where(it => it.Date >= InitDate).ToList();
        }

        /// <summary>
        /// Same half-open rule: beginDate is included, endDate excluded, and days before InitDate
        /// are dropped.
        /// </summary>
        public IEnumerable<BusinessDataDay> GetDays(DateTime beginDate, DateTime endDate)
        {
            return this.BusinessDataDays.Where(it => it.Date >= beginDate && it.Date < endDate).Where(it => it.Date >= InitDate).ToList();
        }

        /// <summary>
        /// Only days strictly after today's midnight are synced again, each with a null result.
        /// </summary>
        public void RefreshNextBusinessDataDays()
        {
            DateTime today = DateTime.Now.Date;
            foreach (BusinessDataDay item in this.BusinessDataDays)
            {
                if (item.Date > today)
                {
                    item.SyncResult(null);
                }
            }
        }
    }
}
