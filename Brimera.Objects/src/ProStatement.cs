using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Relevé de compte client sur une période. Entièrement dérivé, rien stocké :
    /// l'ouverture = somme des débits (TotalDue) d'avant la période − somme des règlements
    /// d'avant la période ; puis factures et règlements de la période dans l'ordre
    /// chronologique en solde glissant ; les factures encore impayées sont énumérées.
    /// </summary>
    [DataContract]
    public class ProStatement
    {
        [DataMember]
        public DateTime From { get; set; }
        [DataMember]
        public DateTime To { get; set; }
        /// <summary>Solde d'ouverture : créances d'avant la période non encore réglées à cet instant.</summary>
        [DataMember]
        public decimal OpeningDue { get; set; }
        [DataMember]
        public decimal ClosingDue { get; set; }
        [DataMember]
        public ProStatementLine[] Lines { get; set; }
        /// <summary>Factures non soldées, par date de facture.</summary>
        [DataMember]
        public ProInvoiceDue[] OpenInvoices { get; set; }

        /// <summary>Ancien compte client, porté par la ligne ANCIEN_COMPTE en tête des lignes.</summary>
        [DataMember(EmitDefaultValue = false)]
        public decimal LegacyDue { get; set; }

        /// <summary>
        /// The period is half-open [from, to): an item dated exactly at "to" falls outside the
        /// lines and also outside the opening.
        /// </summary>
        public static ProStatement Build(DateTime from, DateTime to,
            IEnumerable<ProInvoiceDue> invoices, IEnumerable<InvoicePayment> payments,
            decimal legacyDue = 0m)
        {
            // Null inputs count as empty collections.
            var invs = (invoices ?? Enumerable.Empty<ProInvoiceDue>()).ToList();
            // Only payments for invoices in this list are kept, so a payment for an unknown or
            // null number is dropped.
            var numbers = new HashSet<string>(invs.Select(b => b.BillNumber));
            var pays = (payments ?? Enumerable.Empty<InvoicePayment>())
                .Where(p => p.InvoiceNumber != null && numbers.Contains(p.InvoiceNumber)).ToList();

            // Opening = invoices before the period minus their payments before the period.
            // Example: 500 billed before, 200 paid before, gives 200 payable in the opening...
            // more exactly 500 − 200 = 300.
            decimal opening = invs.Where(b => b.BillDate < from).Sum(b => b.TotalDue)
                            - pays.Where(p => p.PaymentDate < from).Sum(p => p.AmountTtc);

            // Lines are sorted by date. On the same date an invoice comes before a payment, so the
            // running balance never dips below zero just because of ordering.
            var lines = invs.Where(b => b.BillDate >= from && b.BillDate < to)
                    .Select(b => new ProStatementLine
                    {
                        Date = b.BillDate, Kind = ProStatementLine.KindInvoice, BillNumber = b.BillNumber,
                        Detail = b.TicketNumbers, Debit = b.TotalDue
                    })
                .Concat(pays.Where(p => p.PaymentDate >= from && p.PaymentDate < to)
                    .Select(p => new ProStatementLine
                    {
                        Date = p.PaymentDate, Kind = ProStatementLine.KindPayment, BillNumber = p.InvoiceNumber,
                        Detail = p.PaymentType, Credit = p.AmountTtc
                    }))
                .OrderBy(l => l.Date)
                .ThenBy(l => l.Kind == ProStatementLine.KindInvoice ? 0 : 1)
                .ToList();

            // The legacy amount leads the lines and is dated from. It is added to the running
            // balance but never to the opening.
            if (legacyDue > 0m)
                lines.Insert(0, new ProStatementLine
                {
                    Date = from, Kind = ProStatementLine.KindLegacy, Detail = "ANCIEN COMPTE CLIENT (4.7)", Debit = legacyDue
                });

            // Each balance is the previous one plus debit minus credit. Example: opening 300,
            // invoice 100, payment 50 gives 400 then 350; ClosingDue is the last value.
            decimal balance = opening;
            foreach (var l in lines)
            {
                balance += l.Debit - l.Credit;
                l.Balance = balance;
            }

            // Open invoices rely on each invoice's stored Remaining, not on the payments filtered
            // above, so this total can differ from ClosingDue.
            var open = invs.Where(b => b.Remaining > 0m).OrderBy(b => b.BillDate).ToArray();
            return new ProStatement
            {
                From = from,
                To = to,
                OpeningDue = opening,
                ClosingDue = balance,
                Lines = lines.ToArray(),
                OpenInvoices = open,
                LegacyDue = legacyDue,
                RemainingDue = open.Sum(b => b.Remaining) + legacyDue
            };
        }

        /// <summary>Reste dû : restes des factures non soldées plus l'ancien compte.</summary>
        [DataMember]
        public decimal RemainingDue { get; set; }
    }

    [DataContract]
    public class ProStatementLine
    {
        /// <summary>
        /// These strings are serialized in Kind and compared by equality; renaming them breaks
        /// lines already stored.
        /// </summary>
        public const string KindInvoice = "FACTURE";
        public const string KindPayment = "REGLEMENT";
        public const string KindLegacy = "ANCIEN_COMPTE";

        [DataMember]
        public DateTime Date { get; set; }
        [DataMember]
        public string Kind { get; set; }
        /// <summary>Facture, ou pour les règlements, facture réglée.</summary>
        [DataMember]
        public string BillNumber { get; set; }
        /// <summary>Tickets de caisse (factures) ou type de paiement (règlements).</summary>
        [DataMember]
        public string Detail { get; set; }
        /// <summary>Débit — TTC de la facture.</summary>
        [DataMember]
        public decimal Debit { get; set; }
        /// <summary>Crédit — TTC du règlement.</summary>
        [DataMember]
        public decimal Credit { get; set; }
        /// <summary>Solde glissant après la ligne.</summary>
        [DataMember]
        public decimal Balance { get; set; }

        public bool IsInvoice => Kind == KindInvoice;
        public bool IsLegacy => Kind == KindLegacy;
    }
}
