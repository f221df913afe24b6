using System.ComponentModel;

namespace Brimera.Objects.Messaging.Commands.Core;

/// <summary>Les commandes reçues par le Carré POS en réseau sous la forme <c>SALE#COMMAND</c>.
/// <para/>
/// MESSAGE, humain.
/// API_REQUEST, routage.
/// CLOSE, destructrice.
/// ABORT
/// PING
/// GET_STATUS requêtes
/// MAINTENANCE_SQL risque mais approuvé
/// </summary>
[TypeConverter(typeof(EnumTypeConverter<ECommandName>))]
public enum ECommandName
{
    PING,
    MESSAGE,
    API_REQUEST,
    CLOSE,
    ABORT,
    GET_STATUS,
    MAINTENANCE_SQL,

    /// <summary>
    /// Mise à jour du logiciel Carré POS sur le poste d'encaissement.
    /// <para/>
    /// Refuse l'exécuter sur un serveur « SERVEUR:… ». Refuse la version 1.26.2.1540 ou moins.
    /// Licence de version de mise à jour.
    /// </summary>
    UPDATE_RENRILIA
}
