using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// Regroupements des lignes d'encaissement par commande. Partagé par le
    /// serveur (GetCashFund — repli inventaire scindé) et le client CS
    /// (ucCashFund — champ d'inventaire global) : un seul endroit, un seul
    /// comportement.
    /// </summary>
    public static class CashInSalesOrderLineGrouping
    {
        /// <summary>
        /// Lignes cumulées par CreateUserLogin : total, quote-part fond de caisse,
        /// pourboire et majoration finale. Sert au repli inventaire scindé quand
        /// GetCashFund récupère un relevé support d'inventaire qui n'est pas le même
        /// que celui où les lignes d'encaissement ont été émises.
        /// </summary>
        public static IEnumerable<CashInSalesOrderLine> PerUser(IEnumerable<CashInSalesOrderLine> items)
        {
            // One summed line per CreateUserLogin, a null login forming its own group. The query
            // is deferred, so each enumeration regroups the source.
            return items
                .GroupBy(it => it.CreateUserLogin)
                .Select(grp => new CashInSalesOrderLine
                {
                    CreateUserLogin = grp.Key,
                    Value = grp.Sum(it => it.Value),
                    ValueCashIn = grp.Sum(it => it.ValueCashIn),
                    TipValue = grp.Sum(it => it.TipValue),
                    FinalExcessValue = grp.Sum(it => it.FinalExcessValue),
                })
                .OrderBy(it => it.PaymentType);
        }
    }
}
