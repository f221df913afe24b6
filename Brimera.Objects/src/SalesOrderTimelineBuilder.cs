/*
 * Turns one sales order and its related records into a date-sorted list of timeline items and a
 * summary card of labelled sections. BuildResult fills both from one SalesOrderTimelineSources,
 * while Build wraps loose arguments into sources and returns only the items. BuildItems adds one
 * item per detail, note, bill, event, payment, duplicata, proof, voucher and linked ticket.
 * AddLifeDates then adds items taken from the order's own date fields before the list is sorted.
 * BuildCard reads the same sources, and its formatting helpers return null for absent values so
 * rows can show as empty.
 */
using Brimera.ApplicationObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    public static class SalesOrderTimelineBuilder
    {
        public const string SalesOrderNotFoundMessage = "TICKET INTROUVABLE";
        /// <summary>
        /// Day-first, 24-hour pattern used for every date shown on the card; BillText uses its own
        /// date-only pattern.
        /// </summary>
        private const string DateFormat = "dd/MM/yyyy HH:mm:ss";

        /// <summary>
        /// Precondition: sources.SalesOrder must be non-null, since both builders read its fields
        /// directly; every other collection may be null and is then treated as empty.
        /// </summary>
        public static SalesOrderTimelineResult BuildResult(SalesOrderTimelineSources sources)
        {
            return new SalesOrderTimelineResult
            {
                Items = BuildItems(sources),
                Card = BuildCard(sources)
            };
        }

        /// <summary>
        /// Only the six given collections are set on the sources, so duplicatas, proofs, vouchers
        /// and linked tickets are not supplied from here, and no card is built.
        /// </summary>
        public static List<SalesOrderTimelineItem> Build(SalesOrder salesOrder, IEnumerable<SalesOrderDetail> details, IEnumerable<SalesOrder> notes, IEnumerable<SalesOrderBill> bills, IEnumerable<EventLog> events, IEnumerable<SalesOrderPayment> payments)
        {
            return BuildItems(new SalesOrderTimelineSources
            {
                SalesOrder = salesOrder,
                Details = details,
                Notes = notes,
                Bills = bills,
                Events = events,
                Payments = payments,
            });
        }

        private static List<SalesOrderTimelineItem> BuildItems(SalesOrderTimelineSources sources)
        {
            var so = sources.SalesOrder;
            // Details and events are copied to lists because AddLifeDates enumerates them again
            // after the loops below.
            var details = (sources.Details ?? Enumerable.Empty<SalesOrderDetail>()).ToList();
            var events = (sources.Events ?? Enumerable.Empty<EventLog>()).ToList();
            // The header items returned for the order start the list, and everything else is
            // appended to it.
            var items = SalesOrderTimelineItem.GetHeaderItems(so);

            foreach (var detail in details)
            {
                var date = detail.CreateDate;
                // A line with a quantity below one that points to a cancelled detail is dated by
                // the earlier of its modified and order dates instead of its creation date.
                if (detail.Qty < 1 && detail.CancelledSalesOrderDetailId != null)
                {
                    date = detail.ModifiedDate < detail.OrderDate ? detail.ModifiedDate : detail.OrderDate;
                }

                var state = LineState(detail);
                items.Add(new SalesOrderTimelineItem
                {
                    Category = SalesOrderTimelineCategories.Articles,
                    Type = "Ajout",
                    Date = date,
                    UserLogin = detail.OrderUserLogin,
                    PosMachineName = detail.OrderPosMachineName,
                    Detail = detail.Qty.ToString("0.###") + " x " + detail.Name + (state == null ? string.Empty : " · " + state),
                    Amount = detail.IsCancelled ? null : detail.TotalDue,
                });
            }

            // Each note is itself a SalesOrder: its number becomes the detail text and its own
            // total the amount.
            foreach (var note in sources.Notes ?? Enumerable.Empty<SalesOrder>())
                items.Add(new SalesOrderTimelineItem { Category = SalesOrderTimelineCategories.Prints, Type = "Note", Date = note.CreateDate, UserLogin = note.CreateUserLogin, PosMachineName = note.CreatePosMachineName, Detail = note.SalesOrderNumber, Amount = note.TotalDue });

            // The bill item's amount is the order's TotalDue, not a value read from the bill.
            foreach (var bill in sources.Bills ?? Enumerable.Empty<SalesOrderBill>())
                items.Add(new SalesOrderTimelineItem { Category = SalesOrderTimelineCategories.Documents, Type = "Facture créée", Date = bill.CreateDate, UserLogin = bill.CreateUserLogin, PosMachineName = bill.CreatePosMachineName, Detail = BillText(bill), Amount = so.TotalDue });

            // When duplicata records are supplied and the order's IsCustomerAccountTransaction is
            // false, duplicate-print events are skipped in the loop below. The Duplicatas loop
            // further down adds one item per duplicata record.
            var isCustomerAccountTransaction = sources.Duplicatas != null && !so.IsCustomerAccountTransaction;
            foreach (var log in events)
            {
                if (isCustomerAccountTransaction && log.Type == EEventLogType.DuplicateSalesOrderPrint)
                    continue;

                // Unknown event types fall back to the title "Événement" and, through
                // EventCategory, to the corrections category; a zero value is shown as no amount.
                items.Add(new SalesOrderTimelineItem { Category = EventCategory(log.Type), Type = EventTitle(log.Type) ?? "Événement", Date = log.Date, UserLogin = log.UserLogin, PosMachineName = log.PosMachineName, Detail = log.Message, Amount = log.Value == 0 ? null : log.Value });
            }

            foreach (var payment in sources.Payments ?? Enumerable.Empty<SalesOrderPayment>())
            {
                // Example: a cancelled money-back payment labelled "Espèces" gets the type
                // "Espèces (rendu) · ANNULÉ".
                var type = payment.PaymentLabel + (payment.IsMoneyBack ? " (rendu)" : string.Empty) + (payment.IsCancelled ? " · ANNULÉ" : string.Empty);
                // The reference and a non-zero tip are joined with " · "; with neither, the detail
                // is an empty string.
                var parts = new List<string>();
                if (!string.IsNullOrWhiteSpace(payment.BarCode))
                    parts.Add("réf. " + payment.BarCode);
                if (payment.TipValue != null && payment.TipValue.Value != 0)
                    parts.Add("pourboire " + payment.TipValue.Value.ToString("c"));
                items.Add(new SalesOrderTimelineItem { Category = SalesOrderTimelineCategories.Payments, Type = type, Date = payment.CreateDate, UserLogin = payment.CreateUserLogin, PosMachineName = payment.CreatePosMachineName, Detail = string.Join(" · ", parts), Amount = payment.TotalValue });
            }

            foreach (var duplicate in sources.Duplicatas ?? Enumerable.Empty<SalesOrderDuplicata>())
                items.Add(new SalesOrderTimelineItem { Category = SalesOrderTimelineCategories.Prints, Type = "Duplicata", Date = duplicate.CreateDate, UserLogin = duplicate.CreateUserLogin, PosMachineName = duplicate.CreatePosMachineName, Detail = (duplicate.DuplicataType + " n° " + duplicate.DuplicataNumber).Trim() + (string.IsNullOrWhiteSpace(duplicate.Reason) ? string.Empty : " · motif : " + duplicate.Reason) });

            foreach (var proof in sources.Proofs ?? Enumerable.Empty<SalesOrderProof>())
                items.Add(new SalesOrderTimelineItem { Category = SalesOrderTimelineCategories.Prints, Type = "Justificatif", Date = proof.CreateDate, Detail = string.Empty });

            foreach (var voucher in sources.Vouchers ?? Enumerable.Empty<SalesOrderVoucher>())
                items.Add(new SalesOrderTimelineItem { Category = SalesOrderTimelineCategories.Documents, Type = "Bon d'achat émis", Date = voucher.CreateDate, UserLogin = voucher.CreateUserLogin, PosMachineName = voucher.CreatePosMachineName, Detail = voucher.Condition, Amount = voucher.Value });

            foreach (var linked in sources.LinkedTickets ?? Enumerable.Empty<SalesOrder>())
                items.Add(new SalesOrderTimelineItem { Category = SalesOrderTimelineCategories.Ticket, Type = "Ticket lié", Date = linked.CreateDate, UserLogin = linked.CreateUserLogin, PosMachineName = linked.CreatePosMachineName, Detail = LinkedKind(linked) + " " + linked.ReceiptNumber, Amount = linked.TotalDue });

            // Runs after every source loop and adds items built from dates stored on the order
            // itself.
            AddLifeDates(items, so, details, events);
            // OrderBy is stable, so items sharing a date keep the order they were added in:
            // header, details, notes, bills, events, payments, duplicatas, proofs, vouchers,
            // linked tickets, then life dates.
            return items.OrderBy(it => it.Date).ToList();
        }

        /// <summary>
        /// Each item here is added only when its date field on the order is set.
        /// </summary>
        private static void AddLifeDates(List<SalesOrderTimelineItem> items, SalesOrder salesOrder, List<SalesOrderDetail> details, List<EventLog> events)
        {
            // The cancellation item is skipped whenever any event has type None or
            // CancelFromMerge, even if the order carries a CanceledDate.
            if (salesOrder.CanceledDate != null && !events.Any(e => e.Type == EEventLogType.None || e.Type == EEventLogType.CancelFromMerge))
                items.Add(new SalesOrderTimelineItem { Category = SalesOrderTimelineCategories.Ticket, Type = "Annulation", Date = salesOrder.CanceledDate.Value, Detail = string.Empty });

            if (salesOrder.SendToPreparationDate != null)
            {
                // The preparation item reports how many lines are not cancelled, so 1 gives "1
                // ligne", 3 gives "3 lignes" and 0 gives "0 ligne".
                var lineCount = details.Count(d => !d.IsCancelled);
                items.Add(new SalesOrderTimelineItem { Category = SalesOrderTimelineCategories.Kitchen, Type = "Envoi en préparation", Date = salesOrder.SendToPreparationDate.Value, Detail = lineCount + (lineCount > 1 ? " lignes" : " ligne") });
            }

            // Each newline-separated entry counts as one level, and the loop starts at level 1.
            // Three entries give a count of 3, so only levels 1 and 2 are queried; a level whose
            // GetRequestDate is null adds nothing.
            var requestLevelCount = string.IsNullOrEmpty(salesOrder.RequestLevelDates) ? 0 : salesOrder.RequestLevelDates.Split('\n').Length;
            for (var level = 1; level < requestLevelCount; level++)
            {
                var date = salesOrder.GetRequestDate(level);
                if (date != null)
                    items.Add(new SalesOrderTimelineItem { Category = SalesOrderTimelineCategories.Kitchen, Type = "Réclame", Date = date.Value, Detail = "niveau " + level });
            }

            if (salesOrder.ShippedDate != null)
                items.Add(new SalesOrderTimelineItem { Category = SalesOrderTimelineCategories.Kitchen, Type = "Service", Date = salesOrder.ShippedDate.Value, Detail = string.Empty });

            if (salesOrder.SalesOrderPrintDate != null)
                items.Add(new SalesOrderTimelineItem { Category = SalesOrderTimelineCategories.Prints, Type = "Addition", Date = salesOrder.SalesOrderPrintDate.Value, Detail = string.Empty });
        }

        /// <summary>
        /// Builds the suffix for an article line from its free, discount and cancelled flags,
        /// joined with ", ", or returns null when none of them applies.
        /// </summary>
        private static string LineState(SalesOrderDetail detail)
        {
            var parts = new List<string>();
            if (detail.IsFree)
                parts.Add("offert");
            // Without a percent the text holds a double space, which Replace collapses, so a
            // discount named "Staff" gives "remise Staff". With a percent, P0 formats it in the
            // current culture before the name.
            if (detail.DiscountValue != decimal.Zero)
                parts.Add(("remise " + (detail.DiscountPercentInfo.HasValue ? detail.DiscountPercentInfo.Value.ToString("P0") : string.Empty) + " " + detail.DiscountName).Replace("  ", " ").Trim());
            if (detail.IsCancelled)
                parts.Add("annulée");
            return parts.Count == 0 ? null : string.Join(", ", parts);
        }

        private static string BillText(SalesOrderBill bill)
        {
            // Returns the bill number, followed by " · échéance " and the due date as
            // day/month/year when a due date exists.
            return bill.BillNumber + (bill.DueDate != null ? " · échéance " + bill.DueDate.Value.ToString("dd/MM/yyyy") : string.Empty);
        }

        /// <summary>
        /// Advance takes precedence over negative, so a ticket flagged as both is labelled
        /// "Acompte".
        /// </summary>
        private static string LinkedKind(SalesOrder linked)
        {
            if (linked.IsAdvanceSalesOrder)
                return "Acompte";
            if (linked.IsNegativeSalesOrder)
                return "Avoir";
            return "Ticket";
        }

        /// <summary>
        /// Builds five sections in a fixed order: ticket, dates, who and where, documents, and
        /// linked tickets. The set of rows stays the same, and only their values may be null.
        /// </summary>
        private static SalesOrderTimelineCard BuildCard(SalesOrderTimelineSources sources)
        {
            var so = sources.SalesOrder;
            var payments = (sources.Payments ?? Enumerable.Empty<SalesOrderPayment>()).ToList();
            var duplicatas = (sources.Duplicatas ?? Enumerable.Empty<SalesOrderDuplicata>()).ToList();
            var bills = (sources.Bills ?? Enumerable.Empty<SalesOrderBill>()).ToList();
            var notes = (sources.Notes ?? Enumerable.Empty<SalesOrder>()).ToList();
            var proofs = (sources.Proofs ?? Enumerable.Empty<SalesOrderProof>()).ToList();
            var linkedTickets = (sources.LinkedTickets ?? Enumerable.Empty<SalesOrder>()).ToList();
            // Takes the earliest creation date among payments that are neither cancelled nor money
            // back. The cast to DateTime? makes an empty set give null rather than
            // DateTime.MinValue.
            var firstPayment = payments.Where(p => !p.IsCancelled && !p.IsMoneyBack).Select(p => (DateTime?)p.CreateDate).OrderBy(d => d).FirstOrDefault();

            var card = new SalesOrderTimelineCard();
            card.Sections.Add(Section("TICKET",
                Row("Numéro", so.ReceiptNumber),
                Row("État", StateText(so)),
                Row("Type de vente", so.SalesTypeName),
                Row("Table", so.Name),
                Row("Couverts", so.GuestCount == null || so.GuestCount.Value <= 0 ? null : so.GuestCount.Value.ToString()),
                Row("Total", so.TotalDue.ToString("c")),
                Row("Remise commande", DiscountText(so)),
                Row("Client", so.CustomerLogin)));
            card.Sections.Add(Section("DATES",
                Row("Création", so.CreateDate.ToString(DateFormat)),
                Row("Envoi cuisine", DateText(so.SendToPreparationDate)),
                Row("Addition", DateText(so.SalesOrderPrintDate)),
                Row("1er règlement", DateText(firstPayment)),
                Row("Fermeture", DateText(so.ClosedDate)),
                Row("Annulation", DateText(so.CanceledDate))));
            card.Sections.Add(Section("QUI ET OÙ",
                Row("Créé par", WhoAndWhere(so.CreateUserLogin, so.CreatePosMachineName)),
                Row("Clos par", WhoAndWhere(so.ClosedUserLogin, so.ClosedPosMachineName)),
                Row("Caisse fiscale", so.FiscalPosMachineName)));
            // A missing print count is read as 0.
            var printCount = so.SalesOrderReceiptPrintCount.GetValueOrDefault();
            card.Sections.Add(Section("DOCUMENTS",
                Row("Notes", Count(notes.Count)),
                Row("Facture", bills.Count == 0 ? null : string.Join(", ", bills.Select(BillText))),
                Row("Impressions ticket", printCount == 0 && duplicatas.Count == 0 ? null : printCount + (duplicatas.Count == 0 ? string.Empty : " (" + duplicatas.Count + (duplicatas.Count > 1 ? " duplicatas)" : " duplicata)"))),
                Row("Justificatifs", Count(proofs.Count))));
            card.Sections.Add(Section("TICKETS LIÉS",
                Row("Acompte", LinkedText(linkedTickets.Where(t => t.IsAdvanceSalesOrder))),
                Row("Avoir", LinkedText(linkedTickets.Where(t => t.IsNegativeSalesOrder && !t.IsAdvanceSalesOrder))),
                Row("Origine", sources.Origin == null ? null : sources.Origin.ReceiptNumber)));
            return card;
        }

        private static SalesOrderTimelineCardSection Section(string title, params SalesOrderTimelineCardRow[] rows)
        {
            return new SalesOrderTimelineCardSection { Title = title, Rows = rows.ToList() };
        }

        private static SalesOrderTimelineCardRow Row(string label, string value)
        {
            // Blank values become null, so callers can pass empty strings and still get an empty
            // row.
            return new SalesOrderTimelineCardRow { Label = label, Value = string.IsNullOrWhiteSpace(value) ? null : value };
        }

        /// <summary>
        /// Zero counts show as no value.
        /// </summary>
        private static string Count(int count)
        {
            return count == 0 ? null : count.ToString();
        }

        private static string DateText(DateTime? date)
        {
            return date == null ? null : date.Value.ToString(DateFormat);
        }

        /// <summary>
        /// The machine is shown only together with a user; with no user the row is empty even if a
        /// machine is known.
        /// </summary>
        private static string WhoAndWhere(string user, string machine)
        {
            if (string.IsNullOrWhiteSpace(user))
                return null;
            return user + (string.IsNullOrWhiteSpace(machine) ? string.Empty : " · " + machine);
        }

        private static string DiscountText(SalesOrder so)
        {
            // With no percent or a zero percent, only the discount name is returned, and it may
            // itself be null. Otherwise the P0 percent comes first, followed by the name, and the
            // result is trimmed when the name is empty.
            if (so.SalesOrderDiscountPercentInfo == null || so.SalesOrderDiscountPercentInfo.Value == 0)
                return so.DiscountName;
            return (so.SalesOrderDiscountPercentInfo.Value.ToString("P0") + " " + so.DiscountName).Trim();
        }

        private static string LinkedText(IEnumerable<SalesOrder> tickets)
        {
            // Each ticket reads as its receipt number and its total in the current culture's
            // currency format; an empty set gives null.
            var list = tickets.Select(t => t.ReceiptNumber + " · " + t.TotalDue.ToString("c")).ToList();
            return list.Count == 0 ? null : string.Join(", ", list);
        }

        private static string StateText(SalesOrder so)
        {
            // Cancelled wins over closed, which wins over open, and the payment status then adds a
            // suffix. Closed and Paid gives "CLOS · PAYÉ", and NotPaid adds " · NON PAYÉ" only
            // once the order is closed, so an open unpaid order stays "EN COURS".
            var state = so.CanceledDate != null ? "ANNULÉ" : (so.ClosedDate != null ? "CLOS" : "EN COURS");
            switch (so.CashInStatus)
            {
                case ECashInStatus.Paid:
                    return state + " · PAYÉ";
                case ECashInStatus.Partial:
                    return state + " · PARTIEL";
                case ECashInStatus.NotPaid:
                    return so.ClosedDate == null ? state : state + " · NON PAYÉ";
                default:
                    return state;
            }
        }

        /// <summary>
        /// For a type EventTitle does not know, this returns "Événement : " with nothing after it.
        /// </summary>
        public static string EventTypeToString(EventLog log)
        {
            return "Événement : " + (EventTitle(log.Type) ?? string.Empty);
        }

        /// <summary>
        /// Returns null for any type not listed, and BuildItems substitutes its own generic title.
        /// </summary>
        public static string EventTitle(EEventLogType type)
        {
            switch (type)
            {
                case EEventLogType.CancelSalesOrder:
                    return "Commande annulée";
                case EEventLogType.CreateNegativeSalesOrder:
                    return "Commande négative créée";
                case EEventLogType.CreateNegativeSalesOrderDetail:
                    return "Article supprimé";
                case EEventLogType.DuplicateSalesOrderPrint:
                    return "Duplicata impression";
                case EEventLogType.FreeSalesOrderDetail:
                    return "Article offert";
                case EEventLogType.DownTotalDueSalesOrderDetail:
                    return "Total articles changé";
                case EEventLogType.DownQtySalesOrderDetail:
                    return "Quantité article changée";
                case EEventLogType.ManualOpenCashDrawer:
                    return "Tiroir caisse ouvert";
                case EEventLogType.DownSalesOrderPayment:
                    return "Encaissement supprimé";
                case EEventLogType.DownTotalDueSalesOrder:
                    return "Total commande changé";
                case EEventLogType.FreeSalesOrder:
                    return "Commande offerte";
                case EEventLogType.RequestSalesOrder:
                    return "Réclame commande";
                case EEventLogType.AbortEditSalesOrder:
                    return "Modification abandonnée";
                case EEventLogType.CancelFromMerge:
                    return "Commande annulée par fusion";
                case EEventLogType.TransferSalesOrderLocation:
                    return "Transfert";
                case EEventLogType.ChangeSalesOrderSeller:
                    return "Changement de vendeur";
                case EEventLogType.SplitSalesOrder:
                    return "Découpe";
                case EEventLogType.ReturnedFromMonth:
                    return "Ramené de son mois";
                case EEventLogType.CustomerAccountInitBalance:
                    return "Solde initial du compte client";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Cancellation, negative creation, merge, transfer, seller change, split and month return
        /// are ticket events. Request goes to kitchen and duplicate print to prints, while every
        /// other type falls into corrections.
        /// </summary>
        public static string EventCategory(EEventLogType type)
        {
            switch (type)
            {
                case EEventLogType.CancelSalesOrder:
                case EEventLogType.CreateNegativeSalesOrder:
                case EEventLogType.CancelFromMerge:
                case EEventLogType.TransferSalesOrderLocation:
                case EEventLogType.ChangeSalesOrderSeller:
                case EEventLogType.SplitSalesOrder:
                case EEventLogType.ReturnedFromMonth:
                    return SalesOrderTimelineCategories.Ticket;
                case EEventLogType.RequestSalesOrder:
                    return SalesOrderTimelineCategories.Kitchen;
                case EEventLogType.DuplicateSalesOrderPrint:
                    return SalesOrderTimelineCategories.Prints;
                default:
                    return SalesOrderTimelineCategories.Corrections;
            }
        }
    }

    /// <summary>
    /// A serializable card made of titled sections of label/value rows. Sections starts as an empty
    /// list so BuildCard can add to it directly.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class SalesOrderTimelineCard : BaseObject
    {
        [System.Runtime.Serialization.DataMember]
        public List<SalesOrderTimelineCardSection> Sections { get; set; } = new List<SalesOrderTimelineCardSection>();
    }

    [System.Runtime.Serialization.DataContract]
    public class SalesOrderTimelineCardSection : BaseObject
    {
        [System.Runtime.Serialization.DataMember]
        public string Title { get; set; }
        [System.Runtime.Serialization.DataMember]
        public List<SalesOrderTimelineCardRow> Rows { get; set; } = new List<SalesOrderTimelineCardRow>();
    }

    /// <summary>
    /// Value is null rather than blank when there is nothing to show, as set by Row.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class SalesOrderTimelineCardRow : BaseObject
    {
        [System.Runtime.Serialization.DataMember]
        public string Label { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Value { get; set; }
    }
}
