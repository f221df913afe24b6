/*
 * Builds and prints the totals-control section of a Z report. Build turns a ZReconciliationInput
 * into ZReconciliationLine checks whose Left should match their Terms, then sets HasGap if any
 * check fails. NotEvaluated instead gives data that carries only a reason. The constructor stores
 * the data and fills the line items. Render prints each visible line in a layout chosen by its
 * flags, then a closing total of absolute gaps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimera.Common;

namespace Brimera.Objects.Services.Models
{
    /// <summary>
    /// CONTRÔLE DES TOTAUX : each control is an equation whose terms should add up to its total;
    /// a control that does not balance is flagged with its gap, and the gaps are totalled at the end.
    /// </summary>
    public class ZReconciliationReportModel : ZSectionModelBase
    {
        public const string SectionTitle = "CONTRÔLE DES TOTAUX";

        /// <summary>
        /// EReportingName names the cash-down line, while CategoryName and EncoursName name hidden
        /// lines that print only when out of balance.
        /// </summary>
        public const string EReportingName = "E-reporting encaissé";
        public const string EncoursName = "Reste à encaisser";
        public const string CategoryName = "Encaissé par catégorie";

        public const string OpenServiceExcludedNote = "service en cours non compris";

        /// <summary>
        /// Status printed beside each line name; Gap also labels the closing total.
        /// </summary>
        public const string Ok = "OK";
        public const string Gap = "ÉCART";

        public ZReconciliationReportModel() { }

        /// <summary>
        /// A null argument becomes an empty ZReconciliationData. Title and Data are assigned before
        /// FillLineItems so the items are built from them.
        /// </summary>
        public ZReconciliationReportModel(ZReconciliationData data)
        {
            Title = SectionTitle;
            Data = data ?? new ZReconciliationData();
            FillLineItems();
        }

        public ZReconciliationData Data { get; private set; }

        /// <summary>
        /// True when a not-evaluated reason is set, any line fails, or any line has a non-zero
        /// total or term; all-zero balanced lines count as no data.
        /// </summary>
        public override bool HasData => !String.IsNullOrEmpty(Data.NotEvaluatedReason) || Data.HasGap || Data.Lines.Any(l => l.Left != 0 || l.Terms.Any(t => t != 0) || !l.IsOk);

        #region Data

        /// <summary>
        /// A report that could not be evaluated carries only its reason, printed instead of the controls.
        /// </summary>
        public static ZReconciliationData NotEvaluated(string reason)
        {
            return new ZReconciliationData { NotEvaluatedReason = reason };
        }

        /// <summary>
        /// Null input counts as empty. Lines are appended in a fixed order that is also their print
        /// order: sales, Z revenue, cash down, professionals' outstanding, negative categories,
        /// outstanding gaps. HasGap is set last over all of them.
        /// </summary>
        public static ZReconciliationData Build(ZReconciliationInput input)
        {
            input = input ?? new ZReconciliationInput();
            var data = new ZReconciliationData();

            /* Ventes = e-reporting (10.3) + acomptes facturés + factures émises + ventes à facturer.
               The amount to invoice is taken out of the B2B figure so it is not counted twice. */
            var salesTerms = new List<String> { "ventes e-reporting (10.3)" };
            // Example: B2C 100, no deposits, B2B 50 of which 20 to invoice gives terms 100, 30 and
            // 20, so a total of 150 balances. The deposit term appears only when non-zero.
            var salesAmounts = new List<decimal> { input.SalesB2C };
            if (input.DepositsReceived != 0)
            {
                salesTerms.Add("acomptes facturés");
                salesAmounts.Add(input.DepositsReceived);
            }
            salesTerms.AddRange(new[] { "factures émises", "ventes à facturer" });
            salesAmounts.AddRange(new[] { input.SalesB2B - input.SalesToInvoice, input.SalesToInvoice });
            data.Lines.Add(Equation(input.IsPeriod ? "Ventes" : "Ventes du jour", input.TotalSales, salesTerms.ToArray(), salesAmounts.ToArray()));

            // Added only when a Z revenue is supplied, with the total sales as its single term.
            if (input.ZRevenue != null)
                data.Lines.Add(Equation("CA du Z", input.ZRevenue.Value, new[] { input.IsPeriod ? "total des ventes" : "total des ventes du jour" }, input.TotalSales));

            var dayCashTerms = new List<String> { "argent reçu" };
            var dayCashAmounts = new List<decimal> { input.TotalCollected };
            // Amounts taken out of money received are negated and the last three added; zero terms
            // are dropped so they neither print nor count. With invoice payments of 80, of which
            // 30 are deposit invoices, the terms are -50 and -30.
            foreach (var term in new[]
            {
                Tuple.Create("règlements de factures", -(input.InvoicePayments - input.DepositInvoicePayments)),
                Tuple.Create("factures d'acompte", -input.DepositInvoicePayments),
                Tuple.Create("pourboires", -input.Tips),
                Tuple.Create("cartes cadeaux vendues", -input.GiftCardSales),
                Tuple.Create("hors CA", -input.OffSales),
                Tuple.Create("excédents de paiement", -input.Excess),
                Tuple.Create("avoirs rendus", -input.VoucherIssued),
                Tuple.Create("dépôts sur compte", -input.AccountDeposits),
                Tuple.Create("avances reçues (TVA à la vente finale)", -input.AdvancesReceived),
                Tuple.Create("règlements de tickets déjà déclarés", -input.SettlementsAlreadyDeclared),
                Tuple.Create("cartes cadeaux et avoirs utilisés", input.VoucherUsed),
                Tuple.Create("mises en compte", input.AccountPostings),
                Tuple.Create("avance du compte employée", input.AccountAdvanceUsed)
            })
            {
                if (term.Item2 != 0) { dayCashTerms.Add(term.Item1); dayCashAmounts.Add(term.Item2); }
            }
            // The line is built with services plus goods as its total and IsCashDown set, which
            // picks the Render layout that also prints Services and Goods.
            var goods = input.CollectedGoods + input.CollectedGoodsAdvances;
            var cashDown = Equation(EReportingName, input.CollectedServices + goods, dayCashTerms.ToArray(), dayCashAmounts.ToArray());
            cashDown.IsCashDown = true;
            cashDown.Services = input.CollectedServices;
            cashDown.Goods = goods;
            // The line is kept only when services plus goods is non-zero, whatever its terms hold.
            if (input.CollectedServices + goods != 0)
                data.Lines.Add(cashDown);

            // The outstanding rows are built again below for each check; only professional lines
            // feed this one.
            var professionals = ZOutstandingReportModel.Build(input.OutstandingRows).Lines.Where(l => l.IsProfessional).ToList();
            if (professionals.Count > 0 || input.ProfessionalsExpected != 0)
            {
                // Roll-forward check: opening + sales - payments should equal the outstanding
                // closing. For example, 200 + 50 - 80 = 170 against a closing of 160 gives a
                // difference of -10 and fails.
                if (input.ProfessionalsDetailed)
                {
                    var outstandingClosing = professionals.Sum(l => l.Closing);
                    var rolledForwardFrom = input.ProfessionalsOpening + input.ProfessionalsSales - input.ProfessionalsPayments;
                    // Payments stay positive in Terms and are subtracted in IsOk, Difference and
                    // Render, so this line cannot go through Equation, which adds all terms.
                    data.Lines.Add(new ZReconciliationLine
                    {
                        Name = "Encours clients professionnels",
                        Left = outstandingClosing,
                        Terms = new List<decimal> { input.ProfessionalsOpening, input.ProfessionalsSales, input.ProfessionalsPayments },
                        TermLabels = new List<String> { "début (fin du Z précédent)", "ventes à facturer ou facturées", "règlements" },
                        IsRollForward = true,
                        IsOk = outstandingClosing == rolledForwardFrom,
                        Difference = outstandingClosing - rolledForwardFrom
                    });
                }
                else
                    data.Lines.Add(Equation("Encours clients professionnels", professionals.Sum(l => l.Closing), new[] { "début + ventes - règlements" }, input.ProfessionalsExpected));
            }

            /* A category whose closing plus advances is negative was collected without a sale or
               a deposit: it is reported as a hidden gap line. */
            var negativePositions = ZOutstandingReportModel.Build(input.OutstandingRows).Lines
                .Where(l => !l.IsProfessional && l.Closing + l.Advances < 0);
            // Each such category becomes a failing hidden line whose Difference is the negative
            // sum, while its note shows the opposite. For example, closing -40 plus advances 10
            // gives -30 and a note of 30,00.
            foreach (var position in negativePositions)
            {
                data.Lines.Add(new ZReconciliationLine
                {
                    Name = CategoryName,
                    Note = position.Label + " : encaissé sans vente ni acompte, " + ZSectionFormat.Money(-(position.Closing + position.Advances)),
                    IsOk = false,
                    IsHidden = true,
                    Difference = position.Closing + position.Advances
                });
            }

            /* Not an equality to settle but two figures that should agree: printed only when
               they diverge, hidden from the OK lines. */
            var gapPositions = ZOutstandingReportModel.Build(input.OutstandingRows).Lines.Where(l => l.HasGap);
            // Each outstanding line with a gap gives a failing hidden line comparing the control
            // closing (Left) with the closing (its one term).
            foreach (var position in gapPositions)
            {
                data.Lines.Add(new ZReconciliationLine
                {
                    Name = EncoursName,
                    Note = position.Label,
                    Left = position.ClosingControl.Value,
                    Terms = new List<decimal> { position.Closing },
                    IsOk = false,
                    IsHidden = true,
                    Difference = position.ClosingControl.Value - position.Closing
                });
            }

            // Hidden lines count too, so a hidden gap still marks the report.
            data.HasGap = data.Lines.Any(l => !l.IsOk);
            return data;
        }

        /// <summary>
        /// Difference is left minus the sum of terms, and a line is OK only when it is exactly
        /// zero. TermLabels may be shorter than terms, in which case Render falls back to a
        /// numbered label.
        /// </summary>
        static ZReconciliationLine Equation(String name, decimal left, String[] termLabels, params decimal[] terms)
        {
            var sum = terms.Sum();
            return new ZReconciliationLine
            {
                Name = name,
                Left = left,
                Terms = terms.ToList(),
                TermLabels = termLabels.ToList(),
                IsOk = left - sum == 0,
                Difference = left - sum
            };
        }
        #endregion

        #region Render

        /// <summary>
        /// The open-service note prints before the not-evaluated check. A not-evaluated report
        /// stops after its reason, with no closing total.
        /// </summary>
        protected override IEnumerable<ZLine> Render(Int32 width)
        {
            yield return ZLine.Title(Title);

            if (Data.OpenServiceExcluded)
                yield return ZLine.Note(OpenServiceExcludedNote);

            if (!String.IsNullOrEmpty(Data.NotEvaluatedReason))
            {
                yield return ZLine.Note("Non évalué : " + Data.NotEvaluatedReason);
                yield break;
            }

            // Hidden lines print only when they fail; Build always makes them failing.
            foreach (var line in Data.Lines.Where(l => !l.IsHidden || !l.IsOk))
            {
                var status = line.IsOk ? Ok : Gap;
                yield return ZLine.Blank();
                yield return ZLine.Group(line.Name, status);

                // Only the note and the gap are printed, even when a hidden line carries Left and
                // Terms.
                if (line.IsHidden)
                {
                    yield return ZLine.Note(line.Note);
                    yield return ZLine.Row("écart", ZSectionFormat.Money(line.Difference));
                }
                else if (line.IsRollForward)
                {
                    // Expects exactly three terms in opening, sales, payments order. The computed
                    // end always prints; the outstanding closing and the gap print only on a
                    // mismatch.
                    yield return ZLine.Row(line.TermLabels[0], ZSectionFormat.Money(line.Terms[0]));
                    yield return ZLine.Row("+ " + line.TermLabels[1], ZSectionFormat.Money(line.Terms[1]));
                    yield return ZLine.Row("- " + line.TermLabels[2], ZSectionFormat.Money(line.Terms[2]));
                    yield return ZLine.Row("= fin", ZSectionFormat.Money(line.Terms[0] + line.Terms[1] - line.Terms[2]));
                    if (!line.IsOk)
                    {
                        yield return ZLine.Row("fin des encours (N5)", ZSectionFormat.Money(line.Left));
                        yield return ZLine.Row("écart", ZSectionFormat.Money(line.Difference));
                    }
                }
                else if (line.IsCashDown)
                {
                    // The terms one under the other with their sign and their sum, then the
                    // e-reporting amount and its split into services and goods.
                    yield return ZLine.Row(line.TermLabels[0], ZSectionFormat.Money(line.Terms[0]));
                    // After the first term, each term's sign comes from its value and its absolute
                    // value is printed. The sum is then shown above the e-reporting amount it is
                    // checked against.
                    for (var i = 1; i < line.Terms.Count; i++)
                        yield return ZLine.Row((line.Terms[i] < 0 ? "- " : "+ ") + line.TermLabels[i],
                            ZSectionFormat.Money(Math.Abs(line.Terms[i])));
                    yield return ZLine.Row("= à déclarer", ZSectionFormat.Money(line.Terms.Sum()));
                    yield return ZLine.Row("e-reporting (services + biens)", ZSectionFormat.Money(line.Left));
                    yield return ZLine.Row("services", ZSectionFormat.Money(line.Services), 2);
                    yield return ZLine.Row("biens", ZSectionFormat.Money(line.Goods), 2);
                    if (!line.IsOk)
                        yield return ZLine.Row("écart", ZSectionFormat.Money(line.Difference));
                }
                else
                {
                    /* The total, then each term with its sign: the first after "=", the others
                       as "+" or "-" with their absolute value. */
                    yield return ZLine.Row("Total", ZSectionFormat.Money(line.Left));
                    // A missing label falls back to "terme n", counting from 1.
                    for (var i = 0; i < line.Terms.Count; i++)
                        yield return ZLine.Row((i == 0 ? "= " : line.Terms[i] < 0 ? "- " : "+ ")
                            + (i < line.TermLabels.Count ? line.TermLabels[i] : "terme " + (i + 1)),
                            ZSectionFormat.Money(i > 0 ? Math.Abs(line.Terms[i]) : line.Terms[i]),
                            2);
                    if (!line.IsOk)
                        yield return ZLine.Row("écart", ZSectionFormat.Money(line.Difference));
                }
            }

            yield return ZLine.Blank();
            // Adds the absolute difference of every line, hidden or not, so opposite gaps don't
            // cancel. For example, differences of -10 and 5 total 15,00.
            yield return ZLine.Total(Gap, ZSectionFormat.Money(Data.Lines.Sum(l => Math.Abs(l.Difference))));
        }
        #endregion
    }
}
