using System.Diagnostics;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace SelvoLio.Services;

/// <summary>
/// Application update check: reads the published version file, downloads the installer when its
/// version is newer than the running one, and starts it (an Inno Setup installer identified by its
/// AppId). Start repeats the check every given number of minutes.
/// </summary>
public class UpdateManager
{
    private static readonly HttpClient _HttpClient = new();

    private readonly string _VersionUrl;
    private readonly Version _CurrentVersion;
    private readonly string _InnoAppId;
    private Timer? _Timer;
    private string? _InstallerPath;

    public event EventHandler<string>? UpdateInfo;
    public event EventHandler<string>? UpdateError;

    public UpdateManager(string versionUrl, Version currentVersion, string innoAppId)
    {
        _VersionUrl = versionUrl;
        _CurrentVersion = currentVersion;
        _InnoAppId = innoAppId;
    }

    public void Start(int intervalMinutes)
    {
        _Timer?.Dispose();
        var interval = TimeSpan.FromMinutes(intervalMinutes);
        _Timer = new Timer(async _ => await CheckAndDownloadAsync(), null, TimeSpan.Zero, interval);
    }

    /// <summary>
    /// True once a newer installer is downloaded. The version file gives "version" and the
    /// installer's "url".
    /// </summary>
    public async Task<bool> CheckAndDownloadAsync()
    {
        try
        {
            var json = JObject.Parse(await _HttpClient.GetStringAsync(_VersionUrl));
            var published = Version.Parse((string?)json["version"] ?? "0.0");
            if (published <= _CurrentVersion)
            {
                UpdateInfo?.Invoke(this, $"{_InnoAppId} {_CurrentVersion} à jour");
                return false;
            }

            var url = (string?)json["url"];
            if (string.IsNullOrEmpty(url))
            {
                UpdateError?.Invoke(this, "Version " + published + " sans adresse d'installateur");
                return false;
            }

            var path = Path.Combine(Path.GetTempPath(), $"{_InnoAppId}_{published}{Path.GetExtension(new Uri(url).AbsolutePath)}");
            await using (var source = await _HttpClient.GetStreamAsync(url))
            await using (var target = File.Create(path))
            {
                await source.CopyToAsync(target);
            }
            _InstallerPath = path;
            UpdateInfo?.Invoke(this, $"Version {published} téléchargée");
            return true;
        }
        catch (Exception ex)
        {
            UpdateError?.Invoke(this, ex.Message);
            return false;
        }
    }

    /// <summary>
    /// Starts the downloaded installer silently; nothing happens when none was downloaded.
    /// </summary>
    public void LaunchInstall()
    {
        if (_InstallerPath == null || !File.Exists(_InstallerPath))
        {
            UpdateInfo?.Invoke(this, "Aucune mise à jour téléchargée");
            return;
        }

        try
        {
            Process.Start(new ProcessStartInfo(_InstallerPath, "/VERYSILENT /SUPPRESSMSGBOXES /NORESTART") { UseShellExecute = true });
        }
        catch (Exception ex)
        {
            UpdateError?.Invoke(this, ex.Message);
        }
    }
}
