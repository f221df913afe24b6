/*
 * Wraps a sales order and its detail lines for a preparation view, grouping the lines into
 * per-level SalesOrderDetailLevelForPreparation objects and computing an overall send status.
 * Replacing SalesOrderDetails clears both the cached Levels and the cached OverAllSendStatus, and
 * both are rebuilt lazily on the next read. WithReady, WithInPreparation and SalesOrder are pushed
 * into every level already built, and copied into each new level when Levels is built. The status
 * computation walks the detail lines, and recursively the components of sets, filters them by
 * print location and keeps the lowest status by IsLessThan.
 */
using Brimera.Objects.Extensions;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json.Serialization;

namespace Brimera.Objects
{
    public class SalesOrderForPreparation : BaseObject
    {

        #region Fields

        private SalesOrder _SalesOrder;
        private bool _WithReady;
        private bool _WithInPreparation;
        private int _SelectedIndex;
        /// <summary>
        /// Source of both lazy caches, so Levels and OverAllSendStatus both depend on it.
        /// </summary>
        private List<SalesOrderDetail> _SalesOrderDetails;
        /// <summary>
        /// Null means not built yet. The Levels getter fills it on demand, and the
        /// SalesOrderDetails setter resets it to null.
        /// </summary>
        private ObservableCollection<SalesOrderDetailLevelForPreparation> _Levels;
        #endregion

        #region Properties

        public SalesOrder SalesOrder
        {
            get { return _SalesOrder; }
            set
            {
                if (_SalesOrder == value)
                    return;

                // Levels built later read SalesOrder when they are built. The loop below only
                // refreshes RequestDate on levels that already exist, and a null order leaves
                // their dates unchanged.
                _SalesOrder = value;
                NotifyPropertyChanged("SalesOrder");

                //updates RequestDate 
                if (_Levels != null && _SalesOrder != null)
                    foreach (var level in _Levels)
                        level.RequestDate = _SalesOrder.GetRequestDate(level.Level);
            }
        }

        public bool WithReady
        {
            get { return _WithReady; }
            set
            {
                if (_WithReady == value)
                    return;

                _WithReady = value;
                NotifyPropertyChanged("WithReady");

                // Keeps every built level in step with the flag; levels built later copy it in the
                // Levels getter.
                if (_Levels != null)
                    foreach (var level in _Levels)
                        level.WithReady = value;
            }
        }

        public bool WithInPreparation
        {
            get { return _WithInPreparation; }
            set
            {
                if (_WithInPreparation == value)
                    return;

                _WithInPreparation = value;
                NotifyPropertyChanged("WithInPreparation");

                // Same propagation as WithReady, for the in-preparation flag.
                if (_Levels != null)
                    foreach (var level in _Levels)
                        level.WithInPreparation = value;
            }

        }

        /// <summary>
        /// Starts at 0 by default and is set to -1 when the details list is null.
        /// </summary>
        public int SelectedIndex
        {
            get { return _SelectedIndex; }
            set
            {
                if (_SelectedIndex == value)
                    return;

                _SelectedIndex = value;
                NotifyPropertyChanged("SelectedIndex");
            }
        }

        public List<SalesOrderDetail> SalesOrderDetails
        {
            get { return _SalesOrderDetails; }
            set
            {
                if (_SalesOrderDetails == value)
                    return;

                // Captured before the swap so the selection rule below can compare the old and new
                // sizes.
                var lastCount = this._SalesOrderDetails == null ? 0 : this._SalesOrderDetails.Count;
                var lastSelectedIndex = this.SelectedIndex;

                _SalesOrderDetails = value;
                SemanticLevelRules.SetPresentLevels(value);
                NotifyPropertyChanged("SalesOrderDetails");
                // Both caches are cleared so Levels and OverAllSendStatus are recomputed from the
                // new list. The status cache is cleared without a change notification of its own.
                _Levels = default;
                _OverAllSendStatus = default;

                // For example, going from 5 lines with index 4 to 3 lines: 3 is not above 5 or 4,
                // so the index becomes 2. An empty list gives -1.
                if (_SalesOrderDetails == null)
                    this.SelectedIndex = -1;
                else 
                {
                    // A longer list selects the last line. A list that still reaches the old index
                    // keeps the selection. Otherwise the selection is clamped to the last line.
                    if (_SalesOrderDetails.Count > lastCount)
                        this.SelectedIndex = _SalesOrderDetails.Count - 1;
                    else if (_SalesOrderDetails.Count > lastSelectedIndex)
                        this.SelectedIndex = lastSelectedIndex;
                    else
                        this.SelectedIndex = _SalesOrderDetails.Count - 1;
                }
                    
                // Raised after SelectedIndex is set, so listeners that read Levels rebuild it from
                // the new list.
                NotifyPropertyChanged("Levels");
            }
        }

