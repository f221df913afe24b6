using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// Règles de décision partagées par tous les clients (POS, sous-caisse, CashFund) quant
    /// aux gestes de caisse usuels : apport, prélèvement, ouverture, correction de fond
    /// d'ouverture. Ces méthodes sont statiques et sans effet de bord (elles ne mutent ni le
    /// fond ni ses items) : chaque écran applique séparément son workflow d'affichage
    /// (MessageBox, dialogue, état). Centraliser la décision ici garantit que les
    /// refus(messages et seuils) sont identiques partout.
    /// </summary>
    public static class CashFundGestures
    {
        /// <summary>
        /// Délai maximal (en jours) d'une recherche dans l'historique des encaissements —
        /// garde-fou anti-charge au niveau du contrôleur.
        /// </summary>
        public const int MaxWithdrawalsDays = 366;

        /// <summary>Messages métier partagés : contrôle sans dépendance UI.</summary>
        public const string NotOpened = "LE FOND DE CAISSE N'EST PAS OUVERT";
        /// <summary>
        /// Returned when the items of a movement add up to exactly zero.
        /// </summary>
        public const string Zero = "NE PEUT PAS ETRE ZERO";
        /// <summary>
        /// Only the cash ("ESP") balance is guarded; other means are not checked against their
        /// totals.
        /// </summary>
        public const string NegativeCash = "SORTIE REFUSEE : LE SOLDE DES ESPECES SERAIT NEGATIF";

        /// <summary>
        /// Apport (vente, fonds de caisse, remboursement...) : le fond doit avoir été
        /// initialisé. Le contrôle global du solde espèces à la clôture relève de l'inventaire,
        /// pas de chaque geste.
        /// </summary>
        public static string CheckContribution(CashFund fund)
        {
            // A fund counts as initialised once it carries at least one total line; IsOpened is
            // not looked at for a contribution.
            if (fund != null && fund.TotalItems != null && fund.TotalItems.Count > 0)
            {
                return null;
            }
            return "INITIALISER LE FOND DE CAISSE AVANT D'APPORTER DES FONDS";
        }

        /// <summary>
        /// Contrôle complet d'un geste de caisse symétrique, indépendant de l'UI :
        /// APPORT = CheckContribution, PRELEVEMENT = fond ouvert.
        /// Retourne null si acceptable. Vérifie le fond opéré, les items (moyens connus du
        /// fond, pas de doublon, non négatifs, total non nul), puis pour un prélèvement la
        /// catégorie éventuelle dans le vocabulaire normatif et le solde espèces, qui ne doit
        /// jamais devenir négatif. Validateur uniquement : ne mute rien.
        /// </summary>
        public static string CheckMovement(CashFund fund, string type, string category, IList<CashFundItemTransactionItem> items)
        {
            // Type is compared with ==, so it must match the constant exactly, case included;
            // anything else is refused before the fund is looked at.
            if (type != CashFundItemType.APPORT && type != CashFundItemType.PRELEVEMENT)
            {
                return "GESTE INCONNU";
            }
            // A contribution only needs an initialised fund (see CheckContribution), while a
            // withdrawal needs an opened one. Past this check fund is never null.
            string fundError = type == CashFundItemType.APPORT ? CheckContribution(fund) : (fund == null || !fund.IsOpened ? NotOpened : null);
            if (fundError != null)
            {
                return fundError;
            }
            // Null entries are refused here so every lambda below can dereference an item without
            // a check.
            if (items == null || items.Count == 0 || items.Any(it => it == null))
            {
                return "AUCUN MONTANT";
            }
            foreach (CashFundItemTransactionItem item in items)
            {
                // Means are matched case-insensitively against the fund's totals, so "esp" and
                // "ESP" name the same mean. A blank mean is refused before the lookup.
                if (string.IsNullOrWhiteSpace(item.ValueType) || !fund.TotalItems.Any(total => string.Equals(total.ValueType, item.ValueType, StringComparison.OrdinalIgnoreCase)))
                {
                    return "MOYEN DE REGLEMENT INCONNU DU FOND : " + (item.ValueType ?? string.Empty);
                }
                if (item.Value < 0)
                {
                    return "MONTANT NEGATIF : " + item.ValueType;
                }
            }
            // Upper-casing keeps duplicate detection in line with the case-insensitive lookup
            // above; ValueType is known non-blank at this point.
            var duplicate = items.GroupBy(it => it.ValueType.ToUpperInvariant()).FirstOrDefault(group => group.Count() > 1);
            if (duplicate != null)
            {
                return "MOYEN EN DOUBLE : " + duplicate.Key;
            }
            // Items are already known to be non-negative, so a zero sum means every item is zero,
            // e.g. ESP 0 plus CB 0 is refused.
            if (items.Sum(it => it.Value) == 0)
            {
                return Zero;
            }
            if (type == CashFundItemType.PRELEVEMENT)
            {
                // A null or empty category passes; a non-empty one must be in
                // WithdrawalCategories, compared case-sensitively.
                if (!string.IsNullOrEmpty(category) && !WithdrawalCategories.Contains(category))
                {
                    return "CATEGORIE INCONNUE : " + category;
                }
                // Only cash lines count toward the balance rule. Example: theoretical cash 50, ESP
                // 60 would leave -10 and is refused; ESP 50 leaves 0 and passes.
                decimal cashOut = items.Where(it => string.Equals(it.ValueType, "ESP", StringComparison.OrdinalIgnoreCase)).Sum(it => it.Value);
                if (cashOut > 0 && fund.CashTheoreticalValue - cashOut < 0)
                {
                    return NegativeCash;
                }
            }
            return null;
        }

        /// <summary>
        /// Construit la transaction APPORT / PRELEVEMENT à soumettre, à partir des items saisis
        /// (montants propres, jamais cumulés) : un item par item saisi, avec le moyen tel
        /// qu'il est nommé dans le fond. Pas d'effet de bord sur le fond.
        /// </summary>
        public static CashFundItemTransaction Movement(CashFund fund, string type, string category, IList<CashFundItemTransactionItem> items, DateTime date)
        {
            // Expects a movement already accepted by CheckMovement: fund non-null and every item's
            // mean present in fund.TotalItems, otherwise First throws.
            var transaction = new CashFundItemTransaction
            {
                CashDrawerCode = fund.CashDrawerCode,
                ReportNumber = fund.ReportNumber,
                Type = type,
                Category = category,
                Date = date
            };
            foreach (CashFundItemTransactionItem item in items)
            {
                // The mean is rewritten with the fund's own spelling, so an entered "esp" is sent
                // as the fund names it.
                transaction.TransactionItems.Add(new CashFundItemTransactionItem
                {
                    ValueType = fund.TotalItems.First(total => string.Equals(total.ValueType, item.ValueType, StringComparison.OrdinalIgnoreCase)).ValueType,
                    Value = item.Value,
                    Comment = item.Comment
                });
            }
            return transaction;
        }

        /// <summary>
        /// Catégories de prélèvement connues du système. Motif obligatoire côté UI de saisie,
        /// mais reçoit en entrée des transactions de n'importe quelle provenance : la valeur est
        /// tracée telle quelle, et les catégories reconnues socle abrègent le journal. Les autres
        /// valeurs restent acceptées sans connaissance sémantique.
        /// </summary>
        public static readonly string[] WithdrawalCategories = { CashFundItemCategory.ACHAT, CashFundItemCategory.REMBOURSEMENT, CashFundItemCategory.AVANCE_SALAIRE };

        /// <summary>
        /// Renseigne les guides d'un item d'encaissement à partir du montant total du relevé
        /// (par défaut : solde moins fond de caisse pour les espèces).
        //  Contrat : MaxValue = MontantTotal (borne dure du valideur, cf. UInt32NumericUpDownControl) ;
        //  AdvisedValue = pression / alerte au-dessus de la quote-part opérationnelle d'un moyen,
        //  renseignée ici côté serveur pour garder la règle (et évoluer sans recompilation client).
        /// </summary>
        public static void SetWithdrawalGuides(CashFundItemTransactionItem item, decimal total, decimal cashFloat)
        {
            // Example: total 500, float 150 gives MaxValue 500, AdvisedValue 350, DefaultMinValue
            // 150. When total is at or under the float, AdvisedValue is 0 (nothing to withdraw).
            item.MaxValue = total;
            // "ESP" is compared case-sensitively here, unlike the lookup in CheckMovement.
            if (item.ValueType == "ESP")
            {
                if (item.MaxValue > cashFloat)
                {
                    item.AdvisedValue = item.MaxValue - cashFloat;
                }
                else
                {
                    item.AdvisedValue = 0;
                }
                item.DefaultMinValue = cashFloat;
                return;
            }
            // For non-cash means the advised amount is the whole total.
            item.AdvisedValue = item.MaxValue;
        }

        /// <summary>
        /// Valeur pré-remplie au clic droit : la quote-part opérationnelle si elle est connue,
        /// sinon le montant total du moyen.
        //  Seuls AdvisedValue (et le total via MaxValue) sortent du serveur — DefaultMinValue
        //  reste interne à la règle de la quote-part.
        /// </summary>
        public static decimal SuggestedWithdrawal(CashFundItemTransactionItem item)
        {
            // Falls back to 0 when neither value has been set.
            return item.AdvisedValue ?? item.MaxValue ?? 0;
        }

        /// <summary>
        /// Renseigne les guides d'un item d'apport à partir du montant total du relevé :
        /// MaxValue et AdvisedValue valent le montant total, et pour les espèces
        /// DefaultMinValue vaut le fond de caisse (cashFloat).
        /// </summary>
        public static void SetContributionGuides(CashFundItemTransactionItem item, decimal total, decimal cashFloat)
        {
            item.MaxValue = total;
            item.AdvisedValue = total;
            if (item.ValueType == "ESP")
            {
                item.DefaultMinValue = cashFloat;
            }
        }

        /// <summary>
        /// Valeur pré-remplie au clic droit pour un item d'apport : le manque au fond de
        /// caisse (DefaultMinValue moins AdvisedValue) quand les deux sont connus et que
        /// l'estimation est en dessous du fond. Montant nul (rien à apporter) sinon.
        /// </summary>
        public static decimal SuggestedContribution(CashFundItemTransactionItem item)
        {
            // The lifted comparison is false when either side is null, so a missing value yields
            // 0. Example: float 150, advised 100 suggests 50.
            if (item.AdvisedValue < item.DefaultMinValue)
            {
                return (item.DefaultMinValue ?? 0) - (item.AdvisedValue ?? 0);
            }
            return 0;
        }

        /// <summary>
        /// Correction du fond d'ouverture possible ? Null si la correction peut être
        /// appliquée (le serveur re-vérifiera — source de vérité), sinon raison du refus.
        /// Le fond doit être ouvert. Pas d'effet de bord.
        /// </summary>
        public static string CheckOpeningCorrection(CashFund fund, decimal openingValue)
        {
            if (fund == null || !fund.IsOpened)
            {
                return NotOpened;
            }
            if (openingValue < 0)
            {
                return "MONTANT NEGATIF";
            }
            // Refusing the current amount avoids sending a correction that changes nothing.
            if (openingValue == fund.CashOpeningValue)
            {
                return "LE FOND D'OUVERTURE EST DEJA DE CE MONTANT";
            }
            return null;
        }

        //  Valeur du fond d'ouverture à appliquer automatiquement à l'ouverture d'une
        //  nouvelle caisse : celle de la session précédente (ResumeValue). Null quand pas
        //  de fond d'ouverture préconisé (fond déjà ouvert, session sans résumé de caisse,
        //  ou montant nul — un fond nul n'est pas une préconisation).
        public static decimal? AutomaticOpeningValue(CashFund fund)
        {
            // A zero or negative ResumeValue gives null, as does an already opened fund.
            if (fund != null && !fund.IsOpened && fund.ResumeValue.HasValue && fund.ResumeValue.Value > 0)
            {
                return fund.ResumeValue;
            }
            return null;
        }

        /// <summary>
        /// Transaction d'ouverture d'une session de caisse : type INIT, categorie OUVERTURE,
        /// un item espèces au montant du fond de caisse. L'identifiant est attribue par le
        /// service, pas par le client.
        /// </summary>
        public static CashFundItemTransaction OpeningTransaction(string cashDrawerCode, decimal openingValue, string comment, DateTime date)
        {
            // ReportNumber is left unset and the transaction holds a single cash item.
            return new CashFundItemTransaction
            {
                CashDrawerCode = cashDrawerCode,
                Type = CashFundItemType.INIT,
                Category = CashFundItemCategory.OUVERTURE,
                Date = date,
                TransactionItems = { new CashFundItemTransactionItem { ValueType = "ESP", Value = openingValue, Comment = comment } }
            };
        }

        /// <summary>
        /// Contrôle de la periode d'une recherche sur l'historique des encaissements : bornes
        /// obligatoires, fin strictement apres debut, duree maximale MaxWithdrawalsDays.
        /// </summary>
        public static string CheckWithdrawalsPeriod(DateTime? begin, DateTime? end)
        {
            if (begin == null || end == null)
            {
                return "PERIODE OBLIGATOIRE : DEBUT ET FIN";
            }
            // Equal bounds are refused, so a zero-length period never passes.
            if (end.Value <= begin.Value)
            {
                return "PERIODE INVALIDE : LA FIN DOIT SUIVRE LE DEBUT";
            }
            // TotalDays is fractional: 366 days plus one hour already exceeds the limit.
            if ((end.Value - begin.Value).TotalDays > MaxWithdrawalsDays)
            {
                return "PERIODE TROP LONGUE : AU PLUS " + MaxWithdrawalsDays + " JOURS";
            }
            return null;
        }
    }
}
