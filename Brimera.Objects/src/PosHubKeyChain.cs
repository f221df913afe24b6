using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects;

/// <summary>
/// Queue of the most recent unique keys a POS reported. The head is the newest key;
/// the <see cref="Previous"/> tail is the key received before it. Reporting a key
/// already in the chain only reorders it (moves it to the head) without dropping history.
/// </summary>
public sealed class PosHubKeyChain
{
    /// <summary>
    /// Shared instance with no keys.
    /// </summary>
    public static readonly PosHubKeyChain Empty = new PosHubKeyChain(null, null);

    public PosHubKeyChain(string newest, string previous)
    {
        // An empty newest key becomes null, which makes the chain empty.
        Newest = string.IsNullOrEmpty(newest) ? null : newest;
        // Previous is dropped when there is no head, when it is empty, or when it duplicates the
        // head, so both keys are always distinct.
        Previous = Newest == null || string.IsNullOrEmpty(previous) || previous == newest
            ? null
            : previous;
    }

    public string Newest { get; }
    public string Previous { get; }
    public bool IsEmpty { get => Newest == null; }

    /// <summary>
    /// Returns an updated chain with <paramref name="key"/> promoted to the head. A key
    /// already present keeps the remaining history (reordering); a new key shifts the
    /// previous head into the tail and drops anything older.
    /// </summary>
    public PosHubKeyChain Receive(string key)
    {
        // Ignoring empty keys or the current head returns this same instance, so callers can
        // compare references to detect a change.
        if (string.IsNullOrEmpty(key) || key == Newest)
        {
            return this;
        }

        // Receiving the previous key swaps the two. A new key keeps only the old head as Previous.
        return new PosHubKeyChain(key, Newest);
    }

    /// <summary>
    /// Comma-joined header value, current key first, previous last: "new,old".
    /// </summary>
    public string Header
    {
        get
        {
            if (Previous != null)
            {
                return Newest + "," + Previous;
            }

            // An empty chain gives an empty string, never null.
            return Newest ?? string.Empty;
        }
    }

    /// <summary>
    /// Splits a comma-joined client header value back into its keys, newest first,
    /// capped to the current and previous key and with empty or overlong entries removed.
    /// </summary>
    public static IReadOnlyList<string> Parse(string header)
    {
        if (string.IsNullOrWhiteSpace(header))
        {
            return Array.Empty<string>();
        }

        // Take runs after filtering, so skipped entries let later ones in. For example, "a, ,b,c"
        // gives [a, b].
        return header
            .Split(',')
            .Select(k => k.Trim())
            .Where(k => k.Length > 0 && k.Length <= 256)
            .Take(2)
            .ToList();
    }
}
