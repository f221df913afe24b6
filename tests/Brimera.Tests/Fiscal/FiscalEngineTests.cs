/*
 * Drives FiscalEngine against a SQLite store in memory. Tickets advance the numbering and running
 * grand totals, a day closure signs the period total and logs events, and tickets dated before the
 * last closure are refused. A wrapper signer also lets a second write land mid-signature. Each
 * test instance opens its own connection, so no chain state carries between tests.
 */
using System.Security.Cryptography;
using Brimera.Fiscal;
using Brimera.Infrastructure.Persistence.Sqlite.Fiscal;
using SQLite;
using Xunit;

namespace Brimera.Tests.Fiscal;

public class FiscalEngineTests : IDisposable
{
    const string Device = "POS1";
    /// <summary>
    /// An in-memory database lives only as long as this connection, which Dispose closes.
    /// </summary>
    readonly SQLiteConnection _Connection = new(":memory:");
    readonly SqliteFiscalStore _Store;
    readonly EcdsaFiscalSigner _Signer = NewSigner();

    public FiscalEngineTests()
    {
        // The schema is migrated before the store is built on the connection.
        FiscalSqliteSchema.Migrate(_Connection);
        _Store = new SqliteFiscalStore(_Connection);
    }

    public void Dispose()
    {
        _Signer.Dispose();
        _Connection.Dispose();
    }

    /// <summary>
    /// Same blob layout as the chain tests: an 8-byte header, then X, Y and D in 32-byte fields at
    /// 8, 40 and 72.
    /// </summary>
    internal static EcdsaFiscalSigner NewSigner()
    {
        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var p = key.ExportParameters(true);
        var blob = new byte[104];
        BitConverter.GetBytes(0x32534345u).CopyTo(blob, 0);
        BitConverter.GetBytes(32).CopyTo(blob, 4);
        p.Q.X!.CopyTo(blob, 8);
        p.Q.Y!.CopyTo(blob, 40);
        p.D!.CopyTo(blob, 72);
        return EcdsaFiscalSigner.FromPrivateBlob("K1", blob);
    }

    /// <summary>
    /// A test can swap in a wrapping signer, and the engine otherwise uses the shared one.
    /// </summary>
    FiscalEngine Engine(IFiscalSigner signer = null) => new(signer ?? _Signer, "K1", new SystemFiscalClock());

    /// <summary>
    /// One 20% tax line: excluding tax is revenue / 1.2 and the tax is the difference, so 10 gives
    /// about 8.33 and 1.67.
    /// </summary>
    static ReceiptInput Ticket(DateTime closed, decimal revenue) => new()
    {
        DeviceId = Device,
        Numbering = new DocumentNumbering { Prefix = "T", FinancialPeriod = "2024", MachineId = "1" },
        ClosedDate = closed, SalesOrderType = "Vente", UserLogin = "anne", Currency = "EUR",
        TaxTotals = [new TaxTotal { TaxRate = 20, TotalTaxIncluding = revenue, TotalTaxExcluding = revenue / 1.2m }],
        TotalDue = revenue, Revenue = revenue, TotalDueExcludingTax = revenue / 1.2m,
        GcrLines = [new GcrLine { Category = GcrCategory.Tlb1, RatePercent = 20, BaseAmount = revenue / 1.2m, TaxAmount = revenue - revenue / 1.2m }],
        PaymentAmounts = [revenue],
    };

    [Fact]
    public void Receipts_carry_running_grand_totals_refunds_counting_positive_in_the_absolute_sum()
    {
        var engine = Engine();
        engine.SignReceipt(_Store, Ticket(new DateTime(2024, 3, 1, 10, 0, 0), 10m));
        // A negative revenue stands for a refund in the grand totals.
        var refund = engine.SignReceipt(_Store, Ticket(new DateTime(2024, 3, 1, 11, 0, 0), -4m));

        var head = _Store.GetHead(ChainKind.ReceiptGT, Device);
        // 10 + (-4) = 6 for the signed sum and 10 + 4 = 14 for the absolute sum.
        Assert.Equal(6m, head.InfiniteSum);
        Assert.Equal(14m, head.InfiniteSumAbs);
        Assert.Equal(refund.GrandTotal.Signature, head.Signature);
        // Prefix T, period 2024, machine 1 and sequence 2 form the refund's number.
        Assert.Equal("T2024-1-2", refund.Receipt.Number);
    }

