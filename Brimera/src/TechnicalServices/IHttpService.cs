/*
 * Declares an asynchronous HTTP contract returning typed results, raw text or raw bytes, where
 * each call takes an optional cancellation token and optional per-call headers.
 */
namespace Brimera.TechnicalServices;

public interface IHttpService
{
	Task<T> GetAsync<T>(string url, CancellationToken cancellationToken = default, IReadOnlyDictionary<string, string>? headers = null);
	/// <summary>
	/// The request and response have separate type parameters, so the body sent and the result
	/// returned can be different types.
	/// </summary>
	Task<TResponse> PostAsync<TRequest, TResponse>(string url, TRequest data, CancellationToken cancellationToken = default, IReadOnlyDictionary<string, string>? headers = null);
	Task<TResponse> PutAsync<TRequest, TResponse>(string url, TRequest data, CancellationToken cancellationToken = default, IReadOnlyDictionary<string, string>? headers = null);
	/// <summary>
	/// Returns a plain Task, so callers get no response body.
	/// </summary>
	Task DeleteAsync(string url, CancellationToken cancellationToken = default, IReadOnlyDictionary<string, string>? headers = null);
	Task<string> GetStringAsync(string url, CancellationToken cancellationToken = default, IReadOnlyDictionary<string, string>? headers = null);
	Task<byte[]> GetBytesAsync(string url, CancellationToken cancellationToken = default, IReadOnlyDictionary<string, string>? headers = null);
}
