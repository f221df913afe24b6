namespace Brimera.Objects
{
    /// <summary>
    /// Mécanique d'autorisation de connexion au tunnel Plus↔POS. La clé ne voyage jamais
    /// dans l'URL du hub : le POS en-tête déjà son hub, prouve sa possession du jeton par HMAC,
    /// reçoit les clés en clair après un `PosKey` du hub, les applique, confirme par `ConfirmPosKey`.
    /// Les valeurs des chaînes de raison et l'ordre du canonique de preuve (POST, chemin, (date ; nonce ;
    /// clé)) sont figés.
    /// </summary>
    public static class PosHubHandshake
    {
        /// <summary>En-tête de négociation : contexte du POS, jeton signé (E.2).</summary>
        public const string HandshakeHeader = "X-POS-HANDSHAKE";

        /// <summary>En-tête de négociation passerelle : le trio de clés encapsulé, appliqué comme un `PosKey`, la passerelle ne répondant pas à l'aller-retour.</summary>
        public const string KeysHeader = "X-POS-KEYS";

        /// <summary>Méthode hub de livraison du jeton de session.</summary>
        public const string DeliveryMethod = "PosKey";

        /// <summary>Méthode hub de confirmation d'application du jeton.</summary>
        public const string ConfirmMethod = "ConfirmPosKey";

        /// <summary>Raison : rafraîchissement sollicité sans cause (jeton absent).</summary>
        public const string ReasonUnknown = "inconnue";

        /// <summary>Raison : première livraison du jeton.</summary>
        public const string ReasonFirst = "premiere";

        /// <summary>Raison : rotation proactive du jeton avant expiration.</summary>
        public const string ReasonRotation = "rotation";
    }
}
