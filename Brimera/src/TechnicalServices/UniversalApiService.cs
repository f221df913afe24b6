/*
 * Sends PUT, POST, GET and DELETE calls through an injected IUniversalRequestProvider and turns
 * the returned ApiResponse into a typed ApiResult. Each public method builds an ApiRequest with a
 * fresh RequestId and has CompleteRequest fill in user, host, PosId and credential headers from
 * the current BusinessContext. It then sends the request through ExecuteApiRequest and maps the
 * outcome. The status string "200" is decoded by DeserializeResponse according to content type,
 * any other status becomes a failure built from status code and description, and a provider
 * failure becomes a failure carrying its error message. The context comes from the scoped accessor
 * when one is injected, otherwise from BusinessContext.Current.
 */
using Brimera.ApplicationObjects;
using Brimera.Common;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Microsoft.Extensions.Logging;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

using Brimera.Objects.Services.Resources.Languages;

namespace Brimera.TechnicalServices
{
    /// <summary>
    /// Adapter UniversalApiService to new CRUD Services
    /// </summary>
    /// <remarks>You need to use a UniversalRequestProvider before (Singleton)</remarks>
    /// <remarks>Construct Object by using ServiceProvider</remarks>
    /// <remarks>Propagated only among services using ServicesProvider</remarks>
    public class UniversalApiService : IUniversalApiService
    {
        /// <summary>
        /// Every request built here is handed to this provider by ExecuteApiRequest.
        /// </summary>
        private readonly IUniversalRequestProvider _UniversalRequestProvider;
        /// <summary>
        /// Null when the constructor without IPosMachineContext is used; CompleteRequest checks for
        /// that before reading PosMachineName.
        /// </summary>
        private readonly IPosMachineContext _PosMachineContext;
        private readonly ILogger<UniversalApiService> _Logger;
        /// <summary>
        /// Context สำหรับ request ปัจจุบัน ถ้าลงทะเบียนไว้ จะใช้ PosId แบบเดียวกัน
        /// ทุก request ของ scope นี้; ถ้าไม่ลงทะเบียน (service registry ที่เก่า)
        /// fallback ไป BusinessContext.Current อย่างเดิม
        /// </summary>
        private readonly IBusinessContextAccessor _BusinessContextAccessor;
        /// <summary>
        /// Optional. When it is null or its UserLogin is empty, CompleteRequest sends
        /// SystemConfig.AppName as UserAgent.
        /// </summary>
        private readonly IApiRequestUser _ApiRequestUser;

        /// <summary>คืน Context จาก accessor ถ้ามี ไม่งั้น fallback ไป BusinessContext.Current</summary>
        public BusinessContext Context => _BusinessContextAccessor?.Context ?? BusinessContext.Current;

        /// <summary>
        /// @since 1.1.0590 Update with PosMachine infos
        /// </summary>
        public DateTime ServerDateTimeNow => Context.ServerDateTimeNow;

        public UniversalApiService(
            IUniversalRequestProvider universalRequestProvider,
            IPosMachineContext posMachineContext,
            ILogger<UniversalApiService> logger,
            IBusinessContextAccessor? businessContextAccessor = null,
            IApiRequestUser? apiRequestUser = null)
        {
            // Only the provider and logger are required. Without an accessor, Context falls back
            // to BusinessContext.Current and CompleteRequest derives PosId from the connection
            // mode.
            _UniversalRequestProvider = universalRequestProvider;
            _PosMachineContext = posMachineContext;
            _Logger = logger;
            _BusinessContextAccessor = businessContextAccessor;
            _ApiRequestUser = apiRequestUser;
        }

        /// <summary>
        /// @since 2.0.0 Constructor without PosMachineContext (optional dependency)
        /// Used for hosts that don't require POS machine context (e.g., AppServer)
        /// PosMachine name falls back to Environment.MachineName
        /// </summary>
        public UniversalApiService(
            IUniversalRequestProvider universalRequestProvider,
            ILogger<UniversalApiService> logger,
            IBusinessContextAccessor? businessContextAccessor = null,
            IApiRequestUser? apiRequestUser = null)
        {
            // _PosMachineContext is not assigned here and stays null, which is the case handled by
            // the null check in CompleteRequest.
            _UniversalRequestProvider = universalRequestProvider;
            _Logger = logger;
            _BusinessContextAccessor = businessContextAccessor;
            _ApiRequestUser = apiRequestUser;
        }

