using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Brimera.Objects
{
    /// <summary>
    /// The payment type codes the program knows by name (cash "ESP", customer account "CL",
    /// "A FACTURER", advances, delivery platforms...), with their label and how accounting and
    /// the reports treat them. A code that is not listed here is shown as is and counts as an
    /// ordinary means of payment.
    /// </summary>
    public partial class PaymentType
    {
        /// <summary>Fixed ids of the built-in types the till never offers as a means (cash, account, loss, excess, cancel).</summary>
        public static readonly Guid ESP_Id = new Guid("9a7e0000-0000-4000-8000-000000000001");
        public static readonly Guid CL_Id = new Guid("9a7e0000-0000-4000-8000-000000000002");
        public static readonly Guid A_FACTURER_Id = new Guid("9a7e0000-0000-4000-8000-000000000003");
        public static readonly Guid AJUST_CL_Id = new Guid("9a7e0000-0000-4000-8000-000000000004");
        public static readonly Guid PER_Id = new Guid("9a7e0000-0000-4000-8000-000000000005");
        public static readonly Guid EXCD_Id = new Guid("9a7e0000-0000-4000-8000-000000000006");
        public static readonly Guid AN_Id = new Guid("9a7e0000-0000-4000-8000-000000000007");
        /// <summary>Cash taken by the cash automate ("ESP AUTO"): it opens no drawer.</summary>
        public static readonly Guid ESP_AUTO_Id = new Guid("9a7e0000-0000-4000-8000-000000000008");

        private sealed record Known(string Code, string Label, EPaymentAccountingType Accounting, bool IsAccount = false, bool IsSpecial = false, bool AutoDebit = false);

        private static readonly Known[] S_Known =
        {
            new("ESP", "Espèce", EPaymentAccountingType.Treasury),
            new("CB", "Carte bancaire", EPaymentAccountingType.Treasury, AutoDebit: true),
            new("CHQ", "Chèque", EPaymentAccountingType.Treasury, AutoDebit: true),
            new("VIR", "Virement", EPaymentAccountingType.Treasury),
            new("TR", "Titre restaurant", EPaymentAccountingType.Receivable),
            new("CL", "Compte client", EPaymentAccountingType.Receivable, IsAccount: true, IsSpecial: true),
            new("A FACTURER", "A facturer", EPaymentAccountingType.Receivable, IsAccount: true, IsSpecial: true),
            new("AJUST CL", "Ajustement compte client", EPaymentAccountingType.Receivable, IsAccount: true, IsSpecial: true),
            new("AVANCE", "Avance", EPaymentAccountingType.Debt, IsSpecial: true),
            new("CARTE KDO", "Carte cadeau", EPaymentAccountingType.Debt),
            new("POURBOIRE", "Pourboire", EPaymentAccountingType.OffRevenue),
            new("PER", "Perte", EPaymentAccountingType.Technical),
            new("EXCD", "Excédent", EPaymentAccountingType.Technical),
            new("PAYDESK", "Paydesk", EPaymentAccountingType.ThirdParty),
            new("UBER EATS", "Uber Eats", EPaymentAccountingType.ThirdParty),
            new("DELIVEROO", "Deliveroo", EPaymentAccountingType.ThirdParty),
            new("WEB", "Web", EPaymentAccountingType.ThirdParty),
            new("SUNDAY", "Sunday", EPaymentAccountingType.ThirdParty),
            new("TF HOTEL", "Transfert hôtel", EPaymentAccountingType.ThirdParty),
        };

        /// <summary>"A FACTURER": the order is billed later.</summary>
        public bool IsBillLaterType => string.Equals(Type, "A FACTURER", StringComparison.OrdinalIgnoreCase);

        /// <summary>A gift card or an advance: a debt of the shop rather than a regular means of payment.</summary>
        public bool IsNonRegularPaymentType => Find(Type)?.Accounting == EPaymentAccountingType.Debt;

        private static Known Find(string code) => S_Known.FirstOrDefault(k => string.Equals(k.Code, code, StringComparison.OrdinalIgnoreCase));

        /// <summary>Customer-account codes, merged into one line in payment reports.</summary>
        public static readonly string[] CLPaymentTypes = S_Known.Where(k => k.IsAccount).Select(k => k.Code).ToArray();

        /// <summary>Account and advance operations: treasury movements, not takings of the day.</summary>
        public static readonly string[] SpecialPaymentTypes = S_Known.Where(k => k.IsSpecial).Select(k => k.Code).ToArray();

        public static IEnumerable<string> SpecialPaymentTypeLabels => SpecialPaymentTypes.Select(GetPaymentTypeLabel);

        /// <summary>Label of a code; an unknown code is its own label.</summary>
        public static string GetPaymentTypeLabel(string code) => Find(code)?.Label ?? code;

        /// <summary>The mark a type leaves in a ticket's payment details: its code.</summary>
        public static string GetSymbol(string code) => code;

        /// <summary>True for a code or label of the customer account.</summary>
        public static bool IsAccountType(string type) => S_Known.Any(k => k.IsAccount && (string.Equals(k.Code, type, StringComparison.OrdinalIgnoreCase) || k.Label == type));

        public static EPaymentAccountingType GetAccountingType(string code) => Find(code)?.Accounting ?? EPaymentAccountingType.Treasury;

        /// <summary>Cash, counted by hand ("ESP") or by the cash automate ("ESP AUTO"): the cash book's cash line.</summary>
        public static bool IsESPInCashBook(string code) => string.Equals(code, "ESP", StringComparison.OrdinalIgnoreCase) || string.Equals(code, "ESP AUTO", StringComparison.OrdinalIgnoreCase);

        /// <summary>Cash, by hand or by the cash automate (see IsESPInCashBook).</summary>
        public static bool IsCashType(string code) => IsESPInCashBook(code);

        /// <summary>Card codes whose amount the till can send to the payment terminal (TPE).</summary>
        public static bool IsTPEType(string code) => code == "CB" || code == "CB AUTO" || code == "CB BORNE" || code == "CB CLESS" || code == "CB CRT" || code == "AMEX";

        /// <summary>Means whose counted amount goes to the bank as a deposit when the drawer is closed.</summary>
        public static bool AutoDebitInCashBook(string code) => Find(code)?.AutoDebit ?? false;

        /// <summary>
        /// The known label written another way (without accents, in the plural: "Especes" for
        /// "Espèce"), or null when none matches.
        /// </summary>
        public static string GetAlternativeLabel(string label)
        {
            if (string.IsNullOrWhiteSpace(label))
                return null;
            string key = Plain(label);
            return S_Known.Select(k => k.Label).FirstOrDefault(l => Plain(l) == key || Plain(l) + "S" == key);
        }

        private static string Plain(string text)
        {
            var sb = new StringBuilder();
            foreach (char c in text.Trim().Normalize(NormalizationForm.FormD))
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    sb.Append(char.ToUpperInvariant(c));
            return sb.ToString();
        }
    }
}
