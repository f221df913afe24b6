/*
 * Parses a meal voucher barcode using the positions and lengths configured in PaymentTypeOptions,
 * and reports failures in a result object instead of throwing. Parse first checks for a repeat
 * scan, then the barcode length and whether the value, year and provider fields fit inside it. It
 * then reads the value in cents and the vintage digits, and refuses tickets from an earlier year
 * once the configured limit day is reached. A valid result carries the face value in currency
 * units and the raw provider text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    public class TicketRestoBarCodeResult
    {
        public bool IsValid { get; set; }
        public string Refusal { get; set; }
        public bool IsAlreadyScanned { get; set; }
        public decimal Value { get; set; }
        public string Provider { get; set; }
    }

    public static class TicketRestoBarCode
    {
        // Returns invalid result when the code doesn't fit the TR scheme (random barcode).
        // Returns invalid result with Refusal message on obsolete/unknown ticket.
        // Returns invalid result with IsAlreadyScanned == true when the code is already in alreadyScannedBarCodes.
        public static TicketRestoBarCodeResult Parse(string barCode, PaymentTypeOptions options, DateTime now, IEnumerable<string> alreadyScannedBarCodes)
        {
            // This runs before the null and length checks, so any code already in the list is
            // reported as a repeat even if it would fail parsing; such a result also has IsValid
            // false.
            if (alreadyScannedBarCodes != null && alreadyScannedBarCodes.Any(scanned => scanned == barCode))
            {
                var alreadyScanned = Refuse($"LE TICKET A DEJA ETE SCANNE.\n{barCode}");
                alreadyScanned.IsAlreadyScanned = true;
                return alreadyScanned;
            }
            if (string.IsNullOrEmpty(barCode) || options == null
                || barCode.Length != options.TR_BarcodeLength
                || !FitsIn(barCode, options.TR_BarcodeValueStart, options.TR_BarcodeValueLength)
                || !FitsIn(barCode, options.TR_BarcodeYearStart, options.TR_BarcodeYearLength)
                || !FitsIn(barCode, options.TR_BarcodeProviderStart, options.TR_BarcodeProviderLength))
            {
                return Refuse($"CODE NON RECONNU :\n{barCode}");
            }
            var valueText = barCode.Substring(options.TR_BarcodeValueStart, options.TR_BarcodeValueLength);
            // Both tests are needed: char.IsDigit rejects signs and spaces that int.TryParse would
            // accept, and TryParse rejects digit strings too large for an int. For example, "0850"
            // gives 850 cents.
            if (!valueText.All(char.IsDigit) || !int.TryParse(valueText, out var valueInCents))
            {
                return Refuse($"VALEUR TICKET NON RECONNU : {valueText}");
            }
            var yearText = barCode.Substring(options.TR_BarcodeYearStart, options.TR_BarcodeYearLength);
            if (!yearText.All(char.IsDigit) || !int.TryParse(yearText, out var millesime))
            {
                return Refuse($"MILLESIME NON RECONNU : {yearText}");
            }
            // Millesime is the low digits of the year, compared cyclically over a 10-year window.
            var yearDigits = now.Year.ToString();
            // The year field must be shorter than the current year's digit count, so with a
            // four-digit year its length is 1 to 3.
            if (options.TR_BarcodeYearLength <= 0 || options.TR_BarcodeYearLength >= yearDigits.Length)
            {
                return Refuse($"MILLESIME NON RECONNU : {yearText}");
            }
            var currentYearDigits = int.Parse(yearDigits.Substring(yearDigits.Length - options.TR_BarcodeYearLength, options.TR_BarcodeYearLength));
            // With one-digit years, a current value of 9 and a ticket value of 0 give a difference
            // of 9 > 1, so the ticket becomes 10 and counts as newer. A current value of 0 and a
            // ticket value of 9 give -9, so the current value becomes 10 and the ticket counts as
            // the previous year.
            if (currentYearDigits - millesime > 1)
            {
                millesime += 10;
            }
            else if (currentYearDigits - millesime < -1)
            {
                currentYearDigits += 10;
            }
            // A ticket from an earlier year is obsolete once the limit day is reached.
            if (millesime < currentYearDigits
                && (now.Month > options.TR_BarcodeLimitMonth || (now.Month == options.TR_BarcodeLimitMonth && now.Day >= options.TR_BarcodeLimitDay)))
            {
                // Refusal starts on the limit day itself: with limit day 1 of month 2, a
                // previous-year ticket passes through month 1 and fails from day 1 of month 2.
                return Refuse($"TICKET OBSOLETE : LIMITE {options.TR_BarcodeLimitDay:00}/{options.TR_BarcodeLimitMonth:00}");
            }
            // Value is cents divided by 100, so 850 gives 8.50; the provider field is taken as is,
            // without checks.
            return new TicketRestoBarCodeResult
            {
                IsValid = true,
                Value = Convert.ToDecimal(valueInCents) / 100m,
                Provider = barCode.Substring(options.TR_BarcodeProviderStart, options.TR_BarcodeProviderLength)
            };
        }

        private static bool FitsIn(string barCode, int start, int length)
        {
            return start >= 0 && length >= 0 && start + length <= barCode.Length;
        }

        private static TicketRestoBarCodeResult Refuse(string message)
        {
            return new TicketRestoBarCodeResult { IsValid = false, Refusal = message };
        }
    }
}
