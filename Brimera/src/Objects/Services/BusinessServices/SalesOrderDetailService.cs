/*
 * Builds and edits the lines of a sales order held in an OpSalesOrder, whose SalesOrderDetails
 * dictionary holds top-level lines by id, while child lines (set elements, compositions, side
 * dishes, package elements, tax parts) live in each line's SalesOrderDetails array. Adding a
 * product either raises the quantity of the latest matching line or builds a new line whose kind,
 * level and tax come from the product, then attaches package elements and tax-part children.
 * Quantity and content changes on lines past NotGenerated status, or already sent, add new lines
 * (a delta line, or a negative mirror plus a fresh copy) instead of rewriting the line in place.
 * Server-side edits go through ApplyServerEditAsync, which writes the returned lines into the
 * dictionary. Mutating methods recompute a line's totals with RefreshProperties and the order's
 * with _SalesOrderService.RefreshPropertiesOffline, and several clear NextLevelToSend.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects;
using Brimera.Objects.Extensions;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.BusinessServices
{
    /// <summary>
    /// Keeps no order state of its own: each method works on the OpSalesOrder or the lines passed
    /// in, and the readonly fields are only the services it calls for products, taxes, users,
    /// configuration and the server API.
    /// </summary>
    public class SalesOrderDetailService
    {
        /// <summary>
        /// Supplies ServerDateTimeNow, which stamps the dates written here, and the config object
        /// read for sales types and for the version check in ChangeQtySalesOrderDetailOffline.
        /// </summary>
        private readonly ConfigDataStore _ConfigDataStore;
        /// <summary>
        /// Used to read a whole order's lines and to send each server-side edit, whose results
        /// ApplyServerEditAsync merges back into the local order.
        /// </summary>
        private readonly SalesOrderDetailApiService _ApiService;
        private readonly ProductService _ProductService;
        private readonly ProductSetService _ProductSetService;
        /// <summary>
        /// Receives the order-level refresh after most edits, and supplies the edit-status check
        /// used by FreeSalesOrderDetail and the pending orders summed by GetNewQtyInMemory.
        /// </summary>
        private readonly SalesOrderService _SalesOrderService;
        private readonly UserService _UserService;
        private readonly PosMachineService _PosMachineService;
        private readonly TaxService _TaxService;
        private readonly ProductItemService _ProductItemService;
        private readonly SalesTypeService _SalesTypeService;
        private readonly ProductPageService _ProductPageService;
        private readonly SystemConfigurationStateService _SystemConfigurationStateService;

        /// <summary>
        /// Only stores the injected services; the parameter order differs from the field order, so
        /// each one is assigned by name.
        /// </summary>
        public SalesOrderDetailService(
            ConfigDataStore configDataStore,
            SalesOrderDetailApiService apiService,
            ProductService productService,
            UserService userService,
            SalesOrderService salesOrderService,
            SystemConfigurationStateService systemConfigurationStateService,
            PosMachineService posMachineService,
            ProductItemService productItemService,
            TaxService taxService,
            ProductPageService productPageService,
            SalesTypeService salesTypeService,
            ProductSetService productSetService
            )
        {
            _ConfigDataStore = configDataStore;
            _ApiService = apiService;
            _ProductService = productService;
            _UserService = userService;
            _SalesOrderService = salesOrderService;
            _SystemConfigurationStateService = systemConfigurationStateService;
            _PosMachineService = posMachineService;
            _ProductItemService = productItemService;
            _TaxService = taxService;
            _ProductPageService = productPageService;
            _SalesTypeService = salesTypeService;
            _ProductSetService = productSetService;
        }

        /// <summary>
        /// Passes the call straight to the API service; nothing in any local OpSalesOrder is read
        /// or updated here.
        /// </summary>
        public Task<ApiResult<List<SalesOrderDetail>>> GetSalesOrderDetailsAsync(Guid salesOrderId, System.Threading.CancellationToken cancellationToken = default)
        {
            return _ApiService.GetSalesOrderDetailsApiAsync(salesOrderId, cancellationToken);
        }

        /// <summary>
        /// Builds a detached line for the given product: no SalesOrderId or parent is set and it is
        /// not added to any order. Returns null when the product lookup fails. The tax rate falls
        /// back to 0.1 when the product has none, and the entered price goes through
        /// SalesOrderDetailRules.UnitPrice. For example Qty 2 at 5.00 with rate 0.1 and IsWoTax
        /// false gives SubTotal 10.00, TaxAmount 10 × 0.1 / 1.1 ≈ 0.909 and TotalDueWoTax ≈ 9.091.
        /// </summary>
        public SalesOrderDetail CreateSalesOrderDetail(AddSalesOrderDetailInfo AddSalesOrderDetailInfo)
        {
            var product = _ProductService.GetProduct(AddSalesOrderDetailInfo.ProductId);
            if (product != null)
            {

                // Unlike lines added to an order, which take the order's EditUserLogin, this
                // detached line records the current user.
                var salesOrderDetail = new SalesOrderDetail()
                {
                    SalesOrderDetailId = Guid.NewGuid(),
                    ProductId = product.ProductId,
                    Name = product.Name,
                    OrderUserLogin = _UserService.GetCurrentUserLogin(),
                    UnitPrice = SalesOrderDetailRules.UnitPrice(AddSalesOrderDetailInfo.UnitPrice),
                    TaxRate = product.TaxRate ?? 0.1,
                    Qty = AddSalesOrderDetailInfo.Qty
                };
                // One chained assignment gives OrderDate, ModifiedDate, xModifiedDate and
                // CreateDate the same server time; RefreshPropertiesOffline restamps the two
                // modified dates just after.
                salesOrderDetail.OrderDate = salesOrderDetail.ModifiedDate = salesOrderDetail.xModifiedDate = salesOrderDetail.CreateDate = _ConfigDataStore.Context.ServerDateTimeNow;

                RefreshPropertiesOffline(salesOrderDetail);
                return salesOrderDetail;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sets or toggles IsFree on a line and, when recursive, on each line below it, then zeroes
        /// or recomputes its totals. With isFree null each line flips its own value, so a parent at
        /// false with a child at true ends with the parent true and the child false; passing a
        /// value makes the whole subtree agree. Children are refreshed before the parent, the edit
        /// check runs once per line visited, and the order totals are not refreshed here.
        /// </summary>
        public SalesOrderDetail FreeSalesOrderDetail(SalesOrderDetail salesOrderDetail, SalesOrder salesOrder, bool recursive, bool? isFree = null)
        {
            // Checked before any field changes, so the line is untouched if this call throws.
            _SalesOrderService.CheckSalesOrderStatusForEdit(salesOrder);
            salesOrderDetail.IsFree = isFree ?? !salesOrderDetail.IsFree;
            // Marking the line customized also keeps CanAddOnLastSalesOrderDetail from merging
            // later adds into it.
            salesOrderDetail.IsCustomized = true;

            if (recursive && salesOrderDetail.SalesOrderDetails != null)
            {
                // Each child receives the same isFree argument, so a null keeps toggling per line
                // instead of copying the parent's new value.
                foreach (var sodSon in salesOrderDetail.SalesOrderDetails)
                {
                    FreeSalesOrderDetail(sodSon, salesOrder, recursive, isFree);
                }
            }

            RefreshProperties(salesOrderDetail);
            return salesOrderDetail;
        }

        /// <summary>
        /// Recomputes the line's own totals from Qty, UnitPrice, DiscountValue and TaxRate;
        /// children are not summed. Free lines get all four totals at zero. Otherwise the discount
        /// is added to SubTotal, so a reduction has to be held as a negative DiscountValue.
        /// Tax-inclusive example: SubTotal 11.00 at rate 0.1 gives TaxAmount 11 × 0.1 / 1.1 = 1.00
        /// and TotalDueWoTax 10.00. Without-tax example: TotalDue 10.00 gives TaxAmount 1.00 and
        /// TotalDueWoTax 10.00, the tax not being added into TotalDue.
        /// </summary>
        public void RefreshPropertiesOffline(SalesOrderDetail salesOrderDetail)
        {
            if (salesOrderDetail.IsFree)
            {
                salesOrderDetail.SubTotal = decimal.Zero;
                salesOrderDetail.TaxAmount = decimal.Zero;
                salesOrderDetail.TotalDue = decimal.Zero;    
                salesOrderDetail.TotalDueWoTax = decimal.Zero;
            }
            else
            {
                // Qty is a double, so it is converted to decimal before multiplying; a quantity of
                // 1.5 at 4.00 yields 6.00.
                salesOrderDetail.SubTotal = Convert.ToDecimal(salesOrderDetail.Qty) * salesOrderDetail.UnitPrice;

                decimal taxRate = Convert.ToDecimal(salesOrderDetail.TaxRate);
                if (!salesOrderDetail.IsWoTax)
                {
                    salesOrderDetail.TotalDue = salesOrderDetail.SubTotal + salesOrderDetail.DiscountValue;
                    // Extracts the tax already contained in a tax-inclusive amount; no rounding is
                    // applied, so TaxAmount can carry many decimals.
                    salesOrderDetail.TaxAmount = (salesOrderDetail.TotalDue * taxRate) / (1 + taxRate);
                    salesOrderDetail.TotalDueWoTax = salesOrderDetail.TotalDue - salesOrderDetail.TaxAmount;
                }
                else
                {
                    salesOrderDetail.TotalDue = salesOrderDetail.SubTotal + salesOrderDetail.DiscountValue;
                    salesOrderDetail.TaxAmount = salesOrderDetail.TotalDue * taxRate;
                    salesOrderDetail.TotalDueWoTax = salesOrderDetail.TotalDue;
                }
            }
            // Both modified dates are stamped on every call, free lines included.
            salesOrderDetail.xModifiedDate = salesOrderDetail.ModifiedDate = _ConfigDataStore.Context.ServerDateTimeNow;
        }

        /// <summary>
        /// Creates one tax-part child for the product's additional tax rate at taxPartIndex and
        /// appends it to the parent's children. Its unit price is the entered price times the part
        /// rate, rounded to cents away from zero: 12.00 × 0.25 = 3.00, and 9.99 × 0.125 = 1.24875
        /// becomes 1.25. The rate comes from overridedTaxPartRate, then
        /// product.GetAdditionalTaxRate, then 0. The part copies most descriptive fields of the
        /// parent but carries its own tax, a share of the discount and SendStatus -1.
        /// </summary>
        private SalesOrderDetail InternalAddSalesOrderDetailTaxPart(SalesOrderDetail salesOrderDetail, decimal unitPrice, Product product, int taxPartIndex, double? overridedTaxPartRate, SalesOrder salesOrder)
        {
            string taxCode = "";
            // Indexes 0 to 3 each select one tax code constant; any other index keeps the initial
            // value of taxCode for the lookup below.
            if (taxPartIndex == 0)
            {
                taxCode = Tax.Tax_TVAZERO;
            }
            else if (taxPartIndex == 1)
            {
                taxCode = Tax.Tax_REDUIT;
            }
            else if (taxPartIndex == 2)
            {
                taxCode = Tax.Tax_INTER;
            }
            else if (taxPartIndex == 3)
            {
                taxCode = Tax.Tax_NORMAL;
            }

            var tax = _TaxService.GetTaxe(taxCode);
            // A missing tax stops the add with an exception naming the index before anything is
            // appended, so no half-built part is attached to the parent.
            if (tax == null)
            {
                throw new Exception(string.Format("TVA {0} introuvable", taxPartIndex));
            }

            var taxPartRate = overridedTaxPartRate ?? product.GetAdditionalTaxRate(taxPartIndex) ?? 0;
            
            var taxpartUnitPrice = Math.Round(unitPrice * (decimal)taxPartRate, 2, MidpointRounding.AwayFromZero);

            var sodd = new SalesOrderDetail();
            sodd.SalesOrderId = salesOrder.SalesOrderId;
            sodd.SalesOrderDetailId = Guid.NewGuid();
            sodd.ParentSalesOrderDetailId = salesOrderDetail.SalesOrderDetailId;
            // The parent's array is replaced by a new one that includes the part, so code holding
            // the previous array does not see it; the contains-details flag is then set on the
            // parent.
            var list = salesOrderDetail.SalesOrderDetails == null ? new List<SalesOrderDetail>() : new List<SalesOrderDetail>(salesOrderDetail.SalesOrderDetails);
            list.Add(sodd);
            salesOrderDetail.SalesOrderDetails = list.ToArray();
            SetContainsDetailsFlag(salesOrderDetail);

            sodd.AdditionalInfo = salesOrderDetail.AdditionalInfo;
            sodd.AffectedGuestName = salesOrderDetail.AffectedGuestName;
            sodd.AffectedUserLogin = salesOrderDetail.AffectedUserLogin;
            sodd.CreateDate = salesOrderDetail.CreateDate;
            sodd.DiscountPercentInfo = salesOrderDetail.DiscountPercentInfo;
#pragma warning disable S1125 // Boolean literals should not be redundant
            // The discount share is computed only when the parent has a discount, for example
            // -6.00 at rate 0.25 gives -1.50; otherwise the part keeps the DiscountValue the new
            // object starts with.
            if (salesOrderDetail.DiscountValue != 0)
            {
                var discounttaxValue = Math.Round(salesOrderDetail.DiscountValue * (decimal)taxPartRate, 2, MidpointRounding.AwayFromZero);
                sodd.DiscountValue = discounttaxValue;
            }
#pragma warning restore S1125 // Boolean literals should not be redundant
            sodd.IsCancelled = salesOrderDetail.IsCancelled;
            sodd.IsCustomized = salesOrderDetail.IsCustomized;
            sodd.IsFree = salesOrderDetail.IsFree;
            // Tax parts never bind stock and are marked as price-changed, which also keeps them
            // from absorbing quantities in CanAddOnLastSalesOrderDetail.
            sodd.IsStockBinding = false;
            sodd.IsUnitPriceChanged = true;
            sodd.IsWoTax = salesOrderDetail.IsWoTax;
            // The tax-part element flag set here is what the display methods test to leave parts
            // out, and what ChangeQtySalesOrderDetailOffline tests when it scales only the tax
            // parts of a set.
            sodd.ItemsCount = SalesOrderDetail.SetTaxPartElementDetailFlagToItemsCount(sodd.ItemsCount);
            sodd.Level = salesOrderDetail.Level;
            sodd.LevelInSet = salesOrderDetail.LevelInSet;
            sodd.ModifiedDate = salesOrderDetail.ModifiedDate;
            // The {0:p} specifier renders tax.Value as a percentage in the current culture, placed
            // before the parent's name.
            sodd.Name = string.Format("PART {0:p} {1}", tax.Value, salesOrderDetail.Name);
            sodd.NegativeReason = salesOrderDetail.NegativeReason;
            sodd.OrderDate = salesOrderDetail.OrderDate;
            sodd.OrderPosMachineName = salesOrderDetail.OrderPosMachineName;
            sodd.OrderUserLogin = salesOrderDetail.OrderUserLogin;
            sodd.PriceType = salesOrderDetail.PriceType;
            sodd.ProductConfigurationId = salesOrderDetail.ProductConfigurationId;
            sodd.ProductId = salesOrderDetail.ProductId;
            sodd.Qty = salesOrderDetail.Qty;
            sodd.SalesAccountingAccountId = salesOrderDetail.SalesAccountingAccountId;
            // SendStatus -1 keeps the part out of HasItemsToSend, which counts only lines at 0,
            // and negative lines created for it keep that negative status.
            sodd.SendStatus = -1;
            sodd.ShippedDate = salesOrderDetail.ShippedDate;
            sodd.Status = salesOrderDetail.Status;
            // Like RefreshProperties, this adds the (negative) discount, but it computes
            // net-of-tax through DailyTaxHelper.
            sodd.SubTotal = (decimal)sodd.Qty * taxpartUnitPrice;
            // The part's tax id, rate and code come from the looked-up tax, while its accounting
            // accounts come from the parent.
            sodd.TaxId = tax.TaxId;
            sodd.TaxRate = tax.Value;
            sodd.TaxAccountingAccountId = salesOrderDetail.TaxAccountingAccountId;
            sodd.TotalDue = sodd.SubTotal + sodd.DiscountValue;
            // TaxAmount is taken as the difference, so TotalDueWoTax + TaxAmount equals TotalDue
            // exactly; the part's totals are set here without calling RefreshProperties.
            sodd.TotalDueWoTax = DailyTaxHelper.ExcludingTax(sodd.TotalDue, sodd.TaxRate);
            sodd.TaxAmount = sodd.TotalDue - sodd.TotalDueWoTax;
            sodd.TaxCode = tax.Code;
            sodd.UnitGuestValue = 0;
            sodd.UnitPrice = taxpartUnitPrice;
            sodd.xModifiedDate = salesOrderDetail.xModifiedDate;

            return sodd;
        }

        /// <summary>
        /// Picks the product's own default tax when it has a non-empty id; otherwise uses the tax
        /// of the order's sales type found by SalesTypeName. Callers read .Value from the result
        /// straight away.
        /// </summary>
        private Tax GetTax(Product product, SalesOrder salesOrder)
        {
            if (product.DefaultTaxId.HasValue && product.DefaultTaxId.Value != Guid.Empty)
            {
                return _TaxService.GetTaxeId(product.DefaultTaxId.Value);
            }
            else
            {
                return _TaxService.GetTaxeId(_SalesTypeService.GetSalesType(salesOrder.SalesTypeName).TaxId);
            }
        }

        /// <summary>
        /// For set-required products, records how many set pages exist and resets the count of
        /// chosen elements to zero. NbOfChoiceInSet takes the length of the whole array
        /// GetProductSetPages returns. Any exception during this is discarded, leaving both fields
        /// as they were, and the add goes on.
        /// </summary>
        private void InitSetCompletion(SalesOrderDetail salesOrderDetail, Product product)
        {
            try
            {
                if (product.IsSetRequired)
                {
                    ProductSetPage[] productSetPages = _ProductService.GetProductSetPages();
                    salesOrderDetail.NbOfChoiceInSet = productSetPages.Length;
                    salesOrderDetail.SetDetailCount = 0;
                }
            }
#pragma warning disable S2486 // Generic exceptions should not be ignored
            catch
            {
            }
#pragma warning restore S2486 // Generic exceptions should not be ignored
        }

        /// <summary>
        /// Flattens line trees depth first, each parent before its children and children in array
        /// order: A with children B (which holds C) and D gives A, B, C, D. The result is a new
        /// list, so callers can enumerate it several times or edit lines while walking it.
        /// </summary>
        public static IEnumerable<SalesOrderDetail> GetLinearSalesOrderDetails(IEnumerable<SalesOrderDetail> salesOrderDetails)
        {
            var list = new List<SalesOrderDetail>();
            foreach (var salesOrderDetail in salesOrderDetails)
            {
                list.Add(salesOrderDetail);
                if (salesOrderDetail.SalesOrderDetails != null && salesOrderDetail.SalesOrderDetails.Length > 0)
                {
                    list.AddRange(GetLinearSalesOrderDetails(salesOrderDetail.SalesOrderDetails));
                }
            }
            return list;
        }
        /// <summary>
        /// Finds the configured sales type whose Code equals the order's SalesTypeCode and asks
        /// SalesOrderLevelRules whether it keeps levels. A missing config, list or match passes
        /// null through the ?. chain.
        /// </summary>
        private bool KeepsLevel(SalesOrder salesOrder)
        {
            ConfigObject configObject = _ConfigDataStore.GetConfigObject();
            Guid? salesTypeId = configObject?.SalesTypes?.FirstOrDefault((SalesType salesType) => salesType.Code == salesOrder.SalesTypeCode)?.SalesTypeId;
            return SalesOrderLevelRules.KeepsLevel(salesTypeId);
        }

        /// <summary>
        /// Returns the lowest level that still has lines below Ready, or null when there is none.
        /// Lines are flattened, optionally stripped of SP-set lines, grouped by ComputedLevel and
        /// visited from the highest level down; each group whose combined preparation status is
        /// below Ready overwrites result, so the last write wins. Example: level 3 not ready, level
        /// 2 ready, level 1 not ready gives 1.
        /// </summary>
        public int? GetNextLevelToRequest(List<SalesOrderDetail> salesOrderDetails, bool excludeSPSet)
        {
            int? result = null;
            // Get linear sod list
            IEnumerable<SalesOrderDetail> linearSalesOrderDetails = GetLinearSalesOrderDetails(salesOrderDetails);
            if (excludeSPSet)
            {
                linearSalesOrderDetails = linearSalesOrderDetails.Where((SalesOrderDetail it) => !it.HasSPSetFlag).ToList();
            }

            foreach (IGrouping<int, SalesOrderDetail> group in from it in linearSalesOrderDetails
                                                               group it by it.ComputedLevel into it
                                                               orderby it.Key descending
                                                               select it)
            {
                foreach (SalesOrderDetail item in group)
                {
                    // The status is computed from the whole group, so every item of the same group
                    // yields the same answer.
                    ESendStatus overallPreparationSendStatusForList = SalesOrderDetail.GetOverallPreparationSendStatusForList(group.ToList());
                    if (overallPreparationSendStatusForList.IsLessThan(ESendStatus.Ready))
                    {
                        result = group.Key;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// True as soon as one flattened line outside excludedLevel, and not an SP set, has
        /// SendStatus exactly 0; lines at -1, such as tax parts, and sent lines never count.
        /// </summary>
        public bool HasItemsToSend(IEnumerable<SalesOrderDetail> salesOrderDetails, int excludedLevel)
        {
            bool result = false;
            foreach (var item in GetLinearSalesOrderDetails(salesOrderDetails))
            {
                if(item.ComputedLevel != excludedLevel && !item.HasSPSetFlag)
                {
                    if (item.SendStatus == 0)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Finds the line a new add may merge into. Under a parent it takes the parent's child of
        /// the target Level with the latest CreateDate; at top level it takes the parentless line
        /// of that Level with the latest OrderDate. For the two DetailType values that this class
        /// pairs with the composition and side-dish element flags, the parent's last child wins
        /// whatever its level. A cancelled line, or one linked to a cancellation, yields null.
        /// </summary>
        private static SalesOrderDetail GetLastSodOfTargetLevel(IEnumerable<SalesOrderDetail> salesOrderDetails, int targetLevel, SalesOrderDetail parentSalesOrderDetail, int detailType)
        {
            SalesOrderDetail salesOrderDetail = null;
            DateTime maxDate = DateTime.MinValue;
            if (parentSalesOrderDetail != null)
            {
                if (parentSalesOrderDetail.SalesOrderDetails != null && parentSalesOrderDetail.SalesOrderDetails.Length != 0)
                {
                    var orderedEnumerable = from sod in parentSalesOrderDetail.SalesOrderDetails
                                            where sod.Level == targetLevel
                                            orderby sod.CreateDate descending
                                            select sod;
                    if (orderedEnumerable.Any())
                    {
                        salesOrderDetail = orderedEnumerable.FirstOrDefault();
                    }
                }
            }
            else
            {
                // maxDate starts at DateTime.MinValue and the test is strict, so the first of
                // several lines with equal OrderDate is kept.
                foreach (SalesOrderDetail candidate in salesOrderDetails)
                {
                    if (!candidate.ParentSalesOrderDetailId.HasValue && candidate.Level == targetLevel && candidate.OrderDate > maxDate)
                    {
                        maxDate = candidate.OrderDate;
                        salesOrderDetail = candidate;
                    }
                }
            }

            if (detailType == 12288 && parentSalesOrderDetail != null && parentSalesOrderDetail.SalesOrderDetails != null && parentSalesOrderDetail.SalesOrderDetails.Length != 0)
            {
                salesOrderDetail = parentSalesOrderDetail.SalesOrderDetails.Last();
            }
            else if (detailType == 4096 && parentSalesOrderDetail != null && parentSalesOrderDetail.SalesOrderDetails != null && parentSalesOrderDetail.SalesOrderDetails.Length != 0)
            {
                salesOrderDetail = parentSalesOrderDetail.SalesOrderDetails.Last();
            }

            // Both sides of a cancellation carry CancelledSalesOrderDetailId once
            // InternalCreateAndAddNegativeSalesOrderDetail has run, so neither the cancelled line
            // nor its negative can absorb new quantities.
            if (salesOrderDetail != null && (salesOrderDetail.IsCancelled || salesOrderDetail.CancelledSalesOrderDetailId.HasValue))
            {
                salesOrderDetail = null;
            }
            return salesOrderDetail;
        }

        /// <summary>
        /// A line can host an attached product only if it is top-level, still unsent (SendStatus
        /// 0), carries no contains-modifiers xFlag and is neither a set nor an SP set. Null returns
        /// false.
        /// </summary>
        public static bool CanBeParentSalesOrderDetailForAttachedProduct(SalesOrderDetail sod)
        {
            if (sod != null && !sod.ParentSalesOrderDetailId.HasValue && sod.SendStatus == 0 && (!SalesOrderDetail.xFlagsContainsModifiers(sod.xFlags) && !sod.HasSetFlag))
            {
                return !sod.HasSPSetFlag;
            }
            return false;
        }

        /// <summary>
        /// Walks the order's top-level lines from the end of their enumeration order and returns
        /// the first eligible host, or null when none qualifies;
        /// InternalAddProductToSalesOrderOfflineAsync then adds the attached product as a top-level
        /// line.
        /// </summary>
        public SalesOrderDetail GetParentSalesOrderDetailForAttachedProduct(OpSalesOrder opSalesOrder)
        {
            SalesOrderDetail result = null;
            foreach (SalesOrderDetail item in opSalesOrder.SalesOrderDetails.Values.Reverse())
            {
                if (CanBeParentSalesOrderDetailForAttachedProduct(item))
                {
                    result = item;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Core add: either adds addInfo.Qty onto the latest matching line, or builds a new line
        /// from the product, attaches it to its parent or to the order, expands packages and tax
        /// parts, and reopens the order. Unless it throws, it ends by refreshing the root line it
        /// was given and the order totals, and by clearing NextLevelToSend. Package elements reach
        /// it recursively with the new line as parent.
        /// </summary>
        private async Task<SalesOrderDetailResult> InternalAddProductToSalesOrderOfflineAsync(AddSalesOrderDetailInfo addInfo, OpSalesOrder opSalesOrder, string posMachineName, string orderUserLogin, bool isLineMode, SalesOrderDetail parentSalesOrderDetail, SalesOrderDetail rootSalesOrderDetail)
        {
            SalesOrderDetailResult salesOrderDetailResult = new SalesOrderDetailResult
            {
                RootSalesOrderDetail = rootSalesOrderDetail,
                SalesOrder = opSalesOrder.SalesOrder
            };
            // Falls back to the order's ActualUserLogin; it is passed only to the recursive
            // package-element calls, while the new line's OrderUserLogin comes from EditUserLogin.
            string internalOrderLogin = orderUserLogin ?? opSalesOrder.SalesOrder.ActualUserLogin;
            SalesOrderDetail lastSalesOrderDetail = null;
            DateTime currentDateTime = _ConfigDataStore.Context.ServerDateTimeNow;
            // Merging is tried only when the order already has at least one top-level line and the
            // caller did not force a new line; the count is of top-level lines even when adding
            // under a parent.
            if (opSalesOrder.SalesOrderDetails.Count >= 1 && !addInfo.ForceNewSalesOrderDetail)
            {
                lastSalesOrderDetail = GetLastSodOfTargetLevel(opSalesOrder.SalesOrderDetails.Values, addInfo.Level, parentSalesOrderDetail, addInfo.DetailType);
            }

            // Merged path: Qty grows, totals are recomputed and the order goes back to
            // preparation. For example a last line of 2 at 3.50 plus 1 becomes Qty 3 with SubTotal
            // 10.50.
            if (lastSalesOrderDetail != null && this.CanAddOnLastSalesOrderDetail(addInfo, opSalesOrder, lastSalesOrderDetail))
            {
                lastSalesOrderDetail.Qty += addInfo.Qty;
                RefreshProperties(lastSalesOrderDetail);
                lastSalesOrderDetail.xModifiedDate = _ConfigDataStore.Context.ServerDateTimeNow;
                opSalesOrder.SalesOrder.Status = ESalesStatus.InPreparation;
                // Relies on the enum order: any cash-in status at or above Locked is reopened to
                // InProgress.
                if (opSalesOrder.SalesOrder.CashInStatus >= ECashInStatus.Locked)
                {
                    opSalesOrder.SalesOrder.CashInStatus = ECashInStatus.InProgress;
                }
                salesOrderDetailResult.SalesOrderDetail = lastSalesOrderDetail;
            }
            else
            {
                Product product = _ProductService.GetProduct(addInfo.ProductId);
                // An unknown product aborts the add with an exception before any line is built or
                // attached.
                if (product == null)
                {
                    throw new Exception("Produit introuvable");
                }
                // An attached product with no explicit parent is hung under the last eligible
                // top-level line; if none exists, parentSalesOrderDetail stays null and the
                // product becomes a top-level line.
                if (product.IsAttachedProduct && parentSalesOrderDetail == null)
                {
                    parentSalesOrderDetail = GetParentSalesOrderDetailForAttachedProduct(opSalesOrder);
                }
                // A product with null xFlags is read as the default EProductFlags value for both
                // tests.
                bool printProductVoucher = ProductFlagsHelper.GetPrintProductVoucher(((EProductFlags?)product.xFlags).GetValueOrDefault());
                bool offSales = ProductFlagsHelper.GetOffSales(((EProductFlags?)product.xFlags).GetValueOrDefault());
                ProductConfiguration productConfiguration = null;
                if (addInfo.ProductConfigurationId.HasValue && addInfo.ProductConfigurationId != Guid.Empty)
                {
                    // The configuration is loaded only for a non-empty id and is used here only to
                    // build the line's name.
                    productConfiguration = _ProductService.GetProductConfiguration(addInfo.ProductConfigurationId.Value);
                }
                SalesOrderDetail newSalesOrderDetail = new SalesOrderDetail
                {
                    SalesOrderDetailId = Guid.NewGuid(),
                    SalesOrderId = opSalesOrder.SalesOrder.SalesOrderId,
                    CreateDate = currentDateTime
                };
                newSalesOrderDetail.AdditionalInfo = null;
                newSalesOrderDetail.AffectedUserLogin = null;
                newSalesOrderDetail.AffectedGuestName = addInfo.GuestName;
                newSalesOrderDetail.PriceType = addInfo.PriceType;
                // Any of the product's *Required flags, or its modifier-required flag, marks the
                // line customized from the start, which keeps later adds from merging into it.
                newSalesOrderDetail.IsCustomized = product.IsAdjectiveRequired || product.IsAdjective2Required || product.IsAdjective3Required || product.IsCompositionRequired || product.IsReadBalanceRequired || product.IsPriceRequired || product.IsSideDishRequired || (product.xFlags.HasValue && ProductFlagsHelper.GetIsModifierRequired((EProductFlags)product.xFlags.Value)) || product.IsSetRequired;
                newSalesOrderDetail.IsFree = product.IsFree;
                // A recipe makes the line stock-binding even when the product's own flag is off.
                newSalesOrderDetail.IsStockBinding = product.IsStockBinding || product.RecipeId.HasValue;
                newSalesOrderDetail.IsUnitPriceChanged = false;
                // The order's without-tax mode is copied, switching RefreshProperties to computing
                // tax on top of the amount.
                newSalesOrderDetail.IsWoTax = opSalesOrder.SalesOrder.IsWoTax;
                // New lines start unsent at 0, which HasItemsToSend counts and
                // CanBeParentSalesOrderDetailForAttachedProduct requires.
                newSalesOrderDetail.SendStatus = 0;
                // Level is kept from addInfo only when the order's sales type keeps levels;
                // otherwise the new line starts at level 0.
                bool keepsLevel = this.KeepsLevel(opSalesOrder.SalesOrder);
                newSalesOrderDetail.Level = (keepsLevel ? addInfo.Level : 0);
                newSalesOrderDetail.LevelInSet = addInfo.LevelInSet;
                // Linked formula lines take the order's OrderDate when it exists; other lines use
                // the current server time.
                newSalesOrderDetail.OrderDate = (product.ProductType == EProductType.LinkedFormula ? (opSalesOrder.SalesOrder.OrderDate ?? currentDateTime) : currentDateTime);
                newSalesOrderDetail.OrderPosMachineName = posMachineName;
                // Guest value counts only for products used for guest counting; a GuestValue
                // without that flag contributes 0.
                newSalesOrderDetail.UnitGuestValue = ((product.GuestValue.HasValue && product.IsUsedForGuestCount) ? product.GuestValue.Value : 0);
                newSalesOrderDetail.OrderUserLogin = opSalesOrder.SalesOrder.EditUserLogin;
                // ItemsCount starts at 1 for ordinary products and at 0 for set-required ones; the
                // flag helpers below then add bits to the same field, which GetAddInfo reads back
                // through the 0xF000 mask.
                newSalesOrderDetail.ItemsCount = (!product.IsSetRequired ? 1 : 0);
                // With a parent, DetailType picks the element flag: the four values tested here
                // each select one flag helper, and any other value attaches the line without an
                // element flag.
                if (parentSalesOrderDetail != null)
                {
                    if (addInfo.DetailType == 4096)
                    {
                        SetSideDishDetailFlag(newSalesOrderDetail);
                    }
                    else if (addInfo.DetailType == 8192)
                    {
                        SetSetElementDetailFlag(newSalesOrderDetail);
                    }
                    else if (addInfo.DetailType == 12288)
                    {
                        SetCompoElementDetailFlag(newSalesOrderDetail);
                    }
                    else if (addInfo.DetailType == 20480)
                    {
                        SetPackageElementDetailFlag(newSalesOrderDetail);
                    }
                    // currentDetails is a copy of the parent's children, so removals below do not
                    // disturb the foreach over the parent's own array.
                    var currentDetails = parentSalesOrderDetail.SalesOrderDetails != null ? parentSalesOrderDetail.SalesOrderDetails.ToList() : new List<SalesOrderDetail>();
                    // Replacing removes every existing child whose LevelInSet equals the new one,
                    // with no negative line: children at LevelInSet 0, 1, 1 replaced at 1 leave
                    // only the 0 child before the new one is appended.
                    if (addInfo.ReplaceExistingDetail == true && parentSalesOrderDetail.SalesOrderDetails != null && parentSalesOrderDetail.SalesOrderDetails.Any())
                    {
                        foreach (var currentDetail in parentSalesOrderDetail.SalesOrderDetails)
                        {
                            if(currentDetail.LevelInSet == addInfo.LevelInSet)
                            {
                                currentDetails.Remove(currentDetail);
                            }
                        }

                        parentSalesOrderDetail.SalesOrderDetails = currentDetails.ToArray();
                        
                    }
                    // The parent's array is rebuilt with the new child last; the parent is marked
                    // customized and flagged as containing details, and the child records its
                    // parent's id. Children are not entered in the order's dictionary.
                    currentDetails.Add(newSalesOrderDetail);

                    parentSalesOrderDetail.SalesOrderDetails = currentDetails.ToArray();
                    parentSalesOrderDetail.IsCustomized = true;
                    SetContainsDetailsFlag(parentSalesOrderDetail);
                    newSalesOrderDetail.ParentSalesOrderDetailId = parentSalesOrderDetail.SalesOrderDetailId;
                }
                // Only the first matching kind applies: set-required products come before
                // composition, then discount voucher, package sale and linked formula, with
                // modifier-required products last. Evolutive formulas get the SP-set flag, other
                // sets the plain set flag.
                if (product.IsSetRequired)
                {
                    if (product.ProductType == EProductType.EvolutiveFormula)
                    {
                        SetSPSetFlag(newSalesOrderDetail);
                    }
                    else
                    {
                        SetSetFlag(newSalesOrderDetail);
                    }
                    InitSetCompletion(newSalesOrderDetail, product);
                }
                else if (product.IsCompositionRequired)
                {
                    SetCompoFlag(newSalesOrderDetail);
                }
                else if (product.ProductType == EProductType.DiscountVoucher)
                {
                    SetDiscountVoucherFlag(newSalesOrderDetail);
                }
                else if (product.ProductType == EProductType.TaltavelPackageSale)
                {
                    SetPackageFlag(newSalesOrderDetail);
                }
                else if (product.ProductType == EProductType.LinkedFormula)
                {
                    SetLinkedSetFlag(newSalesOrderDetail);
                }
                else if (product.xFlags.HasValue && ProductFlagsHelper.GetIsModifierRequired((EProductFlags)product.xFlags.Value))
                {
                    SetCompoFlag(newSalesOrderDetail);
                    // Modifier-required lines are flagged as compositions too; the
                    // contains-modifiers xFlag is what
                    // CanBeParentSalesOrderDetailForAttachedProduct tests to refuse them as hosts.
                    newSalesOrderDetail.xFlags = SalesOrderDetail.xFlagsSetContainsModifiers(newSalesOrderDetail.xFlags);
                }
                if (productConfiguration == null)
                {
                    newSalesOrderDetail.Name = product.Name;
                }
                else
                {
                    // A configuration appends its size and color names with hyphens;
                    // AddSalesOrderDetailInfo.GetLineName then has the last say using
                    // addInfo.Name.
                    newSalesOrderDetail.Name = $"{product.Name}-{productConfiguration.ProductSizeName}-{productConfiguration.ProductColorName}";
                }
                newSalesOrderDetail.Name = AddSalesOrderDetailInfo.GetLineName(product.ProductId, newSalesOrderDetail.Name, addInfo.Name);
                newSalesOrderDetail.Qty = addInfo.Qty;
                newSalesOrderDetail.ProductId = product.ProductId;
                newSalesOrderDetail.ProductCode = product.InternalCode;
                // A product with no print locations inherits the parent's, so an element prints
                // where its set or composition prints.
                newSalesOrderDetail.PrintLocations = (int)product.PrintLocations;
                if (newSalesOrderDetail.PrintLocations == 0 && parentSalesOrderDetail != null)
                {
                    newSalesOrderDetail.PrintLocations = parentSalesOrderDetail.PrintLocations;
                }
                newSalesOrderDetail.ProductConfigurationId = addInfo.ProductConfigurationId;
                newSalesOrderDetail.Status = ESalesStatus.NotGenerated;
                // An explicit addInfo.TaxId wins when it resolves to a tax; an id that resolves to
                // nothing falls through to GetTax, the same as no id.
                Tax tax = ((!addInfo.TaxId.HasValue) ? null : _TaxService.GetTaxeId(addInfo.TaxId.Value)) ?? GetTax(product, opSalesOrder.SalesOrder);
                newSalesOrderDetail.TaxRate = tax.Value;
                newSalesOrderDetail.TaxId = tax.TaxId;
                newSalesOrderDetail.TaxCode = tax.Code;
                if (product.IsSendStatusToReady)
                {
                    newSalesOrderDetail.xFlags = SalesOrderDetail.xFlagsSetIsSendStatusToReady(newSalesOrderDetail.xFlags, value: true);
                }
                // The off-level flag is copied from the product; when the sales type keeps levels
                // and the product has an AffectedLevel, that level also replaces the line's Level
                // just below.
                if (product.xFlags.HasValue && ProductFlagsHelper.GetIsOffLevel((EProductFlags)product.xFlags.Value))
                {
                    newSalesOrderDetail.xFlags = SalesOrderDetail.xFlagsSetIsOffLevel(newSalesOrderDetail.xFlags, value: true);
                }
                if (keepsLevel && product.AffectedLevel.HasValue && product.xFlags.HasValue && ProductFlagsHelper.GetIsOffLevel((EProductFlags)product.xFlags.Value))
                {
                    newSalesOrderDetail.Level = product.AffectedLevel.Value;
                }
                // When the sales type keeps levels, a line placed below the order's OffsetLevel is
                // flagged IsLevelFixed: Level 1 with OffsetLevel 2 sets it, Level 2 does not.
                if (keepsLevel && newSalesOrderDetail.Level < opSalesOrder.SalesOrder.OffsetLevel)
                {
                    newSalesOrderDetail.xFlags = SalesOrderDetail.xFlagsSetIsLevelFixed(newSalesOrderDetail.xFlags, value: true);
                }
                int? nextLevelToSend = opSalesOrder.SalesOrder.NextLevelToSend;
                // IsLevelFixed is also set unless the product has an AffectedLevel that is at or
                // above NextLevelToSend, or NextLevelToSend is null. No AffectedLevel sets it;
                // AffectedLevel 3 with NextLevelToSend 2 does not; AffectedLevel 1 with
                // NextLevelToSend 2 sets it.
                if (!(product.AffectedLevel.HasValue && (!nextLevelToSend.HasValue || product.AffectedLevel.Value >= nextLevelToSend.Value)))
                {
                    newSalesOrderDetail.xFlags = SalesOrderDetail.xFlagsSetIsLevelFixed(newSalesOrderDetail.xFlags, value: true);
                }
                // The raw AdditionalProperties text is searched for the exact fragment, so the
                // same value written with different spacing is not detected.
                if (product.AdditionalProperties != null && product.AdditionalProperties.Contains("\"BDIS_Status\":1"))
                {
                    newSalesOrderDetail.xFlags = SalesOrderDetail.xFlagsSetIsBarDistributorBinding(newSalesOrderDetail.xFlags);
                }
                // Each xFlags helper returns a new value that is written back, so the bits
                // accumulate on the line.
                if (isLineMode)
                {
                    newSalesOrderDetail.xFlags = SalesOrderDetail.xFlagsSetLineMode(newSalesOrderDetail.xFlags);
                }
                if (UnitCode.IsOneUnit(product.UnitCode))
                {
                    newSalesOrderDetail.xFlags = SalesOrderDetail.xFlagsSetOneUnit(newSalesOrderDetail.xFlags);
                }
                if (printProductVoucher)
                {
                    newSalesOrderDetail.xFlags = SalesOrderDetail.xFlagsSetContainsProductVouchers(newSalesOrderDetail.xFlags, value: true);
                }
                if (offSales)
                {
                    newSalesOrderDetail.xFlags = SalesOrderDetail.xFlagsSetOffSales(newSalesOrderDetail.xFlags);
                }
                if (addInfo.IsManualWeight)
                {
                    newSalesOrderDetail.xFlags = SalesOrderDetail.xFlagsSetManualWeight(newSalesOrderDetail.xFlags);
                }
                if (addInfo.IsQtyFromScale)
                {
                    newSalesOrderDetail.xFlags = SalesOrderDetail.xFlagsSetQtyFromScale(newSalesOrderDetail.xFlags);
                }
                // For discount vouchers the entered price becomes the DiscountValue and UnitPrice
                // is 0, so the voucher acts only through its discount; the name is used as a
                // format string with the amount as {0}. Under a parent, the voucher takes the
                // parent's tax id, rate and code.
                if (product.ProductType == EProductType.DiscountVoucher)
                {
                    newSalesOrderDetail.UnitPrice = 0m;
                    newSalesOrderDetail.Name = string.Format(newSalesOrderDetail.Name, addInfo.UnitPrice);
                    newSalesOrderDetail.DiscountValue = addInfo.UnitPrice;
                    newSalesOrderDetail.IsCustomized = true;
                    if (parentSalesOrderDetail != null)
                    {
                        newSalesOrderDetail.TaxRate = parentSalesOrderDetail.TaxRate;
                        newSalesOrderDetail.TaxId = parentSalesOrderDetail.TaxId;
                        newSalesOrderDetail.TaxCode = parentSalesOrderDetail.TaxCode;
                    }
                }
                else
                {
                    // Non-voucher lines keep an entered discount with its percent info and are
                    // then marked customized and price-changed, which blocks merges; otherwise any
                    // discount is cleared.
                    newSalesOrderDetail.UnitPrice = SalesOrderDetailRules.UnitPrice(addInfo.UnitPrice);
                    if (addInfo.DiscountValue != 0m)
                    {
                        newSalesOrderDetail.DiscountValue = addInfo.DiscountValue;
                        newSalesOrderDetail.DiscountPercentInfo = addInfo.DiscountPercentInfo;
                        newSalesOrderDetail.IsCustomized = true;
                        newSalesOrderDetail.IsUnitPriceChanged = true;
                    }
                    else
                    {
                        newSalesOrderDetail.DiscountValue = 0m;
                        newSalesOrderDetail.DiscountPercentInfo = null;
                    }
                }

                newSalesOrderDetail.ModifiedDate = currentDateTime;
                // An explicit SendStatus from the caller replaces the 0 set earlier.
                if (addInfo.SendStatus.HasValue)
                {
                    newSalesOrderDetail.SendStatus = addInfo.SendStatus.Value;
                }
                // Only top-level lines enter the order's dictionary; children are reachable only
                // through their parent's array.
                if (parentSalesOrderDetail == null)
                {
                    opSalesOrder.SalesOrderDetails.Add(newSalesOrderDetail.SalesOrderDetailId, newSalesOrderDetail);
                }
                RefreshProperties(newSalesOrderDetail);
                if (parentSalesOrderDetail != null)
                {
                    // The parent and the given root get the same server time as the new line's
                    // dates.
                    parentSalesOrderDetail.ModifiedDate = currentDateTime;
                }
                if (rootSalesOrderDetail != null)
                {
                    rootSalesOrderDetail.ModifiedDate = currentDateTime;
                }
                salesOrderDetailResult.SalesOrderDetail = newSalesOrderDetail;
                // The first line added to an order without an OrderDate starts it and clears
                // ReservedDate.
                if (!opSalesOrder.SalesOrder.OrderDate.HasValue)
                {
                    opSalesOrder.SalesOrder.OrderDate = _ConfigDataStore.Context.ServerDateTimeNow;
                    opSalesOrder.SalesOrder.ReservedDate = null;
                }
                opSalesOrder.SalesOrder.Status = ESalesStatus.InPreparation;
                if (opSalesOrder.SalesOrder.CashInStatus >= ECashInStatus.Locked)
                {
                    opSalesOrder.SalesOrder.CashInStatus = ECashInStatus.InProgress;
                }
                // Package lines are expanded into one element per product item of each set page,
                // pages in Index order, each added as a forced new child at the package's quantity
                // and level with the element product's set price, or 0 when that product is not
                // found. Each recursive call also refreshes the order and clears NextLevelToSend.
                if (HasPackageFlag(newSalesOrderDetail))
                {
                    ProductSet productSet = _ProductSetService.GetProductSet(product.ProductId);
                    if (productSet != null)
                    {
                        ProductSetPage[] productSetPages = (from it in _ProductService.GetProductSetPages()
                                                            where it.ProductSetId == productSet.ProductSetId
                                                            orderby it.Index
                                                            select it).ToArray();
                        foreach (ProductSetPage productSetPage in productSetPages)
                        {
                            ProductPage setProductPage = _ProductPageService.GetSetProductPage(productSetPage.ProductPageId);
                            if (setProductPage != null)
                            {
                                foreach (ProductItem productItem in _ProductItemService.GetProductItems(setProductPage))
                                {
                                    if (productItem.ProductId.HasValue)
                                    {
                                        Product elementProduct = _ProductService.GetProduct(productItem.ProductId.Value);
                                        AddSalesOrderDetailInfo addSalesOrderDetailInfo = new AddSalesOrderDetailInfo();
                                        addSalesOrderDetailInfo.ProductId = productItem.ProductId.Value;
                                        addSalesOrderDetailInfo.UnitPrice = ((elementProduct == null) ? 0m : elementProduct.SetUnitSellPrice);
                                        addSalesOrderDetailInfo.ForceNewSalesOrderDetail = true;
                                        addSalesOrderDetailInfo.PriceType = PriceTypeMode.COMPO.Id;
                                        addSalesOrderDetailInfo.Qty = addInfo.Qty;
                                        addSalesOrderDetailInfo.Level = addInfo.Level;
                                        addSalesOrderDetailInfo.GuestName = addInfo.GuestName;
                                        addSalesOrderDetailInfo.DetailType = 20480;
                                        addSalesOrderDetailInfo.LevelInSet = productSetPage.Index;
                                        addSalesOrderDetailInfo.ReplaceExistingDetail = false;
                                        // Each element's result carries back the root that was
                                        // passed in, since every call receives
                                        // rootSalesOrderDetail unchanged.
                                        SalesOrderDetailResult elementResult = await this.InternalAddProductToSalesOrderOfflineAsync(addSalesOrderDetailInfo, opSalesOrder, posMachineName, internalOrderLogin, isLineMode, newSalesOrderDetail, rootSalesOrderDetail);
                                        salesOrderDetailResult.RootSalesOrderDetail = elementResult.RootSalesOrderDetail;
                                    }
                                }
                            }
                        }
                    }
                    // The package keeps only the part of its price not carried by its elements:
                    // 20.00 with elements at 8.00 and 5.00 leaves 7.00 on the package line.
                    if (newSalesOrderDetail.SalesOrderDetails != null)
                    {
                        decimal elementsUnitPrice = 0m;
                        SalesOrderDetail[] salesOrderDetails = newSalesOrderDetail.SalesOrderDetails;
                        foreach (SalesOrderDetail elementDetail in salesOrderDetails)
                        {
                            elementsUnitPrice += elementDetail.UnitPrice;
                        }
                        newSalesOrderDetail.UnitPrice -= elementsUnitPrice;
                    }
                    RefreshProperties(newSalesOrderDetail);
                }

                List<SalesOrderDetail> salesOrderDetailList = new List<SalesOrderDetail>();
                
                // A part is created for each of the four rates that has a value, in index order,
                // all priced from the entered addInfo.UnitPrice rather than from the line's
                // possibly reduced UnitPrice.
                if (product.Tax0Rate.HasValue)
                {
                    salesOrderDetailList.Add(InternalAddSalesOrderDetailTaxPart(newSalesOrderDetail, addInfo.UnitPrice, product, 0, null, opSalesOrder.SalesOrder));
                }

                if (product.Tax1Rate.HasValue)
                {
                    salesOrderDetailList.Add(InternalAddSalesOrderDetailTaxPart(newSalesOrderDetail, addInfo.UnitPrice, product, 1, null, opSalesOrder.SalesOrder));
                }

                if (product.Tax2Rate.HasValue)
                {
                    salesOrderDetailList.Add(InternalAddSalesOrderDetailTaxPart(newSalesOrderDetail, addInfo.UnitPrice, product, 2, null, opSalesOrder.SalesOrder));
                }

                if (product.Tax3Rate.HasValue)
                {
                    salesOrderDetailList.Add(InternalAddSalesOrderDetailTaxPart(newSalesOrderDetail, addInfo.UnitPrice, product, 3, null, opSalesOrder.SalesOrder));
                }

                // After tax parts are created, the parent keeps only the remainder of the entered
                // price. For example, 12.00 with parts of 3.00 and 2.00 leaves 7.00 on the parent,
                // so parent plus parts still add up to the entered price. The parent likewise keeps
                // only the remainder of its discount, each part already carrying its share.
                if (salesOrderDetailList.Count > 0)
                {
                    var total = addInfo.UnitPrice - salesOrderDetailList.Sum(sod => sod.UnitPrice);
                    newSalesOrderDetail.UnitPrice = total;
                    newSalesOrderDetail.IsUnitPriceChanged = true;
                    newSalesOrderDetail.DiscountValue -= salesOrderDetailList.Sum(sod => sod.DiscountValue);
                    newSalesOrderDetail.DiscountPercentInfo = null;
                    // The xFlags bit marks the parent as split into tax parts; its percent info is
                    // cleared, so later quantity changes keep or prorate the amount instead of
                    // recomputing a percentage.
                    newSalesOrderDetail.xFlags = SalesOrderDetail.xFlagsSetContainsTaxPartRateFlag(newSalesOrderDetail.xFlags);
                    RefreshProperties(newSalesOrderDetail);
                }
            }

            // Only the root line's own totals are recomputed and its modified dates restamped;
            // RefreshProperties does not sum children.
            if (salesOrderDetailResult.RootSalesOrderDetail != null)
            {
                RefreshProperties(salesOrderDetailResult.RootSalesOrderDetail);
            }
            _SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
            // NextLevelToSend is cleared after every add, each recursive package element included.
            opSalesOrder.SalesOrder.NextLevelToSend = null;
            return salesOrderDetailResult;
        }

        /// <summary>
        /// A merge needs an uncustomized, unsent (SendStatus at most 0), NotGenerated line ordered
        /// under the order's current EditUserLogin with its price untouched, and the same product,
        /// unit price, configuration, price type, LevelInSet and guest name. Any difference, such
        /// as the same product at 4.00 against 4.50, forces a new line.
        /// </summary>
        private bool CanAddOnLastSalesOrderDetail(AddSalesOrderDetailInfo addInfo, OpSalesOrder opSalesOrder, SalesOrderDetail lastSalesOrderDetail)
        {
            if (lastSalesOrderDetail != null && !lastSalesOrderDetail.IsCustomized && lastSalesOrderDetail.OrderUserLogin == opSalesOrder.SalesOrder.EditUserLogin && lastSalesOrderDetail.SendStatus <= 0 && lastSalesOrderDetail.Status <= ESalesStatus.NotGenerated && !lastSalesOrderDetail.IsUnitPriceChanged && lastSalesOrderDetail.ProductId == addInfo.ProductId && lastSalesOrderDetail.UnitPrice == addInfo.UnitPrice && lastSalesOrderDetail.ProductConfigurationId == addInfo.ProductConfigurationId && lastSalesOrderDetail.PriceType == addInfo.PriceType && lastSalesOrderDetail.LevelInSet == addInfo.LevelInSet)
            {
                return lastSalesOrderDetail.AffectedGuestName == addInfo.GuestName;
            }
            return false;
        }

        /// <summary>
        /// Single-product entry point: reads line mode and whether distinct lines are forced from
        /// the sales-type options, resolves the parent among top-level lines only, adds with
        /// DetailType 0 and then applies up to three non-empty adjectives. A parent id that is not
        /// a top-level key is ignored and the product is added at top level.
        /// </summary>
        public async Task<SalesOrderDetailResult> AddProductToSalesOrderOfflineAsync(OpSalesOrder opSalesOrder, Guid productId, decimal unitPrice, Guid? productConfigurationId, int priceType, double qty, int level, string guestName, string adjective1, string adjective2, string adjective3, Guid? parentSalesOrderDetailId)
        {
            bool isLineMode = _SystemConfigurationStateService.GetSalesTypeOptionsSystemConfiguration().SalesTypeOptions.IsLineMode;
            SalesOrderDetail parentSalesOrderDetail = null;
            if (parentSalesOrderDetailId.HasValue && opSalesOrder.SalesOrderDetails.ContainsKey(parentSalesOrderDetailId.Value))
            {
                parentSalesOrderDetail = opSalesOrder.SalesOrderDetails[parentSalesOrderDetailId.Value];
            }
            SalesOrderDetailResult salesOrderDetailResult = await InternalAddProductToSalesOrderOfflineAsync(new AddSalesOrderDetailInfo
            {
                ProductId = productId,
                UnitPrice = unitPrice,
                ProductConfigurationId = productConfigurationId,
                ForceNewSalesOrderDetail = _SystemConfigurationStateService.GetSalesTypeOptionsSystemConfiguration().SalesTypeOptions.SalesOrderDetailDistinct,
                PriceType = priceType,
                Qty = qty,
                Level = level,
                GuestName = guestName,
                DetailType = 0,
                ParentSalesOrderDetailId = parentSalesOrderDetailId,
                Adjective1 = adjective1,
                Adjective2 = adjective2,
                Adjective3 = adjective3
            }, opSalesOrder, _PosMachineService.GetCurrentPosMachineName(), _UserService.GetCurrentUserLogin(), isLineMode, parentSalesOrderDetail, null);
            // Adjectives go to whichever line the add returned, which may be an existing line that
            // absorbed the quantity; its adjective array is replaced, and IsCustomized then keeps
            // it from absorbing later adds.
            if (!string.IsNullOrEmpty(adjective1) || !string.IsNullOrEmpty(adjective2) || !string.IsNullOrEmpty(adjective3))
            {
                var array = new List<string>();
                if (!string.IsNullOrEmpty(adjective1))
                {
                    array.Add(adjective1);
                }

                if (!string.IsNullOrEmpty(adjective2))
                {
                    array.Add(adjective2);
                }

                if (!string.IsNullOrEmpty(adjective3))
                {
                    array.Add(adjective3);
                }

                InternalAddAdjectivesToSalesOrderDetail(salesOrderDetailResult.SalesOrderDetail, array.ToArray());
            }
            // The returned RootSalesOrderDetail is the added or merged line itself; the root
            // passed to the internal add is null here.
            return new SalesOrderDetailResult()
            {
                SalesOrder = opSalesOrder.SalesOrder,
                RootSalesOrderDetail = salesOrderDetailResult.SalesOrderDetail
            };
        }

        /// <summary>
        /// Replaces the adjective array with one entry per name, Index counting from 1 and Qty 1.
        /// Empty or null input leaves the existing array, yet IsCustomized and the bit of value 16
        /// in ItemsCount are still set and totals recomputed.
        /// </summary>
        private void InternalAddAdjectivesToSalesOrderDetail(SalesOrderDetail salesOrderDetail, string[] adjectives)
        {
            if (adjectives != null && adjectives.Length != 0)
            {
                int index = 1;
                List<SalesOrderDetailAdjective> list = new List<SalesOrderDetailAdjective>();
                foreach (string name in adjectives)
                {
                    SalesOrderDetailAdjective salesOrderDetailAdjective = new SalesOrderDetailAdjective
                    {
                        SalesOrderDetailAdjectiveId = Guid.NewGuid(),
                        SalesOrderDetailId = salesOrderDetail.SalesOrderDetailId,
                        Index = index,
                        Qty = 1,
                        Name = name
                    };
                    list.Add(salesOrderDetailAdjective);
                    index++;
                }

                salesOrderDetail.SalesOrderDetailAdjectives = list.ToArray();
            }
            salesOrderDetail.IsCustomized = true;
            salesOrderDetail.ItemsCount |= 16;
            RefreshProperties(salesOrderDetail);
        }

        /// <summary>
        /// Sorts top-level lines by OrderDate and builds the display list with the order's
        /// LevelCount as the last level.
        /// </summary>
        public async Task<ObservableCollection<SalesOrderItem>> GetSalesOrderItemsByLevels(OpSalesOrder opSalesOrder)
        {
            IOrderedEnumerable<SalesOrderDetail> salesOrderDetails = from sod
                                                                         in opSalesOrder.SalesOrderDetails.Values
                                                                     orderby sod.OrderDate
                                                                     select sod;
            return GetSalesOrderItemsByLevel(salesOrderDetails, opSalesOrder.SalesOrder.LevelCount, opSalesOrder);
        }

        /// <summary>
        /// Builds the flat display list in two passes. The first drops tax parts and cancelled
        /// lines (and side dishes when asked), emits SP-set lines and their discount row at once,
        /// and queues their visible children with ParentInformation set, plus every other line. The
        /// second sorts the queue by CreateDate and, for each level from 0 to lastLevel, adds a
        /// header for levels 1 and up, then each line of that ComputedLevel with its discount,
        /// adjective and nested rows.
        /// </summary>
        public ObservableCollection<SalesOrderItem> GetSalesOrderItemsByLevel(IEnumerable<SalesOrderDetail> salesOrderDetails, int maxLevel, OpSalesOrder opSalesOrder, bool hideLevel = false, bool hideSetOrCompoElementDetail = false, bool hideSideDish = false)
        {
            ObservableCollection<SalesOrderItem> observableCollection = new ObservableCollection<SalesOrderItem>();
            List<SalesOrderDetail> list = new List<SalesOrderDetail>();
            foreach (SalesOrderDetail salesOrderDetail in salesOrderDetails)
            {
                // Tax parts and cancelled lines never appear, whatever the hide options.
                if (!salesOrderDetail.HasTaxPartElementDetailFlag && !salesOrderDetail.IsCancelled)
                {
                    if (!hideSideDish || !salesOrderDetail.HasDetailSideDishFlag)
                    {
                        if (salesOrderDetail.HasSPSetFlag)
                        {
                            observableCollection.Add(new SalesOrderItem
                            {
                                ProductId = salesOrderDetail.ProductId,
                                Status = salesOrderDetail.Status,
                                SendStatus = (ESendStatus)salesOrderDetail.SendStatus,
                                Type = ESalesOrderItemType.SalesOrderLine,
                                SalesOrderLine = new SalesOrderLine(salesOrderDetail)
                            });
                            // Any non-zero discount, of either sign, adds a special-offer row just
                            // after its line.
                            if (salesOrderDetail.DiscountValue != 0m)
                            {
                                observableCollection.Add(new SalesOrderItem
                                {
                                    Type = ESalesOrderItemType.SalesOrderDetailSpecialOffer,
                                    Status = salesOrderDetail.Status,
                                    SendStatus = (ESendStatus)salesOrderDetail.SendStatus,
                                    SalesOrderDetailSpecialOffer = new SalesOrderDetailSpecialOffer(salesOrderDetail)
                                });
                            }
                            if (salesOrderDetail.SalesOrderDetails != null && salesOrderDetail.SalesOrderDetails.Length != 0)
                            {
                                // The set's product is looked up once and its InternalCode is
                                // stamped on each visible child as ParentInformation.
                                Product product = _ProductService.GetProduct(salesOrderDetail.ProductId);
                                SalesOrderDetail[] elementDetails = salesOrderDetail.SalesOrderDetails;
                                foreach (SalesOrderDetail elementDetail in elementDetails)
                                {
                                    if (!elementDetail.HasTaxPartElementDetailFlag && !elementDetail.IsCancelled && (!hideSetOrCompoElementDetail || (!elementDetail.HasSetElementDetailFlag && !elementDetail.HasCompoElementDetailFlag)))
                                    {
                                        elementDetail.ParentInformation = product.InternalCode;
                                        list.Add(elementDetail);
                                    }
                                }
                            }
                        }
                        else
                        {
                            list.Add(salesOrderDetail);
                        }
                    }
                }
            }
            if (list != null && list.Count > 0)
            {
                // OrderBy is stable, so queued lines with equal CreateDate keep their queue order,
                // which keeps an SP set's children in array order.
                list = (from it in list
                        orderby it.CreateDate
                        select it).ToList();
                int lastLevel = maxLevel;
                // With semantic levels active, the last level becomes the highest ComputedLevel
                // among queued lines, raised to OffsetLevel: computed levels 1 and 3 with
                // OffsetLevel 4 give headers 1 to 4. Otherwise maxLevel is used, and a line whose
                // ComputedLevel lies outside 0 to lastLevel gets no row.
                if (SemanticLevelRules.IsActive(opSalesOrder.SalesOrder.IsLevelSales, _SystemConfigurationStateService.GetBusinessConfigurationSystemConfiguration().Data.UseComputedLevel))
                {
                    int maxComputedLevel = 0;
                    foreach (SalesOrderDetail lineDetail in list)
                    {
                        if (lineDetail.ComputedLevel > maxComputedLevel)
                        {
                            maxComputedLevel = lineDetail.ComputedLevel;
                        }
                    }
                    lastLevel = maxComputedLevel;
                    lastLevel = Math.Max(lastLevel, opSalesOrder.SalesOrder.OffsetLevel);
                }
                for (int level = 0; level <= lastLevel; level++)
                {
                    // Level 0 never gets a header; IsStartLevel marks the header matching the
                    // order's OffsetLevel.
                    if (level != 0 && !hideLevel)
                    {
                        observableCollection.Add(new SalesOrderItem
                        {
                            Type = ESalesOrderItemType.SalesOrderDetailLevel,
                            SalesOrderDetailLevel = new SalesOrderDetailLevel
                            {
                                Level = level,
                                IsLevelSales = true,
                                IsStartLevel = level == opSalesOrder.SalesOrder.OffsetLevel,
                                RequestDate = opSalesOrder.SalesOrder?.GetRequestDate(level)
                            }
                        });
                    }
                    foreach (SalesOrderDetail levelDetail in list)
                    {
                        if (levelDetail.ComputedLevel == level)
                        {
                            observableCollection.Add(new SalesOrderItem
                            {
                                ProductId = levelDetail.ProductId,
                                Status = levelDetail.Status,
                                SendStatus =(ESendStatus)levelDetail.SendStatus,
                                Type = ESalesOrderItemType.SalesOrderLine,
                                IsSetDetailElement = levelDetail.HasSetElementDetailFlag,
                                SalesOrderLine = new SalesOrderLine(levelDetail)
                            });
                            if (levelDetail.DiscountValue != 0m)
                            {
                                observableCollection.Add(new SalesOrderItem
                                {
                                    Type = ESalesOrderItemType.SalesOrderDetailSpecialOffer,
                                    Status = levelDetail.Status,
                                    SendStatus = (ESendStatus)levelDetail.SendStatus,
                                    SalesOrderDetailSpecialOffer = new SalesOrderDetailSpecialOffer(levelDetail)
                                });
                            }
                            // Adjective rows require both the contains-adjectives flag and a
                            // non-null array.
                            if (levelDetail.HasContainsAdjectivesFlag && levelDetail.SalesOrderDetailAdjectives != null)
                            {
                                SalesOrderDetailAdjective[] salesOrderDetailAdjectives = levelDetail.SalesOrderDetailAdjectives;
                                foreach (SalesOrderDetailAdjective salesOrderDetailAdjective in salesOrderDetailAdjectives)
                                {
                                    observableCollection.Add(new SalesOrderItem
                                    {
                                        Type = ESalesOrderItemType.SalesOrderDetailAdjective,
                                        Status = levelDetail.Status,
                                        SendStatus = (ESendStatus)levelDetail.SendStatus,
                                        SalesOrderDetailAdjective = salesOrderDetailAdjective
                                    });
                                }
                            }
                            // Nested rows follow the line's own adjective rows and recurse through
                            // all descendants.
                            AppendSalesOrderDetailItem(observableCollection, levelDetail, hideSetOrCompoElementDetail);
                        }
                    }
                }
            }
            return observableCollection;
        }

        /// <summary>
        /// Appends rows for a line's children when it is flagged as containing details, ordering
        /// set and SP-set children by LevelInSet, with a stable sort keeping array order on ties.
        /// Child rows take the parent's Status and SendStatus and receive the parent's Qty through
        /// SalesOrderDetailItem. Tax parts are skipped; cancelled children are not filtered here.
        /// </summary>
        private static void AppendSalesOrderDetailItem(ObservableCollection<SalesOrderItem> list, SalesOrderDetail sod, bool hideSetOrCompoElementDetail = false)
        {
            if (sod.HasContainsDetailsFlag && sod.SalesOrderDetails != null)
            {
                IEnumerable<SalesOrderDetail> enumerable = sod.SalesOrderDetails;
                if (sod.HasSetFlag || sod.HasSPSetFlag)
                {
                    enumerable = from it in enumerable
                                 orderby it.LevelInSet
                                 select it;
                }
                foreach (SalesOrderDetail item in enumerable)
                {
                    if (!item.HasTaxPartElementDetailFlag && (!hideSetOrCompoElementDetail || (!item.HasSetElementDetailFlag && !item.HasCompoElementDetailFlag)))
                    {
                        SalesOrderItem salesOrderItem = new SalesOrderItem
                        {
                            ProductId = item.ProductId,
                            Status = sod.Status,
                            SendStatus = (ESendStatus)sod.SendStatus,
                            Type = ESalesOrderItemType.SalesOrderDetailItem,
                            SalesOrderDetailItem = new SalesOrderDetailItem(item, sod.Qty)
                        };
                        list.Add(salesOrderItem);
                        if (item.DiscountValue != 0m)
                        {
                            list.Add(new SalesOrderItem
                            {
                                Type = ESalesOrderItemType.SalesOrderDetailSpecialOffer,
                                Status = sod.Status,
                                SendStatus = (ESendStatus)sod.SendStatus,
                                SalesOrderDetailSpecialOffer = new SalesOrderDetailSpecialOffer(item)
                            });
                        }
                        if (item.HasContainsAdjectivesFlag && item.SalesOrderDetailAdjectives != null)
                        {
                            SalesOrderDetailAdjective[] salesOrderDetailAdjectives = item.SalesOrderDetailAdjectives;
                            for (int i = 0; i < salesOrderDetailAdjectives.Length; i++)
                            {
                                SalesOrderDetailAdjective salesOrderDetailAdjective = salesOrderDetailAdjectives[i];
                                list.Add(new SalesOrderItem
                                {
                                    Type = ESalesOrderItemType.SalesOrderDetailAdjective,
                                    Status = sod.Status,
                                    SendStatus = (ESendStatus)sod.SendStatus,
                                    SalesOrderDetailAdjective = salesOrderDetailAdjective
                                });
                            }
                        }
                        // The nested call passes no hide option, so set and composition elements
                        // are hidden only among the direct children of a displayed line.
                        AppendSalesOrderDetailItem(list, item);
                    }
                }
            }
        }

        /// <summary>
        /// Flattens the order's trees so children, which are not dictionary keys, can be found,
        /// then climbs to the top.
        /// </summary>
        public SalesOrderDetail GetRootSalesOrderDetail(OpSalesOrder opSalesOrder, SalesOrderDetail salesOrderDetail)
        {
            IEnumerable<SalesOrderDetail> linearSalesOrderDetails = GetLinearSalesOrderDetails(opSalesOrder.SalesOrderDetails.Values);
            return FindRootInLinearSalesOrders(salesOrderDetail.SalesOrderDetailId, linearSalesOrderDetails);
        }

        /// <summary>
        /// Finds the line with the id and follows ParentSalesOrderDetailId upward until a line with
        /// no parent, rescanning the list at each step. For C under B under A it returns A; null if
        /// any id on the chain is absent.
        /// </summary>
        public SalesOrderDetail FindRootInLinearSalesOrders(Guid salesOrderDetailId, IEnumerable<SalesOrderDetail> linearSalesOrderDetails)
        {
            foreach (SalesOrderDetail linearSalesOrderDetail in linearSalesOrderDetails)
            {
                if (linearSalesOrderDetail.SalesOrderDetailId == salesOrderDetailId)
                {
                    if (!linearSalesOrderDetail.ParentSalesOrderDetailId.HasValue)
                    {
                        return linearSalesOrderDetail;
                    }
                    return FindRootInLinearSalesOrders(linearSalesOrderDetail.ParentSalesOrderDetailId.Value, linearSalesOrderDetails);
                }
            }
            return null;
        }

        /// <summary>
        /// Delegates to RemoveLevelOffline; no server call is made.
        /// </summary>
        public SalesOrder RemoveLevel(OpSalesOrder opSalesOrder, int level)
        {
            return RemoveLevelOffline(opSalesOrder, level);
        }

        /// <summary>
        /// Moves a line, or a split-off part of it, by step levels. SP sets are refused; moving up
        /// refuses a sent line at level 1 or below unless it is a set, and a line already at level
        /// 0 is returned unchanged. When qty is below the line's Qty, the line is split first and
        /// only the new part moves.
        /// </summary>
        public async Task<SalesOrder> MoveLevelAsync(OpSalesOrder opSalesOrder, SalesOrderDetail salesOrderDetail, double qty, int step)
        {
            if (HasSPSetFlag(salesOrderDetail))
            {
                throw new Exception("Cet article ne peut pas être déplacé");
            }
            if (step < 0)
            {
                // Only SendStatus exactly 1 is tested; other positive statuses pass this guard.
                if (salesOrderDetail.SendStatus == 1 && salesOrderDetail.Level <= 1 && !HasSetFlag(salesOrderDetail))
                {
                    throw new Exception("Un article envoyé ne peut pas remonter au niveau direct");
                }
                if (salesOrderDetail.Level == 0)
                {
                    return opSalesOrder.SalesOrder;
                }
            }
            if (qty < salesOrderDetail.Qty)
            {
                salesOrderDetail = await SplitInTwoOfflineAsync(opSalesOrder, salesOrderDetail, qty);
            }
            // The base is ComputedLevel unless the line already has IsLevelFixed, in which case
            // its stored Level is used; the result is floored at 0. ComputedLevel 2 with step -1
            // gives 1; Level 0 with step -3 gives 0. IsLevelFixed is then set and the off-level
            // flag cleared.
            salesOrderDetail.Level = Math.Max(((!salesOrderDetail.IsLevelFixed) ? salesOrderDetail.ComputedLevel : salesOrderDetail.Level) + step, 0);
            salesOrderDetail.xFlags = FixLevel(salesOrderDetail.xFlags);
            // Only direct children follow the new level; grandchildren keep theirs.
            if (salesOrderDetail.SalesOrderDetails != null)
            {
                SalesOrderDetail[] salesOrderDetails = salesOrderDetail.SalesOrderDetails;
                foreach (SalesOrderDetail detail in salesOrderDetails)
                {
                    detail.Level = salesOrderDetail.Level;
                    detail.xFlags = FixLevel(detail.xFlags);
                }
            }
            _SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
            return opSalesOrder.SalesOrder;
        }

        /// <summary>
        /// Splits qty off a line into a new copy under the same parent and lowers the line to the
        /// remainder. Children are copied and scaled unless the line is an SP set. Example: Qty 5
        /// split by 2 gives a copy of 2 and leaves 3; a child of 10 becomes 4 on the copy and 6 on
        /// the line that stays.
        /// </summary>
        private async Task<SalesOrderDetail> SplitInTwoOfflineAsync(OpSalesOrder opSalesOrder, SalesOrderDetail salesOrderDetail, double qty)
        {
            bool applyToDetails = !HasSPSetFlag(salesOrderDetail);
            SalesOrderDetail parentSalesOrderDetail = null;
            if (salesOrderDetail.ParentSalesOrderDetailId.HasValue)
            {
                Guid parentId = salesOrderDetail.ParentSalesOrderDetailId.Value;
                // The parent may sit at any depth, so it is searched in the flattened trees; if it
                // is not found, the copy becomes a top-level line.
                parentSalesOrderDetail = (from sod in GetLinearSalesOrderDetails(opSalesOrder.SalesOrderDetails.Values)
                                          where sod.SalesOrderDetailId == parentId
                                          select sod).FirstOrDefault();
            }
            SalesOrderDetail newSod = await InternalCopySalesOrderDetail(opSalesOrder, salesOrderDetail, qty, salesOrderDetail.IsStockBinding, salesOrderDetail.Status, salesOrderDetail.SendStatus, applyToDetails, parentSalesOrderDetail, _UserService.GetCurrentUserLogin(), _PosMachineService.GetCurrentPosMachineName());
            // The current Qty is rounded to three decimals away from zero and qty with the default
            // to-even rounding before subtracting.
            ChangeQtyForSplit(Math.Round(salesOrderDetail.Qty, 3, MidpointRounding.AwayFromZero) - Math.Round(qty, 3), salesOrderDetail, applyToDetails);
            // Both halves are marked price-changed, so neither absorbs later adds of the same
            // product.
            salesOrderDetail.IsUnitPriceChanged = true;
            newSod.IsUnitPriceChanged = true;
            return newSod;
        }

        /// <summary>
        /// Sets a line's quantity for a split and rescales its discount: a percent is recomputed by
        /// SalesOrderDetailRules.PercentDiscount, a fixed amount is prorated and rounded to cents,
        /// so -3.00 on Qty 3 becomes -2.00 on Qty 2. Non-cancelled children are scaled by their
        /// ratio to the parent's old Qty, recursively.
        /// </summary>
        private void ChangeQtyForSplit(double qty, SalesOrderDetail salesOrderDetail, bool applyToDetails)
        {
            double originalQty = salesOrderDetail.Qty;
            salesOrderDetail.Qty = qty;
            if (salesOrderDetail.DiscountPercentInfo.HasValue)
            {
                salesOrderDetail.DiscountValue = SalesOrderDetailRules.PercentDiscount(salesOrderDetail.DiscountPercentInfo.Value, salesOrderDetail.UnitPrice, qty);
            }
#pragma warning disable S1125 // Boolean literals should not be redundant
            else if (salesOrderDetail.DiscountValue != 0m && originalQty != 0d)
            {
                // The test on originalQty keeps a zero quantity from reaching the decimal
                // division.
                salesOrderDetail.DiscountValue = Math.Round(salesOrderDetail.DiscountValue / (decimal)originalQty * (decimal)qty, 2, MidpointRounding.AwayFromZero);
            }
#pragma warning restore S1125 // Boolean literals should not be redundant
            RefreshProperties(salesOrderDetail);
            if (applyToDetails && salesOrderDetail.SalesOrderDetails != null)
            {
                SalesOrderDetail[] salesOrderDetails = salesOrderDetail.SalesOrderDetails;
                foreach (SalesOrderDetail detail in salesOrderDetails)
                {
                    if (!detail.IsCancelled)
                    {
                        // Child quantities are rounded to three decimals away from zero;
                        // originalQty is the parent's quantity before this call.
                        ChangeQtyForSplit(Math.Round(qty * (detail.Qty / originalQty), 3, MidpointRounding.AwayFromZero), detail, applyToDetails);
                    }
                }
            }
        }

        /// <summary>
        /// Removes level levelToRemove. Without semantic levels each flattened line at or above it
        /// drops one level, so levels 1, 2, 3 after removing 2 become 1, 1, 2. In both modes
        /// LevelCount is reset to the highest stored Level, 0 when there are no lines, and
        /// OffsetLevel is capped at it. A level of 0 or below only refreshes the order.
        /// </summary>
        public SalesOrder RemoveLevelOffline(OpSalesOrder opSalesOrder, int levelToRemove)
        {
            IEnumerable<SalesOrderDetail> iEnumLinearSod = GetLinearSalesOrderDetails(opSalesOrder.SalesOrderDetails.Values);
            if (levelToRemove > 0)
            {
#pragma warning disable S3267 // Loops should be simplified with "LINQ" expressions
                if (!SemanticLevelRules.IsActive(opSalesOrder.SalesOrder.IsLevelSales, _SystemConfigurationStateService.GetBusinessConfigurationSystemConfiguration().Data.UseComputedLevel))
                {
                    int removedLevel = levelToRemove;
                    // The sort does not change the outcome, as each line is decided on its own
                    // Level.
                    foreach (SalesOrderDetail item in from it in iEnumLinearSod
                                                      orderby it.CreateDate, it.Position
                                                      select it)
                    {
                        if (item.Level >= removedLevel)
                        {
                            item.Level--;
                        }
                    }
                }
                int maxLevel = 0;
                foreach (SalesOrderDetail item in from it in iEnumLinearSod
                                                  orderby it.CreateDate, it.Position
                                                  select it)
                {
                    if (item.Level > maxLevel)
                    {
                        maxLevel = item.Level;
                    }
                }
#pragma warning restore S3267 // Loops should be simplified with "LINQ" expressions
                // LevelCount is derived from stored Level values only; ComputedLevel plays no part
                // here.
                opSalesOrder.SalesOrder.LevelCount = maxLevel;
                if (opSalesOrder.SalesOrder.OffsetLevel > maxLevel)
                {
                    opSalesOrder.SalesOrder.OffsetLevel = maxLevel;
                }
            }
            _SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
            return opSalesOrder.SalesOrder;
        }

        /// <summary>
        /// Replaces a line's adjectives with the given names, Index counting from 0. A sent line is
        /// first swapped for an editable copy, with a negative line cancelling the sent one, and
        /// the copy is what gets edited and returned. Totals are not recomputed here.
        /// </summary>
        public SalesOrderDetail AddAdjectivesOffline(SalesOrderDetail salesOrderDetail, string[] adjectives, OpSalesOrder opSalesOrder, SalesOrderDetail parentSalesOrderDetail = null)
        {
            salesOrderDetail = GetSalesOrderDetailForEditionAfterSended(salesOrderDetail, opSalesOrder, parentSalesOrderDetail);
            List<SalesOrderDetailAdjective> list = new List<SalesOrderDetailAdjective>();
            foreach (string name in adjectives)
            {
                SalesOrderDetailAdjective item = new SalesOrderDetailAdjective
                {
                    SalesOrderDetailAdjectiveId = Guid.NewGuid(),
                    SalesOrderDetailId = salesOrderDetail.SalesOrderDetailId,
                    Index = list.Count,
                    Qty = 1,
                    Name = name
                };
                list.Add(item);
            }
            salesOrderDetail.SalesOrderDetailAdjectives = list.ToArray();
            if (salesOrderDetail.SalesOrderDetailAdjectives.Length != 0)
            {
                // The contains-adjective flag is set or cleared to match the array, so an empty
                // names array clears it.
                salesOrderDetail.ItemsCount = SalesOrderDetail.SetContainsAdjectiveFlagToItemsCount(salesOrderDetail.ItemsCount);
            }
            else
            {
                salesOrderDetail.ItemsCount = SalesOrderDetail.RemoveContainsAdjectiveFlagToItemsCount(salesOrderDetail.ItemsCount);
            }
            return salesOrderDetail;
        }

        /// <summary>
        /// Copies a line with a new id, the given quantity, statuses, user and POS machine, and the
        /// current server time for its dates. The discount is prorated by qty over the source Qty
        /// and rounded to cents: -4.00 on Qty 4 copied at 1 gives -1.00. NegativeReason starts null
        /// and ProductCode is not among the copied fields.
        /// </summary>
        public async Task<SalesOrderDetail> InternalCopySalesOrderDetail(OpSalesOrder opSalesOrder, SalesOrderDetail salesOrderDetail, double qty, bool isStockBinding, ESalesStatus salesStatus, int sendStatus, bool copyDetails, SalesOrderDetail parentSalesOrderDetail, string userLogin, string posMachineName, Guid? cancelledSalesOrderDetailId = null)
        {
            DateTime currentDate = _ConfigDataStore.Context.ServerDateTimeNow;

            SalesOrderDetail copySalesOrderDetail = new SalesOrderDetail
            {
                SalesOrderDetailId = Guid.NewGuid(),
                SalesOrderId = opSalesOrder.SalesOrder.SalesOrderId,
                AdditionalInfo = salesOrderDetail.AdditionalInfo,
                AffectedUserLogin = salesOrderDetail.AffectedUserLogin,
                AffectedGuestName = salesOrderDetail.AffectedGuestName,
                CreateDate = currentDate,
                CustomerAccountingAccountId = salesOrderDetail.CustomerAccountingAccountId,
                DiscountPercentInfo = salesOrderDetail.DiscountPercentInfo,
                DiscountValue = Math.Round(salesOrderDetail.DiscountValue * (decimal)qty / (decimal)salesOrderDetail.Qty, 2, MidpointRounding.AwayFromZero),
                IsCustomized = salesOrderDetail.IsCustomized,
                IsFree = salesOrderDetail.IsFree,
                IsStockBinding = isStockBinding,
                IsWoTax = salesOrderDetail.IsWoTax,
                IsUnitPriceChanged = salesOrderDetail.IsUnitPriceChanged,
                ItemsCount = salesOrderDetail.ItemsCount,
                UnitGuestValue = salesOrderDetail.UnitGuestValue,
                Level = salesOrderDetail.Level,
                LevelInSet = salesOrderDetail.LevelInSet,
                ModifiedDate = currentDate,
                Name = salesOrderDetail.Name,
                NegativeReason = null,
                OrderDate = currentDate,
                OrderPosMachineName = posMachineName,
                OrderUserLogin = userLogin,
                PrintLocations = salesOrderDetail.PrintLocations,
                ProductId = salesOrderDetail.ProductId,
                ProductConfigurationId = salesOrderDetail.ProductConfigurationId,
                CancelledSalesOrderDetailId = cancelledSalesOrderDetailId,
                Qty = qty,
                SendStatus = sendStatus,
                Status = salesStatus,
                TaxId = salesOrderDetail.TaxId,
                TaxRate = salesOrderDetail.TaxRate,
                TaxCode = salesOrderDetail.TaxCode,
                UnitPrice = salesOrderDetail.UnitPrice,
                xFlags = salesOrderDetail.xFlags
            };

            // Totals are computed as soon as the copy exists; it is then attached either to the
            // order's dictionary or to the parent's array, which marks the parent customized.
            if (parentSalesOrderDetail == null)
            {
                RefreshProperties(copySalesOrderDetail);
                opSalesOrder.SalesOrderDetails.Add(copySalesOrderDetail.SalesOrderDetailId, copySalesOrderDetail);
            }
            else
            {
                copySalesOrderDetail.ParentSalesOrderDetailId = parentSalesOrderDetail.SalesOrderDetailId;
                RefreshProperties(copySalesOrderDetail);
                var currentDetails = parentSalesOrderDetail.SalesOrderDetails != null ? parentSalesOrderDetail.SalesOrderDetails.ToList() : new List<SalesOrderDetail>();
                currentDetails.Add(copySalesOrderDetail);

                parentSalesOrderDetail.SalesOrderDetails = currentDetails.ToArray();
                parentSalesOrderDetail.IsCustomized = true;
            }
            // NextLevelToSend is cleared whenever a copy is added.
            opSalesOrder.SalesOrder.NextLevelToSend = null;

            // With copyDetails, adjectives are cloned with new ids and each non-cancelled child is
            // copied recursively at the same proportion. Each recursive call already appends its
            // copy to this copy's array; the array is then rebuilt from detailList.
            if (copyDetails)
            {
                List<SalesOrderDetailAdjective> list = new List<SalesOrderDetailAdjective>();
                if (salesOrderDetail.SalesOrderDetailAdjectives != null)
                {
                    for (int i = 0; i < salesOrderDetail.SalesOrderDetailAdjectives.Length; i++)
                    {
                        SalesOrderDetailAdjective salesOrderDetailAdjective = salesOrderDetail.SalesOrderDetailAdjectives[i];
                        SalesOrderDetailAdjective item = new SalesOrderDetailAdjective
                        {
                            Index = salesOrderDetailAdjective.Index,
                            Name = salesOrderDetailAdjective.Name,
                            Qty = salesOrderDetailAdjective.Qty,
                            SalesOrderDetailAdjectiveId = Guid.NewGuid(),
                            SalesOrderDetailId = copySalesOrderDetail.SalesOrderDetailId
                        };
                        list.Add(item);
                    }
                }
                copySalesOrderDetail.SalesOrderDetailAdjectives = list.ToArray();

                double originalQty = salesOrderDetail.Qty;                
                List<SalesOrderDetail> detailList = new List<SalesOrderDetail>();
                if(salesOrderDetail.SalesOrderDetails != null)
                {
                    foreach (SalesOrderDetail detail in salesOrderDetail.SalesOrderDetails.ToArray())
                    {
                        if (!detail.IsCancelled)
                        {
                            double detailOriginalQty = detail.Qty;
                            // Child quantities use the source line's Qty as the base with
                            // three-decimal rounding away from zero: copying a Qty 4 line at 2
                            // gives a child of 8 a copy of 4.
                            double splitQty = Math.Round(qty * (detailOriginalQty / originalQty), 3, MidpointRounding.AwayFromZero);
                            var detailSod = await InternalCopySalesOrderDetail(opSalesOrder, detail, splitQty, isStockBinding, salesStatus, sendStatus, copyDetails, copySalesOrderDetail, userLogin, posMachineName);
                            detailList.Add(detailSod);
                        }
                    }
                }
                copySalesOrderDetail.SalesOrderDetails = detailList.ToArray();
            }

            RefreshProperties(copySalesOrderDetail);
            return copySalesOrderDetail;
        }

        /// <summary>
        /// Cancels a line by adding a mirror with Qty and DiscountValue negated, linked both ways
        /// through CancelledSalesOrderDetailId. Qty 2 at 5.00 with discount -1.00 gives a negative
        /// with TotalDue -10.00 + 1.00 = -9.00 against 9.00 on the line it cancels. The mirror has
        /// status NotGenerated and SendStatus 0 unless the source SendStatus was negative. An
        /// already cancelled line gets no mirror: its children are processed under it and it is
        /// returned.
        /// </summary>
        public async Task<SalesOrderDetail> InternalCreateAndAddNegativeSalesOrderDetail(OpSalesOrder opSalesOrder, SalesOrderDetail salesOrderDetail, string userLogin, string posMachineName, string reason, bool isSalesOrderCancellation)
        {
            double qty = salesOrderDetail.Qty;

            SalesOrderDetail negativeSalesOrderDetail = null;
            if (!salesOrderDetail.IsCancelled)
            {
                DateTime currentDateTime = _ConfigDataStore.Context.ServerDateTimeNow;
                negativeSalesOrderDetail = new SalesOrderDetail
                {
                    SalesOrderDetailId = Guid.NewGuid(),
                    AdditionalInfo = salesOrderDetail.AdditionalInfo,
                    AffectedUserLogin = salesOrderDetail.AffectedUserLogin,
                    AffectedGuestName = salesOrderDetail.AffectedGuestName,
                    CreateDate = currentDateTime,
                    CustomerAccountingAccountId = salesOrderDetail.CustomerAccountingAccountId,
                    DiscountPercentInfo = salesOrderDetail.DiscountPercentInfo,
                    DiscountValue = -salesOrderDetail.DiscountValue,
                    IsCancelled = salesOrderDetail.IsCancelled,
                    IsCustomized = salesOrderDetail.IsCustomized,
                    IsFree = salesOrderDetail.IsFree,
                    IsStockBinding = salesOrderDetail.IsStockBinding,
                    IsWoTax = salesOrderDetail.IsWoTax,
                    IsUnitPriceChanged = salesOrderDetail.IsUnitPriceChanged,
                    ItemsCount = salesOrderDetail.ItemsCount,
                    UnitGuestValue = salesOrderDetail.UnitGuestValue,
                    Level = salesOrderDetail.Level,
                    LevelInSet = salesOrderDetail.LevelInSet,
                    ModifiedDate = currentDateTime,
                    Name = salesOrderDetail.Name,
                    NegativeReason = reason,
                    OrderDate = currentDateTime,
                    OrderPosMachineName = posMachineName,
                    OrderUserLogin = userLogin,
                    PrintLocations = salesOrderDetail.PrintLocations,
                    ProductCode = salesOrderDetail.ProductCode,
                    ProductId = salesOrderDetail.ProductId,
                    ProductConfigurationId = salesOrderDetail.ProductConfigurationId,
                    Qty = -qty,
                    SalesOrderId = opSalesOrder.SalesOrder.SalesOrderId,
                    SendStatus = ((salesOrderDetail.SendStatus < 0) ? salesOrderDetail.SendStatus : 0),
                    Status = ESalesStatus.NotGenerated,
                    TaxId = salesOrderDetail.TaxId,
                    TaxRate = salesOrderDetail.TaxRate,
                    TaxCode = salesOrderDetail.TaxCode,
                    UnitPrice = salesOrderDetail.UnitPrice,
                    xFlags = salesOrderDetail.xFlags,
                    CancelledSalesOrderDetailId = salesOrderDetail.SalesOrderDetailId
                };
                
                // Gift card lines mark both sides canceled in ExtendStatus and give them the same
                // ShippedDate.
                if (SalesOrderDetail.xFlagsGiftCard(salesOrderDetail.xFlags))
                {
                    negativeSalesOrderDetail.ExtendStatus = (salesOrderDetail.ExtendStatus = GiftCardSalesOrderDetail.ExtendStatus_Canceled);
                    salesOrderDetail.ShippedDate = _ConfigDataStore.Context.ServerDateTimeNow;
                    negativeSalesOrderDetail.ShippedDate = salesOrderDetail.ShippedDate;
                }
                RefreshProperties(negativeSalesOrderDetail);

                // Added without a parent id, so the negative is a top-level line even when the
                // line it cancels is a child.
                opSalesOrder.SalesOrderDetails.Add(negativeSalesOrderDetail.SalesOrderDetailId, negativeSalesOrderDetail);
                opSalesOrder.SalesOrder.NextLevelToSend = null;

                List<SalesOrderDetailAdjective> list = new List<SalesOrderDetailAdjective>();
                if (salesOrderDetail.SalesOrderDetailAdjectives != null)
                {
                    foreach (SalesOrderDetailAdjective adjective in salesOrderDetail.SalesOrderDetailAdjectives)
                    {
                        SalesOrderDetailAdjective item = new SalesOrderDetailAdjective
                        {
                            Index = adjective.Index,
                            Name = adjective.Name,
                            Qty = adjective.Qty,
                            SalesOrderDetailAdjectiveId = Guid.NewGuid(),
                            SalesOrderDetailId = negativeSalesOrderDetail.SalesOrderDetailId
                        };
                        list.Add(item);
                    }
                }
                negativeSalesOrderDetail.SalesOrderDetailAdjectives = list.ToArray();

                // Children are processed under the negative line.
                // InternalCreateAndAddNegativeSalesOrderDetailDetail attaches each negative child
                // to it.
                if (salesOrderDetail.SalesOrderDetails != null && salesOrderDetail.SalesOrderDetails.Length != 0)
                {
                    var sods = salesOrderDetail.SalesOrderDetails.ToArray();
                    foreach (SalesOrderDetail salesOrderDetailDetail in sods)
                    {
                        InternalCreateAndAddNegativeSalesOrderDetailDetail(opSalesOrder, negativeSalesOrderDetail, salesOrderDetailDetail, userLogin, posMachineName, null, isSalesOrderCancellation);
                    }
                }

#pragma warning disable S1125 // Boolean literals should not be redundant
                // Both lines are flagged cancelled only when the line belongs to this order, the
                // call is not part of a whole-order cancellation, and the line is not in line
                // mode; otherwise both keep IsCancelled as it was.
                if (opSalesOrder.SalesOrder.SalesOrderId == salesOrderDetail.SalesOrderId && !isSalesOrderCancellation && !SalesOrderDetail.xFlagsLineMode(salesOrderDetail.xFlags))
                {
                    salesOrderDetail.IsCancelled = true;
                    salesOrderDetail.ModifiedDate = currentDateTime;
                    negativeSalesOrderDetail.IsCancelled = true;
                }
#pragma warning restore S1125 // Boolean literals should not be redundant

                // The reverse link makes GetLastSodOfTargetLevel refuse the cancelled line for
                // merges.
                salesOrderDetail.CancelledSalesOrderDetailId = negativeSalesOrderDetail.SalesOrderDetailId;
                RefreshProperties(negativeSalesOrderDetail);
                return negativeSalesOrderDetail;
            }
            if (salesOrderDetail.SalesOrderDetails != null && salesOrderDetail.SalesOrderDetails.Length != 0)
            {
                var sods = salesOrderDetail.SalesOrderDetails.ToArray();
                foreach (SalesOrderDetail salesOrderDetailDetail in sods)
                {
                    InternalCreateAndAddNegativeSalesOrderDetailDetail(opSalesOrder, salesOrderDetail, salesOrderDetailDetail, userLogin, posMachineName, null, isSalesOrderCancellation);
                }
            }

            RefreshProperties(salesOrderDetail);
            return salesOrderDetail;
        }

        /// <summary>
        /// Child counterpart of the negative line: the same mirrored fields, but it keeps the
        /// child's CreateDate, gets the given parent's id, is appended to that parent's array
        /// (flagged as containing details) and never enters the dictionary. Neither side is flagged
        /// cancelled here. Returns null for an already cancelled child, whose own children are
        /// still processed under it.
        /// </summary>
        public SalesOrderDetail InternalCreateAndAddNegativeSalesOrderDetailDetail(OpSalesOrder opSalesOrder, SalesOrderDetail parentSalesOrderDetail, SalesOrderDetail salesOrderDetail, string userLogin, string posMachineName, string reason, bool isSalesOrderCancellation)
        {
            double qty = salesOrderDetail.Qty;
            SalesOrderDetail negativeSalesOrderDetail = null;
            if (!salesOrderDetail.IsCancelled)
            {
                DateTime currentDate = _ConfigDataStore.Context.ServerDateTimeNow;
                negativeSalesOrderDetail = new SalesOrderDetail
                {
                    SalesOrderDetailId = Guid.NewGuid(),
                    AdditionalInfo = salesOrderDetail.AdditionalInfo,
                    AffectedUserLogin = salesOrderDetail.AffectedUserLogin,
                    AffectedGuestName = salesOrderDetail.AffectedGuestName,
                    CreateDate = salesOrderDetail.CreateDate,
                    CustomerAccountingAccountId = salesOrderDetail.CustomerAccountingAccountId,
                    DiscountPercentInfo = salesOrderDetail.DiscountPercentInfo,
                    DiscountValue = -salesOrderDetail.DiscountValue,
                    IsCancelled = salesOrderDetail.IsCancelled,
                    IsCustomized = salesOrderDetail.IsCustomized,
                    IsFree = salesOrderDetail.IsFree,
                    IsStockBinding = salesOrderDetail.IsStockBinding,
                    IsWoTax = salesOrderDetail.IsWoTax,
                    IsUnitPriceChanged = salesOrderDetail.IsUnitPriceChanged,
                    ItemsCount = salesOrderDetail.ItemsCount,
                    UnitGuestValue = salesOrderDetail.UnitGuestValue,
                    Level = salesOrderDetail.Level,
                    LevelInSet = salesOrderDetail.LevelInSet,
                    ModifiedDate = _ConfigDataStore.Context.ServerDateTimeNow,
                    Name = salesOrderDetail.Name,
                    NegativeReason = reason,
                    OrderDate = currentDate,
                    OrderPosMachineName = posMachineName,
                    OrderUserLogin = userLogin,
                    ParentSalesOrderDetailId = parentSalesOrderDetail.SalesOrderDetailId,
                    PrintLocations = salesOrderDetail.PrintLocations,
                    ProductCode = salesOrderDetail.ProductCode,
                    ProductId = salesOrderDetail.ProductId,
                    ProductConfigurationId = salesOrderDetail.ProductConfigurationId,
                    Qty = -qty,
                    SalesOrderId = opSalesOrder.SalesOrder.SalesOrderId,
                    SendStatus = ((salesOrderDetail.SendStatus < 0) ? salesOrderDetail.SendStatus : 0),
                    Status = ESalesStatus.NotGenerated,
                    TaxId = salesOrderDetail.TaxId,
                    TaxRate = salesOrderDetail.TaxRate,
                    TaxCode = salesOrderDetail.TaxCode,
                    UnitPrice = salesOrderDetail.UnitPrice,
                    xFlags = salesOrderDetail.xFlags,
                    CancelledSalesOrderDetailId = salesOrderDetail.SalesOrderDetailId
                };
                var parentDetails = parentSalesOrderDetail.SalesOrderDetails != null ? parentSalesOrderDetail.SalesOrderDetails.ToList() : new List<SalesOrderDetail>();
                parentDetails.Add(negativeSalesOrderDetail);
                parentSalesOrderDetail.SalesOrderDetails = parentDetails.ToArray();
                SetContainsDetailsFlag(parentSalesOrderDetail);
                salesOrderDetail.CancelledSalesOrderDetailId = negativeSalesOrderDetail.SalesOrderDetailId;
            }
            // Grandchildren go under the new negative child when one was made, otherwise under the
            // child itself.
            var childParent = negativeSalesOrderDetail ?? salesOrderDetail;
            if (salesOrderDetail.SalesOrderDetails != null && salesOrderDetail.SalesOrderDetails.Length != 0)
            {
                var sods = salesOrderDetail.SalesOrderDetails.ToArray();
                foreach (SalesOrderDetail salesOrderDetailDetail in sods)
                {
                    InternalCreateAndAddNegativeSalesOrderDetailDetail(opSalesOrder, childParent, salesOrderDetailDetail, userLogin, posMachineName, null, isSalesOrderCancellation);
                }
            }
            if (negativeSalesOrderDetail != null)
                RefreshProperties(negativeSalesOrderDetail);
            return negativeSalesOrderDetail;
        }

        /// <summary>
        /// Before editing a sent, uncancelled line (SendStatus at least 1), makes an editable copy
        /// at the same quantity with status NotGenerated, SendStatus 0 and copied details under the
        /// same parent, then cancels the sent line with a negative one. Both new lines take the
        /// sent line's CreateDate, so sorts by CreateDate keep them where it was. Unsent or
        /// cancelled lines are returned as they are.
        /// </summary>
        public SalesOrderDetail GetSalesOrderDetailForEditionAfterSended(SalesOrderDetail salesOrderDetail, OpSalesOrder opSalesOrder, SalesOrderDetail parentSalesOrderDetail = null)
        {
            if (salesOrderDetail.SendStatus >= 1 && !salesOrderDetail.IsCancelled)
            {
                SalesOrderDetail editableSalesOrderDetail = InternalCopySalesOrderDetail(opSalesOrder, salesOrderDetail, salesOrderDetail.Qty, salesOrderDetail.IsStockBinding, ESalesStatus.NotGenerated, 0, copyDetails: true, parentSalesOrderDetail, opSalesOrder.SalesOrder.EditUserLogin, opSalesOrder.SalesOrder.EditPosMachineName).Result;
                editableSalesOrderDetail.CreateDate = salesOrderDetail.CreateDate;
                if (parentSalesOrderDetail == null)
                {
                    SalesOrderDetail negativeSalesOrderDetail = InternalCreateAndAddNegativeSalesOrderDetail(opSalesOrder, salesOrderDetail, opSalesOrder.SalesOrder.EditUserLogin, opSalesOrder.SalesOrder.EditPosMachineName, null, isSalesOrderCancellation: false).Result;
                    negativeSalesOrderDetail.CreateDate = salesOrderDetail.CreateDate;
                    return editableSalesOrderDetail;
                }
                SalesOrderDetail negativeDetail = InternalCreateAndAddNegativeSalesOrderDetailDetail(opSalesOrder, parentSalesOrderDetail, salesOrderDetail, opSalesOrder.SalesOrder.EditUserLogin, opSalesOrder.SalesOrder.EditPosMachineName, null, isSalesOrderCancellation: false);
                if (negativeDetail == null)
                {
                    throw new InvalidOperationException("ECHEC CREATION ARTICLE NEGATIF DE DETAIL");
                }
                negativeDetail.CreateDate = salesOrderDetail.CreateDate;
                return editableSalesOrderDetail;
            }
            return salesOrderDetail;
        }

        /// <summary>
        /// Removes every adjective whose Index equals the given one and renumbers the rest from 0,
        /// writing the new Index onto the existing adjective objects: with indexes 0, 1, 2 and 1
        /// removed, the survivors become 0 and 1. A sent line is first swapped for an editable copy
        /// as in AddAdjectivesOffline.
        /// </summary>
        public SalesOrderDetail RemoveAdjectiveOffline(SalesOrderDetail salesOrderDetail, SalesOrderDetailAdjective adjective, OpSalesOrder opSalesOrder, SalesOrderDetail parentSalesOrderDetail = null)
        {
            salesOrderDetail = GetSalesOrderDetailForEditionAfterSended(salesOrderDetail, opSalesOrder, parentSalesOrderDetail);
            List<SalesOrderDetailAdjective> list = new List<SalesOrderDetailAdjective>();
            if (salesOrderDetail.SalesOrderDetailAdjectives != null)
            {
                foreach (SalesOrderDetailAdjective salesOrderDetailAdjective in salesOrderDetail.SalesOrderDetailAdjectives)
                {
                    if (salesOrderDetailAdjective.Index != adjective.Index)
                    {
                        salesOrderDetailAdjective.Index = list.Count;
                        list.Add(salesOrderDetailAdjective);
                    }
                }
            }
            salesOrderDetail.SalesOrderDetailAdjectives = list.ToArray();
            if (salesOrderDetail.SalesOrderDetailAdjectives.Length != 0)
            {
                salesOrderDetail.ItemsCount = SalesOrderDetail.SetContainsAdjectiveFlagToItemsCount(salesOrderDetail.ItemsCount);
            }
            else
            {
                salesOrderDetail.ItemsCount = SalesOrderDetail.RemoveContainsAdjectiveFlagToItemsCount(salesOrderDetail.ItemsCount);
            }
            return salesOrderDetail;
        }

        /// <summary>
        /// Rebuilds an add-request tree from a line tree: one info per line, each child's info
        /// placed in its parent's Details in array order.
        /// </summary>
        public AddSalesOrderDetailInfo ConvertToAddInfos(SalesOrderDetail salesOrderDetail)
        {
            AddSalesOrderDetailInfo addInfo = GetAddInfo(salesOrderDetail);
            if (salesOrderDetail.SalesOrderDetails != null)
            {
                foreach (SalesOrderDetail salesOrderDetailDetail in salesOrderDetail.SalesOrderDetails)
                {
                    addInfo.Details.Add(ConvertToAddInfos(salesOrderDetailDetail));
                }
            }
            return addInfo;
        }

        /// <summary>
        /// Describes a line as an add request that forces a new line. DetailType keeps the
        /// ItemsCount bits under mask 0xF000, so an ItemsCount of 12289 yields 12288. All adjective
        /// names are joined with newlines into Adjective1, so re-adding produces a single
        /// adjective. Tax id, xFlags and the other ItemsCount bits are not carried.
        /// </summary>
        public AddSalesOrderDetailInfo GetAddInfo(SalesOrderDetail salesOrderDetail)
        {
            AddSalesOrderDetailInfo addInfo = new AddSalesOrderDetailInfo();
            addInfo.Level = salesOrderDetail.Level;
            addInfo.ParentSalesOrderDetailId = salesOrderDetail.ParentSalesOrderDetailId;
            addInfo.PriceType = salesOrderDetail.PriceType;
            addInfo.LevelInSet = salesOrderDetail.LevelInSet;
            if (salesOrderDetail.SalesOrderDetailAdjectives != null)
            {
                addInfo.Adjective1 = string.Join("\n", (from it in salesOrderDetail.SalesOrderDetailAdjectives
                                                        select it.Name).ToArray());
            }
            addInfo.ForceNewSalesOrderDetail = true;
            addInfo.GuestName = salesOrderDetail.AffectedGuestName;
            addInfo.ProductConfigurationId = salesOrderDetail.ProductConfigurationId;
            addInfo.DetailType = salesOrderDetail.ItemsCount & 0xF000;
            addInfo.ProductId = salesOrderDetail.ProductId;
            addInfo.Qty = salesOrderDetail.Qty;
            // Naming the source line makes AddProductsToSalesOrder set it to quantity 0 before
            // adding the rebuilt one.
            addInfo.SalesOrderDetailIdToReplace = salesOrderDetail.SalesOrderDetailId;
            addInfo.UnitPrice = salesOrderDetail.UnitPrice;
            addInfo.DiscountPercentInfo = salesOrderDetail.DiscountPercentInfo;
            addInfo.DiscountValue = salesOrderDetail.DiscountValue;
            addInfo.IsFree = salesOrderDetail.IsFree;
            return addInfo;
        }

        /// <summary>
        /// Same formulas as RefreshPropertiesOffline: free lines are zeroed, otherwise SubTotal is
        /// Qty × UnitPrice and the discount is added before tax is extracted (tax-inclusive) or
        /// computed on top (IsWoTax). Most edits in this class call it after changing quantity,
        /// price or discount. It never looks at children, so a parent's totals cover only its own
        /// price.
        /// </summary>
        public void RefreshProperties(SalesOrderDetail salesOrderDetail)
        {
            if (salesOrderDetail.IsFree)
            {
                salesOrderDetail.SubTotal = decimal.Zero;
                salesOrderDetail.TaxAmount = decimal.Zero;
                salesOrderDetail.TotalDue = decimal.Zero;
                salesOrderDetail.TotalDueWoTax = decimal.Zero;
            }
            else
            {
                salesOrderDetail.SubTotal = Convert.ToDecimal(salesOrderDetail.Qty) * salesOrderDetail.UnitPrice;

                decimal taxRate = Convert.ToDecimal(salesOrderDetail.TaxRate);
                if (!salesOrderDetail.IsWoTax)
                {
                    salesOrderDetail.TotalDue = salesOrderDetail.SubTotal + salesOrderDetail.DiscountValue;
                    salesOrderDetail.TaxAmount = salesOrderDetail.TotalDue * taxRate / (1 + taxRate);
                    salesOrderDetail.TotalDueWoTax = salesOrderDetail.TotalDue - salesOrderDetail.TaxAmount;
                }
                else
                {
                    salesOrderDetail.TotalDue = salesOrderDetail.SubTotal + salesOrderDetail.DiscountValue;
                    salesOrderDetail.TaxAmount = salesOrderDetail.TotalDue * taxRate;
                    salesOrderDetail.TotalDueWoTax = salesOrderDetail.TotalDue;
                }
            }
            // ModifiedDate and xModifiedDate share one server time.
            salesOrderDetail.xModifiedDate = (salesOrderDetail.ModifiedDate = _ConfigDataStore.Context.ServerDateTimeNow);
        }

        /// <summary>
        /// Depth-first search through the order's trees; the first line with the id wins, or null
        /// when none has it.
        /// </summary>
        public SalesOrderDetail FindSalesOrderDetail(OpSalesOrder opSalesOrder, Guid salesOrderDetailId)
        {
            foreach (SalesOrderDetail item in GetLinearSalesOrderDetails(opSalesOrder.SalesOrderDetails.Values))
            {
                if (item.SalesOrderDetailId == salesOrderDetailId)
                {
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// The returned root is the line actually edited, which is a new copy when the line had
        /// been sent.
        /// </summary>
        public SalesOrderDetailResult RemoveAdjective(OpSalesOrder opSalesOrder, SalesOrderDetail salesOrderDetail, SalesOrderDetailAdjective adjective, SalesOrderDetail parentSalesOrderDetail)
        {
            return new SalesOrderDetailResult
            {
                SalesOrder = opSalesOrder.SalesOrder,
                RootSalesOrderDetail = RemoveAdjectiveOffline(salesOrderDetail, adjective, opSalesOrder, parentSalesOrderDetail)
            };
        }

        public SalesOrderDetailResult SetSalesOrderDetailDiscount(double discountValue, ESpecialOfferType specialOfferType, SalesOrderDetail salesOrderDetail, OpSalesOrder opSalesOrder, string reason = null)
        {
            return new SalesOrderDetailResult
            {
                SalesOrder = opSalesOrder.SalesOrder,
                RootSalesOrderDetail = SetSalesOrderDetailDiscountOffline(discountValue, specialOfferType, salesOrderDetail, opSalesOrder, reason)
            };
        }

        /// <summary>
        /// For a rate, the amount is SubTotal times the rate and the rate is kept as
        /// DiscountPercentInfo: SubTotal 20.00 at 0.10 gives 2.00. The sign is taken as given;
        /// since RefreshProperties adds DiscountValue, the caller's sign decides whether the total
        /// goes down. A non-null reason overwrites AdditionalInfo.
        /// </summary>
        private SalesOrderDetail SetSalesOrderDetailDiscountOffline(double discountValue, ESpecialOfferType specialOfferType, SalesOrderDetail salesOrderDetail, OpSalesOrder opSalesOrder, string reason)
        {
            double? discountPercentInfo = null;
            // Convert.ToDecimal yields the amount used for a fixed discount; for a rate it is
            // replaced just below.
            decimal discount = Convert.ToDecimal(discountValue);
            if (specialOfferType == ESpecialOfferType.Rate)
            {
                discountPercentInfo = discountValue;
                discount = salesOrderDetail.SubTotal * Convert.ToDecimal(discountValue);
            }
            InternalSetDiscountSalesOrderDetailOffline(salesOrderDetail, opSalesOrder, discountPercentInfo, discount);
            if (reason != null)
            {
                salesOrderDetail.AdditionalInfo = reason;
            }
            return salesOrderDetail;
        }

        /// <summary>
        /// Applies the discount to every child before the line itself. With a rate, each child's
        /// amount comes from its own SubTotal. With a fixed amount, the whole amount stays on the
        /// line itself and children's discounts are cleared. The order is refreshed once per line
        /// visited.
        /// </summary>
        private void InternalSetDiscountSalesOrderDetailOffline(SalesOrderDetail salesOrderDetail, OpSalesOrder opSalesOrder, double? discountPercentInfo, decimal discount)
        {
            if (salesOrderDetail.SalesOrderDetails != null && salesOrderDetail.SalesOrderDetails.Length != 0)
            {
                SalesOrderDetail[] salesOrderDetails = salesOrderDetail.SalesOrderDetails;
                foreach (SalesOrderDetail detail in salesOrderDetails)
                {
                    if (discountPercentInfo.HasValue)
                    {
                        // Each child's amount is its own SubTotal times the same rate, computed
                        // before the child is refreshed.
                        InternalSetDiscountSalesOrderDetailOffline(detail, opSalesOrder, discountPercentInfo, detail.SubTotal * (decimal)discountPercentInfo.Value);
                    }
                    else
                    {
                        InternalSetDiscountSalesOrderDetailOffline(detail, opSalesOrder, null, 0m);
                    }
                }
            }
            // DiscountPercentInfo is null for a fixed amount, so later quantity changes do not
            // recompute it as a percentage.
            salesOrderDetail.DiscountPercentInfo = discountPercentInfo;
            salesOrderDetail.DiscountValue = discount;
            salesOrderDetail.IsCustomized = true;
            RefreshProperties(salesOrderDetail);
            // Each line visited reopens the order to preparation and any cash-in status at or
            // above Locked to InProgress.
            opSalesOrder.SalesOrder.Status = ESalesStatus.InPreparation;
            if (opSalesOrder.SalesOrder.CashInStatus >= ECashInStatus.Locked)
            {
                opSalesOrder.SalesOrder.CashInStatus = ECashInStatus.InProgress;
            }
            _SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
        }

        /// <summary>
        /// Returns null on success or an error message; on success the lines returned by the server
        /// replace the local ones through ApplyServerEditAsync.
        /// </summary>
        public Task<string> SetUnitPriceOnServerAsync(decimal unitPrice, SalesOrderDetail salesOrderDetail, OpSalesOrder opSalesOrder)
        {
            return ApplyServerEditAsync(opSalesOrder, _ApiService.SetUnitPriceAsync(new SetSalesOrderDetailPriceRequest
            {
                SalesOrderDetailId = salesOrderDetail.SalesOrderDetailId,
                UnitPrice = unitPrice,
                PosMachineName = _PosMachineService.GetCurrentPosMachineName()
            }));
        }

        /// <summary>
        /// Sends both the quantity to free and the line's current quantity.
        /// </summary>
        public Task<string> FreeOnServerAsync(double qty, string reason, SalesOrderDetail salesOrderDetail, OpSalesOrder opSalesOrder)
        {
            return ApplyServerEditAsync(opSalesOrder, _ApiService.FreeAsync(new FreeSalesOrderDetailRequest
            {
                SalesOrderDetailId = salesOrderDetail.SalesOrderDetailId,
                Qty = qty,
                OriginalQty = salesOrderDetail.Qty,
                Reason = reason,
                UserLogin = _UserService.GetCurrentUserLogin(),
                PosMachineName = _PosMachineService.GetCurrentPosMachineName()
            }));
        }

        public Task<string> SetShippedOnServerAsync(SalesOrderDetail salesOrderDetail, OpSalesOrder opSalesOrder)
        {
            return ApplyServerEditAsync(opSalesOrder, _ApiService.SetShippedAsync(new SetSalesOrderDetailShippedRequest
            {
                SalesOrderId = opSalesOrder.SalesOrder.SalesOrderId,
                SalesOrderDetailId = salesOrderDetail.SalesOrderDetailId,
                UserLogin = _UserService.GetCurrentUserLogin(),
                PosMachineName = _PosMachineService.GetCurrentPosMachineName()
            }));
        }

        /// <summary>
        /// Returns the new line's id with a null message on success, or Guid.Empty with a message
        /// on a server error or when the response carries no root line.
        /// </summary>
        public async Task<(string ErrorMessage, Guid NewSalesOrderDetailId)> SplitInTwoOnServerAsync(double qty, SalesOrderDetail salesOrderDetail, OpSalesOrder opSalesOrder)
        {
            Task<ApiResult<SalesOrderDetailEditResult>> call = _ApiService.SplitInTwoAsync(new SplitSalesOrderDetailInTwoRequest
            {
                SalesOrderDetailId = salesOrderDetail.SalesOrderDetailId,
                Qty = qty,
                OriginalQty = salesOrderDetail.Qty,
                UserLogin = _UserService.GetCurrentUserLogin(),
                PosMachineName = _PosMachineService.GetCurrentPosMachineName()
            });
            string applyResult = await ApplyServerEditAsync(opSalesOrder, call);
            if (applyResult != null)
            {
                return (ErrorMessage: applyResult, NewSalesOrderDetailId: Guid.Empty);
            }
            // Awaiting call again reads the already completed task's result without a new request;
            // Data is non-null here, since ApplyServerEditAsync returned an error otherwise.
            SalesOrderDetail newSalesOrderDetail = (await call).Data?.RootSalesOrderDetail;
            if (newSalesOrderDetail == null)
            {
                return (ErrorMessage: "LA LIGNE N'A PAS ETE COUPEE", NewSalesOrderDetailId: Guid.Empty);
            }
            return (ErrorMessage: null, NewSalesOrderDetailId: newSalesOrderDetail.SalesOrderDetailId);
        }

        /// <summary>
        /// A rate is sent as DiscountPercentInfo with a zero amount; a fixed discount as an amount
        /// with no percent.
        /// </summary>
        public Task<string> SetDiscountOnServerAsync(double discountValue, ESpecialOfferType specialOfferType, SalesOrderDetail salesOrderDetail, OpSalesOrder opSalesOrder, string reason = null)
        {
            bool isRate = specialOfferType == ESpecialOfferType.Rate;
            return ApplyServerEditAsync(opSalesOrder, _ApiService.SetDiscountAsync(new SetSalesOrderDetailDiscountRequest
            {
                SalesOrderDetailId = salesOrderDetail.SalesOrderDetailId,
                DiscountPercentInfo = (isRate ? new double?(discountValue) : null),
                Discount = (isRate ? 0m : Convert.ToDecimal(discountValue)),
                Reason = reason,
                PosMachineName = _PosMachineService.GetCurrentPosMachineName()
            }));
        }
        /// <summary>
        /// Returns a refusal message, or null when the change is allowed; only SP-set lines can
        /// change set.
        /// </summary>
        public static string GetChangeSetRefusal(SalesOrderDetail salesOrderDetail)
        {
            if (!salesOrderDetail.HasSPSetFlag)
            {
                return "L'ARTICLE N'EST PAS EVOLUTIVE";
            }
            return null;
        }
        public Task<string> ChangeSetOnServerAsync(Product target, SalesOrderDetail salesOrderDetail, OpSalesOrder opSalesOrder)
        {
            return ApplyServerEditAsync(opSalesOrder, _ApiService.ChangeSetAsync(new ChangeSalesOrderDetailProductRequest
            {
                SalesOrderDetailId = salesOrderDetail.SalesOrderDetailId,
                TargetProductId = target.ProductId,
                UserLogin = _UserService.GetCurrentUserLogin(),
                PosMachineName = _PosMachineService.GetCurrentPosMachineName()
            }));
        }

        /// <summary>
        /// Rewrites the line's product identity in place: name, product id, code, price type,
        /// normalized unit price, current user and POS machine, and the tax resolved for the new
        /// product. The configuration is cleared; discount, quantity and children are kept.
        /// </summary>
        public SalesOrderDetailResult ChangeSetProductOffline(Product target, decimal unitPrice, int priceType, SalesOrderDetail salesOrderDetail, OpSalesOrder opSalesOrder)
        {
            salesOrderDetail.Name = target.Name;
            salesOrderDetail.ProductId = target.ProductId;
            salesOrderDetail.ProductCode = target.InternalCode;
            salesOrderDetail.ProductConfigurationId = null;
            salesOrderDetail.PriceType = priceType;
            salesOrderDetail.UnitPrice = SalesOrderDetailRules.UnitPrice(unitPrice);
            salesOrderDetail.OrderUserLogin = _UserService.GetCurrentUserLogin();
            salesOrderDetail.OrderPosMachineName = _PosMachineService.GetCurrentPosMachineName();
            // GetTax uses the target's default tax, else the tax of the order's sales type.
            Tax tax = GetTax(target, opSalesOrder.SalesOrder);
            salesOrderDetail.TaxRate = tax.Value;
            salesOrderDetail.TaxId = tax.TaxId;
            salesOrderDetail.TaxCode = tax.Code;
            RefreshProperties(salesOrderDetail);
            _SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
            return new SalesOrderDetailResult
            {
                SalesOrder = opSalesOrder.SalesOrder,
                RootSalesOrderDetail = salesOrderDetail
            };
        }
        /// <summary>
        /// The deposit lock is checked first, so a locked line gets that message even if it is not
        /// a set.
        /// </summary>
        public static string GetSeparateSetRefusal(SalesOrderDetail salesOrderDetail)
        {
            if (DepositTicket.IsLockedLine(salesOrderDetail.xFlags))
            {
                return "LIGNE D'ACOMPTE DEDUITE : MODIFICATION IMPOSSIBLE";
            }
            if (!salesOrderDetail.HasSPSetFlag && !salesOrderDetail.HasSetFlag)
            {
                return "Article non séparable";
            }
            return null;
        }

        /// <summary>
        /// A split is refused for deposit-locked lines, for any child line, and for sets or SP
        /// sets, in that order.
        /// </summary>
        public static string GetSplitRefusal(SalesOrderDetail salesOrderDetail)
        {
            if (DepositTicket.IsLockedLine(salesOrderDetail.xFlags))
            {
                return "LIGNE D'ACOMPTE DEDUITE : MODIFICATION IMPOSSIBLE";
            }
            if (salesOrderDetail.ParentSalesOrderDetailId.HasValue)
            {
                return "IMPOSSIBLE D'ÉCLATER UN ÉLÉMENT DE FORMULE";
            }
            if (salesOrderDetail.HasSPSetFlag || salesOrderDetail.HasSetFlag)
            {
                return "IMPOSSIBLE D'ÉCLATER UNE FORMULE";
            }

            return null;
        }

        /// <summary>
        /// Only deposit-locked lines are refused a quantity change.
        /// </summary>
        public static string GetChangeQtyRefusal(SalesOrderDetail salesOrderDetail)
        {
            if (DepositTicket.IsLockedLine(salesOrderDetail.xFlags))
            {
                return "LIGNE D'ACOMPTE DEDUITE : MODIFICATION IMPOSSIBLE";
            }
            return null;
        }
        public Task<string> SeparateSetOnServerAsync(SalesOrderDetail salesOrderDetail, OpSalesOrder opSalesOrder)
        {
            return ApplyServerEditAsync(opSalesOrder, _ApiService.SeparateSetAsync(new SeparateSalesOrderDetailRequest
            {
                SalesOrderDetailId = salesOrderDetail.SalesOrderDetailId,
                UserLogin = _UserService.GetCurrentUserLogin(),
                PosMachineName = _PosMachineService.GetCurrentPosMachineName()
            }));
        }

        /// <summary>
        /// Sends the split count with the current quantity; returns null on success or an error
        /// message.
        /// </summary>
        public Task<string> SplitOnServerAsync(int splitCount, SalesOrderDetail salesOrderDetail, OpSalesOrder opSalesOrder)
        {
            return ApplyServerEditAsync(opSalesOrder, _ApiService.SplitAsync(new SplitSalesOrderDetailRequest
            {
                SalesOrderDetailId = salesOrderDetail.SalesOrderDetailId,
                OriginalQty = salesOrderDetail.Qty,
                SplitCount = splitCount,
                UserLogin = _UserService.GetCurrentUserLogin(),
                PosMachineName = _PosMachineService.GetCurrentPosMachineName()
            }));
        }

        /// <summary>
        /// Breaks a set apart. The set flags are removed from the root, and each non-tax-part child
        /// of the root, in the order dictionary or only in the root's children, becomes an
        /// independent top-level line.
        /// Tax parts stay attached and become the root's only children.
        /// </summary>
        public SalesOrder SeparateSetOffline(SalesOrderDetail rootSalesOrderDetail, OpSalesOrder opSalesOrder)
        {
            // Both set flags are cleared first, so the root is no longer treated as a set by
            // display, split or quantity code.
            rootSalesOrderDetail.ItemsCount = SalesOrderDetail.RemoveSetFlagToItemsCount(SalesOrderDetail.RemoveSPSetFlagToItemsCount(rootSalesOrderDetail.ItemsCount));
            // Children are gathered from dictionary entries pointing at the root, plus entries of
            // the root's own array that are not dictionary keys, so a child present in both places
            // is taken once.
            List<SalesOrderDetail> children = (from it in opSalesOrder.SalesOrderDetails.Values
                                               where it.ParentSalesOrderDetailId == rootSalesOrderDetail.SalesOrderDetailId
                                               select it).Concat((rootSalesOrderDetail.SalesOrderDetails ?? new SalesOrderDetail[0]).Where(it => !opSalesOrder.SalesOrderDetails.ContainsKey(it.SalesOrderDetailId))).ToList();
            foreach (SalesOrderDetail item in (from it in children
                                               where !it.HasTaxPartElementDetailFlag
                                               select it).ToList())
            {
                // Each such child loses its parent id and its set-element flag, enters the
                // dictionary if it is not already a key, and has its totals recomputed.
                item.ParentSalesOrderDetailId = null;
                item.ItemsCount = SalesOrderDetail.RemoveSetElementDetailFlagToItemsCount(item.ItemsCount);
                if (!opSalesOrder.SalesOrderDetails.ContainsKey(item.SalesOrderDetailId))
                {
                    opSalesOrder.SalesOrderDetails.Add(item.SalesOrderDetailId, item);
                }
                RefreshProperties(item);
            }
            // The contains-details flag is set when any line still points to the root, but is left
            // as it was when none does.
            SalesOrderDetail[] array = (from it in children
                                        where it.ParentSalesOrderDetailId == rootSalesOrderDetail.SalesOrderDetailId
                                        select it).ToArray();
            rootSalesOrderDetail.SalesOrderDetails = array;
            if (array.Length != 0)
            {
                rootSalesOrderDetail.ItemsCount = SalesOrderDetail.SetContainsDetailsFlagToItemsCount(rootSalesOrderDetail.ItemsCount);
            }
            RefreshProperties(rootSalesOrderDetail);
            _SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
            return opSalesOrder.SalesOrder;
        }

        /// <summary>
        /// Splits a line into splitCount lines and returns them with the starting line first. Each
        /// pass splits part off that line through SplitInTwoOfflineAsync, using share except on the
        /// last pass, which uses the running remainder from SalesOrderDetailRules. A splitCount of
        /// 1 or less returns the line alone.
        /// </summary>
        public async Task<SalesOrderDetail[]> SplitLineOfflineAsync(int splitCount, SalesOrderDetail salesOrderDetail, OpSalesOrder opSalesOrder)
        {
            double share = SalesOrderDetailRules.Share(salesOrderDetail.Qty, splitCount);
            double remaining = SalesOrderDetailRules.Remainder(salesOrderDetail.Qty, share);
            List<SalesOrderDetail> lines = new List<SalesOrderDetail>
            {
                salesOrderDetail
            };
            // Captured before splitting, since each pass changes both values on the starting line.
            decimal originalDiscount = salesOrderDetail.DiscountValue;
            decimal originalTotalDue = salesOrderDetail.TotalDue;
            bool isLeaf = salesOrderDetail.SalesOrderDetails == null || salesOrderDetail.SalesOrderDetails.Length == 0;
            int i = 1;
            while (i < splitCount)
            {
                double part = ((i == splitCount - 1) ? remaining : share);
                lines.Add(await SplitInTwoOfflineAsync(opSalesOrder, salesOrderDetail, part));
                remaining = SalesOrderDetailRules.Remainder(remaining, part);
                i++;
            }
            // For a leaf line that is not free and had a discount, the last part's discount is
            // recomputed by LastPartDiscount from the TotalDue before splitting, the TotalDue of
            // the lines before it (starting line included) and its own SubTotal. It is applied
            // only when at or below zero and different from the prorated value already there.
            if (lines.Count > 1 && originalDiscount != 0m && isLeaf && !salesOrderDetail.IsFree)
            {
                SalesOrderDetail lastPart = lines[lines.Count - 1];
                decimal lastPartDiscount = SalesOrderDetailRules.LastPartDiscount(originalTotalDue, from part in lines.Take(lines.Count - 1) select part.TotalDue, lastPart.SubTotal);
                if (lastPartDiscount <= 0m && lastPartDiscount != lastPart.DiscountValue)
                {
                    lastPart.DiscountValue = lastPartDiscount;
                    RefreshProperties(lastPart);
                }
            }
            _SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
            return lines.ToArray();
        }

        /// <summary>
        /// Awaits a server edit and merges it into the order. Returns the transport error, or a
        /// fixed text when the call failed or had no data, then the server's own error message, and
        /// null after a successful merge. A non-empty SalesOrderDetails list is applied line by
        /// line with the order statuses after; otherwise the single root line and the order are
        /// applied together.
        /// </summary>
        private async Task<string> ApplyServerEditAsync(OpSalesOrder opSalesOrder, Task<ApiResult<SalesOrderDetailEditResult>> call)
        {
            ApiResult<SalesOrderDetailEditResult> result = await call;
            if (!result.IsSuccess || result.Data == null)
            {
                return result.ErrorMessage ?? "Réponse non reçue";
            }
            string errorMessage;
            if (result.Data.ErrorMessage != null)
            {
                errorMessage = result.Data.ErrorMessage;
            }
            else
            {
                var sodList = result.Data.SalesOrderDetails;
                if (sodList != null && sodList.Length > 0)
                {
                    foreach (var modifSod in sodList)
                    {
                        ApplyServerLine(opSalesOrder, modifSod, null);
                    }
                    // With a list of lines, the order's statuses are applied in a separate call
                    // after all lines.
                    ApplyServerLine(opSalesOrder, null, result.Data.SalesOrder);

                }
                else
                {
                    ApplyServerLine(opSalesOrder, result.Data.RootSalesOrderDetail, result.Data.SalesOrder);
                }

                errorMessage = null;
            }
            return errorMessage;
        }

        /// <summary>
        /// Writes the given tree into the order's dictionary by id, every descendant included. From
        /// the server order only Status and CashInStatus are copied; the local order totals are
        /// then refreshed.
        /// </summary>
        public void ApplyServerLine(OpSalesOrder opSalesOrder, SalesOrderDetail rootSalesOrderDetail, SalesOrder salesOrder)
        {
            if (rootSalesOrderDetail != null)
            {
                foreach (SalesOrderDetail item in GetLinearSalesOrderDetails(new SalesOrderDetail[1]
                {
                    rootSalesOrderDetail
                }))
                {
                    // The indexer adds or replaces, so children returned by the server also become
                    // dictionary entries.
                    opSalesOrder.SalesOrderDetails[item.SalesOrderDetailId] = item;
                }
            }
            if (salesOrder != null)
            {
                opSalesOrder.SalesOrder.Status = salesOrder.Status;
                opSalesOrder.SalesOrder.CashInStatus = salesOrder.CashInStatus;
            }
            _SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
        }

        /// <summary>
        /// Refused for deposit-locked lines, lines with children, and quantities read from a scale,
        /// in that order.
        /// </summary>
        public static string GetUnitPriceRefusal(SalesOrderDetail salesOrderDetail)
        {
            if (DepositTicket.IsLockedLine(salesOrderDetail.xFlags))
            {
                return "LIGNE D'ACOMPTE DEDUITE : MODIFICATION IMPOSSIBLE";
            }
            if (HasContainsDetailsFlag(salesOrderDetail))
            {
                return "IMPOSSIBLE DE REDEFINIR LE PRIX POUR CET ARTICLE";
            }
            if (salesOrderDetail.IsQtyFromScale)
            {
                return "IMPOSSIBLE DE MODIFIER LE PRIX UNITAIRE PROVENANT DE LA BALANCE";
            }
            return null;
        }

        /// <summary>
        /// Sets the price, recomputes totals and reopens the order to preparation only when its
        /// status is below Served; unlike discount edits, CashInStatus is left alone.
        /// </summary>
        public SalesOrderDetailResult SetSalesOrderDetailUnitPrice(decimal unitPrice, SalesOrderDetail salesOrderDetail, OpSalesOrder opSalesOrder)
        {
            ApplyUnitPrice(unitPrice, salesOrderDetail);
            RefreshProperties(salesOrderDetail);
            if (opSalesOrder.SalesOrder.Status < ESalesStatus.Served)
            {
                opSalesOrder.SalesOrder.Status = ESalesStatus.InPreparation;
            }
            _SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
            return new SalesOrderDetailResult
            {
                SalesOrder = opSalesOrder.SalesOrder,
                RootSalesOrderDetail = salesOrderDetail
            };
        }

        /// <summary>
        /// Normalizes the price through SalesOrderDetailRules.UnitPrice and, when a percent
        /// discount exists, recomputes its amount for the new price. Totals are not refreshed here,
        /// so callers follow with RefreshProperties as SetSalesOrderDetailUnitPrice does.
        /// </summary>
        public static void ApplyUnitPrice(decimal unitPrice, SalesOrderDetail salesOrderDetail)
        {
            salesOrderDetail.UnitPrice = SalesOrderDetailRules.UnitPrice(unitPrice);
            if (salesOrderDetail.DiscountPercentInfo.HasValue)
            {
                salesOrderDetail.DiscountValue = SalesOrderDetailRules.PercentDiscount(salesOrderDetail.DiscountPercentInfo.Value, salesOrderDetail.UnitPrice, salesOrderDetail.Qty);
            }
            salesOrderDetail.IsUnitPriceChanged = true;
            salesOrderDetail.IsCustomized = true;
        }

        public SalesOrder AddLevel(OpSalesOrder opSalesOrder, SalesOrderDetail salesOrderDetail)
        {
            return AddLevelOffline(opSalesOrder, salesOrderDetail);
        }

        /// <summary>
        /// Inserts a new level after the given line when semantic levels are off. Lines created
        /// later at the same or a higher level, and all lines above its level, move up one: X at
        /// level 1, a later Y at 1 and Z at 2 leave X at 1, Y at 2, Z at 3, and LevelCount at least
        /// 3. If nothing moved, LevelCount becomes the line's Level + 1 and OffsetLevel resets to
        /// 0. With semantic levels on, nothing changes.
        /// </summary>
        private SalesOrder AddLevelOffline(OpSalesOrder opSalesOrder, SalesOrderDetail salesOrderDetail)
        {
            int level = salesOrderDetail.Level;
            DateTime createDate = salesOrderDetail.CreateDate;
            IEnumerable<SalesOrderDetail> source = GetLinearSalesOrderDetails(opSalesOrder.SalesOrderDetails.Values);
            if (!SemanticLevelRules.IsActive(opSalesOrder.SalesOrder.IsLevelSales, _SystemConfigurationStateService.GetBusinessConfigurationSystemConfiguration().Data.UseComputedLevel))
            {
                int levelCount = opSalesOrder.SalesOrder.LevelCount;
                bool levelShifted = false;
                foreach (SalesOrderDetail item in source)
                {
                    // The given line is excluded from the first test, and being at its own level
                    // it never meets the second.
                    if ((item.CreateDate > createDate && item.Level >= level && item.SalesOrderDetailId != salesOrderDetail.SalesOrderDetailId) || item.Level > level)
                    {
                        item.Level++;
                        levelShifted = true;
                        if (item.Level > levelCount)
                        {
                            levelCount = item.Level;
                        }
                    }
                }
                // The order refresh runs before LevelCount and OffsetLevel are set below.
                _SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
                if (!levelShifted)
                {
                    opSalesOrder.SalesOrder.LevelCount = salesOrderDetail.Level + 1;
                    opSalesOrder.SalesOrder.OffsetLevel = 0;
                }
                else
                {
                    opSalesOrder.SalesOrder.LevelCount = levelCount;
                }
            }
            return opSalesOrder.SalesOrder;
        }

        /// <summary>
        /// Returns null for a top-level line; otherwise searches the whole tree, since a parent may
        /// itself be a child.
        /// </summary>
        public SalesOrderDetail GetParentSalesOrderDetail(OpSalesOrder opSalesOrder, SalesOrderDetail salesOrderDetail)
        {
            if (salesOrderDetail.ParentSalesOrderDetailId.HasValue)
            {
                return FindSalesOrderDetail(opSalesOrder, salesOrderDetail.ParentSalesOrderDetailId.Value);
            }
            return null;
        }

        /// <summary>
        /// Adds a batch of requests and returns the line produced for each, in order. For each
        /// info, a line named by SalesOrderDetailIdToReplace is first set to quantity 0 with its
        /// details, then the product is added, its adjectives applied and its Details added beneath
        /// it. Only two levels of Details are walked, adjectives are applied on the infos and their
        /// direct Details, and replacement is honoured only on the batch's own infos.
        /// </summary>
        public async Task<SalesOrderDetailsResult> AddProductsToSalesOrder(IEnumerable<AddSalesOrderDetailInfo> addInfos, OpSalesOrder opSalesOrder, SalesOrderDetail parentSalesOrderDetail, SalesOrderDetail rootSalesOrderDetail)
        {
            string posMachineName = _PosMachineService.GetCurrentPosMachineName();
            string orderUserLogin = _UserService.GetCurrentUserLogin();
            bool isLineMode = _SystemConfigurationStateService.GetSalesTypeOptionsSystemConfiguration().SalesTypeOptions.IsLineMode;
            List<SalesOrderDetail> lSod = new List<SalesOrderDetail>();
            foreach (AddSalesOrderDetailInfo addInfo in addInfos)
            {
                SalesOrderDetailResult salesOrderDetailResult;
                if(addInfo.SalesOrderDetailIdToReplace.HasValue)
                {
                    var salesOrderDetailReplaced = FindSalesOrderDetail(opSalesOrder, addInfo.SalesOrderDetailIdToReplace.Value);
                    if (salesOrderDetailReplaced != null)
                    {
                        // Quantity 0 deletes a NotGenerated line that is not a top-level line-mode
                        // line; other lines go through ChangeQtySalesOrderDetailOffline.
                        await ChangeQtySalesOrderDetailAsync(opSalesOrder, salesOrderDetailReplaced, 0, true);
                    }
                }
                // Every request in the batch is added with the same parent and root passed to the
                // batch.
                salesOrderDetailResult = await InternalAddProductToSalesOrderOfflineAsync(addInfo, opSalesOrder, posMachineName, orderUserLogin, isLineMode, parentSalesOrderDetail, rootSalesOrderDetail);
                SalesOrderDetail salesOrderDetail = salesOrderDetailResult.SalesOrderDetail;
                if (!string.IsNullOrEmpty(addInfo.Adjective1) || !string.IsNullOrEmpty(addInfo.Adjective2) || !string.IsNullOrEmpty(addInfo.Adjective3))
                {
                    var array = new List<string>();
                    if (!string.IsNullOrEmpty(addInfo.Adjective1))
                    {
                        array.Add(addInfo.Adjective1);
                    }

                    if (!string.IsNullOrEmpty(addInfo.Adjective2))
                    {
                        array.Add(addInfo.Adjective2);
                    }

                    if (!string.IsNullOrEmpty(addInfo.Adjective3))
                    {
                        array.Add(addInfo.Adjective3);
                    }

                    InternalAddAdjectivesToSalesOrderDetail(salesOrderDetailResult.SalesOrderDetail, array.ToArray());
                }

                if (addInfo.Details != null && addInfo.Details.Count > 0)
                {
                    foreach (AddSalesOrderDetailInfo detailAddInfo in addInfo.Details)
                    {
                        // Each child info is pointed at the line just returned, which may be an
                        // existing line that absorbed the quantity.
                        detailAddInfo.ParentSalesOrderDetailId = salesOrderDetail.SalesOrderDetailId;
                        SalesOrderDetailResult detailResult = await InternalAddProductToSalesOrderOfflineAsync(detailAddInfo, opSalesOrder, posMachineName, orderUserLogin, isLineMode, salesOrderDetail, rootSalesOrderDetail);
                        SalesOrderDetail detailSalesOrderDetail = detailResult.SalesOrderDetail;
                        if (!string.IsNullOrEmpty(detailAddInfo.Adjective1) || !string.IsNullOrEmpty(detailAddInfo.Adjective2) || !string.IsNullOrEmpty(detailAddInfo.Adjective3))
                        {
                            List<string> detailArray = new List<string>();
                            if (!string.IsNullOrEmpty(detailAddInfo.Adjective1))
                            {
                                detailArray.Add(detailAddInfo.Adjective1);
                            }

                            if (!string.IsNullOrEmpty(detailAddInfo.Adjective2))
                            {
                                detailArray.Add(detailAddInfo.Adjective2);
                            }

                            if (!string.IsNullOrEmpty(detailAddInfo.Adjective3))
                            {
                                detailArray.Add(detailAddInfo.Adjective3);
                            }

                            InternalAddAdjectivesToSalesOrderDetail(detailSalesOrderDetail, detailArray.ToArray());
                        }

                        if (detailAddInfo.Details != null && detailAddInfo.Details.Count > 0)
                        {
                            foreach (AddSalesOrderDetailInfo assodInfo in detailAddInfo.Details)
                            {
                                assodInfo.ParentSalesOrderDetailId = detailSalesOrderDetail.SalesOrderDetailId;
                                await InternalAddProductToSalesOrderOfflineAsync(assodInfo, opSalesOrder, posMachineName, orderUserLogin, isLineMode, detailSalesOrderDetail, rootSalesOrderDetail);
                            }
                        }
                    }
                }
                lSod.Add(salesOrderDetail);
            }
            return new SalesOrderDetailsResult() { SalesOrderDetails = lSod.ToArray(), SalesOrder = opSalesOrder.SalesOrder };
        }

        public Task<SalesOrderDetailsResult> AddProductToSalesOrder(AddSalesOrderDetailInfo addInfo, OpSalesOrder opSalesOrder, SalesOrderDetail parentSalesOrderDetail, SalesOrderDetail rootSalesOrderDetail)
        {
            return AddProductsToSalesOrder(new List<AddSalesOrderDetailInfo>() { addInfo }, opSalesOrder, parentSalesOrderDetail, rootSalesOrderDetail);
        }

        /// <summary>
        /// A zero quantity on a NotGenerated line deletes it, unless it is a top-level line in line
        /// mode; every other change goes to ChangeQtySalesOrderDetailOffline.
        /// </summary>
        public async Task<ChangeQtySalesOrderDetailResult> ChangeQtySalesOrderDetailAsync(OpSalesOrder opSalesOrder, SalesOrderDetail salesOrderDetail, double qty, bool applyToDetails)
        {
            // False only for a top-level line in line mode; such a line is neither deleted nor
            // edited in place by these two methods.
            bool isValidNegativeOrSet = !salesOrderDetail.LineMode || salesOrderDetail.ParentSalesOrderDetailId.HasValue;
            if (qty == 0.0 && salesOrderDetail.Status == ESalesStatus.NotGenerated && isValidNegativeOrSet)
            {
                return await DeleteSalesOrderDetailOfflineAsync(opSalesOrder, salesOrderDetail);
            }
            return await ChangeQtySalesOrderDetailOffline(opSalesOrder, salesOrderDetail, qty, applyToDetails);
        }

        /// <summary>
        /// Changes a line's quantity along one of four paths. NotGenerated lines, top-level
        /// line-mode ones excepted, are edited in place. Otherwise an SP set gets a delta line
        /// without details; an older configured version, or any increase, gets a delta line with
        /// details; and a decrease on a current version cancels the whole line with a negative and
        /// adds a fresh copy at the new quantity, none for 0.
        /// </summary>
        private async Task<ChangeQtySalesOrderDetailResult> ChangeQtySalesOrderDetailOffline(OpSalesOrder opSalesOrder, SalesOrderDetail salesOrderDetail, double qty, bool applyToDetails)
        {
            // Captured before any change and used for the child ratios and the event text.
            double originalQty = salesOrderDetail.Qty;
            bool isValidNegativeOrSet = !salesOrderDetail.LineMode || salesOrderDetail.ParentSalesOrderDetailId.HasValue;
            if (salesOrderDetail.Status == ESalesStatus.NotGenerated && isValidNegativeOrSet)
            {
                salesOrderDetail.Qty = qty;
                // A percent discount is recomputed for the new quantity; a fixed discount is
                // prorated only for discount-voucher products, so a voucher of 5.00 on Qty 1
                // becomes 10.00 on Qty 2, while other fixed discounts keep their amount.
                if (salesOrderDetail.DiscountPercentInfo.HasValue)
                {
                    salesOrderDetail.DiscountValue = SalesOrderDetailRules.PercentDiscount(salesOrderDetail.DiscountPercentInfo.Value, salesOrderDetail.UnitPrice, salesOrderDetail.Qty);
                }
                else if (salesOrderDetail.DiscountValue != decimal.Zero && _ProductService.GetProduct(salesOrderDetail.ProductId).ProductType == EProductType.DiscountVoucher && originalQty != 0.0)
                {
                    salesOrderDetail.DiscountValue = Math.Round(salesOrderDetail.DiscountValue / (decimal)originalQty * (decimal)qty, 2, MidpointRounding.AwayFromZero);
                }
                RefreshProperties(salesOrderDetail);

                // For a set with children changed without applyToDetails, only its tax parts
                // follow, each scaled by its ratio to the old quantity and rounded to two
                // decimals: parent 2 to 3 takes a part of 2 to 3. With applyToDetails each direct
                // child is scaled the same way, and InternalChangeQtySalesOrderDetail decides how
                // deeper children follow.
                if ((HasSPSetFlag(salesOrderDetail) || HasSetFlag(salesOrderDetail)) && HasContainsDetailsFlag(salesOrderDetail) && !applyToDetails)
                {
                    foreach (SalesOrderDetail salesOrderDetailDetail in salesOrderDetail.SalesOrderDetails)
                    {
                        if (SalesOrderDetail.ItemsCountHasTaxPartElementDetailFlag(salesOrderDetailDetail.ItemsCount))
                        {
                            InternalChangeQtySalesOrderDetail(Math.Round(qty * (salesOrderDetailDetail.Qty / originalQty), 2, MidpointRounding.AwayFromZero), salesOrderDetailDetail, applyToDetails);
                        }
                    }
                }
                else if (applyToDetails && salesOrderDetail.SalesOrderDetails != null && salesOrderDetail.SalesOrderDetails.Length != 0)
                {
                    SalesOrderDetail[] salesOrderDetails = salesOrderDetail.SalesOrderDetails;
                    foreach (SalesOrderDetail detail in salesOrderDetails)
                    {
                        InternalChangeQtySalesOrderDetail(Math.Round(qty * (detail.Qty / originalQty), 2, MidpointRounding.AwayFromZero), detail, applyToDetails);
                    }
                }
                _SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
                // For a child, the result names the tree's root as RootSalesOrderDetail and the
                // edited child as AddedRootSalesOrderDetail.
                if (salesOrderDetail.ParentSalesOrderDetailId.HasValue)
                {
                    SalesOrderDetail rootSalesOrderDetail = GetRootSalesOrderDetail(opSalesOrder, salesOrderDetail);
                    return new ChangeQtySalesOrderDetailResult
                    {
                        RootSalesOrderDetail = rootSalesOrderDetail,
                        AddedRootSalesOrderDetail = salesOrderDetail,
                        SalesOrder = opSalesOrder.SalesOrder
                    };
                }
                
                return new ChangeQtySalesOrderDetailResult
                {
                    RootSalesOrderDetail = salesOrderDetail,
                    AddedRootSalesOrderDetail = salesOrderDetail,
                    SalesOrder = opSalesOrder.SalesOrder
                };
            }
            // A decrease links the new line to the one it reduces through
            // CancelledSalesOrderDetailId; an increase leaves it unset.
            Guid? cancelledSalesOrderDetailId = null;
            if (qty < salesOrderDetail.Qty)
            {
                cancelledSalesOrderDetailId = salesOrderDetail.SalesOrderDetailId;
            }
            // An SP set going to a non-zero quantity gets a delta line of qty minus Qty without
            // details: 3 to 1 adds a line of -2 linked to the set line, which stays as it was.
            if (HasSPSetFlag(salesOrderDetail) && qty != 0)
            {
                SalesOrderDetail newSod = await InternalCopySalesOrderDetail(opSalesOrder, salesOrderDetail, qty - salesOrderDetail.Qty, salesOrderDetail.IsStockBinding, ESalesStatus.NotGenerated, 0, copyDetails: false, null, _UserService.GetCurrentUserLogin(), _PosMachineService.GetCurrentPosMachineName(), cancelledSalesOrderDetailId);
                _SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
                return new ChangeQtySalesOrderDetailResult
                {
                    SalesOrder = opSalesOrder.SalesOrder,
                    AddedRootSalesOrderDetail = newSod,
                    RootSalesOrderDetail = newSod
                };
            }
#pragma warning disable S2259 
#pragma warning disable S1125 // Boolean literals should not be redundant
            // The configured version is compared numerically. When it is below, or the quantity
            // grows, a delta line (qty minus the current Qty) with copied details is added, and the
            // original is kept.
            if (!RenriLiaVersion.IsAtLeast(_ConfigDataStore.GetConfigObject().Version, "4.4.2201.363") || qty > salesOrderDetail.Qty)
            {
                // For example 2 to 5 adds a line of 3 whose details are scaled by the same ratio.
                SalesOrderDetail copiedSalesOrderDetail = await InternalCopySalesOrderDetail(opSalesOrder, salesOrderDetail, qty - salesOrderDetail.Qty, salesOrderDetail.IsStockBinding, ESalesStatus.NotGenerated, 0, copyDetails: true, null, _UserService.GetCurrentUserLogin(), _PosMachineService.GetCurrentPosMachineName(), cancelledSalesOrderDetailId);
                _SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
                if (salesOrderDetail.ParentSalesOrderDetailId.HasValue)
                {
                    SalesOrderDetail rootSalesOrderDetail = GetRootSalesOrderDetail(opSalesOrder, salesOrderDetail);
                    return new ChangeQtySalesOrderDetailResult
                    {
                        RootSalesOrderDetail = rootSalesOrderDetail,
                        AddedRootSalesOrderDetail = copiedSalesOrderDetail,
                        SalesOrder = opSalesOrder.SalesOrder
                    };
                }
                return new ChangeQtySalesOrderDetailResult
                {
                    SalesOrder = opSalesOrder.SalesOrder,
                    RootSalesOrderDetail = copiedSalesOrderDetail
                };
            }
#pragma warning restore S1125 // Boolean literals should not be redundant
#pragma warning restore S2259 
            bool isStockCancellation = false;
            // Lines at or past Delivered pass true as the whole-order-cancellation argument, so
            // the negative is added without flagging either line cancelled.
            if (salesOrderDetail.Status >= ESalesStatus.Delivered)
            {
                isStockCancellation = true;
            }
            // The whole line is negated with reason QTE before the replacement copy is made.
            SalesOrderDetail negativeSalesOrderDetail = await InternalCreateAndAddNegativeSalesOrderDetail(opSalesOrder, salesOrderDetail, _UserService.GetCurrentUserLogin(), _PosMachineService.GetCurrentPosMachineName(), "QTE", isStockCancellation);
            SalesOrderDetail newSalesOrderDetail;
            if (qty == 0.0)
            {
                newSalesOrderDetail = null;
            }
            else
            {
                newSalesOrderDetail = await InternalCopySalesOrderDetail(opSalesOrder, salesOrderDetail, qty, salesOrderDetail.IsStockBinding, ESalesStatus.NotGenerated, 0, copyDetails: true, null, _UserService.GetCurrentUserLogin(), _PosMachineService.GetCurrentPosMachineName(), null);
                // The copy is dated 10 ms after its creation time, so it sorts after the negative
                // line created just before.
                newSalesOrderDetail.CreateDate = newSalesOrderDetail.CreateDate.AddMilliseconds(10.0);
            }
            // The event text is chosen by state: return after delivery, cancellation after the
            // line was sent, or plain cancellation, using the quantity captured before any change.
            if (salesOrderDetail.Status >= ESalesStatus.Delivered)
            {
                GetContextualData_For_Evt326_ReturnSalesLineAfterNote(originalQty, salesOrderDetail, GetParentSalesOrderDetail(opSalesOrder, salesOrderDetail), opSalesOrder.SalesOrder);
            }
            else if (salesOrderDetail.SendStatus >= 1)
            {
                GetContextualData_For_Evt325_CancelSalesLineAfterOrder(originalQty, salesOrderDetail, GetParentSalesOrderDetail(opSalesOrder, salesOrderDetail), opSalesOrder.SalesOrder);
            }
            else
            {
                GetContextualData_For_Evt323_CancelSalesLine(salesOrderDetail, GetParentSalesOrderDetail(opSalesOrder, salesOrderDetail), opSalesOrder.SalesOrder);
            }
            _SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
            if (salesOrderDetail.ParentSalesOrderDetailId.HasValue)
            {
                SalesOrderDetail rootSalesOrderDetail = GetRootSalesOrderDetail(opSalesOrder, salesOrderDetail);
                return new ChangeQtySalesOrderDetailResult
                {
                    RootSalesOrderDetail = rootSalesOrderDetail,
                    AddedRootSalesOrderDetail = newSalesOrderDetail,
                    SalesOrder = opSalesOrder.SalesOrder,
                    NegativeRootSalesOrderDetail = negativeSalesOrderDetail
                };
            }
            return new ChangeQtySalesOrderDetailResult
            {
                SalesOrder = opSalesOrder.SalesOrder,
                RootSalesOrderDetail = newSalesOrderDetail,
                NegativeRootSalesOrderDetail = negativeSalesOrderDetail
            };
        }

        /// <summary>
        /// Quantity of an element per unit of its parent, rounded to two decimals: a child of 6
        /// under a parent of 2 gives 3.
        /// </summary>
        private double GetElementQty(SalesOrderDetail soi, SalesOrderDetail sod)
        {
            return Math.Round(soi.Qty / sod.Qty, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// A ratio of exactly 1 prints nothing, so only other ratios appear in the text; 0.5 prints
        /// as 0.5 and 3 as 3.
        /// </summary>
        private string GetElementQtyString(SalesOrderDetail soi, SalesOrderDetail sod)
        {
            double elementQty = GetElementQty(soi, sod);
            if (elementQty == 1.0)
            {
                return string.Empty;
            }
            return elementQty.ToString("0.###");
        }

        /// <summary>
        /// Builds a one-line description: optional quantity and name, then each adjective and each
        /// child's description, all joined by hyphens. Children always show their quantity as a
        /// ratio to this line, so a line A with adjective x and a child B at ratio 2, both flags
        /// set, gives A-x-2 B when withQty is false.
        /// </summary>
        public string GetSalesOrderDetailAsString(SalesOrderDetail salesOrderDetail, SalesOrderDetail parentSalesOrderDetail, bool withQty)
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (withQty)
            {
                string qtyText = ((!salesOrderDetail.ParentSalesOrderDetailId.HasValue) ? salesOrderDetail.Qty.ToString("1.###") : GetElementQtyString(salesOrderDetail, parentSalesOrderDetail));
                stringBuilder.Append($"{qtyText} {salesOrderDetail.Name}");
            }
            else
            {
                stringBuilder.Append($"{salesOrderDetail.Name}");
            }
            if (HasContainsAdjectivesFlag(salesOrderDetail) && salesOrderDetail.SalesOrderDetailAdjectives != null)
            {
                SalesOrderDetailAdjective[] salesOrderDetailAdjectives = salesOrderDetail.SalesOrderDetailAdjectives;
                foreach (SalesOrderDetailAdjective salesOrderDetailAdjective in salesOrderDetailAdjectives)
                {
                    stringBuilder.Append($"-{salesOrderDetailAdjective.Name}");
                }
            }
            if (HasContainsDetailsFlag(salesOrderDetail) && salesOrderDetail.SalesOrderDetails != null)
            {
                SalesOrderDetail[] salesOrderDetails = salesOrderDetail.SalesOrderDetails;
                foreach (SalesOrderDetail detail in salesOrderDetails)
                {
                    stringBuilder.Append($"-{GetSalesOrderDetailAsString(detail, salesOrderDetail, withQty: true)}");
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Sums the line's TotalDue with every descendant's, recursing only through lines flagged
        /// as containing details; a parent at 7.00 with elements at 8.00 and 5.00 totals 20.00.
        /// </summary>
        public static decimal GetSalesOrderDetailTotalDue(SalesOrderDetail salesOrderDetail)
        {
            decimal totalDue = default(decimal);
            totalDue += salesOrderDetail.TotalDue;
            if (HasContainsDetailsFlag(salesOrderDetail) && salesOrderDetail.SalesOrderDetails != null)
            {
                SalesOrderDetail[] salesOrderDetails = salesOrderDetail.SalesOrderDetails;
                foreach (SalesOrderDetail detail in salesOrderDetails)
                {
                    totalDue += GetSalesOrderDetailTotalDue(detail);
                }
            }
            return totalDue;
        }

        /// <summary>
        /// Event text for a return after delivery: server time as yyyyMMddHHmmss, the quantity
        /// given, the description without quantity, the tree total with two decimals and the
        /// order's display name.
        /// </summary>
        public string GetContextualData_For_Evt326_ReturnSalesLineAfterNote(double qtyBack, SalesOrderDetail salesOrderDetail, SalesOrderDetail parentSalesOrderDetail, SalesOrder salesOrder)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append($"{_ConfigDataStore.Context.ServerDateTimeNow:yyyyMMddHHmmss}. Retour {qtyBack}X{GetSalesOrderDetailAsString(salesOrderDetail, parentSalesOrderDetail, withQty: false)} {GetSalesOrderDetailTotalDue(salesOrderDetail):0.00} de {salesOrder.DisplayName}");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Same layout for a cancellation after sending, without a total.
        /// </summary>
        public string GetContextualData_For_Evt325_CancelSalesLineAfterOrder(double canceledQty, SalesOrderDetail salesOrderDetail, SalesOrderDetail parentSalesOrderDetail, SalesOrder salesOrder)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append($"{_ConfigDataStore.Context.ServerDateTimeNow:yyyyMMddHHmmss}. Annulation apres commande {canceledQty}X{GetSalesOrderDetailAsString(salesOrderDetail, parentSalesOrderDetail, withQty: false)} de {salesOrder.DisplayName}");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Plain cancellation text, whose description carries its own quantities.
        /// </summary>
        public string GetContextualData_For_Evt323_CancelSalesLine(SalesOrderDetail salesOrderDetail, SalesOrderDetail parentSalesOrderDetail, SalesOrder salesOrder)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append($"{_ConfigDataStore.Context.ServerDateTimeNow:yyyyMMddHHmmss}. Annulation {GetSalesOrderDetailAsString(salesOrderDetail, parentSalesOrderDetail, withQty: true)} {GetSalesOrderDetailTotalDue(salesOrderDetail):0.00} de {salesOrder.DisplayName}");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Sets a child's quantity during a parent's change, recomputing a percent discount or
        /// prorating a discount-voucher amount, then refreshing totals. Its own children follow by
        /// kind: the two values this class pairs with the composition and side-dish element flags
        /// scale by ratio (parent 2 to 4 takes an element of 6 to 12), the set-element value takes
        /// the same qty unchanged, and any other value keeps its quantity.
        /// </summary>
        private void InternalChangeQtySalesOrderDetail(double qty, SalesOrderDetail salesOrderDetail, bool applyToDetails)
        {
            double originalQty = salesOrderDetail.Qty;
            salesOrderDetail.Qty = qty;
            if (salesOrderDetail.DiscountPercentInfo.HasValue)
            {
                salesOrderDetail.DiscountValue = SalesOrderDetailRules.PercentDiscount(salesOrderDetail.DiscountPercentInfo.Value, salesOrderDetail.UnitPrice, salesOrderDetail.Qty);
            }
            else if (salesOrderDetail.DiscountValue != decimal.Zero && _ProductService.GetProduct(salesOrderDetail.ProductId).ProductType == EProductType.DiscountVoucher && originalQty != 0)
            {
                salesOrderDetail.DiscountValue = Math.Round(salesOrderDetail.DiscountValue / (decimal)originalQty * (decimal)qty, 2, MidpointRounding.AwayFromZero);
            }
            RefreshProperties(salesOrderDetail);
            if (applyToDetails && salesOrderDetail.SalesOrderDetails != null && salesOrderDetail.SalesOrderDetails.Length != 0)
            {
                SalesOrderDetail[] salesOrderDetails = salesOrderDetail.SalesOrderDetails;
                foreach (SalesOrderDetail detail in salesOrderDetails)
                {
                    if ((detail.ItemsCount & 0xF000) == 12288)
                    {
                        InternalChangeQtySalesOrderDetail(Math.Round(qty * (detail.Qty / originalQty), 2, MidpointRounding.AwayFromZero), detail, applyToDetails);
                    }
                    else if ((detail.ItemsCount & 0xF000) == 4096)
                    {
                        InternalChangeQtySalesOrderDetail(Math.Round(qty * (detail.Qty / originalQty), 2, MidpointRounding.AwayFromZero), detail, applyToDetails);
                    }
                    else if ((detail.ItemsCount & 0xF000) == 8192)
                    {
                        InternalChangeQtySalesOrderDetail(qty, detail, applyToDetails);
                    }
                }
            }
        }

        /// <summary>
        /// Removes an unsent line without any negative line. A child whose parent is a top-level
        /// key is cut from that parent's subtree and the order refreshed; a deeper child is cut
        /// starting from its tree's root, without an order refresh. A top-level line is removed
        /// from the dictionary, its children with it.
        /// </summary>
        public async Task<ChangeQtySalesOrderDetailResult> DeleteSalesOrderDetailOfflineAsync(OpSalesOrder opSalesOrder, SalesOrderDetail salesOrderDetail)
        {
            if (salesOrderDetail.ParentSalesOrderDetailId.HasValue)
            {
                if (opSalesOrder.SalesOrderDetails.ContainsKey(salesOrderDetail.ParentSalesOrderDetailId.Value))
                {
                    InternalDeleteChildSalesOrderDetail(salesOrderDetail, opSalesOrder.SalesOrderDetails[salesOrderDetail.ParentSalesOrderDetailId.Value]);
                    _SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
                    return new ChangeQtySalesOrderDetailResult
                    {
                        RootSalesOrderDetail = opSalesOrder.SalesOrderDetails[salesOrderDetail.ParentSalesOrderDetailId.Value],
                        AddedRootSalesOrderDetail = salesOrderDetail,
                        SalesOrder = opSalesOrder.SalesOrder
                    };
                }
                SalesOrderDetail rootSalesOrderDetail = GetRootSalesOrderDetail(opSalesOrder, salesOrderDetail);
                InternalDeleteChildSalesOrderDetail(salesOrderDetail, rootSalesOrderDetail);
                return new ChangeQtySalesOrderDetailResult
                {
                    RootSalesOrderDetail = rootSalesOrderDetail,
                    AddedRootSalesOrderDetail = salesOrderDetail,
                    SalesOrder = opSalesOrder.SalesOrder
                };
            }
            if (opSalesOrder.SalesOrderDetails.ContainsKey(salesOrderDetail.SalesOrderDetailId))
            {
                opSalesOrder.SalesOrderDetails.Remove(salesOrderDetail.SalesOrderDetailId);
            }
            _SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
            return new ChangeQtySalesOrderDetailResult
            {
                SalesOrder = opSalesOrder.SalesOrder
            };
        }

        /// <summary>
        /// Rebuilds each array without the line of that id, recursing into the kept children, so
        /// the line is removed wherever it sits below the start, its own subtree with it.
        /// </summary>
        private static void InternalDeleteChildSalesOrderDetail(SalesOrderDetail salesOrderDetail, SalesOrderDetail parentSalesOrderDetail)
        {
            if (parentSalesOrderDetail.SalesOrderDetails != null)
            {
                List<SalesOrderDetail> list = new List<SalesOrderDetail>();
                foreach (SalesOrderDetail childSalesOrderDetail in parentSalesOrderDetail.SalesOrderDetails)
                {
                    if (childSalesOrderDetail.SalesOrderDetailId != salesOrderDetail.SalesOrderDetailId)
                    {
                        list.Add(childSalesOrderDetail);
                        InternalDeleteChildSalesOrderDetail(salesOrderDetail, childSalesOrderDetail);
                    }
                }
                parentSalesOrderDetail.SalesOrderDetails = list.ToArray();
            }
        }

        /// <summary>
        /// Collects into list each line of the subtree with the product id, parent before children.
        /// </summary>
        private void AddDeepSod(List<SalesOrderDetail> list, SalesOrderDetail sod, Guid productId)
        {
            if (sod.ProductId == productId)
            {
                list.Add(sod);
            }
            if (sod.SalesOrderDetails != null && sod.SalesOrderDetails.Length != 0)
            {
                SalesOrderDetail[] salesOrderDetails = sod.SalesOrderDetails;
                foreach (SalesOrderDetail childSod in salesOrderDetails)
                {
                    AddDeepSod(list, childSod, productId);
                }
            }
        }

        /// <summary>
        /// Each setter below passes ItemsCount through the matching SalesOrderDetail function and
        /// writes the returned value back.
        /// </summary>
        public static void SetSetFlag(SalesOrderDetail salesOrderDetail)
        {
            salesOrderDetail.ItemsCount = SalesOrderDetail.SetSetFlagToItemsCount(salesOrderDetail.ItemsCount);
        }

        public static void SetCompoFlag(SalesOrderDetail salesOrderDetail)
        {
            salesOrderDetail.ItemsCount = SalesOrderDetail.SetCompoFlagToItemsCount(salesOrderDetail.ItemsCount);
        }

        public static void SetDiscountVoucherFlag(SalesOrderDetail salesOrderDetail)
        {
            salesOrderDetail.ItemsCount = SalesOrderDetail.SetDiscountVoucherFlagToItemsCount(salesOrderDetail.ItemsCount);
        }

        public static void SetPackageFlag(SalesOrderDetail salesOrderDetail)
        {
            salesOrderDetail.ItemsCount = SalesOrderDetail.SetPackageFlagToItemsCount(salesOrderDetail.ItemsCount);
        }

        public static void SetLinkedSetFlag(SalesOrderDetail salesOrderDetail)
        {
            salesOrderDetail.ItemsCount = SalesOrderDetail.SetLinkedSetFlagToItemsCount(salesOrderDetail.ItemsCount);
        }

        public static void SetSPSetFlag(SalesOrderDetail salesOrderDetail)
        {
            salesOrderDetail.ItemsCount = SalesOrderDetail.SetSPSetFlagToItemsCount(salesOrderDetail.ItemsCount);
        }

        public static void SetSpecialOfferSetFlag(SalesOrderDetail salesOrderDetail)
        {
            salesOrderDetail.ItemsCount = SalesOrderDetail.SetSpecialOfferSetFlagToItemsCount(salesOrderDetail.ItemsCount);
        }

        /// <summary>
        /// The Has* helpers only read ItemsCount and change nothing.
        /// </summary>
        public static bool HasSetFlag(SalesOrderDetail salesOrderDetail)
        {
            return SalesOrderDetail.ItemsCountHasSetFlag(salesOrderDetail.ItemsCount);
        }

        public static bool HasCompoFlag(SalesOrderDetail salesOrderDetail)
        {
            return SalesOrderDetail.ItemsCountHasCompoFlag(salesOrderDetail.ItemsCount);
        }

        public static bool HasSpecialOfferSetFlag(SalesOrderDetail salesOrderDetail)
        {
            return SalesOrderDetail.ItemsCountHasSpecialOfferSetFlag(salesOrderDetail.ItemsCount);
        }

        public static bool HasPackageFlag(SalesOrderDetail salesOrderDetail)
        {
            return SalesOrderDetail.ItemsCountHasPackageFlag(salesOrderDetail.ItemsCount);
        }

        public static bool HasLinkedSetFlag(SalesOrderDetail salesOrderDetail)
        {
            return SalesOrderDetail.ItemsCountHasLinkedSetFlag(salesOrderDetail.ItemsCount);
        }

        public static bool HasSPSetFlag(SalesOrderDetail salesOrderDetail)
        {
            return SalesOrderDetail.ItemsCountHasSPSetFlag(salesOrderDetail.ItemsCount);
        }

        public static bool HasDiscountVoucherFlag(SalesOrderDetail salesOrderDetail)
        {
            return SalesOrderDetail.ItemsCountHasDiscountVoucherFlag(salesOrderDetail.ItemsCount);
        }

        public static bool HasCompoElementDetailFlag(SalesOrderDetail salesOrderDetailDetail)
        {
            return SalesOrderDetail.ItemsCountHasCompoElementDetailFlag(salesOrderDetailDetail.ItemsCount);
        }

        public static bool HasSetElementDetailFlag(SalesOrderDetail salesOrderDetailDetail)
        {
            return SalesOrderDetail.ItemsCountHasSetElementDetailFlag(salesOrderDetailDetail.ItemsCount);
        }

        public static bool HasSideDishDetailFlag(SalesOrderDetail salesOrderDetailDetail)
        {
            return SalesOrderDetail.ItemsCountHasSideDishDetailFlag(salesOrderDetailDetail.ItemsCount);
        }

        public static void SetSideDishDetailFlag(SalesOrderDetail salesOrderDetailDetail)
        {
            salesOrderDetailDetail.ItemsCount = SalesOrderDetail.SetSideDishDetailFlagToItemsCount(salesOrderDetailDetail.ItemsCount);
        }

        public static void SetCompoElementDetailFlag(SalesOrderDetail salesOrderDetailDetail)
        {
            salesOrderDetailDetail.ItemsCount = SalesOrderDetail.SetCompoElementDetailFlagToItemsCount(salesOrderDetailDetail.ItemsCount);
        }

        public static void SetSetElementDetailFlag(SalesOrderDetail salesOrderDetailDetail)
        {
            salesOrderDetailDetail.ItemsCount = SalesOrderDetail.SetSetElementDetailFlagToItemsCount(salesOrderDetailDetail.ItemsCount);
        }

        public static void SetPackageElementDetailFlag(SalesOrderDetail salesOrderDetailDetail)
        {
            salesOrderDetailDetail.ItemsCount = SalesOrderDetail.SetPackageElementDetailFlagToItemsCount(salesOrderDetailDetail.ItemsCount);
        }

        public static void RemoveSetElementDetailFlag(SalesOrderDetail salesOrderDetailDetail)
        {
            salesOrderDetailDetail.ItemsCount = SalesOrderDetail.RemoveSetElementDetailFlagToItemsCount(salesOrderDetailDetail.ItemsCount);
        }

        public static bool HasContainsDetailsFlag(SalesOrderDetail salesOrderDetail)
        {
            return SalesOrderDetail.ItemsCountHasContainsDetailsFlag(salesOrderDetail.ItemsCount);
        }

        public static bool HasContainsAdjectivesFlag(SalesOrderDetail salesOrderDetail)
        {
            return SalesOrderDetail.ItemsCountHasContainsAdjectivesFlag(salesOrderDetail.ItemsCount);
        }

        public static void SetContainsAdjectiveFlag(SalesOrderDetail salesOrderDetail)
        {
            salesOrderDetail.ItemsCount = SalesOrderDetail.SetContainsAdjectiveFlagToItemsCount(salesOrderDetail.ItemsCount);
        }

        public static void SetContainsDetailsFlag(SalesOrderDetail salesOrderDetail)
        {
            salesOrderDetail.ItemsCount = SalesOrderDetail.SetContainsDetailsFlagToItemsCount(salesOrderDetail.ItemsCount);
        }

        /// <summary>
        /// Totals the quantity of a product and configuration across all pending orders, every tree
        /// depth included. Negative lines subtract, so +2, its negative -2 and a copy of +1 sum to
        /// 1. A null configuration matches only lines with no configuration.
        /// </summary>
        internal double GetNewQtyInMemory(Guid productId, Guid? productConfigurationId)
        {
            double qty = 0.0;
            foreach (OpSalesOrder pendingOpSalesOrder in _SalesOrderService.GetPendingOpSalesOrders())
            {
                foreach (SalesOrderDetail value in pendingOpSalesOrder.SalesOrderDetails.Values)
                {
                    qty += GetNewQtyInMemoryRecursive(value, productId, productConfigurationId);
                }
            }
            return qty;
        }

        private double GetNewQtyInMemoryRecursive(SalesOrderDetail sod, Guid productId, Guid? productConfigurationId)
        {
            double qty = 0.0;
            // Product and configuration must both match, but children are searched whether or not
            // their parent matched.
            if (sod.ProductId == productId && sod.ProductConfigurationId == productConfigurationId)
            {
                qty += sod.Qty;
            }
            if (sod.SalesOrderDetails != null && sod.SalesOrderDetails.Length != 0)
            {
                SalesOrderDetail[] salesOrderDetails = sod.SalesOrderDetails;
                foreach (SalesOrderDetail childSod in salesOrderDetails)
                {
                    qty += GetNewQtyInMemoryRecursive(childSod, productId, productConfigurationId);
                }
            }
            return qty;
        }
        /// <summary>
        /// Clears the off-level flag and sets IsLevelFixed, so later moves start from the stored
        /// Level rather than ComputedLevel.
        /// </summary>
        internal static int FixLevel(int xFlags)
        {
            return SalesOrderDetail.xFlagsSetIsLevelFixed(SalesOrderDetail.xFlagsSetIsOffLevel(xFlags, value: false), value: true);
        }
    }
}
