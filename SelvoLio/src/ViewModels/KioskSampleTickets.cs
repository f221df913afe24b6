/*
 * Builds a fixed list of printer text items that forms two demo tickets from the same three sample
 * lines: a full sales receipt, a partial paper cut, then a pay-at-counter slip. Build runs both
 * iterator methods. Each of them calls Body for the shared item table and reads Total, so every
 * amount on both tickets comes from s_Lines. The layout relies on a 42-character line: Dashes, the
 * Body columns, the header pairs and Amount at its default width all add up to 42. Each ticket
 * opens and closes with the Notice line.
 */
using System.Collections.Generic;
using System.Linq;
using Brimera.ApplicationObjects;
using Brimera.Objects;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Tickets de démo : un ticket de caisse complet puis un ticket à régler en caisse,
    /// séparés par une coupe partielle. Chacun est encadré de la mention factice.
    /// </summary>
    internal static class KioskSampleTickets
    {
        private const string Notice = "TICKET FACTICE - SANS VALEUR";

        // (quantité, désignation, PU TTC, code TVA, taux)
        private static readonly (int Quantity, string Designation, decimal UnitExcludingTax, string Tax,
            decimal TaxRateValue)[] s_Lines =
        {
            (2, "Croissant", 1.20m, "A", 0.055m),
            (1, "Menu burger frites", 9.90m, "B", 0.10m),
            (1, "Eau minerale 50 cl", 1.50m, "A", 0.055m),
        };

        /// <summary>
        /// Sums quantity times unit price as stored, and the rest of the class treats that price as
        /// tax-included: 2 × 1.20 + 9.90 + 1.50 = 13.80.
        /// </summary>
        private static decimal Total => s_Lines.Sum(line => line.Quantity * line.UnitExcludingTax);

        private static string Currency => SystemConfig.CurrencySymbol;

        public static List<TextItem> Build()
        {
            var Items = new List<TextItem>();
            Items.AddRange(Receipt());
            // Partial cut that separates the two tickets.
            Items.Add(new TextItem { PartialCut = true });
            Items.AddRange(PayAtPos());
            return Items;
        }

        private static IEnumerable<TextItem> Receipt()
        {
            yield return Text(Notice, ETextAlignment.Center, EFontWeight.Bold);
            yield return new TextItem("VOTRE COMMERCE", ETextAlignment.Center, EFontSize.DoubleWidth);
            yield return Text("1 rue de l'Exemple", ETextAlignment.Center);
            yield return Text("75000 PARIS", ETextAlignment.Center);
            yield return Text(" ");
            // 22 + 20 columns make 42. The timestamp is taken when Build runs, because AddRange
            // enumerates the items straight away.
            yield return Text("PAR : BORNE".PadRight(22) + $"{System.DateTime.Now:dd/MM/yyyy HH:mm:ss}".PadLeft(20));
            yield return Text("TPV : BORNE".PadRight(22) + "No : 1-1-42".PadLeft(20));
            // "SP" padded to 20 plus 8 blank columns, so 28 characters at triple height.
            yield return Text("SP".PadRight(20) + string.Empty.PadLeft(8),
                fontSize: EFontSize.TripleHeight);
            foreach (TextItem Item in Body(withTaxCode: true)) yield return Item;
            yield return Dashes();
            yield return Amount("SOUS-TOTAL :", Total);
            // Each line is rounded to the cent before summing: 2.40 → 2.27, 9.90 → 9.00 and 1.50 →
            // 1.42, giving 12.69. The next line's tax total is what remains of 13.80, here 1.11.
            yield return Amount("TOTAL HT :", s_Lines.Sum(line => ExcludingTax(line.Quantity * line.UnitExcludingTax, line.TaxRateValue)));
            yield return Amount("TOTAL TVA :", s_Lines.Sum(line => line.Quantity * line.UnitExcludingTax
                - ExcludingTax(line.Quantity * line.UnitExcludingTax, line.TaxRateValue)));
            yield return Text(" ");
            // Right-aligned within 28 columns at quadruple height.
            yield return Text($"TOTAL TTC ({Currency}) : {Total:0.00}".PadLeft(28),
                fontSize: EFontSize.QuadrupleHeight);
            yield return Text(" ");
            // Groups by tax code and rate together, in order of first appearance. A holds the
            // croissants and the water (3.90 tax-included, 3.70 before tax, 0.20 tax). B holds the
            // menu (9.90, 9.00, 0.90).
            foreach (var Group in s_Lines.GroupBy(line => (line.Tax, line.TaxRateValue)))
            {
                decimal AllTaxesIncluded = Group.Sum(line => line.Quantity * line.UnitExcludingTax);
                decimal ExcludingTaxAmount = ExcludingTax(AllTaxesIncluded, Group.Key.TaxRateValue);
                // Récapitulatif par taux : libellé taux 10 + HT 8 + TVA 7 + TTC 8.
                yield return Text(string.Format("{0} : {1} HT {2} TVA {3} TTC",
                    $"{Group.Key.Tax} {Group.Key.TaxRateValue:P}".PadRight(10),
                    $"{ExcludingTaxAmount:0.00}".PadLeft(8),
                    $"{AllTaxesIncluded - ExcludingTaxAmount:0.00}".PadLeft(7),
                    $"{AllTaxesIncluded:0.00}".PadLeft(8)),
                    fontSize: EFontSize.DoubleHigh);
            }
            yield return Text(" ");
            // Règlement : un encaissement CB couvrant toute la vente.
            yield return Text("REGLEMENT :");
            // Fixed-width payment line: the method is left-aligned on 10, the count on 2, and the
            // unit and total amounts are each right-aligned on 8.
            yield return Text($"{"CB",-10} : {"1",2} X{Total,8:0.00} ={Total,8:0.00}");
            yield return Text(" ");
            yield return Text("MERCI DE VOTRE VISITE", ETextAlignment.Center);
            // The "3L" part comes from the number of sample lines.
            yield return Text($"Ticket VTE {s_Lines.Length}L 1P ABCD-EFGH-IJKL-MNOP-QRST",
                ETextAlignment.Center, fontSize: EFontSize.TripleWidth);
            yield return Text(Notice, ETextAlignment.Center, EFontWeight.Bold);
        }

        private static IEnumerable<TextItem> PayAtPos()
        {
            yield return Text(Notice, ETextAlignment.Center, EFontWeight.Bold);
            yield return new TextItem("#B-042", ETextAlignment.Center, EFontSize.QuadrupleWidthAndHeight,
                EFontWeight.Bold);
            yield return new TextItem("SUR PLACE", ETextAlignment.Center, EFontSize.DoubleWidth);
            foreach (TextItem Item in Body(withTaxCode: false)) yield return Item;
            yield return Dashes();
            yield return Amount("SOUS-TOTAL :", Total, valueSize: 10);
            yield return Text(" ");
            yield return Text($"NET A PAYER ({Currency}) : {Total:0.00}".PadLeft(28),
                fontSize: EFontSize.QuadrupleHeight);
            yield return Text(" ");
            yield return new TextItem("A REGLER EN CAISSE", ETextAlignment.Center,
                EFontSize.QuadrupleWidth, EFontWeight.Bold);
            yield return Text(" ");
            // Code 128 barcode of the order number printed at the top of this slip, followed by
            // the same text in plain characters.
            yield return new TextItem { PrintItemType = EPrintItemType.BARCODE_CODE128,
                Text = "B-042", TextAlignment = ETextAlignment.Center };
            yield return Text("B-042", ETextAlignment.Center);
            yield return Text(" ");
            yield return Text(Notice, ETextAlignment.Center, EFontWeight.Bold);
        }

        /// <summary>
        /// Corps de ticket sur 42 car. : « QTE DESIGNATION UNIT TOTAL T ».
        /// <paramref name="withTaxCode"/> ajoute la lettre de TVA en fin de ligne.
        /// </summary>
        private static IEnumerable<TextItem> Body(bool withTaxCode)
        {
            // Header and rows share the widths 5 + 18 + 6 + 8 + 1 plus four separating spaces, 42
            // in all. Without a tax code the last column is a space, so the width stays the same.
            yield return Dashes();
            yield return Text($"{"QTE",5} {"DESIGNATION",-18} {"UNIT",6} {"TOTAL",8} {(withTaxCode ? "T" : " ")}");
            yield return Dashes();
            // Alignment pads but never truncates, so a designation longer than 18 characters
            // pushes the later columns right. The longest sample designation is exactly 18.
            foreach ((int Quantity, string Designation, decimal Unit, string Tax, _) in s_Lines)
                yield return Text($"{Quantity,5} {Designation,-18} {Unit,6:0.00} {Quantity * Unit,8:0.00} {(withTaxCode ? Tax : " ")}");
        }

        /// <summary>Montant HT d'un montant TTC, arrondi au centime.</summary>
        private static decimal ExcludingTax(decimal allTaxesIncluded, decimal taxRate)
            => decimal.Round(allTaxesIncluded / (1 + taxRate), 2);

        /// <summary>
        /// Label right-aligned on 30 plus the value on valueSize: 42 by default, 40 for the
        /// pay-at-counter subtotal.
        /// </summary>
        private static TextItem Amount(string label, decimal value, int valueSize = 12)
            => Text(label.PadLeft(30) + $"{value:0.00}".PadLeft(valueSize));

        private static TextItem Dashes() => Text(new string('-', 42));

        private static TextItem Text(string text, ETextAlignment alignment = ETextAlignment.Left,
            EFontWeight fontWeight = EFontWeight.Normal, EFontSize fontSize = EFontSize.Normal)
            => new TextItem(text, alignment, fontSize, fontWeight);
    }
}
