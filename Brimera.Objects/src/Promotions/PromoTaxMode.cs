namespace Brimera.Objects.Promotions
{
    /// <summary>Mode de calcul de la remise (formule de prix promotionnel).</summary>
    public enum PromoTaxMode
    {
        /// <summary>TTC au ratio conservé.</summary>
        Ratio = 0,
        /// <summary>HT au prorata.</summary>
        Prorata = 1,
        /// <summary>Each formula keeps the taxes of its own lines: the ratio mode.</summary>
        FormulaActual = Ratio
    }
}
