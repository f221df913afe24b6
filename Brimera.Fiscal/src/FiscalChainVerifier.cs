/*
 * Walks fiscal records in the order given and checks that each links to the signature before it
 * and carries a valid signature. It returns the first broken link with its position, or null when
 * the whole list holds.
 */
using System;
using System.Collections.Generic;

namespace Brimera.Fiscal
{
    // Recalcule les maillons des entrées fournies dans leur ordre stockage
    public sealed class ChainFault
    {
        public int Index;
        public string Number;
        public string Reason;
    }
    public static class FiscalChainVerifier
    {
        /// <summary>
        /// firstPrevious is the signature the first listed record must follow, so a check can start
        /// mid-chain. Null means the list starts the chain, and an empty list returns null.
        /// </summary>
        public static ChainFault Verify(IList<FiscalRecord> records, IFiscalSigner signer, string firstPrevious = null)
        {
            var expectedPrevious = firstPrevious;
            for (var index = 0; index < records.Count; index++)
            {
                var record = records[index];
                var fault = Check(record, signer, expectedPrevious);
                if (fault != null)
                {
                    fault.Index = index;
                    return fault;
                }
                expectedPrevious = record.Signature;
            }
            return null;
        }
        static ChainFault Check(FiscalRecord record, IFiscalSigner signer, string previous)
        {
            // Pour un premier maillon null, Java produit ",N," pas la séquence vide ni
            // des guillemets vides.
            var marker = string.IsNullOrEmpty(previous) ? ",N," : ",O," + previous;

            // Null and empty previous signatures count as the same here and in the next check. The
            // signature, the costliest test, runs last.
            if (record.IsFirst != string.IsNullOrEmpty(previous))
                return Fault(record, "L'indicateur de premier maillon ne correspond pas à la chaîne.");
            if ((record.PreviousSignature ?? string.Empty) != (previous ?? string.Empty))
                return Fault(record, "Le maillon ne suit pas la signature du précédent.");
            if (record.DataToSign == null || !record.DataToSign.EndsWith(marker, StringComparison.Ordinal))
                return Fault(record, "La chaîne signée ne se termine pas par le report du précédent.");
            if (!signer.Verify(record.KeyId, record.DataToSign, record.Signature))
                return Fault(record, "Signature invalide.");
            return null;
        }
        static ChainFault Fault(FiscalRecord record, string reason)
        {
            return new ChainFault { Number = record.Number, Reason = reason };
        }
    }
}
