// Example: signs a few tickets into 014's SQLite fiscal store with 007's engine, closes the day, verifies the chains
// and prints what the store gives back. The database file is the first argument (by default a new file in the temp
// folder); the signing key (ECDSA P-256, as a CNG blob) is made for the run.
using System.Security.Cryptography;
using Brimera.Fiscal;
using Brimera.Infrastructure.Persistence.Sqlite.Fiscal;
using SQLite;

const string Device = "CAISSE1";
string path = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), $"fiscal-{Guid.NewGuid():N}.db");
using var connection = new SQLiteConnection(path);
FiscalSqliteSchema.Migrate(connection);
IFiscalStore store = new SqliteFiscalStore(connection);
using var signer = NewSigner("K1");
var engine = new FiscalEngine(signer, "K1", new SystemFiscalClock());

DateTime day = DateTime.Today;
foreach (var (hour, total) in new[] { (10, 12.00m), (12, 30.50m), (15, 7.20m) })
{
    decimal excluding = Math.Round(total / 1.1m, 2);
    SignedReceipt signed = engine.SignReceipt(store, new ReceiptInput
    {
        DeviceId = Device,
        Numbering = new DocumentNumbering { Prefix = "T", FinancialPeriod = day.ToString("yyyy"), MachineId = "1" },
        ClosedDate = day.AddHours(hour), SalesOrderType = "SP", UserLogin = "admin", Currency = "EUR",
        TaxTotals = [new TaxTotal { TaxRate = 0.1, TotalTaxIncluding = total, TotalTaxExcluding = excluding }],
        TotalDue = total, Revenue = total, TotalDueExcludingTax = excluding,
        GcrLines = [new GcrLine { Category = GcrCategory.Tlb1, RatePercent = 10, BaseAmount = excluding, TaxAmount = total - excluding }],
        PaymentAmounts = [total],
    });
    Console.WriteLine($"Signed ticket {signed.Receipt.Number}: {total} EUR");
}
FiscalRecord closure = engine.Close(store, ClosureKind.Day, Device, "admin", day.AddDays(1));
Console.WriteLine($"Closed the day {closure.Number}: {closure.Payload}");

foreach (ChainKind kind in new[] { ChainKind.Receipt, ChainKind.ReceiptGT, ChainKind.PeriodGT, ChainKind.GcrTransaction })
{
    IList<FiscalRecord> records = store.Periods.GetRecords(Device, kind, DateTime.MinValue, DateTime.MaxValue);
    ChainFault fault = FiscalChainVerifier.Verify(records, signer);
    Console.WriteLine($"{kind}: {records.Count} record(s), {(fault == null ? "chain verified" : $"broken at {fault.Number}: {fault.Reason}")}");
    foreach (FiscalRecord record in records)
        Console.WriteLine($"  {record.Number} {record.OperationDate:yyyy-MM-dd HH:mm:ss} signed: {record.DataToSign}");
}
foreach (JetEvent jetEvent in store.Periods.GetJetEvents(Device, false, DateTime.MinValue, DateTime.MaxValue))
    Console.WriteLine($"JET {jetEvent.Position} {jetEvent.OperationCode} {jetEvent.Description}: {jetEvent.ContextualData}");
Console.WriteLine($"Store: {path}");

// A P-256 private key in the CNG blob layout EcdsaFiscalSigner reads: magic, key length, X, Y, D.
static EcdsaFiscalSigner NewSigner(string keyId)
{
    using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
    ECParameters parameters = key.ExportParameters(true);
    var blob = new byte[104];
    BitConverter.GetBytes(0x32534345u).CopyTo(blob, 0);
    BitConverter.GetBytes(32).CopyTo(blob, 4);
    parameters.Q.X!.CopyTo(blob, 8);
    parameters.Q.Y!.CopyTo(blob, 40);
    parameters.D!.CopyTo(blob, 72);
    return EcdsaFiscalSigner.FromPrivateBlob(keyId, blob);
}
