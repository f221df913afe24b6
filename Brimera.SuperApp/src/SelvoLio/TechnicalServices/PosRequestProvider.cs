/*
 * Sends JSON requests to BaseApiUrl and wraps each outcome in an ApiResult instead of letting
 * errors escape. Clients are built through IHttpClientFactory, named after the
 * EHttpClientConfiguration member, and cached in one field per configuration until
 * RefreshConnection drops them. The verb methods all go through SendAsync. SendAsync picks a
 * client, sets a Basic Authorization header and sends the request. HandleResponse then throws on a
 * non-success status, and the body is deserialized. PostAnonymousAsync instead builds its own
 * client and lets exceptions reach the caller.
 */
using Brimera.Objects;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging;
using System.Net.Http.Headers;

namespace SelvoLio.TechnicalServices
{
    public class PosRequestProvider : IPosRequestProvider
    {
        private readonly IHttpClientFactory _HttpClientFactory;
        private readonly ILogger<PosRequestProvider> _Logger;

        private HttpClient _HttpClient;
        private HttpClient _LongHttpClient;
        private HttpClient _ShortHttpClient;

        /// <summary>
        /// Static, so a change affects every instance, but only clients created afterwards; cached
        /// clients keep their old BaseAddress until RefreshConnection clears them.
        /// </summary>
        public static string BaseApiUrl { get; set; } = "http://192.168.100.100:3081/MobApi/";

        public PosRequestProvider(IHttpClientFactory httpClientFactory, ILogger<PosRequestProvider> logger)
        {
            _HttpClientFactory = httpClientFactory;
            _Logger = logger;
            _HttpClient = CreateHttpClient(EHttpClientConfiguration.Default);
        }

        /// <summary>
        /// Long and Short get their own cached clients; any other value shares the Default one. A
        /// field that is null, after RefreshConnection for instance, is rebuilt on the next call.
        /// </summary>
        private HttpClient GetHttpClient(EHttpClientConfiguration httpClientConfiguration)
        {
            if (httpClientConfiguration == EHttpClientConfiguration.Long)
            {
                if (_LongHttpClient == null)
                {
                    _LongHttpClient = CreateHttpClient(EHttpClientConfiguration.Long);
                }
                return _LongHttpClient;
            }
            else if (httpClientConfiguration == EHttpClientConfiguration.Short)
            {
                if (_ShortHttpClient == null)
                {
                    _ShortHttpClient = CreateHttpClient(EHttpClientConfiguration.Short);
                }
                return _ShortHttpClient;
            }
            else // Default
            {
                if (_HttpClient == null)
                {
                    _HttpClient = CreateHttpClient(EHttpClientConfiguration.Default);
                }
                return _HttpClient;
            }
        }

        /// <summary>
        /// Only the references are dropped, so new clients with the current BaseApiUrl are created
        /// lazily on the next request.
        /// </summary>
        public void RefreshConnection()
        {
            _HttpClient = null;
            _LongHttpClient = null;
            _ShortHttpClient = null;
        }

