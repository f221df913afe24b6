/*
 * Sends JSON requests to a bot web chat API and wraps each result in an ApiResult. The Default
 * client is built in the constructor and the Long and Short ones on first use, each named after
 * its configuration and cached until RefreshConnection clears them. SendAsync adds a BotConnector
 * Authorization header and sends the request. HandleResponse then turns non-success statuses into
 * exceptions, and SendAsync catches every exception as a Failure. GetTokenAsync calls the "tokens"
 * endpoint. PostAnonymousAsync bypasses both the cached clients and the catch.
 */
using Brimera.Common;
using Brimera.Objects;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging;
using System.Net.Http.Headers;

namespace SelvoLio.TechnicalServices
{
    public class QnABotRequestProvider : IQnABotRequestProvider
    {
        private readonly IHttpClientFactory _HttpClientFactory;
        private readonly ILogger<QnABotRequestProvider> _logger;

        private HttpClient _HttpClient;
        private HttpClient _LongHttpClient;
        private HttpClient _ShortHttpClient;

        /// <summary>
        /// Static and shared by all instances. CreateHttpClient adds a trailing slash when building
        /// BaseAddress, and a change only reaches clients created afterwards.
        /// </summary>
        public static string BaseApiUrl { get; set; } = "https://webchat.botframework.com/api";

        public QnABotRequestProvider(IHttpClientFactory httpClientFactory, ILogger<QnABotRequestProvider> logger)
        {
            _HttpClientFactory = httpClientFactory;
            _logger = logger;
            _HttpClient = CreateHttpClient(EHttpClientConfiguration.Default);
        }

        /// <summary>
        /// Long and Short map to their own fields, and every other value, Default included, shares
        /// _HttpClient. A field left null by RefreshConnection is recreated on the next call.
        /// </summary>
        private HttpClient GetHttpClient(EHttpClientConfiguration httpClientConfiguration)
        {
            if (httpClientConfiguration == EHttpClientConfiguration.Long)
            {
                if (_LongHttpClient == null)
                    _LongHttpClient = CreateHttpClient(EHttpClientConfiguration.Long);
                return _LongHttpClient;
            }
            else if (httpClientConfiguration == EHttpClientConfiguration.Short)
            {
                if (_ShortHttpClient == null)
                    _ShortHttpClient = CreateHttpClient(EHttpClientConfiguration.Short);
                return _ShortHttpClient;
            }
            else // Default
            {
                if (_HttpClient == null)
                    _HttpClient = CreateHttpClient(EHttpClientConfiguration.Default);
                return _HttpClient;
            }
        }

        /// <summary>
        /// Only clears references; the next GetHttpClient call rebuilds each client with the
        /// current BaseApiUrl.
        /// </summary>
        public void RefreshConnection()
        {
            _HttpClient = null;
            _LongHttpClient = null;
            _ShortHttpClient = null;
        }

        /// <summary>
        /// The header sits on the cached client's default headers, so it is reapplied before each
        /// request and replaces whatever Authorization value was there.
        /// </summary>
        private static bool ApplyToken(HttpClient httpClient)
        {
            if (httpClient != null)
            {
                AddBotConnectorAuthenticationHeader(httpClient, "YOUR_BOT_SECRET");
                return true;
            }
            return false;
        }

