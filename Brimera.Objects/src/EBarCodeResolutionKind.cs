namespace Brimera.Objects 
{
    /// <summary>
    /// Ce que désigne un code-barres lu, et le sort qu'on lui donne.
    /// </summary>
    public enum EBarCodeResolutionKind
    {
        /// <summary>Hors intervalle : on laisse le reste le traiter.</summary>
        Ignored,

        /// <summary>Le code désigne un produit.</summary>
        Product,

        /// <summary>Le produit désigné existe, mais interdit ce geste.</summary>
        NotAProduct,

        /// <summary>Reconnu dans l'intervalle mais non exploitable : refus net.</summary>
        Refused,
    }
}