        /// <summary>
        /// The header goes on the cached client's DefaultRequestHeaders, so it is set again before
        /// every request and replaces any earlier Authorization value.
        /// </summary>
        private static bool ApplyToken(HttpClient httpClient)
        {
            if (httpClient != null)
            {
                AddBasicAuthenticationHeader(httpClient, "YOUR_CLIENT_ID", "YOUR_CLIENT_SECRET");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Network errors, cancellation, HandleResponse's exceptions and deserialization errors all
        /// end in a Failure carrying the localized NetworkOrServerException text filled with
        /// ex.Message.
        /// </summary>
        private async Task<ApiResult<TResult>> SendAsync<TResult>(HttpMethod method, string uri, object? body = null, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default, CancellationToken cancellationToken = default)
        {
            try
            {
                var httpClient = GetHttpClient(httpClientConfiguration);
                ApplyToken(httpClient);

                var request = new HttpRequestMessage(method, uri);
                if (body != null)
                {
                    var contentAsString = ObjectHelper.SerializeObject(body);
                    var content = new StringContent(contentAsString);
                    // StringContent defaults to text/plain, so the content type is replaced with
                    // application/json.
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    request.Content = content;
                }

                var response = await httpClient.SendAsync(request, cancellationToken);
                await HandleResponse(response);
                var serialized = await response.Content.ReadAsStringAsync();
                var result = await Task.Run(() => ObjectHelper.DeserializeObject<TResult>(serialized));
                return ApiResult<TResult>.Success(result);
            }
            catch (Exception ex)
            {
                return ApiResult<TResult>.Failure(string.Format(Brimera.SuperApp.Resources.Languages.BrimeraRes.NetworkOrServerException, ex.Message));
            }
        }

        /// <summary>
        /// GET, PUT and PATCH pass no cancellation token; only PostAsync lets the caller cancel.
        /// </summary>
        public Task<ApiResult<TResult>> GetAsync<TResult>(string uri, 
                                                                   EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
            => SendAsync<TResult>(HttpMethod.Get, uri, null, httpClientConfiguration);

        public Task<ApiResult<TResult>> PostAsync<TResult>(string uri, 
                                                                    object data, 
                                                                    EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default,
                                                                    CancellationToken cancellationToken = default)
            => SendAsync<TResult>(HttpMethod.Post, uri, data, httpClientConfiguration, cancellationToken);
        public Task<ApiResult<TResult>> PutAsync<TResult>(string uri, 
                                                                   object data, 
                                                                   EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
            => SendAsync<TResult>(HttpMethod.Put, uri, data, httpClientConfiguration);
        public Task<ApiResult<TResult>> PatchAsync<TResult>(string uri, 
                                                                     object data, 
                                                                     EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
            => SendAsync<TResult>(HttpMethod.Patch, uri, data, httpClientConfiguration);
        /// <summary>
        /// The body is read as object and discarded, and only success maps to true. SendAsync
        /// returns a Failure rather than faulting, so task.Result is available once the
        /// continuation runs. A null ErrorMessage gets a fixed fallback text.
        /// </summary>
        public Task<ApiResult<bool>> DeleteAsync(string uri, 
                                                         EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
            => SendAsync<object>(HttpMethod.Delete, uri, null, httpClientConfiguration).ContinueWith(task => task.Result.IsSuccess ? ApiResult<bool>.Success(true) : ApiResult<bool>.Failure(task.Result.ErrorMessage ?? "Erreur inconnue"));

        /// <summary>
        /// A fresh Default client is used, and ApplyToken is never called on it. There is no
        /// try/catch, so send errors, HandleResponse's exceptions and deserialization errors
        /// propagate.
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

        /// <summary>
        /// The enum member name, such as "Long", selects the factory's named client. Relative
        /// request URIs resolve against BaseApiUrl.
        /// </summary>
        private HttpClient CreateHttpClient(EHttpClientConfiguration httpClientConfiguration)
        {
            var httpClient = _HttpClientFactory.CreateClient(httpClientConfiguration.ToString());
            httpClient.BaseAddress = new Uri(BaseApiUrl);
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return httpClient;
        }
        /// <summary>
        /// A blank id or secret leaves the existing header untouched. For id "a" and secret "b",
        /// the ASCII bytes of "a:b" encode to "YTpi", giving "Basic YTpi".
        /// </summary>
        private static void AddBasicAuthenticationHeader(HttpClient httpClient, string clientId, string clientSecret)
        {
            if (httpClient == null) return;
            if (string.IsNullOrWhiteSpace(clientId)) return;
            if (string.IsNullOrWhiteSpace(clientSecret)) return;

            var byteArray = System.Text.Encoding.ASCII.GetBytes($"{clientId}:{clientSecret}");
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
        }
        /// <summary>
        /// A success status returns without reading the body. Any other status reads the body text
        /// into the thrown exception: 401 and 403 give ServiceAuthenticationException, the rest
        /// give HttpRequestExceptionEx with the status code.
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
