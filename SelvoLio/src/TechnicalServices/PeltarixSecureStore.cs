using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Microsoft.Maui.Storage;

namespace SelvoLio.TechnicalServices;

/// <summary>
/// Wrapper synchrone autour de Microsoft.Maui.Storage.SecureStorage.
///
/// Mapping :
///   Windows : CredentialManager natif
///   Android : EncryptedSharedPreferences + Keystore AndroidKeyStore
///   iOS     : Keychain
///   macOS   : Keychain
///
/// Cache in-memory pour eviter de spammer les acces chiffres a chaque appel sync.
/// </summary>
internal static class PeltarixSecureStore
{
    /// <summary>
    /// Keys are cached after the first read, so later changes made outside this class are not seen
    /// until the process restarts.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string> S_Cache = new();

    /// <summary>
    /// Lit une valeur synchrone. Pas d'exception si la cle n'existe pas.
    /// </summary>
    public static string Get(string key)
    {
        if (S_Cache.TryGetValue(key, out var cached))
            return cached;

        string value;
        try
        {
            // Task.Run keeps the async read off the caller's synchronization context so blocking
            // on it does not wait on that same context.
            value = Task.Run(() => SecureStorage.Default.GetAsync(key)).GetAwaiter().GetResult() ?? string.Empty;
        }
        catch (Exception)
        {
            // A read failure is cached as empty too, so Get keeps returning empty for that key
            // without retrying.
            value = string.Empty;
        }

        S_Cache[key] = value;
        return value;
    }

    /// <summary>
    /// Ecrit une valeur synchrone. Vide -> supprime la cle.
    /// </summary>
    public static void Set(string key, string value)
    {
        // Null and empty are treated alike: both remove the key and cache an empty string.
        if (value == null) value = string.Empty;

        try
        {
            if (value.Length == 0)
                SecureStorage.Default.Remove(key);
            else
                Task.Run(() => SecureStorage.Default.SetAsync(key, value)).GetAwaiter().GetResult();
            S_Cache[key] = value;
        }
        catch (Exception)
        {
            // Dropping the entry forces the next Get to read storage again, since the write's
            // outcome is unknown.
            S_Cache.TryRemove(key, out _);
            throw;
        }
    }
}
