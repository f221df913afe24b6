/*
 * Groups the fixed loss-reason labels as string constants. Because they are plain strings,
 * comparing against them with == is exact and case-sensitive.
 */
namespace Brimera.Objects
{
    public class LostReason
    {
        public const string Reason_Unsold = "INVENDU";
        public const string Reason_Broken = "CASSE";
        public const string Reason_CustomerGoAway = "CLIENT PARTI SANS PAYER";
        public const string Reason_PrivateConsumption = "CONSO PERSO";
        public const string Reason_Bouchonne = "BOUCHONNE";
        public const string Reason_Perime = "PERIME";
        public const string Reason_VerreAuVin = "VIN AU VERRE";
        public const string Reason_VenteFractionnee = "VENTE FRACTIONNEE";
        public const string Reason_Fonctionnement = "FONCTIONNEMENT";
    }
}
