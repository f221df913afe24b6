/*
 * Wraps an injected HttpClient for JSON and raw requests. Every public method builds its message
 * through CreateRequest and sends it. It then either deserializes the body case-insensitively
 * through ReadJsonAsync or returns it as text or bytes. EnsureSuccessAsync turns any non-success
 * status into an HttpRequestException carrying the status code and the response body. The request
 * and response are disposed when the method returns.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Brimera.TechnicalServices;

namespace Brimera.Infrastructure.Http;

/// <summary>
/// Implémentation de IHttpService utilisant HttpClient (String-First).
/// </summary>
public class HttpService : IHttpService {
    #region Champs Privés
    /// <summary>
    /// Supplied by the caller and never disposed by this class.
    /// </summary>
    private readonly HttpClient _HttpClient;

    /// <summary>
    /// Used only when reading; request bodies are serialized with the serializer defaults.
    /// </summary>
    private static readonly JsonSerializerOptions S_DefaultJsonOptions = new() {
        PropertyNameCaseInsensitive = true
    };
    #endregion

    #region Constructeur
    /// <summary>
    /// Initialise une nouvelle instance du service HTTP.
    /// </summary>
    public HttpService(HttpClient httpClient) {
        _HttpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
    }
    #endregion

    #region Méthodes Publiques
    /// <inheritdoc />
    public async Task<T> GetAsync<T>(string url, CancellationToken cancellationToken = default, IReadOnlyDictionary<string, string>? headers = null) {
        using var request = CreateRequest(HttpMethod.Get, url, headers: headers);
        using var response = await _HttpClient.SendAsync(request, cancellationToken);
        // The using declaration disposes the response only after ReadJsonAsync has finished
        // reading the body.
        return await ReadJsonAsync<T>(response, cancellationToken);
    }

    /// <inheritdoc />
    public async Task<TResponse> PostAsync<TRequest, TResponse>(string url, TRequest data, CancellationToken cancellationToken = default, IReadOnlyDictionary<string, string>? headers = null) {
        // The body is serialized before the request is built, so a serialization error throws
        // before anything is sent.
        using var content = CreateJsonContent(data);
        using var request = CreateRequest(HttpMethod.Post, url, content, headers);
        using var response = await _HttpClient.SendAsync(request, cancellationToken);
        return await ReadJsonAsync<TResponse>(response, cancellationToken);
    }

    /// <inheritdoc />
    public async Task<TResponse> PutAsync<TRequest, TResponse>(string url, TRequest data, CancellationToken cancellationToken = default, IReadOnlyDictionary<string, string>? headers = null) {
        using var content = CreateJsonContent(data);
        using var request = CreateRequest(HttpMethod.Put, url, content, headers);
        using var response = await _HttpClient.SendAsync(request, cancellationToken);
        return await ReadJsonAsync<TResponse>(response, cancellationToken);
    }

    /// <inheritdoc />
    public async Task DeleteAsync(string url, CancellationToken cancellationToken = default, IReadOnlyDictionary<string, string>? headers = null) {
        using var request = CreateRequest(HttpMethod.Delete, url, headers: headers);
        using var response = await _HttpClient.SendAsync(request, cancellationToken);
        // On success the response body is ignored; on failure it is read into the exception
        // message.
        await EnsureSuccessAsync(response, cancellationToken);
    }

    /// <summary>
    /// Envoie une requête GET au serveur cible et retourne la réponse formatée en texte brut.
    /// </summary>
    public async Task<string> GetStringAsync(string url, CancellationToken cancellationToken = default, IReadOnlyDictionary<string, string>? headers = null) {
        using var request = CreateRequest(HttpMethod.Get, url, headers: headers);
        using var response = await _HttpClient.SendAsync(request, cancellationToken);
        // Checked before reading so an error body is never returned as if it were the content.
        await EnsureSuccessAsync(response, cancellationToken);
        return await response.Content.ReadAsStringAsync(cancellationToken);
    }

    /// <summary>
    /// Envoie une requête GET au serveur cible et retourne la réponse formatée en binaire brut.
    /// </summary>
    public async Task<byte[]> GetBytesAsync(string url, CancellationToken cancellationToken = default, IReadOnlyDictionary<string, string>? headers = null) {
        using var request = CreateRequest(HttpMethod.Get, url, headers: headers);
        using var response = await _HttpClient.SendAsync(request, cancellationToken);
        await EnsureSuccessAsync(response, cancellationToken);
        return await response.Content.ReadAsByteArrayAsync(cancellationToken);
    }
    #endregion

    #region Méthodes Privées
    /// <summary>
    /// Uses default options, so property names keep their declared casing; a null value is sent as
    /// the JSON literal null.
    /// </summary>
    private static StringContent CreateJsonContent<TRequest>(TRequest data) {
        var json = JsonSerializer.Serialize(data);
        return new StringContent(json, Encoding.UTF8, "application/json");
    }

    private static HttpRequestMessage CreateRequest(HttpMethod method, string url, HttpContent? content = null, IReadOnlyDictionary<string, string>? headers = null) {
        // A relative url is resolved against the client's base address when sent.
        var request = new HttpRequestMessage(method, url);
        if (content is not null) {
            request.Content = content;
        }

        if (headers is not null) {
            foreach (var header in headers) {
                // Values are not validated. Content headers such as Content-Type are refused by
                // the request header collection and, with the result ignored, dropped.
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
        }

        return request;
    }

    private static async Task<T> ReadJsonAsync<T>(HttpResponseMessage response, CancellationToken cancellationToken) {
        await EnsureSuccessAsync(response, cancellationToken);
        var json = await response.Content.ReadAsStringAsync(cancellationToken);
        // With case-insensitive matching, {"name":"x"} fills a Name property. A body of null
        // yields default despite the non-null return type, and an empty body throws JsonException.
        return JsonSerializer.Deserialize<T>(json, S_DefaultJsonOptions)!;
    }

    private static async Task EnsureSuccessAsync(HttpResponseMessage response, CancellationToken cancellationToken) {
        if (response.IsSuccessStatusCode) {
            return;
        }

        var content = await response.Content.ReadAsStringAsync(cancellationToken);
        // For a 404 with body "missing" the message is "HTTP 404 NotFound: missing", and
        // StatusCode lets callers branch without parsing it.
        throw new HttpRequestException($"HTTP {(int)response.StatusCode} {response.StatusCode}: {content}", null, response.StatusCode);
    }
    #endregion
}
