/*
 * Bundles delegates and commands for device login, pairing, licence, update and autostart
 * operations so a consumer can use them without the object that owns them. All members except
 * SetBusy are init-only, so they are fixed when the instance is built with an object initializer.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public class MainDeviceInfo
{
    public Func<string> GetEstablishmentName
    {
        get;
        init;
    }

    public Func<string> GetLicenceInfo
    {
        get;
        init;
    }

    public IAsyncRelayCommand<Action> LoginCommand
    {
        get;
        init;
    }

    public IAsyncRelayCommand<Action> PairCommand
    {
        get;
        init;
    }

    public IAsyncRelayCommand DisconnectCommand
    {
        get;
        init;
    }

    public IAsyncRelayCommand RefreshCommand
    {
        get;
        init;
    }

    public IAsyncRelayCommand InstallUpdateCommand
    {
        get;
        init;
    }

    public Func<Task<(bool Available, string Version, bool Mandatory)>> CheckForUpdateAsync
    {
        get;
        init;
    }

    public Func<bool> GetAutostartEnabled
    {
        get;
        init;
    }

    public IRelayCommand ToggleAutostartCommand
    {
        get;
        init;
    }

    /// <summary>
    /// The only settable member, so the busy callback can be assigned or replaced after
    /// construction.
    /// </summary>
    public Action<bool, string> SetBusy
    {
        get;
        set;
    }
}
