/*
 * Persists a fiscal journal in SQLite through one shared connection: signature chain heads,
 * per-period sequence counters, signed records with their outbox entries, grand-total heads,
 * journal events, tax totals, GCR basis rows, taxpayer identity and clock anchors. One instance
 * implements every store interface, and each IFiscalStore property hands back this same object.
 * Dates are stored as fixed-format invariant text and decimals as invariant strings, so range
 * filters compare text and amounts keep their exact scale. Chain and grand-total heads advance by
 * compare-and-swap on the previous signature. A record written by Append gets an outbox entry and
 * is returned by GetUnacknowledged until Acknowledge; DeleteFlushed removes it only once
 * MarkFlushed has also flagged it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brimera.Fiscal;
using SQLite;

namespace Brimera.Infrastructure.Persistence.Sqlite.Fiscal
{
    /// <summary>Persistance SQLite du magasin fiscal.</summary>
    public sealed class SqliteFiscalStore : IFiscalStore, IChainStore, INumberingStore, IFiscalRecordStore,
        IGrandTotalStore, IJetSink, IPeriodQuery, ITaxTotalStore, IFiscalOutbox, IGcrBasisStore,
        ITaxpayerIdentityStore, IClockAnchorStore, IPurgeStore
    {
        /// <summary>
        /// Seven fractional digits match DateTime tick precision, so a value survives Text then
        /// Date unchanged. Every field has a fixed width, which makes string order the same as time
        /// order for four-digit years. The SQL range filters below rely on that when they compare
        /// dates with &gt;=, &lt;= and &lt;.
        /// </summary>
        private const string DateFormat = "yyyy-MM-ddTHH:mm:ss.fffffff";
        private const string RecordColumns = "DeviceId, Kind, Number, OperationDate, DataToSign, Signature, KeyId, IsFirst, PreviousSignature, Payload";
        /// <summary>
        /// The connection is supplied by the caller, and every method here runs its SQL directly on
        /// it without opening a transaction.
        /// </summary>
        private readonly SQLiteConnection _Connection;

        /// <summary>
        /// Fails at construction on a null connection, so no later query has to check for one.
        /// </summary>
        public SqliteFiscalStore(SQLiteConnection connection)
        {
            _Connection = connection ?? throw new ArgumentNullException(nameof(connection));
        }

        /// <summary>
        /// Each facet property returns this, so all facets share one connection and one object.
        /// </summary>
        IChainStore IFiscalStore.Chains => this;
        INumberingStore IFiscalStore.Numbering => this;
        IFiscalRecordStore IFiscalStore.Records => this;
        IGrandTotalStore IFiscalStore.GrandTotals => this;
        IJetSink IFiscalStore.Jet => this;
        IPeriodQuery IFiscalStore.Periods => this;
        ITaxTotalStore IFiscalStore.TaxTotals => this;
        IFiscalOutbox IFiscalStore.Outbox => this;
        IGcrBasisStore IFiscalStore.GcrBasis => this;
        ITaxpayerIdentityStore IFiscalStore.Taxpayer => this;
        IClockAnchorStore IFiscalStore.ClockAnchors => this;
        IPurgeStore IFiscalStore.Purge => this;

        /// <summary>
        /// Returns the stored head signature for the device and chain kind, or null when the chain
        /// has no head row yet. The kind is matched by its enum name text.
        /// </summary>
        public string GetHead(ChainKey key)
        {
            return _Connection.ExecuteScalar<string>(
                "SELECT Head FROM FiscalChainHeads WHERE DeviceId = ? AND Kind = ?",
                key.DeviceId, key.Kind.ToString());
        }

        /// <summary>
        /// Compare-and-swap on the chain head. An empty or null expectedPrevious means the caller
        /// believes the chain is new. If a head already exists and the insert is ignored, or if
        /// expectedPrevious no longer matches the stored head, zero rows change and the result is
        /// false.
        /// </summary>
        public bool AdvanceHead(ChainKey key, string expectedPrevious, string newSignature)
        {
            // The first link inserts the head and every later link updates it, but the update only
            // applies where Head still equals expectedPrevious, so a stale caller cannot overwrite
            // a newer head.
            int changed = string.IsNullOrEmpty(expectedPrevious)
                ? _Connection.Execute(
                    "INSERT OR IGNORE INTO FiscalChainHeads (DeviceId, Kind, Head) VALUES (?, ?, ?)",
                    key.DeviceId, key.Kind.ToString(), newSignature)
                : _Connection.Execute(
                    "UPDATE FiscalChainHeads SET Head = ? WHERE DeviceId = ? AND Kind = ? AND Head = ?",
                    newSignature, key.DeviceId, key.Kind.ToString(), expectedPrevious);
            // Exactly one changed row means the head moved to newSignature; false tells the caller
            // its view of the head is outdated.
            return changed == 1;
        }

        /// <summary>
        /// Gives the next counter value for a code, device and financial period. The first call
        /// creates the row with Last = 1 and returns 1; each later call bumps it, so values run 1,
        /// 2, 3 within that triple. A new financial period starts again at 1.
        /// </summary>
        public long Next(string sequenceCode, string deviceId, string financialPeriod)
        {
            // The ON CONFLICT upsert needs a unique constraint on (Code, DeviceId,
            // FinancialPeriod) in the table; SQLite rejects an upsert target that has no matching
            // unique index.
            _Connection.Execute(
                "INSERT INTO FiscalSequences (Code, DeviceId, FinancialPeriod, Last) VALUES (?, ?, ?, 1) "
                + "ON CONFLICT (Code, DeviceId, FinancialPeriod) DO UPDATE SET Last = Last + 1",
                sequenceCode, deviceId, financialPeriod);
            // Reads back the value just written, because Execute returns only a row count.
            return _Connection.ExecuteScalar<long>(
                "SELECT Last FROM FiscalSequences WHERE Code = ? AND DeviceId = ? AND FinancialPeriod = ?",
                sequenceCode, deviceId, financialPeriod);
        }

        /// <summary>
        /// Stores a signed record and queues it for sending in one call. The outbox row carries
        /// DeviceId, Kind and Number only; GetUnacknowledged joins back on those three fields to
        /// load the full record.
        /// </summary>
        public void Append(FiscalRecord record)
        {
            // Kind is stored as its enum name and IsFirst as 0 or 1; ToRecord reverses both when
            // reading.
            _Connection.Execute(
                "INSERT INTO FiscalRecords (DeviceId, Kind, Number, OperationDate, DataToSign, Signature, KeyId, IsFirst, PreviousSignature, Payload) "
                + "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                record.DeviceId, record.Kind.ToString(), record.Number, Text(record.OperationDate),
                record.DataToSign, record.Signature, record.KeyId, record.IsFirst ? 1 : 0,
                record.PreviousSignature, record.Payload);
            _Connection.Execute(
                "INSERT INTO FiscalOutbox (DeviceId, Kind, Number) VALUES (?, ?, ?)",
                record.DeviceId, record.Kind.ToString(), record.Number);
        }

        /// <summary>
        /// Both bounds are inclusive here, unlike the half-open ranges in GetTaxTotals and the GCR
        /// readers. Rows sharing an OperationDate come back in insertion order through the Id
        /// tie-breaker.
        /// </summary>
        public IList<FiscalRecord> GetRecords(string deviceId, ChainKind kind, DateTime from, DateTime to)
        {
            List<FiscalRecord> result = new();
            result.AddRange(_Connection.Query<RecordRow>(
                "SELECT DeviceId, Kind, Number, OperationDate, DataToSign, Signature, KeyId, IsFirst, PreviousSignature, Payload "
                + "FROM FiscalRecords WHERE DeviceId = ? AND Kind = ? AND OperationDate >= ? AND OperationDate <= ? ORDER BY OperationDate, Id",
                deviceId, kind.ToString(), Text(from), Text(to)).ConvertAll(ToRecord));
            return result;
        }

        /// <summary>
        /// Returns null when no grand-total head exists for the kind and device, which tells the
        /// caller to start a new chain.
        /// </summary>
        public GrandTotalHead? GetHead(ChainKind kind, string deviceId)
        {
            GrandTotalRow? row = _Connection.Query<GrandTotalRow>(
                "SELECT Signature, InfiniteSum, InfiniteSumAbs, PeriodIndex, PeriodLastEndDate FROM FiscalGrandTotalHeads WHERE Kind = ? AND DeviceId = ?",
                kind.ToString(), deviceId).FirstOrDefault();
            // Sums come back from text through Amount, and a missing PeriodLastEndDate stays null
            // instead of becoming a parsed date.
            return row == null ? null : new GrandTotalHead
            {
                Signature = row.Signature,
                InfiniteSum = Amount(row.InfiniteSum),
                InfiniteSumAbs = Amount(row.InfiniteSumAbs),
                PeriodIndex = row.PeriodIndex,
                PeriodLastEndDate = row.PeriodLastEndDate == null ? null : Date(row.PeriodLastEndDate)
            };
        }

        /// <summary>
        /// Same compare-and-swap rule as the chain head: an empty expectedPrevious inserts the
        /// first head, otherwise the update matches on the stored Signature. All sums and period
        /// fields change together with the signature in one statement.
        /// </summary>
        public bool AdvanceHead(ChainKind kind, string deviceId, string expectedPrevious, GrandTotalHead head)
        {
            // A null end date is written as SQL NULL, so GetHead can tell that no period has
            // closed yet.
            string? lastEnd = head.PeriodLastEndDate == null ? null : Text(head.PeriodLastEndDate.Value);
            int changed = string.IsNullOrEmpty(expectedPrevious)
                ? _Connection.Execute(
                    "INSERT OR IGNORE INTO FiscalGrandTotalHeads (Kind, DeviceId, Signature, InfiniteSum, InfiniteSumAbs, PeriodIndex, PeriodLastEndDate) "
                    + "VALUES (?, ?, ?, ?, ?, ?, ?)",
                    kind.ToString(), deviceId, head.Signature, Amount(head.InfiniteSum),
                    Amount(head.InfiniteSumAbs), head.PeriodIndex, lastEnd)
                : _Connection.Execute(
                    "UPDATE FiscalGrandTotalHeads SET Signature = ?, InfiniteSum = ?, InfiniteSumAbs = ?, PeriodIndex = ?, PeriodLastEndDate = ? "
                    + "WHERE Kind = ? AND DeviceId = ? AND Signature = ?",
                    head.Signature, Amount(head.InfiniteSum), Amount(head.InfiniteSumAbs),
                    head.PeriodIndex, lastEnd, kind.ToString(), deviceId, expectedPrevious);
            return changed == 1;
        }

        /// <summary>
        /// The position is chosen by the caller and returned unchanged; nothing is generated here.
        /// LastPosition gives the highest stored position to continue from.
        /// </summary>
        public int Append(JetEvent jetEvent)
        {
            _Connection.Execute(
                "INSERT INTO FiscalJetEvents (DeviceId, IsPurgeable, Position, OperationCode, Description, ContextualData, OperationDate, UserLogin, PosMachineName, IsFirstDigitalSignature, PreviousDigitalSignature, DigitalSignature) "
                + "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                jetEvent.PosMachineName, jetEvent.IsPurgeable ? 1 : 0, jetEvent.Position,
                jetEvent.OperationCode, jetEvent.Description, jetEvent.ContextualData,
                Text(jetEvent.OperationDate), jetEvent.UserLogin, jetEvent.PosMachineName,
                jetEvent.IsFirstDigitalSignature ? 1 : 0, jetEvent.PreviousDigitalSignature, jetEvent.DigitalSignature);
            return jetEvent.Position;
        }

        /// <summary>
        /// Positions are counted separately for purgeable and non-purgeable events. COALESCE turns
        /// an empty set into 0, so a device with no events reports 0 instead of failing to map a
        /// NULL.
        /// </summary>
        public int LastPosition(string deviceId, bool isPurgeable)
        {
            return _Connection.ExecuteScalar<int>(
                "SELECT COALESCE(MAX(Position), 0) FROM FiscalJetEvents WHERE DeviceId = ? AND IsPurgeable = ?",
                deviceId, isPurgeable ? 1 : 0);
        }

        /// <summary>
        /// Inserts one row per rate for the operation date, and never merges with existing rows;
        /// GetTaxTotals adds them up when it reads.
        /// </summary>
        public void Add(string deviceId, DateTime operationDate, IList<TaxTotal> totals)
        {
            foreach (TaxTotal total in totals)
            {
                _Connection.Execute(
                    "INSERT INTO FiscalTaxTotals (DeviceId, OperationDate, TaxRate, TotalTaxIncluding, TotalTaxExcluding) VALUES (?, ?, ?, ?, ?)",
                    deviceId, Text(operationDate), total.TaxRate, Amount(total.TotalTaxIncluding),
                    Amount(total.TotalTaxExcluding));
            }
        }

        /// <summary>
        /// Sums tax rows in the half-open range [from, to) by rate. For example, two rows at rate
        /// 20 holding 12.00/10.00 and 6.00/5.00 give a single TaxTotal of 18.00 included and 15.00
        /// excluded.
        /// </summary>
        public IList<TaxTotal> GetTaxTotals(string deviceId, DateTime from, DateTime to)
        {
            // A sorted dictionary keyed by rate returns totals in ascending rate order. Rates are
            // doubles, so only exactly equal values fall into the same group.
            SortedDictionary<double, TaxTotal> byRate = new();
            foreach (TaxRow row in _Connection.Query<TaxRow>(
                "SELECT TaxRate, TotalTaxIncluding, TotalTaxExcluding FROM FiscalTaxTotals "
                + "WHERE DeviceId = ? AND OperationDate >= ? AND OperationDate < ?",
                deviceId, Text(from), Text(to)))
            {
                // The first row seen at a rate creates its running total; every later row at that
                // rate adds onto it.
                if (!byRate.TryGetValue(row.TaxRate, out TaxTotal? total))
                {
                    total = new TaxTotal { TaxRate = row.TaxRate };
                    byRate[row.TaxRate] = total;
                }
                total.TotalTaxIncluding += Amount(row.TotalTaxIncluding);
                total.TotalTaxExcluding += Amount(row.TotalTaxExcluding);
            }
            // An empty range yields an empty list, not null.
            return new List<TaxTotal>(byRate.Values);
        }

        public IList<JetEvent> GetJetEvents(string deviceId, bool isPurgeable, DateTime from, DateTime to)
        {
            List<JetEvent> result = new();
            // IsPurgeable is not selected, so every event is stamped with the filter value used in
            // the WHERE clause. Both date bounds are inclusive and events come back in position
            // order.
            result.AddRange(_Connection.Query<JetRow>(
                "SELECT Position, OperationCode, Description, ContextualData, OperationDate, UserLogin, PosMachineName, IsFirstDigitalSignature, PreviousDigitalSignature, DigitalSignature "
                + "FROM FiscalJetEvents WHERE DeviceId = ? AND IsPurgeable = ? AND OperationDate >= ? AND OperationDate <= ? ORDER BY Position",
                deviceId, isPurgeable ? 1 : 0, Text(from), Text(to)).ConvertAll(row => new JetEvent
            {
                Position = row.Position,
                OperationCode = row.OperationCode,
                Description = row.Description,
                ContextualData = row.ContextualData,
                OperationDate = Date(row.OperationDate),
                UserLogin = row.UserLogin,
                PosMachineName = row.PosMachineName,
                IsFirstDigitalSignature = row.IsFirstDigitalSignature != 0,
                PreviousDigitalSignature = row.PreviousDigitalSignature,
                DigitalSignature = row.DigitalSignature,
                IsPurgeable = isPurgeable
            }));
            return result;
        }

        /// <summary>
        /// Writes transaction rows first, then payment rows, one insert each. Empty lists simply
        /// write nothing. Category is stored as its integer enum value, unlike chain kinds, which
        /// are stored by name.
        /// </summary>
        public void Add(string deviceId, IList<GcrTransactionBasis> transactions, IList<GcrPaymentBasis> payments)
        {
            foreach (GcrTransactionBasis transaction in transactions)
            {
                _Connection.Execute(
                    "INSERT INTO FiscalGcrTransactionBasis (DeviceId, TicketNumber, ClosedDate, Currency, Category, RatePercent, BaseAmount, TaxAmount) VALUES (?, ?, ?, ?, ?, ?, ?, ?)",
                    deviceId, transaction.TicketNumber, Text(transaction.ClosedDate), transaction.Currency,
                    (int)transaction.Category, Amount(transaction.RatePercent), Amount(transaction.BaseAmount),
                    Amount(transaction.TaxAmount));
            }

            foreach (GcrPaymentBasis payment in payments)
            {
                _Connection.Execute(
                    "INSERT INTO FiscalGcrPaymentBasis (DeviceId, TicketNumber, ClosedDate, Currency, RatePercent, Amount) VALUES (?, ?, ?, ?, ?, ?)",
                    deviceId, payment.TicketNumber, Text(payment.ClosedDate), payment.Currency,
                    Amount(payment.RatePercent), Amount(payment.Amount));
            }
        }

        /// <summary>
        /// Reads rows in the half-open range [from, to) of ClosedDate in insertion order, then
        /// casts the stored integer back to GcrCategory.
        /// </summary>
        public IList<GcrTransactionBasis> GetTransactions(string deviceId, DateTime from, DateTime to)
        {
            List<GcrTransactionBasis> result = new();
            result.AddRange(_Connection.Query<GcrTransactionRow>(
                "SELECT TicketNumber, ClosedDate, Currency, Category, RatePercent, BaseAmount, TaxAmount FROM FiscalGcrTransactionBasis "
                + "WHERE DeviceId = ? AND ClosedDate >= ? AND ClosedDate < ? ORDER BY Id",
                deviceId, Text(from), Text(to)).ConvertAll(row => new GcrTransactionBasis
            {
                TicketNumber = row.TicketNumber,
                ClosedDate = Date(row.ClosedDate),
                Currency = row.Currency,
                Category = (GcrCategory)row.Category,
                RatePercent = Amount(row.RatePercent),
                BaseAmount = Amount(row.BaseAmount),
                TaxAmount = Amount(row.TaxAmount)
            }));
            return result;
        }

        /// <summary>
        /// Same half-open ClosedDate range and insertion order as GetTransactions, applied to
        /// payment rows.
        /// </summary>
        public IList<GcrPaymentBasis> GetPayments(string deviceId, DateTime from, DateTime to)
        {
            List<GcrPaymentBasis> result = new();
            result.AddRange(_Connection.Query<GcrPaymentRow>(
                "SELECT TicketNumber, ClosedDate, Currency, RatePercent, Amount FROM FiscalGcrPaymentBasis "
                + "WHERE DeviceId = ? AND ClosedDate >= ? AND ClosedDate < ? ORDER BY Id",
                deviceId, Text(from), Text(to)).ConvertAll(row => new GcrPaymentBasis
            {
                TicketNumber = row.TicketNumber,
                ClosedDate = Date(row.ClosedDate),
                Currency = row.Currency,
                RatePercent = Amount(row.RatePercent),
                Amount = Amount(row.Amount)
            }));
            return result;
        }

        /// <summary>
        /// Returns up to limit unacknowledged records for the device, oldest inserted first, so a
        /// sender can drain the queue in batches and acknowledge each one.
        /// </summary>
        public IList<FiscalRecord> GetUnacknowledged(string deviceId, int limit)
        {
            List<FiscalRecord> result = new();
            result.AddRange(_Connection.Query<RecordRow>(
                "SELECT r.DeviceId, r.Kind, r.Number, r.OperationDate, r.DataToSign, r.Signature, r.KeyId, r.IsFirst, r.PreviousSignature, r.Payload "
                + "FROM FiscalOutbox o JOIN FiscalRecords r ON r.DeviceId = o.DeviceId AND r.Kind = o.Kind AND r.Number = o.Number "
                + "WHERE o.IsAcknowledged = 0 AND o.DeviceId = ? ORDER BY r.Id LIMIT ?", deviceId, limit).ConvertAll(ToRecord));
            return result;
        }

        /// <summary>
        /// Touches only rows still unacknowledged, so calling it again for the same record has no
        /// further effect. An unknown record matches nothing and is silently ignored.
        /// </summary>
        public void Acknowledge(string deviceId, ChainKind kind, string number)
        {
            _Connection.Execute(
                "UPDATE FiscalOutbox SET IsAcknowledged = 1 WHERE DeviceId = ? AND Kind = ? AND Number = ? AND IsAcknowledged = 0",
                deviceId, kind.ToString(), number);
        }

        /// <summary>
        /// Returns null when no identity has been stored for the device.
        /// </summary>
        TaxpayerIdentity? ITaxpayerIdentityStore.Get(string deviceId)
        {
            IdentityRow? row = _Connection.Query<IdentityRow>(
                "SELECT DeviceId, Siren, Siret, VatNumber, NafCode, Address, SoftwareVersion FROM FiscalTaxpayerIdentity WHERE DeviceId = ?",
                deviceId).FirstOrDefault();
            return row == null ? null : new TaxpayerIdentity
            {
                DeviceId = row.DeviceId,
                Siren = row.Siren,
                Siret = row.Siret,
                VatNumber = row.VatNumber,
                NafCode = row.NafCode,
                Address = row.Address,
                SoftwareVersion = row.SoftwareVersion
            };
        }

        /// <summary>
        /// Replaces any existing identity for the device. The key written is the deviceId argument,
        /// not identity.DeviceId.
        /// </summary>
        void ITaxpayerIdentityStore.Put(string deviceId, TaxpayerIdentity identity)
        {
            _Connection.Execute(
                "INSERT OR REPLACE INTO FiscalTaxpayerIdentity (DeviceId, Siren, Siret, VatNumber, NafCode, Address, SoftwareVersion) VALUES (?, ?, ?, ?, ?, ?, ?)",
                deviceId, identity.Siren, identity.Siret, identity.VatNumber, identity.NafCode, identity.Address,
                identity.SoftwareVersion);
        }

        /// <summary>
        /// Looks up the anchor saved for one boot, or returns null when that boot has none.
        /// </summary>
        ClockAnchor? IClockAnchorStore.Get(string bootId)
        {
            AnchorRow? row = _Connection.Query<AnchorRow>(
                "SELECT BootId, ServerTime, MonotonicMilliseconds, OffsetMilliseconds FROM FiscalClockAnchor WHERE BootId = ?",
                bootId).FirstOrDefault();
            return row == null ? null : new ClockAnchor
            {
                BootId = row.BootId,
                ServerTime = Date(row.ServerTime),
                MonotonicMilliseconds = row.MonotonicMilliseconds,
                OffsetMilliseconds = row.OffsetMilliseconds
            };
        }

        /// <summary>
        /// INSERT OR REPLACE keeps one anchor per boot; saving again for the same BootId overwrites
        /// the earlier values.
        /// </summary>
        void IClockAnchorStore.Put(ClockAnchor anchor)
        {
            _Connection.Execute(
                "INSERT OR REPLACE INTO FiscalClockAnchor (BootId, ServerTime, MonotonicMilliseconds, OffsetMilliseconds) VALUES (?, ?, ?, ?)",
                anchor.BootId, Text(anchor.ServerTime), anchor.MonotonicMilliseconds, anchor.OffsetMilliseconds);
        }

        /// <summary>
        /// Flags records at or before the given date as flushed and returns how many changed.
        /// Records already flagged are skipped, so the count covers only new ones.
        /// </summary>
        public int MarkFlushed(string deviceId, ChainKind kind, DateTime upToOperationDate)
        {
            return _Connection.Execute(
                "UPDATE FiscalRecords SET IsFlushed = 1 WHERE DeviceId = ? AND Kind = ? AND OperationDate <= ? AND IsFlushed = 0",
                deviceId, kind.ToString(), Text(upToOperationDate));
        }

        /// <summary>
        /// Deletes only records that are both flushed and acknowledged in the outbox, so a record
        /// still waiting to be sent survives even after MarkFlushed. Returns the number of rows
        /// removed.
        /// </summary>
        public int DeleteFlushed(string deviceId, ChainKind kind)
        {
            return _Connection.Execute(
                "DELETE FROM FiscalRecords WHERE DeviceId = ? AND Kind = ? AND IsFlushed = 1 "
                + "AND EXISTS (SELECT 1 FROM FiscalOutbox o WHERE o.DeviceId = FiscalRecords.DeviceId AND o.Kind = FiscalRecords.Kind AND o.Number = FiscalRecords.Number AND o.IsAcknowledged = 1)",
                deviceId, kind.ToString());
        }

        /// <summary>
        /// Writes with the invariant culture so the text is the same on every machine, whatever its
        /// regional settings.
        /// </summary>
        private static string Text(DateTime value)
        {
            return value.ToString(DateFormat, CultureInfo.InvariantCulture);
        }
        
        /// <summary>
        /// Throws on text that does not match DateFormat exactly. The result has
        /// DateTimeKind.Unspecified because the kind is never stored.
        /// </summary>
        private static DateTime Date(string text)
        {
            return DateTime.ParseExact(text, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }
        
        /// <summary>
        /// Decimal text keeps its scale, so 12.50m is written as "12.50" and reads back with two
        /// decimal places.
        /// </summary>
        private static string Amount(decimal value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
        
        /// <summary>
        /// Also accepts exponent forms such as "1E+2", which parse to 100.
        /// </summary>
        private static decimal Amount(string text)
        {
            return decimal.Parse(text, NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
        }
        
        /// <summary>
        /// Enum.Parse works from the stored kind name, so renaming a ChainKind member would make
        /// rows written under the old name fail to load.
        /// </summary>
        private static FiscalRecord ToRecord(RecordRow row)
        {
            return new FiscalRecord
            {
                DeviceId = row.DeviceId,
                Kind = Enum.Parse<ChainKind>(row.Kind),
                Number = row.Number,
                OperationDate = Date(row.OperationDate),
                DataToSign = row.DataToSign,
                Signature = row.Signature,
                KeyId = row.KeyId,
                IsFirst = row.IsFirst != 0,
                PreviousSignature = row.PreviousSignature,
                Payload = row.Payload
            };
        }

        /// <summary>
        /// The query maps result columns onto these properties by name, so each property name must
        /// match the column name in the SELECT. The empty-string defaults keep non-nullable
        /// properties non-null even before mapping.
        /// </summary>
        public sealed class RecordRow
        {
            public string DeviceId { get; set; } = "";
            public string Kind { get; set; } = "";
            public string Number { get; set; } = "";
            public string OperationDate { get; set; } = "";
            public string DataToSign { get; set; } = "";
            public string Signature { get; set; } = "";
            public string KeyId { get; set; } = "";
            public int IsFirst { get; set; }
            public string? PreviousSignature { get; set; }
            public string? Payload { get; set; }
        }

        /// <summary>
        /// The sums are held as text and parsed by Amount. The "0" defaults stand in only until a
        /// column value is mapped.
        /// </summary>
        public sealed class GrandTotalRow
        {
            public string Signature { get; set; } = "";
            public string InfiniteSum { get; set; } = "0";
            public string InfiniteSumAbs { get; set; } = "0";
            public int PeriodIndex { get; set; }
            public string? PeriodLastEndDate { get; set; }
        }

        /// <summary>
        /// The four nullable-looking text columns have no default, so they stay null when the
        /// stored value is NULL.
        /// </summary>
        public sealed class JetRow
        {
            public int Position { get; set; }
            public string OperationCode { get; set; } = "";
            public string Description { get; set; }
            public string ContextualData { get; set; }
            public string OperationDate { get; set; } = "";
            public string UserLogin { get; set; } = "";
            public string PosMachineName { get; set; } = "";
            public int IsFirstDigitalSignature { get; set; }
            public string PreviousDigitalSignature { get; set; }
            public string DigitalSignature { get; set; } = "";
        }

        /// <summary>
        /// Category holds the integer value of GcrCategory; the amounts are decimal text.
        /// </summary>
        public sealed class GcrTransactionRow
        {
            public string TicketNumber { get; set; } = "";
            public string ClosedDate { get; set; } = "";
            public string Currency { get; set; } = "";
            public int Category { get; set; }
            public string RatePercent { get; set; } = "0";
            public string BaseAmount { get; set; } = "0";
            public string TaxAmount { get; set; } = "0";
        }

        public sealed class GcrPaymentRow
        {
            public string TicketNumber { get; set; } = "";
            public string ClosedDate { get; set; } = "";
            public string Currency { get; set; } = "";
            public string RatePercent { get; set; } = "0";
            public string Amount { get; set; } = "0";
        }

        /// <summary>
        /// TaxRate is read as a double and serves as the grouping key in GetTaxTotals.
        /// </summary>
        public sealed class TaxRow
        {
            public double TaxRate { get; set; }
            public string TotalTaxIncluding { get; set; } = "0";
            public string TotalTaxExcluding { get; set; } = "0";
        }

        /// <summary>
        /// Every identity field except DeviceId can come back null when its column is NULL.
        /// </summary>
        public sealed class IdentityRow
        {
            public string DeviceId { get; set; } = "";
            public string Siren { get; set; }
            public string Siret { get; set; }
            public string VatNumber { get; set; }
            public string NafCode { get; set; }
            public string Address { get; set; }
            public string SoftwareVersion { get; set; }
        }

        /// <summary>
        /// Both millisecond values map to 64-bit longs, as stored by IClockAnchorStore.Put.
        /// </summary>
        public sealed class AnchorRow
        {
            public string BootId { get; set; } = "";
            public string ServerTime { get; set; } = "";
            public long MonotonicMilliseconds { get; set; }
            public long OffsetMilliseconds { get; set; }
        }
    }
}
