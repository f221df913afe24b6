/*
 * Keeps a per-instance collection of sales orders being edited on this device, keyed by order id,
 * and forwards almost every other operation to the sales order api service. Orders enter the
 * collection through NewSalesOrderOffline or a successful BeginEditSalesOrderApiAsync.
 * RefreshPropertiesOffline recomputes them locally. They leave it through a successful post or
 * end-edit call, RemoveOpSalesOrder or ClearPendingOpSalesOrders. A product-lines cache is filled
 * by GetProductLinesAsync through one shared in-flight fetch and aged by
 * GetRecentProductLinesAsync; CheckQty and CheckAllQties read it to compute the stock left after
 * the order's quantities. User and machine names stamped on new orders and requests are read from
 * the user and machine services at call time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Brimera.TechnicalServices;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.Extensions.Logging;

namespace Brimera.Objects.Services.BusinessServices
{
    public class SalesOrderService
    {
        /// <summary>
        /// Collaborators supplied by the constructor. The config store gives server time and the
        /// business entity code. The user and machine services give the logins and machine names
        /// written onto orders and requests.
        /// </summary>
        private readonly ConfigDataStore _ConfigDataStore;
        private readonly SalesOrderApiService _ApiService;
        private readonly PosMachineService _PosMachineService;
        private readonly UserService _UserService;
        private readonly ILogger<SalesOrderService> _Logger;
        /// <summary>
        /// Last catalog stored by a successful fetch. It is null until the first fetch succeeds,
        /// and a failed fetch leaves the previous value in place.
        /// </summary>
        private ProductLineResult _ProductLineResult = null;

        // Maximum age of the cached product lines used for availability checks.
        private static readonly TimeSpan ProductLinesMaxAge = TimeSpan.FromSeconds(5);

        // Shared in-flight product-lines task so parallel callers share one fetch.
        private Task _ProductLinesRefreshInFlight = null;

        // UTC moment the cached product lines were stored.
        private DateTime _ProductLinesFetchedAt = DateTime.MinValue;

        /// <summary>
        /// Orders currently edited on this device, keyed by SalesOrderId. Each key holds at most
        /// one OpSalesOrder, and AddOpSalesOrder discards any entry with the same id before adding.
        /// </summary>
        private Dictionary<Guid, OpSalesOrder> _PendingOpSalesOrders = new Dictionary<Guid, OpSalesOrder>();

        public SalesOrderService(ConfigDataStore configDataStore, SalesOrderApiService apiService, PosMachineService posMachineService, UserService userService, ILogger<SalesOrderService> logger)
        {
            _ConfigDataStore = configDataStore;
            _ApiService = apiService;
            _UserService = userService;
            _PosMachineService = posMachineService;
            _Logger = logger;
        }

        /// <summary>
        /// Returns the pending order for the id, or null if there is none. A found order also has
        /// its MergeMode overwritten with newMergeMode, so this lookup is not read-only.
        /// </summary>
        public OpSalesOrder GetPendingOpSalesOrder(Guid salesOrderId, EMergeMode newMergeMode)
        {
            if (_PendingOpSalesOrders.ContainsKey(salesOrderId))
            {
                _PendingOpSalesOrders[salesOrderId].MergeMode = newMergeMode;
                return _PendingOpSalesOrders[salesOrderId];
            }
            return null;
        }

        /// <summary>
        /// Builds a fresh OpSalesOrder from the mobile object and registers it. An existing entry
        /// with the same id is removed and dropped, never reused, so the result reflects the
        /// incoming object and Add cannot throw on a duplicate key.
        /// </summary>
        private OpSalesOrder AddOpSalesOrder(SalesOrderMobileObject salesOrderMobileObject, EMergeMode mergeMode)
        {
            OpSalesOrder opSalesOrder = null;

            if (_PendingOpSalesOrders.ContainsKey(salesOrderMobileObject.SalesOrder.SalesOrderId))
            {
                opSalesOrder = _PendingOpSalesOrders[salesOrderMobileObject.SalesOrder.SalesOrderId];
                _PendingOpSalesOrders.Remove(salesOrderMobileObject.SalesOrder.SalesOrderId);
                opSalesOrder = null;
            }

            // Always true after the removal above, so every call builds a new object with the
            // given merge mode.
            if (opSalesOrder == null)
            {
                opSalesOrder = new OpSalesOrder(salesOrderMobileObject.SalesOrder);
                // Starts with an empty detail dictionary so RefreshPropertiesOffline can read
                // Values even when the mobile object carries no details. A non-null detail list
                // replaces it below.
                opSalesOrder.SalesOrderDetails = new Dictionary<Guid, SalesOrderDetail>();
                _PendingOpSalesOrders.Add(salesOrderMobileObject.SalesOrder.SalesOrderId, opSalesOrder);
                opSalesOrder.MergeMode = mergeMode;

                if (salesOrderMobileObject.SalesOrderDetails != null)
                {
                    // Keys details by SalesOrderDetailId. Two details with the same id make
                    // ToDictionary throw ArgumentException, and by then the order is already in
                    // the pending collection.
                    opSalesOrder.SalesOrderDetails = salesOrderMobileObject.SalesOrderDetails.ToDictionary(it => it.SalesOrderDetailId);
                }

                if (salesOrderMobileObject.SalesOrderPayments != null)
                {
                    // Copies the payments into a new list, so adding to or removing from the
                    // mobile object's list later does not change the pending order's list.
                    opSalesOrder.SalesOrderPayments = salesOrderMobileObject.SalesOrderPayments.ToList();
                }
            }

            return opSalesOrder;
        }

        public void RemoveOpSalesOrder(Guid salesOrderId)
        {
            // Removing an id that is not pending does nothing, because Dictionary.Remove just
            // returns false.
            _PendingOpSalesOrders.Remove(salesOrderId);
        }

        public void ClearPendingOpSalesOrders()
        {
            _PendingOpSalesOrders.Clear();
        }

        public IEnumerable<OpSalesOrder> GetPendingOpSalesOrders()
        {
            // Returns the dictionary's live Values view, not a copy. Adding or removing pending
            // orders while a caller enumerates it makes that enumeration throw
            // InvalidOperationException.
            return _PendingOpSalesOrders.Values;
        }

        public Task<ApiResult<List<SalesOrder>>> GetSalesOrdersApiAsync(string cashDrawerCode, string reportNumber)
        {
            // Builds a filter with only the drawer code and report number set; every other filter
            // field keeps the SalesOrderFilter default.
            SalesOrderFilter filter = new SalesOrderFilter()
            {
                CashDrawerCode = cashDrawerCode,
                ReportNumber = reportNumber
            };

            return GetSalesOrdersApiAsync(filter);
        }

        public Task<ApiResult<List<SalesOrder>>> GetSalesOrdersApiAsync(SalesOrderFilter filter)
        {
            // Passes the filter straight to the api service. Neither this nor the other read-only
            // queries below add or remove a pending order.
            return _ApiService.GetSalesOrdersApiAsync(filter);
        }

        /// <summary>
        /// Fetches closed sales orders using a structured filter.
        /// </summary>
        public Task<ApiResult<List<SalesOrder>>> GetClosedSalesOrdersAsync(ClosedSalesOrderFilter filter)
        {
            return _ApiService.GetClosedSalesOrdersApiAsync(filter);
        }

        /// <summary>
        /// Fetches the archived sales orders matching the filter.
        /// </summary>
        public Task<ApiResult<List<SalesOrder>>> GetArchivedSalesOrdersApiAsync(SalesOrderFilter filter)
        {
            return _ApiService.GetArchivedSalesOrdersApiAsync(filter);
        }

        public Task<ApiResult<List<SalesOrder>>> GetClosedSalesOrdersApiAsync(string posMachineName, DateTime beginDate, DateTime endDate)
        {
            // An empty machine name is sent as null rather than as an empty string. The
            // archived-dates flag is set to false. The query goes through the general sales order
            // endpoint, not the closed-orders endpoint of the api service.
            SalesOrderFilter filter = new SalesOrderFilter()
            {
                ClosedPosMachineName = string.IsNullOrEmpty(posMachineName) ? null : posMachineName,
                BeginDate = beginDate,
                EndDate = endDate,
                FilterByArchivedDates = false
            };

            return GetSalesOrdersApiAsync(filter);
        }

        public Task<ApiResult<List<SalesOrder>>> GetActiveSalesOrdersApiAsync()
        {
            return _ApiService.GetActiveSalesOrdersApiAsync();
        }

        public Task<ApiResult<SalesOrder>> GetSalesOrderApiAsync(Guid salesOrderId)
        {
            return _ApiService.GetSalesOrderApiAsync(salesOrderId);
        }

        public Task<ApiResult<List<SalesOrder>>> GetActiveSalesOrdersForMobileApiAsync()
        {
            // Active orders for the register and for mobile are separate api calls, and neither
            // one fills the pending collection.
            return _ApiService.GetActiveSalesOrdersForMobileApiAsync();
        }

        public async Task<ApiResult<SalesOrderMobileObject>> PostSalesOrderMobileObjectApiAsync(SalesOrderMobileObject salesOrderMobileObject, bool keepInPendingOpSalesOrders = false)
        {
            ApiResult<SalesOrderMobileObject> result = await _ApiService.PostSalesOrderMobileObjectApiAsync(salesOrderMobileObject);

            // keepInPendingOpSalesOrders lets the caller retain the pending
            // OpSalesOrder instead of evicting it after a successful post.
            if (result.IsSuccess && result.Data != null && !keepInPendingOpSalesOrders)
            {
                // Eviction needs both a success and data. A failed result, or one without data,
                // leaves the pending order in place.
                RemoveOpSalesOrder(salesOrderMobileObject.SalesOrder.SalesOrderId);
            }
            return result;
        }

        public Task<ApiResult<SalesOrderMobileActionObject>> PostSalesOrderMobileActionObjectApiAsync(SalesOrderMobileActionObject salesOrderMobileActionObject)
        {
            // Unlike PostSalesOrderMobileObjectApiAsync, the action and closed-report posts never
            // touch the pending collection.
            return _ApiService.PostSalesOrderMobileActionObjectApiAsync(salesOrderMobileActionObject);
        }

        public Task<ApiResult<ClosedReportMobileActionObject>> PostClosedReportMobileActionObjectApiAsync(ClosedReportMobileActionObject closedReportMobileActionObject)
        {
            return _ApiService.PostClosedReportMobileActionObjectApiAsync(closedReportMobileActionObject);
        }

        /// <summary>
        /// Builds an order in memory only: it is not registered as pending and is marked online,
        /// with no guest count and status None. Its create machine name is a fixed literal rather
        /// than a value from the machine service. Indexing BusinessEntities[0] throws when the
        /// config holds no business entity.
        /// </summary>
        public SalesOrder CreateSalesOrder(SalesType salesType, string salesOrderName)
        {
            SalesOrder salesOrder = new SalesOrder()
            {
                BeginEditDate = _ConfigDataStore.Context.ServerDateTimeNow,
                BusinessEntityBrimeraCode = _ConfigDataStore.GetConfigObject().BusinessEntities[0].BrimeraCode,
                CreateDate = _ConfigDataStore.Context.ServerDateTimeNow,
                CreatePosMachineName = "BORNE",
                CreateUserLogin = _UserService.GetCurrentUserLogin(),
                DataOrigin = "IN",
                LevelMode = (int)salesType.LevelMode,
                EditPosMachineName = _PosMachineService.GetCurrentPosMachineName(),
                EditUserLogin = _UserService.GetCurrentUserLogin(),
                GuestCount = null,
                IsOffline = false,
                IsProductGuestCount = (salesType.GuestCountBehaviour == GuestCountBehaviour.AUTO.Id),
                IsWoTax = false,
                ModifiedDate = _ConfigDataStore.Context.ServerDateTimeNow,
                Name = salesOrderName,
                SalesLocationItemId = null,
                SalesOrderId = Guid.NewGuid(),
                SalesTypeName = salesType.Name,
                SalesTypeCode = salesType.Code,
                Status = ESalesStatus.None,
                SalesOrderType = "Vente",
                xModifiedDate = _ConfigDataStore.Context.ServerDateTimeNow,
            };

            return salesOrder;
        }

        public SalesOrder NewSalesOrderOffline(SalesType salesType, string ownerUser, int? guestCount, SalesLocationItem salesLocationItem, string salesOrderName)
        {
            // Status becomes GuestOpened only for a non-null, non-zero guest count: 4 gives
            // GuestOpened, while null or 0 gives None. SalesLocationItemId is null when no
            // location item is given.
            SalesOrder salesOrder = new SalesOrder
            {
                BeginEditDate = _ConfigDataStore.Context.ServerDateTimeNow,
                BusinessEntityBrimeraCode = _ConfigDataStore.Context.BusinessEntityBrimeraCode,
                CreateDate = _ConfigDataStore.Context.ServerDateTimeNow,
                CreatePosMachineName = _PosMachineService.GetCurrentPosMachineName(),
                CreateUserLogin = ownerUser,
                DataOrigin = "IN",
                LevelMode = (int)salesType.LevelMode,
                EditPosMachineName = _PosMachineService.GetCurrentPosMachineName(),
                EditUserLogin = _UserService.GetCurrentUserLogin(),
                GuestCount = guestCount,
                IsOffline = true,
                IsProductGuestCount = (salesType.GuestCountBehaviour == GuestCountBehaviour.AUTO.Id),
                IsWoTax = false,
                ModifiedDate = _ConfigDataStore.Context.ServerDateTimeNow,
                Name = salesOrderName,
                SalesLocationItemId = salesLocationItem == null ? null : salesLocationItem.SalesLocationItemId,
                SalesOrderId = Guid.NewGuid(),
                SalesTypeName = salesType.Name,
                SalesTypeCode = salesType.Code,
                Status = (guestCount != null && guestCount != 0) ? ESalesStatus.GuestOpened : ESalesStatus.None,
                SalesOrderType = "Vente",
                xModifiedDate = _ConfigDataStore.Context.ServerDateTimeNow,
            };
            SalesOrderMobileObject salesOrderMobileObject = new SalesOrderMobileObject()
            {
                SalesOrder = salesOrder
            };
            // Registers the order as pending with MergeMode New. That mode later makes
            // ChangeEditUserApiAsync and ChangeCreateUserApiAsync change only the local copy. The
            // id was just generated, so this adds a new entry.
            this.AddOpSalesOrder(salesOrderMobileObject, EMergeMode.New);

            return salesOrder;
        }

        public void CheckSalesOrderStatusForEdit(SalesOrder salesOrder)
        {
            // Guard for callers before editing. A Closed or Canceled order raises
            // InvalidOperationException; any other status returns without effect.
            if (salesOrder.Status == ESalesStatus.Closed || salesOrder.Status == ESalesStatus.Canceled)
            {
                throw new InvalidOperationException("Le document est clôturé");
            }
        }

        /// <summary>
        /// The calculations are done offline so that even in Client Mobile the calculated result is as expected.
        /// Furthermore, other changes offline only (scanned barcode, qty modified etc.) are also taking into account.
        /// A computation could be done in the backend (when needed to be perfectly coherent).
        /// </summary>
        /// <param name="salesOrderDetails"></param>
        /// <param name="subTotal"></param>
        /// <param name="totalDue"></param>
        /// <param name="totalDueWoTax"></param>
        /// <param name="taxAmount"></param>
        private static void ComputeSumOffline(IEnumerable<SalesOrderDetail> salesOrderDetails, ref decimal subTotal, ref decimal totalDue, ref decimal totalDueWoTax, ref decimal taxAmount, ref double salesOrderDetailCount, ref double salesOrderDetailCountToSend, ref double productGuestCount, ref int nextLevelToRequest, ref int maxLevel, ref decimal totalOffSales)
        {
            // A null list, such as a container without children, adds nothing to any accumulator.
            if (salesOrderDetails == null)
            {
                return;
            }

            // All results are carried in the ref parameters, so the recursive calls below add to
            // the same totals as the top-level call.
            foreach (var salesOrderDetail in salesOrderDetails)
            {
                // Unsent details (SendStatus 0) feed the to-send count. Quantities are taken as
                // absolute values, so a line of -2 adds 2, just like a line of 2.
                if (salesOrderDetail.SendStatus == 0)
                {
                    // A child counts only when it is a set-element or package-element detail; any
                    // other child adds nothing to the to-send count.
                    if (salesOrderDetail.ParentSalesOrderDetailId != null)
                    {
                        // Si produit détail d'un set ou d'un forfait
                        if (SalesOrderDetail.ItemsCountHasSetElementDetailFlag(salesOrderDetail.ItemsCount)
                            || SalesOrderDetail.ItemsCountHasPackageElementDetailFlag(salesOrderDetail.ItemsCount))
                        {
                            salesOrderDetailCountToSend += Math.Abs(salesOrderDetail.Qty);
                        }
                    }
                    else if (!SalesOrderDetail.ItemsCountHasSetFlag(salesOrderDetail.ItemsCount)
                            && !SalesOrderDetail.ItemsCountHasSpecialOfferSetFlag(salesOrderDetail.ItemsCount)
                            && !SalesOrderDetail.ItemsCountHasPackageFlag(salesOrderDetail.ItemsCount)
                            && !SalesOrderDetail.ItemsCountHasSPSetFlag(salesOrderDetail.ItemsCount)
                            && !SalesOrderDetail.ItemsCountHasDiscountVoucherFlag(salesOrderDetail.ItemsCount))
                    {
                        // A top-level detail counts only when it is not a set, special offer set,
                        // package or SP set container and not a discount voucher. A container's
                        // unsent set-element or package-element children are counted instead, when
                        // the recursion below reaches them.
                        salesOrderDetailCountToSend += Math.Abs(salesOrderDetail.Qty);
                    }
                }
                // Details already sent (SendStatus 1) lower nextLevelToRequest to the smallest
                // level found among plain items; containers, composition elements and side dishes
                // are ignored. Example: sent plain items at levels 3 and 2, starting from 99,
                // leave it at 2.
                if (salesOrderDetail.SendStatus == 1)
                {
                    if (!SalesOrderDetail.ItemsCountHasSetFlag(salesOrderDetail.ItemsCount)
                        && !SalesOrderDetail.ItemsCountHasSpecialOfferSetFlag(salesOrderDetail.ItemsCount)
                        && !SalesOrderDetail.ItemsCountHasPackageFlag(salesOrderDetail.ItemsCount)
                        && !SalesOrderDetail.ItemsCountHasSPSetFlag(salesOrderDetail.ItemsCount)
                        && !SalesOrderDetail.ItemsCountHasCompoElementDetailFlag(salesOrderDetail.ItemsCount)
                        && !SalesOrderDetail.ItemsCountHasSideDishDetailFlag(salesOrderDetail.ItemsCount)
                        && salesOrderDetail.Level < nextLevelToRequest)
                    {
                        nextLevelToRequest = salesOrderDetail.Level;
                    }
                }
                // maxLevel is raised by every detail the loop visits, cancelled or not, at any
                // depth the recursion reaches.
                if (salesOrderDetail.Level > maxLevel)
                {
                    maxLevel = salesOrderDetail.Level;
                }
                // Cancelled details add nothing to amounts, counts or guest value. Their children
                // are never visited, so a cancelled container removes its whole subtree from every
                // accumulator below.
                if (!salesOrderDetail.IsCancelled)
                {
                    //le offert n'est jamais à zéro, il contient la note réelle gérée par la campagne
                    if (SalesOrderDetail.xFlagsGetOffSales(salesOrderDetail.xFlags))
                    {
                        // An off-sales line adds its TotalDue to totalOffSales and, below, to
                        // totalDue as well.
                        totalOffSales += salesOrderDetail.TotalDue;
                    }

                    // The line's own amounts are added for every non-cancelled detail, containers
                    // included, before its children are visited.
                    subTotal += salesOrderDetail.SubTotal;
                    totalDue += salesOrderDetail.TotalDue;
                    totalDueWoTax += salesOrderDetail.TotalDueWoTax;
                    taxAmount += salesOrderDetail.TaxAmount;

                    if (SalesOrderDetail.ItemsCountHasSetFlag(salesOrderDetail.ItemsCount)
                        || SalesOrderDetail.ItemsCountHasSpecialOfferSetFlag(salesOrderDetail.ItemsCount)
                        || SalesOrderDetail.ItemsCountHasSPSetFlag(salesOrderDetail.ItemsCount)
                        || SalesOrderDetail.ItemsCountHasPackageFlag(salesOrderDetail.ItemsCount)
                        || SalesOrderDetail.ItemsCountHasCompoFlag(salesOrderDetail.ItemsCount)
                        || SalesOrderDetail.ItemsCountHasContainsDetailsFlag(salesOrderDetail.ItemsCount)
                        )
                    {
                        // Seul le forfait est compté, mais seulement s'il contient des détail à son prix.
                        if (SalesOrderDetail.ItemsCountHasPackageFlag(salesOrderDetail.ItemsCount)
                            && salesOrderDetail.UnitPrice != 0m)
                        {
                            salesOrderDetailCount += salesOrderDetail.Qty;
                        }

                        // Recurses into the container's children with the same accumulators. The
                        // container's own quantity is not counted, except for a priced package
                        // above.
                        ComputeSumOffline(salesOrderDetail.SalesOrderDetails, ref subTotal, ref totalDue, ref totalDueWoTax, ref taxAmount, ref salesOrderDetailCount, ref salesOrderDetailCountToSend
                            , ref productGuestCount, ref nextLevelToRequest, ref maxLevel, ref totalOffSales);
                    }
                    else if (SalesOrderDetail.ItemsCountHasPackageElementDetailFlag(salesOrderDetail.ItemsCount))
                    {
                        // Pour les détails d'un forfait : on ne compte que ceux avec un prix (pas d'accompagnements gratuits)
                        if (salesOrderDetail.UnitPrice != 0m)
                        {
                            salesOrderDetailCount += salesOrderDetail.Qty;
                        }
                    }
                    else
                    {
                        // Any other non-cancelled line counts by its signed quantity, so a line of
                        // -1 lowers the count, unlike the to-send count.
                        salesOrderDetailCount += salesOrderDetail.Qty;
                    }

                    // Guest value accumulates as unit value times quantity; for example 0.5 per
                    // unit on 3 units adds 1.5. RefreshPropertiesOffline floors the total.
                    productGuestCount += (salesOrderDetail.UnitGuestValue * salesOrderDetail.Qty);
                }
            }
        }

        /// <summary>
        /// Recomputes the order's totals, counts, levels and guest count from its pending details
        /// and writes them onto the SalesOrder. SalesOrderDetails must be non-null, which
        /// AddOpSalesOrder ensures.
        /// </summary>
        public void RefreshPropertiesOffline(OpSalesOrder opSalesOrder)
        {
            decimal subTotal = 0m;
            decimal totalDue = 0m;
            decimal totalDueWoTax = 0m;
            decimal taxAmount = 0m;
            double salesOrderDetailCount = 0;
            double salesOrderDetailCountToSend = 0;
            decimal totalOffSales = 0m;

            double productGuestCount = 0;
            // 99 works as a not-found value: if no sent plain item has a lower level,
            // NextLevelToSend ends up null.
            int nextLevelToRequest = 99;  // Max Level visible
            // Seeding with the current LevelCount means the count can only grow here; it never
            // shrinks when higher-level lines are removed.
            int maxLevel = opSalesOrder.SalesOrder.LevelCount;
            ComputeSumOffline(opSalesOrder.SalesOrderDetails.Values, ref subTotal, ref totalDue, ref totalDueWoTax, ref taxAmount, ref salesOrderDetailCount, ref salesOrderDetailCountToSend, ref productGuestCount, ref nextLevelToRequest, ref maxLevel, ref totalOffSales);
            // Because of the seed above, this is true exactly when some detail had a level above
            // the stored count.
            if (maxLevel > opSalesOrder.SalesOrder.LevelCount)
            {
                opSalesOrder.SalesOrder.LevelCount = maxLevel;
            }

            // On n'incrémente pas le nb de couverts s'ils sont gérés manuellement
            // Il se fera côté serveur !!
            if (opSalesOrder.SalesOrder.IsProductGuestCount)
            {
                // Example: a product guest value of 2.5 gives GuestCount 2. A negative sum floors
                // away from zero, so -0.5 gives -1.
                opSalesOrder.SalesOrder.GuestCount = (int)Math.Floor(productGuestCount);
            }

            opSalesOrder.SalesOrder.SubTotal = subTotal;
            opSalesOrder.SalesOrder.TotalDue = totalDue;
            opSalesOrder.SalesOrder.TotalDueWoTax = totalDueWoTax;
            opSalesOrder.SalesOrder.TaxAmount = taxAmount;
            opSalesOrder.SalesOrder.SalesOrderDetailCount = salesOrderDetailCount;
            opSalesOrder.SalesOrder.SalesOrderDetailCountToSend = salesOrderDetailCountToSend;
            // Set counts are not recomputed offline: they keep the order's current values, and a
            // missing one becomes 0.
            opSalesOrder.SalesOrder.SetCompletedCount ??= 0;
            opSalesOrder.SalesOrder.SetCount ??= 0;
            opSalesOrder.SalesOrder.TotalOffSales = totalOffSales;
            opSalesOrder.SalesOrder.NextLevelToSend = nextLevelToRequest;
            // Only the sentinel maps to null; any real level, including 0, is kept.
            if (nextLevelToRequest == 99)
            {
                opSalesOrder.SalesOrder.NextLevelToSend = null;
            }
            else
            {
                opSalesOrder.SalesOrder.NextLevelToSend = nextLevelToRequest;
            }
            // Both modification dates take the same server time value, so they match exactly.
            opSalesOrder.SalesOrder.ModifiedDate = _ConfigDataStore.Context.ServerDateTimeNow;
            opSalesOrder.SalesOrder.xModifiedDate = opSalesOrder.SalesOrder.ModifiedDate;
        }

        /// <summary>
        /// The edit user and machine are written onto the caller's SalesOrder before the request,
        /// so they stay changed even when the call fails. On success the returned mobile object,
        /// not the passed order, becomes the pending entry and replaces any entry for that id.
        /// </summary>
        public async Task<ApiResult<SalesOrderMobileObject>> BeginEditSalesOrderApiAsync(SalesOrder salesOrder, EMergeMode mergeMode, string editUserLogin, string editPosMachineName)
        {
            salesOrder.EditUserLogin = editUserLogin;
            salesOrder.EditPosMachineName = editPosMachineName;

            ApiResult<SalesOrderMobileObject> apiResult = await _ApiService.BeginEditSalesOrderApiAsync(salesOrder);
            if (apiResult.IsSuccess && apiResult.Data != null)
            {
                AddOpSalesOrder(apiResult.Data, mergeMode);
            }

            return apiResult;
        }

        public Task<ApiResult<SalesOrderMobileSplitObject>> PostSalesOrderMobileSplitObjectApiAsync(SalesOrderMobileSplitObject salesOrderMobileSplitObject)
        {
            return _ApiService.PostSalesOrderMobileSplitObjectApiAsync(salesOrderMobileSplitObject);
        }

        public async Task<ApiResult<ChangeSalesOrderUserResult>> ChangeEditUserApiAsync(OpSalesOrder opSalesOrder, string editUserLogin)
        {
            SalesOrder salesOrder = opSalesOrder.SalesOrder;
            // An order still in MergeMode New is changed locally only, and the method returns null
            // instead of an ApiResult. Callers must test for null before reading IsSuccess.
            if (opSalesOrder.MergeMode == EMergeMode.New)
            {
                salesOrder.EditUserLogin = editUserLogin;
                return null;
            }
            else
            {
                // For an existing order the server is asked first. The local edit login changes
                // only on success, and AffectedUserLogin is copied only when the result also
                // carries a sales order.
                ApiResult<ChangeSalesOrderUserResult> apiResult = await _ApiService.ChangeSalesOrderUserAsync(NewChangeSalesOrderUserRequest(salesOrder.SalesOrderId, false, editUserLogin));
                if (apiResult.IsSuccess)
                {
                    salesOrder.EditUserLogin = editUserLogin;
                    if (apiResult.Data?.SalesOrder != null)
                    {
                        salesOrder.AffectedUserLogin = apiResult.Data.SalesOrder.AffectedUserLogin;
                    }
                }

                return apiResult;
            }

        }

        public async Task<ApiResult<ChangeSalesOrderUserResult>> ChangeCreateUserApiAsync(OpSalesOrder opSalesOrder, string createUserLogin)
        {
            SalesOrder salesOrder = opSalesOrder.SalesOrder;
            // Same flow as ChangeEditUserApiAsync but with the owner flag set. A New order again
            // changes locally and returns null, and a server change updates only CreateUserLogin.
            if (opSalesOrder.MergeMode == EMergeMode.New)
            {
                salesOrder.CreateUserLogin = createUserLogin;
                return null;
            }
            else
            {
                ApiResult<ChangeSalesOrderUserResult> apiResult = await _ApiService.ChangeSalesOrderUserAsync(NewChangeSalesOrderUserRequest(salesOrder.SalesOrderId, true, createUserLogin));
                if (apiResult.IsSuccess)
                {
                    salesOrder.CreateUserLogin = createUserLogin;
                }

                return apiResult;
            }
        }

        /// <summary>
        /// Asks the backend whether the "change sales order user" right is granted to the current user.
        /// This call is only to test the right: it sends an empty sales order id and no new user login.
        /// Must be called within a scope where the current user is set.
        /// </summary>
        public Task<ApiResult<ChangeSalesOrderUserResult>> CheckChangeSalesOrderUserRightApiAsync()
        {
            return _ApiService.ChangeSalesOrderUserAsync(NewChangeSalesOrderUserRequest(Guid.Empty, false, null));
        }

        /// <summary>
        /// Every request carries the current user and machine read at call time.
        /// ChangeCreateUserApiAsync passes owner true; the edit-user change and the right check
        /// pass false.
        /// </summary>
        private ChangeSalesOrderUserRequest NewChangeSalesOrderUserRequest(Guid salesOrderId, bool owner, string newUserLogin)
        {
            return new ChangeSalesOrderUserRequest()
            {
                SalesOrderId = salesOrderId,
                Owner = owner,
                NewUserLogin = newUserLogin,
                UserLogin = _UserService.GetCurrentUserLogin(),
                PosMachineName = _PosMachineService.GetCurrentPosMachineName()
            };
        }

        public async Task<ApiResult<SalesOrderMobileObject>> EndEditSalesOrderApiAsync(SalesOrder salesOrder)
        {
            ApiResult<SalesOrderMobileObject> apiResult = await _ApiService.EndEditSalesOrderApiAsync(salesOrder);
            // Any success removes the pending order, even when the result has no data. The post
            // method, by contrast, also needs Data.
            if (apiResult.IsSuccess)
            {
                RemoveOpSalesOrder(salesOrder.SalesOrderId);
            }

            return apiResult;
        }

        public Task<ApiResult<SalesOrderMobileObject>> AbortEditSalesOrderApiAsync(SalesOrderMobileObject salesOrderMobileObject)
        {
            // Leaves the pending collection untouched; the entry stays until RemoveOpSalesOrder or
            // ClearPendingOpSalesOrders is called.
            return _ApiService.AbortEditSalesOrderMobileObjectApiAsync(salesOrderMobileObject);
        }

        public Task<ApiResult<ProductLineResult>> GetProductLinesFromFilterAsync(ProductFilters productFilters)
        {
            // Filtered queries go straight to the api; they neither read nor update the cached
            // catalog.
            return _ApiService.GetProductLinesFromFilterAsync(productFilters);
        }

        /// <summary>
        /// Test-only kill-switch: when non-null and returns true the product-lines
        /// stock read is skipped and GetProductLinesAsync returns null.
        /// Null in production (no-op).
        /// </summary>
        public static Func<bool> StockReadsOff { get; set; }

        /// <summary>
        /// Returns the cached product lines, fetching the full catalog from the api only on first
        /// call or when forced.
        /// </summary>
        public async Task<ProductLineResult> GetProductLinesAsync(bool forceRefresh = false)
        {
            // The switch is static, so one setting affects every instance. When it is on, CheckQty
            // returns null and CheckAllQties returns an empty list.
            if (StockReadsOff?.Invoke() == true)
            {
                return null;
            }

            // A forced refresh while a fetch is already running joins that fetch instead of
            // starting another, so it can return data requested before this call.
            if (forceRefresh || _ProductLineResult == null)
            {
                // Parallel callers share one in-flight fetch instead of firing their own.
                await (_ProductLinesRefreshInFlight ?? (_ProductLinesRefreshInFlight = RefreshProductLinesAsync()));
            }
            // After a failed fetch this returns the previous cache, or null if no fetch has ever
            // succeeded.
            return _ProductLineResult;
        }

        private async Task RefreshProductLinesAsync()
        {
            try
            {
                // An exception from the api call propagates to every caller awaiting the shared
                // task.
                ApiResult<ProductLineResult> apiResult = await _ApiService.GetProductLinesApiAsync();
                // Cache and timestamp are updated together and only on success. After a failure
                // the cache still looks old, so the next recent read fetches again.
                if (apiResult.IsSuccess)
                {
                    _ProductLineResult = apiResult.Data;
                    _ProductLinesFetchedAt = DateTime.UtcNow;
                }
            }
            finally
            {
                // Clearing the shared task in finally lets the next call start a new fetch,
                // whether this one succeeded, failed or threw.
                _ProductLinesRefreshInFlight = null;
            }
        }

        /// <summary>
        /// Returns product lines for availability checks, refetching from the api
        /// when the cache is older than ProductLinesMaxAge.
        /// </summary>
        public Task<ProductLineResult> GetRecentProductLinesAsync()
        {
            // Example: a call 4 seconds after the last successful fetch reuses the cache, and one
            // 6 seconds after refetches. The initial MinValue timestamp makes the first call
            // fetch.
            return GetProductLinesAsync(DateTime.UtcNow - _ProductLinesFetchedAt > ProductLinesMaxAge);
        }

        /// <summary>
        /// For a specific product only (if there is one).
        /// Fails open (returns null) when stock reads are disabled or the catalog
        /// can't be loaded from the api.
        /// </summary>
        public async Task<double?> CheckQty(OpSalesOrder opSalesOrder, Guid specificProductId, double additionalQty, bool forceRefresh = false)
        {
            // The result is the stock, minus what the order already holds, minus additionalQty; a
            // negative value is the shortfall.
            ProductLineResult productLineResult = await GetProductLinesAsync(forceRefresh);
            if (productLineResult != null && productLineResult.ProductLines != null)
            {
                // For a stock-bound product after a forced read, the recent read usually reuses
                // what the forced fetch just stored, because that is within the age limit. It
                // fetches again only when the timestamp is older than the limit, for example after
                // the forced fetch failed.
                if (forceRefresh && productLineResult.ProductLines?.FirstOrDefault(it => it.ProductId == specificProductId)?.IsStockBinding == true)
                {
                    productLineResult = await GetRecentProductLinesAsync();
                }
                ProductLine productLine = productLineResult.ProductLines.FirstOrDefault(it => it.ProductId == specificProductId);

                // Only a stock-bound product has a meaningful quantity.
                if (productLine != null && productLine.IsStockBinding)
                {
                    // A missing stock quantity counts as 0.
                    double productQtyInStock = (double)(productLine.QtyInStock ?? 0m);
                    // Sums the quantities of every matching detail that GetLinearSalesOrderDetails
                    // yields; cancelled lines are not excluded here. Example: stock 10, the order
                    // holds 3 and additionalQty is 2, giving 10 - 3 - 2 = 5.
                    double productQuantity = opSalesOrder.GetLinearSalesOrderDetails().Where(it => it.ProductId == specificProductId).Sum(it => it.Qty);
                    double qtyAvailable = productQtyInStock - productQuantity;

                    return qtyAvailable - additionalQty;
                }
            }
            //Un rupture d'échange ne doit pas empêcher la mise en vente (ex : soucis de synchro entre l'api et la caisse client)
            //( virtual stock manager in the api, no entry in the product lines array of the first load of the client)
            return null;
        }

        /// <summary>
        /// Check product availability for all products in a document (sales order for example).
        /// </summary>
        public async Task<List<NameValueLine>> CheckAllQties(OpSalesOrder opSalesOrder, bool forceRefresh = false)
        {
            // Holds one entry per stock-bound product id, starting at the catalog stock and
            // reduced by each matching detail. An empty list comes back when the catalog is
            // unavailable.
            Dictionary<Guid, NameValueLine> result = new Dictionary<Guid, NameValueLine>();
            ProductLineResult productLineResult = await GetProductLinesAsync(forceRefresh);
            if (productLineResult != null && productLineResult.ProductLines != null)
            {
                foreach (SalesOrderDetail detail in opSalesOrder.GetLinearSalesOrderDetails())
                {
                    // Only stock-bound products are tracked.
                    if (detail.IsStockBinding)
                    {
                        // The first detail of a product creates its entry; later details of the
                        // same product only subtract.
                        if (!result.ContainsKey(detail.ProductId))
                        {
                            ProductLine pl = productLineResult.ProductLines.FirstOrDefault(it => it.ProductId == detail.ProductId);
                            if (pl != null)
                            {
                                NameValueLine productQty = new NameValueLine()
                                {
                                    Name = pl.Name,
                                    Value = pl.QtyInStock ?? 0m
                                };
                                result.Add(pl.ProductId, productQty);
                            }
                            else
                            {
                                // A product missing from the catalog starts at 0 under the
                                // detail's name, so its value ends negative by the ordered
                                // quantity.
                                NameValueLine productQty = new NameValueLine()
                                {
                                    Name = detail.Name,
                                    Value = 0m
                                };
                                result.Add(detail.ProductId, productQty);
                            }
                        }

                        // Example: stock 5 with details of 2 and 1 leaves 2; a negative value
                        // means the order exceeds stock. The test above uses the detail's
                        // IsStockBinding flag, not the catalog's.
                        result[detail.ProductId].Value -= (decimal)detail.Qty;
                    }
                }
            }
            return result.Values.ToList();
        }
        
        public async Task<ApiResult<SalesOrderObjectData>> GetSalesOrderObjectDataAsync(string receiptNumber, int? archiveYear = null, int? archiveMonth = null)
        {
            // Archive year and month default to null and are sent as given.
            SalesOrderObjectDataRequest request = new SalesOrderObjectDataRequest()
            {
                ReceiptNumber = receiptNumber,
                ArchiveYear = archiveYear,
                ArchiveMonth = archiveMonth
            };
            return await _ApiService.GetSalesOrderObjectDataAsync(request);
        }

        /// <summary>
        /// Prints a client receipt by original receipt number.
        /// </summary>
        public async Task<ApiResult<SalesOrderPrintResult>> ClientPrintReceiptAsync(ClientPrintReceiptRequest request)
        {
            return await _ApiService.ClientPrintReceiptAsync(request);
        }

        public async Task<ApiResult<CreateSalesOrderBillResult>> CreateSalesOrderBillAsync(CreateSalesOrderBillRequest request)
        {
            return await _ApiService.CreateSalesOrderBillAsync(request);
        }

        /// <summary>
        /// From here on, methods pass requests unchanged to the api service and keep no local
        /// state. The pending orders and the product-lines cache are not touched, even by gestures
        /// that change a sales order on the server.
        /// </summary>
        public Task<ApiResult<IssueBillResult>> IssueBillAsync(IssueBillRequest request)
        {
            return _ApiService.IssueBillAsync(request);
        }

        public Task<ApiResult<OpenCustomerOrderListItem[]>> GetOpenCustomerOrdersAsync(OpenCustomerOrderFilter filter)
        {
            return _ApiService.GetOpenCustomerOrdersAsync(filter);
        }

        public Task<ApiResult<OpenCustomerOrderBatchResult>> RunOpenCustomerOrderBatchAsync(OpenCustomerOrderBatchRequest request)
        {
            return _ApiService.RunOpenCustomerOrderBatchAsync(request);
        }

        public Task<ApiResult<AdvanceOnOrderSalesOrderResult>> CreateDepositAsync(CreateDepositRequest request)
        {
            return _ApiService.CreateDepositAsync(request);
        }

        public Task<ApiResult<SalesOrderTimelineResult>> GetSalesOrderTimelineAsync(Guid salesOrderId, int? archiveYear = null, int? archiveMonth = null)
        {
            return _ApiService.GetSalesOrderTimelineAsync(salesOrderId, archiveYear, archiveMonth);
        }

        public Task<ApiResult<AdvanceInvoice[]>> GetAdvanceInvoicesAsync(Guid salesOrderId)
        {
            return _ApiService.GetAdvanceInvoicesAsync(salesOrderId);
        }

        public Task<ApiResult<BillOutputResult>> OutputBillAsync(BillOutputRequest request)
        {
            return _ApiService.OutputBillAsync(request);
        }

        public Task<ApiResult<ReceiptDeliverResult>> DeliverReceiptAsync(ReceiptDeliverRequest request)
        {
            return _ApiService.DeliverReceiptAsync(request);
        }

        public Task<ApiResult<PrepareOrderPaymentResult>> PrepareCustomerOrderPaymentAsync(PrepareOrderPaymentRequest request)
        {
            return _ApiService.PrepareCustomerOrderPaymentAsync(request);
        }

        public Task<ApiResult<CustomerOrderCancellationPlan>> GetCustomerOrderCancellationPlanAsync(CustomerOrderCancellationPlanRequest request)
        {
            return _ApiService.GetCustomerOrderCancellationPlanAsync(request);
        }

        public Task<ApiResult<CustomerOrderCancellationResult>> RefundDepositsAndCancelAsync(RefundDepositsAndCancelRequest request)
        {
            return _ApiService.RefundDepositsAndCancelAsync(request);
        }

        public Task<ApiResult<CustomerOrderCancellationResult>> KeepDepositsAndCancelAsync(KeepDepositsAndCancelRequest request)
        {
            return _ApiService.KeepDepositsAndCancelAsync(request);
        }

        public Task<ApiResult<CancellationPlan>> GetCancellationPlanAsync(CancellationPlanRequest request)
        {
            return _ApiService.GetCancellationPlanAsync(request);
        }

        public Task<ApiResult<CreateNegativeSalesOrderResult>> CreateNegativeSalesOrderAsync(CreateNegativeSalesOrderRequest request)
        {
            return _ApiService.CreateNegativeSalesOrderAsync(request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> UpdateSalesOrderInformationAsync(UpdateSalesOrderInformationRequest request)
        {
            return _ApiService.UpdateSalesOrderInformationAsync(request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> ChangeSalesOrderCustomerAsync(ChangeSalesOrderCustomerRequest request)
        {
            return _ApiService.ChangeSalesOrderCustomerAsync(request);
        }

        public Task<ApiResult<bool>> FreeSalesLocationItemsAsync()
        {
            return _ApiService.FreeSalesLocationItemsAsync();
        }

        public Task<ApiResult<SalesOrder>> TransferLimToTableAsync(LimToTableRequest request)
        {
            // Returns the updated SalesOrder from the server; any pending entry for that order is
            // not replaced with it.
            return _ApiService.TransferLimToTableAsync(request);
        }

        public Task<ApiResult<SalesOrder>> ReOrderSalesOrderAsync(ReOrderSalesOrderRequest request)
        {
            return _ApiService.ReOrderSalesOrderAsync(request);
        }

        public Task<ApiResult<SalesOrder[]>> GetCartRequestsAsync(CartFilter filter)
        {
            return _ApiService.GetCartRequestsAsync(filter);
        }

        public Task<ApiResult<Brimera.Dtos.CartDocumentResult>> RefuseCartAsync(Brimera.Dtos.CartInfoTransaction transaction)
        {
            return _ApiService.RefuseCartAsync(transaction);
        }

        public Task<ApiResult<Brimera.Dtos.CartDocumentResult>> RestoreCartAsync(Brimera.Dtos.CartInfoTransaction transaction)
        {
            return _ApiService.RestoreCartAsync(transaction);
        }

        public Task<ApiResult<SalesOrderMobileObject>> AcceptCartAsync(Brimera.Dtos.CartInfoTransaction transaction)
        {
            // Unlike BeginEditSalesOrderApiAsync, the returned mobile object is not added to the
            // pending orders.
            return _ApiService.AcceptCartAsync(transaction);
        }

        public Task<ApiResult<CancelSalesOrderResult>> CancelSalesOrderAsync(CancelSalesOrderRequest request)
        {
            // Cancelling on the server leaves any pending entry for the order in place until
            // RemoveOpSalesOrder is called.
            return _ApiService.CancelSalesOrderAsync(request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> SetSalesOrderDiscountAsync(SetSalesOrderDiscountRequest request)
        {
            return _ApiService.SetSalesOrderDiscountAsync(request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> FreeSalesOrderAsync(FreeSalesOrderRequest request)
        {
            return _ApiService.FreeSalesOrderAsync(request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> DeclareLostAsync(DeclareLostRequest request)
        {
            return _ApiService.DeclareLostAsync(request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> ReturnProductAsync(ReturnProductRequest request)
        {
            return _ApiService.ReturnProductAsync(request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> ChangeSalesTypeAsync(ChangeSalesTypeRequest request)
        {
            return _ApiService.ChangeSalesTypeAsync(request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> TransformSalesOrderAsync(TransformSalesOrderRequest request)
        {
            return _ApiService.TransformSalesOrderAsync(request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> TransformToCustomerOrderAsync(TransformToCustomerOrderRequest request)
        {
            return _ApiService.TransformToCustomerOrderAsync(request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> ComputeOffersAsync(ComputeOffersRequest request)
        {
            // Offer computation runs on the server. Its result does not change the local totals,
            // which stay as RefreshPropertiesOffline last computed them until it is called again.
            return _ApiService.ComputeOffersAsync(request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> CancelOffersAsync(CancelOffersRequest request)
        {
            return _ApiService.CancelOffersAsync(request);
        }

        public Task<ApiResult<PrintLostResult>> PrintLostAsync(PrintLostRequest request)
        {
            return _ApiService.PrintLostAsync(request);
        }

        public Task<ApiResult<PrintCreditNoteResult>> PrintCreditNoteAsync(PrintCreditNoteRequest request)
        {
            return _ApiService.PrintCreditNoteAsync(request);
        }

        /// <summary>
        /// Cash-automate control through the api: status, start, poll and cancel of an operation.
        /// </summary>
        public Task<ApiResult<Brimera.Objects.Api.Universal.Payloads.CashAutomateStatus>> GetCashAutomateStatusAsync()
        {
            return _ApiService.GetCashAutomateStatusAsync();
        }

        public Task<ApiResult<Brimera.Objects.Api.Universal.Payloads.CashAutomateOperation>> StartCashAutomateAsync(Brimera.Objects.Api.Universal.Payloads.CashAutomateStartRequest request)
        {
            return _ApiService.StartCashAutomateAsync(request);
        }

        public Task<ApiResult<Brimera.Objects.Api.Universal.Payloads.CashAutomateOperation>> PollCashAutomateAsync(string operationId)
        {
            // Takes the operation id as a plain string and asks once per call, so any repeated
            // polling is up to the caller.
            return _ApiService.PollCashAutomateAsync(operationId);
        }

        public Task<ApiResult<Brimera.Objects.Api.Universal.Payloads.CashAutomateOperation>> CancelCashAutomateAsync(string operationId)
        {
            return _ApiService.CancelCashAutomateAsync(operationId);
        }

        /// <summary>
        /// Status of the link to a property-management system (PMS).
        /// </summary>
        public Task<ApiResult<Brimera.Objects.PmsStatus>> GetPmsStatusAsync()
        {
            return _ApiService.GetPmsStatusAsync();
        }

        /// <summary>
        /// Apaleo reservations.
        /// </summary>
        public Task<ApiResult<Brimera.Objects.ApaleoReservationsResult>> GetApaleoReservationsAsync()
        {
            return _ApiService.GetApaleoReservationsAsync();
        }

        /// <summary>
        /// Transfers one sales order to the PMS (Apaleo).
        /// </summary>
        public Task<ApiResult<Brimera.Objects.ApaleoTransferResult>> TransferSalesOrderToApaleoAsync(Brimera.Objects.ApaleoTransferRequest request)
        {
            return _ApiService.TransferSalesOrderToApaleoAsync(request);
        }

        /// <summary>
        /// GéHo invoices.
        /// </summary>
        public Task<ApiResult<Brimera.Objects.GeHoInvoicesResult>> GetGeHoInvoicesAsync()
        {
            return _ApiService.GetGeHoInvoicesAsync();
        }

        /// <summary>
        /// Transfers a sales order to GéHo. Reuses the apaleo transfer outcome.
        /// </summary>
        public Task<ApiResult<Brimera.Objects.ApaleoTransferResult>> TransferSalesOrderToGeHoAsync(Brimera.Objects.GeHoTransferRequest request)
        {
            return _ApiService.TransferSalesOrderToGeHoAsync(request);
        }

        /// <summary>
        /// Creates a sales order proof through the api.
        /// </summary>
        public async Task<ApiResult<CreateSalesOrderProofResult>> CreateSalesOrderProofAsync(CreateSalesOrderProofRequest request)
        {
            // Awaits rather than returning the api task, so an exception thrown synchronously by
            // the api service is captured in the returned task instead of escaping the call.
            return await _ApiService.CreateSalesOrderProofAsync(request);
        }
    }
}