        #region API allow you to put object <=> replace all existing / Post object => insert to the list

        /// <summary>
        /// envoyer un objet (PUT) et retourner un objet de type TResult
        /// </summary>
        /// <param name="route"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        /// <seealso cref="Brimera.Objects.Services.Resources.Languages.BrimeraRes"/>
        public async Task<ApiResult<TResult>> ExecutePut<TResult>(string route, object obj, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
        {
            // The body is obj serialized by ObjectHelper, and the request content type is fixed to
            // "app/json"; the caller cannot change it here.
            ApiRequest request = new ApiRequest
            {
                RequestId = Guid.NewGuid().ToString(),
                Verb = "PUT",
                Content = ObjectHelper.SerializeObject(obj),
                Url = route,
                ContentType = "app/json"
            };

            // The request is completed before it is converted and sent; ExecutePost and
            // ExecuteWithId use the same order.
            CompleteRequest(request);
            ApiRequest.ConvertPostOrPutToContentType(request);
            ApiResult<ApiResponse> ret = await ExecuteApiRequest(request, httpClientConfiguration);
            if (ret.IsSuccess)
            {
                ApiResponse? response = ret.Data;

                // Only the exact status string "200" counts as success; "201", "204" or a null
                // response go to Refused.
                bool SaveToMasterOK = response != null && response.StatusCode == "200";

                // The success path always decodes as "app/json", whatever response.ContentType
                // says, so a "text" or "gzip" body is not base64-decoded here.
                if (SaveToMasterOK)
                    return ApiResult<TResult>.Success(DeserializeResponse<TResult>("app/json", response));
                else
                    return Refused<TResult>(response);
            }

            // Failure reported by the provider; ret.Exception is not carried into the result.
            return ApiResult<TResult>.Failure(ret.ErrorMessage ?? BrimeraRes.UnknownError);
        }

        /// <summary>
        /// Builds the failure text from the response: StatusCode "404" with StatusDescription "Not
        /// Found" gives "404: Not Found". A null response gives BrimeraRes.UnknownError alone, and
        /// a null StatusCode with a description gives UnknownError followed by ": " and the
        /// description.
        /// </summary>
        private static ApiResult<TResult> Refused<TResult>(ApiResponse? response)
        {
            var statusCode = response?.StatusCode ?? BrimeraRes.UnknownError;
            if (!string.IsNullOrEmpty(response?.StatusDescription))
            {
                statusCode += ": " + response.StatusDescription;
            }
            return ApiResult<TResult>.Failure(statusCode);
        }


        /// <summary>
        /// ขั้นต่ำที่ต้องส่ง-รับ
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="route"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        /// <seealso cref="Brimera.Objects.Services.Resources.Languages.BrimeraRes"/>
        public async Task<ApiResult<TResult>> ExecutePost<TResult>(string route, object? obj, string contentType = "app/json", string responseContentType = "", string payloadContentType = "", EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default, CancellationToken cancellationToken = default)
        {
            // contentType, payloadContentType and responseContentType go onto the request
            // unchanged; an empty contentType is later replaced by "app/json" in CompleteRequest.
            ApiRequest request = new ApiRequest
            {
                RequestId = Guid.NewGuid().ToString(),
                Verb = "POST",
                Content = ObjectHelper.SerializeObject(obj),
                Url = route,
                ContentType = contentType,
                PayloadContentType = payloadContentType,
                ResponseContentType = responseContentType
            };

            CompleteRequest(request);

            ApiRequest.ConvertPostOrPutToContentType(request);

            // cancellationToken is forwarded to the provider; ExecutePut, ExecuteGetWithObject and
            // ExecuteDelete take none.
            ApiResult<ApiResponse> ret = await ExecuteApiRequest(request, httpClientConfiguration, cancellationToken);
            if (ret.IsSuccess)
            {
                ApiResponse? response = ret.Data;

                bool saveToMasterOK = response != null && response.StatusCode == "200";

                if (saveToMasterOK)
                {
                    // The response's own ContentType wins; only when it is empty does the
                    // request's GetActualResponseContentType choose the decoding in
                    // DeserializeResponse.
                    return ApiResult<TResult>.Success(
                        DeserializeResponse<TResult>(!string.IsNullOrEmpty(response!.ContentType) ? response.ContentType : request.GetActualResponseContentType(), response));
                }

                // Unlike Refused, a null StatusCode with a description yields ": description",
                // since null concatenates as empty. UnknownError is used only when both are empty;
                // "500" plus "Server Error" gives "500: Server Error".
                string? statusCode = response?.StatusCode;
                if (!string.IsNullOrEmpty(response?.StatusDescription))
                {
                    statusCode = statusCode + ": " + response.StatusDescription;
                }
                if (string.IsNullOrEmpty(statusCode))
                {
                    statusCode = BrimeraRes.UnknownError;
                }
                return ApiResult<TResult>.Failure(statusCode);
            }

            string? errorMessage = ret.ErrorMessage;
            // In trace mode the exception message and stack trace are appended on new lines, so a
            // null ErrorMessage with an exception yields text starting with a newline.
            if (SystemConfig.IsTraceMode && ret.Exception != null)
            {
                errorMessage = errorMessage + "\n" + ret.Exception.Message + "\n" + ret.Exception.StackTrace;
            }
            if (string.IsNullOrEmpty(errorMessage))
            {
                errorMessage = BrimeraRes.UnknownError;
            }
            return ApiResult<TResult>.Failure(errorMessage);
        }
        #endregion


        public async Task<ApiResult<TResult>> ExecuteGetWithObject<TResult>(string route, object? obj, string responseContentType = "app/json", EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
        {
            // A GET that still carries the serialized object as its body. Unlike PUT and POST,
            // ConvertPostOrPutToContentType is not called, so the request goes out as built here
            // and completed.
            ApiRequest request = new ApiRequest
            {
                RequestId = Guid.NewGuid().ToString(),
                Verb = "GET",
                Content = ObjectHelper.SerializeObject(obj),
                Url = route,
                ContentType = "app/json",
                ResponseContentType = responseContentType
            };
            CompleteRequest(request);
            ApiResult<ApiResponse> ret = await ExecuteApiRequest(request, httpClientConfiguration);
            if (ret.IsSuccess)
            {
                ApiResponse? response = ret.Data;
                if (response != null && response.StatusCode == "200")
                {
                    // Falls back to the responseContentType argument, "app/json" by default, when
                    // the response has no ContentType.
                    return ApiResult<TResult>.Success(
                    DeserializeResponse<TResult>(!string.IsNullOrEmpty(response.ContentType) ? response.ContentType : responseContentType, response));
                }
                return Refused<TResult>(response);
            }
            return ApiResult<TResult>.Failure(ret.ErrorMessage ?? BrimeraRes.UnknownError);
        }


        public Task<ApiResult<TResult>> ExecuteGet<TResult>(string route, string contentType = "app/json", EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default, CancellationToken cancellationToken = default)
        {
            // A plain GET is a GET-with-id whose body is the empty string.
            return ExecuteGetWithId<TResult>(route, String.Empty, contentType, httpClientConfiguration, cancellationToken);
        }

        /// <inheritdoc/>
        public Task<ApiResult<TResult>> ExecuteGetWithId<TResult>(string route, string id, string contentType = "app/json", EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default, CancellationToken cancellationToken = default)
            => ExecuteWithId<TResult>("GET", route, id, contentType, httpClientConfiguration, cancellationToken);

        /// <inheritdoc/>
        public Task<ApiResult<TResult>> ExecutePostWithId<TResult>(string route, string id, string contentType = "app/json", EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default, CancellationToken cancellationToken = default)
            => ExecuteWithId<TResult>("POST", route, id, contentType, httpClientConfiguration, cancellationToken);

        /// <summary>
        /// หัวร่วม GET-with-id / POST-with-id: id ใช้เป็น body ของ request ของทั้งสอง verb,
        /// response decode ด้วย content type ของ response หรือของ request ถ้าไม่มี.
        /// </summary>
        private async Task<ApiResult<TResult>> ExecuteWithId<TResult>(string verb, string route, string id, string contentType, EHttpClientConfiguration httpClientConfiguration, CancellationToken cancellationToken)
        {
            // The id is sent as the raw Content without serialization, and contentType serves both
            // as the request type and as the expected response type.
            ApiRequest request = new ApiRequest
            {
                RequestId = Guid.NewGuid().ToString(),
                Verb = verb,
                Content = id,
                Url = route,
                ContentType = contentType,
                ResponseContentType = contentType
            };

            CompleteRequest(request);
            // Called for both verbs, GET included, unlike in ExecuteGetWithObject.
            ApiRequest.ConvertPostOrPutToContentType(request);

            ApiResult<ApiResponse> ret = await ExecuteApiRequest(request, httpClientConfiguration, cancellationToken);
            if (ret.IsSuccess)
            {
                ApiResponse? response = ret.Data;
                if (response != null && response.StatusCode == "200")
                {
                    return ApiResult<TResult>.Success(DeserializeResponse<TResult>(
                        !string.IsNullOrEmpty(response.ContentType) ? response.ContentType : contentType, response));
                }
                // The separator here is " : " with spaces, while Refused and ExecutePost use ": ",
                // so "404" and "Not Found" give "404 : Not Found". Both failure paths here also
                // pass ret.Exception into the result.
                var statusCodeFailure = response?.StatusCode ?? BrimeraRes.UnknownError;
                var statusDescriptionFailure = response?.StatusDescription ?? string.Empty;
                if (!string.IsNullOrEmpty(statusDescriptionFailure))
                    statusCodeFailure = statusCodeFailure + " : " + statusDescriptionFailure;
                return ApiResult<TResult>.Failure(statusCodeFailure, ret.Exception);
            }
            return ApiResult<TResult>.Failure(ret.ErrorMessage ?? BrimeraRes.UnknownError, ret.Exception);
        }

        /// <summary>
        /// compléter request with user and connection context
        /// </summary>
        /// <param name="request"></param>
        /// @since 1.1.0590 Update with PosMachine infos
        private void CompleteRequest(ApiRequest request)
        {
            // Context is evaluated once, so every value set below comes from the same
            // BusinessContext.
            var ctx = Context;

            // fill user / host context when not already set
            if (string.IsNullOrEmpty(request.UserAgent))
            {
                // UserAgent, UserHostName and UserHostAddress are set only when empty, so values a
                // caller put on the request are kept. UserAgent is the request user's login, else
                // SystemConfig.AppName.
                request.UserAgent = string.IsNullOrEmpty(_ApiRequestUser?.UserLogin)
                    ? SystemConfig.AppName
                    : _ApiRequestUser.UserLogin;
            }

            if (string.IsNullOrEmpty(request.UserHostName))
            {
                // Uses PosMachineName whenever a POS context was injected, even if that name is
                // empty; Environment.MachineName is used only when the context is null.
                request.UserHostName = _PosMachineContext != null
                    ? _PosMachineContext.PosMachineName
                    : Environment.MachineName;
            }

            if (string.IsNullOrEmpty(request.UserHostAddress))
            {
                request.UserHostAddress = SystemConfig.LocalIp;
            }

            // Context scopé au request (voir IBusinessContextAccessor):
            if (_BusinessContextAccessor != null)
            {
                // With an accessor, PosId is always overwritten by the accessor's value, even when
                // the caller already set one; without it, a caller-supplied PosId is kept.
                request.PosId = _BusinessContextAccessor.PosId;
            }
            else if (string.IsNullOrEmpty(request.PosId))
            {
                // pas de scope établi → ancien BusinessContext.Current, qui dérive
                // le PosId selon le mode de connexion (Local → "", sinon posId de la
                // business entity, là où WebApiPosId n'est pas utilisé)
                if (ctx.UseWebApiConnection)
                {
                    // UseWebApiConnection is tested before the connection mode, so it takes
                    // precedence even in Local mode; a null WebApiPosId becomes "".
                    request.PosId = ctx.WebApiPosId ?? string.Empty;
                }
                else if (ctx.ApiConnectionMode == EApiConnectionMode.Local)
                {
                    request.PosId = string.Empty;
                }
                else
                {
                    request.PosId = ctx.BusinessEntityPosId ?? string.Empty;
                }
            }

            if (string.IsNullOrEmpty(request.ContentType))
            {
                // This also covers ExecutePost called with an empty contentType.
                request.ContentType = "app/json";
            }

            if (!string.IsNullOrEmpty(ctx.ServerSecretKey))
            {
                // Headers are appended, not replaced, so running CompleteRequest twice on one
                // request would add each header twice; every public method calls it once on a new
                // request.
                request.Headers.Add(new ApiHeader { Key = "CarreSecretKey", Value = ctx.ServerSecretKey });
            }

            if (ctx.ApiConnectionMode == EApiConnectionMode.Cloud)
            {
                // Credential headers are sent only in Cloud mode and only when both user name and
                // password are non-empty; one without the other sends neither.
                if (!string.IsNullOrEmpty(ctx.CloudUserName) && !string.IsNullOrEmpty(ctx.CloudPassword))
                {
                    request.Headers.Add(new ApiHeader { Key = "CarrePwd", Value = ctx.CloudPassword });
                    request.Headers.Add(new ApiHeader { Key = "CarreUserName", Value = ctx.CloudUserName });
                }
            }
        }

        /// <summary>
        /// decode the response according to the content type ("text" or "gzip" hold base64 content).
        /// </summary>
        private static TResult DeserializeResponse<TResult>(string contentType, ApiResponse? response)
        {
            // Matching is exact and case-sensitive, so "Text" or "application/json" fall through
            // to the raw path. The flag passed to FromBase64String is false for "text" and true
            // for "gzip".
            if (contentType == "text")
            {
                return ObjectHelper.DeserializeObject<TResult>(StringServices.FromBase64String(response!.Content, false), false);
            }

            if (contentType == "gzip")
            {
                return ObjectHelper.DeserializeObject<TResult>(StringServices.FromBase64String(response!.Content, true), false);
            }

            // Any other content type, "app/json" included, is deserialized from Content as is. The
            // null-forgiving reads rely on the callers, each of which checks response for null
            // before calling here.
            return ObjectHelper.DeserializeObject<TResult>(response!.Content, false);
        }

        /// <inheritdoc/>
        public async Task<ApiResult<bool>> ExecuteDelete(string route, string id, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default)
        {
            // The id is the body, as in ExecuteWithId, and ConvertPostOrPutToContentType is not
            // called.
            ApiRequest request = new ApiRequest
            {
                RequestId = Guid.NewGuid().ToString(),
                Verb = "DELETE",
                Content = id,
                Url = route,
                ContentType = "app/json"
            };
            CompleteRequest(request);
            ApiResult<ApiResponse> ret = await ExecuteApiRequest(request, httpClientConfiguration);
            if (ret.IsSuccess)
            {
                // Only a "200" status counts; the response content is ignored and the result
                // carries just true.
                if (ret.Data != null && ret.Data.StatusCode == "200")
                    return ApiResult<bool>.Success(true);
                return Refused<bool>(ret.Data);
            }
            return ApiResult<bool>.Failure(ret.ErrorMessage ?? BrimeraRes.UnknownError);
        }

        /// <inheritdoc/>
        public async Task<ApiResult<ApiResponse>> ExecuteApiRequest(ApiRequest request, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default, CancellationToken cancellationToken = default)
        {
            // Timing runs only in trace mode. The finally block logs even when the provider throws
            // or the call is cancelled, and the exception still reaches the caller.
            Stopwatch? sw = null;
            try
            {
                if (SystemConfig.IsTraceMode)
                {
                    sw = new Stopwatch();
                    sw.Start();
                }
                return await _UniversalRequestProvider.ExecuteApiRequest(request, httpClientConfiguration, cancellationToken);
            }
            finally
            {
                // IsTraceMode is checked again, so nothing is logged if it is switched off during
                // the call. The logged mode is read from Context at log time.
                if (sw != null && SystemConfig.IsTraceMode)
                {
                    sw.Stop();
                    _Logger.LogInformation("ExecuteApiRequest:ApiConnectionMode {Mode}:{Verb}:{Url}:{ContentType} in {Elapsed} ms", Context.ApiConnectionMode, request.Verb, request.Url, request.ContentType, sw.ElapsedMilliseconds);
                }
            }
        }
    }
}
