using Brimera.Objects.Messaging.Commands.Core;
using Brimera.Objects.Updates;

namespace Brimera.Objects.Messaging.Commands.System;

/// <summary>
/// Commande « mise à jour » reçue par le Carré POS sous la forme <c>SALE#MISE_JOUR:STATION:CANAL</c>.
/// Le numéro « de caisse » utilisé par la commande, généralement 0.
/// Le type « STATION » ou « SERVEUR ».
/// Le type <see cref="Channel"/> (STABLE, BETA, etc)
/// </summary>
public sealed class UpdateRenriLiaCommand : CommandRequest
{
    /// <summary>
    /// Returned as is to the caller when the channel is unknown.
    /// </summary>
    public const string ChannelRefusalText = "CANAL INCONNU : NF, SAAS OU CONNECT.";

    public override ECommandName Command
      => ECommandName.UPDATE_RENRILIA;

    /// <summary>Le CANAL reçu (<c>NF</c>, <c>SAAS</c> ou <c>CONNECT</c>), insensible à la casse.</summary>
    public string Channel { get; set; }

    /// <summary>L'opérateur demandeur, une fois décodé, nom de station pour l'historique.</summary>
    public string Operator { get; set; }
    /// <summary>
    /// Sent with the rest of the command, since the whole object is serialized.
    /// </summary>
    public bool DisconnectFirst {get; set;}

    public override string ToJson() => ObjectHelper.SerializeObject(this);

    /// <summary>
    /// Message de refus car le canal ne fait pas partie des canaux connus, sinon <c>null</c>.
    /// </summary>
    public static string GetChannelRefusal(string channel)
    {
        // Returns null when the channel parses, otherwise the fixed refusal text.
        return RenriLiaUpdateChannels.TryParse(channel, out var _) ? null : ChannelRefusalText;
    }
}
