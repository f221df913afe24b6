using System;
using System.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// The currencies the program knows (ISO 4217: alphabetic and numeric codes, digits after
    /// the decimal point), and the French franc's fixed rate to the euro for old price labels.
    /// </summary>
    public class BrimeraCurrency
    {
        public const string EUR_CurrencyCode = "EUR";
        public const string FRF_CurrencyCode = "FRF";

        public static readonly BrimeraCurrency EURCurrency = new BrimeraCurrency(EUR_CurrencyCode, "978", 2, 1m);
        /// <summary>1 euro = 6.55957 francs, the rate fixed in 1999.</summary>
        public static readonly BrimeraCurrency FRFCurrency = new BrimeraCurrency(FRF_CurrencyCode, "250", 2, 6.55957m);

        private static readonly BrimeraCurrency[] S_Currencies =
        {
            EURCurrency,
            new BrimeraCurrency("USD", "840", 2, 0m),
            new BrimeraCurrency("GBP", "826", 2, 0m),
            new BrimeraCurrency("CHF", "756", 2, 0m),
            new BrimeraCurrency("CAD", "124", 2, 0m),
            new BrimeraCurrency("MAD", "504", 2, 0m),
            new BrimeraCurrency("XPF", "953", 0, 0m),
            new BrimeraCurrency("XOF", "952", 0, 0m),
            FRFCurrency,
        };

        public static readonly string[] CurrencyCodes = S_Currencies.Select(c => c.Code).ToArray();

        private BrimeraCurrency(string code, string numericCode, int minorUnits, decimal ratioToEuro)
        {
            Code = code;
            NumericCode = numericCode;
            MinorUnits = minorUnits;
            RatioToEuro = ratioToEuro;
        }

        public string Code { get; }
        public string NumericCode { get; }
        public int MinorUnits { get; }
        /// <summary>Units of this currency for one euro, where fixed; 0 otherwise.</summary>
        public decimal RatioToEuro { get; }

        private static BrimeraCurrency Find(string code) => S_Currencies.FirstOrDefault(c => string.Equals(c.Code, code, StringComparison.OrdinalIgnoreCase));

        /// <summary>Digits after the decimal point; -1 for an unknown currency.</summary>
        public static int IsoMinorUnits(string code) => Find(code)?.MinorUnits ?? -1;

        /// <summary>ISO numeric code, or null for an unknown currency.</summary>
        public static string IsoNumericCode(string code) => Find(code)?.NumericCode;
    }
}
