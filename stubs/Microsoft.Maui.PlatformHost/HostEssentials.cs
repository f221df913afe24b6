// Stand-in for the Essentials of MAUI's platform host, which exist only in platform builds of MAUI
// (on plain net10.0 they throw): preferences and secure storage kept as JSON files in the app-data
// folder, the file system's folders, the main thread, and what the app reads of the device, the
// display, the app, the network and the battery. The app-data folder is the setting MAUI_APP_DATA (by default
// the user's local application data folder, under the app's name).
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace Microsoft.Maui;

public static class HostEssentials
{
    public static string AppName => Assembly.GetEntryAssembly()?.GetName().Name ?? "app";

    public static string AppDataDirectory { get; } = Environment.GetEnvironmentVariable("MAUI_APP_DATA") is { Length: > 0 } dir
        ? dir
        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppName);

    public static void Install(HostDispatcher dispatcher)
    {
        Directory.CreateDirectory(AppDataDirectory);
        // Unlike MAUI, which keeps preferences in the platform's settings store, these go to a
        // JSON file that Save rewrites whole on every change.
        Set(typeof(Preferences), "SetDefault", new JsonPreferences(Path.Combine(AppDataDirectory, "preferences.json")));
        Set(typeof(SecureStorage), "SetDefault", new JsonSecureStorage(new JsonPreferences(Path.Combine(AppDataDirectory, "secure-storage.json"))));
        Set(typeof(FileSystem), "SetCurrent", new HostFileSystem());
        Set(typeof(DeviceInfo), "SetCurrent", new HostDeviceInfo());
        Set(typeof(DeviceDisplay), "SetCurrent", new HostDeviceDisplay());
        Set(typeof(AppInfo), "SetCurrent", new HostAppInfo());
        Set(typeof(Connectivity), "SetCurrent", new HostConnectivity());
        Set(typeof(Battery), "SetDefault", new HostBattery());
#pragma warning disable CS0612, CS0618 // Named font sizes are obsolete in MAUI, but the app's XAML still names them.
        Microsoft.Maui.Controls.DependencyService.Register<Microsoft.Maui.Controls.Internals.IFontNamedSizeService, HostFontNamedSizes>();
#pragma warning restore CS0612, CS0618
        typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.Static | BindingFlags.NonPublic)!
            .Invoke(null, new object[] { () => !dispatcher.IsDispatchRequired, (Action<Action>)(a => dispatcher.Dispatch(a)) });
    }

#pragma warning disable CS0612, CS0618
    /// <summary>The sizes a platform gives FontSize="Large" and its siblings: those of the app's FontSizes.xaml.</summary>
    sealed class HostFontNamedSizes : Microsoft.Maui.Controls.Internals.IFontNamedSizeService
    {
        public double GetNamedSize(Microsoft.Maui.Controls.NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            Microsoft.Maui.Controls.NamedSize.Micro => 10,
            Microsoft.Maui.Controls.NamedSize.Small => 12,
            Microsoft.Maui.Controls.NamedSize.Medium => 18,
            Microsoft.Maui.Controls.NamedSize.Large => 22,
            Microsoft.Maui.Controls.NamedSize.Header => 28,
            Microsoft.Maui.Controls.NamedSize.Title => 32,
            _ => 14,
        };
    }
