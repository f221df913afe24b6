using SQLite;
using System.Linq.Expressions;

namespace Brimera.Infrastructure.Persistence.Sqlite.Repositories
{
    /// <summary>
    /// Interface générique pour accéder aux données locales SQLite.
    /// Évite de coupler les services à SQLiteAsyncConnection directement.
    /// </summary>
    public interface ILocalRepository<T> where T : new()
    {
        Task<int> InsertAsync(T item);
        Task<int> InsertAllAsync(IEnumerable<T> items);
        Task<int> UpdateAsync(T item);
        Task<int> DeleteAsync(T item);
        /// <summary>
        /// Takes the id as object so one contract serves any primary-key type; the nullable result
        /// allows for a missing row.
        /// </summary>
        Task<T?> GetByIdAsync(object id);
        Task<List<T>> GetAllAsync();
        Task<int> CountAsync();
        /// <summary>
        /// Clears every record of T, not a filtered subset.
        /// </summary>
        Task<int> DeleteAllAsync();
    }
}
