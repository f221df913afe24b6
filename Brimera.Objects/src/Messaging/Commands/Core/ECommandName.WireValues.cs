namespace Brimera.Objects.Messaging.Commands.Core
{
    /// <summary>
    /// Commandes du bus local et du hub distant de réponse asynchrone.
    /// Les valeurs numériques sont stables sur fil.
    /// </summary>
    public enum ECommandName
    {
        /// <summary>
        /// Numbers are fixed on the wire; never reuse or renumber them.
        /// </summary>
        PING = 1,
        GET_POS_ID = 2,
        GET_STATUS = 3,
        API_REQUEST = 4,
        MESSAGE = 5,
        /// <summary>Sauvegarde/restauration du référentiel de sauvegarde du wrapper maintenance.</summary>
        MAINTENANCE_SQL = 6,
        /// <summary>Application de la mise à jour RenriLia sur la petite machine, déclenchée depuis le Plus.</summary>
        UPDATE_RENRILIA = 7
    }
}
