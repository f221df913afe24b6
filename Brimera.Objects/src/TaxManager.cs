/*
 * Accumulates tax-included amounts per tax rate into TaxLine objects kept in a SortedDictionary
 * ordered by ascending rate. Add merges amounts of the same rate and recomputes that line. The
 * totals can be read per rate or overall, and CompressToTargetAllTaxesIncluded rescales every line
 * to reach a target total in cents.
 */
using Brimera.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    public class TaxManager
    {
        SortedDictionary<double, TaxLine> _TaxLines = new SortedDictionary<double, TaxLine>(); // TaxRate / TaxLine

        public TaxManager() { }

        /// <summary>
        /// Rates are matched by exact double equality, so amounts for the same rate must carry
        /// identical keys; Add(0.2, 6) twice yields one line of 12, with 10 excluding tax and 2 of
        /// tax.
        /// </summary>
        public TaxLine Add(double taxRate, decimal allTaxesIncluded)
        {
            if (!_TaxLines.ContainsKey(taxRate))
                _TaxLines.Add(taxRate, new TaxLine { TaxRate = taxRate });
            var taxLine = _TaxLines[taxRate];
            taxLine.AllTaxesIncluded += allTaxesIncluded; // On recompose les allTaxesIncluded fractionnes
            taxLine.RefreshValuesFromAllTaxesIncluded();
            return taxLine;
        }

        public IDictionary<double, decimal> AllTaxesIncludedByRate()
        {
            var result = new SortedDictionary<double, decimal>();
            foreach (var kv in _TaxLines)
            {
                result[kv.Key] = kv.Value.AllTaxesIncluded;
            }
            return result;
        }

        public decimal AllTaxesIncluded
        {
            get
            {
                decimal result = 0;
                foreach (var taxLine in _TaxLines.Values)
                {
                    result += taxLine.AllTaxesIncluded;
                }
                return result;
            }
        }

        /// <summary>
        /// The current total must not be zero, because decimal division by zero throws
        /// DivideByZeroException. Three lines of 10 scaled to a target of 20 each become 6.67,
        /// totalling 20.01; the -0.01 difference goes to the first line, which has the lowest rate,
        /// and that line becomes 6.66.
        /// </summary>
        public void CompressToTargetAllTaxesIncluded(decimal targetAllTaxesIncluded)
        {
            decimal oldAllTaxesIncluded = AllTaxesIncluded;
            decimal factor = targetAllTaxesIncluded / oldAllTaxesIncluded;
            foreach (var taxLine in _TaxLines.Values)
            {
                taxLine.AllTaxesIncluded = Math.Round(taxLine.AllTaxesIncluded * factor, 2, MidpointRounding.AwayFromZero);
                taxLine.RefreshValuesFromAllTaxesIncluded();
            }
            // Ajout de la difference sur la premiere ligne de taxe
            decimal diff = targetAllTaxesIncluded - AllTaxesIncluded;
            if (_TaxLines.Count > 0 && diff != 0)
            {
                var firstTaxLine = _TaxLines.Values.First();
                firstTaxLine.AllTaxesIncluded += diff;
                firstTaxLine.RefreshValuesFromAllTaxesIncluded();
            }
        }
    }
}
