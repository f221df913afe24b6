using System;
using System.IO;

namespace Brimera.ApplicationObjects;

/// <summary>
/// The establishment and connection the application works for: language, API credentials and
/// mode, server machine, business entity. The root context is the device's own; the back office
/// opens another store through the web API in a context of its own and then restores the root.
/// </summary>
public class BusinessContext
{
    public static BusinessContext Root { get; } = new BusinessContext();
    public static BusinessContext Current { get; private set; } = Root;

    /// <summary>
    /// Makes a web API context for the store <paramref name="posId"/> current: same account and
    /// server as the root, that store's id.
    /// </summary>
    public static BusinessContext NewWebApiContext(string posId)
    {
        Current = new BusinessContext
        {
            CurrentLanguage = Root.CurrentLanguage,
            ApiConnectionMode = EApiConnectionMode.WebApi,
            WebApiUserName = Root.WebApiUserName,
            WebApiPassword = Root.WebApiPassword,
            WebApiSvrIndex = Root.WebApiSvrIndex,
            WebApiToken = Root.WebApiToken,
            WebApiExpirationDate = Root.WebApiExpirationDate,
            WebApiPosId = posId,
            UserName = Root.UserName,
            SetElementDetailSymbol = Root.SetElementDetailSymbol,
            PostWebData = Root.PostWebData,
        };
        return Current;
    }

    public static void RestoreRootContext()
    {
        Current = Root;
    }

    public EAppLanguage CurrentLanguage { get; set; } = EAppLanguage.French;
    /// <summary>Server time minus local time, taken when the configuration is loaded.</summary>
    public TimeSpan ServerDateOffset { get; set; }
    public DateTime ServerDateTimeNow => DateTime.Now + ServerDateOffset;

    public EApiConnectionMode ApiConnectionMode { get; set; } = EApiConnectionMode.Local;
    public bool UseWebApiConnection => ApiConnectionMode == EApiConnectionMode.WebApi;
    public bool UseCloudConnection => ApiConnectionMode == EApiConnectionMode.Cloud;

    public string WebApiUserName { get; set; }
    public string WebApiPassword { get; set; }
    public string WebApiPosId { get; set; }
    public int WebApiSvrIndex { get; set; }
    public string WebApiToken { get; set; }
    public DateTime WebApiExpirationDate { get; set; }
    public string CloudUserName { get; set; }
    public string CloudPassword { get; set; }
    public int CloudSvrIndex { get; set; }
    public string TrzaApiUserName { get; set; }
    public string TrzaApiPassword { get; set; }
    public string TrzaStoreId { get; set; }
    public string ServerSecretKey { get; set; }

    public string ServerMachineName { get; set; }
    /// <summary>The server's PosMachine and LicenceReader, kept untyped at this level.</summary>
    public object ServerMachineTag { get; set; }
    public object ServerMachineLicenceTag { get; set; }

    public string BusinessEntityName { get; set; }
    public string BusinessEntityDisplayName { get; set; }
    public string BusinessEntityBrimeraCode { get; set; }
    public string BusinessEntityAltId1 { get; set; }
    public string BusinessEntityPosId { get; set; }
    public EBusinessProfil BusinessProfil { get; set; }
    public string UserName { get; set; }

    /// <summary>ETransferConfigDataFlag bits of the configuration changed and not yet sent.</summary>
    public int TransferConfigDataFlagValue { get; set; }
    /// <summary>Prefix of a set's element lines on tickets and kitchen screens.</summary>
    public string SetElementDetailSymbol { get; set; } = ">";
    /// <summary>Whether queued tasks are announced to the listeners that post them.</summary>
    public bool PostWebData { get; set; } = true;

    /// <summary>
    /// Data folder of this context: the base data folder for the device's own context, a folder
    /// per store for a web API context, so that stores opened from the back office don't mix.
    /// </summary>
    public string GetDataDirPath()
    {
        var path = ReferenceEquals(this, Root) || string.IsNullOrEmpty(WebApiPosId)
            ? SystemConfig.GetBaseDirDataPath()
            : Path.Combine(SystemConfig.GetBaseDirDataPath(), "Stores", WebApiPosId);
        Directory.CreateDirectory(path);
        return path;
    }
}
