namespace Brimera.CarreWebComponents.BackOffice.Shell;

using System;

/// Remembers the last gate verdict for its key, for a short window only.
public sealed class BackOfficeVerdictMemory
{
    /// <summary>
    /// Holds a single entry: remembering a new key evicts the previous one, so alternating keys
    /// always miss.
    /// </summary>
    static readonly TimeSpan S_Lifetime = TimeSpan.FromMinutes(5);

    (string Key, BackOfficeAppFilterResult Result, DateTime At)? _Last;

    public BackOfficeAppFilterResult? Recall(string key)
        => _Last is var (k, result, at) && k == key && DateTime.UtcNow - at < S_Lifetime ? result : null;

    public void Remember(string key, BackOfficeAppFilterResult result) => _Last = (key, result, DateTime.UtcNow);
}
