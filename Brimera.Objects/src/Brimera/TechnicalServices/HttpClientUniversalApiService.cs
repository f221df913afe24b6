/*
 * Sends typed API calls through one HTTP endpoint: each helper builds an ApiRequest envelope
 * (verb, route, content, content type), fills blank caller details from the injected request
 * context, and ExecuteApiRequest posts the serialized envelope as JSON to api/universal. The outer
 * HTTP status decides whether the transport failed, and the envelope's own StatusCode must then be
 * exactly "200" before its content is decoded into the caller's type. Transport errors,
 * non-success HTTP replies and exceptions raised while sending come back as ApiResult failures.
 * EmptyApiClientRequestContext supplies blank caller details, and ApiResult carries either data or
 * an error message with an optional exception.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Brimera.Objects;
using Brimera.Objects.Api.Universal;

namespace Brimera.TechnicalServices
{
    public class HttpClientUniversalApiService : IUniversalApiService
    {
        /// <summary>
        /// This is a relative route resolved against the HttpClient's base address, so every
        /// envelope goes to the same endpoint whatever its inner Url is.
        /// </summary>
        private const string UniversalApiRoute = "api/universal";
        private const string UnknownError = "Unknown error";
        private readonly HttpClient _HttpClient;
        private readonly IApiClientRequestContext _RequestContext;

        public HttpClientUniversalApiService(
            HttpClient httpClient,
            IApiClientRequestContext requestContext)
        {
            _HttpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            _RequestContext = requestContext ?? throw new ArgumentNullException(nameof(requestContext));
        }

        /// <summary>
        /// Reports the local clock, not a time read from the server.
        /// </summary>
        public DateTime ServerDateTimeNow => DateTime.Now;

        /// <summary>
        /// Serializes obj into a PUT envelope, and "app/json" is only the fallback decode type in
        /// case the reply envelope names none.
        /// </summary>
        public async Task<ApiResult<TResult>> ExecutePut<TResult>(
            string route,
            object obj,
            EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium)
        {
            ApiRequest request = CreateRequest(route, "PUT", obj);
            ApiRequest.ConvertPostOrPutToContentType(request);
            return await ExecuteTypedRequest<TResult>(request, "app/json", httpClientConfiguration);
        }

        /// <summary>
        /// Unlike PUT, the caller chooses the request, response and payload content types. The
        /// decode type is read from GetActualResponseContentType only after
        /// ConvertPostOrPutToContentType has run on the request.
        /// </summary>
        public async Task<ApiResult<TResult>> ExecutePost<TResult>(
            string route,
            object obj,
            string contentType = "app/json",
            string responseContentType = "",
            string payloadContentType = "",
            EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium,
            CancellationToken cancellationToken = default)
        {
            ApiRequest request = CreateRequest(route, "POST", obj);
            request.ContentType = contentType;
            request.ResponseContentType = responseContentType;
            request.PayloadContentType = payloadContentType;
            ApiRequest.ConvertPostOrPutToContentType(request);
            return await ExecuteTypedRequest<TResult>(
                request,
                request.GetActualResponseContentType(),
                httpClientConfiguration,
                cancellationToken
                );
        }

        /// <summary>
        /// The outer HTTP call is always a POST of the envelope, so a GET can still carry obj as
        /// content. Unlike PUT and POST, no conversion step is applied here.
        /// </summary>
        public async Task<ApiResult<TResult>> ExecuteGetWithObject<TResult>(
            string route,
            object obj,
            string responseContentType = "app/json",
            EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium)
        {
            ApiRequest request = CreateRequest(route, "GET", obj);
            request.ResponseContentType = responseContentType;
            return await ExecuteTypedRequest<TResult>(request, responseContentType, httpClientConfiguration);
        }

        /// <summary>
        /// Delegates with an empty id, so the envelope content is an empty string.
        /// </summary>
        public Task<ApiResult<TResult>> ExecuteGet<TResult>(
            string route,
            string contentType = "app/json",
            EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium,
            CancellationToken cancellationToken = default) => ExecuteGetWithId<TResult>(route, string.Empty, contentType, httpClientConfiguration, cancellationToken);

        public Task<ApiResult<TResult>> ExecuteGetWithId<TResult>(
            string route,
            string id,
            string contentType = "app/json",
            EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium,
            CancellationToken cancellationToken = default)
        {
            return ExecuteWithId<TResult>(
                "GET",
                route,
                id,
                contentType,
                httpClientConfiguration,
                cancellationToken
                );
        }

        public Task<ApiResult<TResult>> ExecutePostWithId<TResult>(
            string route,
            string id,
            string contentType = "app/json",
            EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium,
            CancellationToken cancellationToken = default)
        {
            return ExecuteWithId<TResult>(
                "POST",
                route,
                id,
                contentType,
                httpClientConfiguration,
                cancellationToken
                );
        }

        /// <summary>
        /// Shared by GET-by-id and POST-by-id: the raw id string, not a serialized object, becomes
        /// the content, and contentType both labels the request and serves as the fallback decode
        /// type.
        /// </summary>
        private async Task<ApiResult<TResult>> ExecuteWithId<TResult>(
            string verb,
            string route,
            string id,
            string contentType,
            EHttpClientConfiguration httpClientConfiguration,
            CancellationToken cancellationToken)
        {
            ApiRequest request = new ApiRequest
            {
                RequestId = Guid.NewGuid().ToString(),
                Verb = verb,
                Content = id,
                Url = route,
                ContentType = contentType
            };
            CompleteRequest(request);
            ApiRequest.ConvertPostOrPutToContentType(request);
            return await ExecuteTypedRequest<TResult>(
                request,
                contentType,
                httpClientConfiguration,
                cancellationToken
                );
        }

        /// <summary>
        /// The id is sent raw as content, and the reply content is never decoded; only the
        /// transport outcome and the inner status decide the result.
        /// </summary>
        public async Task<ApiResult<bool>> ExecuteDelete(
            string route,
            string id,
            EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium)
        {
            ApiRequest request = new ApiRequest
            {
                RequestId = Guid.NewGuid().ToString(),
                Verb = "DELETE",
                Content = id,
                Url = route,
                ContentType = "app/json"
            };
            CompleteRequest(request);
            ApiResult<ApiResponse> result = await ExecuteApiRequest(
                request,
                httpClientConfiguration
                );
            if (!result.IsSuccess)
            {
                return ApiResult<bool>.Failure(result.ErrorMessage ?? UnknownError, result.Exception);
            }

            // As in ExecuteTypedRequest, only an inner StatusCode of exactly "200" counts as success.
            if (result.Data?.StatusCode == "200")
            {
                return ApiResult<bool>.Success(true);
            }

            return ApiResult<bool>.Failure(StatusError(result.Data));
        }

        /// <summary>
        /// Posts the whole envelope, serialized to JSON, to the universal route and returns the
        /// parsed reply envelope. A non-success HTTP reply becomes a failure whose message holds
        /// the numeric code, its name and the raw body, for example "HTTP 500 InternalServerError:
        /// ...". Any exception, including a cancellation through cancellationToken, is caught and
        /// returned along with its message.
        /// </summary>
        public async Task<ApiResult<ApiResponse>> ExecuteApiRequest(
            ApiRequest request,
            EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Medium,
            CancellationToken cancellationToken = default)
        {
            try
            {
                string payload = ObjectHelper.SerializeObject(request);

                using StringContent content = new StringContent(payload, Encoding.UTF8);
                // Replaces the text/plain type that StringContent sets by default, so the body is
                // labelled application/json and carries no charset parameter.
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                using HttpResponseMessage response = await _HttpClient.PostAsync(
                    UniversalApiRoute,
                    content,
                    cancellationToken
                    );

                // The body is read before the status check so that the text of a failing reply can
                // go into the error message.
                string responseText = await response.Content.ReadAsStringAsync(cancellationToken);
                if (!response.IsSuccessStatusCode)
                {
                    return ApiResult<ApiResponse>.Failure(
                        $"HTTP {(int)response.StatusCode} {response.StatusCode}: {responseText}"
                        );
                }

                ApiResponse? apiResponse = ObjectHelper.DeserializeObject<ApiResponse>(responseText);
                // A null result from deserialization is reported as a failure rather than as a
                // success with no data.
                if (apiResponse == null)
                {
                    return ApiResult<ApiResponse>.Failure("Empty API response.");
                }

                return ApiResult<ApiResponse>.Success(apiResponse);
            }
            catch (Exception exception)
            {
                return ApiResult<ApiResponse>.Failure(exception.Message, exception);
            }
        }

        /// <summary>
        /// Chooses the decoding by content type: "text" decodes the content from Base64 before
        /// parsing, "gzip" calls the same decoder with true, and any other value, including
        /// "app/json", parses the content directly.
        /// </summary>
        private static TResult? DeserializeResponse<TResult>(string contentType, ApiResponse response)
        {
            if (contentType == "text")
            {
                return ObjectHelper.DeserializeObject<TResult>(
                    Common.StringServices.FromBase64String(response.Content)
                    );
            }

            if (contentType == "gzip")
            {
                return ObjectHelper.DeserializeObject<TResult>(
                    Common.StringServices.FromBase64String(response.Content, true)
                    );
            }

            return ObjectHelper.DeserializeObject<TResult>(response.Content);
        }

        /// <summary>
        /// Turns a reply envelope into a typed result, and succeeds only when the transport
        /// succeeded and the inner status is "200".
        /// </summary>
        private async Task<ApiResult<TResult>> ExecuteTypedRequest<TResult>(
            ApiRequest request,
            string contentType,
            EHttpClientConfiguration httpClientConfiguration,
            CancellationToken cancellationToken = default)
        {
            ApiResult<ApiResponse> apiResult = await ExecuteApiRequest(
                request,
                httpClientConfiguration,
                cancellationToken
                );
            if (!apiResult.IsSuccess)
            {
                return ApiResult<TResult>.Failure(apiResult.ErrorMessage ?? UnknownError, apiResult.Exception);
            }

            ApiResponse? response = apiResult.Data;
            if (response != null && response.StatusCode == "200")
            {
                // The reply's own ContentType wins when it is set. For example, a caller fallback
                // of "app/json" with a reply ContentType of "gzip" is decoded as gzip.
                string responseContentType = string.IsNullOrEmpty(response.ContentType)
                    ? contentType
                    : response.ContentType;
                TResult? value = DeserializeResponse<TResult>(responseContentType, response);
                return ApiResult<TResult>.Success(value);
            }

            // Any inner status other than "200" becomes a failure whose text comes from
            // StatusError.
            return ApiResult<TResult>.Failure(StatusError(response), apiResult.Exception);
        }

        /// <summary>
        /// Builds "code: description", for example "404: Not Found", or just the code when there is
        /// no description. With no response or no code the text starts with "Unknown error".
        /// </summary>
        private static string StatusError(ApiResponse? response)
        {
            string error = response?.StatusCode ?? UnknownError;
            if (!string.IsNullOrEmpty(response?.StatusDescription))
            {
                error = $"{error}: {response.StatusDescription}";
            }

            return error;
        }

        /// <summary>
        /// Each request gets a fresh GUID as its id and obj serialized as content. The content type
        /// starts as "app/json", and callers may overwrite it afterwards.
        /// </summary>
        private ApiRequest CreateRequest(string route, string verb, object obj)
        {
            ApiRequest request = new ApiRequest
            {
                RequestId = Guid.NewGuid().ToString(),
                Verb = verb,
                Content = ObjectHelper.SerializeObject(obj),
                Url = route,
                ContentType = "app/json"
            };
            CompleteRequest(request);
            return request;
        }

        /// <summary>
        /// Only blank fields are filled from the context, so values a caller has already set are
        /// kept, and an empty content type defaults to "app/json".
        /// </summary>
        private void CompleteRequest(ApiRequest request)
        {
            if (string.IsNullOrEmpty(request.UserAgent))
            {
                request.UserAgent = _RequestContext.UserAgent;
            }

            if (string.IsNullOrEmpty(request.UserHostName))
            {
                request.UserHostName = _RequestContext.UserHostName;
            }

            if (string.IsNullOrEmpty(request.UserHostAddress))
            {
                request.UserHostAddress = _RequestContext.UserHostAddress;
            }

            if (string.IsNullOrEmpty(request.PosId))
            {
                request.PosId = _RequestContext.PosId;
            }

            if (string.IsNullOrEmpty(request.ContentType))
            {
                request.ContentType = "app/json";
            }
        }
    }

    /// <summary>
    /// Every value is an empty string, so CompleteRequest leaves those request fields empty.
    /// </summary>
    public sealed class EmptyApiClientRequestContext : IApiClientRequestContext
    {
        public string PosId => string.Empty;
        public string UserAgent => string.Empty;
        public string UserHostName => string.Empty;
        public string UserHostAddress => string.Empty;
    }

    /// <summary>
    /// Success and Failure are the only ways to build one. Success may carry null data, so
    /// IsSuccess, not Data, tells the outcome.
    /// </summary>
    public class ApiResult<T>
    {
        public bool IsSuccess { get; set; }
        public string? ErrorMessage { get; set; }
        public Exception? Exception { get; set; }
        public T? Data { get; set; }

        private ApiResult(bool isSuccess, T? data, string? errorMessage, Exception? exception)
        {
            IsSuccess = isSuccess;
            Data = data;
            ErrorMessage = errorMessage;
            Exception = exception;
        }

        public static ApiResult<T> Success(T? data)
        {
            return new ApiResult<T>(true, data, null, null);
        }

        public static ApiResult<T> Failure(string errorMessage, Exception? exception = null)
        {
            // Data is default(T), for example false for bool or null for reference types.
            return new ApiResult<T>(false, default, errorMessage, exception);
        }
    }
}