        public ObservableCollection<SalesOrderDetailLevelForPreparation> Levels
        {

            get
            {
                // Builds the groups once per details list; with no list it returns null.
                if (_Levels == null && _SalesOrderDetails != null)
                {
                    _Levels = new ObservableCollection<SalesOrderDetailLevelForPreparation>();

                    // Grouping always starts with a level 0 object. If the first line has level 1,
                    // an empty level 0 is still added, and an empty list yields one empty level 0.
                    int lastLevel = 0;

                    var level = new SalesOrderDetailLevelForPreparation() 
                    { 
                        SalesOrderForPreparation = this, 
                        Level = lastLevel, 
                        WithReady = this.WithReady, 
                        WithInPreparation = this.WithInPreparation 
                    };

                    if (this.SalesOrder != null)
                        level.RequestDate = this.SalesOrder.GetRequestDate(level.Level);

                    // Each level's status starts at Manual, and each line lowers it whenever
                    // IsLessThan reports the line's status as lower.
                    var currentLevelOverallSendStatus = ESendStatus.Manual;

                    foreach (var detail in _SalesOrderDetails)
                    {
                        // A new group starts whenever the level differs from the previous line,
                        // not once per distinct level. Levels 0,0,1 give two groups, while 0,1,0
                        // give three.
                        if (lastLevel != detail.Level)
                        {
                            // The finished level takes its accumulated status before the next one
                            // starts again from Manual.
                            level.LevelSendStatus = currentLevelOverallSendStatus;
                            _Levels.Add(level);

                            lastLevel = detail.Level;
                            currentLevelOverallSendStatus = ESendStatus.Manual;

                            level = new SalesOrderDetailLevelForPreparation() 
                            { 
                                Level = lastLevel, 
                                SalesOrderForPreparation = this, 
                                WithReady = this.WithReady, 
                                WithInPreparation = this.WithInPreparation 
                            };

                            if (this.SalesOrder != null)
                                level.RequestDate = this.SalesOrder.GetRequestDate(level.Level);

                            // The first line of the new level also counts toward that level's
                            // status.
                            if (((ESendStatus)detail.SendStatus).IsLessThan(currentLevelOverallSendStatus))
                                currentLevelOverallSendStatus = (ESendStatus)detail.SendStatus;

                            level.SalesOrderDetails.Add(detail);
                        }
                        else
                        {
                            if (((ESendStatus)detail.SendStatus).IsLessThan(currentLevelOverallSendStatus))
                                currentLevelOverallSendStatus = (ESendStatus)detail.SendStatus;

                            level.SalesOrderDetails.Add(detail);
                        }
                    }

                    // The last group is closed here, because the loop only adds a group when the
                    // next level begins.
                    level.LevelSendStatus = currentLevelOverallSendStatus;
                    _Levels.Add(level);
                }

                return _Levels;
            }

        }

        /// <summary>
        /// Null means not computed yet; the SalesOrderDetails setter resets it.
        /// </summary>
        ESendStatus? _OverAllSendStatus;
        public ESendStatus OverAllSendStatus 
        {
            get 
            { 
                // Computed lazily with no location filters. A value assigned through the setter
                // replaces it until the details list changes.
                if (_OverAllSendStatus == null)
                    _OverAllSendStatus = ComputeOverallStatus(null, null, null) /* gets value with Print Location set to EPrintLocation.All */;
                return _OverAllSendStatus.Value; 
            }
            set 
            { 
                if (_OverAllSendStatus == value)
                    return;
                _OverAllSendStatus = value;
                NotifyPropertyChanged("OverAllSendStatus");
            }
        }


        /// <summary>
        /// Reading Levels here builds the groups if needed. The internal method only checks them
        /// against null, so with no details list the result is ToPrepare.
        /// </summary>
        public ESendStatus ComputeOverallStatus(EPrintLocation? printLocationToAccept, EPrintLocation? printLocationToIgnore1, EPrintLocation? printLocationToIgnore2)
        {
            return (ESendStatus)InternalComputeOverallStatus(printLocationToAccept, printLocationToIgnore1, printLocationToIgnore2, Levels, SalesOrderDetails);
        }