#pragma warning restore CS0612, CS0618

    static void Set(Type type, string method, object implementation) =>
        type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic)!.Invoke(null, new[] { implementation });

    sealed class JsonPreferences : IPreferences
    {
        readonly string _File;
        readonly object _Lock = new();
        Dictionary<string, Dictionary<string, string>> _Values;

        public JsonPreferences(string file)
        {
            _File = file;
            _Values = File.Exists(file)
                ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(file)) ?? new()
                : new();
        }

        Dictionary<string, string> Shared(string sharedName, bool create)
        {
            var name = sharedName ?? string.Empty;
            if (!_Values.TryGetValue(name, out var values) && create)
                _Values[name] = values = new Dictionary<string, string>();
            return values;
        }

        void Save() => File.WriteAllText(_File, JsonSerializer.Serialize(_Values));

        public bool ContainsKey(string key, string sharedName = null)
        {
            lock (_Lock)
                return Shared(sharedName, false)?.ContainsKey(key) == true;
        }

        public void Remove(string key, string sharedName = null)
        {
            lock (_Lock)
            {
                if (Shared(sharedName, false)?.Remove(key) == true)
                    Save();
            }
        }

        public void Clear(string sharedName = null)
        {
            lock (_Lock)
            {
                _Values.Remove(sharedName ?? string.Empty);
                Save();
            }
        }

        public void Set<T>(string key, T value, string sharedName = null)
        {
            lock (_Lock)
            {
                if (value == null)
                    Shared(sharedName, true).Remove(key);
                else
                    Shared(sharedName, true)[key] = value is DateTime d ? d.ToBinary().ToString() : value is string str ? str : JsonSerializer.Serialize(value);
                Save();
            }
        }

        public T Get<T>(string key, T defaultValue, string sharedName = null)
        {
            lock (_Lock)
            {
                if (Shared(sharedName, false)?.TryGetValue(key, out var text) != true)
                    return defaultValue;
                if (typeof(T) == typeof(DateTime))
                    return (T)(object)DateTime.FromBinary(long.Parse(text));
                if (typeof(T) == typeof(string))
                    return (T)(object)text;
                try { return JsonSerializer.Deserialize<T>(text); }
                catch (JsonException) { return defaultValue; }
            }
        }
    }

    /// <summary>Kept beside the preferences; this machine has no key store to protect it with.</summary>
    sealed class JsonSecureStorage(JsonPreferences store) : ISecureStorage
    {
        public Task<string> GetAsync(string key) => Task.FromResult(store.Get<string>(key, null));
        public Task SetAsync(string key, string value)
        {
            store.Set(key, value);
            return Task.CompletedTask;
        }
        public bool Remove(string key)
        {
            var had = store.ContainsKey(key);
            store.Remove(key);
            return had;
        }
        public void RemoveAll() => store.Clear();
    }

    sealed class HostFileSystem : IFileSystem
    {
        public string CacheDirectory { get; } = Directory.CreateDirectory(Path.Combine(HostEssentials.AppDataDirectory, "cache")).FullName;
        public string AppDataDirectory => HostEssentials.AppDataDirectory;
        public Task<Stream> OpenAppPackageFileAsync(string filename) =>
            Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));
        public Task<bool> AppPackageFileExistsAsync(string filename) =>
            Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
    }

    sealed class HostDeviceInfo : IDeviceInfo
    {
        /// <summary>
        /// Fixed values, unlike MAUI, which reports the device's own model and maker.
        /// </summary>
        public string Model => "net10.0";
        public string Manufacturer => "unknown";
        public string Name => Environment.MachineName;
        public string VersionString => Environment.OSVersion.VersionString;
        public Version Version => Environment.OSVersion.Version;
        /// <summary>
        /// Made from the name of the OS family (such as Unix or Win32NT), so it equals none of
        /// DevicePlatform's known platforms such as WinUI or Android.
        /// </summary>
        public DevicePlatform Platform { get; } = DevicePlatform.Create(Environment.OSVersion.Platform.ToString());
        public DeviceIdiom Idiom => DeviceIdiom.Desktop;
        public DeviceType DeviceType => DeviceType.Physical;
    }

    sealed class HostDeviceDisplay : IDeviceDisplay
    {
        /// <summary>
        /// Kept but has no effect here; in MAUI, setting it keeps the screen awake.
        /// </summary>
        public bool KeepScreenOn { get; set; }
        /// <summary>
        /// A fixed 1920 by 1080 landscape display at density 1, whatever the real screen, and its
        /// change event never fires; MAUI reports the actual main display.
        /// </summary>
        public DisplayInfo MainDisplayInfo { get; } = new(1920, 1080, 1, DisplayOrientation.Landscape, DisplayRotation.Rotation0);
        public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }
    }

    sealed class HostAppInfo : IAppInfo
    {
        static readonly AssemblyName Entry = Assembly.GetEntryAssembly()?.GetName();
        public string PackageName => Entry?.Name;
        public string Name => Entry?.Name;
        public string VersionString => Version.ToString();
        public Version Version => Entry?.Version ?? new Version(1, 0);
        public string BuildString => Version.Build.ToString();
        /// <summary>
        /// Does nothing, where MAUI opens the app's settings page.
        /// </summary>
        public void ShowSettingsUI() { }
        /// <summary>
        /// Always Light; MAUI reports the system's current theme.
        /// </summary>
        public AppTheme RequestedTheme => AppTheme.Light;
        public AppPackagingModel PackagingModel => AppPackagingModel.Unpackaged;
        public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
    }

    sealed class HostConnectivity : IConnectivity
    {
        public IEnumerable<ConnectionProfile> ConnectionProfiles => new[] { ConnectionProfile.Ethernet };
        /// <summary>
        /// Always Internet, and ConnectivityChanged never fires, whatever the real network; MAUI
        /// reports the actual access.
        /// </summary>
        public NetworkAccess NetworkAccess => NetworkAccess.Internet;
        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
    }

    /// <summary>A machine on mains power with no battery.</summary>
    sealed class HostBattery : IBattery
    {
        public double ChargeLevel => 1.0;
        public BatteryState State => BatteryState.NotPresent;
        public BatteryPowerSource PowerSource => BatteryPowerSource.AC;
        public EnergySaverStatus EnergySaverStatus => EnergySaverStatus.Off;
        public event EventHandler<BatteryInfoChangedEventArgs> BatteryInfoChanged { add { } remove { } }
        public event EventHandler<EnergySaverStatusChangedEventArgs> EnergySaverStatusChanged { add { } remove { } }
    }
}