    [Fact]
    public void A_day_closure_signs_the_period_total_logs_it_and_signs_the_grand_cumuls()
    {
        var engine = Engine();
        engine.SignReceipt(_Store, Ticket(new DateTime(2024, 3, 1, 10, 0, 0), 10m));
        engine.SignReceipt(_Store, Ticket(new DateTime(2024, 3, 1, 11, 0, 0), 20m));

        var end = new DateTime(2024, 3, 2);
        // The period ends at midnight on 2 March, so the closure is numbered after the day it
        // covers, 20240301, and totals 10 + 20 = 30.
        var closure = engine.Close(_Store, ClosureKind.Day, Device, "anne", end);

        Assert.Equal(ChainKind.PeriodGT, closure.Kind);
        Assert.Equal("20240301", closure.Number);
        Assert.Contains("\"GrandTotalValue\":\"30\"", closure.Payload);
        Assert.Equal(end, FiscalEngine.LastClosureEnd(_Store, Device));
        var jet = _Store.GetJetEvents(Device, false, DateTime.MinValue, DateTime.MaxValue);
        // The event log holds these two operation codes, in this order.
        Assert.Equal(new[] { "50", "296" }, jet.Select(e => e.OperationCode));
        Assert.Single(_Store.GetRecords(Device, ChainKind.GcrTransaction, DateTime.MinValue, DateTime.MaxValue));
        // Closing again with the same end is refused.
        Assert.Throws<FiscalException>(() => engine.Close(_Store, ClosureKind.Day, Device, "anne", end));
    }

    [Fact]
    public void A_ticket_dated_before_the_last_closure_is_refused_and_takes_no_number()
    {
        var engine = Engine();
        engine.SignReceipt(_Store, Ticket(new DateTime(2024, 3, 1, 10, 0, 0), 10m));
        engine.Close(_Store, ClosureKind.Day, Device, "anne", new DateTime(2024, 3, 2));

        var refused = Assert.Throws<ClockBeforeClosureException>(
            () => engine.SignReceipt(_Store, Ticket(new DateTime(2024, 3, 1, 23, 0, 0), 5m)));
        Assert.Equal(new DateTime(2024, 3, 2), refused.LastClosureEnd);

        var next = engine.SignReceipt(_Store, Ticket(new DateTime(2024, 3, 2, 9, 0, 0), 5m));
        // The refused ticket took no number, so the next one is number 2.
        Assert.Equal("T2024-1-2", next.Receipt.Number);
    }

    [Fact]
    public void A_chain_head_moved_by_another_writer_during_signing_is_a_concurrency_failure()
    {
        var signer = new InterleavingSigner(_Signer);
        var engine = Engine(signer);
        NoteInput Note(string number) => new()
        {
            DeviceId = Device, CreateDate = new DateTime(2024, 3, 1, 10, 0, 0), SalesOrderNumber = number,
            TaxTotals = [new TaxTotal { TaxRate = 20, TotalTaxIncluding = 12m, TotalTaxExcluding = 10m }], TotalDue = 12m,
        };
        // Signing N1 runs the N2 signing first, which moves the note chain head before N1 is
        // written.
        signer.WhileSigning = () => engine.SignNote(_Store, Note("N2"));

        var conflict = Assert.Throws<FiscalConcurrencyException>(() => engine.SignNote(_Store, Note("N1")));
        Assert.Equal(ChainKind.Note, conflict.Kind);
    }

    /// <summary>Signs through the real signer, letting another write land on the first signature.</summary>
    sealed class InterleavingSigner(IFiscalSigner inner) : IFiscalSigner
    {
        /// <summary>
        /// Runs once, inside the next signature, before the real signing.
        /// </summary>
        public Action WhileSigning;

        public string Sign(string keyId, string data)
        {
            // The action is cleared before it runs, so the nested signing it starts does not run
            // it again.
            var interleaved = WhileSigning;
            WhileSigning = null;
            interleaved?.Invoke();
            return inner.Sign(keyId, data);
        }

        public bool Verify(string keyId, string data, string signature) => inner.Verify(keyId, data, signature);
    }
}
