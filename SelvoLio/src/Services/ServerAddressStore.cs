using System;
using System.Linq;
using Microsoft.Maui.Storage;

namespace SelvoLio.Services;

/// <summary>
/// Mémoire locale des adresses serveur : les adresses déjà SONDÉES (appairage) — jamais devinées.
/// LE TRANSPORT NE SE MÉMORISE PAS.
/// </summary>
public sealed class ServerAddressStore
{
    private const string PrimaryKey = "PairedServerPrimaryAddress";
    private const string AddressesKey = "PairedServerAddresses";

    /// <summary>Mémorise l'adresse primaire et les adresses sondées, sans doublon.</summary>
    public void Remember(string primaryAddress, System.Collections.Generic.IEnumerable<string> addresses)
    {
        // Case-insensitive dedup, first spelling wins; with an empty sequence an empty string is
        // stored.
        var uniqueAddresses = addresses.Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
        Preferences.Default.Set(AddressesKey, string.Join(',', uniqueAddresses));
        // The list is saved under the primary it was probed with; Read only returns it when the
        // same primary is asked for again.
        Preferences.Default.Set(PrimaryKey, primaryAddress);
    }

    /// <summary>Lit le stockage BRUT — adresses sondées (paire primaire|liste).</summary>
    public (string Primary, string Addresses) Export() =>
        (Preferences.Default.Get(PrimaryKey, ""), Preferences.Default.Get(AddressesKey, ""));

    /// <summary>Écrit le stockage BRUT.</summary>
    public void Import(string primary, string addresses)
    {
        // Values are written as given, with no dedup or validation; the raw format matches
        // Export's output.
        Preferences.Default.Set(PrimaryKey, primary);
        Preferences.Default.Set(AddressesKey, addresses);
    }

    // Adresses candidates à l'appairage : l'adresse fournie EN PREMIER, puis celles mémorisées.
    public string[] Read(string primaryAddress)
    {
        if (string.IsNullOrWhiteSpace(primaryAddress))
        {
            return Array.Empty<string>();
        }

        // Exact, case-sensitive comparison: a primary differing only in case hides the stored
        // list, even though the dedup below ignores case.
        var storedPrimary = Preferences.Default.Get(PrimaryKey, "");
        var storedAddresses = storedPrimary == primaryAddress
            ? Preferences.Default.Get(AddressesKey, "").Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries)
            : Array.Empty<string>();

        var candidates = new[] { primaryAddress }.Concat(storedAddresses);
        // The given primary stays first, since Distinct keeps the first occurrence, and a stored
        // copy of it is dropped.
        return candidates.Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
    }
}
