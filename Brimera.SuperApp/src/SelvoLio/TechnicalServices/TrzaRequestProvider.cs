/*
 * Calls a REST API with bearer tokens obtained by logging in with credentials from the current
 * business context. Each instance holds one Default client, while the login result lives in static
 * fields shared by every instance. Each authenticated method first awaits ApplyToken, which logs
 * in when no usable token is cached, then sends the request. HandleResponse throws on a
 * non-success status, and the body is deserialized. Failures are not wrapped in a result, so
 * exceptions reach the caller.
 */
using Brimera.BookTable.DTO.Request;
using Brimera.Objects;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging;
using System.Net.Http.Headers;

namespace SelvoLio.TechnicalServices
{
    public class TrzaRequestProvider : ITrzaRequestProvider
    {
        private readonly IHttpClientFactory _HttpClientFactory;
        private readonly ILogger<TrzaRequestProvider> _logger;

        private readonly HttpClient _HttpClient;
        /// <summary>
        /// Read whenever a client is created, including the fresh ones for login and refresh.
        /// Relative URIs such as "login" resolve against it.
        /// </summary>
        public static string BaseApiUrl { get; set; } = "https://api.trza.io";

        public TrzaRequestProvider(IHttpClientFactory httpClientFactory, ILogger<TrzaRequestProvider> logger)
        {
            _HttpClientFactory = httpClientFactory;
            _logger = logger;
            _HttpClient = CreateHttpClient();
        }

        /// <summary>
        /// Static, so one cached login serves all instances; ResetToken clearing it forces a new
        /// login on the next authenticated call.
        /// </summary>
        private static LoginResponse? ExistingLoginResponse = null;
        /// <summary>
        /// Starts at DateTime.MaxValue, so while it keeps that value the time check in ApplyToken
        /// never triggers a login.
        /// </summary>
        private static DateTime TokenExpiration = DateTime.MaxValue;
        public void ResetToken()
        {
            ExistingLoginResponse = null;
        }
        /// <summary>
        /// Logs in when there is no cached response, the expiry time has passed, or the access
        /// token is null or empty. A failed login throws out of here and leaves the cache as it
        /// was. The token is then written to the shared client's default headers before every
        /// request.
        /// </summary>
        private async Task<bool> ApplyToken(HttpClient httpClient)
        {
            if (httpClient is not null)
            {
                if (ExistingLoginResponse == null || DateTime.Now > TokenExpiration || string.IsNullOrEmpty(ExistingLoginResponse.AccessToken))
                {
                    // A null user name or password is sent as an empty string.
                    var reponse = await LoginAsync(new LoginRequest()
                    {
                        Login = Brimera.ApplicationObjects.BusinessContext.Current.TrzaApiUserName ?? string.Empty, 
                        Password = Brimera.ApplicationObjects.BusinessContext.Current.TrzaApiPassword ?? string.Empty
                    });
                    ExistingLoginResponse = reponse;
                }

                AddBearerAuthenticationHeader(httpClient, ExistingLoginResponse.AccessToken);
                return true;
            }
            return false;
        }

        public async Task<TResult> GetAsync<TResult>(string uri)
        {
            await ApplyToken(_HttpClient);

            HttpResponseMessage response = await _HttpClient.GetAsync(uri);
            await HandleResponse(response);
            var serialized = await response.Content.ReadAsStringAsync();

            return await Task.Run(() => ObjectHelper.DeserializeObject<TResult>(serialized));
        }

        /// <summary>
        /// The body is serialized before the token is applied, so a serialization error throws
        /// before any login is attempted.
        /// </summary>
        public async Task<TResult> PostAsync<TResult>(string uri, object data)
        {
            var contentAsString = ObjectHelper.SerializeObject(data);
            var content = new StringContent(contentAsString);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            await ApplyToken(_HttpClient);

            HttpResponseMessage response = await _HttpClient.PostAsync(uri, content);
            await HandleResponse(response);
            var serialized = await response.Content.ReadAsStringAsync();

            return await Task.Run(() => ObjectHelper.DeserializeObject<TResult>(serialized));
        }

