using SQLite;

namespace Brimera.Infrastructure.Persistence.Sqlite;

/// <summary>
/// Couche d'accès à la base de données SQLite locale
/// </summary>
public class LocalDatabase
{
    private readonly SQLiteAsyncConnection _Database;
    private Task? _InitTask;
    private readonly object _InitLock = new();

    public LocalDatabase(string dbPath)
    {
        _Database = new SQLiteAsyncConnection(dbPath);
    }

    /// <summary>
    /// Initialise la base de données explicitement
    /// </summary>
    public async Task InitializeAsync(params Type[] types)
    {
        foreach (var type in types)
        {
            await _Database.CreateTableAsync(type);
        }
    }

    /// <summary>
    /// Assure l'initialisation de manière idempotente
    /// </summary>
    public Task EnsureInitializedAsync(params Type[] types)
    {
        // The lock makes concurrent first callers share one creation task instead of starting
        // parallel CreateTableAsync runs.
        lock (_InitLock)
        {
            // A faulted task is replaced so a later call retries. A task still running or already
            // completed is reused.
            if (_InitTask == null || _InitTask.IsFaulted)
            {
                // Only the types from the first successful call are created. Later calls passing
                // other types get the same cached task, and those tables are never created here.
                _InitTask = InitializeAsync(types);
            }
            return _InitTask;
        }
    }

    /// <summary>
    /// Insère un enregistrement
    /// </summary>
    public async Task<int> InsertAsync<T>(T item) where T : new()
    {
        return await _Database.InsertAsync(item);
    }

    /// <summary>
    /// Insère plusieurs enregistrements
    /// </summary>
    public async Task<int> InsertAllAsync<T>(IEnumerable<T> items) where T : new()
    {
        // All items are written in a single transaction, so one failing row leaves none inserted.
        return await _Database.InsertAllAsync(items, runInTransaction: true);
    }

    /// <summary>
    /// Met à jour un enregistrement
    /// </summary>
    public async Task<int> UpdateAsync<T>(T item) where T : new()
    {
        return await _Database.UpdateAsync(item);
    }

    /// <summary>
    /// Supprime un enregistrement
    /// </summary>
    public async Task<int> DeleteAsync<T>(T item) where T : new()
    {
        return await _Database.DeleteAsync(item);
    }

    /// <summary>
    /// Récupère un enregistrement par sa clé primaire
    /// </summary>
    public async Task<T?> GetAsync<T>(object primaryKey) where T : new()
    {
        // FindAsync returns null, not an exception, when no row has the key.
        return await _Database.FindAsync<T>(primaryKey);
    }

    /// <summary>
    /// Récupère tous les enregistrements
    /// </summary>
    public async Task<List<T>> GetAllAsync<T>() where T : new()
    {
        return await _Database.Table<T>().ToListAsync();
    }

    /// <summary>
    /// Requête avec filtre
    /// </summary>
    public async Task<List<T>> QueryAsync<T>(System.Linq.Expressions.Expression<Func<T, bool>> predicate) where T : new()
    {
        return await _Database.Table<T>().Where(predicate).ToListAsync();
    }

    /// <summary>
    /// Compte le nombre d'enregistrements
    /// </summary>
    public async Task<int> CountAsync<T>() where T : new()
    {
        return await _Database.Table<T>().CountAsync();
    }

    /// <summary>
    /// Compte le nombre d'enregistrements avec filtre
    /// </summary>
    public async Task<int> CountAsync<T>(System.Linq.Expressions.Expression<Func<T, bool>> predicate) where T : new()
    {
        return await _Database.Table<T>().CountAsync(predicate);
    }

    /// <summary>
    /// Supprime tous les enregistrements d'une table
    /// </summary>
    public async Task<int> DeleteAllAsync<T>() where T : new()
    {
        return await _Database.DeleteAllAsync<T>();
    }
    
    /// <summary>
    /// Lance une transaction SQLite
    /// </summary>
    public async Task RunInTransactionAsync(Action<SQLiteConnection> action)
    {
        await _Database.RunInTransactionAsync(action);
    }

    /// <summary>
    /// Accès direct à la connexion SQLite pour les opérations complexes
    /// </summary>
    public SQLiteAsyncConnection Connection => _Database;
}
