/*
 * A settings page's view model that reads connection, display, kiosk and language values from the
 * settings services into bindable properties, lets the user edit them through dialog commands, and
 * writes them back when Valid runs. Changes to theme, culture, full screen and animations take
 * effect at once through the generated change hooks, before Valid. SaveCredentialsAsync copies the
 * connection details to both the settings services and BusinessContext.Current, and Valid, Logout
 * and ResetPosMachine each call it before navigating away. Loaded replaces the constructor's
 * default theme and culture with the stored ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.TechnicalServices;
using Brimera.Objects.Services;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.UIConfig;
using SelvoLio.Models;
using SelvoLio.Resources.Languages;
using SelvoLio.Services;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Maui.Core.Platform;
using Microsoft.Maui.ApplicationModel;
using Brimera.Objects;
using System.Diagnostics;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using AppTheme = Microsoft.Maui.ApplicationModel.AppTheme;

namespace SelvoLio.ViewModels;

public partial class AccountSettingsViewModel : BaseBusinessPageViewModel
{
    #region Properties

    /// <summary>
    /// IP to connect to renriLia Server
    /// </summary>
    [ObservableProperty]
    private string _RenriLiaIp;

    /// <summary>
    /// Web API user name
    /// </summary>
    [ObservableProperty]
    private string _WebApiUser;

    /// <summary>
    /// Web API user password
    /// </summary>
    [ObservableProperty]
    private string _WebApiPassword;

    /// <summary>
    /// Web API Pos Id
    /// </summary>
    [ObservableProperty]
    private string _WebApiPosId;

    [ObservableProperty]
    private bool _OptionsVisible;

    /// <summary>
    /// Web API Server index
    /// </summary>
    [ObservableProperty]
    private int _WebApiSvrIndex;

    /// <summary>
    /// Web API connection mode
    /// </summary>
    [ObservableProperty]
    private EApiConnectionMode _ApiConnectionMode;

    /// <summary>
    /// Starts true when the stored mode is HTTPServer. When a local connection is available,
    /// SaveCredentialsAsync uses it to choose between HTTPServer and HTTPClient.
    /// </summary>
    [ObservableProperty]
    private bool _UseWebApiForLocalServer;

    /// <summary>
    /// Computed on every read. It is true only in HTTPServer mode when no local connection is
    /// available.
    /// </summary>
    public bool IsWebApiMode => ApiConnectionMode == EApiConnectionMode.HTTPServer && !IsLocalConnexionAvailable;

    /// <summary>
    /// Gets and sets selected theme
    /// </summary>
    [ObservableProperty]
    private string _SelectedTheme;

    /// <summary>
    /// Gets and sets themes list
    /// </summary>
    [ObservableProperty]
    private List<string> _Themes;

    /// <summary>
    /// Color palette name
    /// </summary>
    [ObservableProperty]
    private string _ColorPaletteName;

    /// <summary>
    /// Is kiosk mode
    /// </summary>
    [ObservableProperty]
    private bool _IsKioskMode;

    /// <summary>
    /// Gets and sets current culture
    /// </summary>
    [ObservableProperty]
    private string _SelectedCulture;

    /// <summary>
    /// Time to reload kiosk
    /// </summary>
    [ObservableProperty]
    private string _TimeToReloadKiosk;

    /// <summary>
    /// Gets and sets cultures list
    /// </summary>
    [ObservableProperty]
    private List<string> _Cultures;

    /// <summary>
    /// Its token is reset by SaveCredentialsAsync after the connection settings are written.
    /// </summary>
    private readonly IUniversalRequestProvider _RequestProvider;
    private IUniversalRequestProvider RequestProvider => _RequestProvider;

    /// <summary>
    /// Custom keyboard height
    /// </summary>
    [ObservableProperty]
    private int _CustomKeyboardHeight;

    /// <summary>
    /// Trace mode
    /// </summary>
    [ObservableProperty]
    private bool _IsTraceMode;

    /// <summary>
    /// Gets and sets full screen mode
    /// </summary>
    [ObservableProperty]
    private bool _IsFullScreen;

    /// <summary>
    /// Gets and sets animation enable
    /// </summary>
    [ObservableProperty]
    private bool _EnableAnimations;

    #endregion

    #region Constructors

    /// <summary>
    /// The constructor assigns backing fields directly, so none of the OnXxxChanged hooks run while
    /// values are loaded.
    /// </summary>
    public AccountSettingsViewModel(ViewModelService viewModelService, IUniversalRequestProvider requestProvider, ISettingsService settingsService) : base(viewModelService)
    {
        _WebApiUser = _ViewModelService.SecureSettingsService.WebApiUser;
        _WebApiPassword = _ViewModelService.SecureSettingsService.WebApiPassword;
        _WebApiSvrIndex = _ViewModelService.SettingsService.WebApiSvrIndex;
        _WebApiPosId = _ViewModelService.SettingsService.WebApiPosId;
        // The stored int is cast straight to the enum, and each mode's int value is written back
        // the same way in SaveCredentialsAsync.
        _ApiConnectionMode = (EApiConnectionMode)_ViewModelService.SettingsService.ApiConnectionMode;
        _UseWebApiForLocalServer = _ApiConnectionMode == EApiConnectionMode.HTTPServer;
        _RenriLiaIp = _ViewModelService.SettingsService.RenriLiaIp;
        _CustomKeyboardHeight = _ViewModelService.SettingsService.CustomKeyboardHeight;
        _IsKioskMode = false;
        _RequestProvider = requestProvider;
        _IsKioskMode = true;
        _TimeToReloadKiosk = this._ViewModelService.SettingsService.TimeToReloadKiosk;
        _Themes = new List<string> {
            AppTheme.Unspecified.ToString(),
            AppTheme.Light.ToString(),
            AppTheme.Dark.ToString()
        };
        // Unspecified is a placeholder until Loaded picks the stored theme.
        _SelectedTheme = _Themes[0];
        _ColorPaletteName = Brimera.Objects.UIConfig.ColorPalette.DefaultPalette.Name;
        _Cultures = new List<string>{
            "fr-FR",
            "en-US",
        };
        // fr-FR is the placeholder until Loaded reads the stored culture.
        _SelectedCulture = _Cultures[0];
        _IsTraceMode = this._ViewModelService.SettingsService.IsTraceMode;
        _IsFullScreen = this._ViewModelService.SettingsService.IsFullScreen;
        _EnableAnimations = this._ViewModelService.SettingsService.EnableAnimations;
    }

    #endregion

    #region Commands

    /// <summary>
    /// Only flips OptionsVisible. Each call shows or hides the options area.
    /// </summary>
    [RelayCommand]
    void Options()
    {
        OptionsVisible = !OptionsVisible;
    }

    [RelayCommand]
    async Task SelectTheme()
    {
        // Each theme name becomes both the label and the value of a choice.
        var fruit = new List<ChoiceItem>();
        foreach (string themeName in Themes)
        {
            ChoiceItem choice = new ChoiceItem
            {
                Name = themeName,
                Value = themeName
            };
            fruit.Add(choice);
        }

        // The dialog is opened with no theme preselected, in one column; SelectedTheme changes
        // only on a positive result with a non-null value.
        await _ViewModelService.ShowChoiceDialog("Choisir un thème",
        null,
        null,
        fruit,
        1,
        (dialogResult, choice) =>
        {
            if (dialogResult == true && choice != null && choice.Value != null)
            {
                // Setting the property runs OnSelectedThemeChanged, so the picked theme is applied
                // and stored at once.
                SelectedTheme = choice.Value;
            }
        });
    }

    [RelayCommand]
    async Task SelectCulture()
    {
        var fruit = new List<ChoiceItem>();
        foreach (string culture in Cultures)
        {
            ChoiceItem choice = new ChoiceItem
            {
                Name = culture,
                Value = culture
            };
            fruit.Add(choice);
        }

        // Same as the theme dialog: no language preselected, and only a confirmed non-null value
        // replaces SelectedCulture.
        await _ViewModelService.ShowChoiceDialog("Choisir la langue",
        null,
        null,
        fruit,
        1,
        (dialogResult, choice) =>
        {
            if (dialogResult == true && choice != null && choice.Value != null)
            {
                // Setting the property runs OnSelectedCultureChanged, which applies the culture
                // right away. It is stored only by Valid.
                SelectedCulture = choice.Value;
            }
        });
    }

    [RelayCommand]
    async Task OpenColorPaletteConfiguration()
    {
        // The dialog edits a clone, so DefaultPalette changes only when the dialog is confirmed.
        // On confirm, the edited clone becomes the active palette.
        ColorPalette paletteClone = ColorPalette.DefaultPalette.Clone();
        await _ViewModelService.ShowUIColorPaletteDialog("Palette de couleurs",
        paletteClone,
        //Callback
        (dialogResult) =>
        {
            if (dialogResult == true)
            {
                // The palette name is saved to settings and shown on the page before the clone
                // replaces the default palette.
                _ViewModelService.SettingsService.ColorPaletteName = paletteClone.Name;
                ColorPaletteName = paletteClone.Name;
                ColorPalette.DefaultPalette = paletteClone;
            }
            return;
        });
    }

    public override void Loaded()
    {
        // Each theme name is parsed back to AppTheme, and its int is compared with the stored
        // ThemeId. For example, ThemeId 2 matches Dark. When nothing matches, Themes[1] (Light) is
        // used. The setter then runs OnSelectedThemeChanged, which re-applies the theme and writes
        // ThemeId again.
        SelectedTheme = Themes.FirstOrDefault((it) => (int)Enum.Parse<AppTheme>(it) == _ViewModelService.SettingsService.ThemeId) ?? Themes[1];
        // The culture is read from CommonSettingsService, not SettingsService. If the stored
        // culture is missing from the list, the first culture is used.
        SelectedCulture = Cultures.Where(it => it == _ViewModelService.CommonSettingsService.SelectedCulture).FirstOrDefault() ?? Cultures[0];
    }

    /// <summary>
    /// Runs synchronously. Each chained assignment writes a value to the settings services, then
    /// copies the same value into BusinessContext.Current.
    /// </summary>
    private void SaveCredentialsAsync()
    {
        BusinessContext.Current.WebApiUserName = _ViewModelService.SecureSettingsService.WebApiUser = WebApiUser;
        BusinessContext.Current.WebApiPassword = _ViewModelService.SecureSettingsService.WebApiPassword = WebApiPassword;
        BusinessContext.Current.WebApiSvrIndex = _ViewModelService.SettingsService.WebApiSvrIndex = WebApiSvrIndex;
        BusinessContext.Current.WebApiPosId = _ViewModelService.SettingsService.WebApiPosId = WebApiPosId;
        // The mode is rewritten only when a local connection is available and the mode isn't
        // Local. UseWebApiForLocalServer then chooses HTTPServer when true and HTTPClient when
        // false. In every other case the current mode is kept.
        if (IsLocalConnexionAvailable && ApiConnectionMode != EApiConnectionMode.Local)
        {
            if (UseWebApiForLocalServer)
                ApiConnectionMode = EApiConnectionMode.HTTPServer;
            else
                ApiConnectionMode = EApiConnectionMode.HTTPClient;
        }
        BusinessContext.Current.ApiConnectionMode = ApiConnectionMode;
        _ViewModelService.SettingsService.ApiConnectionMode = (int)ApiConnectionMode;
        _ViewModelService.SettingsService.RenriLiaIp = RenriLiaIp;
        // Running image jobs are cancelled because the connection they used may have changed. The
        // popup call is not awaited.
        if (_ViewModelService.ImageJobService.HasRunningJob)
        {
            _ViewModelService.ImageJobService.CancelAll("changement de connexion");
            _ViewModelService.ShowPopupAsync("Traitement des images interrompu par la reconnexion.", 2000, "#323232", "White");
        }
        // The provider's token is cleared after credentials and mode have been replaced.
        RequestProvider.ResetToken();
    }

    [RelayCommand]
    async Task Valid()
    {
        // Each chained assignment stores the flag and updates SystemConfig in the same statement.
        SystemConfig.IsTraceMode = _ViewModelService.SettingsService.IsTraceMode = IsTraceMode;
        SystemConfig.IsFullScreen = _ViewModelService.SettingsService.IsFullScreen = IsFullScreen;
        SystemConfig.EnableAnimations = _ViewModelService.SettingsService.EnableAnimations = EnableAnimations; 
        _ViewModelService.SettingsService.TimeToReloadKiosk = TimeToReloadKiosk;
        _ViewModelService.SettingsService.SelectedCulture = SelectedCulture;
        _ViewModelService.SettingsService.CustomKeyboardHeight = CustomKeyboardHeight;
        // A null IP is stored as an empty string.
        _ViewModelService.SettingsService.RenriLiaIp = RenriLiaIp ?? string.Empty;
        // ThemeId is written only when a theme is selected, because Enum.Parse would throw on
        // null.
        if (SelectedTheme != null)
        {
            _ViewModelService.SettingsService.ThemeId = (int)Enum.Parse<AppTheme>(SelectedTheme);
        }
        // Credentials and connection mode are saved before leaving the page, so the previous page
        // sees the new values.
        SaveCredentialsAsync();
        await _ViewModelService.GoBackwardAsync();
    }

    [RelayCommand]
    async Task Logout()
    {
        // Only on confirmation are the identity invalidated and the user name, password and POS id
        // blanked and saved. The server index and IP are kept.
        if (await _ViewModelService.DisplayConfirmationAsync(AppRes.Confirm, AccountSettingsRes.Do_you_really_want_to_log_out, AppRes.Yes, AppRes.No))
        {
            _ViewModelService.UserPermissions.InvalidateIdentity();
            WebApiUser = string.Empty;
            WebApiPassword = string.Empty;
            WebApiPosId = string.Empty;
            SaveCredentialsAsync();
            await _ViewModelService.GotoHomeAsync();
        }
    }

    [RelayCommand]
    async Task SelectTimeToReloadKiosk()
    {
        System.TimeSpan timeToReloadKiosk = System.TimeSpan.Zero;
        // Text that is null or not a valid TimeSpan makes the dialog start at zero.
        if (System.TimeSpan.TryParse(TimeToReloadKiosk, out System.TimeSpan value1))
        {
            timeToReloadKiosk = value1;
        }
        await _ViewModelService.ShowTimeInputDialog("Heure redémarrage borne auto",
        null,
        timeToReloadKiosk,
        15,
        (result, value) =>
        {
            if (result == true && value != null)
            {
                // The colon is escaped because custom TimeSpan formats require it. For example, 6
                // h 30 min becomes 06:30.
                TimeToReloadKiosk = value.Value.ToString("hh\\:mm");
            }
        });
    }

    [RelayCommand]
    async Task Reconnect()
    {
        _ViewModelService.ShowPopupAsync("Fonction non implémentée", 2000, "#323232", "White");
    }

    [RelayCommand]
    async Task ResetPosMachine()
    {
        // On confirmation this clears credentials, IP, machine id and name, then saves them
        // through SaveCredentialsAsync. SaveCredentialsAsync writes the empty IP again, and the
        // application is then restarted.
        if (await _ViewModelService.DisplayConfirmationAsync(AppRes.Confirm, "Voulez-vous vraiment réinitialiser la machine ?", AppRes.Yes, AppRes.No))
        {
            WebApiUser = String.Empty;
            WebApiPassword = String.Empty;
            WebApiPosId = String.Empty;
            _ViewModelService.SettingsService.RenriLiaIp = RenriLiaIp = String.Empty;
            _ViewModelService.SettingsService.PosMachineId = String.Empty;
            _ViewModelService.SettingsService.PosMachineName = String.Empty;
            SaveCredentialsAsync();
            await _ViewModelService.RestartApplicationAsync();
        }
    }
    #endregion

    #region Event handlers

    /// <summary>
    /// Runs on every set, including from Loaded and the dialog. The theme is applied and stored
    /// immediately, so it persists even without Valid. Parse errors and a missing Application are
    /// ignored.
    /// </summary>
    partial void OnSelectedThemeChanged(string value)
    {
        try
        {
            if (!string.IsNullOrWhiteSpace(value) && Application.Current != null)
            {
                var theme = Enum.Parse<AppTheme>(value);
                Application.Current.UserAppTheme = theme;
                _ViewModelService.SettingsService.ThemeId = (int)theme;
            }
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Blank values are skipped, and any error from applying the culture is swallowed.
    /// </summary>
    partial void OnSelectedCultureChanged(string value)
    {
        try
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                AppCulture.Apply(value);
            }
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Full screen is applied as soon as the flag changes. Valid stores it in settings and
    /// SystemConfig.
    /// </summary>
    partial void OnIsFullScreenChanged(bool value)
    {
        SetFullScreen(value);
    }

    /// <summary>
    /// Stored in settings at once, while SystemConfig.EnableAnimations is updated only by Valid.
    /// </summary>
    partial void OnEnableAnimationsChanged(bool value)
    {
        _ViewModelService.SettingsService.EnableAnimations = value;
    }

    #endregion

}
