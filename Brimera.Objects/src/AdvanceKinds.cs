namespace Brimera.Objects
{
    /// <summary>
    /// Les genres d'avances, par leur code court.
    /// </summary>
    public static class AdvanceKinds
    {
        /// <summary>
        /// The stored codes; changing a value would orphan the records already saved.
        /// </summary>
        public const string Acompte = "ACOMPTE";
        public const string Avance = "AVANCE";
    }
}
