/*
 * Defines four cash-register check modes as shared static instances, each pairing a stored mode
 * key with a display label. It also maps a stored key back to its instance.
 */
namespace Brimera.Objects
{
    public class CheckMode
    {
        public static readonly CheckMode Nothing = new CheckMode() { Mode = "Nothing", Label = "PAS DE CONTROLE DE CAISSE" };
        public static readonly CheckMode Check = new CheckMode() { Mode = "Check", Label = "SAISIE SEMI-AUTO DU CONTROLE DE CAISSE" };
        public static readonly CheckMode Count = new CheckMode() { Mode = "Count", Label = "CONTROLE DE CAISSE SEMI-AVEUGLE" };
        /// <summary>
        /// This key is spelled "CounNoTotal". GetByMode compares against this exact string, so
        /// stored values must match it.
        /// </summary>
        public static readonly CheckMode CountNoTotal = new CheckMode() { Mode = "CounNoTotal", Label = "CONTROLE DE CAISSE A L'AVEUGLE" };

        #region Methods

        /// <summary>
        /// Builds a new array on every call, in the order Nothing, Check, Count, CountNoTotal.
        /// </summary>
        public static CheckMode[] GetCheckModes() => new[]
        {
            Nothing, Check, Count, CountNoTotal
        };

        public static CheckMode GetByMode(string mode)
        {
            if (mode == Nothing.Mode)
            {
                return Nothing;
            }

            if (mode == Count.Mode)
            {
                return Count;
            }

            if (mode == CountNoTotal.Mode)
            {
                return CountNoTotal;
            }

            // Any unmatched key, including null, falls back to Check.
            return Check;
        }
        #endregion

        #region Properties
        public string Mode { get; set; }

        public string Label { get; set; }
        #endregion
    }
}
