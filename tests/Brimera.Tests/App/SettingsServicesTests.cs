/*
 * Stores settings in an in-memory IPreferences installed before each test, then reads them back
 * through a second SuperSecureSettingsService to show the values live in the shared store and not
 * in the instance.
 */
using System.Reflection;
using Microsoft.Maui.Storage;
using SelvoLio.BusinessServices;
using Xunit;

namespace Brimera.Tests.App;

public class SettingsServicesTests
{
    /// <summary>Preferences kept in memory: net10.0 has no platform store.</summary>
    private sealed class MemoryPreferences : IPreferences
    {
        private readonly Dictionary<string, object?> _Values = new();
        public bool ContainsKey(string key, string? sharedName = null) => _Values.ContainsKey(key);
        public void Remove(string key, string? sharedName = null) => _Values.Remove(key);
        public void Clear(string? sharedName = null) => _Values.Clear();
        public void Set<T>(string key, T value, string? sharedName = null) => _Values[key] = value;
        /// <summary>
        /// Casts the stored object back to T; a value written with another type throws
        /// InvalidCastException.
        /// </summary>
        public T Get<T>(string key, T defaultValue, string? sharedName = null) =>
            _Values.TryGetValue(key, out var value) ? (T)value! : defaultValue;
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts on an empty store.
    /// </summary>
    public SettingsServicesTests()
    {
        typeof(Preferences).GetMethod("SetDefault", BindingFlags.NonPublic | BindingFlags.Static)!
            .Invoke(null, [new MemoryPreferences()]);
    }

    [Fact]
    public void Secure_settings_are_read_back_by_another_instance_under_their_own_keys()
    {
        var written = new SuperSecureSettingsService { WebApiUser = "caisse1", WebApiPassword = "secret", HubQueueKey = "q-7" };

        // A fresh instance has no values of its own; what it reads comes from the preferences the
        // first one wrote.
        var read = new SuperSecureSettingsService();

        Assert.Equal("caisse1", read.WebApiUser);
        Assert.Equal("secret", read.WebApiPassword);
        Assert.Equal("q-7", read.HubQueueKey);
        // Keys never written give their defaults: an empty string for the cloud user, 2 for the
        // server index.
        Assert.Equal(string.Empty, read.CloudUserName);
        Assert.Equal(2, read.CloudSvrIndex);
    }

    [Fact]
    public void The_pairing_token_is_not_kept_outside_PELTARIX()
    {
        var settings = new SuperSecureSettingsService { PeltarixPairingToken = "token" };

        // The setter keeps nothing in this build: the token just set reads back empty.
        Assert.Equal(string.Empty, settings.PeltarixPairingToken);
    }
}
