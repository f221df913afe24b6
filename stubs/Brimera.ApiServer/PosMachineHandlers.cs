// Stand-in for the Brimera API server, which is not in this code: machines, pairing, licences, the installed system
// and this server's diagnostics. A pairing token is issued for a kept machine and redeemed once by the device that
// scans it; the licence routes answer as a licence server that grants nothing, so every machine stays unlicensed.
using System.Security.Cryptography;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Api.Universal.Payloads;
using Newtonsoft.Json.Linq;

namespace Brimera.ApiServer;

public sealed partial class Handlers
{
    private static readonly TimeSpan S_PairingTokenLife = TimeSpan.FromMinutes(10);

    /// <summary>This stand-in's own version: the server's version the app shows, in its installed system and diagnostics.</summary>
    private static readonly string S_Version = typeof(Handlers).Assembly.GetName().Version!.ToString();

    /// <summary>The address the pairing QR names: this server's, as the app's server-address setting takes it.</summary>
    public string Address { get; set; } = "127.0.0.1:3081";

    private void MapPosMachine()
    {
        Map("/PosMachine/Register", call => call.Ok(_Store.Put("PosMachine", Named(call.Object))));
        Map("/PosMachine/PairingToken", call => _Store.Get("PosMachine", Text(call.Object, "PosMachineId")) is { } machine
            ? call.Ok(PairingToken(machine))
            : Call.Refuse(ApiResponseStatusCodes.NotFound, "Machine not found"));
        Map("/PosMachine/PairDevice", PairDevice);
        // The server's version, which the app's connection check shows: this stand-in's own.
        Map("/PosMachine/AppVersion", call => call.Ok(JToken.FromObject(S_Version)));

        // The settings kept for one machine (the till reads its server machine's at start).
        Map("/SystemConfigurationState/PosMachineSystemConfigurationStates", call => call.Ok(new JArray(_Store.All("SystemConfigurationState")
            .Where(state => Is(Text(state, "PosMachineId"), call.Id("SystemConfigurationState"))))));

        Map("/PosMachine/GetLicence", GetLicence);
        Map("/PosMachine/LicenceOptions", call => call.Ok(new JObject
        {
            ["PosMachineId"] = call.Id("PosMachine"),
            ["IsValid"] = false,
            ["IsDemo"] = false,
            ["Options"] = new JArray(),
        }));
        Map("/PosMachine/LicenceRequestForm", call => call.Ok(JToken.FromObject(false)));
        Map("/PosMachine/InstalledSystem", call => call.Ok(Installation()));
        Map("/PosMachine/Diagnostics", call => call.Ok(OwnDiagnostics()));
        // This server is connected to no service.
        Map("/PosMachine/ConnectedServices", call => call.Ok(new JArray()));
    }

    /// <summary>
    /// The kept machines, each with its state and no licence (the licence routes grant none), counted per device
    /// type, under the establishment's name and code.
    /// </summary>
    private InstalledSystem Installation()
    {
        JObject entity = _Store.All("BusinessEntity").FirstOrDefault() ?? new JObject();
        var kept = _Store.All("PosMachine");
        var machines = kept.Select(machine => machine.ToObject<PosMachine>()).ToList();
        var system = new InstalledSystem
        {
            Date = DateTime.Now,
            BrimeraCode = Text(entity, "BrimeraCode"),
            BusinessEntityName = Text(entity, "Name"),
            ServerMachineName = (string)kept.FirstOrDefault(machine => (bool?)machine["IsServer"] == true)?["Name"],
            ServiceVersion = S_Version,
        };
        system.Machines.AddRange(machines.Select(machine => new InstalledMachine
        {
            Name = machine.Name,
            DeviceType = machine.DeviceType,
            IsActive = machine.IsActive,
            IsPaired = !string.IsNullOrEmpty(machine.BusinessDeviceId),
            IsSuspended = machine.IsSuspended,
        }));
        system.Counts.AddRange(system.Machines.GroupBy(machine => machine.DeviceType).Select(type => new InstalledDeviceCount
        {
            DeviceType = type.Key,
            Active = type.Count(machine => machine.IsActive),
            Paired = type.Count(machine => machine.IsPaired),
        }));
        return system;
    }

    /// <summary>
    /// Facts of this server: its program folder, its data folder (its database: size and last write) and that
    /// drive's space, the OS and its own version; it is connected to no service.
    /// </summary>
    private MachineDiagnostics OwnDiagnostics()
    {
        var files = new DirectoryInfo(_Store.Folder).GetFiles("*", SearchOption.AllDirectories);
        var drive = new DriveInfo(_Store.Folder);
        long size = files.Sum(file => file.Length);
        return new MachineDiagnostics
        {
            InstallDirectory = AppContext.BaseDirectory,
            DatabaseSizeBytes = size,
            DatabaseSizeFormatted = $"{size / 1024.0:N0} Ko",
            DatabaseLastWriteTime = files.Length == 0 ? null : files.Max(file => file.LastWriteTime),
            DiskFreeSpaceBytes = drive.AvailableFreeSpace,
            DiskTotalSizeBytes = drive.TotalSize,
            WindowsVersion = Environment.OSVersion.VersionString,
            RenriLiaVersion = S_Version,
            ConnectedServices = new List<string>(),
        };
    }

