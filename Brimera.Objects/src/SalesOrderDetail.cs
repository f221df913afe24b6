/*
 * Models one sales-order line that can own child lines through SalesOrderDetails, so most static
 * helpers here walk a tree recursively, either to aggregate statuses, dates, totals and keys or to
 * push one value down to every descendant. A line's type and its role under a parent are packed as
 * codes into ItemsCount, and its options as single bits into xFlags. The Has…/Is… properties and
 * the display logic read both through the static mask helpers at the end. RefreshProperties
 * derives amounts from Qty, UnitPrice, DiscountValue and TaxRate, and CopySalesOrderDetail and
 * ChangeQtySalesOrderDetailObject keep children proportional when quantities change.
 * GroupSalesOrderDetails merges lines with equal preparation keys and can gather variants under
 * header lines divided by separator lines.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Runtime.CompilerServices;
using Brimera.Objects;
using System.Reflection.Emit;
using Brimera.Objects.Extensions;
using Brimera.Objects.Services;
using Brimera.Common;
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    /// <summary>
    /// An order line whose children sit in SalesOrderDetails. Under DataContract serialization only
    /// members marked [DataMember] are carried, so LocalSalesOrderDetailIdsInGroup,
    /// SalesOrderLevelOffset, PresentLevels, ParentInformation and the derived display properties
    /// are left out of it.
    /// </summary>
    [DataContract]
    public class SalesOrderDetail : BaseObject
	{
		#region Constants

		/// <summary>
		/// Mask 3584 (bits 9–11, 0xE00) holds one of seven line types as a 3-bit code: 512 Set,
		/// 1024 Compo, 1536 Package, 2048 SpecialOfferSet, 2560 DiscountVoucher, 3072 SPSet, 3584
		/// LinkedSet. Tests compare the whole masked field with one code, so 2560 means
		/// DiscountVoucher and not Set plus SpecialOfferSet, and a line can carry only one of these
		/// types at a time.
		/// </summary>
		public const int MaskItemsCountHasSpecialOfferSetFlag = 3584;
		public const int FlagItemsCountHasSpecialOfferSetFlag = 2048;
		public const int MaskItemsCountHasDiscountVoucherFlag = 3584;
		public const int FlagItemsCountHasDiscountVoucherFlag = 2560;
		public const int MaskItemsCountHasSetFlag = 3584;
		public const int FlagItemsCountHasSetFlag = 512;
		public const int MaskItemsCountHasPackageFlag = 3584;
		public const int FlagItemsCountHasPackageFlag = 1536;
		public const int MaskItemsCountHasCompoFlag = 3584;
		public const int FlagItemsCountHasCompoFlag = 1024;
		public const int MaskItemsCountHasLinkedSetFlag = 3584;
		public const int FlagItemsCountHasLinkedSetFlag = 3584;
		public const int MaskItemsCountHasSPSetFlag = 3584;
		public const int FlagItemsCountHasSPSetFlag = 3072;
		/// <summary>
		/// ContainsDetails (256) and ContainsAdjectives (16) are independent single bits outside
		/// both code fields; they are set with a plain OR and tested with mask equal to flag.
		/// </summary>
		public const int MaskItemsCountHasContainsDetailsFlag = 256;
		public const int FlagItemsCountHasContainsDetailsFlag = 256;
		public const int MaskItemsCountHasContainsAdjectivesFlag = 16;
		public const int FlagItemsCountHasContainsAdjectivesFlag = 16;
		/// <summary>
		/// Mask 61440 (bits 12–15, 0xF000) holds a child's role as a 4-bit code: 4096 SideDish,
		/// 8192 SetElement, 12288 CompoElement, 16384 WWO, 20480 PackageElement. Codes are compared
		/// whole, so 12288 (0x3000) reads as CompoElement and not as SideDish plus SetElement.
		/// </summary>
		public const int MaskItemsCountHasPackageElementDetailFlag = 61440;
		public const int FlagItemsCountHasPackageElementDetailFlag = 20480;
		public const int MaskItemsCountHasCompoElementDetailFlag = 61440;
		public const int FlagItemsCountHasCompoElementDetailFlag = 12288;
		public const int MaskItemsCountHasSetElementDetailFlag = 61440;
		public const int FlagItemsCountHasSetElementDetailFlag = 8192;
		public const int MaskItemsCountHasSideDishDetailFlag = 61440;
		public const int FlagItemsCountHasSideDishDetailFlag = 4096;
		public const int MaskItemsCountHasWWODetailFlag = 61440;
		public const int FlagItemsCountHasWWODetailFlag = 16384;
		/// <summary>
		/// TaxPart, Separator and AdjectiveElement use narrower masks inside the same 0xF000 field.
		/// TaxPart checks only bits 13–14 (0x6000), so a separator value 28672 (0x7000) also passes
		/// the TaxPart test. GetDetails handles this by letting separators through with an explicit
		/// check. AdjectiveElement checks bit 15 alone, so any field value from 0x8000 up counts as
		/// one.
		/// </summary>
		public const int MaskItemsCountHasTaxPartElementDetailFlag = 24576;
		public const int FlagItemsCountHasTaxPartElementDetailFlag = 24576;
        public const int MaskItemsCountHasSeparatorElementFlag = 28672;
        public const int FlagItemsCountHasSeparatorElementFlag = 28672;
		public const int MaskItemsCountHasAdjectiveElementFlag = 32768;
		public const int FlagItemsCountHasAdjectiveElementFlag = 32768;
		/// <summary>
		/// Every xFlags constant is a single bit with mask equal to flag, and each sits at its own
		/// position, so options combine by OR without interfering. For example, 1024 | 512 = 1536
		/// marks a quantity both as read from the scale and as a manual weight.
		/// </summary>
		public const int MaskxFlagsContainsModifiers = 2048;
		public const int FlagxFlagsContainsModifiers = 2048;
		public const int MaskxFlagsIsOffLevel = 32768;
		public const int FlagxFlagsIsOffLevel = 32768;
		public const int MaskxFlagsIsLevelFixed = 131072;
		public const int FlagxFlagsIsLevelFixed = 131072;
        public const int MaskxFlagsIsTicketRestaurant = 524288;
        public const int FlagxFlagsIsTicketRestaurant = 524288;

        /// <summary>
        /// Bits 2 to 1048576 below follow the same single-bit pattern; most have a setter that can
        /// only add the bit, listed at xFlagsSetIsBarDistributorBinding.
        /// </summary>
        public const int MaskxFlagsHasIsBarDistributorBinding = 2;
		public const int FlagxFlagsHasIsBarDistributorBinding = 2;
		public const int MaskxFlagsOneUnit = 16;
		public const int FlagxFlagsOneUnit = 16;
		public const int MaskxFlagsGiftCard = 32;
		public const int FlagxFlagsGiftCard = 32;
		public const int MaskxFlagsGetOffSales = 64;
		public const int FlagxFlagsGetOffSales = 64;
        public const int MaskxFlagsGetManualWeight = 512;
		public const int FlagxFlagsGetManualWeight = 512;
		public const int MaskxFlagsGetQtyFromScale = 1024;
		public const int FlagxFlagsGetQtyFromScale = 1024;
		public const int MaskxFlagsGetIsTarePreset = 1048576;
		public const int FlagxFlagsGetIsTarePreset = 1048576;
		public const int MaskxFlagsGetHasUnitCode = 4096;
		public const int FlagxFlagsGetHasUnitCode = 4096;
		public const int FlagxFlagsGetEcoPart = 256;
		public const int MaskxFlagsGetEcoPart = 256;
		public const int FlagxFlagsLineMode = 4;
		public const int MaskxFlagsLineMode = 4;
		public const int FlagxFlagsGetSpecialOfferApplied = 8;
		public const int MaskxFlagsGetSpecialOfferApplied = 8;
		/// <summary>
		/// The mask for bit 1 is named for removal, but it is the same single bit; both the test
		/// and the removal helper use it.
		/// </summary>
		public const int FlagxFlagsHasContainsTaxPartRateFlag = 1;
		public const int MaskxFlagsRemoveContainsTaxPartRateFlag = 1;
		public const int FlagxFlagsGetContainsProductVouchers = 128;
		public const int MaskxFlagsGetContainsProductVouchers = 128;
        public const int FlagxFlagsGetPrintLabel = 8192;
        public const int MaskxFlagsGetPrintLabel = 8192;

        public const int FlagxFlagsGetIsUpSell = 2097152;
		public const int MaskxFlagsGetIsUpSell = 2097152;
        /// <summary>
        /// Bit 262144 holds the label-printed state behind IsLabelPrinted. It is separate from bit
        /// 8192 above, which backs IsPrintLabel.
        /// </summary>
        public const int FlagxFlagsGetPrinted = 262144;
        public const int MaskxFlagsGetPrinted = 262144;

        // Ecran Client
        public const int FlagxFlagsGetIsSendStatusToReady = 16384;
		public const int MaskxFlagsGetIsSendStatusToReady = 16384;

		#endregion

        public static readonly string FilePrefix = "SOD_";

        /// <summary>
        /// True for a weighed line entered with a negative quantity: the scale bit (1024) is set in
        /// xFlags and Qty is below zero.
        /// </summary>
        public bool IsScaleCancel
        {
            get
            {
                return IsQtyFromScale && Qty < 0;
            }
        }

        /// <summary>
        /// Returns the latest xModifiedDate found in the line's subtree by recursing depth first. A
        /// line without children yields its own date, so a stamp set on any descendant raises the
        /// root's result.
        /// </summary>
        public static DateTime GetxModifiedDate(SalesOrderDetail salesOrderDetail)
        {
            DateTime date = salesOrderDetail.xModifiedDate;
            if (salesOrderDetail.SalesOrderDetails != null && salesOrderDetail.SalesOrderDetails.Length > 0)
            {
                foreach (SalesOrderDetail sod in salesOrderDetail.SalesOrderDetails)
                {
                    var subDate = GetxModifiedDate(sod);
                    if (subDate > date)
                        date = subDate;
                }
            }
            return date;
        }

		/// <summary>
		/// Donne le ESendStatus sendStatus le plus bas parmi toutes les salesOrderDetails en ignorant les lignes SPSet
		/// </summary>
		public static ESendStatus GetOverallPreparationSendStatusForList(IEnumerable<SalesOrderDetail> salesOrderDetails)
		{
			// Starts from Manual and keeps whichever status IsLessThan ranks lower, so an empty
			// list, or one holding only SPSet lines, returns Manual. SPSet lines are skipped
			// entirely, so their children are not visited either.
			var result = ESendStatus.Manual;
			foreach (var sod in salesOrderDetails)
			{
                if (!sod.HasSPSetFlag)
                {
                    var status = GetOverallPreparationSendStatus(sod);
                    if (status.IsLessThan(result))
                        result = status;
                }
			}
			return result;
		}

		/// <summary>
		/// A line with children ignores its own SendStatus and reports the lowest aggregated status
		/// of its children, recursively, so only leaves contribute stored values. The search starts
		/// at Manual, so if no child status ranks below Manual the result stays Manual whatever the
		/// parent holds.
		/// </summary>
		public static ESendStatus GetOverallPreparationSendStatus(SalesOrderDetail salesOrderDetail)
		{
			var result = ESendStatus.Manual;
			if (salesOrderDetail.SalesOrderDetails != null && salesOrderDetail.SalesOrderDetails.Length != 0)
			{
				foreach (var sod in salesOrderDetail.SalesOrderDetails)
				{
					var status = GetOverallPreparationSendStatus(sod);
					if (status.IsLessThan(result))
						result = status;
				}
			}
			else
				result = (ESendStatus)salesOrderDetail.SendStatus;
			return result;
		}

        /// <summary>
        /// Finds the smallest EPrintLocation value still pending in the subtree, capped at maxStep.
        /// A node's own PrintLocations counts only while its SendStatus is below
        /// PreparationFinished. If nothing is pending, maxStep comes back unchanged. PrintLocations
        /// is compared here as a whole number, while HasItemsInPrintLocation treats the same field
        /// as a bit set.
        /// </summary>
        public static EPrintLocation GetOverallCurrentStep(SalesOrderDetail salesOrderDetail, EPrintLocation maxStep)
        {
            EPrintLocation result = maxStep;

            if (salesOrderDetail.SalesOrderDetails != null && salesOrderDetail.SalesOrderDetails.Length != 0)
            {
                // Recupérer le SendStatus
                if(salesOrderDetail.SendStatus < (int)ESendStatus.PreparationFinished)
                {
                    EPrintLocation eSendStatus = (EPrintLocation)salesOrderDetail.PrintLocations;
                    if (eSendStatus < result)
                        result = eSendStatus;
                }

                foreach(SalesOrderDetail child in salesOrderDetail.SalesOrderDetails)
                {
                    // A child is descended into according to its aggregated status, not its stored
                    // one, so a child marked finished whose descendants are still unfinished can
                    // still lower the result.
                    if (GetOverallPreparationSendStatus(child) < ESendStatus.PreparationFinished)
                    {
                        EPrintLocation eSendStatus = GetOverallCurrentStep(child, maxStep);
                        if (eSendStatus < result)
                            result = eSendStatus;
                    }
                }
            }
            else
            {
                if (salesOrderDetail.SendStatus < (int)ESendStatus.PreparationFinished)
                {
                    EPrintLocation eSendStatus = (EPrintLocation)salesOrderDetail.PrintLocations;
                    if (eSendStatus < result)
                        result = eSendStatus;
                }
            }

            return result;
        }

        /// <summary>
        /// The preparing date is stored in ShippedDate: this forwards to SetShippedDateRecursively,
        /// and PreparingDateKey reads the same field back.
        /// </summary>
        public static void SetPreparingDateRecursively(SalesOrderDetail salesOrderDetail, DateTime? targetPreparingDate, List<Guid> affectedSalesOrderDetailIds = null)
        {
            SetShippedDateRecursively(salesOrderDetail, targetPreparingDate, affectedSalesOrderDetailIds);
        }

        /// <summary>
        /// Writes the same date, null allowed, on the line and every descendant, parent before
        /// children. When a list is passed, each touched id is added once, and the Contains check
        /// keeps repeated calls with the same list free of duplicates. Unlike the label and
        /// send-status setters, this walk does not stamp xModifiedDate.
        /// </summary>
        public static void SetShippedDateRecursively(SalesOrderDetail salesOrderDetail, DateTime? targetShippedDate, List<Guid> affectedSalesOrderDetailIds = null)
        {
            salesOrderDetail.ShippedDate = targetShippedDate;
            if(affectedSalesOrderDetailIds != null && !affectedSalesOrderDetailIds.Contains(salesOrderDetail.SalesOrderDetailId))
                affectedSalesOrderDetailIds.Add(salesOrderDetail.SalesOrderDetailId);
            if (salesOrderDetail.SalesOrderDetails != null && salesOrderDetail.SalesOrderDetails.Length != 0)
            {
                foreach (var sod in salesOrderDetail.SalesOrderDetails)
                    SetShippedDateRecursively(sod, targetShippedDate, affectedSalesOrderDetailIds);
            }
        }

        /// <summary>
        /// Same pre-order walk as SetShippedDateRecursively, for the non-nullable OrderDate. It
        /// also leaves xModifiedDate untouched.
        /// </summary>
        public static void SetOrderDateRecursively(SalesOrderDetail salesOrderDetail, DateTime targetOrderDate, List<Guid> affectedSalesOrderDetailIds = null)
        {
            salesOrderDetail.OrderDate = targetOrderDate;
            if (affectedSalesOrderDetailIds != null && !affectedSalesOrderDetailIds.Contains(salesOrderDetail.SalesOrderDetailId))
                affectedSalesOrderDetailIds.Add(salesOrderDetail.SalesOrderDetailId);
            if (salesOrderDetail.SalesOrderDetails != null && salesOrderDetail.SalesOrderDetails.Length != 0)
            {
                foreach (var sod in salesOrderDetail.SalesOrderDetails)
                    SetOrderDateRecursively(sod, targetOrderDate, affectedSalesOrderDetailIds);
            }
        }

        /// <summary>
        /// Sets the printed-label bit (262144) on the whole subtree through the IsLabelPrinted
        /// property. modified is set to true before any check, so every visited node gets
        /// xModifiedDate = DateTime.Now and the call returns true whatever the previous bit value
        /// was.
        /// </summary>
        public static bool SetIsLabelPrintedRecursively(SalesOrderDetail salesOrderDetail, bool isLabelPrinted, List<Guid> affectedSalesOrderDetailIds = null)
        {
            bool modified = false;

            modified = true;
            salesOrderDetail.IsLabelPrinted = isLabelPrinted;
            if (affectedSalesOrderDetailIds != null && !affectedSalesOrderDetailIds.Contains(salesOrderDetail.SalesOrderDetailId))
                affectedSalesOrderDetailIds.Add(salesOrderDetail.SalesOrderDetailId);

            if (salesOrderDetail.SalesOrderDetails != null && salesOrderDetail.SalesOrderDetails.Length != 0)
            {
                foreach (var sod in salesOrderDetail.SalesOrderDetails)
                {
                    var childModified = SetIsLabelPrintedRecursively(sod, isLabelPrinted, affectedSalesOrderDetailIds);
                    if(childModified)
                    {
                        modified = true;
                    }
                }
            }
            if(modified)
                salesOrderDetail.xModifiedDate = DateTime.Now;
            return modified;
        }

        /// <summary>
        /// Same pattern for SendStatus: every node in the subtree takes targetSendStatus, has its
        /// id collected, is stamped with DateTime.Now, and the call returns true. The SendStatus
        /// setter raises notices only on nodes whose value really changes, but xModifiedDate moves
        /// on all of them.
        /// </summary>
        public static bool SetSendStatusRecursively(SalesOrderDetail salesOrderDetail, int targetSendStatus, List<Guid> affectedSalesOrderDetailIds = null)
        {
            bool modified = false;

            modified = true;
            salesOrderDetail.SendStatus = targetSendStatus;
            if (affectedSalesOrderDetailIds != null && !affectedSalesOrderDetailIds.Contains(salesOrderDetail.SalesOrderDetailId))
                affectedSalesOrderDetailIds.Add(salesOrderDetail.SalesOrderDetailId);

            if (salesOrderDetail.SalesOrderDetails != null && salesOrderDetail.SalesOrderDetails.Length != 0)
            {
                foreach (var sod in salesOrderDetail.SalesOrderDetails)
                {
                    var childModified = SetSendStatusRecursively(sod, targetSendStatus, affectedSalesOrderDetailIds);
                    if (childModified)
                    {
                        modified = true;
                    }
                }
            }
            if (modified)
                salesOrderDetail.xModifiedDate = DateTime.Now;
            return modified;
        }

        /// <summary>
        /// Sets a line's quantity and rescales children by their share of the old quantity,
        /// recursively: new child qty = round(qty × childQty / oldQty, 3, away from zero). Example:
        /// a line at 2 with a child at 4, changed to 3, gives the child 3 × 4/2 = 6. When the old
        /// parent quantity and the child's quantity are both 0, the child takes qty itself (ratio
        /// 1).
        /// </summary>
        public static void ChangeQtySalesOrderDetailObject(double qty, SalesOrderDetail salesOrderDetail, bool applyToDetails)
        {
            double oldQty = salesOrderDetail.Qty;
            salesOrderDetail.Qty = qty;

            // Without applyToDetails, only Set or SPSet lines flagged ContainsDetails are handled
            // here, and only their TaxPart children are rescaled. A tax split therefore follows
            // its parent while set elements keep their own quantities. The recursive calls pass
            // applyToDetails as false, so the same rule repeats lower down.
            if (salesOrderDetail.HasSPSetFlag || salesOrderDetail.HasSetFlag)
            {
                if (salesOrderDetail.HasContainsDetailsFlag && !applyToDetails)
                {
                    foreach (var detail in salesOrderDetail.SalesOrderDetails)
                    {
                        if (detail.HasTaxPartElementDetailFlag)
                        {
                            if(oldQty == 0 && detail.Qty == 0)
                                ChangeQtySalesOrderDetailObject(Math.Round(qty * 1, 3, MidpointRounding.AwayFromZero), detail, applyToDetails);
                            else
                                ChangeQtySalesOrderDetailObject(Math.Round(qty * (detail.Qty / oldQty), 3, MidpointRounding.AwayFromZero), detail, applyToDetails);
                        }
                    }
                }
            }

            // With applyToDetails every child is rescaled, recursively with the same flag, so the
            // whole subtree moves in proportion. The TaxPart-only branch above is skipped in that
            // case because of its !applyToDetails test.
            if (applyToDetails && salesOrderDetail.SalesOrderDetails != null)
            {
                foreach (var detail in salesOrderDetail.SalesOrderDetails)
                {
                    if (oldQty == 0 && detail.Qty == 0)
                        ChangeQtySalesOrderDetailObject(Math.Round(qty * 1, 3, MidpointRounding.AwayFromZero), detail, applyToDetails);
                    else
                        ChangeQtySalesOrderDetailObject(Math.Round(qty * (detail.Qty / oldQty), 3, MidpointRounding.AwayFromZero), detail, applyToDetails);
                }
            }
        }

        /// <summary>
        /// Creates an empty line whose ItemsCount is 0 | 28672, which makes IsSeparator true. Its
        /// Name stays null and its Qty stays 0, which matters to the Name sorting and to the
        /// zero-quantity filter applied after grouping.
        /// </summary>
        public static SalesOrderDetail InternalNewSodSeparator()
		{
			var sod = new SalesOrderDetail();
			sod.ItemsCount = ItemsCountSetSeparatorElementFlag(sod.ItemsCount);
			return sod;
		}

        /// <summary>
        /// Merges lines for preparation displays in two passes. Pass one groups lines whose
        /// preparation keys are equal and rescales one cloned representative per group to the
        /// summed quantity. Pass two, when withNameGroup is true, gathers groups sharing a display
        /// Id (preparation name, send status, print locations, presence in printLocation, and sign)
        /// under one header line. The header's children are the variants, divided by separator
        /// lines. Each result lists the merged original ids in LocalSalesOrderDetailIdsInGroup.
        /// </summary>
        public static IEnumerable<SalesOrderDetail> GroupSalesOrderDetails(IEnumerable<SalesOrderDetail> salesOrderDetails, EPrintLocation printLocation, bool withNameGroup = true, bool useCopyInstance = false, bool removeSalesOrderDetailsWithZeroQties = true, bool canShrunkDecimalQty = false)
        {
            #region Compter par Key
            var sodKeyValues = new SortedDictionary<string, GroupedSalesOrderDetail>();
            foreach (var it in salesOrderDetails)
            {
                // A quantity counts as whole when Qty % 1 is 0, for example 2.0 or −3.0, or always
                // when canShrunkDecimalQty is set. Lines with fractional quantities, such as 0.25,
                // get a random Guid key below, so they never merge with another line.
                var isQtyNormal = false;

                if ((it.Qty % 1 == 0) | canShrunkDecimalQty)
                    isQtyNormal = true;

                var sodKey = Guid.NewGuid().ToString();
                if (isQtyNormal)
                    sodKey = GetSalesOrderDetailAsKeyPreparationGroup(it);

                if (!sodKeyValues.ContainsKey(sodKey))
                {
                    // The group works on the line returned by Clone; later steps rename, rescale
                    // and re-flag that line.
                    var sod = SalesOrderDetail.Clone(it);
                    var groupedSalesOrderDetail = new GroupedSalesOrderDetail(it.SalesOrderDetailId)
                    {
                        Qty = sod.Qty,
                        SalesOrderDetail = sod
                    };

                    // Builds the display Id that pass two groups by, in the form
                    // name||sendStatus||printLocations||True or False||sign. Fractional lines get
                    // a Guid appended, so they stay alone in pass two as well. Because the sign is
                    // part of the Id, positive and negative groups never share a header.
                    var sign = sod.Qty >= 0 ? "+" : "-";
                    if (!isQtyNormal)
                        groupedSalesOrderDetail.Id = sod.PreparationName + "||" + sod.SendStatus + "||" + sod.PrintLocations + "||" + HasItemsInPrintLocation(sod, printLocation) + "||" + sign + "||" + Guid.NewGuid();
                    else
                        groupedSalesOrderDetail.Id = sod.PreparationName + "||" + sod.SendStatus + "||" + sod.PrintLocations + "||" + HasItemsInPrintLocation(sod, printLocation) + "||" + sign;

                    sodKeyValues.Add(sodKey, groupedSalesOrderDetail);
                }
                else
                {
                    // A later line with the same key adds its quantity and id, and the group keeps
                    // the lower SendStatus, so a merged line shows its least advanced state. The
                    // representative's children are ORed with the CompoElement code 12288. Since
                    // that code covers bits 12–13, a SetElement (8192) or SideDish (4096) child
                    // also ends up reading as CompoElement.
                    var sodGrouped = sodKeyValues[sodKey];

                    sodGrouped.Qty += it.Qty;
                    sodGrouped.SalesOrderDetailIds.Add(it.SalesOrderDetailId);

                    if (it.SendStatus < sodGrouped.SalesOrderDetail.SendStatus)
                        sodGrouped.SalesOrderDetail.SendStatus = it.SendStatus;

                    if (sodGrouped.SalesOrderDetail.SalesOrderDetails != null && sodGrouped.SalesOrderDetail.SalesOrderDetails.Length != 0)
                    {
                        foreach (var subSod in sodGrouped.SalesOrderDetail.SalesOrderDetails)
                        {
                            subSod.ItemsCount = SetCompoElementDetailFlagToItemsCount(subSod.ItemsCount);
                        }
                    }
                }
            }

            // Rescales each representative and its children to the summed quantity. Example: two
            // burgers at 1, each with one fries child at 1, give a burger at 2 with fries 2 × 1/1
            // = 2. This works because equal keys include each child's per-unit ratio, so scaling
            // the first clone proportionally matches the sum of all merged lines.
            foreach (var val in sodKeyValues.Values)
                ChangeQtySalesOrderDetailObject(val.Qty, val.SalesOrderDetail, true);
            #endregion

            // Without name grouping, groups are returned as they are, sorted by Name and then
            // CreateDate, each carrying the ids it merged. The zero-quantity filter is not applied
            // on this path.
            if (!withNameGroup)
            {
                var filteredSalesOrderDetails = new List<SalesOrderDetail>();
                foreach (var val in sodKeyValues.Values.ToArray().OrderBy(gso => gso.SalesOrderDetail.Name).ThenBy(it => it.SalesOrderDetail.CreateDate))
                {
                    var salesOrderDetail = SalesOrderDetail.SetSalesOrderDetailObjectQty(val.SalesOrderDetail, val.Qty);

                    salesOrderDetail.LocalSalesOrderDetailIdsInGroup = val.SalesOrderDetailIds.ToList();

                    filteredSalesOrderDetails.Add(salesOrderDetail);
                }
                return filteredSalesOrderDetails;
            }
            else
            {
                // Pass two groups by the display Id from pass one. The Dictionary keeps no
                // particular order; the final list is sorted by Name below.
                var caseSodKeyValues = new Dictionary<string, GroupedSalesOrderDetail>();

                #region Compter les unités par Case
                foreach (var val in sodKeyValues.Values)
                {
                    // The first group with this Id gets a new header line carrying the preparation
                    // name and display fields of the group. The group's own line becomes the
                    // header's only child.
                    if (!caseSodKeyValues.ContainsKey(val.Id))
                    {
                        var newVal = new GroupedSalesOrderDetail(null)
                        {
                            Qty = val.Qty,
                            SalesOrderDetail = new SalesOrderDetail()
                            {
                                Name = val.SalesOrderDetail.PreparationName,
                                ProductId = val.SalesOrderDetail.ProductId,
                                InternalCode = val.SalesOrderDetail.InternalCode,
                                ItemsCount = val.SalesOrderDetail.ItemsCount,
                                Qty = val.Qty,
                                Level = val.SalesOrderDetail.Level,
                                SendStatus = val.SalesOrderDetail.SendStatus,
                                PrintLocations = val.SalesOrderDetail.PrintLocations,
                                PrintLocationName = val.SalesOrderDetail.PrintLocationName,
                                ProductCategoryName = val.SalesOrderDetail.ProductCategoryName,
                                ProductSubCategoryName = val.SalesOrderDetail.ProductSubCategoryName,
                                IsInPrintLocation = val.SalesOrderDetail.IsInPrintLocation,
                                IsSyncItem = val.SalesOrderDetail.IsSyncItem
                            }
                        };

                        // Faire un retrait du drapeau setElement pour standardiser l'affichage
                        newVal.SalesOrderDetail.ItemsCount = RemoveSetElementDetailFlagToItemsCount(newVal.SalesOrderDetail.ItemsCount);
                        // Each Remove call clears the role field only when it holds exactly that
                        // code. Together, the three calls clear any of SetElement, SideDish or
                        // CompoElement and leave other codes, such as WWO or TaxPart, as they
                        // were.
                        newVal.SalesOrderDetail.ItemsCount = RemoveSideDishDetailFlagToItemsCount(newVal.SalesOrderDetail.ItemsCount);
                        newVal.SalesOrderDetail.ItemsCount = RemoveCompoElementDetailFlagToItemsCount(newVal.SalesOrderDetail.ItemsCount);

                        newVal.SalesOrderDetailIds.AddRange(val.SalesOrderDetailIds);
                        var newValOrderDetails = new List<SalesOrderDetail>();

                        // The variant loses its product name, which the header now carries. It is
                        // renamed 1 X when its quantity (already the group total) is 1 and X
                        // otherwise, its InternalCode gets the same text, and its role codes are
                        // cleared like the header's.
                        if (val.SalesOrderDetail.Qty == 1)
                        {
                            val.SalesOrderDetail.InternalCode = val.SalesOrderDetail.Name = "1 X";
                            val.SalesOrderDetail.ItemsCount = RemoveSetElementDetailFlagToItemsCount(val.SalesOrderDetail.ItemsCount);
                            val.SalesOrderDetail.ItemsCount = RemoveSideDishDetailFlagToItemsCount(val.SalesOrderDetail.ItemsCount);
                            val.SalesOrderDetail.ItemsCount = RemoveCompoElementDetailFlagToItemsCount(val.SalesOrderDetail.ItemsCount);
                        }
                        else
                        {
                            val.SalesOrderDetail.InternalCode = val.SalesOrderDetail.Name = "X";
                            val.SalesOrderDetail.ItemsCount = RemoveSetElementDetailFlagToItemsCount(val.SalesOrderDetail.ItemsCount);
                            val.SalesOrderDetail.ItemsCount = RemoveSideDishDetailFlagToItemsCount(val.SalesOrderDetail.ItemsCount);
                            val.SalesOrderDetail.ItemsCount = RemoveCompoElementDetailFlagToItemsCount(val.SalesOrderDetail.ItemsCount);
                        }

                        // For now the variant is the header's sole child; later variants with the
                        // same Id are appended after a separator.
                        newValOrderDetails.Add(val.SalesOrderDetail);
                        newVal.SalesOrderDetail.SalesOrderDetails = newValOrderDetails.ToArray();

                        caseSodKeyValues.Add(val.Id, newVal);
                    }
                    else
                    {
                        // Another group with the same display Id: the header accumulates quantity
                        // and ids, and a separator line is appended before this group's renamed
                        // line, so the variants read as blocks. HasSeparator marks the header as a
                        // real multi-variant group for the step after this loop.
                        var newVal = caseSodKeyValues[val.Id];
                        newVal.Qty += val.Qty;
                        newVal.SalesOrderDetailIds.AddRange(val.SalesOrderDetailIds);

                        var newValOrderDetails = new List<SalesOrderDetail>();
                        newValOrderDetails.AddRange(newVal.SalesOrderDetail.SalesOrderDetails);
                        newValOrderDetails.Add(SalesOrderDetail.InternalNewSodSeparator());
                        newVal.HasSeparator = true;

                        if (val.SalesOrderDetail.Qty == 1)
                        {
                            val.SalesOrderDetail.InternalCode = val.SalesOrderDetail.Name = "1 X";
                            val.SalesOrderDetail.ItemsCount = RemoveSetElementDetailFlagToItemsCount(val.SalesOrderDetail.ItemsCount);
                            val.SalesOrderDetail.ItemsCount = RemoveSideDishDetailFlagToItemsCount(val.SalesOrderDetail.ItemsCount);
                            val.SalesOrderDetail.ItemsCount = RemoveCompoElementDetailFlagToItemsCount(val.SalesOrderDetail.ItemsCount);
                        }
                        else
                        {
                            val.SalesOrderDetail.InternalCode = val.SalesOrderDetail.Name = "X";
                            val.SalesOrderDetail.ItemsCount = RemoveSetElementDetailFlagToItemsCount(val.SalesOrderDetail.ItemsCount);
                            val.SalesOrderDetail.ItemsCount = RemoveSideDishDetailFlagToItemsCount(val.SalesOrderDetail.ItemsCount);
                            val.SalesOrderDetail.ItemsCount = RemoveCompoElementDetailFlagToItemsCount(val.SalesOrderDetail.ItemsCount);
                        }

                        // The variant's own children are ORed with CompoElement (12288), the same
                        // marking that pass one applies to merged groups.
                        if (val.SalesOrderDetail.SalesOrderDetails != null && val.SalesOrderDetail.SalesOrderDetails.Length != 0)
                        {
                            foreach (var det in val.SalesOrderDetail.SalesOrderDetails)
                            {
                                det.ItemsCount = SetCompoElementDetailFlagToItemsCount(det.ItemsCount);
                            }
                        }

                        newValOrderDetails.Add(val.SalesOrderDetail);

                        // The header's ItemsCount is rebuilt from this variant's ItemsCount plus
                        // the ContainsDetails bit 256, replacing the value copied at creation. The
                        // header's type code therefore follows the last variant added, whose role
                        // codes were cleared just above.
                        newVal.SalesOrderDetail.ItemsCount = SetContainsDetailsFlagToItemsCount(val.SalesOrderDetail.ItemsCount);
                        newVal.SalesOrderDetail.SalesOrderDetails = newValOrderDetails.ToArray();
                    }
                }

                // An Id with a single variant drops its header: the lone child takes the header's
                // name (the preparation name) and InternalCode and replaces it, so an unshared
                // line shows as itself rather than as a header over an X line. Its quantity is set
                // from the group total just below.
                foreach(var val in caseSodKeyValues.Values)
                {
                    if(!val.HasSeparator && val.SalesOrderDetail.SalesOrderDetails != null && val.SalesOrderDetail.SalesOrderDetails.Length > 0)
                    {
                        val.SalesOrderDetail.SalesOrderDetails[0].Name = val.SalesOrderDetail.Name;
                        val.SalesOrderDetail.SalesOrderDetails[0].InternalCode = val.SalesOrderDetail.InternalCode;

                        val.SalesOrderDetail = val.SalesOrderDetail.SalesOrderDetails[0];
                    }
                }
                #endregion

                #region Création de la nouvelle liste
                var filteredSalesOrderDetails = new List<SalesOrderDetail>();
                // Headers and single lines are sorted by Name and given the accumulated quantity,
                // so a header carries the summed total of all its variants.
                foreach (var val in caseSodKeyValues.Values.ToArray().OrderBy(gso => gso.SalesOrderDetail.Name))
                {
                    var salesOrderDetail = SalesOrderDetail.SetSalesOrderDetailObjectQty(val.SalesOrderDetail, val.Qty);

                    salesOrderDetail.LocalSalesOrderDetailIdsInGroup = val.SalesOrderDetailIds.ToList();

                    filteredSalesOrderDetails.Add(salesOrderDetail);
                }
                #endregion

                // Pass-one keys carry no sign, so a line ordered at 1 and a cancelling line at −1
                // with equal keys merge into a group worth 0, and this filter drops it. Separators
                // made by InternalNewSodSeparator are zero-quantity leaves, so the filter removes
                // them too.
                if (removeSalesOrderDetailsWithZeroQties)
                    filteredSalesOrderDetails = GetSalesOrderDetailsWithoutZeroQties(filteredSalesOrderDetails);
                return filteredSalesOrderDetails;
            }
        }

        /// <summary>
        /// Runs GroupSalesOrderDetails separately for each Level, so lines on different levels
        /// never merge. Groups follow the order in which each Level first appears in the input,
        /// which GroupBy preserves. The remaining options keep their defaults: zero quantities are
        /// removed and fractional quantities stay apart.
        /// </summary>
        public static IEnumerable<SalesOrderDetail> GroupSalesOrderDetailsByLevel(IEnumerable<SalesOrderDetail> salesOrderDetails, EPrintLocation printLocation, bool withNameGroup = true, bool useCopyInstance = false)
        {
            var groups = salesOrderDetails.GroupBy(it => it.Level);
            List<SalesOrderDetail> result = new List<SalesOrderDetail>();
            foreach (var group in groups)
            {
                result.AddRange(GroupSalesOrderDetails(group, printLocation, withNameGroup, useCopyInstance));
            }
            return result;
        }

        /// <summary>
        /// Same test as HasSeparatorElementFlag: bits 12–14 of ItemsCount are all set (0x7000).
        /// </summary>
        public bool IsSeparator
        {
            get
            {
                return ItemsCountHasSeparatorElementFlag(ItemsCount);
            }
        }


        /// <summary>
        /// Returns a new list without zero-quantity leaves, recursing into the children of kept
        /// lines and replacing their SalesOrderDetails arrays. The walk runs in Name order over a
        /// snapshot, so removing items does not disturb it, and the result keeps the input order. A
        /// line at 0 that still has children is kept, and only its children are filtered.
        /// </summary>
        private static List<SalesOrderDetail> GetSalesOrderDetailsWithoutZeroQties(IEnumerable<SalesOrderDetail> salesOrderDetails)
        {
            var result = new List<SalesOrderDetail>(salesOrderDetails);

            SalesOrderDetail sodPrevious = null;
            foreach (var it in result.OrderBy(it => it.Name).ToArray())
            {
                if (it.Qty == 0)
                {
                    if (it.SalesOrderDetails == null || it.SalesOrderDetails.Length == 0)
                    {
                        result.Remove(it);

                        // When a leaf is dropped, the line kept just before it in Name order is
                        // dropped too if it is a separator. Separators have a null Name, which the
                        // default string comparer places before any text, so this check concerns
                        // the named line that follows them in that order.
                        if(sodPrevious != null)
                        {
                            if(sodPrevious.IsSeparator)
                            {
                                if(result.Contains(sodPrevious))
                                {
                                    result.Remove(sodPrevious);
                                }
                            }
                        }

                        continue;
                    }
                }

                if (it.SalesOrderDetails != null && it.SalesOrderDetails.Length != 0)
                {
                    it.SalesOrderDetails = GetSalesOrderDetailsWithoutZeroQties(it.SalesOrderDetails).ToArray();
                }

                // Only kept lines become the previous line for the separator check; removed ones
                // are passed over.
                sodPrevious = it;
            }

            return result;
        }

        /// <summary>
        /// Sets Qty on the instance passed in and returns that same instance, so the caller's line
        /// is changed, not a copy.
        /// </summary>
        public static SalesOrderDetail SetSalesOrderDetailObjectQty(SalesOrderDetail sodo, double finalQty)
        {           
            sodo.Qty = finalQty;
            return sodo;
        }

        // Constructor
        public SalesOrderDetail()
		{
		}

		// Accessors
		[DataMember]
		public Guid SalesOrderDetailId { get; set; }

		[DataMember]
		public Guid SalesOrderId { get; set; }

		/// <summary>
		/// Null for top-level lines. CanSendAloneToPreparation and the amount strings rely on this
		/// to tell child lines apart, and CopySalesOrderDetail sets it on copied children.
		/// </summary>
		[DataMember]
		public Guid? ParentSalesOrderDetailId { get; set; }

		[DataMember]
		public Guid ProductId { get; set; }

		[DataMember]
		public string ProductCode { get; set; }

        /// <summary>
        /// Bit set of print locations. HasItemsInPrintLocation tests it bitwise,
        /// GetOverallCurrentStep compares it as a whole number, and a copied child holding 0 takes
        /// its new parent's value.
        /// </summary>
        [DataMember]
        public int PrintLocations { get; set; }

        [DataMember]
        public Guid? ProductConfigurationId { get; set; }

		/// <summary>
		/// A packed field despite its name: line type in bits 9–11, child role in bits 12–15, plus
		/// the ContainsDetails bit 256 and the ContainsAdjectives bit 16. It is interpreted only
		/// through the static ItemsCount helpers.
		/// </summary>
		[DataMember]
		public int ItemsCount { get; set; }

        [DataMember]
        public int PriceType { get; set; }

        [DataMember]
        public int UnitGuestValue { get; set; }

        [DataMember]
		public double TaxRate { get; set; }

		[DataMember]
		public Guid TaxId { get; set; }

		[DataMember]
		public Guid? CustomerAccountingAccountId { get; set; }

        [DataMember]
        public Guid? SalesAccountingAccountId { get; set; }

        [DataMember]
        public Guid? TaxAccountingAccountId { get; set; }

        [DataMember]
		public double? DiscountPercentInfo { get; set; }

		/// <summary>
		/// The stored preparation level. ComputedLevel may shift it by SalesOrderLevelOffset, and
		/// GroupSalesOrderDetailsByLevel keeps lines of different levels apart.
		/// </summary>
		[DataMember]
		public int Level { get; set; }

        [DataMember]
        public int? LevelInSet { get; set; }

		[DataMember]
		public bool IsStockBinding { get; set; }

		[DataMember]
		public bool IsUnitPriceChanged { get; set; }

		/// <summary>
		/// Integer form of ESendStatus. The setter also signals SendStatusString, which is derived
		/// from this value.
		/// </summary>
		int _SendStatus;
		[DataMember]
		public int SendStatus
		{
			get { return _SendStatus; }
			set
			{
				if (_SendStatus != value)
				{
					_SendStatus = value;
					NotifyPropertyChanged("SendStatus");
                    NotifyPropertyChanged("SendStatusString");
                }
			}
		}

		bool _IsCustomized;
		[DataMember]
		public bool IsCustomized
		{
			get { return _IsCustomized; }
			set
			{
				if (_IsCustomized != value)
				{
					_IsCustomized = value;
					NotifyPropertyChanged("IsCustomized");
				}
			}
		}

		bool _IsFree;
		[DataMember]
		public bool IsFree
		{
			get { return _IsFree; }
			set
			{
				if (_IsFree != value)
				{
					_IsFree = value;
					NotifyPropertyChanged("IsFree");
				}
			}
		}

		string _Name;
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

		string _AdditionalInfo;
		[DataMember]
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

		ESalesStatus _Status;
		[DataMember]
		public ESalesStatus Status
		{
			get { return _Status; }
			set
			{
				if (_Status != value)
				{
					_Status = value;
					NotifyPropertyChanged("Status");
				}
			}
		}

		/// <summary>
		/// The setter also signals QtyText. Children are not rescaled here;
		/// ChangeQtySalesOrderDetailObject does that.
		/// </summary>
		double _Qty;
		[DataMember]
		public double Qty
		{
			get { return _Qty; }
			set
			{
				if (_Qty != value)
				{
					_Qty = value;
					NotifyPropertyChanged("Qty");
					NotifyPropertyChanged("QtyText");
				}
			}
		}

        /// <summary>
        /// Uses three decimals for weighed or manual-weight lines and for the Kg unit (1.5 gives
        /// 1.500), otherwise up to three (1.5 gives 1.5, and 2 gives 2). The decimal separator
        /// follows the current culture.
        /// </summary>
        public string QtyText
        {
            get
            {
                if (xFlagsGetQtyFromScale(xFlags) || xFlagsGetManualWeight(xFlags))
                    return Qty.ToString("0.000");
                else
                {
                    var qtyFormat = "0.###";
                    if (UnitCode == Brimera.Objects.UnitCode.Kg.Code)
                        qtyFormat = "0.000";
                    return Qty.ToString(qtyFormat);
                }
            }
        }

        /// <summary>
        /// The getter returns zero for DiscountVoucher lines whatever was stored, so every total
        /// and display built on UnitPrice sees 0 for them. The setter still compares and stores the
        /// raw field.
        /// </summary>
        decimal _UnitPrice;
		[DataMember]
		public decimal UnitPrice
		{
			get
			{
				if (HasDiscountVoucherFlag)
					return decimal.Zero;
				return _UnitPrice;
			}
			set
			{
				if (_UnitPrice != value)
				{
					_UnitPrice = value;
					NotifyPropertyChanged("UnitPrice");
				}
			}
		}

		/// <summary>
		/// A signed amount that RefreshProperties adds to the line total. DiscountNameInfo calls a
		/// positive value a supplement and anything else a discount, so a reduction must be
		/// negative to lower TotalDue.
		/// </summary>
		decimal _DiscountValue;
		[DataMember]
		public decimal DiscountValue
		{
			get { return _DiscountValue; }
			set
			{
				if (_DiscountValue != value)
				{
					_DiscountValue = value;
					NotifyPropertyChanged("DiscountValue");
				}
			}
		}

		decimal _TaxAmount;
		[DataMember]
		public decimal TaxAmount
		{
			get { return _TaxAmount; }
			set
			{
				if (_TaxAmount != value)
				{
					_TaxAmount = value;
					NotifyPropertyChanged("TaxAmount");
				}
			}
		}

		decimal _SubTotal;
		[DataMember]
		public decimal SubTotal
		{
			get { return _SubTotal; }
			set
			{
				if (_SubTotal != value)
				{
					_SubTotal = value;
					NotifyPropertyChanged("SubTotal");
                    NotifyPropertyChanged("SubTotalString");
                }
			}
		}

		/// <summary>
		/// The setter signals OverallTotalDue for this line only; a parent's aggregate gets no
		/// notice.
		/// </summary>
		decimal _TotalDue;
		[DataMember]
		public decimal TotalDue
		{
			get { return _TotalDue; }
			set
			{
				if (_TotalDue != value)
				{
					_TotalDue = value;
					NotifyPropertyChanged("TotalDue");
                    NotifyPropertyChanged("OverallTotalDue");
                }
			}
		}
        /// <summary>
        /// Computed on each read rather than stored: UnitPrice × Qty + DiscountValue, or 0 for free
        /// lines. Example: 2 × 3.50 + (−1.00) = 6.00. Unlike RefreshProperties, it neither rounds
        /// to cents nor applies the tax mode.
        /// </summary>
        public decimal ComputedTotalDue
        {
            get
            {
                if (!IsFree)
                    return UnitPrice * (decimal)Qty + DiscountValue;
                return decimal.Zero;
            }
        }

        decimal _TotalDueWoTax;
		[DataMember]
		public decimal TotalDueWoTax
        {
			get { return _TotalDueWoTax; }
			set
			{
				if (_TotalDueWoTax != value)
				{
					_TotalDueWoTax = value;
					NotifyPropertyChanged("TotalDueWoTax");
				}
			}
		}


		/// <summary>
		/// Change stamp written by RefreshProperties and by the recursive label and send-status
		/// setters; GetxModifiedDate takes its maximum over a subtree.
		/// </summary>
		[DataMember]
		public DateTime xModifiedDate { get; set; }

		[DataMember]
		public DateTime OrderDate { get; set; }

        [DataMember]
        public DateTime? ShippedDate { get; set; }

        string _OrderUserLogin;
		[DataMember]
		public string OrderUserLogin
		{
			get { return _OrderUserLogin; }
			set
			{
				if (_OrderUserLogin != value)
				{
					_OrderUserLogin = value;
					NotifyPropertyChanged("OrderUserLogin");
				}
			}
		}

		string _AffectedUserLogin;
		[DataMember]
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

		string _AffectedGuestName;
		[DataMember]
		public string AffectedGuestName
		{
			get { return _AffectedGuestName; }
			set
			{
				if (_AffectedGuestName != value)
				{
					_AffectedGuestName = value;
					NotifyPropertyChanged("AffectedGuestName");
				}
			}
		}

		string _OrderPosMachineName;
		[DataMember]
		public string OrderPosMachineName
		{
			get { return _OrderPosMachineName; }
			set
			{
				if (_OrderPosMachineName != value)
				{
					_OrderPosMachineName = value;
					NotifyPropertyChanged("OrderPosMachineName");
				}
			}
		}

		[DataMember]
		public DateTime ModifiedDate { get; set; }

		[DataMember]
		public DateTime CreateDate { get; set; }

		[DataMember]
		public string UnitCode { get; set; }

		/// <summary>
		/// Child lines. Only assigning a different array reference signals SalesOrderDetails and
		/// Details; changing elements inside the existing array raises nothing.
		/// </summary>
		SalesOrderDetail[] _SalesOrderDetails;
		[DataMember]
		public SalesOrderDetail[] SalesOrderDetails
		{
			get
			{
				return _SalesOrderDetails;
			}
			set
			{
				if (_SalesOrderDetails != value)
				{
					_SalesOrderDetails = value;
					NotifyPropertyChanged("SalesOrderDetails");
					NotifyPropertyChanged("Details");
				}
			}
		}

		/// <summary>
		/// Same notice rule as SalesOrderDetails: only a new array reference signals this property
		/// and Details.
		/// </summary>
		SalesOrderDetailAdjective[] _SalesOrderDetailAdjectives;
		[DataMember]
		public SalesOrderDetailAdjective[] SalesOrderDetailAdjectives
		{
			get
			{
				return _SalesOrderDetailAdjectives;
			}
			set
			{
				if (_SalesOrderDetailAdjectives != value)
				{
					_SalesOrderDetailAdjectives = value;
					NotifyPropertyChanged("SalesOrderDetailAdjectives");
					NotifyPropertyChanged("Details");
				}
			}
		}

		[DataMember]
		public bool IsWoTax { get; set; }

		string _NegativeReason;
		[DataMember]
		public string NegativeReason
		{
            get { return _NegativeReason; }
            set
            {
                if (_NegativeReason != value)
                {
                    _NegativeReason = value;
                    NotifyPropertyChanged("NegativeReason");
                }
            }
        }

		[DataMember]
		public string SalesTypeName { get; set; }

		[DataMember]
		public decimal? EcoPartDEEE { get; set; }

		[DataMember]
		public decimal? EcoPartDEA { get; set; }

		[DataMember]
		public Guid? CustomerId { get; set; }

		[DataMember]
		public string OperationCode { get; set; }

		[DataMember]
		public int Position { get; set; }

		[DataMember]
		public string SalesOrderDetailType { get; set; }

		[DataMember]
		public string TaxCode { get; set; }

		[DataMember]
		public int ProductType { get; set; }

		[DataMember]
		public string AccountingAccountGroupCode { get; set; }

		[DataMember]
		public bool IsPreparationParent { get; set; }

		string _PrintLocationName;
		[DataMember]
		public string PrintLocationName
		{
			get { return _PrintLocationName; }
			set
			{
				if (_PrintLocationName != value)
				{
					_PrintLocationName = value;
					NotifyPropertyChanged("PrintLocationName");
				}
			}
		}

		bool _IsSyncItem;
		[DataMember]
		public bool IsSyncItem
		{
			get { return _IsSyncItem; }
			set
			{
				if (_IsSyncItem != value)
				{
					_IsSyncItem = value;
					NotifyPropertyChanged("IsSyncItem");
				}
			}
		}

		bool _IsFirstSyncItem;
		[DataMember]
		public bool IsFirstSyncItem
		{
			get { return _IsFirstSyncItem; }
			set
			{
				if (_IsFirstSyncItem != value)
				{
					_IsFirstSyncItem = value;
					NotifyPropertyChanged("IsFirstSyncItem");
				}
			}
		}

		bool _IsInPrintLocation;
		[DataMember]
		public bool IsInPrintLocation
		{
			get { return _IsInPrintLocation; }
			set
			{
				if (_IsInPrintLocation != value)
				{
					_IsInPrintLocation = value;
					NotifyPropertyChanged("IsInPrintLocation");
				}
			}
		}

		string _InternalCode;
		[DataMember]
		public string InternalCode
		{
			get { return _InternalCode; }
			set
			{
				if (_InternalCode != value)
				{
					_InternalCode = value;
					NotifyPropertyChanged("InternalCode");
				}
			}
		}

		bool _IsCancelled;
		[DataMember]
		public bool IsCancelled
		{
			get { return _IsCancelled; }
			set
			{
				if (_IsCancelled != value)
				{
					_IsCancelled = value;
					NotifyPropertyChanged("IsCancelled");
				}
			}
		}

		Guid? _CancelledSalesOrderDetailId;
		[DataMember]
		public Guid? CancelledSalesOrderDetailId
		{
			get { return _CancelledSalesOrderDetailId; }
			set
			{
				if (_CancelledSalesOrderDetailId != value)
				{
					_CancelledSalesOrderDetailId = value;
					NotifyPropertyChanged("CancelledSalesOrderDetailId");
				}
			}
		}

		[DataMember]
		public string DataOrigin { get; set; }

		[DataMember]
		public int? OperationCategory { get; set; }

		[DataMember]
		public int? BillingStatus { get; set; }

		[DataMember]
		public string BillingReference { get; set; }

		/// <summary>
		/// Bit set of line options, see the xFlags constants. The setter also signals
		/// IsLabelPrinted and IsPrintLabel, which read bits of it; the other flag-based properties
		/// get no notice.
		/// </summary>
		int _xFlags;
		[DataMember]
		public int xFlags
		{
			get { return _xFlags; }
			set
			{
				if (_xFlags != value)
				{
					_xFlags = value;
					NotifyPropertyChanged("xFlags");
                    NotifyPropertyChanged("IsLabelPrinted");
                    NotifyPropertyChanged("IsPrintLabel");
                }
			}
		}

        /// <summary>
        /// IsSendStatusToReady, IsOffLevel and IsLevelFixed each read a single xFlags bit (16384,
        /// 32768, 131072).
        /// </summary>
        public bool IsSendStatusToReady
        {
            get
            {
                return xFlagsGetIsSendStatusToReady(xFlags);
            }
        }

        public bool IsOffLevel
        {
            get
            {
                return xFlagsIsOffLevel(xFlags);
            }
        }

        public bool IsLevelFixed
        {
            get
            {
                return xFlagsIsLevelFixed(xFlags);
            }
        }

        /// <summary>
        /// Reads and writes bit 262144. Writing goes through the xFlags setter, so its change
        /// notices fire.
        /// </summary>
        public bool IsLabelPrinted
        {
            get
            {
                return xFlagsGetIsLabelPrinted(xFlags);
            }
            set
            {
                xFlags = xFlagsSetIsLabelPrinted(xFlags, value);
            }
        }

        /// <summary>
        /// Reads and writes bit 2097152 through the xFlags setter.
        /// </summary>
        public bool IsUpSell
        {
            get
            {
                return xFlagsGetIsUpSell(xFlags);
            }
            set
            {
                xFlags = xFlagsSetIsUpSell(xFlags, value);
            }
        }

        /// <summary>
        /// Read-only view of bit 8192; the bit itself is set through xFlagsSetPrintLabel.
        /// </summary>
        public bool IsPrintLabel
        {
            get
            {
                return xFlagsGetPrintLabel(xFlags);
            }
        }

        /// <summary>
        /// Has no [DataMember], so DataContract serialization does not carry it. ComputedLevel
        /// subtracts it from Level for planned lines.
        /// </summary>
        public int SalesOrderLevelOffset { get; set; }

        /// <summary>
        /// A fixed level is returned as stored. Otherwise a Planified line with a nonzero Level has
        /// the offset subtracted (Level 3 with offset 2 gives 1), Level 0 stays 0, and lines in any
        /// other send status use Level directly.
        /// </summary>
        public int ComputedLevel
        {
            get
            {
                if(IsLevelFixed)
                {
                    return Level;
                }
                else
                {
                    if(SendStatus == (int)ESendStatus.Planified)
                    {
                        if(Level != 0)
                            return Level - SalesOrderLevelOffset;
                        else
                            return 0;
                    }
                    else
                    {
                        return Level;
                    }
                }
            }
        }

        /// <summary>
        /// Filled by GroupSalesOrderDetails with the ids of every original line merged into this
        /// grouped line. It has no [DataMember].
        /// </summary>
        public List<Guid> LocalSalesOrderDetailIdsInGroup { get; set; }

        [DataMember]
		public DateTime? ExtendEndDate { get; set; }

		[DataMember]
		public string ExtendConditionRef { get; set; }

		[DataMember]
		public int? ExtendStatus { get; set; }

		[DataMember]
		public string ExtendBarCode { get; set; }

		[DataMember]
		public decimal? ExtendValue { get; set; }

		int? _ExtraI1;
		[DataMember]
		public int? ExtraI1
		{
			get { return _ExtraI1; }
			set
			{
				if (_ExtraI1 != value)
				{
					_ExtraI1 = value;
					NotifyPropertyChanged("ExtraI1");
				}
			}
		}

		int? _ExtraI2;
		[DataMember]
		public int? ExtraI2
		{
			get { return _ExtraI2; }
			set
			{
				if (_ExtraI2 != value)
				{
					_ExtraI2 = value;
					NotifyPropertyChanged("ExtraI2");
				}
			}
		}

		string _ExtraS1;
		[DataMember]
		public string ExtraS1
		{
			get { return _ExtraS1; }
			set
			{
				if (_ExtraS1 != value)
				{
					_ExtraS1 = value;
					NotifyPropertyChanged("ExtraS1");
				}
			}
		}

        string _DiscountName;
        [DataMember]
        public string DiscountName
        {
            get { return _DiscountName; }
            set
            {
                if (_DiscountName != value)
                {
                    _DiscountName = value;
                    NotifyPropertyChanged("DiscountName");
                }
            }
        }

		string _ExtraS2;
		[DataMember]
		public string ExtraS2
		{
			get { return _ExtraS2; }
			set
			{
				if (_ExtraS2 != value)
				{
					_ExtraS2 = value;
					NotifyPropertyChanged("ExtraS2");
				}
			}
		}

		int _SalesOrderNoteIndex;
		[DataMember]
		public int SalesOrderNoteIndex
		{
			get { return _SalesOrderNoteIndex; }
			set
			{
				if (_SalesOrderNoteIndex != value)
				{
					_SalesOrderNoteIndex = value;
					NotifyPropertyChanged("SalesOrderNoteIndex");
				}
			}
		}

		/// <summary>
		/// HasTareInG treats null and 0 alike as having no tare, and the tare display helpers
		/// return null in both cases.
		/// </summary>
		int? _TareInG;
		[DataMember]
		public int? TareInG
		{
			get { return _TareInG; }
			set
			{
				if (_TareInG != value)
				{
					_TareInG = value;
					NotifyPropertyChanged("TareInG");
				}
			}
		}

        #region Remarques
        public bool IsFirstItemInPrintLocationName { get; set; }
        public bool IsFirstItemInProductCategory { get; set; }

        public object LocalTag { get; set; }

        #endregion

        #region Calculated
        /// <summary>
        /// The Has…Flag properties below read ItemsCount through the static tests at the end of the
        /// class. Since the line type is a single 3-bit code, at most one of the Set, Compo,
        /// Package, SpecialOfferSet, DiscountVoucher, SPSet and LinkedSet properties can be true.
        /// </summary>
        public bool HasDiscountVoucherFlag
		{
			get
			{
				return ItemsCountHasDiscountVoucherFlag(ItemsCount);
			}
		}

		public bool HasLinkedSetFlag
		{
			get
			{
				return ItemsCountHasLinkedSetFlag(ItemsCount);
			}
		}

		public bool HasSPSetFlag
		{
			get
			{
				return ItemsCountHasSPSetFlag(ItemsCount);
			}
		}

		public bool HasPackageFlag
		{
			get
			{
				return ItemsCountHasPackageFlag(ItemsCount);
			}
		}

		public bool HasCompoFlag
		{
			get
			{
				return ItemsCountHasCompoFlag(ItemsCount);
			}
		}

		public bool HasSpecialOfferSetFlag
		{
			get
			{
				return ItemsCountHasSpecialOfferSetFlag(ItemsCount);
			}
		}

        public bool HasSetFlag
        {
            get
            {
                return ItemsCountHasSetFlag(ItemsCount);
            }
        }

        /// <summary>
        /// False for Set and SPSet lines and for any line that has a parent, so only top-level
        /// lines of other types qualify.
        /// </summary>
        public bool CanSendAloneToPreparation
        {
            get
            {
                if (HasSPSetFlag || HasSetFlag)
                    return false;
                if (ParentSalesOrderDetailId != null)
                    return false;
                return true;
            }
        }

        public bool HasContainsDetailsFlag
        {
            get
            {
                return ItemsCountHasContainsDetailsFlag(ItemsCount);
            }
        }

        public bool HasContainsAdjectivesFlag
        {
            get
            {
                return ItemsCountHasContainsAdjectivesFlag(ItemsCount);
            }
        }

        public bool HasPackageElementDetailFlag
        {
            get
            {
                return ItemsCountHasPackageElementDetailFlag(ItemsCount);
            }
        }

        public bool HasCompoElementDetailFlag
        {
            get
            {
                return ItemsCountHasCompoElementDetailFlag(ItemsCount);
            }
        }

        public bool HasSetElementDetailFlag
        {
            get
            {
                return ItemsCountHasSetElementDetailFlag(ItemsCount);
            }
        }

        public bool HasTaxPartElementDetailFlag
        {
            get
            {
                return ItemsCountHasTaxPartElementDetailFlag(ItemsCount);
            }
        }

        public bool HasDetailSideDishFlag
        {
            get
            {
                return ItemsCountHasSideDishDetailFlag(ItemsCount);
            }
        }

        /// <summary>
        /// True for SetElement, CompoElement or PackageElement children; SideDish, WWO and TaxPart
        /// roles do not count.
        /// </summary>
        public bool IsFormulaElement
        {
            get
            {
                return ItemsCountIsFormulaElement(ItemsCount);
            }
        }

        public bool HasDetailWWOFlag
        {
            get
            {
                return ItemsCountHasWWODetailFlag(ItemsCount);
            }
        }

        public bool HasAdjectiveElementFlag
        {
            get
            {
                return ItemsCountHasAdjectiveElementFlag(ItemsCount);
            }
        }

        public bool HasSeparatorElementFlag
        {
            get
            {
                return ItemsCountHasSeparatorElementFlag(ItemsCount);
            }
        }

        /// <summary>
        /// True when UnitCode holds text or when xFlags bit 4096 is set; either one is enough.
        /// </summary>
        public bool HasUnitCode
        {
            get
            {
                return !string.IsNullOrEmpty(UnitCode) || xFlagsGetHasUnitCode(xFlags);
            }
        }

        /// <summary>
        /// Set, SpecialOfferSet, Package or SPSet; the editable variant below leaves out Package.
        /// </summary>
        public bool IsSetSalesOrderDetailType
        {
            get
            {
                return HasSetFlag || HasSpecialOfferSetFlag || HasPackageFlag || HasSPSetFlag;
            }
        }

        public bool IsEditableSetSalesOrderDetailType
        {
            get
            {
                return HasSetFlag || HasSpecialOfferSetFlag || HasSPSetFlag;
            }
        }

        public bool LineMode
        {
            get
            {
                return xFlagsLineMode(xFlags);
            }
        }

        public bool IsManualWeight
        {
            get
            {
                return xFlagsGetManualWeight(xFlags);
            }
        }

        public bool IsQtyFromScale
        {
            get
            {
                return xFlagsGetQtyFromScale(xFlags);
            }
        }

        /// <summary>
        /// Null for set-type lines other than packages, which keep a level label. Otherwise it is
        /// the short name of ComputedLevel among PresentLevels, while ShortLevelName below uses the
        /// stored Level.
        /// </summary>
        public string ToLevelCellDisplayName
        {
            get
            {
                if (IsSetSalesOrderDetailType && !HasPackageFlag)
                    return null;
                return SemanticLevelRules.ShortName(ComputedLevel, PresentLevels);
            }
        }

        public string ShortLevelName
        {
            get
            {
                return SemanticLevelRules.ShortName(Level, PresentLevels);
            }
        }

        /// <summary>
        /// The value counts as changed when either side is null or the sequences differ. Assigning
        /// null twice therefore still raises notices, while an equal array under a new reference
        /// raises none. The new reference is stored in every case.
        /// </summary>
        int[] _PresentLevels;
        [IgnoreDataMember]
        public int[] PresentLevels
        {
            get { return _PresentLevels; }
            set
            {
                var changed = _PresentLevels == null || value == null || !_PresentLevels.SequenceEqual(value);
                _PresentLevels = value;
                if (changed)
                {
                    NotifyPropertyChanged("ToLevelCellDisplayName");
                    NotifyPropertyChanged("ShortLevelName");
                }
            }
        }

        string _BillGroupNumber;
        [DataMember]
        public string BillGroupNumber
        {
            get { return _BillGroupNumber; }
            set
            {
                if (_BillGroupNumber != value)
                {
                    _BillGroupNumber = value;
                    NotifyPropertyChanged("BillGroupNumber");
                }
            }
        }

        string _SourceOrigin;
        [DataMember]
        public string SourceOrigin
        {
            get { return _SourceOrigin; }
            set
            {
                if (_SourceOrigin != value)
                {
                    _SourceOrigin = value;
                    NotifyPropertyChanged("SourceOrigin");
                }
            }
        }

        string _ProductSubCategoryName;
        [DataMember]
        public string ProductSubCategoryName
        {
            get { return _ProductSubCategoryName; }
            set
            {
                if (_ProductSubCategoryName != value)
                {
                    _ProductSubCategoryName = value;
                    NotifyPropertyChanged("ProductSubCategoryName");
                }
            }
        }

        string _ProductCategoryName;
        [DataMember]
        public string ProductCategoryName
        {
            get { return _ProductCategoryName; }
            set
            {
                if (_ProductCategoryName != value)
                {
                    _ProductCategoryName = value;
                    NotifyPropertyChanged("ProductCategoryName");
                }
            }
        }

        /// <summary>
        /// Gives Cat-Sub, or only the category when the subcategory is null or empty.
        /// </summary>
        public string FullProductCategoryName
        {
            get
            {
                if (string.IsNullOrEmpty(ProductSubCategoryName))
                    return ProductCategoryName;
                return ProductCategoryName + "-" + ProductSubCategoryName;
            }
        }

        int? _SetDetailCount;
        [DataMember]
        public int? SetDetailCount
        {
            get { return _SetDetailCount; }
            set
            {
                if (_SetDetailCount != value)
                {
                    _SetDetailCount = value;
                    NotifyPropertyChanged("SetDetailCount");
                    NotifyPropertyChanged("IsSetCompleted");
                }
            }
        }

        int? _NbOfChoiceInSet;
        [DataMember]
        public int? NbOfChoiceInSet
        {
            get { return _NbOfChoiceInSet; }
            set
            {
                if (_NbOfChoiceInSet != value)
                {
                    _NbOfChoiceInSet = value;
                    NotifyPropertyChanged("NbOfChoiceInSet");
                    NotifyPropertyChanged("IsSetCompleted");
                }
            }
        }

        /// <summary>
        /// A null SetDetailCount fails the lifted comparison, so it yields false, and so does a
        /// value of 0 or less. Otherwise the set is complete when NbOfChoiceInSet equals it, for
        /// example 3 of 3.
        /// </summary>
        public bool IsSetCompleted
        {
            get
            {
                if (SetDetailCount > 0)
                    return NbOfChoiceInSet == SetDetailCount;
                return false;
            }
        }

        /// <summary>
        /// Only SPSet lines with an absolute quantity above 1 can be broken down, so −2 qualifies
        /// and 1 does not.
        /// </summary>
        public bool CanBreakDown
        {
            get
            {
                return HasSPSetFlag && Math.Abs(Qty) > 1;
            }
        }

        /// <summary>
        /// TaxRate is a fraction: 12.00 / (1 + 0.2) = 10.00, left unrounded. Voucher lines give 0
        /// because UnitPrice does.
        /// </summary>
        public decimal UnitPriceTaxExcluding
        {
            get
            {
                return UnitPrice / (decimal.One + (decimal)TaxRate);
            }
        }

        /// <summary>
        /// Same division for DiscountValue, except that 1 + TaxRate is summed as a double before
        /// conversion to decimal.
        /// </summary>
        public decimal DiscountValueTaxExcluding
        {
            get
            {
                return DiscountValue / Convert.ToDecimal(1 + TaxRate);
            }
        }

        /// <summary>
        /// Produces the copy by serializing the line and deserializing the result through
        /// ObjectHelper.
        /// </summary>
        public static SalesOrderDetail Clone(SalesOrderDetail sod)
        {
            return ObjectHelper.DeserializeObject<SalesOrderDetail>(ObjectHelper.SerializeObject(sod, false), false);
        }

		/// <summary>
		/// Depth-first, pre-order search of this line and its descendants; returns the first match,
		/// or null.
		/// </summary>
		public SalesOrderDetail Find(Guid salesOrderDetailId)
		{
			if (SalesOrderDetailId == salesOrderDetailId)
				return this;
			SalesOrderDetail result = null;
			if (SalesOrderDetails != null && SalesOrderDetails.Length > 0)
			{
				foreach (var it in SalesOrderDetails)
				{
					var found = it.Find(salesOrderDetailId);
					if (found != null)
					{
						result = found;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// percent is a fraction, and the result is rounded to cents away from zero: 19.99 × 0.1 =
		/// 1.999 gives 2.00. The result keeps the sign of subTotal × percent and is not negated
		/// here.
		/// </summary>
		public static decimal DiscountFromPercent(decimal subTotal, double percent)
		{
			return Math.Round(subTotal * Convert.ToDecimal(percent), 2, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Recomputes SubTotal, TotalDue, TotalDueWoTax and TaxAmount for this line only; children
		/// are neither updated nor summed in. Free lines get zeros. Every call stamps
		/// xModifiedDate.
		/// </summary>
		public void RefreshProperties()
		{
			if (IsFree)
			{
				SubTotal = decimal.Zero;
				TaxAmount = decimal.Zero;
				TotalDue = decimal.Zero;
				TotalDueWoTax = decimal.Zero;
			}
			else
			{
				var qty = Convert.ToDecimal(Qty);

				// SubTotal is rounded to cents on the absolute quantity and then given back its
				// sign: quantity −3 at 1.115 gives 3.345, rounded to 3.35, then −3.35.
				SubTotal = Math.Round(Math.Abs(qty) * UnitPrice, 2, MidpointRounding.AwayFromZero);
				if (qty < decimal.Zero)
					SubTotal = -SubTotal;

                var taxRate = Convert.ToDecimal(TaxRate);

                // In tax-included mode TotalDue already contains tax, so the net amount comes from
                // DailyTaxHelper.ExcludingTax and TaxAmount is the difference. This keeps
                // TotalDueWoTax + TaxAmount equal to TotalDue.
                if (!IsWoTax)
                {
                    TotalDue = SubTotal + DiscountValue;
                    TotalDueWoTax = DailyTaxHelper.ExcludingTax(TotalDue, TaxRate);
                    TaxAmount = TotalDue - TotalDueWoTax;
                }
                else
                {
                    // In tax-excluded mode (IsWoTax), TotalDue and TotalDueWoTax hold the same net
                    // amount and TaxAmount = TotalDue × TaxRate, unrounded. Example: SubTotal
                    // 10.00, DiscountValue −1.00 and rate 0.2 give TotalDue 9.00 and TaxAmount
                    // 1.800.
                    TotalDue = SubTotal + DiscountValue;
                    TaxAmount = TotalDue * taxRate;
                    TotalDueWoTax = TotalDue;
                }
			}
            xModifiedDate = DateTime.Now;
		}

		/// <summary>
		/// Builds a new line with a fresh id and the current time as its dates, at quantity qty,
		/// with the given stock binding, statuses, user and machine. DiscountValue is prorated:
		/// −2.00 on a source at 4 copied at 1 gives −0.50. The source Qty must not be 0, because
		/// decimal division by zero throws. TaxPart children are always copied; other children and
		/// adjectives are copied only when copyDetails is true. Totals are recomputed at the end.
		/// </summary>
		public static SalesOrderDetail CopySalesOrderDetail(
			SalesOrderDetail salesOrderDetail,
			double qty,
			bool isStockBinding,
			ESalesStatus salesStatus,
			int sendStatus,
			bool copyDetails,
			string userLogin,
			string posMachineName)
		{
			var now = DateTime.Now;
			var result = new SalesOrderDetail()
			{
				SalesOrderDetailId = Guid.NewGuid(),
				AdditionalInfo = salesOrderDetail.AdditionalInfo,
				AffectedUserLogin = salesOrderDetail.AffectedUserLogin,
				AffectedGuestName = salesOrderDetail.AffectedGuestName,
				CreateDate = now,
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
				ModifiedDate = now,
				Name = salesOrderDetail.Name,
				NegativeReason = null,
				OrderDate = now,
				OrderPosMachineName = posMachineName,
				OrderUserLogin = userLogin,
				PrintLocations = salesOrderDetail.PrintLocations,
				ProductCode = salesOrderDetail.ProductCode,
				ProductId = salesOrderDetail.ProductId,
				ProductConfigurationId = salesOrderDetail.ProductConfigurationId,
				PriceType = salesOrderDetail.PriceType,
				Qty = qty,
				SendStatus = sendStatus,
				Status = salesStatus,
				TaxId = salesOrderDetail.TaxId,
				TaxRate = salesOrderDetail.TaxRate,
				TaxCode = salesOrderDetail.TaxCode,
				UnitPrice = salesOrderDetail.UnitPrice,
				xFlags = salesOrderDetail.xFlags
			};

			result.PrintLocations = salesOrderDetail.PrintLocations;

			// on n'oublie pas de copier les éléments TaxPart
			foreach (var taxPart in salesOrderDetail.SalesOrderDetails.ToArray())
			{
				if (SalesOrderDetail.ItemsCountHasTaxPartElementDetailFlag(taxPart.ItemsCount))
				{
					double originalSod_qty = salesOrderDetail.Qty;
					double originalSodPart_qty = taxPart.Qty;
					// Tax parts scale by their share of the source: a part at 0.5 under a line at
					// 2, copied at 3, becomes 3 × 0.5/2 = 0.75. ToArray is called on the source's
					// SalesOrderDetails even when copyDetails is false, so that array must be
					// non-null.
					double newSodPart_qty = Math.Round(qty * (originalSodPart_qty / originalSod_qty), 3, MidpointRounding.AwayFromZero);

					// The copy recurses with copyDetails set, so a tax part brings its own
					// children and adjectives, and its parent link points to the new line. Each
					// append rebuilds the children array, and tax parts end up ahead of all other
					// details.
					var taxPartClone = CopySalesOrderDetail(taxPart, newSodPart_qty, isStockBinding, salesStatus, sendStatus, /*copyDetails*/ true, userLogin, posMachineName);
					taxPartClone.ParentSalesOrderDetailId = result.SalesOrderDetailId;
					result.SalesOrderDetails = new List<SalesOrderDetail>(result.SalesOrderDetails ?? new SalesOrderDetail[0]) { taxPartClone }.ToArray();
				}
			}

			if (copyDetails)
			{
				// Adjectives get fresh ids and point to the new line; Index, Name and Qty are
				// copied. SalesOrderDetailAdjectives must be non-null when copyDetails is true,
				// since ToArray is called on it.
				foreach (var adj in salesOrderDetail.SalesOrderDetailAdjectives.ToArray())
				{
					var adjClone = new SalesOrderDetailAdjective()
					{
						Index = adj.Index,
						Name = adj.Name,
						Qty = adj.Qty,
						SalesOrderDetailAdjectiveId = Guid.NewGuid(),
						SalesOrderDetailId = result.SalesOrderDetailId
					};
					result.SalesOrderDetailAdjectives = new List<SalesOrderDetailAdjective>(result.SalesOrderDetailAdjectives ?? new SalesOrderDetailAdjective[0]) { adjClone }.ToArray();
				}

				double originalSod_qty = salesOrderDetail.Qty;

				foreach (var det in salesOrderDetail.SalesOrderDetails.ToArray())
				{
					double originalSodDetail_qty = det.Qty;
					double newSodDetail_qty = Math.Round(qty * (originalSodDetail_qty / originalSod_qty), 3, MidpointRounding.AwayFromZero);

					// Non-tax children are copied at the same ratio, with their own details. A
					// child whose PrintLocations is 0 takes the new parent's value. Tax parts are
					// skipped here because the first loop already copied them.
					if (!SalesOrderDetail.ItemsCountHasTaxPartElementDetailFlag(det.ItemsCount))
					{
						var detClone = CopySalesOrderDetail(det, newSodDetail_qty, isStockBinding, salesStatus, sendStatus, true, userLogin, posMachineName);
						detClone.ParentSalesOrderDetailId = result.SalesOrderDetailId;
						if (detClone.PrintLocations == 0)
						{
							detClone.PrintLocations = result.PrintLocations;
						}
						result.SalesOrderDetails = new List<SalesOrderDetail>(result.SalesOrderDetails ?? new SalesOrderDetail[0]) { detClone }.ToArray();
					}
				}
			}

			// Totals are computed for the new line only; each child copy already ran
			// RefreshProperties inside its own call.
			result.RefreshProperties();
			return result;
		}

		#region Get Methods

        /// <summary>
        /// Writes the line and its subtree as text, joining entries with crLfCode. Each line shows
        /// optional quantity, name and optional price formatted 0.00. Adjectives follow, sorted by
        /// Index and indented two extra spaces; children follow sorted by Name and indented three
        /// spaces per depth. Cancelled children are left out together with their subtrees.
        /// </summary>
        public string ToDeepNameString(string crLfCode, bool includeQty = false, bool includeUnitPrice = true)
        {
            var sb = new StringBuilder();
            AppendDeepName(sb, this, crLfCode, 0, includeQty, includeUnitPrice);
            return sb.ToString();
        }

        /// <summary>
        /// deepIndex is raised once before the child loop, so all children of one node share the
        /// same indent.
        /// </summary>
        private static StringBuilder AppendDeepName(StringBuilder sb, SalesOrderDetail salesOrderDetail, string crLfCode, int deepIndex, bool includeQty = false, bool includeUnitPrice = true)
        {
            var indent = string.Empty;
            if (deepIndex > 0)
                indent = new string(' ', deepIndex * 3);

            sb.Append(indent);
            if (includeQty)
                sb.Append(salesOrderDetail.Qty).Append(" ");
            sb.Append(salesOrderDetail.Name);
            if (includeUnitPrice)
                sb.Append(" ").Append(salesOrderDetail.UnitPrice.ToString("0.00"));

            if (salesOrderDetail.SalesOrderDetailAdjectives != null && salesOrderDetail.SalesOrderDetailAdjectives.Length > 0)
            {
                foreach (var adjective in salesOrderDetail.SalesOrderDetailAdjectives.OrderBy(a => a.Index))
                {
                    sb.Append(crLfCode);
                    sb.Append(indent).Append("  ").Append(adjective.Name);
                }
            }

            if (salesOrderDetail.SalesOrderDetails != null && salesOrderDetail.SalesOrderDetails.Length > 0)
            {
                deepIndex++;
                foreach (var detail in salesOrderDetail.SalesOrderDetails.OrderBy(d => d.Name))
                {
                    if (!detail.IsCancelled)
                    {
                        sb.Append(crLfCode);
                        AppendDeepName(sb, detail, crLfCode, deepIndex, includeQty, includeUnitPrice);
                    }
                }
            }
            return sb;
        }

        /// <summary>
        /// Adds adjectives in Index order, but only when the ContainsAdjectives bit (16) is set; an
        /// adjectives array without that bit is ignored.
        /// </summary>
        public void AppendAdjectivesTo(IList<object> list)
        {
            if (HasContainsAdjectivesFlag && SalesOrderDetailAdjectives != null)
            {
                foreach (var adjective in SalesOrderDetailAdjectives.OrderBy(a => a.Index))
                    list.Add(adjective);
            }
        }

        /// <summary>
        /// Flattens the subtree into display entries, depth first. Each child gives an item, then a
        /// special-offer entry if it has a non-voucher discount, then its adjectives, then its own
        /// children. A line without the ContainsDetails bit adds nothing below itself. onItem is
        /// called once for each child that gets an item.
        /// </summary>
        public void AppendDetailItemsTo(IList<object> list, Action<SalesOrderDetail> onItem = null)
        {
            if (!HasContainsDetailsFlag || SalesOrderDetails == null)
                return;

            foreach (var detail in SalesOrderDetails)
            {
                // Cancelled children are skipped unless they are in line mode (xFlags bit 4).
                // TaxPart children are hidden unless they hold details of their own.
                if (!detail.IsCancelled || xFlagsLineMode(detail.xFlags))
                {
                    if (!detail.HasTaxPartElementDetailFlag || detail.HasContainsDetailsFlag)
                    {
                        // Compo elements and side dishes get this line's Qty as the second
                        // constructor argument; other children get 1.
                        list.Add(new SalesOrderDetailItem(detail, detail.HasCompoElementDetailFlag || detail.HasDetailSideDishFlag ? Qty : 1));
                        if (onItem != null)
                            onItem(detail);
                        if (detail.DiscountValue != decimal.Zero && !detail.HasDiscountVoucherFlag)
                            list.Add(new SalesOrderDetailSpecialOffer(detail));
                        detail.AppendAdjectivesTo(list);
                        detail.AppendDetailItemsTo(list, onItem);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilt on every read. DetailSubs gives the same list without this line's own
        /// adjectives.
        /// </summary>
        public object[] Details
        {
            get
            {
                return GetDetails(true);
            }
        }

        public object[] DetailSubs
        {
            get
            {
                return GetDetails(false);
            }
        }

        /// <summary>
        /// Covers one level only: an optional special-offer entry for this line, its adjectives in
        /// Index order, then one entry per child. Each child is handed over with its own adjectives
        /// and children instead of being flattened.
        /// </summary>
        private object[] GetDetails(bool includeThisAdjectives)
        {
            var list = new List<object>();
            if (DiscountValue != decimal.Zero && !HasDiscountVoucherFlag)
                list.Add(new SalesOrderDetailSpecialOffer(this));
            if (includeThisAdjectives && SalesOrderDetailAdjectives != null)
            {
                if (SalesOrderDetailAdjectives.Length == 1)
                    list.Add(SalesOrderDetailAdjectives[0]);
                else
                    list.AddRange(SalesOrderDetailAdjectives.OrderBy(a => a.Index));
            }
            if (SalesOrderDetails != null && SalesOrderDetails.Length > 0)
            {
                foreach (var detail in SalesOrderDetails)
                {
                    // TaxPart children are hidden, but separators also pass the TaxPart test
                    // (0x7000 contains 0x6000), hence the explicit exception for them.
                    if (!ItemsCountHasTaxPartElementDetailFlag(detail.ItemsCount) || detail.HasSeparatorElementFlag)
                    {
                        // Adjective elements become entries built from the child's name,
                        // separators become separator entries, and anything else becomes an item
                        // carrying this line's Qty.
                        if (detail.HasAdjectiveElementFlag)
                        {
                            list.Add(new SalesOrderDetailSalesOrderDetailAdjective(detail.Name));
                        }
                        else if (detail.HasSeparatorElementFlag)
                        {
                            list.Add(new SalesOrderSeparator());
                        }
                        else
                        {
                            var item = new SalesOrderDetailItem(detail, Qty);
                            item.SalesOrderDetailAdjectives = detail.SalesOrderDetailAdjectives;
                            item.SalesOrderDetails = detail.SalesOrderDetails;
                            list.Add(item);
                        }
                    }
                }
            }
            return list.ToArray();
        }

		/// <summary>
		/// Shows OFFERT for free lines and the discount amount for vouchers. A child line with a
		/// zero total shows an empty string; any other line shows the total with two decimals.
		/// </summary>
		public string TotalDueString
		{
			get
			{
				if (IsFree)
					return "OFFERT";
				if (HasDiscountVoucherFlag)
					return string.Format("{0:0.00}", DiscountValue);
				if (ParentSalesOrderDetailId != null)
					return TotalDue != decimal.Zero ? string.Format("{0:0.00}", TotalDue) : string.Empty;
				return string.Format("{0:0.00}", TotalDue);
			}
		}

		/// <summary>
		/// Applies the same rules as TotalDueString to SubTotal.
		/// </summary>
		public string SubTotalString
		{
			get
			{
				if (IsFree)
					return "OFFERT";
				if (HasDiscountVoucherFlag)
					return string.Format("{0:0.00}", DiscountValue);
				if (ParentSalesOrderDetailId != null)
					return SubTotal != decimal.Zero ? string.Format("{0:0.00}", SubTotal) : string.Empty;
				return string.Format("{0:0.00}", SubTotal);
			}
		}

		/// <summary>
		/// In this variant the blank-on-zero rule applies to top-level lines
		/// (ParentSalesOrderDetailId null), and child lines always show an amount. The currency
		/// symbol comes from SystemConfig.
		/// </summary>
		public string SubTotalStringWithCurrency
		{
			get
			{
				if (IsFree)
					return "OFFERT";
				if (HasDiscountVoucherFlag)
					return string.Format("{0:0.00} {1}", DiscountValue, ApplicationObjects.SystemConfig.CurrencySymbol);
				if (ParentSalesOrderDetailId == null)
					return SubTotal != decimal.Zero ? string.Format("{0:0.00} {1}", SubTotal, ApplicationObjects.SystemConfig.CurrencySymbol) : string.Empty;
				return string.Format("{0:0.00} {1}", SubTotal, ApplicationObjects.SystemConfig.CurrencySymbol);
			}
		}

        /// <summary>
        /// This line's TotalDue plus, recursively, the TotalDue of every descendant; each node's
        /// TotalDue must already be current.
        /// </summary>
        public decimal OverallTotalDue
        {
            get
            {
                var result = TotalDue;

                if (SalesOrderDetails != null && SalesOrderDetails.Length > 0)
                {
                    foreach(var sod in SalesOrderDetails)
                    {
                        result += sod.OverallTotalDue;
                    }
                }

                return result;
            }
        }

		#endregion

		public bool IsStandardPriceType { get { return PriceType == (int)ESalesOrderDetailPriceType.Standard; } }

		/// <summary>
		/// For Compo lines, sums each CompoElement child's quantity per unit of this line: children
		/// at 2 and 2 under a line at 2 give 1 + 1 = 2. For Set and SPSet lines, sums the raw
		/// quantities of SetElement children. Other line types, or a line without children, give 0.
		/// </summary>
		public double DetailsElementQty
		{
			get
			{
				double result = 0;
				if (SalesOrderDetails != null && SalesOrderDetails.Length > 0)
				{
					if (HasCompoFlag)
					{
						foreach (var it in SalesOrderDetails)
						{
							if (it.HasCompoElementDetailFlag)
								result += it.Qty / Qty;
						}
					}
					else if (HasSetFlag || HasSPSetFlag)
					{
						foreach (var it in SalesOrderDetails)
						{
							if (it.HasSetElementDetailFlag)
								result += it.Qty;
						}
					}
				}
				return result;
			}
		}

        /// <summary>
        /// Sum of side-dish quantities per unit of this line, counted only when the ContainsDetails
        /// bit is set. For example, fries at 4 under a line at 2 count as 2.
        /// </summary>
        public double SideDishElementQty
        {
            get
            {
                double result = 0;
                if (SalesOrderDetails != null && SalesOrderDetails.Length > 0 && HasContainsDetailsFlag)
                {
                    foreach (var it in SalesOrderDetails)
                    {
                        if (it.HasDetailSideDishFlag)
                            result += it.Qty / Qty;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Empty for free lines, and empty for child lines whose price is zero.
        /// </summary>
        public string UniPriceString
		{
			get
			{
				if (IsFree)
					return string.Empty;
				if (ParentSalesOrderDetailId != null)
					return UnitPrice != decimal.Zero ? string.Format("{0:0.00}", UnitPrice) : string.Empty;
				return string.Format("{0:0.00}", UnitPrice);
			}
		}

		/// <summary>
		/// In tax-excluded mode the shown amount adds TaxAmount to TotalDue, or to DiscountValue
		/// for vouchers; in tax-included mode TotalDue already holds the tax. The top-level zero
		/// check runs before the voucher case, so a top-level voucher with TotalDue 0 shows
		/// nothing.
		/// </summary>
		public string TotalDueWithTaxString
		{
			get
			{
				if (IsFree)
					return "OFFERT";
				if (IsWoTax)
				{
					if (ParentSalesOrderDetailId == null)
						return TotalDue != decimal.Zero ? string.Format("{0:0.00}", TotalDue + TaxAmount) : string.Empty;

					if (HasDiscountVoucherFlag)
						return string.Format("{0:0.00}", DiscountValue + TaxAmount);
					return string.Format("{0:0.00}", TotalDue + TaxAmount);
				}
				else
				{
					if (ParentSalesOrderDetailId == null)
						return TotalDue != decimal.Zero ? string.Format("{0:0.00}", TotalDue) : string.Empty;
					if (HasDiscountVoucherFlag)
						return string.Format("{0:0.00}", DiscountValue);
					return string.Format("{0:0.00}", TotalDue);
				}
			}
		}

		/// <summary>
		/// A positive DiscountValue reads as SUPPLEMENT, and zero or negative reads as REMISE. The
		/// P format multiplies by 100, so a DiscountPercentInfo of 0.1 shows as 10 percent with two
		/// decimals, laid out by the current culture.
		/// </summary>
		public string DiscountNameInfo
		{
			get
			{
				if (DiscountValue > decimal.Zero)
				{
					if (DiscountPercentInfo != null)
						return string.Format("SUPPLEMENT {0:P}", DiscountPercentInfo);
					return string.Format("SUPPLEMENT");
				}
				else
				{
					if (DiscountPercentInfo != null)
						return string.Format("REMISE {0:P}", DiscountPercentInfo);
					return string.Format("REMISE");
				}
			}
		}

		/// <summary>
		/// Quantity can change only while Status is Started and SendStatus is not above Sended in
		/// numeric enum order.
		/// </summary>
		public bool IsChangingQtyEnabled { get { return Status == ESalesStatus.Started && !(SendStatus > (int)ESendStatus.Sended); } }

		#region Get Methods
		/// <summary>
		/// Exact match, so a line whose status has moved past Sended is not IsSended.
		/// </summary>
		public bool IsSended { get { return SendStatus == (int)ESendStatus.Sended; } }
		#endregion

		/// <summary>
		/// True for the voucher type, and also for any line whose price is zero and whose discount
		/// is nonzero.
		/// </summary>
		public bool IsDiscountVoucher
		{
			get
			{
				return (UnitPrice == decimal.Zero && DiscountValue != decimal.Zero) || HasDiscountVoucherFlag;
			}
		}

		/// <summary>
		/// Shows the quantity then the name, leaving out a quantity of exactly 1 or −1. For example
		/// 2 gives 2 Coke, −2 gives -2 Coke, −1 gives -Coke, and 1.5 with the Kg unit gives 1.500
		/// Coke.
		/// </summary>
		public virtual string DisplayName
		{
			get
			{
				var qtyFormat = "0.###";

				if (UnitCode == Brimera.Objects.UnitCode.Kg.Code)
					qtyFormat = "0.000";

				if (Qty < 0)
					return string.Format("-{0}{1}",
						Math.Abs(Qty) == 1 ? "" : Math.Abs(Qty).ToString(qtyFormat) + " ",
						Name);
				else
					return string.Format("{0}{1}",
						Qty == 1 ? "" : Qty.ToString(qtyFormat) + " ",
						Name);
			}
		}

		/// <summary>
		/// Puts the name first and the quantity after it with an X suffix and a trailing space: 2
		/// gives Coke 2X followed by a space. A quantity of exactly 1 adds nothing.
		/// </summary>
		public virtual string DisplayName2
		{
			get
			{
				var qtyFormat = " 0.###X";

				if (UnitCode == Brimera.Objects.UnitCode.Kg.Code)
					qtyFormat = " 0.000X";

				if (Qty < 0)
				{
					return string.Format("-{1}{0}",
						Qty == 1 ? "" : Qty.ToString(qtyFormat) + " ",
						Name);
				}
				else
				{
					return string.Format("{1}{0}",
						Qty == 1 ? "" : Qty.ToString(qtyFormat) + " ",
						Name);
				}
			}
		}

		/// <summary>
		/// For positive quantities the layout matches DisplayName, and a quantity of exactly 1 is
		/// left out.
		/// </summary>
		public virtual string BillingDisplayName
		{
			get
			{
				var qtyFormat = "0.###";

				if (UnitCode == Brimera.Objects.UnitCode.Kg.Code)
					qtyFormat = "0.000";

				if (Qty < 0)
					return string.Format("-{0}{1}",
					Qty == 1 ? "" : Qty.ToString(qtyFormat) + " ",
					Name);
				else
					return string.Format("{0}{1}",
					Qty == 1 ? "" : Qty.ToString(qtyFormat) + " ",
					Name);
			}
		}

        private string _ParentInformation;
        public string ParentInformation 
        {
            get
            {
                return _ParentInformation;
            }
            set
            {
                if(_ParentInformation != value)
                {
                    _ParentInformation = value;
                    NotifyPropertyChanged("ParentInformation");
                }
            }
        }

        /// <summary>
        /// Reads AdditionalInfo as Guids separated by semicolons, skipping empty pieces and any
        /// text that Guid.TryParse rejects. A null or empty AdditionalInfo gives an empty array.
        /// </summary>
        public Guid[] GroupedSalesOrderDetailIds
        {
            get
            {
                var ids = new List<Guid>();
                if (!string.IsNullOrEmpty(AdditionalInfo))
                {
                    var validGuids = AdditionalInfo.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var validGuid in validGuids)
                    {
                        Guid grpSodId;
                        if(Guid.TryParse(validGuid, out grpSodId))
                        {
                            ids.Add(grpSodId);
                        }
                    }
                }

                return ids.ToArray();
            }
        }

        /// <summary>
        /// Returns ShippedDate, which SetPreparingDateRecursively fills, or the level-0 key from
        /// OrderPreparationSalesOrderLevel when no date is set.
        /// </summary>
        public DateTime PreparingDateKey
        {
            get
            {
                return ShippedDate ?? OrderPreparationSalesOrderLevel.Level0PreparingDateKey;
            }
        }

        /// <summary>
        /// Joins category and subcategory with a dash; concatenation turns nulls into empty text,
        /// so a line without categories gives a lone dash.
        /// </summary>
        public string PreparingSubCategoryKey
        {
            get
            {
                return ProductCategoryName + "-" + ProductSubCategoryName;
            }
        }

        public string PreparingCategoryKey
        {
            get
            {
                return ProductCategoryName ?? "";
            }
        }

        [DataMember]
        public Guid? PreparationParentSalesOrderDetailId { get; set; }

        /// <summary>
        /// Set-element children get BusinessContext's set-element symbol and a space before the
        /// name. This value feeds both the grouping Id and the header names in
        /// GroupSalesOrderDetails.
        /// </summary>
        public string PreparationName
        {
            get
            {
                if(HasSetElementDetailFlag)
                    return BusinessContext.Current.SetElementDetailSymbol + " " + Name;
                return Name;
            }
        }
        
        /// <summary>
        /// The formatted quantity, a space, then PreparationName; for example 2 with a plain child
        /// named Fries gives 2 Fries.
        /// </summary>
        public string QtyAndPreparationName
		{
			get
			{
				var qtyFormat = "0.###";

				if (UnitCode == Brimera.Objects.UnitCode.Kg.Code)
					qtyFormat = "0.000";

				return Qty.ToString(qtyFormat) + " " + PreparationName ;
			}
		}

		#region ProductAccountingAccounGroup

		public bool IsProductAccountingAccountGroupCode { get {
				return AccountingAccountGroupCode == ProductAccountingAccountGroup.PRODUCT.AccountingAccountGroupCode;
            } }


		#endregion

		/// <summary>
		/// Maps six send states to French labels; any other value, Manual included, returns null.
		/// </summary>
		public static string GetSendStatusString(int sendStatus)
		{
            if (sendStatus == (int)ESendStatus.Planified)
            {
                return "NON ENVOYE";
            }
            else if (sendStatus == (int)ESendStatus.Sended)
            {
                return "ENVOYE";
            }
            else if (sendStatus == (int)ESendStatus.Reclaimed)
            {
                return "RECLAME";
            }
            else if (sendStatus == (int)ESendStatus.PreparationInProgress)
            {
                return "EN PREPARATION";
            }
            else if (sendStatus == (int)ESendStatus.PreparationFinished)
            {
                return "PRET";
            }
            else if (sendStatus == (int)ESendStatus.Delivered)
            {
                return "SERVI";
            }
            else
            {
                return null;
            }
		}

		public string SendStatusString
		{
			get
			{
				return GetSendStatusString(SendStatus);
			}
		}

        public string DisplayQtyPerUnitCode
        {
            get
            {
                return GetDisplayQtyPerUnitCode(xFlags, Qty, UnitCode);
            }
        }

        /// <summary>
        /// Passes the absolute quantity to the general formatter, not to
        /// GetDisplayQtyPerUnitCodeForCustomerDisplay, so weighed quantities still go through
        /// ScalePrimitives.GetDisplayQtyPerUnitCode.
        /// </summary>
        public string DisplayQtyPerUnitCodeForCustomerDisplay
        {
            get
            {
                return GetDisplayQtyPerUnitCode(xFlags, Math.Abs(Qty), UnitCode);
            }
        }

        /// <summary>
        /// Weighed or manual-weight quantities are formatted by ScalePrimitives. Other quantities
        /// are written as the number followed directly by the unit code: 2 with unit L gives 2L,
        /// and 1.5 with no unit gives 1.5.
        /// </summary>
        public static string GetDisplayQtyPerUnitCode(int xFlags, double qty, string unitCode)
        {
            bool qtyFromScale = xFlagsGetQtyFromScale(xFlags);
            bool manualQty = xFlagsGetManualWeight(xFlags);

            if(qtyFromScale | manualQty)
            {
                return ScalePrimitives.Instance.GetDisplayQtyPerUnitCode(qty, unitCode, manualQty);
            }
            else
            {
                var qtyFormat = "0.###";
                if (unitCode == Brimera.Objects.UnitCode.Kg.Code)
                    qtyFormat = "0.000";
                var sb = qty.ToString(qtyFormat);
                if (!string.IsNullOrEmpty(unitCode))
                    sb += unitCode;
                return sb;
            }
        }

        /// <summary>
        /// Like GetDisplayQtyPerUnitCode, except that the scale path calls the customer-display
        /// formatter and the plain path strips every dash. For example, −2 with unit L shows 2L.
        /// </summary>
        public static string GetDisplayQtyPerUnitCodeForCustomerDisplay(int xFlags, double qty, string unitCode)
        {
            bool qtyFromScale = xFlagsGetQtyFromScale(xFlags);
            bool manualQty = xFlagsGetManualWeight(xFlags);

            if (qtyFromScale | manualQty)
            {
                return ScalePrimitives.Instance.GetDisplayQtyPerUnitCodeForCustomerDisplay(qty, unitCode, manualQty);
            }
            else
            {
                var qtyFormat = "0.###";
                if (unitCode == Brimera.Objects.UnitCode.Kg.Code)
                    qtyFormat = "0.000";
                var sb = qty.ToString(qtyFormat);
                if (!string.IsNullOrEmpty(unitCode))
                    sb += unitCode;
                sb = sb.Replace("-", "");
                return sb;
            }
        }

        public string DisplayUnitPricePerUnitCode
        {
            get
            {
                return GetDisplayUnitPricePerUnitCode(UnitPrice, ApplicationObjects.SystemConfig.CurrencySymbol, UnitCode);
            }
        }

        public static string GetDisplayUnitPricePerUnitCode(decimal unitPrice, string currencySymbol, string unitCode, bool isTaxEcluding = false)
        {
            return ScalePrimitives.Instance.GetDisplayUnitPricePerUnitCode(unitPrice, currencySymbol, unitCode, isTaxEcluding);
        }

        public string DisplayQtyPerUnitPricePerUnitCode
        {
            get
            {
                return GetDisplayQtyPerUnitPricePerUnitCode(xFlags, Qty, UnitPrice, ApplicationObjects.SystemConfig.CurrencySymbol, UnitCode);
            }
        }

        public string DisplayTareInfo
        {
            get
            {
                return GetDisplayTareInfo(xFlags, Qty, UnitPrice, ApplicationObjects.SystemConfig.CurrencySymbol, UnitCode, TareInG);
            }
        }

        public string DisplayQty
        {
            get
            {
                return GetDisplayQty(xFlags, Qty, UnitCode);
            }
        }

        public bool HasTareInG
        {
            get
            {
                return TareInG != null && TareInG != 0;
            }
        }

        /// <summary>
        /// Only the scale bit selects ScalePrimitives here; a manual weight on its own falls to
        /// plain formatting, and the manual flag is merely passed along. With emptyIfFromScale set,
        /// weighed lines give an empty string.
        /// </summary>
        public static string GetDisplayQty(int xFlags, double qty, string unitCode, bool emptyIfFromScale = false)
        {
            bool qtyFromScale = xFlagsGetQtyFromScale(xFlags);
            bool manualQty = xFlagsGetManualWeight(xFlags);

            if (qtyFromScale)
            {
                if (emptyIfFromScale)
                    return string.Empty;
                return ScalePrimitives.Instance.GetDisplayQty(qty, manualQty);
            }
            else
            {
                var qtyFormat = "0.###";
                if (unitCode == Brimera.Objects.UnitCode.Kg.Code)
                    qtyFormat = "0.000";
                return qty.ToString(qtyFormat);
            }
        }

        /// <summary>
        /// Plain layout: manual-weight symbol, quantity, X, the price padded to 8 characters, then
        /// the currency. With no symbol, qty 2, price 3.50 and currency € it gives a leading space
        /// then 2 X, five spaces and 3.50€. With unit L and qty 1.5, the unit follows both the
        /// quantity and the price, as 1.5L and 3.50€/L. The leading space stays even when the
        /// symbol is empty.
        /// </summary>
        public static string GetDisplayQtyPerUnitPricePerUnitCode(int xFlags, double qty, decimal unitPrice, string currencySymbol, string unitCode)
        {
            var qtyFormat = "0.###";
            if (unitCode == Brimera.Objects.UnitCode.Kg.Code)
                qtyFormat = "0.000";
            string qtyString = qty.ToString(qtyFormat);

            bool qtyFromScale = xFlagsGetQtyFromScale(xFlags);
            bool manualQty = xFlagsGetManualWeight(xFlags);
            if (qtyFromScale)
            {
                return ScalePrimitives.Instance.GetDisplayQtyPerUnitPricePerUnitCode(qty, unitPrice, currencySymbol, unitCode, manualQty);
            } 
            else
            {
                var pmoSymbol = GetManualWeightSymbol(xFlags);
                string unitPriceString = unitPrice.ToString("0.00").PadLeft(8);

                if (string.IsNullOrEmpty(unitCode))
                    return $"{pmoSymbol} {qtyString} X {unitPriceString}{currencySymbol}";
                else
                    return $"{pmoSymbol} {qtyString}{unitCode} X {unitPriceString}{currencySymbol}/{unitCode}";
            }
        }

        /// <summary>
        /// Null without a unit code, or when the tare is null or 0; otherwise ScalePrimitives
        /// formats the tare.
        /// </summary>
        public static string GetDisplayTare(int? tareInG, string unitCode)
        {
            if (string.IsNullOrEmpty(unitCode))
            {
                return null;
            }
            else
            {
                if (tareInG == null || tareInG == 0)
                {
                    return null;
                }
                else
                {
                    return ScalePrimitives.Instance.GetDisplayTare(tareInG, unitCode);
                }
            }
        }

        /// <summary>
        /// Same guards as GetDisplayTare; the quantity is passed as its absolute value, and xFlags
        /// is not read.
        /// </summary>
        public static string GetDisplayTareInfo(int xFlags, double qty, decimal unitPrice, string currencySymbol, string unitCode, int? tareInG)
        {
            if (string.IsNullOrEmpty(unitCode))
            {
                return null;
            }
            else
            {
                if (tareInG == null || tareInG == 0)
                {
                    return null;
                }
                else
                {
                    return ScalePrimitives.Instance.GetDisplayTareInfo(Math.Abs(qty), unitPrice, currencySymbol, unitCode, tareInG);
                }
            }
        }

        /// <summary>
        /// Empty unless the manual-weight bit (512) is set.
        /// </summary>
        public static string GetManualWeightSymbol(int xFlags)
        {
            if (!xFlagsGetManualWeight(xFlags))
                return string.Empty;
            return ScalePrimitives.Instance.GetManualWeightSymbol();
        }

        public string ManualWeightSymbol
        {
            get
            {
                return GetManualWeightSymbol(xFlags);
            }
        }


        /// <summary>
        /// Treats a null part as 0.
        /// </summary>
        public decimal TotalEcoPart
        {
            get
            {
                return (EcoPartDEEE ?? 0) + (EcoPartDEA ?? 0);
            }
        }

        /// <summary>
        /// Builds a one-line summary of a compound line. Children are joined by dashes, each
        /// written as its per-unit ratio (left out when 1) and its name, then its quoted
        /// adjectives, then its own details in parentheses. The line's own adjectives go in front.
        /// Example: a menu at 2 holding Burger at 2 and Fries at 4, with adjective Salt flagged on
        /// Fries, gives Burger-2 Fries "Salt".
        /// </summary>
        public static string GetDetailsAsString(SalesOrderDetail sod)
		{
			var sb = new StringBuilder();
			if (ItemsCountHasContainsDetailsFlag(sod.ItemsCount) ||
				ItemsCountHasPackageFlag(sod.ItemsCount) ||
				ItemsCountHasSetFlag(sod.ItemsCount) ||
				ItemsCountHasSpecialOfferSetFlag(sod.ItemsCount) ||
				ItemsCountHasSPSetFlag(sod.ItemsCount) ||
				ItemsCountHasCompoFlag(sod.ItemsCount))
			{
				foreach (var it in sod.SalesOrderDetails)
				{
					if (sb.Length > 0)
						sb.Append("-");

					string s1 = GetElementQtyString(it, sod);

					if (s1 != string.Empty)
						sb.Append(s1).Append(" ").Append(it.Name);
					else
						sb.Append(it.Name);

					var s2 = GetAdjectivesAsString(it);
					if (s2.Length > 0)
						sb.Append(" ").Append(s2);

					var s3 = GetDetailsAsString(it);
					if (s3.Length > 0)
						sb.Append("(").Append(s3).Append(")");
				}
			}

			string s = GetAdjectivesAsString(sod);
			if (s.Length > 0)
				sb.Insert(0, s + " ");

			return sb.ToString();
		}

		/// <summary>
		/// Returns empty unless the ContainsAdjectives bit (16) is set. Otherwise the names, in
		/// Index order, are joined by vertical bars inside double quotes, as in "Salt|Pepper".
		/// </summary>
		static string GetAdjectivesAsString(SalesOrderDetail sod)
		{
			var sb = new StringBuilder();
			if (ItemsCountHasContainsAdjectivesFlag(sod.ItemsCount))
			{
				if (sod.SalesOrderDetailAdjectives != null)
				{
					var tmp = new StringBuilder();
					foreach (var it in sod.SalesOrderDetailAdjectives.OrderBy(it => it.Index))
					{
						if (tmp.Length > 0)
							tmp.Append("|");
						tmp.Append(it.Name);
					}
					if (tmp.Length > 0)
						sb.Append("\"").Append(tmp.ToString()).Append("\"");
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Child quantity per parent unit, rounded to two decimals away from zero (1 / 3 gives
		/// 0.33). A parent at 0 gives 0 instead of dividing.
		/// </summary>
		public static double GetElementQty(SalesOrderDetail soi, SalesOrderDetail sod)
		{
			if (sod.Qty == 0)
				return 0;
			return Math.Round(soi.Qty / sod.Qty, 2, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Empty when the rounded ratio is exactly 1, so 1.004 reads as 1 and is also left out. A
		/// child with the Kg unit gets three decimals, although the ratio only has two.
		/// </summary>
		static string GetElementQtyString(SalesOrderDetail soi, SalesOrderDetail sod)
		{
			var qty = GetElementQty(soi, sod);
			if (qty == 1)
				return string.Empty;
			var qtyFormat = "0.###";

			if (soi.UnitCode == Brimera.Objects.UnitCode.Kg.Code)
				qtyFormat = "0.000";

			return qty.ToString(qtyFormat);
		}

		/// <summary>
		/// Recupère la key de regroupement pour les recettes prévues, utilisé par exemple pour une entrée en stock réception MP
		/// La recette prévue n'est pas concernée par le SendStatus ni le PrintLocation
		/// </summary>
		public static string GetSalesOrderDetailAsKeyPlanifiedGroup(SalesOrderDetail salesOrderDetail)
        {
            // Lowercased, so names differing only in case share a key; null parts become empty
            // text.
            return $"{salesOrderDetail.ProductCategoryName}-{salesOrderDetail.ProductSubCategoryName}-{salesOrderDetail.Name}".ToLower();
        }

        /// <summary>
        /// Builds a text key that is equal for lines prepared the same way. It holds category,
        /// subcategory, name and set-element symbol, then print locations and send status unless
        /// ignored, then adjectives in Index order, then each child in Name order, recursively.
        /// Sorting makes the key independent of array order. Quantity and sign are not part of it.
        /// A null line gives an empty string.
        /// </summary>
        public static string GetSalesOrderDetailAsKeyPreparationGroup(SalesOrderDetail salesOrderDetail, bool ignoreSendStatus = false, bool ignorePrintLocation = false)
		{
			var sb = new StringBuilder();
			if (salesOrderDetail != null)
			{
				// Categorie
				sb.Append("C:" + salesOrderDetail.ProductCategoryName + "|");

				// Sous-categorie
				sb.Append("SC:" + salesOrderDetail.ProductSubCategoryName + "|");

				// Name
				sb.Append("Name:" + salesOrderDetail.Name + "|");

				// Element de composition
				var elt = salesOrderDetail.HasSetElementDetailFlag ? BusinessContext.Current.SetElementDetailSymbol : string.Empty;
                sb.Append("EltMenu:" + elt + "|");

                // PrintLocation
                if(!ignorePrintLocation)
                    sb.Append($"PrintLocation:{salesOrderDetail.PrintLocations}|");

                if (!ignoreSendStatus)
				    sb.Append($"Send:{salesOrderDetail.SendStatus}|");

				// Adjectifs
				if (salesOrderDetail.SalesOrderDetailAdjectives != null && salesOrderDetail.SalesOrderDetailAdjectives.Length > 0)
				{
					foreach (var it in salesOrderDetail.SalesOrderDetailAdjectives.OrderBy(it => it.Index))
					{
						sb.Append("Adj:" + it.Name + "|");
					}
				}

				if (salesOrderDetail.SalesOrderDetails != null && salesOrderDetail.SalesOrderDetails.Length > 0)
				{
					foreach (var it in salesOrderDetail.SalesOrderDetails.OrderBy(it => it.Name))
					{
						// The per-unit ratio goes into the key, not the raw quantity, so a burger
						// at 1 with fries at 1 and a burger at 2 with fries at 2 produce the same
						// key.
						sb.Append($"Dtl:{GetElementQty(it, salesOrderDetail)}X{GetSalesOrderDetailAsKeyPreparationGroup(it, ignoreSendStatus, ignorePrintLocation)}|");
					}
				}
			}
			return sb.ToString();
		}

        /// <summary>
        /// True when PrintLocations holds every bit of printLocation, or when any descendant does.
        /// For example, PrintLocations 6 contains 2 and 4 but not 1. A printLocation of 0 matches
        /// every line.
        /// </summary>
        public static bool HasItemsInPrintLocation(SalesOrderDetail salesOrderDetail, EPrintLocation printLocation)
        {
            if ((salesOrderDetail.PrintLocations & (int)printLocation) == (int)printLocation)
                return true;

            if(salesOrderDetail.SalesOrderDetails != null && salesOrderDetail.SalesOrderDetails.Length != 0)
            {
                bool inPrintLocation = false;
                foreach(var sod in salesOrderDetail.SalesOrderDetails)
                {
                    if(HasItemsInPrintLocation(sod, printLocation))
                    {
                        inPrintLocation = true;
                        break;
                    }
                }
                return inPrintLocation;
            }
            return false;            
        }

        /// <summary>
        /// Flattens lines and all their descendants in pre-order, each parent before its children,
        /// into one list of the same instances. A null input gives an empty list.
        /// </summary>
        public static IEnumerable<SalesOrderDetail> GetLinearSalesOrderDetails(IEnumerable<SalesOrderDetail> salesOrderDetails)
        {
            var result = new List<SalesOrderDetail>();

            AppendSalesOrderDetail(salesOrderDetails, result);

            return result;
        }

        private static void AppendSalesOrderDetail(IEnumerable<SalesOrderDetail> source, List<SalesOrderDetail> target)
        {
            if(source != null)
            {
                foreach(var sod in source)
                {
                    target.Add(sod);
                    if(sod.SalesOrderDetails != null && sod.SalesOrderDetails.Length != 0)
                    {
                        AppendSalesOrderDetail(sod.SalesOrderDetails, target);
                    }
                }
            }
        }

		#region SalesOrderDetail.ItemsCount

		/// <summary>
		/// Applique à l'ItemsCount le type de ligne Set (signifie que cet Item est un Set)
		/// </summary>
		public static int SetSetFlagToItemsCount(int itemsCount)
		{
			// Clears the whole type field and the sign bit before writing the code, so switching
			// types never mixes codes. For example, 2576 (DiscountVoucher plus adjectives bit 16)
			// becomes 16 | 512 = 528. The other type setters above and below compute their results
			// the same way.
			return (itemsCount & ~MaskItemsCountHasSetFlag & int.MaxValue) | FlagItemsCountHasSetFlag;
		}

		/// <summary>
		/// Applique à l'ItemsCount le type de ligne Compo (signifie que cet Item est une Compo)
		/// </summary>
		public static int SetCompoFlagToItemsCount(int itemsCount)
		{
			return (itemsCount & ~MaskItemsCountHasCompoFlag & int.MaxValue) | FlagItemsCountHasCompoFlag;
		}

		/// <summary>
		/// Applique à l'ItemsCount le type de ligne SpecialOfferSet (signifie que cet Item est un SpecialOfferSet) 
		/// </summary>
		public static int SetSpecialOfferSetFlagToItemsCount(int itemsCount)
		{
			return (itemsCount & ~MaskItemsCountHasSpecialOfferSetFlag & int.MaxValue) | FlagItemsCountHasSpecialOfferSetFlag;
		}

		/// <summary>
		/// Applique à l'ItemsCount le type de ligne Package (signifie que cet Item est un Package) 
		/// </summary>
		public static int SetPackageFlagToItemsCount(int itemsCount)
		{
			return (itemsCount & ~MaskItemsCountHasPackageFlag & int.MaxValue) | FlagItemsCountHasPackageFlag;
		}

		/// <summary>
		/// Applique à l'ItemsCount le type de ligne LinkedSet (signifie que cet Item est un SetSalesOrderDetailType) 
		/// </summary>
		public static int SetLinkedSetFlagToItemsCount(int itemsCount)
		{
			return (itemsCount & ~MaskItemsCountHasLinkedSetFlag & int.MaxValue) | FlagItemsCountHasLinkedSetFlag;
		}

		/// <summary>
		/// Applique à l'ItemsCount le type de ligne SPSet
		/// </summary>
		public static int SetSPSetFlagToItemsCount(int itemsCount)
		{
			return (itemsCount & ~MaskItemsCountHasSPSetFlag & int.MaxValue) | FlagItemsCountHasSPSetFlag;
		}

		/// <summary>
		/// Applique à l'ItemsCount le type de ligne DiscountVoucher (signifie que cet Item est un DiscountVoucher)
		/// </summary>
		public static int SetDiscountVoucherFlagToItemsCount(int itemsCount)
		{
			return (itemsCount & ~MaskItemsCountHasDiscountVoucherFlag & int.MaxValue) | FlagItemsCountHasDiscountVoucherFlag;
		}

		/// <summary>
		/// Informe si l'ItemsCount contient le type de ligne Set (signifie que cet Item est un Set)
		/// </summary>
		public static bool ItemsCountHasSetFlag(int itemsCount)
		{
			// Type tests compare the masked field with a single code, so for a given value at most
			// one of them can hold.
			return (itemsCount & MaskItemsCountHasSetFlag) == FlagItemsCountHasSetFlag;
		}

		/// <summary>
		/// Informe si l'ItemsCount contient le type de ligne Compo (signifie que cet Item est une Compo)
		/// </summary>
		public static bool ItemsCountHasCompoFlag(int itemsCount)
		{
			return (itemsCount & MaskItemsCountHasCompoFlag) == FlagItemsCountHasCompoFlag;
		}

		/// <summary>
		/// Informe si l'ItemsCount contient le type de ligne SpecialOfferSet (signifie que cet Item est un SpecialOfferSet) 
		/// </summary>
		public static bool ItemsCountHasSpecialOfferSetFlag(int itemsCount)
		{
			return (itemsCount & MaskItemsCountHasSpecialOfferSetFlag) == FlagItemsCountHasSpecialOfferSetFlag;
		}

		/// <summary>
		/// Informe si l'ItemsCount contient le type de ligne Package (signifie que cet Item est un Package) 
		/// </summary>
		public static bool ItemsCountHasPackageFlag(int itemsCount)
		{
			return (itemsCount & MaskItemsCountHasPackageFlag) == FlagItemsCountHasPackageFlag;
		}

		/// <summary>
		/// Informe si l'ItemsCount contient le type de ligne LinkedSet (signifie que cet Item est un SetSalesOrderDetailType) 
		/// </summary>
		public static bool ItemsCountHasLinkedSetFlag(int itemsCount)
		{
			return (itemsCount & MaskItemsCountHasLinkedSetFlag) == FlagItemsCountHasLinkedSetFlag;
		}

		/// <summary>
		/// Informe si l'ItemsCount contient le type de ligne DiscountVoucher (signifie que cet Item est un DiscountVoucher)
		/// </summary>
		public static bool ItemsCountHasDiscountVoucherFlag(int itemsCount)
		{
			return (itemsCount & MaskItemsCountHasDiscountVoucherFlag) == FlagItemsCountHasDiscountVoucherFlag;
		}

		/// <summary>
		/// Informe si l'ItemsCount contient le type de ligne SPSet
		/// </summary>
		public static bool ItemsCountHasSPSetFlag(int itemsCount)
		{
			return (itemsCount & MaskItemsCountHasSPSetFlag) == FlagItemsCountHasSPSetFlag;
		}

		/// <summary>
		/// Informe si l'ItemsCount contient le type de détail CompoElement
		/// </summary>
		public static bool ItemsCountHasCompoElementDetailFlag(int itemsCount)
		{
			return (itemsCount & MaskItemsCountHasCompoElementDetailFlag) == FlagItemsCountHasCompoElementDetailFlag;
		}

		/// <summary>
		/// Informe si l'ItemsCount contient le type de détail PackageElement
		/// </summary>
		public static bool ItemsCountHasPackageElementDetailFlag(int itemsCount)
		{
			return (itemsCount & MaskItemsCountHasPackageElementDetailFlag) == FlagItemsCountHasPackageElementDetailFlag;
		}

        /// <summary>
        /// Informe si l'ItemsCount contient le type de détail SetElement
        /// </summary>
        public static bool ItemsCountHasSetElementDetailFlag(int itemsCount)
		{
			return (itemsCount & MaskItemsCountHasSetElementDetailFlag) == FlagItemsCountHasSetElementDetailFlag;
		}

		/// <summary>
		/// Informe si l'ItemsCount contient le type de détail Side Dish
		/// </summary>
		public static bool ItemsCountHasSideDishDetailFlag(int itemsCount)
		{
			return (itemsCount & MaskItemsCountHasSideDishDetailFlag) == FlagItemsCountHasSideDishDetailFlag;
		}

		/// <summary>
		/// Informe si l'ItemsCount contient le type de détail SetElement, CompoElement, PackageElement
		/// </summary>
		public static bool ItemsCountIsFormulaElement(int itemsCount)
		{
			return ItemsCountHasSetElementDetailFlag(itemsCount) || ItemsCountHasCompoElementDetailFlag(itemsCount) || ItemsCountHasPackageElementDetailFlag(itemsCount);
		}

		/// <summary>
		/// Informe si l'ItemsCount contient le type de détail WWO
		/// </summary>
		public static bool ItemsCountHasWWODetailFlag(int itemsCount)
		{
			return (itemsCount & MaskItemsCountHasWWODetailFlag) == FlagItemsCountHasWWODetailFlag;
		}

		public static bool ItemsCountHasTaxPartElementDetailFlag(int itemsCount)
		{
			// Only bits 13–14 are checked, so separator values (0x7000), and values that also have
			// bit 15 set, pass this test as well.
			return (itemsCount & MaskItemsCountHasTaxPartElementDetailFlag) == FlagItemsCountHasTaxPartElementDetailFlag;
		}

        public static int ItemsCountSetTaxPartElementDetailFlag(int itemsCount)
		{
			// Keeps the low 12 bits (type field, ContainsDetails, ContainsAdjectives and lower),
			// clears the role field and every higher bit, then writes 0x6000. Example: 12304
			// (CompoElement 12288 plus adjectives 16) becomes 16 | 24576 = 24592.
			return (itemsCount & 4095) | FlagItemsCountHasTaxPartElementDetailFlag;
		}

        public static bool ItemsCountHasSeparatorElementFlag(int itemsCount)
        {
            // All three of bits 12–14 must be set; bit 15 is not checked.
            return (itemsCount & MaskItemsCountHasSeparatorElementFlag) == FlagItemsCountHasSeparatorElementFlag;
        }

        public static int ItemsCountSetSeparatorElementFlag(int itemsCount)
        {
            // ORs 0x7000 into the role field without clearing it first; starting from 0, the
            // result is exactly a separator.
            return (itemsCount | FlagItemsCountHasSeparatorElementFlag);
        }

        public static bool ItemsCountHasAdjectiveElementFlag(int itemsCount)
        {
            // Bit 15 alone decides, so any role value from 0x8000 up counts as an adjective
            // element.
            return (itemsCount & MaskItemsCountHasAdjectiveElementFlag) == FlagItemsCountHasAdjectiveElementFlag;
        }

        public static int ItemsCountSetAdjectiveElementFlag(int itemsCount)
        {
            return (itemsCount | FlagItemsCountHasAdjectiveElementFlag);
        }

        #endregion

        #region SalesOrderDetail.xFlags

        public static bool xFlagsContainsModifiers(int xFlags)
        {
            return (xFlags & MaskxFlagsContainsModifiers) == FlagxFlagsContainsModifiers;
        }

        public static int xFlagsSetContainsModifiers(int xFlags)
        {
            return xFlags | FlagxFlagsContainsModifiers;
        }

        public static bool xFlagsIsOffLevel(int xFlags)
        {
            return (xFlags & MaskxFlagsIsOffLevel) == FlagxFlagsIsOffLevel;
        }

        /// <summary>
        /// Setting ORs the bit in; clearing XORs it only when it is present, which always leaves it
        /// cleared. Repeated calls are therefore harmless: clearing 32768 | 5 gives 5, and clearing
        /// 5 again still gives 5. The other setters taking a bool follow the same pattern.
        /// </summary>
        public static int xFlagsSetIsOffLevel(int xFlags, bool value)
        {
            if (value)
                return (xFlags | FlagxFlagsIsOffLevel);
            else if ((xFlags & MaskxFlagsIsOffLevel) == FlagxFlagsIsOffLevel)
            {
                return (xFlags ^ FlagxFlagsIsOffLevel);
            }
            return xFlags;
        }

        public static bool xFlagsIsLevelFixed(int xFlags)
        {
            return (xFlags & MaskxFlagsIsLevelFixed) == FlagxFlagsIsLevelFixed;
        }

        public static int xFlagsSetIsLevelFixed(int xFlags, bool value)
        {
            if (value)
                return (xFlags | FlagxFlagsIsLevelFixed);
            else if ((xFlags & MaskxFlagsIsLevelFixed) == FlagxFlagsIsLevelFixed)
            {
                return (xFlags ^ FlagxFlagsIsLevelFixed);
            }
            return xFlags;
        }

        public static bool xFlagsIsTicketRestaurant(int xFlags)
        {
            return (xFlags & MaskxFlagsIsTicketRestaurant) == FlagxFlagsIsTicketRestaurant;
        }

        public static int xFlagsSetIsTicketRestaurant(int xFlags, bool value)
        {
            if (value)
                return (xFlags | FlagxFlagsIsTicketRestaurant);
            else if ((xFlags & MaskxFlagsIsTicketRestaurant) == FlagxFlagsIsTicketRestaurant)
            {
                return (xFlags ^ FlagxFlagsIsTicketRestaurant);
            }
            return xFlags;
        }

        public static bool xFlagsHasIsBarDistributorBinding(int xFlags)
		{
			return (xFlags & MaskxFlagsHasIsBarDistributorBinding) == FlagxFlagsHasIsBarDistributorBinding;
		}

		/// <summary>
		/// This setter and those for OneUnit, GiftCard, OffSales, ManualWeight, QtyFromScale,
		/// TarePreset, HasUnitCode, EcoPart, LineMode and ContainsModifiers can only OR their bit
		/// in; none of them clears it.
		/// </summary>
		public static int xFlagsSetIsBarDistributorBinding(int xFlags)
		{
			return xFlags | FlagxFlagsHasIsBarDistributorBinding;
		}

		public static bool xFlagsOneUnit(int xFlags)
		{
			return (xFlags & MaskxFlagsOneUnit) == FlagxFlagsOneUnit;
		}

		public static int xFlagsSetOneUnit(int xFlags)
		{
			return xFlags | FlagxFlagsOneUnit;
		}

		public static bool xFlagsGiftCard(int xFlags)
		{
			return (xFlags & MaskxFlagsGiftCard) == FlagxFlagsGiftCard;
		}

		public static int xFlagsSetGiftCard(int xFlags)
		{
			return xFlags | FlagxFlagsGiftCard;
		}

		public static bool xFlagsGetOffSales(int xFlags)
		{
			return (xFlags & MaskxFlagsGetOffSales) == FlagxFlagsGetOffSales;
		}

		public static int xFlagsSetOffSales(int xFlags)
		{
			return xFlags | FlagxFlagsGetOffSales;
		}

		public static bool xFlagsGetManualWeight(int xFlags)
		{
			return (xFlags & MaskxFlagsGetManualWeight) == FlagxFlagsGetManualWeight;
		}

		public static int xFlagsSetManualWeight(int xFlags)
		{
			return xFlags | FlagxFlagsGetManualWeight;
		}

		public static bool xFlagsGetQtyFromScale(int xFlags)
		{
			return (xFlags & MaskxFlagsGetQtyFromScale) == FlagxFlagsGetQtyFromScale;
		}

		public static int xFlagsSetQtyFromScale(int xFlags)
		{
			return xFlags | FlagxFlagsGetQtyFromScale;
		}

		public static bool xFlagsGetIsTarePreset(int xFlags)
		{
			return (xFlags & MaskxFlagsGetIsTarePreset) == FlagxFlagsGetIsTarePreset;
		}

		public static int xFlagsSetIsTarePreset(int xFlags)
		{
			return xFlags | FlagxFlagsGetIsTarePreset;
		}

		public static bool xFlagsGetHasUnitCode(int xFlags)
		{
			return (xFlags & MaskxFlagsGetHasUnitCode) == FlagxFlagsGetHasUnitCode;
		}

		public static int xFlagsSetHasUnitCode(int xFlags)
		{
			return xFlags | FlagxFlagsGetHasUnitCode;
		}

		public static int xFlagsSetEcoPart(int xFlags)
		{
			return xFlags | FlagxFlagsGetEcoPart;
		}

		public static bool xFlagsGetEcoPart(int xFlags)
		{
			return (xFlags & MaskxFlagsGetEcoPart) == FlagxFlagsGetEcoPart;
		}

		public static bool xFlagsLineMode(int xFlags)
		{
			return (xFlags & MaskxFlagsLineMode) == FlagxFlagsLineMode;
		}

		public static int xFlagsSetLineMode(int xFlags)
		{
			return xFlags | FlagxFlagsLineMode;
		}

		public static bool xFlagsGetSpecialOfferApplied(int xFlags)
		{
			return (xFlags & MaskxFlagsGetSpecialOfferApplied) == FlagxFlagsGetSpecialOfferApplied;
		}

		public static int xFlagsSetSpecialOfferApplied(int xFlags, bool value)
		{
			if (value)
				return (xFlags | FlagxFlagsGetSpecialOfferApplied);
			else
			{
				if ((xFlags & MaskxFlagsGetSpecialOfferApplied) == FlagxFlagsGetSpecialOfferApplied)
				{
					return (xFlags ^ FlagxFlagsGetSpecialOfferApplied);
				}
				return xFlags;
			}
		}

		public static bool xFlagsHasContainsTaxPartRateFlag(int xFlags)
		{
			// The mask named for removal is the same single bit 1 that this test uses.
			return (xFlags & MaskxFlagsRemoveContainsTaxPartRateFlag) == FlagxFlagsHasContainsTaxPartRateFlag;
		}

		public static int xFlagsSetContainsTaxPartRateFlag(int xFlags)
		{
			return xFlags | FlagxFlagsHasContainsTaxPartRateFlag;
		}

		/// <summary>
		/// Clears bit 1 if it is set: 7 becomes 6, and 6 stays 6.
		/// </summary>
		public static int xFlagsRemoveContainsTaxPartRateFlag(int xFlags)
		{
			if ((xFlags & MaskxFlagsRemoveContainsTaxPartRateFlag) == FlagxFlagsHasContainsTaxPartRateFlag)
				return xFlags ^ FlagxFlagsHasContainsTaxPartRateFlag;
			return xFlags;
		}

		public static bool xFlagsGetContainsProductVouchers(int xFlags)
		{
			return (xFlags & MaskxFlagsGetContainsProductVouchers) == FlagxFlagsGetContainsProductVouchers;
		}

		public static int xFlagsSetContainsProductVouchers(int xFlags, bool value)
		{
			if (value)
				return xFlags | FlagxFlagsGetContainsProductVouchers;
			else if ((xFlags & MaskxFlagsGetContainsProductVouchers) == FlagxFlagsGetContainsProductVouchers)
				return xFlags ^ FlagxFlagsGetContainsProductVouchers;
			return xFlags;
		}

        public static bool xFlagsGetPrintLabel(int xFlags)
        {
            return (xFlags & MaskxFlagsGetPrintLabel) == FlagxFlagsGetPrintLabel;
        }

        public static int xFlagsSetPrintLabel(int xFlags, bool value)
        {
            if (value)
                return xFlags | FlagxFlagsGetPrintLabel;
            else if ((xFlags & MaskxFlagsGetPrintLabel) == FlagxFlagsGetPrintLabel)
                return xFlags ^ FlagxFlagsGetPrintLabel;
            return xFlags;
        }

        public static bool xFlagsGetIsUpSell(int xFlags)
		{
			return (xFlags & MaskxFlagsGetIsUpSell) == FlagxFlagsGetIsUpSell;
		}

		public static int xFlagsSetIsUpSell(int xFlags, bool value)
		{
			if (value)
				return xFlags | FlagxFlagsGetIsUpSell;
			else if ((xFlags & MaskxFlagsGetIsUpSell) == FlagxFlagsGetIsUpSell)
				return xFlags ^ FlagxFlagsGetIsUpSell;
			return xFlags;
		}

        /// <summary>
        /// The label-printed state lives in bit 262144, named Printed in the constants, and is
        /// separate from the print-label bit 8192.
        /// </summary>
        public static bool xFlagsGetIsLabelPrinted(int xFlags)
        {
            return (xFlags & MaskxFlagsGetPrinted) == FlagxFlagsGetPrinted;
        }

        public static int xFlagsSetIsLabelPrinted(int xFlags, bool value)
        {
            if (value)
                return xFlags | FlagxFlagsGetPrinted;
            else if ((xFlags & MaskxFlagsGetPrinted) == FlagxFlagsGetPrinted)
                return xFlags ^ FlagxFlagsGetPrinted;
            return xFlags;
        }

        // Affiche les produits qui sont marqués [PAE: Affichage écran Client]
        public static bool xFlagsGetIsSendStatusToReady(int xFlags)
		{
			return (xFlags & MaskxFlagsGetIsSendStatusToReady) == FlagxFlagsGetIsSendStatusToReady;
		}

		public static int xFlagsSetIsSendStatusToReady(int xFlags, bool value)
		{
			if (value)
				return xFlags | FlagxFlagsGetIsSendStatusToReady;
			else if ((xFlags & MaskxFlagsGetIsSendStatusToReady) == FlagxFlagsGetIsSendStatusToReady)
				return xFlags ^ FlagxFlagsGetIsSendStatusToReady;
			return xFlags;
		}

        #endregion

        #region SalesOrderDetails.ItemsCount

        /// <summary>
        /// These role setters OR their code into the 0xF000 field without clearing it first, so the
        /// result matches the intended role only when the field is empty or holds a subset of the
        /// code's bits. For example, SetElement 8192 | CompoElement 12288 gives 12288, but SideDish
        /// 4096 | SetElement 8192 also gives 12288, which reads as CompoElement.
        /// </summary>
        public static int SetSideDishDetailFlagToItemsCount(int itemsCount)
		{
			return (itemsCount | FlagItemsCountHasSideDishDetailFlag);
		}

		public static int SetCompoElementDetailFlagToItemsCount(int itemsCount)
		{
			return (itemsCount | FlagItemsCountHasCompoElementDetailFlag);
		}

		public static int SetPackageElementDetailFlagToItemsCount(int itemsCount)
		{
			return (itemsCount | FlagItemsCountHasPackageElementDetailFlag);
		}

		public static int SetSetElementDetailFlagToItemsCount(int itemsCount)
		{
			return (itemsCount | FlagItemsCountHasSetElementDetailFlag);
		}

		public static int RemoveSetElementDetailFlagToItemsCount(int itemsCount)
		{
			// XORs the code out only when the field holds exactly that code, which leaves the
			// field at 0; any other code is left as it is. The other Remove helpers in this region
			// work the same way on their own field or bit.
			if (ItemsCountHasSetElementDetailFlag(itemsCount))
			{
				return (itemsCount ^ FlagItemsCountHasSetElementDetailFlag);
			}
			return itemsCount;
		}

		public static int RemoveSetFlagToItemsCount(int itemsCount)
		{
			if (ItemsCountHasSetFlag(itemsCount))
			{
				return (itemsCount ^ FlagItemsCountHasSetFlag);
			}
			return itemsCount;
		}

		public static int RemoveSPSetFlagToItemsCount(int itemsCount)
		{
			if (ItemsCountHasSPSetFlag(itemsCount))
			{
				return (itemsCount ^ FlagItemsCountHasSPSetFlag);
			}
			return itemsCount;
		}

		public static int RemoveCompoFlagToItemsCount(int itemsCount)
		{
			if (ItemsCountHasCompoFlag(itemsCount))
			{
				return (itemsCount ^ FlagItemsCountHasCompoFlag);
			}
			return itemsCount;
		}

		public static int RemoveCompoElementDetailFlagToItemsCount(int itemsCount)
		{
			if (ItemsCountHasCompoElementDetailFlag(itemsCount))
			{
				return (itemsCount ^ FlagItemsCountHasCompoElementDetailFlag);
			}
			return itemsCount;
		}

		public static int RemoveSideDishDetailFlagToItemsCount(int itemsCount)
		{
			if (ItemsCountHasSideDishDetailFlag(itemsCount))
				return (itemsCount ^ FlagItemsCountHasSideDishDetailFlag);
			return itemsCount;
		}

        public static bool ItemsCountHasContainsDetailsFlag(int itemsCount)
        {
            return (itemsCount & MaskItemsCountHasContainsDetailsFlag) == FlagItemsCountHasContainsDetailsFlag;
        }

		public static bool ItemsCountHasContainsAdjectivesFlag(int itemsCount)
		{
			return (itemsCount & MaskItemsCountHasContainsAdjectivesFlag) == FlagItemsCountHasContainsAdjectivesFlag;
		}

		public static int SetContainsAdjectiveFlagToItemsCount(int itemsCount)
		{
			return (itemsCount | FlagItemsCountHasContainsAdjectivesFlag);
		}

		public static int RemoveContainsAdjectiveFlagToItemsCount(int itemsCount)
		{
			if (ItemsCountHasContainsAdjectivesFlag(itemsCount))
			{
				return (itemsCount ^ FlagItemsCountHasContainsAdjectivesFlag);
			}
			return itemsCount;
		}

		public static int SetContainsDetailsFlagToItemsCount(int itemsCount)
		{
			return (itemsCount | FlagItemsCountHasContainsDetailsFlag);
		}	        

		public static int SetTaxPartElementDetailFlagToItemsCount(int itemsCount)
		{
			// Same computation as ItemsCountSetTaxPartElementDetailFlag: keeps the low 12 bits and
			// writes 0x6000 into the role field.
			return (itemsCount & 4095) | FlagItemsCountHasTaxPartElementDetailFlag;
		}

		#endregion
        #endregion
    }
}
