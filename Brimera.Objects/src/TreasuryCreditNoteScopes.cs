namespace Brimera.Objects
{
    /// <summary>Portée de lecture de la consommation d'avoirs sur la trésorerie. Contrat au fil.</summary>
    public static class TreasuryCreditNoteScopes
    {
        /// <summary>Avoirs valides : échéance non dépassée, portefeuille courant.</summary>
        public const string Valid = "VALID";

        /// <summary>Avoirs périmés : échéance dépassée, portefeuille courant.</summary>
        public const string Expired = "EXPIRED";

        /// <summary>Tous les avoirs, sans filtre temporel ni de portefeuille.</summary>
        public const string All = "ALL";
    }
}
