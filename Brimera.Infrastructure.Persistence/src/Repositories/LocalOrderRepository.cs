/*
 * Stores and queries locally kept orders through the shared LocalDatabase. Each public method
 * first awaits the database's initialization for the LocalOrder table, then hands the call to
 * LocalDatabase.
 */
using Brimera.Infrastructure.Persistence.Sqlite.Models;
using Brimera.Objects;

namespace Brimera.Infrastructure.Persistence.Sqlite.Repositories;

/// <summary>
/// Repository pour les commandes locales
/// </summary>
public class LocalOrderRepository : ILocalRepository<LocalOrder>
{
    private readonly LocalDatabase _Database;

    public LocalOrderRepository(LocalDatabase database)
    {
        _Database = database;
    }

    /// <summary>
    /// LocalDatabase keeps one initialization task under a lock and starts a new one only after a
    /// fault, so awaiting this on every call costs little once it has succeeded.
    /// </summary>
    private Task EnsureInitializedAsync() =>
        _Database.EnsureInitializedAsync(typeof(LocalOrder));

    public async Task<int> InsertAsync(LocalOrder item)
    {
        await EnsureInitializedAsync();
        return await _Database.InsertAsync(item);
    }

    public async Task<int> InsertAllAsync(IEnumerable<LocalOrder> items)
    {
        await EnsureInitializedAsync();
        // The batch runs in one transaction, so one failing item rolls back the whole insert.
        return await _Database.InsertAllAsync(items);
    }

    public async Task<int> UpdateAsync(LocalOrder item)
    {
        await EnsureInitializedAsync();
        return await _Database.UpdateAsync(item);
    }

    public async Task<int> DeleteAsync(LocalOrder item)
    {
        await EnsureInitializedAsync();
        return await _Database.DeleteAsync(item);
    }

    public async Task<LocalOrder?> GetByIdAsync(object id)
    {
        await EnsureInitializedAsync();
        // The key must match the Guid SalesOrderId; an unknown key yields null.
        return await _Database.GetAsync<LocalOrder>(id);
    }

    public async Task<List<LocalOrder>> GetAllAsync()
    {
        await EnsureInitializedAsync();
        return await _Database.GetAllAsync<LocalOrder>();
    }

    public async Task<int> CountAsync()
    {
        await EnsureInitializedAsync();
        return await _Database.CountAsync<LocalOrder>();
    }

    public async Task<int> DeleteAllAsync()
    {
        await EnsureInitializedAsync();
        return await _Database.DeleteAllAsync<LocalOrder>();
    }

    /// <summary>
    /// Récupère les commandes non synchronisées
    /// </summary>
    public async Task<List<LocalOrder>> GetUnsyncedOrdersAsync()
    {
        await EnsureInitializedAsync();
        return await _Database.QueryAsync<LocalOrder>(o => !o.IsSynced);
    }

    /// <summary>
    /// Récupère les commandes actives
    /// </summary>
    public async Task<List<LocalOrder>> GetActiveOrdersAsync()
    {
        await EnsureInitializedAsync();
        return await _Database.QueryAsync<LocalOrder>(
            o => o.Status == ESalesStatus.Started);
    }

    /// <summary>
    /// Marque une commande comme synchronisée
    /// </summary>
    public async Task MarkAsSyncedAsync(Guid salesOrderId)
    {
        // There is no explicit initialization here because GetByIdAsync and UpdateAsync each await
        // it; an unknown id changes nothing and raises nothing.
        var order = await GetByIdAsync(salesOrderId);
        if (order != null)
        {
            order.IsSynced = true;
            order.LastSyncedAt = DateTime.UtcNow;
            await UpdateAsync(order);
        }
    }

    /// <summary>
    /// Recherche des commandes par statut
    /// </summary>
    public async Task<List<LocalOrder>> GetOrdersByStatutAsync(ESalesStatus status)
    {
        await EnsureInitializedAsync();
        return await _Database.QueryAsync<LocalOrder>(o => o.Status == status);
    }

    /// <summary>
    /// Supprime les commandes anciennes (purge)
    /// </summary>
    public async Task<int> DeleteOrdersOlderThanAsync(DateTime cutoffDate)
    {
        await EnsureInitializedAsync();
        // The cutoff is strict, so an order created exactly at cutoffDate is kept.
        var oldOrders = await _Database.QueryAsync<LocalOrder>(o => o.CreateDate < cutoffDate);
        // Each delete is its own statement outside any transaction, so if one fails, the earlier
        // deletions stay and the exception propagates.
        foreach (var order in oldOrders)
        {
            await _Database.DeleteAsync(order);
        }
        // This returns the number of matched rows, which equals the deletions when the loop
        // completes; for example, three old orders give three deletes and a result of 3.
        return oldOrders.Count;
    }
}
