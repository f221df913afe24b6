namespace Brimera.Objects.Analysis
{
    /// <summary>
    /// Contrat unifie d'une ligne-donnee exposee a un drawer du pivot analytique (Dispatch 14240).
    /// Cette abstraction est interne au Client production.
    /// </summary>
    public interface IPivotRow
    {
        /// <summary>Valeur de dimension sous la cle logique donnee (ex. "salesType").</summary>
        string Dimension(string key);

        /// <summary>Valeur de mesure numerique sous la cle logique donnee (ex. "salesValueWithTax").</summary>
        decimal Measure(string key);

        /// <summary>Valeur d'affichage textuelle sous la cle donnee (dimension, moins souvent mesure).</summary>
        string Cell(string key);

        /// <summary>Acces brut a l objet sous-jacent (utile pour l ouverture sur l entite source).</summary>
        object Raw(string key);
    }
}
