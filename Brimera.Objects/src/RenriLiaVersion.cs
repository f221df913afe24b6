using System;
using System.Collections.Generic;

namespace Brimera.Objects
{
	/// <summary>
	/// Versions de l'application <b>Carré POS</b>,
	/// avec le catalogue déclaratif des <b>fonctionnalités conditionnées par la version du POS</b>.
	/// </summary>
	public static class RenriLiaVersion
	{
		public const string Release48 = "4.8.2610.631";

		/// <summary>
		/// Same value as Release48, so mapping a feature to either gives the same result until one
		/// of them changes.
		/// </summary>
		public const string NextRelease = "4.8.2610.631";

		/// <summary>
		/// Vrai si la version du POS atteint la version minimale requise.
		/// </summary>
		public static bool IsAtLeast( string posVersion, string minVersion )
		{
			// A null or blank minimum means no restriction, so an unknown feature code is always
			// supported.
			if ( string.IsNullOrWhiteSpace( minVersion ) )
			{
				return true;
			}
			return TryParse( posVersion, out var actual ) && TryParse( minVersion, out var needed ) && actual >= needed;
		}

		/// <summary>
		/// Version minimale déclarée pour la fonctionnalité <paramref name="code"/>, null si elle est sans restriction.
		/// </summary>
		public static string MinVersionOf( string code )
		{
			// Lookup ignores case, so "CashBook" finds the "cashbook" entry; a null code returns
			// null without touching the dictionary.
			return code != null && S_MinVersions.TryGetValue( code, out var min ) ? min : null;
		}

		/// <summary>
		/// Vrai si la fonctionnalité <paramref name="code"/> est disponible sur le POS de la version
		/// <paramref name="posVersion"/>.
		/// </summary>
		public static bool Supports( string posVersion, string code )
		{
			return IsAtLeast( posVersion, MinVersionOf( code ) );
		}

		/// <summary>Table des versions minimales déclarées.</summary>
		public static IReadOnlyDictionary<string,string> Declared => S_MinVersions;

		private static bool TryParse( string value, out Version version )
		{
			// A leading "V" or "v" is dropped, so "v4.8.2610.631" parses like "4.8.2610.631"; null
			// becomes empty and fails to parse.
			var cleaned = ( value ?? string.Empty ).Trim().TrimStart( 'V', 'v' );
			return Version.TryParse( cleaned, out version );
		}

		/// <summary>
		/// Keys are compared ignoring case; a duplicate key in this initializer throws when the
		/// type is first used.
		/// </summary>
		private static readonly Dictionary<string,string> S_MinVersions =
			new Dictionary<string,string>( StringComparer.OrdinalIgnoreCase )
			{
				// Spécification back-office
				["accounting-export"      ] = Release48,
				["bills"                  ] = Release48,
				["cashbook"               ] = Release48,
				["factory"                ] = Release48,
				["quotations"             ] = Release48,
				["stats-live"             ] = Release48,
				["stats-months"           ] = Release48,
				["lost-stats"             ] = Release48,
				["stats-analysis"         ] = Release48,
				["stock-movements"        ] = Release48,
				["stock-inventory"        ] = Release48,
				["stock-orders"           ] = Release48,
				["stock-receipts"         ] = Release48,
				["catalog-images"         ] = Release48,
				["keyboard-images"        ] = Release48,
				["backup-state"           ] = Release48,
				["anomalies-detail"       ] = Release48,
				["zreport-remarks"        ] = Release48,
				["zreport-cash-in-per-user"] = Release48,
				["zreport-control-strip"  ] = Release48,
				["customer-outstanding"   ] = Release48,
				["customer-bills"         ] = Release48,
				["customer-account-history"] = Release48,
				["customer-accounts-to-date"] = Release48,
				["customer-quotations"    ] = Release48,
				["monthly-bills"          ] = Release48,
				["product-recipe"         ] = Release48,
				["product-variants"       ] = Release48,
				["menu-import"            ] = Release48,
				["image-tools"            ] = Release48,
				["colors-edit"            ] = Release48,
				["sales-location-plan"    ] = Release48,
				["establishment-edit"     ] = Release48,
				["establishment-fiscal"   ] = Release48,
				["advance-mentions"       ] = Release48,
				["split-alerts"           ] = Release48,

				// Appairage du POS
				["pairing-token"          ] = Release48,

				// Spécification mobile
				["stock-product"          ] = Release48,
				["stock-movement-add"     ] = Release48,
				["stock-inventory-edit"   ] = Release48,
				["stock-order-edit"       ] = Release48,
				["cashbook-write"         ] = Release48,
				["print-credit-note"      ] = Release48,
				["compute-special-offers" ] = Release48,
				["minimal-sale"           ] = Release48,
				["device-special-offers"  ] = Release48,
				["abandon-trace-queue"    ] = Release48,
			};
	}
}