    /// <summary>
    /// A registered machine keeps the name it was kept under; a new one (the app sends none) is named by its device
    /// name and its rank among the kept machines of its device type: the first BORNE is BORNE1.
    /// </summary>
    private JObject Named(JObject machine)
    {
        machine["Name"] = Text(machine, "Name") is { Length: > 0 } name ? name
            : _Store.Get("PosMachine", Text(machine, "PosMachineId")) is { } kept && Text(kept, "Name") is { Length: > 0 } keptName ? keptName
            : Text(machine, "DeviceName") + (_Store.All("PosMachine").Count(it => Is(Text(it, "DeviceType"), Text(machine, "DeviceType"))) + 1);
        return machine;
    }

    /// <summary>One pairing link for each active machine no device is paired with yet, printed at start.</summary>
    public IEnumerable<string> PairingLinks(string address)
    {
        Address = address;
        return _Store.All("PosMachine")
            .Where(machine => ((bool?)machine["IsActive"] ?? true) && string.IsNullOrEmpty(Text(machine, "BusinessDeviceId")))
            .Select(machine => (string)PairingToken(machine)["QrUrl"])
            .ToList();
    }

    private JObject PairingToken(JObject machine)
    {
        foreach (JObject stale in _Store.All("PairingToken").Where(it => Date(it["ExpiresUtc"]) < DateTime.Now))
        {
            _Store.Delete("PairingToken", Text(stale, "Token"));
        }
        string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
        DateTime expires = DateTime.UtcNow + S_PairingTokenLife;
        _Store.Put("PairingToken", new JObject { ["Token"] = token, ["PosMachineId"] = machine["PosMachineId"], ["ExpiresUtc"] = expires.ToString("o") });
        string kind = DevicePairingKinds.Of(Text(machine, "DeviceType"), Text(machine, "DeviceName"));
        string qr = $"renrilia://pair?v=1&t={token}&a={Uri.EscapeDataString(Address)}&m={Uri.EscapeDataString(Text(machine, "Name") ?? string.Empty)}"
            + (kind.Length > 0 ? "&d=" + kind : string.Empty);
        return new JObject { ["Token"] = token, ["ExpiresUtc"] = expires.ToString("o"), ["QrUrl"] = qr, ["Addresses"] = new JArray(Address) };
    }

    /// <summary>
    /// Redeems a token once: unknown 401, expired 410, used 409, a device of another kind 422, a machine already
    /// paired with another device 423; else the machine is bound to the device and its identity is answered.
    /// </summary>
    private ApiResponse PairDevice(Call call)
    {
        JObject request = call.Object;
        if (string.IsNullOrEmpty(Text(request, "Token")))
        {
            return Call.Refuse(ApiResponseStatusCodes.BadRequest, "Not an installation QR");
        }
        if (_Store.Get("PairingToken", Text(request, "Token")) is not { } token || _Store.Get("PosMachine", Text(token, "PosMachineId")) is not { } machine)
        {
            return Call.Refuse(ApiResponseStatusCodes.Unauthorized, "Unknown token");
        }
        if ((bool?)token["Used"] == true)
        {
            return Call.Refuse(ApiResponseStatusCodes.BusinessRefusal, "Token already used");
        }
        if (Date(token["ExpiresUtc"]) < DateTime.Now)
        {
            return Call.Refuse("410", "Token expired");
        }
        if (!DevicePairingKinds.Matches(DevicePairingKinds.Of(Text(machine, "DeviceType"), Text(machine, "DeviceName")), Text(request, "DeviceKind")))
        {
            return Call.Refuse(ApiResponseStatusCodes.DeviceKindMismatch, "Device of another kind");
        }
        string device = Text(machine, "BusinessDeviceId");
        if (!string.IsNullOrEmpty(device) && !Is(device, Text(request, "DeviceId")))
        {
            return Call.Refuse("423", "Machine already paired");
        }
        token["Used"] = true;
        _Store.Put("PairingToken", token);
        machine["BusinessDeviceId"] = Text(request, "DeviceId");
        _Store.Put("PosMachine", machine);
        // The secret shared with the paired device is kept apart from the machine, which every till reads.
        string secretName = "ServerSecretKey:" + Text(machine, "PosMachineId");
        JObject secret = _Store.Get("Setting", secretName)
            ?? _Store.Put("Setting", new JObject { ["Name"] = secretName, ["Value"] = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)) });
        JObject entity = _Store.All("BusinessEntity").FirstOrDefault() ?? new JObject();
        return call.Ok(new JObject
        {
            ["Version"] = 1,
            ["PosId"] = entity["PosId"],
            ["PosMachineId"] = machine["PosMachineId"],
            ["MachineName"] = machine["Name"],
            ["ServerSecretKey"] = secret["Value"],
        });
    }

    /// <summary>The machine as kept, with no licence on it: this server grants none.</summary>
    private ApiResponse GetLicence(Call call)
    {
        if (_Store.Get("PosMachine", call.Id("PosMachine")) is not { } machine)
        {
            return Call.Refuse(ApiResponseStatusCodes.NotFound, "Machine not found");
        }
        machine["LicenceKey"] = null;
        machine["LicenceKeyExtension"] = null;
        machine["IsActivated"] = false;
        return call.Ok(machine);
    }
}