        /// <summary>
        /// No cancellation token is accepted, so callers cannot cancel a request once it is sent.
        /// </summary>
        private async Task<ApiResult<TResult>> SendAsync<TResult>(HttpMethod method, string uri, object? body = null, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
        {
            try
            {
                var httpClient = GetHttpClient(httpClientConfiguration);
                ApplyToken(httpClient);

                var request = new HttpRequestMessage(method, uri);
                // Without a body the request carries no content, as for GET and DELETE.
                if (body != null)
                {
                    var contentAsString = ObjectHelper.SerializeObject(body);
                    var content = new StringContent(contentAsString);
                    // StringContent defaults to text/plain, so the content type is overwritten
                    // with application/json.
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    request.Content = content;
                }

                var response = await httpClient.SendAsync(request);
                await HandleResponse(response);
                var serialized = await response.Content.ReadAsStringAsync();
                // Task.Run moves parsing onto the thread pool, off the calling thread.
                var result = await Task.Run(() => ObjectHelper.DeserializeObject<TResult>(serialized));
                return ApiResult<TResult>.Success(result);
            }
            catch (Exception ex)
            {
                // Network failures, cancellation, HandleResponse's exceptions and deserialization
                // errors all land here as a Failure with the localized message filled with
                // ex.Message.
                return ApiResult<TResult>.Failure(string.Format(Brimera.SuperApp.Resources.Languages.BrimeraRes.NetworkOrServerException, ex.Message));
            }
        }

        public Task<ApiResult<TResult>> GetAsync<TResult>(string uri, 
                                                                   EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
            => SendAsync<TResult>(HttpMethod.Get, uri, null, httpClientConfiguration);

        /// <summary>
        /// The URI is built with HttpHelper.Combine from BaseApiUrl and "tokens", not given
        /// relative to the client's BaseAddress. The whole body is deserialized as a string.
        /// </summary>
        public Task<ApiResult<string>> GetTokenAsync(EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
        {
            var uri = HttpHelper.Combine(BaseApiUrl, "tokens");
            return SendAsync<string>(HttpMethod.Get, uri, null, httpClientConfiguration);
        }

        public Task<ApiResult<TResult>> PostAsync<TResult>(string uri, 
                                                                    object data, 
                                                                    EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
            => SendAsync<TResult>(HttpMethod.Post, uri, data, httpClientConfiguration);
        public Task<ApiResult<TResult>> PutAsync<TResult>(string uri, 
                                                                   object data, 
                                                                   EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
            => SendAsync<TResult>(HttpMethod.Put, uri, data, httpClientConfiguration);
        public Task<ApiResult<TResult>> PatchAsync<TResult>(string uri, 
                                                                     object data, 
                                                                     EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
            => SendAsync<TResult>(HttpMethod.Patch, uri, data, httpClientConfiguration);
        /// <summary>
        /// SendAsync never faults, so task.Result is ready when the continuation runs. The body is
        /// discarded, success maps to true, and a null ErrorMessage gets a fixed fallback text.
        /// </summary>
        public Task<ApiResult<bool>> DeleteAsync(string uri, 
                                                         EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
            => SendAsync<object>(HttpMethod.Delete, uri, null, httpClientConfiguration).ContinueWith(task => task.Result.IsSuccess ? ApiResult<bool>.Success(true) : ApiResult<bool>.Failure(task.Result.ErrorMessage ?? "Erreur inconnue"));

        /// <summary>
        /// Each call creates a new Default client and sets no Authorization header on it.
        /// Exceptions from sending, HandleResponse or deserialization reach the caller.
        /// </summary>
        public async Task<TResult> PostAnonymousAsync<TResult>(string uri, object data)
        {
            var contentAsString = ObjectHelper.SerializeObject(data);
            var content = new StringContent(contentAsString);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            HttpClient httpClient = CreateHttpClient(EHttpClientConfiguration.Default);
            
            HttpResponseMessage response = await httpClient.PostAsync(uri, content);
            await HandleResponse(response);
            var serialized = await response.Content.ReadAsStringAsync();

            return await Task.Run(() => ObjectHelper.DeserializeObject<TResult>(serialized));
        }

        private HttpClient CreateHttpClient(EHttpClientConfiguration httpClientConfiguration)
        {
            var httpClient = _HttpClientFactory.CreateClient(httpClientConfiguration.ToString());
            // The slash matters for relative URIs. With a base ending in "/api", the path "tokens"
            // would replace the "api" segment; with "/api/" the segment is kept and the result
            // ends in "/api/tokens".
            httpClient.BaseAddress = new Uri(BaseApiUrl.EndsWith("/") ? BaseApiUrl : BaseApiUrl + "/");
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return httpClient;
        }
        /// <summary>
        /// The secret is sent as-is under the BotConnector scheme, with no encoding. A null or
        /// whitespace secret leaves any existing header unchanged.
        /// </summary>
        private static void AddBotConnectorAuthenticationHeader(HttpClient httpClient, string clientSecret)
        {
            if (httpClient == null) return;
            if (string.IsNullOrWhiteSpace(clientSecret)) return;

            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("BotConnector", clientSecret);
        }

        /// <summary>
        /// Same guards as the BotConnector variant, but puts the secret under the Bearer scheme.
        /// </summary>
        private static void AddBearerAuthenticationHeader(HttpClient httpClient, string clientSecret)
        {
            if (httpClient == null) return;
            if (string.IsNullOrWhiteSpace(clientSecret)) return;

            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", clientSecret);
        }
        /// <summary>
        /// A success status returns without touching the body. 401 and 403 raise
        /// ServiceAuthenticationException; any other failure raises HttpRequestExceptionEx with the
        /// status code. Both carry the body text.
        /// </summary>
        private static async Task HandleResponse(HttpResponseMessage response)
        {
            // Non-success statuses are turned into the service's own exceptions.
            if (!response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();

                if (response.StatusCode == System.Net.HttpStatusCode.Forbidden || response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    throw new Brimera.Exceptions.ServiceAuthenticationException(content);
                }

                throw new Brimera.Exceptions.HttpRequestExceptionEx(response.StatusCode, content);
            }
        }
    }
}