        /// <summary>
        /// Reuses the shared _HttpClient without calling ApplyToken, so whatever default headers an
        /// earlier authenticated call left on it are sent unchanged.
        /// </summary>
        public async Task<TResult> PostAnonymousAsync<TResult>(string uri, object data)
        {
            var contentAsString = ObjectHelper.SerializeObject(data);
            var content = new StringContent(contentAsString);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            HttpResponseMessage response = await _HttpClient.PostAsync(uri, content);
            await HandleResponse(response);
            var serialized = await response.Content.ReadAsStringAsync();

            return await Task.Run(() => ObjectHelper.DeserializeObject<TResult>(serialized));
        }

        public async Task<TResult> PutAsync<TResult>(string uri, object data)
        {
            HttpContent content = new StringContent(ObjectHelper.SerializeObject(data));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            await ApplyToken(_HttpClient);

            HttpResponseMessage response = await _HttpClient.PutAsync(uri, content);
            await HandleResponse(response);
            var serialized = await response.Content.ReadAsStringAsync();

            return await Task.Run(() => ObjectHelper.DeserializeObject<TResult>(serialized));
        }

        public async Task<TResult> PatchAsync<TResult>(string uri, object data)
        {
            HttpContent content = new StringContent(ObjectHelper.SerializeObject(data));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            await ApplyToken(_HttpClient);

            HttpResponseMessage response = await _HttpClient.PatchAsync(uri, content);
            await HandleResponse(response);
            var serialized = await response.Content.ReadAsStringAsync();

            return await Task.Run(() => ObjectHelper.DeserializeObject<TResult>(serialized));
        }

        /// <summary>
        /// The response status is checked, so a failed delete throws.
        /// </summary>
        public async Task DeleteAsync(string uri)
        {
            // No response body is read; a success status simply completes the task.
            await ApplyToken(_HttpClient);

            HttpResponseMessage response = await _HttpClient.DeleteAsync(uri);
            await HandleResponse(response);
        }

        /// <summary>
        /// Only the Default named client is requested, whatever configuration other providers use.
        /// </summary>
        private HttpClient CreateHttpClient()
        {
            var httpClient = _HttpClientFactory.CreateClient(EHttpClientConfiguration.Default.ToString());
            httpClient.BaseAddress = new Uri(BaseApiUrl);
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return httpClient;
        }

        /// <summary>
        /// Uses a fresh client with no Authorization header, so logging in never depends on the
        /// cached token. A 401 or 403 from "login" throws ServiceAuthenticationException.
        /// </summary>
        public async Task<LoginResponse> LoginAsync(LoginRequest request)
        {
            HttpClient httpClient = CreateHttpClient();

            var content = new StringContent(ObjectHelper.SerializeObject(request));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            var response = await httpClient.PostAsync("login", content);
            await HandleResponse(response);
            var serialized = await response.Content.ReadAsStringAsync();

            return await Task.Run(() => ObjectHelper.DeserializeObject<LoginResponse>(serialized));
        }

        /// <summary>
        /// PUTs an empty JSON-typed body to "refresh", authenticated by the given token. The new
        /// LoginResponse is returned to the caller and not stored in the cache.
        /// </summary>
        public async Task<LoginResponse> RefreshToken(string token)
        {
            HttpClient httpClient = CreateHttpClient();
            AddBearerAuthenticationHeader(httpClient, token);

            var content = new StringContent(string.Empty);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            var response = await httpClient.PutAsync("refresh", content);
            await HandleResponse(response);
            var serialized = await response.Content.ReadAsStringAsync();

            return await Task.Run(() => ObjectHelper.DeserializeObject<LoginResponse>(serialized));
        }

        /// <summary>
        /// Clear removes every default header before Authorization is set, the Accept header added
        /// in CreateHttpClient included.
        /// </summary>
        private static void AddBearerAuthenticationHeader(HttpClient httpClient, string token)
        {
            if (httpClient is null)
                return;

            httpClient.DefaultRequestHeaders.Clear();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        /// <summary>
        /// 401 and 403 raise ServiceAuthenticationException; other non-success statuses raise
        /// HttpRequestExceptionEx with the status code. Both carry the body text.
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
