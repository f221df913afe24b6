namespace Brimera.Objects
{
    /// <summary>
    /// Le type de client se déduit de l'indicateur société.
    /// </summary>
    public static class CustomerKind
    {
        /// <summary>
        /// Professional is simply the society flag, with no other check.
        /// </summary>
        public static bool IsProfessional(bool isSociety)
        {
            return isSociety;
        }
    }
}
