/*
 * Models one preparation level of a sales order for an order screen. It keeps the level's detail
 * lines keyed by id and builds a sorted, optionally grouped display list from them. From that list
 * it derives the overall send status and current step as minimums, and from those it derives
 * claim-time texts, minute counters and colour names. Options, SalesOrder and the parent lookups
 * are read through the owning OrderPreparationSalesOrder, so that must be assigned before most
 * getters run. The display list and overall status are cached; RefreshSalesOrderDetailsView clears
 * and recomputes them in a fixed order and then raises the change notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimera.Objects.Extensions;

namespace Brimera.Objects
{
    /// <summary>
    /// Holds one level's detail lines plus cached views and statuses; derived display properties
    /// have no setters and are refreshed through NotifyOrderInfos and RefreshSalesOrderDetailsView.
    /// </summary>
    public class OrderPreparationSalesOrderLevel : BaseObject
    {
        #region Properties

        /// <summary>
        /// Backing field read directly by Options, SalesOrder and PrintLocations without a null
        /// check, so those properties require it to be set.
        /// </summary>
        private OrderPreparationSalesOrder _OrderPreparationSalesOrder;
        public OrderPreparationSalesOrder OrderPreparationSalesOrder
        {
            get => _OrderPreparationSalesOrder;
            set
            {
                if (_OrderPreparationSalesOrder == value)
                    return;

                _OrderPreparationSalesOrder = value;
                NotifyPropertyChanged(nameof(OrderPreparationSalesOrder));
            }
        }

        private DateTime _xModifiedDate = DateTime.MinValue;
        public DateTime xModifiedDate
        {
            get => _xModifiedDate;
            set
            {
                if (_xModifiedDate == value)
                    return;

                _xModifiedDate = value;
                NotifyPropertyChanged(nameof(xModifiedDate));
            }
        }

        /// <summary>
        /// Liste des imprimantes pour lesquelles le document à déjà été imprimé (pour empêcher une double impression)
        /// </summary>
        public List<string> OrderPreparationPrinterDocumentIds = new List<string>();

        /// <summary>
        /// Adds each incoming id not already present, so the list stays free of duplicates:
        /// existing [A] merged with [A, B, B] gives [A, B], because the first B is in the list by
        /// the time the second is checked. A null argument leaves the list unchanged.
        /// </summary>
        public void MergeOrderPreparationPrinterDocumentIds(List<string> documentIds)
        {
            if (documentIds == null)
                return;

            foreach (var docId in documentIds)
            {
                if (!OrderPreparationPrinterDocumentIds.Contains(docId))
                    OrderPreparationPrinterDocumentIds.Add(docId);
            }
        }

        /// <summary>
        /// Cases are tried in order: a planification date falling today outside planified mode
        /// gives "POUR 14H05". Any other planification date gives day, abbreviated month in the
        /// current culture, and time. Without one, a missing ClaimDate gives null, and otherwise
        /// the ready state picks "PRET A" or "RÉCLAMÉE A" with the claim time.
        /// </summary>
        public string DisplayClaimDateAsString
        {
            get
            {
                // Reading OverallSendStatus here may build and cache SalesOrderDetailsView and the
                // status as a side effect.
                var isReady = OverallSendStatus == ESendStatus.Ready;

                if (SalesOrder != null && SalesOrder.PlanificationDate.HasValue &&
                    SalesOrder.PlanificationDate.Value.Date == DateTime.Now.Date && !Options.IsPlanifiedProductionMode)
                    return $"POUR {SalesOrder.PlanificationDate.Value:HH}H{SalesOrder.PlanificationDate.Value:mm}";

                if (SalesOrder != null && SalesOrder.PlanificationDate.HasValue)
                    return $"{SalesOrder.PlanificationDate.Value:dd MMM} {SalesOrder.PlanificationDate.Value:HH}H{SalesOrder.PlanificationDate.Value:mm}";

                if (!ClaimDate.HasValue)
                    return null;

                if (!isReady)
                    return $"RÉCLAMÉE A {ClaimDate.Value:HH}H{ClaimDate.Value:mm}";

                return $"PRET A {ClaimDate.Value:HH}H{ClaimDate.Value:mm}";
            }
        }

        /// <summary>
        /// Prefers the planification date; ClaimDate is used only when there is no sales order or
        /// it has no planification date.
        /// </summary>
        public DateTime? DisplayClaimDate
        {
            get
            {
                if (SalesOrder == null || !SalesOrder.PlanificationDate.HasValue)
                    return ClaimDate;

                return SalesOrder.PlanificationDate.Value;
            }
        }

        public DateTime OrderDate
        {
            get => _OrderDate;
            set
            {
                if (_OrderDate == value)
                    return;

                _OrderDate = value;
                NotifyPropertyChanged(nameof(OrderDate));
            }
        }
        private DateTime _OrderDate;

        /// <summary>
        /// Returns null while the overall status compares below Prepared. Otherwise it takes the
        /// OrderDate of the first detail, in dictionary order, on this Level whose SendStatus is at
        /// least Prepared. A found value is kept in _ClaimDate, and nothing in this class resets
        /// it, so it survives RefreshSalesOrderDetailsView. When nothing matches, the lookup runs
        /// again on the next read.
        /// </summary>
        public DateTime? ClaimDate
        {
            get
            {
                if (OverallSendStatus < ESendStatus.Prepared)
                    return null;

                if (!_ClaimDate.HasValue && SalesOrderDetails.Count > 0)
                    _ClaimDate = SalesOrderDetails.Values
                        .Where(it => it.Level == Level && it.SendStatus >= (int)ESendStatus.Prepared)
                        .FirstOrDefault()?.OrderDate;

                return _ClaimDate;
            }
        }
        private DateTime? _ClaimDate;

        /// <summary>
        /// Whole minutes since DisplayClaimDate, truncated by the int cast, shown only from
        /// ShowInfoInMin upward. Example: a claim at 10:00 read at 10:17:40 gives 17.67, which
        /// becomes 17. With ShowInfoInMin 15 that returns 17; with 20 it returns null. A
        /// planification date in the future gives a negative count, which is hidden unless the
        /// threshold is negative too.
        /// </summary>
        public int? DisplayClaimMinutes
        {
            get
            {
                if (OverallSendStatus == ESendStatus.Ready)
                    return null;

                var sod = DisplayClaimDate;
                if (!sod.HasValue)
                    return null;

                var nb = (int)(DateTime.Now - sod.Value).TotalMinutes;
                if (nb >= Options.ShowInfoInMin)
                    return nb;

                return null;
            }
        }

        /// <summary>
        /// Status colours win over the minute colours. Among the minute colours, the alert
        /// threshold is checked before the warning one: with ShowWarnInMin 10 and ShowAlertInMin
        /// 20, 25 minutes gives Red, 12 gives PeachPuff and 5 gives Gainsboro. Because
        /// DisplayClaimMinutes is null below ShowInfoInMin, a warning threshold lower than that
        /// threshold only takes effect from ShowInfoInMin onward.
        /// </summary>
        public string DisplayClaimMinutesBackground
        {
            get
            {
                if (OverallSendStatus == ESendStatus.Ready)
                    return "Lime";

                if (OverallSendStatus == ESendStatus.Prepared)
                    return "GreenYellow";

                if (OverallSendStatus == ESendStatus.Shipped)
                    return "Green";

                var minutes = DisplayClaimMinutes;
                if (minutes != null)
                {
                    if (minutes.Value >= Options.ShowAlertInMin)
                        return "Red";

                    if (minutes.Value >= Options.ShowWarnInMin)
                        return "PeachPuff";
                }

                return "Gainsboro";
            }
        }

        /// <summary>
        /// White text appears only when the minute count reaches ShowAlertInMin and the status is
        /// neither Ready nor Prepared; every other case gives Black.
        /// </summary>
        public string DisplayClaimMinutesForeground
        {
            get
            {
                if (OverallSendStatus == ESendStatus.Ready)
                    return "Black";

                if (OverallSendStatus == ESendStatus.Prepared)
                    return "Black";

                var minutes = DisplayClaimMinutes;
                if (minutes == null || minutes.Value < Options.ShowAlertInMin)
                    return "Black";

                return "White";
            }
        }
        /// <summary>
        /// These properties are computed on read and depend on the current time, so bindings see
        /// new values only when this raises their notifications.
        /// </summary>
        public void NotifyOrderInfos()
        {
            NotifyPropertyChanged(nameof(DisplayClaimMinutes));
            NotifyPropertyChanged(nameof(DisplayClaimMinutesBackground));
            NotifyPropertyChanged(nameof(DisplayClaimMinutesForeground));
            NotifyPropertyChanged(nameof(DisplayClaimDateAsString));
            NotifyPropertyChanged(nameof(DisplayClaimDate));
        }

        public bool IsPreparingMode
        {
            get => _IsPreparingMode;
            set
            {
                if (_IsPreparingMode == value)
                    return;

                _IsPreparingMode = value;
                NotifyPropertyChanged(nameof(IsPreparingMode));
            }
        }
        private bool _IsPreparingMode = false;

        public DateTime? PreparingDate
        {
            get => _PreparingDate;
            set
            {
                if (_PreparingDate == value)
                    return;

                _PreparingDate = value;
                NotifyPropertyChanged(nameof(PreparingDate));
            }
        }

        /// <summary>
        /// Falls back to Level0PreparingDateKey when PreparingDate is null, so the key is never
        /// null.
        /// </summary>
        public DateTime PreparingDateKey => PreparingDate ?? Level0PreparingDateKey;

        private DateTime? _PreparingDate = null;

        public static DateTime Level0PreparingDateKey => MonthObject.MinMonth;

        public bool DisplayTotalInfo
        {
            get => _DisplayTotalInfo;
            set
            {
                if (_DisplayTotalInfo == value)
                    return;

                _DisplayTotalInfo = value;
                NotifyPropertyChanged(nameof(DisplayTotalInfo));
            }
        }
        private bool _DisplayTotalInfo = false;

        /// <summary>
        /// Sums Qty over the raw detail dictionary, not the grouped view, so merged display lines
        /// are not counted twice; an empty dictionary gives 0.
        /// </summary>
        public double PreparationCount
        {
            get
            {
                var nb = 0d;
                foreach (var sod in SalesOrderDetails.Values)
                    nb += sod.Qty;
                return nb;
            }
        }

        public int Level
        {
            get => _Level;
            set
            {
                if (_Level == value)
                    return;

                _Level = value;
                NotifyPropertyChanged(nameof(Level));
            }
        }
        private int _Level;

        public string LevelName
        {
            get => _LevelName;
            set
            {
                if (_LevelName == value)
                    return;

                _LevelName = value;
                NotifyPropertyChanged(nameof(LevelName));
            }
        }
        private string _LevelName;

        /// <summary>
        /// Clearing the cache first makes the getter call recompute the status, and possibly
        /// rebuild the view, before the notification is raised.
        /// </summary>
        public ESendStatus RecomputeOverallSendStatus()
        {
            _OverallSendStatus = null;
            var value = OverallSendStatus;
            NotifyPropertyChanged(nameof(OverallSendStatus));
            return value;
        }
        /// <summary>
        /// Minimum of GetOverallPreparationSendStatus over the display list. The first line seeds
        /// the minimum whatever its quantity. Later lines replace it only when their status is
        /// lower and their Qty is not zero. Example: a first line at S3 with Qty 0 seeds S3, a
        /// later S1 line with Qty 2 lowers it to S1, and an S0 line with Qty 0 is ignored. An empty
        /// list yields Options.TargetSendStatus. The result stays cached until
        /// RecomputeOverallSendStatus runs.
        /// </summary>
        public ESendStatus OverallSendStatus
        {
            get
            {
                if (!_OverallSendStatus.HasValue)
                {
                    int? inferiorSendStatus = null;
                    foreach (var sod in SalesOrderDetailsView)
                    {
                        var value = SalesOrderDetail.GetOverallPreparationSendStatus(sod);
                        if (!inferiorSendStatus.HasValue || (value.IsLessThan(inferiorSendStatus.Value) && sod.Qty != 0.0))
                            inferiorSendStatus = (int)value;
                    }

                    if (!inferiorSendStatus.HasValue)
                        inferiorSendStatus = (int)Options.TargetSendStatus;

                    _OverallSendStatus = (ESendStatus)inferiorSendStatus.Value;
                }

                return _OverallSendStatus.Value;
            }
        }
        private ESendStatus? _OverallSendStatus = null;

        /// <summary>
        /// Only clears the stored step; GetOverallCurrentStep recalculates on each call regardless.
        /// </summary>
        public void ResetOverallCurrentStep()
        {
            _OverallCurrentStep = null;
        }
        /// <summary>
        /// Considers only lines with a non-zero Qty whose status is below Ready and returns the
        /// lowest current step among them, each capped through maxStep by
        /// SalesOrderDetail.GetOverallCurrentStep. If no line qualifies, for example when every
        /// line is Ready or has Qty 0, maxStep itself is returned.
        /// </summary>
        public EPrintLocation GetOverallCurrentStep(EPrintLocation maxStep)
        {
            _OverallCurrentStep = null;

            int? inferiorCurrentStep = null;
            foreach (var sod in SalesOrderDetailsView)
            {
                var value = SalesOrderDetail.GetOverallPreparationSendStatus(sod);
                if (sod.Qty != 0.0 && value.IsLessThan(ESendStatus.Ready))
                {
                    var cs = (int)SalesOrderDetail.GetOverallCurrentStep(sod, maxStep);
                    if (!inferiorCurrentStep.HasValue || cs < inferiorCurrentStep.Value)
                        inferiorCurrentStep = cs;
                }
            }

            if (!inferiorCurrentStep.HasValue)
                inferiorCurrentStep = (int)maxStep;

            _OverallCurrentStep = (EPrintLocation)inferiorCurrentStep.Value;
            return _OverallCurrentStep.Value;
        }
        private EPrintLocation? _OverallCurrentStep = null;

        #endregion

        #region Propriétés supplémentaires

        /// <summary>
        /// Options and SalesOrder come straight from the owning order, so every setting-dependent
        /// getter here reflects that object's current options.
        /// </summary>
        public PreparationPrinterOrderScreenOptions Options
        {
            get => _OrderPreparationSalesOrder.Options;
        }

        public SalesOrder SalesOrder
        {
            get => _OrderPreparationSalesOrder.SalesOrder;
        }

        /// <summary>
        /// Replacing the dictionary raises a notification but leaves the cached view and status
        /// untouched; RefreshSalesOrderDetailsView rebuilds them.
        /// </summary>
        public Dictionary<Guid, SalesOrderDetail> SalesOrderDetails
        {
            get => _SalesOrderDetails;
            set
            {
                if (_SalesOrderDetails == value)
                    return;

                _SalesOrderDetails = value;
                NotifyPropertyChanged(nameof(SalesOrderDetails));
            }
        }
        private Dictionary<Guid, SalesOrderDetail> _SalesOrderDetails = new Dictionary<Guid, SalesOrderDetail>();

        /// <summary>
        /// Filters on exact SendStatus equality. One status matches only that value, two statuses
        /// match either value, and both null returns every detail unfiltered. When only the second
        /// argument is given, it is used alone.
        /// </summary>
        public IEnumerable<SalesOrderDetail> GetSalesOrderDetails(ESendStatus? targetSendStatus1, ESendStatus? targetSendStatus2 = null)
        {
            var targetSendStatusValue1 = targetSendStatus1 != null ? (int?)targetSendStatus1 : null;
            var targetSendStatusValue2 = targetSendStatus2 != null ? (int?)targetSendStatus2 : null;

            if (targetSendStatus1 == null && targetSendStatus2 != null)
                return SalesOrderDetails.Values.Where(it => it.SendStatus == targetSendStatusValue2);
            if (targetSendStatus1 != null && targetSendStatus2 == null)
                return SalesOrderDetails.Values.Where(it => it.SendStatus == targetSendStatusValue1);
            if (targetSendStatus1 != null && targetSendStatus2 != null)
                return SalesOrderDetails.Values.Where(it => it.SendStatus == targetSendStatusValue1 || it.SendStatus == targetSendStatusValue2);

            return SalesOrderDetails.Values;
        }

        /// <summary>
        /// Keeps details whose status is strictly lower than maxSendStatus according to IsLessThan.
        /// </summary>
        public IEnumerable<SalesOrderDetail> GetInferiorSalesOrderDetails(ESendStatus maxSendStatus)
        {
            return SalesOrderDetails.Values.Where(it => ((ESendStatus)it.SendStatus).IsLessThan(maxSendStatus));
        }

        /// <summary>
        /// A null status returns the ids of all details; otherwise only details with exactly that
        /// SendStatus.
        /// </summary>
        public List<Guid> ExtractSalesOrderDetailIds(ESendStatus? targetSendStatus)
        {
            var targetSendStatusValue = targetSendStatus != null ? (int?)targetSendStatus : null;
            return SalesOrderDetails.Values
                .Where(it =>
                {
                    if (targetSendStatusValue != null)
                        return it.SendStatus == targetSendStatusValue;
                    return true;
                })
                .Select(it => it.SalesOrderDetailId)
                .ToList();
        }

        public List<Guid> ExtractInferiorSalesOrderDetailIds(ESendStatus maxTargetSendStatus)
        {
            return SalesOrderDetails.Values
                .Where(it => ((ESendStatus)it.SendStatus).IsLessThan(maxTargetSendStatus))
                .Select(it => it.SalesOrderDetailId)
                .ToList();
        }

        /// <summary>
        /// A detail must both have exactly targetSendStatus and appear in salesOrderDetailIds; the
        /// id check is a linear List.Contains per detail.
        /// </summary>
        public IEnumerable<SalesOrderDetail> GetSalesOrderDetailsFromSalesOrderDetailIds(ESendStatus targetSendStatus, List<Guid> salesOrderDetailIds)
        {
            int targetSendStatusValue = (int)targetSendStatus;
            return SalesOrderDetails.Values
                .Where(it => it.SendStatus == targetSendStatusValue && salesOrderDetailIds.Contains(it.SalesOrderDetailId));
        }

        // + Sync
        public Dictionary<Guid, SalesOrderDetail> SyncSalesOrderDetails
        {
            get => _SyncSalesOrderDetails;
            set
            {
                if (_SyncSalesOrderDetails == value)
                    return;

                _SyncSalesOrderDetails = value;
                NotifyPropertyChanged(nameof(SyncSalesOrderDetails));
            }
        }
        private Dictionary<Guid, SalesOrderDetail> _SyncSalesOrderDetails = new Dictionary<Guid, SalesOrderDetail>();

        /// <summary>
        /// Built lazily from SalesOrderDetails in one of three ways: replacing children by their
        /// parent line, grouping according to LineGroupMode, or plain sorting. The first-item flags
        /// below are recomputed on every read, including when the list comes from the cache.
        /// </summary>
        public List<SalesOrderDetail> SalesOrderDetailsView
        {
            get
            {
                if (_SalesOrderDetailsView == null)
                {
                    IEnumerable<SalesOrderDetail> salesOrderDetailsView = SalesOrderDetails.Values;

                    // Children whose parent id cannot be resolved stay in the list as ordinary
                    // lines, as do lines without a parent id.
                    if (Options.IsParentSalesOrderDetailDisplayed)
                    {
                        var newSalesOrderDetailsView = new List<SalesOrderDetail>();
                        foreach (var sod in salesOrderDetailsView)
                        {
                            if (!sod.PreparationParentSalesOrderDetailId.HasValue)
                            {
                                newSalesOrderDetailsView.Add(sod);
                                continue;
                            }

                            var parentSalesOrderDetail = OrderPreparationSalesOrder.GetParentSalesOrderDetail(sod.PreparationParentSalesOrderDetailId.Value);
                            if (parentSalesOrderDetail == null)
                            {
                                newSalesOrderDetailsView.Add(sod);
                                continue;
                            }

                            // Each resolved parent line is tagged with this level.
                            parentSalesOrderDetail.LocalTag = this;

                            if (parentSalesOrderDetail.SalesOrderDetails == null)
                                parentSalesOrderDetail.SalesOrderDetails = new SalesOrderDetail[0];
                            // Matching is by SalesOrderDetailId, so repeated rebuilds do not
                            // append the same child twice to the parent's array.
                            var value = parentSalesOrderDetail.SalesOrderDetails.Where(it => it.SalesOrderDetailId == sod.SalesOrderDetailId).FirstOrDefault();
                            if (value == null)
                            {
                                var ss = parentSalesOrderDetail.SalesOrderDetails.ToList();
                                ss.Add(sod);
                                parentSalesOrderDetail.SalesOrderDetails = ss.ToArray();
                            }

                            // The parent shows its least advanced child. The child was just
                            // ensured in the array, so Min has at least one element: children at 2
                            // and 4 set the parent to 2.
                            parentSalesOrderDetail.SendStatus = parentSalesOrderDetail.SalesOrderDetails.Min(it => it.SendStatus);
                            if (!newSalesOrderDetailsView.Contains(parentSalesOrderDetail))
                                newSalesOrderDetailsView.Add(parentSalesOrderDetail);
                        }
                        salesOrderDetailsView = newSalesOrderDetailsView;

                        // Sorted by print location name, then creation date.
                        _SalesOrderDetailsView = new List<SalesOrderDetail>(salesOrderDetailsView.OrderBy(it => it.PrintLocationName).ThenBy(it => it.CreateDate));
                    }
                    else
                    {
                        if (Options.LineGroupMode == EPrintPreparationLineGroupMode.Qty)
                        {
                            // Quantity grouping across all print locations; the ProductName branch
                            // differs only in the third flag and in the last one, which depends on
                            // category visibility and planified mode.
                            var result = SalesOrderDetail.GroupSalesOrderDetails(
                                salesOrderDetailsView,
                                EPrintLocation.All,
                                false,
                                true,
                                true,
                                false).AsQueryable();

                            // Every grouped line is tagged with this level.
                            foreach (var env in result)
                            {
                                env.LocalTag = this;
                            }

                            if (Options.IsProductCategoryVisible)
                                _SalesOrderDetailsView = result.OrderBy(it => it.FullProductCategoryName).ThenBy(it => it.PrintLocationName).ThenBy(it => it.Name).ToList();
                            else
                                _SalesOrderDetailsView = result.OrderBy(it => it.PrintLocationName).ThenBy(it => it.Name).ToList();
                        }
                        else if (Options.LineGroupMode == EPrintPreparationLineGroupMode.ProductName)
                        {
                            // The last flag is true only when categories are visible and planified
                            // production mode is on together.
                            var result = SalesOrderDetail.GroupSalesOrderDetails(
                                salesOrderDetailsView,
                                EPrintLocation.All,
                                true,
                                true,
                                true,
                                Options.IsProductCategoryVisible && Options.IsPlanifiedProductionMode);

                            foreach (var env in result)
                            {
                                env.LocalTag = this;
                            }

                            if (Options.IsProductCategoryVisible)
                                _SalesOrderDetailsView = result.OrderBy(it => it.FullProductCategoryName).ThenBy(it => it.PrintLocationName).ThenBy(it => it.Name).ToList();
                            else
                                _SalesOrderDetailsView = result.OrderBy(it => it.PrintLocationName).ThenBy(it => it.Name).ToList();
                        }
                        else if (Options.IsProductCategoryVisible)
                        {
                            // No grouping: category, then print location, then creation date.
                            _SalesOrderDetailsView = new List<SalesOrderDetail>(salesOrderDetailsView.OrderBy(it => it.FullProductCategoryName).ThenBy(it => it.PrintLocationName).ThenBy(it => it.CreateDate));
                        }
                        else
                        {
                            _SalesOrderDetailsView = new List<SalesOrderDetail>(salesOrderDetailsView.OrderBy(it => it.PrintLocationName).ThenBy(it => it.CreateDate));
                        }
                    }
                }

                // Category flags are computed before print location flags because the location
                // pass restarts at each item flagged as first in its category.
                if (Options.IsProductCategoryVisible)
                    SetIsFirstItemInProductCategoryInSalesOrderDetailViews();

                if (Options.IsPrintLocationNameVisible)
                    SetIsFirstItemInPrintLocationNameInSalesOrderDetailViews();

                return _SalesOrderDetailsView;
            }
        }
        private List<SalesOrderDetail> _SalesOrderDetailsView;

        /// <summary>
        /// Flags the first item of each run of equal FullProductCategoryName in list order; a blank
        /// name gives false. Categories [A, A, B] give true, false, true. A null category leaves
        /// the tracker null, so the next item starts a new run: [null, A, A] gives false, true,
        /// false.
        /// </summary>
        private void SetIsFirstItemInProductCategoryInSalesOrderDetailViews()
        {
            var isFirst = true;
            var currentProductCategory = (string)null;
            foreach (var sod in _SalesOrderDetailsView)
            {
                if (currentProductCategory != null && !isFirst && currentProductCategory != sod.FullProductCategoryName)
                {
                    currentProductCategory = null;
                    isFirst = true;
                }
                if (currentProductCategory == null || isFirst)
                {
                    sod.IsFirstItemInProductCategory = !string.IsNullOrWhiteSpace(sod.FullProductCategoryName);
                    currentProductCategory = sod.FullProductCategoryName;
                    isFirst = false;
                }
                else
                    sod.IsFirstItemInProductCategory = false;
            }
        }

        /// <summary>
        /// Same run detection on PrintLocationName, but a new category also restarts the run, so a
        /// location header repeats under each category. With category flags true, true on two lines
        /// that share location X, both lines are flagged as first for X.
        /// </summary>
        private void SetIsFirstItemInPrintLocationNameInSalesOrderDetailViews()
        {
            var isFirst = true;
            var currentPrintLocationName = (string)null;
            foreach (var sod in _SalesOrderDetailsView)
            {
                if (currentPrintLocationName != null && !isFirst && currentPrintLocationName != sod.PrintLocationName)
                {
                    currentPrintLocationName = null;
                    isFirst = true;
                }
                if (currentPrintLocationName == null || isFirst || sod.IsFirstItemInProductCategory)
                {
                    sod.IsFirstItemInPrintLocationName = !string.IsNullOrWhiteSpace(sod.PrintLocationName);
                    currentPrintLocationName = sod.PrintLocationName;
                    isFirst = false;
                }
                else
                    sod.IsFirstItemInPrintLocationName = false;
            }
        }

        /// <summary>
        /// When LineGroupMode is Qty or ProductName, the sync details are grouped with fixed flags;
        /// otherwise they are copied as is. The result is cached, and RefreshSalesOrderDetailsView
        /// does not clear this cache.
        /// </summary>
        public List<SalesOrderDetail> SyncSalesOrderDetailsView
        {
            get
            {
                if (_SyncSalesOrderDetailsView == null)
                {
                    if (Options.LineGroupMode == EPrintPreparationLineGroupMode.Qty || Options.LineGroupMode == EPrintPreparationLineGroupMode.ProductName)
                    {
                        var result = SalesOrderDetail.GroupSalesOrderDetails(SyncSalesOrderDetails.Values, EPrintLocation.All, false, false, true, false);
                        _SyncSalesOrderDetailsView = result.ToList();
                    }
                    else
                    {
                        _SyncSalesOrderDetailsView = new List<SalesOrderDetail>(SyncSalesOrderDetails.Values);
                    }
                }

                return _SyncSalesOrderDetailsView;
            }
        }
        private List<SalesOrderDetail> _SyncSalesOrderDetailsView;
        #endregion

        #region PrintLocations

        public EPrintLocation PrintLocations
        {
            get => OrderPreparationSalesOrder.PrintLocations;
        }

        #endregion

        #region Planification

        /// <summary>
        /// An unset or MinValue position falls back to OrderDate and stores it without a
        /// notification. If OrderDate is itself MinValue, the fallback runs again on each read.
        /// </summary>
        public DateTime PositionDate
        {
            get =>
                _PositionDate == null || _PositionDate == DateTime.MinValue ?
                (_PositionDate = OrderDate).Value :
                _PositionDate.Value;
            set
            {
                if (_PositionDate == value)
                    return;

                _PositionDate = value;
                NotifyPropertyChanged(nameof(PositionDate));
            }
        }
        private DateTime? _PositionDate;
        #endregion

        #region ExtraInfosFromRoot

        /// <summary>
        /// Treated as cancelled when the root sales order cannot be reached, or when it carries a
        /// cancel flag, a cancel date or either negative-order flag.
        /// </summary>
        public bool IsCancelled
        {
            get
            {
                if (OrderPreparationSalesOrder != null &&
                    OrderPreparationSalesOrder.OrderPreparationSalesOrderHolder != null &&
                    OrderPreparationSalesOrder.OrderPreparationSalesOrderHolder.RootSalesOrder != null)
                {
                    var so = OrderPreparationSalesOrder.OrderPreparationSalesOrderHolder.RootSalesOrder;
                    if (so.IsCancelled || so.CanceledDate != null || so.IsNegativeSalesOrder || so.IsNegativeSalesOrderCreated)
                        return true;

                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Treated as closed when the root sales order cannot be reached or when it has a
        /// ClosedDate.
        /// </summary>
        public bool IsClosed
        {
            get
            {
                if (OrderPreparationSalesOrder != null &&
                    OrderPreparationSalesOrder.OrderPreparationSalesOrderHolder != null &&
                    OrderPreparationSalesOrder.OrderPreparationSalesOrderHolder.RootSalesOrder != null)
                {
                    var so = OrderPreparationSalesOrder.OrderPreparationSalesOrderHolder.RootSalesOrder;
                    return so.ClosedDate != null;
                }

                return true;
            }
        }

        #endregion

        #region Invalidations

        /// <summary>
        /// The view is cleared first so the status recompute rebuilds it. The parent details are
        /// refreshed before that rebuild, since building the view looks parents up through the
        /// owning order. Notifications come last, so bindings read the new values.
        /// </summary>
        public void RefreshSalesOrderDetailsView()
        {
            _SalesOrderDetailsView = null;

            OrderPreparationSalesOrder.RefreshParentDetails(Level);

            RecomputeOverallSendStatus();
            ResetOverallCurrentStep();
            NotifyOrderInfos();
            NotifyPropertyChanged(nameof(SalesOrderDetailsView));
        }
        #endregion
    }
}
