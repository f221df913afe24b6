namespace Brimera.Objects 
{
    /// <summary>
    /// What an internal-interval code stands for, read from its number.
    /// </summary>
    public enum EBarCodeNonProductKind
    {
        /// <summary>Outside the interval, or inside it but carrying nothing the reader knows.</summary>
        None,

        /// <summary>The document goes to this customer account.</summary>
        Customer,

        /// <summary>The supplement goes to this customer account.</summary>
        CustomerOption,
    }
}
