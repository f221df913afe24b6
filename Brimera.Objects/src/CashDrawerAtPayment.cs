using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    // Décision d'ouverture du tiroir au moment d'un règlement
    public static class CashDrawerAtPayment
    {
        // Le tiroir s'ouvre si un paiement non annulé de l'addition est d'un mode qui ouvre le tiroir ;
        // dernier paiement par automate d'encaissement -> toujours fermé.
        public static bool ShouldOpen(IEnumerable<SalesOrderPayment> payments, Func<string, bool> typeOpensDrawer)
        {
            // The list order matters, because the last payment is treated as the current one.
            var list = (payments ?? Enumerable.Empty<SalesOrderPayment>()).ToList();
            var current = list.LastOrDefault();
            // No payments, or a current payment made through the cash automate, never opens the
            // drawer. This check applies even if earlier payments would open it.
            if (current == null || current.AdditionalInfo == SalesOrderPayment.OperationTypeCashAutomate)
            {
                return false;
            }
            // Every payment on the bill counts, not only the last one. Cancelled payments are
            // skipped.
            return list.Any(p => !p.IsCancelled && typeOpensDrawer(p.Type));
        }
    }
}
