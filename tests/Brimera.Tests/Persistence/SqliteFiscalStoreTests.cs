/*
 * Signs three notes through FiscalEngine into a SQLite file and closes that connection. It then
 * reopens the file and checks that the chain comes back in number order, with its first flag,
 * verifiable and with the right head signature. The signer is built by FiscalEngineTests.NewSigner
 * and disposed at the end. The finally block deletes the file even when an assertion fails.
 */
using Brimera.Fiscal;
using Brimera.Infrastructure.Persistence.Sqlite.Fiscal;
using Brimera.Tests.Fiscal;
using SQLite;
using Xunit;

namespace Brimera.Tests.Persistence;

public class SqliteFiscalStoreTests
{
    [Fact]
    public void A_signed_chain_is_kept_in_the_file_and_read_back_verifiable()
    {
        var path = Path.Combine(Path.GetTempPath(), $"fiscal-{Guid.NewGuid():N}.db");
        using var signer = FiscalEngineTests.NewSigner();
        try
        {
            using (var connection = new SQLiteConnection(path))
            {
                FiscalSqliteSchema.Migrate(connection);
                var store = new SqliteFiscalStore(connection);
                var engine = new FiscalEngine(signer, "K1", new SystemFiscalClock());
                // Minutes 1 to 3 give each note its own CreateDate and the numbers N1 to N3. Each
                // note has the same 11 total with a 10% tax line.
                for (var i = 1; i <= 3; i++)
                    engine.SignNote(store, new NoteInput
                    {
                        DeviceId = "POS1", CreateDate = new DateTime(2024, 3, 1, 10, i, 0), SalesOrderNumber = "N" + i,
                        TaxTotals = [new TaxTotal { TaxRate = 10, TotalTaxIncluding = 11m, TotalTaxExcluding = 10m }],
                        TotalDue = 11m,
                    });
            }

            // A second connection shows the records come from the file and not from the first
            // store. Migrate runs again, this time over an existing schema.
            using (var connection = new SQLiteConnection(path))
            {
                FiscalSqliteSchema.Migrate(connection);
                var store = new SqliteFiscalStore(connection);
                var records = store.GetRecords("POS1", ChainKind.Note, DateTime.MinValue, DateTime.MaxValue);

                Assert.Equal(new[] { "N1", "N2", "N3" }, records.Select(r => r.Number));
                Assert.True(records[0].IsFirst);
                // Verify is expected to return null for a sound chain. The head kept for POS1's
                // note chain must equal the last record's signature.
                Assert.Null(FiscalChainVerifier.Verify(records, signer));
                Assert.Equal(records[2].Signature, store.GetHead(new ChainKey("POS1", ChainKind.Note)));
            }
        }
        finally
        {
            File.Delete(path);
        }
    }
}
