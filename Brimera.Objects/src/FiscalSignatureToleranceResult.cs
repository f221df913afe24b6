namespace Brimera.Objects
{
    // Resultat de la verification tolerancielle de signature :
    // la signature est invalide, valide, ou valide avec une tolerance d'une seconde.
    public enum FiscalSignatureToleranceResult
    {
        /// <summary>
        /// Invalid = 0, so a default value reads as a failed check.
        /// </summary>
        Invalid = 0,
        Valid = 1,
        ValidToTheSecond = 2
    }
}
