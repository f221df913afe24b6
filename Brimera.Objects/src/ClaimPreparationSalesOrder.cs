/*
 * Wraps one sales order being claimed for preparation, together with the detail lines that belong
 * to it, and works out what a claim screen shows for it: a claim-time label, the minutes waited
 * with alert colours, a total quantity, an overall send status and grouped line views. Several of
 * these values are computed and cached, either as a status or as a view list. They are rebuilt
 * only when RecomputeOverallSendStatus or RefreshSalesOrderDetailsView is called, so callers must
 * call these after changing SalesOrderDetails. The minute and colour values depend on DateTime.Now
 * and on Options, so Options must be set before they are read, and NotifyClaimInfos is how bound
 * views learn the time has moved.
 */
using Brimera.Objects.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
	public class ClaimPreparationSalesOrder : BaseObject
	{
        private ClaimPreparationSalesOrderHolder _ClaimPreparationSalesOrderHolder;
        public ClaimPreparationSalesOrderHolder ClaimPreparationSalesOrderHolder
        {
            get => _ClaimPreparationSalesOrderHolder;
            set
            {
                // The equality check stops a change notification when the same value is assigned
                // again; for reference types such as the holder or the dictionaries this compares
                // references, not contents.
                if (_ClaimPreparationSalesOrderHolder == value) return;
                _ClaimPreparationSalesOrderHolder = value;
                NotifyPropertyChanged(nameof(ClaimPreparationSalesOrderHolder));
            }
        }

        private DateTime _xModifiedDate = DateTime.MinValue;
        public DateTime xModifiedDate
        {
            get => _xModifiedDate;
            set
            {
                if (_xModifiedDate == value) return;
                _xModifiedDate = value;
                NotifyPropertyChanged(nameof(xModifiedDate));
            }
        }

        private string _ClaimPreparationPrinterDocumentId;
        public string ClaimPreparationPrinterDocumentId
        {
            get => _ClaimPreparationPrinterDocumentId;
            set
            {
                if (_ClaimPreparationPrinterDocumentId == value) return;
                _ClaimPreparationPrinterDocumentId = value;
                NotifyPropertyChanged(nameof(ClaimPreparationPrinterDocumentId));
            }
        }

        public string DisplayClaimDateAsString
        {
            get
            {
                // This is read before the branch, so it computes and caches OverallSendStatus even
                // when a planification date decides the result.
                var isReady = OverallSendStatus == ESendStatus.Ready;
                // A planification date wins over the claim date. On today's date it gives e.g.
                // "POUR 14H05"; on another day it gives day, abbreviated month in the current
                // culture, then time, e.g. "03 mars 14H05" under a French culture.
                if (SalesOrder?.PlanificationDate != null)
                {
                    var d = SalesOrder.PlanificationDate.Value;
                    if (d.Date == DateTime.Now.Date) return $"POUR {SalesOrder.PlanificationDate.Value:HH}H{SalesOrder.PlanificationDate.Value:mm}";
                    return $"{SalesOrder.PlanificationDate.Value:dd MMM} {SalesOrder.PlanificationDate.Value:HH}H{SalesOrder.PlanificationDate.Value:mm}";
                }
                else if (isReady)
                {
                    // A ready order with no claim date yields null rather than a bare "PRET A".
                    if (ClaimDate is null) return null;
                    return $"PRET A {ClaimDate.Value:HH}H{ClaimDate.Value:mm}";
                }
                else
                {
                    // A null, zero or negative Level is passed as 0. With a claim date at 09:30
                    // this gives the level name followed by " A 09H30".
                    var s = SalesOrderDetailLevel.GetLevelDisplayName(Level is not null && Level > 0 ? Level.Value : 0, excludeDefaultLevelName: true);
                    if (ClaimDate is null) return s;
                    return $"{s} A {ClaimDate.Value:HH}H{ClaimDate.Value:mm}";
                }
            }
        }

        public DateTime? DisplayClaimDate
        {
            get
            {
                // Same precedence as DisplayClaimDateAsString: the planification date if present,
                // otherwise ClaimDate, which may itself be null.
                if (SalesOrder is null || SalesOrder.PlanificationDate is null) return ClaimDate;
                return SalesOrder.PlanificationDate.Value;
            }
        }

        private DateTime? _ClaimDate;
        public DateTime? ClaimDate
        {
            get => _ClaimDate;
            set
            {
                if (_ClaimDate == value) return;
                _ClaimDate = value;
                NotifyPropertyChanged(nameof(ClaimDate));
            }
        }

        public int? DisplayClaimMinutes
        {
            get
            {
                var retour = DisplayClaimDate;                
                if (retour == null) return null;

                // The cast truncates toward zero: a claim at 12:00 read at 12:07:40 gives 7.67
                // minutes, so 7. A date in the future gives a negative count, which falls below
                // the threshold and returns null.
                var x = (int)(DateTime.Now - retour.Value).TotalMinutes;
                // Below Options.ShowInfoInMin the result is null so nothing is shown; with
                // ShowInfoInMin 5, a value of 4 returns null and 7 returns 7.
                if (x >= Options.ShowInfoInMin) return x;
                return null;
            }
        }

        public string DisplayClaimMinutesBackground
        {
            get
            {
                var retour = DisplayClaimMinutes;
                if (retour != null)
                {
                    // Thresholds are tested from the highest down. With ShowAlertInMin 30 and
                    // ShowWarnInMin 15, 20 minutes gives PeachPuff and 35 gives Red. A null count
                    // falls through to the default.
                    if (retour.Value >= Options.ShowAlertInMin) return "Red";
                    else if (retour.Value >= Options.ShowWarnInMin) return "PeachPuff";
                    else if (retour.Value >= Options.ShowInfoInMin) return "Gainsboro";
                }
                return "Gainsboro";
            }
        }

        public string DisplayClaimMinutesForeground
        {
            get
            {
                var retour = DisplayClaimMinutes;
                if (retour != null)
                {
                    // Only the alert level changes the text to White; every other case, including
                    // a null count, stays Black.
                    if (retour.Value >= Options.ShowAlertInMin) return "White";
                    else if (retour.Value >= Options.ShowWarnInMin) return "Black";
                    else if (retour.Value >= Options.ShowInfoInMin) return "Black";
                }
                return "Black";
            }
        }

        /// <summary>
        /// The three minute-based values depend on the clock and no setter raises them, so a caller
        /// must invoke this for bindings to re-read them.
        /// </summary>
        public void NotifyClaimInfos()
        {
            NotifyPropertyChanged(nameof(DisplayClaimMinutes));
            NotifyPropertyChanged(nameof(DisplayClaimMinutesBackground));
            NotifyPropertyChanged(nameof(DisplayClaimMinutesForeground));
        }

        private bool _DisplayTotalInfo;
        public bool DisplayTotalInfo
        {
            get => _DisplayTotalInfo;
            set
            {
                if (_DisplayTotalInfo == value) return;
                _DisplayTotalInfo = value;
                NotifyPropertyChanged(nameof(DisplayTotalInfo));
            }
        }

        public double PreparationCount
        {
            get
            {
                // Sums Qty over every detail line in SalesOrderDetails, not the grouped view; an
                // empty dictionary gives 0.
                double retour = 0;
                foreach (var sod in SalesOrderDetails.Values)
                {
                    retour += sod.Qty;
                }
                return retour;
            }
        }

        private int? _Level;
        public int? Level
        {
            get => _Level;
            set
            {
                if (_Level == value) return;
                _Level = value;
                NotifyPropertyChanged(nameof(Level));
            }
        }

        /// <summary>
        /// Clears the cached status so the getter recomputes it from the current detail lines, then
        /// notifies bindings and returns the fresh value.
        /// </summary>
        public ESendStatus RecomputeOverallSendStatus()
        {
            _OverallSendStatus = null;
            var retour = OverallSendStatus;
            NotifyPropertyChanged(nameof(OverallSendStatus));
            return retour;
        }

        private ESendStatus? _OverallSendStatus;
        public ESendStatus OverallSendStatus
        {
            get
            {
                // The status is cached after the first read and is not cleared by the
                // SalesOrderDetails setter; only RecomputeOverallSendStatus resets it.
                if (_OverallSendStatus is null)
                {
                    int? retour = null;

                    foreach (var sod in SalesOrderDetails.Values)
                    {
                        // Keeps the lowest send status among the lines under the ordering defined
                        // by IsLessThan; the first line always seeds the value.
                        if (retour == null || ((ESendStatus)sod.SendStatus).IsLessThan(retour.Value)) retour = sod.SendStatus;
                    }

                    // With no detail lines the status falls back to the enum value 2.
                    if (retour == null) retour = 2;
                    _OverallSendStatus = (ESendStatus)retour.Value;
                }
                return _OverallSendStatus.Value;
            }
        }

        private PreparationPrinterClaimScreenOptions _Options;
        public PreparationPrinterClaimScreenOptions Options
        {
			get => _Options;
			set
			{
				if (_Options == value) return;
				_Options = value;
				NotifyPropertyChanged(nameof(Options));
			}
		}

		private SalesOrder _SalesOrder;
		public SalesOrder SalesOrder
		{
			get => _SalesOrder;
			set
			{
				if (_SalesOrder == value) return;
				_SalesOrder = value;
				NotifyPropertyChanged(nameof(SalesOrder));
			}
		}

        private Dictionary<Guid, SalesOrderDetail> _SalesOrderDetails = new Dictionary<Guid, SalesOrderDetail>();
        /// <summary>
        /// Mode Full (tous les history restent à 0)
        /// </summary>
		public Dictionary<Guid, SalesOrderDetail> SalesOrderDetails
		{
			get => _SalesOrderDetails;
			set
			{
				if (_SalesOrderDetails == value) return;
				_SalesOrderDetails = value;
				NotifyPropertyChanged(nameof(SalesOrderDetails));
			}
		}

        public IEnumerable<SalesOrderDetail> GetSalesOrderDetails(ESendStatus targetSendStatus)
        {
            var targetSendStatusValue = (int)targetSendStatus;
            // The query is deferred: it filters the dictionary as it stands when enumerated, and
            // enumerating while the dictionary is modified throws.
            return SalesOrderDetails.Values.Where(it => it.SendStatus == targetSendStatusValue);
        }

        public List<Guid> ExtractSalesOrderDetailIds(ESendStatus targetSendStatus)
        {
            var targetSendStatusValue = (int)targetSendStatus;
            // Unlike GetSalesOrderDetails, this materialises the matching ids into a new list at
            // call time.
            return SalesOrderDetails.Values.Where(it => it.SendStatus == targetSendStatusValue).Select(it => it.SalesOrderDetailId).ToList();
        }

        public IEnumerable<SalesOrderDetail> GetSalesOrderSetailsFromSalesOrderDetailIds(ESendStatus targetSendStatus, List<Guid> salesOrderDetailIds)
        {
            var targetSendStatusValue = (int)targetSendStatus;
            // Each line is checked against the id list with List.Contains, a linear scan, and must
            // also match the send status; ids in the list whose line has another status are
            // skipped.
            return SalesOrderDetails.Values.Where(it => it.SendStatus == targetSendStatusValue && salesOrderDetailIds.Contains(it.SalesOrderDetailId));
        }

        private Dictionary<Guid, SalesOrderDetail> _SyncSalesOrderDetails = new Dictionary<Guid, SalesOrderDetail>();
        /// <summary>
        /// Attention le parent SalesOrderDetails.History doit etre change manuellement
        /// </summary>
        public Dictionary<Guid, SalesOrderDetail> SyncSalesOrderDetails
        {
            get => _SyncSalesOrderDetails;
            set
            {
                if (_SyncSalesOrderDetails == value) return;
                _SyncSalesOrderDetails = value;
                NotifyPropertyChanged(nameof(SyncSalesOrderDetails));
            }
        }

        private List<SalesOrderDetail> _SalesOrderDetailsView;
        /// <summary>
        /// Groupe eventuellement par name / productid,packingid selon le param
        /// </summary>
        public List<SalesOrderDetail> SalesOrderDetailsView
        {
            get
            {
                // The view is built once and cached until RefreshSalesOrderDetailsView clears it.
                // Options must be set before the first read.
                if (_SalesOrderDetailsView == null)
                {
                    if (Options.LineGroupMode == EPrintPreparationLineGroupMode.Qty)
                    {
                        var lastItems = SalesOrderDetail.GroupSalesOrderDetails(SalesOrderDetails.Values, EPrintLocation.All, groupingByName: false);
                        // Each grouped line is tagged with this order so code holding only a line
                        // can reach its parent order.
                        foreach (var it in lastItems) it.LocalTag = this; //JSON
                        _SalesOrderDetailsView = lastItems.ToList();
                    }
                    else if (Options.LineGroupMode == EPrintPreparationLineGroupMode.ProductName)
                    {
                        var lastItems = SalesOrderDetail.GroupSalesOrderDetails(SalesOrderDetails.Values, EPrintLocation.All, groupingByName: true);
                        foreach (var it in lastItems) it.LocalTag = this; //JSON
                        _SalesOrderDetailsView = lastItems.ToList();
                    }
                    else
                    {
                        // In any other group mode the view is an ungrouped copy of the dictionary
                        // values, and the lines are not tagged.
                        _SalesOrderDetailsView = new List<SalesOrderDetail>(SalesOrderDetails.Values);
                    }
                }
                return _SalesOrderDetailsView;
            }
        }

        private List<SalesOrderDetail> _SyncSalesOrderDetailsView;
        public List<SalesOrderDetail> SyncSalesOrderDetailsView
        {
            get
            {
                // Built from SyncSalesOrderDetails on first read and cached; no member of this
                // class clears it.
                if (_SyncSalesOrderDetailsView == null)
                {
                    // Both grouping modes group the sync lines without grouping by name and with
                    // ignoreHideDate false, so a ProductName mode does not merge lines by name
                    // here as it does in SalesOrderDetailsView.
                    if (Options.LineGroupMode == EPrintPreparationLineGroupMode.Qty ||
                        Options.LineGroupMode == EPrintPreparationLineGroupMode.ProductName)
                    {
                        var lastItems = SalesOrderDetail.GroupSalesOrderDetails(SyncSalesOrderDetails.Values, EPrintLocation.All, groupingByName: false, ignoreHideDate: false);

                        //! Attention l'enregistrement du tag dans SalesOrder.SalesOrderDetails.values est fait manuellement en fonction des besoins
                        _SyncSalesOrderDetailsView = lastItems.ToList();
                    }
                    else
                    {
                        _SyncSalesOrderDetailsView = new List<SalesOrderDetail>(SyncSalesOrderDetails.Values);
                    }
                }
                return _SyncSalesOrderDetailsView;
            }
        }

        public void RefreshSalesOrderDetailsView()
        {
            // Dropping the cache and notifying makes bound views read SalesOrderDetailsView again,
            // which rebuilds it from the current lines and Options.
            _SalesOrderDetailsView = null;
            NotifyPropertyChanged(nameof(SalesOrderDetailsView));
        }

        public EPrintLocation PrintLocations { get; internal set; }
    }
}
