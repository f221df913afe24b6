namespace Brimera.Objects
{
    /// <summary>
    /// Statut d'une ligne item de fond de caisse.
    //    Le module est append-only : jamais de suppression — le "retrait" d'un item
    //  est un état, aligné sur le vocabulaire métier.
    //  Archived  : retiré (status 0) — n'alimente aucun calcul actif ; la requête
    //              du fond filtre Status = 1 et le DELETE serveur passe par là ;
    //  Active    : actif (status 1) — alimente les totaux du fond ;
    //  Overrided : remplacé (status 2, réservé : item corrigé ou écrasé, exclu
    //              des totaux comme elle l'était du rapport).
    //  Vit dans Brimera.Objects (et non dans CashFundItemDTO.cs, désormais
    //  régénéré depuis le dictionnaire) pour résister à la régénération.
    /// </summary>
    public class CashFundItemStatus
    {
        /// <summary>
        /// These are raw ints matched against CashFundItem.Status, which is a plain int.
        /// </summary>
        public const int Archived = 0;
        public const int Active = 1;
        public const int Overrided = 2;
    }
}
