/*
 * Declares a key-based cache with sync and async get, set and get-or-create members, an optional
 * expiration on writes, and Remove and Clear.
 */
using System;
using System.Threading.Tasks;

namespace Brimera.TechnicalServices
{
    public interface ICacheService
    {
        T Get<T>(string key);
        Task<T> GetAsync<T>(string key);
        void Set<T>(string key, T value, TimeSpan? expiration = null);
        Task SetAsync<T>(string key, T value, TimeSpan? expiration = null);
        T GetOrCreate<T>(string key, Func<T> factory, TimeSpan? expiration = null);
        Task<T> GetOrCreateAsync<T>(string key, Func<Task<T>> factory, TimeSpan? expiration = null);
        void Remove(string key);
        void Clear();
    }
}
