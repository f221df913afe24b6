/*
 * Interfaces through which the fiscal code reaches the clock, the signer and the stores;
 * IFiscalStore gathers the store interfaces behind one object. Chain heads, grand-total heads and
 * JET positions are all read and advanced per device. A chain is addressed either by a ChainKey or
 * by a ChainKind with a device id.
 */
using System;
using System.Collections.Generic;

namespace Brimera.Fiscal
{
    public interface IFiscalClock { DateTime Now { get; } }

    public interface IFiscalSigner
    {
        /// <summary>
        /// Both name the key by id; FiscalRecord stores a KeyId next to its Signature.
        /// </summary>
        string Sign(string keyId, string data);
        bool Verify(string keyId, string data, string signature);
    }

    public interface INumberingStore
    {
        /// <summary>
        /// Numbers are drawn per sequence code, device and financial period.
        /// </summary>
        long Next(string sequenceCode, string deviceId, string financialPeriod);
    }

    public interface IChainStore
    {
        string GetHead(ChainKey key);
        /// <summary>
        /// Takes the head the caller expects along with the new signature, and reports the outcome
        /// as a bool. IGrandTotalStore.AdvanceHead has the same shape but takes a full
        /// GrandTotalHead.
        /// </summary>
        bool AdvanceHead(ChainKey key, string expectedPrevious, string newSignature);
    }

    public interface IFiscalRecordStore
    {
        void Append(FiscalRecord record);
    }

    public interface ITaxpayerIdentityStore
    {
        TaxpayerIdentity Get(string deviceId);
        void Put(string deviceId, TaxpayerIdentity identity);
    }

    public interface ITaxTotalStore
    {
        void Add(string deviceId, DateTime operationDate, IList<TaxTotal> totals);
    }

    public interface IGrandTotalStore
    {
        GrandTotalHead GetHead(ChainKind kind, string deviceId);
        bool AdvanceHead(ChainKind kind, string deviceId, string expectedPrevious, GrandTotalHead head);
    }

    public interface IJetSink
    {
        int Append(JetEvent jetEvent);
        /// <summary>
        /// The isPurgeable flag mirrors JetEvent.IsPurgeable, so the last position is looked up per
        /// device and per flag.
        /// </summary>
        int LastPosition(string deviceId, bool isPurgeable);
    }

    public interface IFiscalOutbox
    {
        IList<FiscalRecord> GetUnacknowledged(string deviceId, int limit);
        /// <summary>
        /// A record is acknowledged by device, chain kind and number, the same three fields
        /// FiscalRecord carries.
        /// </summary>
        void Acknowledge(string deviceId, ChainKind kind, string number);
    }

    public interface IGcrBasisStore
    {
        void Add(string deviceId, IList<GcrTransactionBasis> transactions, IList<GcrPaymentBasis> payments);
        IList<GcrTransactionBasis> GetTransactions(string deviceId, DateTime from, DateTime to);
        IList<GcrPaymentBasis> GetPayments(string deviceId, DateTime from, DateTime to);
    }

    public interface IClockAnchorStore
    {
        ClockAnchor Get(string bootId);
        void Put(ClockAnchor anchor);
    }

    public interface IPurgeStore
    {
        int MarkFlushed(string deviceId, ChainKind kind, DateTime upToOperationDate);
        int DeleteFlushed(string deviceId, ChainKind kind);
    }

    public interface IPeriodQuery
    {
        IList<FiscalRecord> GetRecords(string deviceId, ChainKind kind, DateTime from, DateTime to);
        IList<TaxTotal> GetTaxTotals(string deviceId, DateTime from, DateTime to);
        IList<JetEvent> GetJetEvents(string deviceId, bool isPurgeable, DateTime from, DateTime to);
    }

    /// <summary>
    /// Puts twelve store interfaces behind one object, so a caller needs a single dependency to
    /// reach every store.
    /// </summary>
    public interface IFiscalStore
    {
        IChainStore Chains { get; }
        INumberingStore Numbering { get; }
        IFiscalRecordStore Records { get; }
        IGrandTotalStore GrandTotals { get; }
        IJetSink Jet { get; }
        IPeriodQuery Periods { get; }
        ITaxTotalStore TaxTotals { get; }
        IFiscalOutbox Outbox { get; }
        IGcrBasisStore GcrBasis { get; }
        ITaxpayerIdentityStore Taxpayer { get; }
        IClockAnchorStore ClockAnchors { get; }
        IPurgeStore Purge { get; }
    }
}
