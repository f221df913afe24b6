/*
 * Holds the fixed texts and codes for a check of an amount put on account against an allowed
 * limit. IsExceeded runs the check, RefusalMessage formats the refusal with its three amounts, and
 * ForceCode builds a code tied to one sales order.
 */
using System;
using System.Globalization;

namespace Brimera.Objects
{
    public static class AuthorizedOutstanding
    {
        public const string Code = "ENCOURS_AUTORISE";
        public const string Name = "ENCOURS AUTORISE";
        public const string ForceCodePrefix = "ENCOURS_FORCE ";
        public const string ForceName = "ENCOURS FORCE";
        public const char ForceSeparator = '|';
        public const string RefusalPrefix = Name + " DEPASSE";
        public const string AlertTitle = RefusalPrefix;
        public const string ManagerOnlyText = "SEUL UN GERANT PEUT FORCER LA MISE EN COMPTE.";
        public const string ForceQuestion = "FORCER LA MISE EN COMPTE ?";
        public const string ReasonTitle = "MOTIF DU FORCAGE";
        public const string ReasonRequired = "MOTIF OBLIGATOIRE";
        public const string ForceRefused = "FORCAGE REFUSE";

        /// <summary>
        /// A null limit means no limit. The test is strict: with limit 100 and 80 to bill, a 20
        /// ticket passes and a 21 ticket is refused.
        /// </summary>
        public static bool IsExceeded(decimal? limit, decimal toBill, decimal ticket) { return limit.HasValue && toBill + ticket > limit.Value; }
        public static string ForceCode(Guid salesOrderId) { return ForceCodePrefix + salesOrderId.ToString("N"); }
        /// <summary>
        /// Invariant culture keeps a dot separator whatever the machine locale.
        /// </summary>
        public static string RefusalMessage(decimal limit, decimal toBill, decimal ticket) { return string.Format(CultureInfo.InvariantCulture, "{0} : PLAFOND {1:0.00}, A FACTURER {2:0.00}, TICKET {3:0.00}", RefusalPrefix, limit, toBill, ticket); }
    }
}
