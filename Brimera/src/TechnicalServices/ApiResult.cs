/*
 * Carries the outcome of an API call as a value instead of an exception. The constructor is
 * private, so instances come only from Success or Failure. Success sets Data and leaves the
 * message and exception null. Failure sets Data to default, which is null for reference types and
 * zero for numbers, and keeps the message and an optional exception.
 */
using Brimera.ApplicationObjects;
using Brimera.Common;
using Brimera.Objects;
using Brimera.Objects.Licences;
using Brimera.Objects.Migrations;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.Services.Models;
using Brimera.Objects.SiteObjects.ManagementServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging;
using System;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Security.Cryptography;


namespace Brimera.TechnicalServices
{
    public class ApiResult<T>
    {
        /// <summary>
        /// The setters are public, so a result can be changed after creation. Callers should test
        /// IsSuccess before reading Data.
        /// </summary>
        public bool IsSuccess { get; set; }
        public string ErrorMessage { get; set; }
        public Exception Exception { get; set; }
        public T Data { get; set; }

        private ApiResult(bool isSuccess, T data, string errorMessage, Exception exception)
        {
            IsSuccess = isSuccess;
            Data = data;
            ErrorMessage = errorMessage;
            Exception = exception;
        }

        public static ApiResult<T> Success(T data) => new ApiResult<T>(true, data, null, null);

        public static ApiResult<T> Failure(string errorMessage, Exception exception = null) => 
            new ApiResult<T>(false, default, errorMessage, exception);
    }

}
