/*
 * Models one course level of an order and the station groups inside it. A level holds a reference
 * to its owning SalesOrderForPreparation and a list of lines. On first read it splits those lines
 * into PrintLocationSalesOrderDetailLevelForPreparation groups, and gives each group the lowest
 * send status among its lines. The label, request date, elapsed minutes and horizon are all worked
 * out from Level, LevelSendStatus and the owner's SalesOrder planification date. WithReady and
 * WithInPreparation decide IsVisible by comparing the status with Ready. Values that depend on the
 * clock raise no change event by themselves, so callers use the two Fire methods to refresh them.
 */
using Brimera.Objects.Extensions;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// One course level of an order. Its lines are split into station groups by PrintLocationName.
    /// </summary>
    public class SalesOrderDetailLevelForPreparation : BaseObject
    {

        #region Fields

        /// <summary>
        /// The owning order. LevelName reads through it at every level, and HorizonLevel and
        /// DisplayRequestDate read through it at level 0, so it must be set before any of them is
        /// read.
        /// </summary>
        private SalesOrderForPreparation _SalesOrderForPreparation;
        /// <summary>
        /// Created on first read of SalesOrderDetails. Locations is built from this list in the
        /// order it holds.
        /// </summary>
        private List<SalesOrderDetail> _SalesOrderDetails;
        /// <summary>
        /// Stays null until Locations is read while a line list exists. After that it is never
        /// rebuilt.
        /// </summary>
        private ObservableCollection<PrintLocationSalesOrderDetailLevelForPreparation> _Locations;
        /// <summary>
        /// Null means the value has not been worked out yet.
        /// </summary>
        bool? _LevelHasItems;
        DateTime? _RequestDate;
        int _Level;
        /// <summary>
        /// The owner sets this when it builds its levels, using the lowest status among the level's
        /// lines.
        /// </summary>
        ESendStatus _LevelSendStatus;
        /// <summary>
        /// Both filters default to on, so a level that is never given the flags is visible whatever
        /// its status.
        /// </summary>
        private bool _WithReady = true;
        private bool _WithInPreparation = true;

        #endregion

        #region Properties

        public SalesOrderForPreparation SalesOrderForPreparation
        {
            get { return _SalesOrderForPreparation; }
            set
            {
                if (_SalesOrderForPreparation == value)
                    return;

                _SalesOrderForPreparation = value;
                NotifyPropertyChanged("SalesOrderForPreparation");
            }
        }

        /// <summary>
        /// There is no setter, so the owner adds lines into this one list instance. Until this
        /// getter has run, Locations returns null.
        /// </summary>
        public List<SalesOrderDetail> SalesOrderDetails
        {
            get
            {
                if (_SalesOrderDetails == null)
                    _SalesOrderDetails = new List<SalesOrderDetail>();

                return _SalesOrderDetails;

            }
        }

        /// <summary>
        /// Returns null when no line list was ever created. An empty list gives an empty
        /// collection.
        /// </summary>
        public ObservableCollection<PrintLocationSalesOrderDetailLevelForPreparation> Locations
        {

            get
            {
                // Lines must be sorted by PrintLocationName, because a new station group starts
                // each time the name changes. This is built only once, so lines added after the
                // first read are not included.
                if (_Locations == null && _SalesOrderDetails != null)
                {
                    _Locations = new ObservableCollection<PrintLocationSalesOrderDetailLevelForPreparation>();

                    var lastPrintLocationName = default(string);
                    PrintLocationSalesOrderDetailLevelForPreparation printLocation = null;
                    var currentPrintLocationOverallSendStatus = ESendStatus.Manual;

                    foreach (var detail in _SalesOrderDetails)
                    {

                        // For example, names A, A, B, A give three groups, A, B, A, so unsorted
                        // input splits one station in two.
                        if (lastPrintLocationName != detail.PrintLocationName)
                        {
                            if (printLocation != null)
                            {
                                // The finished group gets its minimum status before it is
                                // published, so listeners never see the default value.
                                printLocation.LevelSendStatus = currentPrintLocationOverallSendStatus;
                                _Locations.Add(printLocation);
                            }

                            // Resetting here keeps one group's low status from carrying into the
                            // next group.
                            currentPrintLocationOverallSendStatus = ESendStatus.Manual;
                            lastPrintLocationName = detail.PrintLocationName;

                            // Each group starts at Manual and drops to the lowest status among its
                            // lines.
                            if (((ESendStatus)detail.SendStatus).IsLessThan(currentPrintLocationOverallSendStatus))
                                currentPrintLocationOverallSendStatus = (ESendStatus)detail.SendStatus;

                            // Each group receives its final minimum when it is closed, and the last
                            // group after the loop.
                            printLocation = new PrintLocationSalesOrderDetailLevelForPreparation() { SalesOrderDetailLevelForPreparation = this, PrintLocationName = lastPrintLocationName };
                            // Every group is created together with its first line, so no group is
                            // ever empty.
                            printLocation.SalesOrderDetails.Add(detail);
                        }
                        else
                        {
                            if (((ESendStatus)detail.SendStatus).IsLessThan(currentPrintLocationOverallSendStatus))
                                currentPrintLocationOverallSendStatus = (ESendStatus)detail.SendStatus;

                            // A line with the same name joins the open group, and only lowers that
                            // group's minimum.
                            printLocation.SalesOrderDetails.Add(detail);
                        }
                    }

                    // With no lines, printLocation stays null and Locations ends up empty.
                    if (printLocation != null)
                    {
                        printLocation.LevelSendStatus = currentPrintLocationOverallSendStatus;
                        _Locations.Add(printLocation);
                    }
                }
                return _Locations;
            }
        }

        /// <summary>
        /// Because every station group is created with at least one line, at the first read this is
        /// true exactly when the level had any line.
        /// </summary>
        public bool LevelHasItems
        {
            get
            {
                if (_LevelHasItems == null)
                {
                    // This is cached the first time it is read and is not reset when lines or
                    // locations change.
                    _LevelHasItems = false;

                    // Reading Locations here also builds the station cache as a side effect.
                    if (this.Locations != null)
                        foreach (var location in this.Locations)
                        {
                            if (location.SalesOrderDetails.Count > 0)
                            {
                                _LevelHasItems = true;
                                break;
                            }
                        }

                }
                return _LevelHasItems.Value;
            }
        }

        /// <summary>
        /// The owner fills this from SalesOrder.GetRequestDate for this level's number. The setter
        /// also notifies the two display properties that read it.
        /// </summary>
        public DateTime? RequestDate
        {
            get { return _RequestDate; }
            set
            {
                if (_RequestDate == value)
                    return;

                _RequestDate = value;
                NotifyPropertyChanged("RequestDate");

                NotifyPropertyChanged("DisplayRequestDate");
                NotifyPropertyChanged("DisplayRequestMinutes");

            }
        }

        public DateTime? DisplayRequestDate
        {
            get
            {
                // A date is shown only while the level is Requested. For a level 0 order with a
                // planification date, no date is shown here, because LevelName already shows that
                // time.
                if(LevelSendStatus == ESendStatus.Requested)
                {
                    if(_Level == 0)
                    {
                        // With no SalesOrder, the check for a planification date is skipped and
                        // the level's own RequestDate is shown.
                        if(this.SalesOrderForPreparation.SalesOrder != null)
                        {
                            var planificationDate = this.SalesOrderForPreparation.SalesOrder.PlanificationDate;
                            if (planificationDate != null)
                                return null;
                        }
                        return RequestDate;
                    }
                    else
                        return RequestDate;
                }
                return null;
            }
        }
        
        public int? DisplayRequestMinutes 
        {
            get 
            {
                // A null date gives null minutes, for example when the level is not Requested. The
                // count uses local time from DateTime.Now.
                var displayRD = this.DisplayRequestDate;
                // Minutes elapsed are truncated toward zero. For example, 12.9 minutes gives 12. A
                // future date gives a negative value.
                return displayRD != null ? (int?)(DateTime.Now - displayRD.Value).TotalMinutes : null;
            }
        }

        /// <summary>
        /// Elapsed minutes change without any property change, so a caller must fire this
        /// periodically to refresh them.
        /// </summary>
        public void FireHorizonDisplayRequestMinutesUpdate()
        {
            NotifyPropertyChanged("DisplayRequestMinutes");
        }

        /// <summary>
        /// Changing Level notifies LevelName only. HorizonLevel and DisplayRequestDate also depend
        /// on it but get no notification here.
        /// </summary>
        public int Level
        {
            get { return _Level; }
            set
            {
                if (_Level == value)
                    return;

                _Level = value;
                NotifyPropertyChanged("Level");
                NotifyPropertyChanged("LevelName");
            }
        }

        public string LevelName
        {
            get 
            {
                if(_Level == 0)
                {
                    if(this.SalesOrderForPreparation.SalesOrder != null)
                    {
                        var tableStatus = this.SalesOrderForPreparation.SalesOrder.PlanificationDate;
                        if (tableStatus != null)
                        {
                            // For level 0 of a planned order, a same-day plan shows "POUR" with
                            // the hour, and any other day shows the full date.
                            if (tableStatus.Value.Date == DateTime.Now.Date)
                                return $"POUR {tableStatus.Value.ToString(@"HH\Hmm")}";
                            else
                                return tableStatus.Value.ToString(@"dd/MM/yyyy HH:mm");
                        }
                    }
                    // If there is no planification date or no SalesOrder, the label comes from
                    // GetLevelName. A missing SalesOrder passes true as its second argument.
                    return SalesOrderDetailLevel.GetLevelName(this.Level, this.SalesOrderForPreparation.SalesOrder == null || this.SalesOrderForPreparation.SalesOrder.IsLevelSales);
                }
                else
                    return SalesOrderDetailLevel.GetLevelName(this.Level, this.SalesOrderForPreparation.SalesOrder == null || this.SalesOrderForPreparation.SalesOrder.IsLevelSales);
            }
        }

        
        /// <summary>
        /// For level 0 planned today, returns the minutes left until the planned time, never below
        /// 0. Convert.ToInt32 rounds to the nearest whole number, with ties to even, so 14.6
        /// minutes gives 15 and a time 10 minutes past gives 0. A plan on another day gives -1.
        /// Level 0 with no plan or no SalesOrder gives 0, and every other level gives -1.
        /// </summary>
        public int HorizonLevel 
        {
            get
            {
                if (_Level == 0)
                {
                    if (this.SalesOrderForPreparation.SalesOrder != null)
                    {
                        var tableStatus = this.SalesOrderForPreparation.SalesOrder.PlanificationDate;
                        if (tableStatus != null)
                        {
                            if (tableStatus.Value.Date == DateTime.Now.Date)
                                return Convert.ToInt32(Math.Max(0, (tableStatus.Value - DateTime.Now).TotalMinutes)); 
                            else
                                return -1;
                        }
                        else
                            return 0;
                    }
                    else
                        return 0;
                }
                else
                    return -1;
            }
        }

        /// <summary>
        /// The horizon shrinks as the clock moves without any property changing, so callers fire
        /// this periodically, just as they do for the minutes.
        /// </summary>
        public void FireHorizonLevelUpdate()
        {
            NotifyPropertyChanged("HorizonLevel");
        }

        public ESendStatus LevelSendStatus
        {
            // The status ordering used by the comparison properties comes from the IsLessThan and
            // IsGreaterOrEqualThan extensions, not from this class.
            get { return _LevelSendStatus; }
            set
            {
                if (_LevelSendStatus == value)
                    return;

                _LevelSendStatus = value;
                // Only some derived flags are notified here. IsLevelToSend, IsLevelSended,
                // IsLevelRequested and IsLevelPrepared, as well as DisplayRequestDate, get no
                // notification.
                NotifyPropertyChanged("LevelSendStatus");
                NotifyPropertyChanged("IsLevelPreparing");
                NotifyPropertyChanged("IsLevelReady");
                NotifyPropertyChanged("IsLevelShipped");
                NotifyPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Each IsLevel flag tests for one exact status, so, for example, IsLevelReady is false
        /// once the level is Shipped.
        /// </summary>
        public bool IsLevelToSend
        {
            get { return _LevelSendStatus == ESendStatus.ToSend; }
        }

        public bool IsLevelSended
        {
            get { return _LevelSendStatus == ESendStatus.Sended; }
        }

        public bool IsLevelRequested
        {
            get { return _LevelSendStatus == ESendStatus.Requested; }
        }

        public bool IsLevelPreparing
        {
            get { return _LevelSendStatus == ESendStatus.Preparing; }
        }

        public bool IsLevelPrepared
        {
            get { return _LevelSendStatus == ESendStatus.Prepared; }
        }

        public bool IsLevelReady
        {
            get { return _LevelSendStatus == ESendStatus.Ready; }
        }

        public bool IsLevelShipped
        {
            get { return _LevelSendStatus == ESendStatus.Shipped; }
        }


        /// <summary>
        /// The owner pushes its own flag into every built level. Changing the flag here notifies
        /// IsVisible so the level can be shown or hidden at once.
        /// </summary>
        public bool WithReady
        {
            get { return _WithReady; }
            set
            {
                if (_WithReady == value)
                    return;

                _WithReady = value;
                NotifyPropertyChanged("WithReady");
                NotifyPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Works like WithReady for levels whose status is below Ready, and also refreshes
        /// IsVisible.
        /// </summary>
        public bool WithInPreparation
        {
            get { return _WithInPreparation; }
            set
            {
                if (_WithInPreparation == value)
                    return;

                _WithInPreparation = value;
                NotifyPropertyChanged("WithInPreparation");
                NotifyPropertyChanged("IsVisible");
            }
        }

        public bool IsVisible
        {
            get
            {
                // Both flags on shows every level. Only WithReady shows Ready and later. Only
                // WithInPreparation shows levels before Ready. Both off hides the level.
                if(WithReady == true)
                {
                    if (WithInPreparation == true)
                        return true;
                    else
                        return this.IsGreaterOrEqualThanReady;
                }
                else
                    if (WithInPreparation == true)
                    return this.IsLesserThanReady;
                
                return false;
            }
        }


        /// <summary>
        /// Together with IsLesserThanReady, this splits statuses on either side of Ready for
        /// IsVisible.
        /// </summary>
        public bool IsGreaterOrEqualThanReady
        {
            get { return this.LevelSendStatus.IsGreaterOrEqualThan(ESendStatus.Ready); }
        }


        public bool IsLesserThanReady
        {
            get { return this.LevelSendStatus.IsLessThan(ESendStatus.Ready); }
        }



        #endregion
    }

    /// <summary>
    /// One station's lines within a level. The status is set by the level that builds it.
    /// </summary>
    public class PrintLocationSalesOrderDetailLevelForPreparation : BaseObject
    {
        #region Fields
        /// <summary>
        /// The level that built this group, set when the group is created in Locations.
        /// </summary>
        private SalesOrderDetailLevelForPreparation _SalesOrderDetailLevelForPreparation;
        /// <summary>
        /// The lines for this station, in the order they had in the level's line list.
        /// </summary>
        private ObservableCollection<SalesOrderDetail> _SalesOrderDetails;
        private string _PrintLocationName;
        /// <summary>
        /// Set once by the level when it closes the group, to the lowest status among the group's
        /// lines. Adding lines later does not work it out again.
        /// </summary>
        ESendStatus _LevelSendStatus;
        #endregion

        #region Properties

        public SalesOrderDetailLevelForPreparation SalesOrderDetailLevelForPreparation
        {
            get { return _SalesOrderDetailLevelForPreparation; }
            set
            {
                if (_SalesOrderDetailLevelForPreparation == value)
                    return;

                _SalesOrderDetailLevelForPreparation = value;
                NotifyPropertyChanged("SalesOrderDetailLevelForPreparation");
            }
        }

        /// <summary>
        /// Created on first read. Adding lines raises collection events, but LevelSendStatus is not
        /// recomputed.
        /// </summary>
        public ObservableCollection<SalesOrderDetail> SalesOrderDetails
        {
            get
            {
                if (_SalesOrderDetails == null)
                    _SalesOrderDetails = new ObservableCollection<SalesOrderDetail>();
                return _SalesOrderDetails;
            }
        }

        public string PrintLocationName
        {
            get { return _PrintLocationName; }
            set
            {
                if (_PrintLocationName == value)
                    return;

                _PrintLocationName = value;
                NotifyPropertyChanged("PrintLocationName");
            }
        }

        /// <summary>
        /// The setter notifies three of the flags below but not IsLevelToSend, IsLevelSended or
        /// IsLevelRequested, and this class has no IsVisible.
        /// </summary>
        public ESendStatus LevelSendStatus
        {
            get { return _LevelSendStatus; }
            set
            {
                if (_LevelSendStatus == value)
                    return;

                _LevelSendStatus = value;
                NotifyPropertyChanged("LevelSendStatus");
                NotifyPropertyChanged("IsLevelPreparing");
                NotifyPropertyChanged("IsLevelReady");
                NotifyPropertyChanged("IsLevelShipped");
            }
        }

        /// <summary>
        /// Like the level's flags, each of these tests for one exact status rather than a range.
        /// </summary>
        public bool IsLevelToSend
        {
            get { return _LevelSendStatus == ESendStatus.ToSend; }
        }

        public bool IsLevelSended
        {
            get { return _LevelSendStatus == ESendStatus.Sended; }
        }

        public bool IsLevelRequested
        {
            get { return _LevelSendStatus == ESendStatus.Requested; }
        }

        public bool IsLevelPreparing
        {
            get { return _LevelSendStatus == ESendStatus.Preparing; }
        }

        public bool IsLevelReady
        {
            get { return _LevelSendStatus == ESendStatus.Ready; }
        }

        public bool IsLevelShipped
        {
            get { return _LevelSendStatus == ESendStatus.Shipped; }
        }
        #endregion
    }
}
