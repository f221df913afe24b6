using System;

namespace Brimera.Objects
{
	/// <summary>
	/// Whitelist of server routes that may be relayed. Routes are stored without a leading slash.
	/// </summary>
	public static class RenriLiaPlusServerRoutes
	{
		/// <summary>Relative routes, one entry per verb+path that may be relayed.</summary>
		private static readonly string[][] S_Relayed = new[]
		{
			// { HTTP method, relative route (no leading slash) }
			new[] { "POST", "api/v1/FiscalArchives/terminals" },
			new[] { "POST", "api/v1/customerrequests/processing" },
			new[] { "GET", "api/v1/customerrequests/processing" },
			new[] { "POST", "api/v1/customerrequests/push" },
			new[] { "POST", "api/v1/customerrequests/push/status" },
			new[] { "PUT", "api/v1/customerrequests/push/settings" },
			new[] { "GET", "api/v1/accounting/pennylane/status" },
			new[] { "POST", "api/v1/accounting/pennylane/prepare" },
			new[] { "POST", "api/v1/accounting/pennylane/send" },
			new[] { "GET", "api/v1/ereporting/declared" },
			new[] { "GET", "api/v1/portal/ticket" },
			new[] { "POST", "api/v1/portal/submit" },
			new[] { "POST", "api/v1/portal/company-verification" },
			new[] { "GET", "api/v1/portal/preferences" }
		};

		/// <summary>Prefix of the portal assets, relayed for GET on any sub-path.</summary>
		public const string PortalAssetsPrefix = "api/v1/portal/assets/";
		public const string FiscalArchiveTerminals = "api/v1/FiscalArchives/terminals";

		public const string CustomerRequestsProcessing = "api/v1/customerrequests/processing";

		public const string BillingDocumentPushRoute = "api/v1/customerrequests/push";

		public const string BillingDocumentStatusRoute = "api/v1/customerrequests/push/status";

		public const string FiscalSettingsPushRoute = "api/v1/customerrequests/push/settings";

		public const string PennylaneStatusRoute = "api/v1/accounting/pennylane/status";

		public const string PennylanePrepareRoute = "api/v1/accounting/pennylane/prepare";

		public const string PennylaneSendRoute = "api/v1/accounting/pennylane/send";

		public const string EReportingDeclared = "api/v1/ereporting/declared";

		public const string PortalTicket = "api/v1/portal/ticket";
		public const string PortalSubmit = "api/v1/portal/submit";
		public const string PortalCompanyVerification = "api/v1/portal/company-verification";
		public const string PortalPreferences = "api/v1/portal/preferences";

		/// <summary>
		/// True if the given method + relative route (no leading slash) is allowed to be relayed to the server.
		/// </summary>
		public static bool IsRelayed(string method, string route)
		{
			// A null or empty method or route is never relayed.
			if (string.IsNullOrEmpty(method) || string.IsNullOrEmpty(route))
			{
				return false;
			}

			// Strip any query string and leading slashes.
			int q = route.IndexOf('?');
			string path = (q < 0 ? route : route.Substring(0, q)).TrimStart('/');

			// Refuse dot-segments and traversal.
			string decoded = Uri.UnescapeDataString(path);
			if (decoded.Contains("..") || decoded.Contains("\\") || decoded.Contains("//"))
			{
				return false;
			}

			// Verbs are compared in upper case, so "get" matches GET. Paths are compared without
			// regard to case.
			string verb = method.ToUpperInvariant();

			// The public-asset prefix is GET-only and applies to any sub-path beneath it.
			if (path.StartsWith(PortalAssetsPrefix, StringComparison.OrdinalIgnoreCase))
			{
				// The bare prefix with nothing after it is refused.
				return verb == "GET" && path.Length > PortalAssetsPrefix.Length;
			}

			foreach (var entry in S_Relayed)
			{
				if (entry[0] != verb)
				{
					continue;
				}
				if (string.Equals(entry[1], path, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}
	}
}
