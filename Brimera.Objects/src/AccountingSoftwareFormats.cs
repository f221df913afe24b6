namespace Brimera.Objects
{
    /// <summary>
    /// Constitue les formats reconnus par la stratégie de traitement comptable de Quadratus
    /// </summary>
    public static class AccountingSoftwareFormats
    {
        /// <summary>
        /// Format universel constituéde champs génériques permettant de transférer tout type de données comptable
        /// </summary>
        public const string Universal = "UNIVERSEL";
        /// <summary>
        /// Format attaché au  logiciel Quadratus permettant de recevoir des donénes comptables spécifiques.
        /// </summary>
        public const string Quadratus = "QUADRATUS";

        /// <summary>
        /// A new array on each call, so callers can change it without touching the constants.
        /// </summary>
        public static string[] GetAllFormats()
        {
            // Order: Universal first, then Quadratus.
            return new[] { Universal, Quadratus };
        }
    }
}
