/*
 * Stored shapes of signed fiscal data: a FiscalRecord per signed document of any chain, the
 * current GrandTotalHead of a grand-total chain, and JetEvent entries whose fields match
 * FiscalFormat.Jet.
 */
using System;

namespace Brimera.Fiscal
{
    public sealed class FiscalRecord
    {
        public ChainKind Kind;
        public string DeviceId;
        public string Number;
        public DateTime OperationDate;
        public string DataToSign;
        public string Signature;
        public string KeyId;
        public bool IsFirst;
        public string PreviousSignature;
        public string Payload;
    }

    /// <summary>
    /// Returned by IGrandTotalStore.GetHead per chain kind and device, and passed whole to
    /// AdvanceHead.
    /// </summary>
    public sealed class GrandTotalHead
    {
        public string Signature;
        public decimal InfiniteSum;
        public decimal InfiniteSumAbs;
        public int PeriodIndex;
        public DateTime? PeriodLastEndDate;
    }

    public sealed class JetEvent
    {
        public int Position;
        public string OperationCode;
        public string Description;
        public string ContextualData;
        public DateTime OperationDate;
        public string UserLogin;
        public string PosMachineName;
        public bool IsFirstDigitalSignature;
        public string PreviousDigitalSignature;
        public string DigitalSignature;
        /// <summary>
        /// This is the same flag that IJetSink.LastPosition takes as isPurgeable.
        /// </summary>
        public bool IsPurgeable;
    }
}
