using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Services.Models
{
    /// <summary>
    /// Aggregations ventes / encaissements du reporting e-caisse. Classe statique
    /// sans état : les données du rapport (<see cref="ZEReportingData"/>) sont passées
    /// en argument. Calculs purs, sans I/O.
    /// </summary>
    public static class ZEReportingAggregator
    {
        /// <summary>
        /// Ajoute aux totaux du e-rapport les opérations de règlements sur comptes,
        /// regroupées par opération. Les paiements spéciaux
        /// (<see cref="PaymentType.SpecialPaymentTypes"/>) sont exclus du montant.
        /// Une opération contenant un paiement "CL" de sortie de compte s'ajoute à
        /// <see cref="ZEReportingData.AccountDeposits"/> ; sinon, si aucun paiement
        /// n'est pour une entreprise, son montant moins le montant imputé
        /// (<paramref name="imputedMoney"/>) s'ajoute à
        /// <see cref="ZEReportingData.SettlementsAlreadyDeclared"/>.
        /// </summary>
        public static void AddAccountOperations(ZEReportingData data, IEnumerable<ZAccountOperationPayment> payments, IDictionary<Guid, decimal> imputedMoney)
        {
            foreach (IGrouping<Guid, ZAccountOperationPayment> operation in payments.GroupBy(p => p.Operation))
            {
                // Special payment types are left out of the amount but still count in the checks
                // below: a "CL" out-of-account payment or a company payment steers the operation
                // even when its own amount is excluded.
                decimal operationTotal = operation
                    .Where(p => !PaymentType.SpecialPaymentTypes.Contains(p.Type))
                    .Sum(p => p.Amount);
                // An operation whose non-special payments net to zero adds nothing to either
                // total, even when it holds a "CL" or company payment.
                if (operationTotal == 0)
                {
                    continue;
                }
                // The account-deposit check comes first, so an operation with both a "CL"
                // out-of-account payment and a company payment counts as a deposit, not as a
                // settlement.
                if (operation.Any(p => p.Type == "CL" && p.OperationType == SalesOrderPayment.OperationTypeOutAccount))
                {
                    data.AccountDeposits += operationTotal;
                }
                else if (!operation.Any(p => p.ForCompany))
                {
                    // The imputed amount is looked up by operation key and subtracted only here;
                    // operations missing from the dictionary, or a null dictionary, subtract zero.
                    // Example: total 100, imputed 30, adds 70. A larger imputed amount makes the
                    // addition negative.
                    data.SettlementsAlreadyDeclared += operationTotal
                        - (imputedMoney != null && imputedMoney.TryGetValue(operation.Key, out decimal imputed) ? imputed : 0m);
                }
            }
        }

        /// <summary>Libellé court "Catégorie X,XX %".</summary>
        private static string OutstandingShortLabel(string category, double rate)
        {
            // The category goes through a number and back, so any unknown or null code is labelled
            // as goods ("TLB1") rather than as itself.
            return $"{ZFiscalCategories.PlainLabel(ZFiscalCategories.FromNumber(ZFiscalCategories.ToNumber(category)))} {ZEReportingFormat.Rate(rate)}";
        }

        /// <summary>Libellé long "Catégorie X,XX % (CAT)".</summary>
        private static string OutstandingLabel(string category, double rate)
        {
            // Unknown codes map to "TLB1" here, so the code in brackets may differ from the row's
            // stored category.
            string fiscal = ZFiscalCategories.FromNumber(ZFiscalCategories.ToNumber(category));
            return $"{ZFiscalCategories.PlainLabel(fiscal)} {ZEReportingFormat.Rate(rate)} ({fiscal})";
        }

        /// <summary>CA brut = ventes B2C + ajustements bruts.</summary>
        private static IEnumerable<ZSalesRow> GrossSales(ZEReportingData data)
        {
            return data.Sales.B2C.Concat(data.Sales.GrossAdjustments);
        }

        /// <summary>
        /// Lignes du tableau "Mouvement des ventes" de l'état, une par couple
        /// catégorie/taux avec mouvement sur l'arrêté, triées par catégorie puis taux
        /// croissant, suivies des lignes de la clientèle professionnelle.
        /// Libellé « Catégorie X,XX % (CAT) ».
        /// </summary>
        public static List<ZOutstandingRowInput> BuildOutstanding(ZEReportingData data)
        {
            List<ZOutstandingRowInput> rows = new List<ZOutstandingRowInput>();
            List<ZCollectionRow> collections = data.Collections.Rows.Concat(data.Collections.GoodsRows).ToList();
            // Keys are the union of every category/rate pair with sales, collections or a non-B2B
            // opening, so a pair with only an opening still gets a row. Categories missing from
            // the display order sort last, then rates ascend.
            foreach (var key in GrossSales(data).Select(r => Tuple.Create(r.Category, r.Rate))
                .Concat(collections.Select(r => Tuple.Create(r.Category, r.Rate)))
                .Concat(data.Openings.Where(o => !o.IsB2B).Select(o => Tuple.Create(o.Category, o.Rate)))
                .Distinct()
                .OrderBy(k => Array.IndexOf(ZFiscalCategories.Order, k.Item1) < 0 ? int.MaxValue : Array.IndexOf(ZFiscalCategories.Order, k.Item1))
                .ThenBy(k => k.Item2)
                .ToList())
            {
                // Gross sales are re-enumerated for each key, so the cost grows with keys times
                // rows.
                decimal opening = data.Openings.Where(o => !o.IsB2B && o.Category == key.Item1 && o.Rate == key.Item2).Sum(o => o.Amount);
                decimal sales = GrossSales(data).Where(r => r.Category == key.Item1 && r.Rate == key.Item2).Sum(r => r.Ttc);
                decimal collected = collections.Where(r => r.Category == key.Item1 && r.Rate == key.Item2).Sum(r => r.Ttc);
                decimal advances = data.OpenDeposits.Where(o => o.Category == key.Item1 && o.Rate == key.Item2).Sum(o => o.Amount);
                // Advances are not part of the amount owed; they only adjust the detail lines
                // below.
                decimal owed = opening + sales - collected;
                ZOutstandingRowInput row = new ZOutstandingRowInput
                {
                    Label = OutstandingLabel(key.Item1, key.Item2),
                    ShortLabel = OutstandingShortLabel(key.Item1, key.Item2),
                    Opening = opening,
                    Sales = sales,
                    Collections = collected,
                    Advances = advances,
                };
                if (advances != 0)
                {
                    row.Details.Add(new ZOutstandingDetail { Label = "acomptes reçus", Amount = -advances });
                }
                // The "owed by customers" detail is added only when positive after adding advances
                // back. Example: opening 0, sales 120, collected 100, advances 30 gives owed 20
                // and a detail of 50, next to an advances detail of -30.
                if (owed + advances > 0)
                {
                    row.Details.Add(new ZOutstandingDetail { Label = "dû par des clients", Amount = owed + advances });
                }
                rows.Add(row);
            }
            // Business rows are appended after all category rows, so callers see the category rows
            // first.
            rows.AddRange(BuildEnterpriseOutstanding(data));
            return rows;
        }

        /// <summary>
        /// Lignes "Ventes non encaissées" : tickets regroupés par type et libellé,
        /// montant dû moins déjà encaissé, arrondi à 2 décimales (demi au plus loin
        /// de zéro). Les lignes nulles sont écartées ; tri par type puis libellé.
        /// </summary>
        public static List<ZNotCollectedRow> BuildNotCollected(IEnumerable<ZTicketBalance> tickets)
        {
            // A null ticket sequence yields an empty list instead of throwing.
            return (tickets ?? Enumerable.Empty<ZTicketBalance>())
                .GroupBy(t => new { t.Kind, Label = t.Label ?? string.Empty })
                .Select(g => new ZNotCollectedRow
                {
                    Kind = g.Key.Kind,
                    Label = g.Key.Label,
                    Amount = Math.Round(g.Sum(t => t.Due - t.Paid), 2, MidpointRounding.AwayFromZero),
                })
                .Where(r => r.Amount != 0)
                .OrderBy(r => r.Kind == ZNotCollectedRow.Other ? 3 : r.Kind)
                .ThenBy(r => r.Label, StringComparer.Ordinal)
                .ToList();
        }

        /// <summary>Type de ligne d'un montant de début : 0 hors B2B, sinon son type (2 par défaut).</summary>
        private static int KindOf(ZEReportOpening opening)
        {
            if (!opening.IsB2B)
            {
                return 0;
            }
            return opening.Kind != 0 ? opening.Kind : 2;
        }

        /// <summary>Total du montant de début des lignes B2B du type donné.</summary>
        private static decimal OpeningOf(ZEReportingData data, int kind)
        {
            return data.Openings.Where(o => o.IsB2B && KindOf(o) == kind).Sum(o => o.Amount);
        }

        /// <summary>
        /// Lignes des sections "Facture électronique" de l'état pour la clientèle
        /// professionnelle : « à facturer » (type 1), « facturé non réglé » (type 2)
        /// et acomptes reçus (type 3). Seules les lignes avec un montant de début,
        /// des ventes ou des encaissements sont retournées.
        /// </summary>
        public static List<ZOutstandingRowInput> BuildEnterpriseOutstanding(ZEReportingData data)
        {
            List<ZInvoicedSaleRow> toInvoice = data.Sales.B2B.Where(r => r.ToInvoice).ToList();
            // Amounts invoiced from accounts leave the "to invoice" row as collections and enter
            // the "invoiced unpaid" row as sales, so they net to zero across the two rows.
            decimal transferred = data.InvoicedFromAccounts.Sum(r => r.Ttc);
            ZOutstandingRowInput toInvoiceRow = new ZOutstandingRowInput
            {
                Label = "Facture électronique : à facturer",
                Kind = 1,
                Opening = OpeningOf(data, 1),
                Sales = toInvoice.Sum(r => r.Ttc),
                Collections = transferred,
                TransferOut = transferred,
            };
            foreach (var references in toInvoice.GroupBy(r => r.Reference))
            {
                toInvoiceRow.Details.Add(new ZOutstandingDetail
                {
                    Label = references.Key,
                    Amount = references.Sum(r => r.Ttc),
                });
            }
            ZOutstandingRowInput invoicedRow = new ZOutstandingRowInput
            {
                Label = "Facture électronique : facturé non réglé",
                Kind = 2,
                Opening = OpeningOf(data, 2),
                Sales = data.Sales.B2B.Where(r => !r.ToInvoice).Sum(r => r.Ttc) - data.ServiceDepositDeductions + transferred,
                Collections = data.InvoicePayments - data.OffSalesInInvoicePayments - data.DepositPayments,
                TransferIn = transferred,
            };
            foreach (var references in data.InvoicedFromAccounts.GroupBy(r => r.Reference))
            {
                invoicedRow.Details.Add(new ZOutstandingDetail
                {
                    Label = $"facture {references.Key} (comptes)",
                    Amount = references.Sum(r => r.Ttc),
                });
            }
            ZOutstandingRowInput depositsRow = new ZOutstandingRowInput
            {
                Label = "Facture électronique : acomptes reçus",
                Kind = 3,
                Opening = OpeningOf(data, 3),
                Sales = data.DepositDeductions,
                Collections = data.DepositPayments,
            };
            foreach (ZAdvanceInvoiceRow advance in data.Sales.AdvanceInvoices.Where(i => i.ForCompany))
            {
                depositsRow.Details.Add(new ZOutstandingDetail
                {
                    Label = $"acompte {advance.Reference}",
                    Amount = -advance.Amount,
                });
            }
            // Rows with only details and no opening, sales or collections are dropped, so callers
            // may get fewer than three rows.
            return new[] { toInvoiceRow, invoicedRow, depositsRow }
                .Where(r => r.Opening != 0 || r.Sales != 0 || r.Collections != 0)
                .ToList();
        }

        /// <summary>
        /// Restes dûs à la clôture — portés en début du rapport suivant (début +
        /// ventes − encaissements, une ligne par catégorie/taux), puis les soldes
        /// des lignes de la clientèle professionnelle (lignes de début B2B).
        /// </summary>
        public static List<ZEReportOpening> BuildClosingBalances(ZEReportingData data)
        {
            List<ZEReportOpening> closing = new List<ZEReportOpening>();
            List<ZCollectionRow> collections = data.Collections.Rows.Concat(data.Collections.GoodsRows).ToList();
            // This uses the same key set as the outstanding table but without sorting, so closing
            // lines follow first-seen order.
            foreach (var key in GrossSales(data).Select(r => Tuple.Create(r.Category, r.Rate))
                .Concat(collections.Select(r => Tuple.Create(r.Category, r.Rate)))
                .Concat(data.Openings.Where(o => !o.IsB2B).Select(o => Tuple.Create(o.Category, o.Rate)))
                .Distinct())
            {
                decimal balance = data.Openings.Where(o => !o.IsB2B && o.Category == key.Item1 && o.Rate == key.Item2).Sum(o => o.Amount)
                    + GrossSales(data).Where(r => r.Category == key.Item1 && r.Rate == key.Item2).Sum(r => r.Ttc)
                    - collections.Where(r => r.Category == key.Item1 && r.Rate == key.Item2).Sum(r => r.Ttc);
                // Zero balances are not carried forward, and negative ones are.
                if (balance != 0)
                {
                    closing.Add(new ZEReportOpening { Category = key.Item1, Rate = key.Item2, Amount = balance });
                }
            }
            // Each business row has a distinct kind (1, 2 or 3), so the dictionary cannot hit
            // duplicate keys. A row filtered out for having no movement is simply skipped below.
            var enterpriseRows = BuildEnterpriseOutstanding(data).ToDictionary(r => r.Kind);
            foreach (int kind in new[] { 1, 2, 3 })
            {
                if (!enterpriseRows.TryGetValue(kind, out ZOutstandingRowInput row))
                {
                    continue;
                }
                // A business balance uses the row totals only. The transfer between kinds 1 and 2
                // nets to zero over both rows.
                decimal balance = row.Opening + row.Sales - row.Collections;
                if (balance != 0)
                {
                    closing.Add(new ZEReportOpening { IsB2B = true, Kind = kind, Amount = balance });
                }
            }
            return closing;
        }

        /// <summary>
        /// Construit le rapprochement interne du e-rapport : ventes confrontées au
        /// CA théorique et encaissements confrontés aux totaux d'encaissements
        /// (<paramref name="totals"/>), avec les lignes du mouvement des ventes et
        /// les soldes de la clientèle professionnelle.
        /// </summary>
        public static ZReconciliationInput BuildReconciliation(ZEReportingData data, ZCollectionTotals totals)
        {
            decimal invoicedB2B = data.Sales.B2B.Sum(r => r.Ttc);
            decimal salesB2C = data.Sales.B2C.Sum(r => r.Ttc)
                + data.Sales.DisplayAdjustments.Sum(r => r.Ttc);
            decimal salesB2B = invoicedB2B
                + data.Sales.B2BDisplayAdjustments.Sum(r => r.Ttc);
            decimal depositsReceived = data.Sales.AdvanceInvoices.Where(i => i.ForCompany).Sum(i => i.Amount);
            decimal netInvoicePayments = data.InvoicePayments - data.OffSalesInInvoicePayments;
            return new ZReconciliationInput
            {
                // CA théorique de la période : ventes B2C + ventes B2B + acomptes.
                TotalSales = salesB2C + salesB2B + depositsReceived,
                SalesB2C = salesB2C,
                SalesB2B = salesB2B,
                SalesToInvoice = data.Sales.B2B.Where(r => r.ToInvoice).Sum(r => r.Ttc),
                DepositsReceived = depositsReceived,
                DepositInvoicePayments = data.DepositPayments,
                TotalCollected = totals.TotalCollected,
                InvoicePayments = totals.InvoicePayments - data.OffSalesInInvoicePayments,
                Tips = totals.Tips,
                GiftCardSales = totals.GiftCardSales,
                OffSales = totals.OffSales - data.OffSalesOnInvoices + data.OffSalesInInvoicePayments,
                CollectedServices = data.Collections.Rows.Where(r => r.Category == ZFiscalCategories.Services).Sum(r => r.Ttc),
                CollectedGoods = data.Collections.GoodsCollected,
                CollectedGoodsAdvances = data.Collections.Rows.Where(r => r.Category != ZFiscalCategories.Services).Sum(r => r.Ttc),
                Excess = totals.Excess,
                AccountPostings = data.AccountPostings,
                AccountAdvanceUsed = data.AccountAdvanceUsed,
                VoucherUsed = data.VoucherUsed,
                VoucherIssued = data.VoucherIssued,
                AccountDeposits = data.AccountDeposits,
                SettlementsAlreadyDeclared = data.SettlementsAlreadyDeclared,
                AdvancesReceived = data.AdvancesReceived,
                // Restes de début + ventes facturées + acomptes
                // (hors dégrèvement des services sur acomptes) − règlements.
                OutstandingRows = BuildOutstanding(data),
                ProfessionalsExpected = data.Openings.Where(o => o.IsB2B).Sum(o => o.Amount)
                    + invoicedB2B + (data.DepositDeductions - data.ServiceDepositDeductions) - netInvoicePayments,
                ProfessionalsDetailed = true,
                ProfessionalsOpening = data.Openings.Where(o => o.IsB2B).Sum(o => o.Amount),
                ProfessionalsSales = invoicedB2B + (data.DepositDeductions - data.ServiceDepositDeductions),
                ProfessionalsPayments = netInvoicePayments,
            };
        }

        /// <summary>
        /// Lignes de l'état des avoirs (<see cref="ZCreditNotesInput"/>), avec le
        /// nombre et le montant des ventes supprimées avant tout encaissement.
        /// </summary>
        public static ZCreditNotesInput BuildCreditNotes(ZEReportingData data)
        {
            ZCreditNotesInput input = new ZCreditNotesInput
            {
                CancelledBeforePaymentCount = data.CancelledBeforePaymentCount,
                CancelledBeforePaymentAmount = data.CancelledBeforePaymentAmount,
            };
            input.Rows.AddRange(data.CreditNotes.Select(c => new ZCreditNoteRow
            {
                Reference = c.Reference,
                Label = c.Label,
                Amount = c.Amount,
            }));
            return input;
        }

        /// <summary>
        /// Lignes du carnet de commandes du rapport : référence, dossier, date,
        /// libellé et acompte reçu de chaque commande.
        /// </summary>
        public static List<ZOrderBookRow> BuildOrderBook(ZEReportingData data)
        {
            return data.OrderBook.Select(o => new ZOrderBookRow
            {
                Reference = o.Reference,
                FileLabel = o.FileLabel,
                Date = o.Date,
                Label = o.Label,
                DepositReceived = o.DepositReceived,
            }).ToList();
        }
    }

    /// <summary>
    /// Catégories fiscales du e-rapport : codes, numéros et libellés.
    /// </summary>
    public static class ZFiscalCategories
    {
        public const string Goods = "TLB1";
        public const string Services = "TPS1";
        public const string NotTaxable = "TNT1";
        public const string Margin = "TMA1";

        /// <summary>Ordre d'affichage des catégories.</summary>
        public static readonly string[] Order = { Goods, Services, NotTaxable, Margin };

        /// <summary>Code fiscal d'un numéro de catégorie.</summary>
        public static string FromNumber(int category)
        {
            // Unknown numbers fall back to goods, so the pair with the conversion below maps any
            // code onto the four known categories.
            switch (category)
            {
                case 2: return Services;
                case 3: return NotTaxable;
                case 4: return Margin;
                default: return Goods;
            }
        }

        /// <summary>Numéro de catégorie d'un code fiscal.</summary>
        public static int ToNumber(string category)
        {
            switch (category)
            {
                case Services: return 2;
                case NotTaxable: return 3;
                case Margin: return 4;
                default: return 1;
            }
        }

        /// <summary>Libellé d'une catégorie fiscale, sans le code ("Services (sur place)").</summary>
        public static string PlainLabel(string category)
        {
            switch (category)
            {
                case Services: return "Services (sur place)";
                case NotTaxable: return "Non taxable";
                case Margin: return "Marge";
                default: return "Ventes de biens";
            }
        }

        /// <summary>Libellé court ("Serv. sur place").</summary>
        public static string ShortLabel(string category)
        {
            // Only services has a distinct short wording; every other category reuses the plain
            // label.
            return category == Services ? "Serv. sur place" : PlainLabel(category);
        }

        /// <summary>Libellé avec le code fiscal ("Services (sur place) (TPS1)").</summary>
        public static string CodedLabel(string category, bool shortWord = false)
        {
            // The same normalisation as above: unknown codes become "TLB1" in both the label and
            // the brackets.
            string fiscal = FromNumber(ToNumber(category));
            return $"{(shortWord ? ShortLabel(fiscal) : PlainLabel(fiscal))} ({fiscal})";
        }

        /// <summary>Libellé d'une catégorie fiscale ("TLB1 Biens (emporter, livraison)").</summary>
        public static string Label(string category)
        {
            switch (category)
            {
                case Services: return "TPS1 Services (sur place)";
                case NotTaxable: return "TNT1 Non taxable";
                case Margin: return "TMA1 Marge";
                default: return "TLB1 Biens (emporter, livraison)";
            }
        }
    }

    /// <summary>Ligne du tableau d'analyse des ventes de l'e-caisse.</summary>
    [System.Runtime.Serialization.DataContract]
    public class ZSalesRow
    {
        /// <summary>Catégorie fiscale (<see cref="ZFiscalCategories"/>).</summary>
        [System.Runtime.Serialization.DataMember]
        public string Category { get; set; }

        /// <summary>Taux de TVA en pourcentage (ex. 10,00).</summary>
        [System.Runtime.Serialization.DataMember]
        public double Rate { get; set; }

        /// <summary>Libellé de la ligne.</summary>
        [System.Runtime.Serialization.DataMember]
        public string Label { get; set; }

        /// <summary>Montant TTC.</summary>
        [System.Runtime.Serialization.DataMember]
        public decimal Ttc { get; set; }

        /// <summary>Date de vente, si renseignée.</summary>
        [System.Runtime.Serialization.DataMember]
        public DateTime? Date { get; set; }
    }

    /// <summary>Ligne du tableau des ventes professionnelles de l'e-caisse.</summary>
    [System.Runtime.Serialization.DataContract]
    public class ZInvoicedSaleRow
    {
        /// <summary>Référence de la facture ou de l'avoir, telle que saisie.</summary>
        [System.Runtime.Serialization.DataMember]
        public string Reference { get; set; }

        /// <summary>Libellé de la ligne.</summary>
        [System.Runtime.Serialization.DataMember]
        public string Label { get; set; }

        /// <summary>Vente en attente de facturation (ligne « à facturer »).</summary>
        [System.Runtime.Serialization.DataMember]
        public bool ToInvoice { get; set; }

        /// <summary>Taux de TVA en pourcentage (ex. 20,00).</summary>
        [System.Runtime.Serialization.DataMember]
        public double Rate { get; set; }

        /// <summary>Montant TTC.</summary>
        [System.Runtime.Serialization.DataMember]
        public decimal Ttc { get; set; }

        /// <summary>True pour les prestations, false pour les ventes de biens.</summary>
        [System.Runtime.Serialization.DataMember]
        public bool IsService { get; set; }
    }

    /// <summary>
    /// Ligne du tableau "Ventes non encaissées" du e-rapport : solde des tickets
    /// regroupés par type et libellé.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class ZNotCollectedRow
    {
        /// <summary>
        /// Other is zero, which is also the default of an unset kind, so tickets with no kind land
        /// in this group.
        /// </summary>
        public const int Other = 0;

        public const int ToInvoice = 1;

        public const int InvoiceUnpaid = 2;

        /// <summary>Type de ligne.</summary>
        [System.Runtime.Serialization.DataMember] public int Kind { get; set; }

        /// <summary>Libellé de la ligne.</summary>
        [System.Runtime.Serialization.DataMember] public string Label { get; set; }

        /// <summary>Montant arrondi (2 décimales, demi au plus loin de zéro).</summary>
        [System.Runtime.Serialization.DataMember] public decimal Amount { get; set; }
    }

    /// <summary>Ticket arrêté pour la section <see cref="ZNotCollectedRow"/> : type,
    /// libellé, montant dû et montant déjà encaissé.</summary>
    public class ZTicketBalance
    {
        public int Kind { get; set; }
        public string Label { get; set; }
        public decimal Due { get; set; }
        public decimal Paid { get; set; }
    }
}
