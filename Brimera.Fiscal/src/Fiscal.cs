/*
 * Identifies each fiscal chain by device and chain kind, and maps numeric JET event codes to the
 * French labels shown for them.
 */
namespace Brimera.Fiscal
{
    /// <summary>Chaîne fiscale distincte ; chacune démarre indépendamment.</summary>
    public struct ChainKey
    {
        /// <summary>
        /// ChainKey is what IChainStore uses to read and move a chain's head. It has no Equals or
        /// GetHashCode override, so two keys are equal when both DeviceId and Kind match, by the
        /// default struct field comparison.
        /// </summary>
        public string DeviceId;
        public ChainKind Kind;

        public ChainKey(string deviceId, ChainKind kind)
        {
            DeviceId = deviceId;
            Kind = kind;
        }
    }

    public static class JetCodes
    {
        public const int ArchivePeriod = 20;
        public const int ArchiveFinancialExercise = 30;
        public const int ClosePeriod = 50;
        public const int ChangeOwner = 128;
        public const int DataFlush = 200;
        public const int PartialJetFlush = 205;
        public const int GrandCumulComputed = 296;
        public const int GrandCumulFailure = 905;
        public const int ChangeOwnerInfo = 410;

        /// <summary>
        /// Known codes give a fixed label. Any other code falls back to the word Événement followed
        /// by the number, so Description(7) returns "Événement 7".
        /// </summary>
        public static string Description(int code)
        {
            switch (code)
            {
                case ArchivePeriod: return "Archivage fiscal de période";
                case ArchiveFinancialExercise: return "Archivage fiscal d'excercice";
                case ClosePeriod: return "Clôture de période";
                case ChangeOwner: return "Changement d'assujetti utilisant le système d'encaissement";
                case DataFlush: return "Purge";
                case PartialJetFlush: return "Purge partielle du JET";
                case GrandCumulComputed: return "Génération des Grands Cumuls";
                case GrandCumulFailure: return "Échec du calcul des Grands Cumuls";
                case ChangeOwnerInfo: return "Changement de données affectant l'identification de l'assujetti ou du mandataire";
                default: return "Événement " + code;
            }
        }
    }
}
