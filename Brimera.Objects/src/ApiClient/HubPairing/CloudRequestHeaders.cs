/*
 * Copies cloud credentials, plus an optional pairing token, into an ApiRequest's header list, and
 * does nothing unless a request, a non-blank user name and a non-empty password are all given.
 */
using System;
using System.Collections.Generic;

using Brimera.Objects.Api.Universal;

namespace Brimera.Objects.ApiClient.HubPairing
{
    public static class CloudRequestHeaders
    {
        public static void Apply(
            ApiRequest? request,
            string cloudUserName,
            string cloudPassword,
            string pairingToken)
        {
            if (request == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(cloudUserName) || string.IsNullOrEmpty(cloudPassword))
            {
                return;
            }

            Set(request, "CarreUserName", cloudUserName.Trim());
            // The password is stored as given, without trimming, unlike the user name and the
            // token.
            Set(request, "CarrePwd", cloudPassword);
            if (!string.IsNullOrWhiteSpace(pairingToken))
            {
                Set(request, "X-Peltarix-Pairing", pairingToken.Trim());
            }
        }

        private static void Set(ApiRequest request, string key, string value)
        {
            if (request.Headers == null)
            {
                request.Headers = new List<ApiHeader>();
            }

            // Every existing header with this key is removed, ignoring case, before the new one is
            // added, so calling Apply again replaces values instead of duplicating them.
            request.Headers.RemoveAll(header => string.Equals(header.Key, key, StringComparison.OrdinalIgnoreCase));
            request.Headers.Add(new ApiHeader { Key = key, Value = value });
        }
    }
}
