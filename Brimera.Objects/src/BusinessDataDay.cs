/*
 * Builds one day's cash-register summary from an export result and derives totals and running
 * balances from it. SyncResult drops the cache and refills each line list from the export. It
 * keeps only lines dated from Date up to one day later, then filters them by category and cancel
 * flag or groups them by category or payment type. SalesTotal, CashInTotal, CashOutTotal, Balance
 * and BalancesByType are computed on first read and cached until the next SyncResult. Balance and
 * BalancesByType chain back through PreviousBusinessDataDay to a first day that starts from
 * BusinessData's initial balance and values. A previous day's cached figures are reused as they
 * stand.
 */
using Brimera.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Only [DataMember] members take part in data-contract serialization, so the BusinessData
    /// link, the previous-day link, the cache and SalesDetailsVisible are left out.
    /// </summary>
    [DataContract]
    public class BusinessDataDay : BaseObject
    {
        /// <summary>
        /// Every list starts empty, so all totals read 0 before the first sync. Date takes the
        /// current moment including its time of day, and every day window starts at that exact
        /// value.
        /// </summary>
        public BusinessDataDay()
        {
            Date = DateTime.Now;
            SalesByCat = new List<SalesDetailLine>();
            CashInFromSales = new List<CashInSalesOrderLine>();
            CashInFromCtrl = new List<CashInCashControlLine>();
            CashInFromCashBook = new List<CashDrawerInLine>();
            CashOutShops = new List<CashDrawerOutLine>();
            CashOutCredits = new List<CashDrawerOutLine>();
            CashOutDeposits = new List<CashDrawerOutLine>();
        }

        public BusinessData BusinessData { get; set; }

        BusinessDataDay _PreviousBusinessDataDay;
        /// <summary>
        /// Assigning the object to itself is ignored, so Balance and BalancesByType cannot recurse
        /// into the same object through this link.
        /// </summary>
        public BusinessDataDay PreviousBusinessDataDay
        {
            get => _PreviousBusinessDataDay;
            set
            {
                if (value != this)
                {
                    _PreviousBusinessDataDay = value;
                }
            }
        }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public List<SalesDetailLine> SalesByCat { get; set; }

        [DataMember]
        public List<CashInSalesOrderLine> CashInFromSales { get; set; }

        [DataMember]
        public List<CashInCashControlLine> CashInFromCtrl { get; set; }

        [DataMember]
        public List<CashDrawerInLine> CashInFromCashBook { get; set; }

        [DataMember]
        public List<CashDrawerOutLine> CashOutShops { get; set; }

        [DataMember]
        public List<CashDrawerOutLine> CashOutCredits { get; set; }

        [DataMember]
        public List<CashDrawerOutLine> CashOutDeposits { get; set; }

        /// <summary>
        /// A null field means the figure has not been computed since the cache was last replaced.
        /// Each BalancesByType display mode has its own dictionary slot.
        /// </summary>
        class Cache
        {
            public decimal? SalesTotal;
            public decimal? CashOutTotal;
            public decimal? CashInTotal;
            public decimal? Balance;
            public SortedDictionary<string, decimal> BalancesByTypeWithCashInCashControl;
            public SortedDictionary<string, decimal> BalancesByTypeWithCashInSalesOrder;
        }

        Cache __Cache;

        /// <summary>
        /// Created on first use. SyncResult replaces it to discard every cached figure at once.
        /// </summary>
        Cache _Cache
        {
            get => __Cache ?? (__Cache = new Cache());
        }

        /// <summary>
        /// Sums TotalDue over the grouped sales lines, giving 0 when there are none.
        /// </summary>
        public decimal SalesTotal
        {
            get
            {
                if (!_Cache.SalesTotal.HasValue)
                {
                    _Cache.SalesTotal = SalesByCat.Select(it => it.TotalDue).DefaultIfEmpty().Sum();
                }

                return _Cache.SalesTotal.Value;
            }
        }

        /// <summary>
        /// Cash-book inflows plus SalesTotal. For example, cash-book ins of 20 and 30 with sales of
        /// 100 give 150.
        /// </summary>
        public decimal CashInTotal
        {
            get
            {
                if (!_Cache.CashInTotal.HasValue)
                {
                    _Cache.CashInTotal = CashInFromCashBook.Select(it => it.Value).DefaultIfEmpty().Sum() + SalesTotal;
                }

                return _Cache.CashInTotal.Value;
            }
        }

        /// <summary>
        /// Adds supplier purchases, credits and deposits, including the automatic deposit lines
        /// made in SyncCashOutDeposits.
        /// </summary>
        public decimal CashOutTotal
        {
            get
            {
                if (!_Cache.CashOutTotal.HasValue)
                {
                    _Cache.CashOutTotal = CashOutShops.Select(it => it.Value).DefaultIfEmpty().Sum() +
                                           CashOutCredits.Select(it => it.Value).DefaultIfEmpty().Sum() +
                                           CashOutDeposits.Select(it => it.Value).DefaultIfEmpty().Sum();
                }

                return _Cache.CashOutTotal.Value;
            }
        }

        /// <summary>
        /// Carries the previous day's Balance forward. For example, on a first day with InitBalance
        /// 200, CashInTotal 150 and CashOutTotal 30, the result is 320, and the next day starts
        /// from 320.
        /// </summary>
        public decimal Balance
        {
            get
            {
                if (!_Cache.Balance.HasValue)
                {
                    if (PreviousBusinessDataDay != null)
                    {
                        _Cache.Balance = PreviousBusinessDataDay.Balance + CashInTotal - CashOutTotal;
                    }
                    else
                    {
                        _Cache.Balance = BusinessData.InitBalance + CashInTotal - CashOutTotal;
                    }
                }

                return _Cache.Balance.Value;
            }
        }

        static int ComputeCount;

        /// <summary>
        /// The display mode is read on every get, and each mode fills only its own cache slot, so
        /// switching modes computes the other variant once instead of returning the wrong one.
        /// </summary>
        public SortedDictionary<string, decimal> BalancesByType
        {
            get
            {
                if (BusinessData.DisplayCashInCashControl)
                {
                    return _Cache.BalancesByTypeWithCashInCashControl ??= ComputeRunningBalances();
                }
                else
                {
                    return _Cache.BalancesByTypeWithCashInSalesOrder ??= ComputeRunningBalances();
                }
            }
        }

        /// <summary>
        /// This day's movement plus the previous day's running totals, or the initial values on
        /// the first day.
        /// </summary>
        SortedDictionary<string, decimal> ComputeRunningBalances()
        {
            var items = ComputeBalancesByType();

            // For example, with this day's Cash movement at 30 and the previous day's Cash balance
            // at 100, Cash becomes 130. A type that appears on only one side keeps that side's
            // value.
            if (PreviousBusinessDataDay != null)
            {
                foreach (var pair in PreviousBusinessDataDay.BalancesByType)
                {
                    items[pair.Key] = items.ContainsKey(pair.Key) ? items[pair.Key] + pair.Value : pair.Value;
                }
            }
            else
            {
                // On the first day the seed comes from BusinessData.InitValues, matched by Name.
                foreach (var pair in BusinessData.InitValues)
                {
                    items[pair.Name] = items.ContainsKey(pair.Name) ? items[pair.Name] + pair.Value : pair.Value;
                }
            }

            return items;
        }

        /// <summary>
        /// Builds this day's movement per type in a dictionary sorted with the default string
        /// comparer. Inflows add and every outflow subtracts, and each key is created at 0 on first
        /// sight.
        /// </summary>
        SortedDictionary<string, decimal> ComputeBalancesByType()
        {
            ComputeCount++;

            var items = new SortedDictionary<string, decimal>();

            // Payment inflows come from the cash-control lines or from the sales-order lines,
            // never both, depending on the same flag that picks the cache slot.
            if (BusinessData.DisplayCashInCashControl)
            {
                foreach (var it in CashInFromCtrl)
                {
                    if (!items.ContainsKey(it.PaymentType))
                    {
                        items.Add(it.PaymentType, 0.0M);
                    }

                    items[it.PaymentType] = items[it.PaymentType] + it.Value;
                }
            }
            else
            {
                foreach (var it in CashInFromSales)
                {
                    if (!items.ContainsKey(it.PaymentType))
                    {
                        items.Add(it.PaymentType, 0.0M);
                    }

                    items[it.PaymentType] = items[it.PaymentType] + it.Value;
                }
            }

            // Supplier purchases, credits and deposits are keyed by their Type and reduce that
            // type's balance.
            foreach (var it in CashOutShops)
            {
                if (!items.ContainsKey(it.Type))
                {
                    items.Add(it.Type, 0.0M);
                }

                items[it.Type] = items[it.Type] - it.Value;
            }

            foreach (var it in CashOutCredits)
            {
                if (!items.ContainsKey(it.Type))
                {
                    items.Add(it.Type, 0.0M);
                }

                items[it.Type] = items[it.Type] - it.Value;
            }

            foreach (var it in CashOutDeposits)
            {
                if (!items.ContainsKey(it.Type))
                {
                    items.Add(it.Type, 0.0M);
                }

                items[it.Type] = items[it.Type] - it.Value;
            }

            // Cash-book inflows are keyed by Type and increase that type's balance.
            foreach (var it in CashInFromCashBook)
            {
                if (!items.ContainsKey(it.Type))
                {
                    items.Add(it.Type, 0.0M);
                }

                items[it.Type] = items[it.Type] + it.Value;
            }

            return items;
        }

        bool _SalesDetailsVisible;

        /// <summary>
        /// Raises the change notification only when the value actually changes.
        /// </summary>
        public bool SalesDetailsVisible
        {
            get => _SalesDetailsVisible;
            set
            {
                if (_SalesDetailsVisible != value)
                {
                    _SalesDetailsVisible = value;
                    NotifyPropertyChanged("SalesDetailsVisible");
                }
            }
        }

        /// <summary>
        /// Each Sync step clears and refills its own list from the export. The final BalancesByType
        /// read then computes and caches the balances for the current display mode from the
        /// refreshed lists.
        /// </summary>
        public bool SyncResult(ExportLineDataResult dataResult)
        {
            // Replacing the cache first keeps every total from reflecting the lists as they were
            // before this sync.
            __Cache = new Cache();

            var isSalesResultModified = SyncSalesByCat(dataResult);
            var isSalesOrderResultModified = SyncCashInFromSales(dataResult);
            var isCashControlResultModified = SyncCashInFromCtrl(dataResult);
            var isShopsResultModified = SyncCashOutShops(dataResult);
            var isDepositsResultModified = SyncCashOutDeposits(dataResult);
            var isCashBookResultModified = SyncCashInFromCashBook(dataResult);

            // Read only to fill the cache for the current mode.
            var balancesByType = BalancesByType;

            return isSalesResultModified || isSalesOrderResultModified || isCashControlResultModified || isShopsResultModified || isDepositsResultModified;
        }

        /// <summary>
        /// Keeps cash-book inflow lines of category APPORT dated within the day.
        /// </summary>
        bool SyncCashInFromCashBook(ExportLineDataResult dataResult)
        {
            bool isModified = false;

            CashInFromCashBook.Clear();

            if ((dataResult != null) && (dataResult.CashBookInLines != null))
            {
                var beginDayDate = Date;
                var endDayDate = Date.AddDays(1);

                foreach (var it in dataResult.CashBookInLines.Where(it =>
                                                                            it.CreateDate >= beginDayDate &&
                                                                            it.CreateDate < endDayDate).ToArray())
                {
                    // A canceled APPORT line (IsCanceled "O") is not added but still counts as a
                    // change. Lines of any other category leave the flag untouched.
                    if (it.Category == "APPORT")
                    {
                        if (it.IsCanceled != "O")
                        {
                            CashInFromCashBook.Add(it);
                        }
                        isModified = true;
                    }
                }
            }

            return isModified;
        }

        /// <summary>
        /// Collects cash-book outflows of category REMISE for the day, then adds one automatic
        /// deposit line for each qualifying cash-control line.
        /// </summary>
        bool SyncCashOutDeposits(ExportLineDataResult dataResult)
        {
            bool isModified = false;

            CashOutDeposits.Clear();

            if ((dataResult != null) && (dataResult.CashBookOutLines != null))
            {
                var beginDayDate = Date;
                var endDayDate = Date.AddDays(1);

                foreach (var it in dataResult.CashBookOutLines.Where(it =>
                                                                        it.CreateDate >= beginDayDate &&
                                                                        it.CreateDate < endDayDate).ToArray())
                {
                    // As with other categories, a skipped or canceled REMISE line still sets
                    // isModified.
                    if (it.Category == "REMISE")
                    {
                        // Any CashDrawerOut note containing 'RAPPORT : ' in the comment should not be taken into account
                        if (it.Comment?.Contains("RAPPORT : ") == true)
                        {
                            // Is ignored by this business data day
                        }
                        else if (it.IsCanceled != "O")
                        {
                            CashOutDeposits.Add(it);
                        }
                        isModified = true;
                    }
                }
            }

            // Cash-control lines are matched by ArchivedDate rather than CreateDate, and the
            // generated line takes that date as its CreateDate.
            if ((dataResult != null) && (dataResult.CashInCashControlLines != null))
            {
                var beginDayDate = Date;
                var endDayDate = Date.AddDays(1);

                foreach (var it in dataResult.CashInCashControlLines.Where(it =>
                                                                        it.ArchivedDate >= beginDayDate &&
                                                                        it.ArchivedDate < endDayDate).ToArray())
                {
                    // Only payment types that PaymentType.AutoDebitInCashBook accepts, and only
                    // nonzero values, qualify. In cash-control mode the same lines also feed
                    // CashInFromCtrl, so such a type nets to 0 for the day: a 40 card inflow adds
                    // 40 and its automatic REMISE line subtracts 40.
                    if (PaymentType.AutoDebitInCashBook(it.PaymentType) && (it.Value != 0.0M))
                    {
                        var autoCashDrawerOutLine = new CashDrawerOutLine();

                        autoCashDrawerOutLine.CashDrawerCode = it.CashDrawerCode;
                        autoCashDrawerOutLine.Category = "REMISE";
                        autoCashDrawerOutLine.Comment = "AUTO";
                        autoCashDrawerOutLine.CreateDate = it.ArchivedDate;
                        autoCashDrawerOutLine.CreatePosMachineName = it.CreatePosMachineName;
                        autoCashDrawerOutLine.CreateUserLogin = it.CreateUserLogin;
                        autoCashDrawerOutLine.Type = it.PaymentType;
                        autoCashDrawerOutLine.Value = it.Value;

                        CashOutDeposits.Add(autoCashDrawerOutLine);
                        isModified = true;
                    }
                }
            }

            return isModified;
        }

        /// <summary>
        /// Fills two lists from the drawer outflows. ACHAT FOURNISSEUR goes to CashOutShops, and
        /// AVANCE SALAIRE or REMBOURSEMENT goes to CashOutCredits. Canceled lines are dropped but
        /// still mark a change.
        /// </summary>
        bool SyncCashOutShops(ExportLineDataResult dataResult)
        {
            bool isModified = false;

            CashOutShops.Clear();
            CashOutCredits.Clear();

            if ((dataResult != null) && (dataResult.CashDrawerOutLines != null))
            {
                var beginDayDate = Date;
                var endDayDate = Date.AddDays(1);

                foreach (var it in dataResult.CashDrawerOutLines.Where(it =>
                                                                            it.CreateDate >= beginDayDate && it.CreateDate < endDayDate).ToArray())
                {
                    if (it.Category == "ACHAT FOURNISSEUR")
                    {
                        if (it.IsCanceled != "O")
                        {
                            CashOutShops.Add(it);
                        }
                        isModified = true;
                    }
                    else if (it.Category == "AVANCE SALAIRE" || it.Category == "REMBOURSEMENT")
                    {
                        if (it.IsCanceled != "O")
                        {
                            CashOutCredits.Add(it);
                        }
                        isModified = true;
                    }
                }
            }

            return isModified;
        }

        bool SyncSalesByCat(ExportLineDataResult dataResult)
        {
            bool isModified = false;

            SalesByCat.Clear();

            if ((dataResult != null) && (dataResult.SalesDetailLines != null))
            {
                var beginDayDate = Date;
                var endDayDate = Date.AddDays(1);

                var data = dataResult.SalesDetailLines.Where(it => it.ArchivedDate >= beginDayDate &&
                                                                   it.ArchivedDate < endDayDate).ToArray();

                if ((data != null) && (data.Length > 0))
                {
                    // Groups by category and tax rate together. For example, two lines for one
                    // category at the same rate with TotalDue 10 and 4 become one line with
                    // TotalDue 14, while the same category at another rate stays a separate line.
                    // The results are ordered by category name.
                    var newEntries = data.GroupBy(it => new
                                                            {
                                                                ProductCategoryName = it.ProductCategoryName,
                                                                TaxRate = it.TaxRate
                                                            }).Select(g => new SalesDetailLine
                                                            {
                                                                ProductCategoryName = g.Key.ProductCategoryName,
                                                                TaxRate = g.Key.TaxRate,
                                                                TotalDue = g.Select(it => it.TotalDue).DefaultIfEmpty().Sum(),
                                                                TotalDueTaxExcluding = g.Select(it => it.TotalDueTaxExcluding).DefaultIfEmpty().Sum(),
                                                                TotalTaxAmount = g.Select(it => it.TotalTaxAmount).DefaultIfEmpty().Sum()
                                                            }).OrderBy(it => it.ProductCategoryName).ToArray();


                    SalesByCat.AddRange(newEntries);

                    // Reports a change only when at least one grouped line was produced.
                    isModified = newEntries.Length > 0;
                }
            }

            return isModified;
        }

        /// <summary>
        /// Replaces the list with one line per distinct payment type for the day, ordered by type
        /// name. For example, Cash 10, Card 5 and Cash 3 give Card 5 then Cash 13.
        /// </summary>
        bool SyncCashInFromSales(ExportLineDataResult dataResult)
        {
            bool isModified = false;

            if ((dataResult != null) && (dataResult.CashInSalesOrderLines != null))
            {
                var beginDayDate = Date;
                var endDayDate = Date.AddDays(1);

                var entries = dataResult.CashInSalesOrderLines.Where(it => it.ArchivedDate >= beginDayDate && it.ArchivedDate < endDayDate).ToArray();

                // The list is cleared only inside this branch, that is, only when some lines fall
                // within the day.
                if ((entries != null) && (entries.Length > 0))
                {
                    CashInFromSales.Clear();

                    var entrySet = entries.Select(it => it.PaymentType).DefaultIfEmpty().Distinct().OrderBy(it => it).ToArray();

                    for (int i = 0; i < entrySet.Length; i++)
                    {
                        var paymentTypeName = entrySet[i];

                        var it = new CashInSalesOrderLine();
                        CashInFromSales.Add(it);

                        it.PaymentType = paymentTypeName;
                        it.Value = entries.Where(it => it.PaymentType == paymentTypeName).Select(it => it.Value).DefaultIfEmpty().Sum();
                        isModified = true;
                    }
                }
            }

            return isModified;
        }

        /// <summary>
        /// Same per-payment-type aggregation as SyncCashInFromSales, applied to the cash-control
        /// lines by ArchivedDate.
        /// </summary>
        bool SyncCashInFromCtrl(ExportLineDataResult dataResult)
        {
            bool isModified = false;

            if ((dataResult != null) && (dataResult.CashInCashControlLines != null))
            {
                var beginDayDate = Date;
                var endDayDate = Date.AddDays(1);

                var entries = dataResult.CashInCashControlLines.Where(it => it.ArchivedDate >= beginDayDate && it.ArchivedDate < endDayDate).ToArray();

                if ((entries != null) && (entries.Length > 0))
                {
                    CashInFromCtrl.Clear();

                    var entrySet = entries.Select(it => it.PaymentType).DefaultIfEmpty().Distinct().OrderBy(it => it).ToArray();

                    for (int i = 0; i < entrySet.Length; i++)
                    {
                        var paymentTypeName = entrySet[i];

                        var it = new CashInCashControlLine();
                        CashInFromCtrl.Add(it);

                        it.PaymentType = paymentTypeName;
                        it.Value = entries.Where(it => it.PaymentType == paymentTypeName).Select(it => it.Value).DefaultIfEmpty().Sum();
                        isModified = true;
                    }
                }
            }

            return isModified;
        }
    }
}