        /// <summary>
        /// Zones is a bit mask: 0 matches every line, and otherwise any shared bit matches. For
        /// example, lineZones 6 with zones 4 is true, and with zones 8 it is false.
        /// </summary>
        internal static bool IsInZones(int lineZones, int zones)
        {
            return ((zones == 0) || ((lineZones & zones) != 0));
        }

        static int InternalComputeOverallStatus(EPrintLocation? printLocationToAccept, EPrintLocation? printLocationToIgnore1, EPrintLocation? printLocationToIgnore2, object levels, IEnumerable<SalesOrderDetail> salesOrderDetails)
        {
            // ToPrepare is the starting point. Every counted line or component can only lower it,
            // by IsLessThan.
            var overAllSalesStatus = ESendStatus.ToPrepare;

            // A null ignore location becomes 0, which IsInZones treats as matching every line. The
            // later tests therefore also require the original argument to be non-null.
            var print1 = (int)(printLocationToIgnore1 ?? default);
            var print2 = (int)(printLocationToIgnore2 ?? default);
            int? printLocation = null;
            // All, like null, accepts every line. Any other value requires the line to carry all
            // of its bits.
            if (printLocationToAccept != null && printLocationToAccept != EPrintLocation.All)
                printLocation = (int)printLocationToAccept;

            if (levels != null)
                foreach (var detail in salesOrderDetails)
                    if (detail != null)
                    {
                        var item = detail;
                        // Sync items, lines flagged HasSPSetFlag and lines with no print locations
                        // are skipped entirely; if nothing is left, the result stays ToPrepare.
                        if (item.IsSyncItem == false)
                        {
                            if (printLocation == null || ((item.PrintLocations & printLocation.Value) == printLocation.Value))
                            {
                                if (!detail.HasSPSetFlag && detail.PrintLocations != 0)
                                {
                                    // Slips screen : if we are accepting all (no printlocation) we can also filter on PrintLocations to ignore
                                    if ((printLocationToIgnore1 != null && SalesOrderForPreparation.IsInZones(item.PrintLocations, print1) == true)
                                        || (printLocationToIgnore2 != null && SalesOrderForPreparation.IsInZones(item.PrintLocations, print2) == true))
                                    {
                                        // A line in an ignored zone that is below Ready does not
                                        // contribute its own status. It lowers the result to
                                        // ToLeave only when Ready is lower than the running
                                        // status; at Ready or above, it counts like any other
                                        // line.
                                        if (((ESendStatus)item.SendStatus).IsLessThan(ESendStatus.Ready))
                                        {
                                            if (((ESendStatus)ESendStatus.Ready).IsLessThan(overAllSalesStatus))
                                            {
                                                overAllSalesStatus = ESendStatus.ToLeave;
                                            }
                                        }
                                        else
                                            if (((ESendStatus)item.SendStatus).IsLessThan(overAllSalesStatus))
                                            overAllSalesStatus = (ESendStatus)item.SendStatus;
                                    }
                                    else
                                        if (((ESendStatus)item.SendStatus).IsLessThan(overAllSalesStatus))
                                        overAllSalesStatus = (ESendStatus)item.SendStatus;

                                    // For a set with components, the components' result is merged
                                    // with the running status, keeping the lower one.
                                    if (detail.HasSetFlag && detail.SalesOrderDetails != null && detail.SalesOrderDetails.Length > 0)
                                    {
                                        // Check status sur les composants
                                        var componentsStatus = (ESendStatus)InternalComputeOverallStatus(printLocationToAccept, printLocationToIgnore1, printLocationToIgnore2, levels, detail.SalesOrderDetails);
                                        // Components go through the same filters, and each nested
                                        // set recurses again, so a component is judged by the same
                                        // print-location rules as a top-level line.
                                        if (componentsStatus.IsLessThan(overAllSalesStatus))
                                            overAllSalesStatus = componentsStatus;
                                    }

                                }
                            }
                        }
                    }

            return (int)overAllSalesStatus;
        }



        /// <summary>
        /// PrintLocation and PrintLocationName are plain settable values with no change
        /// notification. IsPrintLocationAll only reads PrintLocation.
        /// </summary>
        public EPrintLocation PrintLocation { get; set; }

        public string PrintLocationName { get; set; }

        public bool IsPrintLocationAll
        {
            get { return this.PrintLocation == EPrintLocation.All; }
        }

        public string CategoryName { get; set; }

        public bool DoBeep { get; set; }

        #endregion

    }

}
