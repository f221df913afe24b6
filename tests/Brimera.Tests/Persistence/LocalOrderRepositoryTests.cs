/*
 * Writes a started order and a closed order through LocalOrderRepository into a new SQLite file
 * with a unique temp name. It then marks the closed order as synced and checks the active,
 * unsynced and by-id queries. Each query must see the state written by the earlier calls.
 */
using Brimera.Infrastructure.Persistence.Sqlite;
using Brimera.Infrastructure.Persistence.Sqlite.Models;
using Brimera.Infrastructure.Persistence.Sqlite.Repositories;
using Brimera.Objects;
using Xunit;

namespace Brimera.Tests.Persistence;

public class LocalOrderRepositoryTests
{
    [Fact]
    public async Task Orders_kept_offline_are_found_by_activity_and_sync_state()
    {
        var path = Path.Combine(Path.GetTempPath(), $"local-{Guid.NewGuid():N}.db");
        var repository = new LocalOrderRepository(new LocalDatabase(path));
        var open = new LocalOrder { SalesOrderId = Guid.NewGuid(), CreateDate = DateTime.Now, Status = ESalesStatus.Started, Name = "T1" };
        var closed = new LocalOrder { SalesOrderId = Guid.NewGuid(), CreateDate = DateTime.Now, Status = ESalesStatus.Closed, Name = "T2" };

        await repository.InsertAllAsync([open, closed]);
        await repository.MarkAsSyncedAsync(closed.SalesOrderId);

        // Only the Started order is expected as active and as unsynced. MarkAsSyncedAsync has
        // stamped LastSyncedAt on the Closed one, which the lookup by id then shows.
        Assert.Equal(open.SalesOrderId, Assert.Single(await repository.GetActiveOrdersAsync()).SalesOrderId);
        Assert.Equal(open.SalesOrderId, Assert.Single(await repository.GetUnsyncedOrdersAsync()).SalesOrderId);
        Assert.NotNull((await repository.GetByIdAsync(closed.SalesOrderId)).LastSyncedAt);
    }
}
