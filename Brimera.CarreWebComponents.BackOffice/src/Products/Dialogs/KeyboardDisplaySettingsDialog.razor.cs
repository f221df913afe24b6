/*
 * Edits a detached copy of the system configuration state, a key font size and, for pad layouts,
 * per-mode pad row heights, then saves them and closes the dialog with the outcome. Initialization
 * deep-copies State through serialization and, when pad editing is available, loads the pad
 * appearances and keeps their serialized text as a baseline. Submit saves the configuration
 * through the API first, then writes only the changed row heights to the pad blob, and closes with
 * a Result. An error shows a snackbar and leaves the dialog open.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects;
using Brimera.Objects.Pad;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Dialogs;

[Authorize]
public partial class KeyboardDisplaySettingsDialog : ComponentBase
{
    [CascadingParameter]
    private MudBlazor.IMudDialogInstance MudDialog { get; set; } = null!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private SystemConfigurationStateApiService SystemConfigurationStateApiService { get; set; } = null!;

    [Inject]
    private IServiceProvider Services { get; set; } = null!;

    [Inject]
    private IStringLocalizer<ProductsText> L { get; set; } = null!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    [Parameter, EditorRequired]
    public SystemConfigurationState State { get; set; } = null!;

    [Parameter]
    public int KeyFontSize { get; set; } = 16;

    [Parameter]
    public bool PadLayout { get; set; }

    [Parameter]
    public EPadAppearanceMode PadMode { get; set; } = EPadAppearanceMode.Attached;

    private static readonly int[] S_FontSizes = [8, 10, 12, 14, 16, 18, 20, 24, 36, 48];

    /// <summary>
    /// Value the dialog closes with; State is the server's returned data, or the local state when
    /// the API returns none.
    /// </summary>
    public sealed record Result(SystemConfigurationState State, int KeyFontSize, EPadAppearanceMode PadMode = EPadAppearanceMode.Attached);

    private ProductPageConfigurationStateManager _Manager = null!;
    private ProductPageOptions _Options = new();
    private int _KeyFontSize;
    private bool _Saving;
    /// <summary>
    /// Serialized baseline of the loaded appearances, used on submit to detect edits and to rebuild
    /// the original row heights.
    /// </summary>
    private string _AppearancesOriginal = string.Empty;
    private PadConfigBlobService? _PadBlobs;
    private PadAppearancesConfig? _Appearances;
    private EPadAppearanceMode _PadMode;

    /// <summary>
    /// Row height for the selected mode; null when no appearances were loaded.
    /// </summary>
    private double? PadRowHeight => _Appearances?.GetAppearance(_PadMode).ProductItemRowHeight;

    protected override async Task OnInitializedAsync()
    {
        _PadMode = PadMode;
        // GetService yields null when the service is not registered, so pad editing is skipped
        // instead of failing.
        if (PadLayout && Services.GetService(typeof(PadConfigBlobService)) is PadConfigBlobService b)
        {
            _PadBlobs = b;
            PadAppearancesConfig config = await b.GetPadAppearancesConfigAsync();
            _AppearancesOriginal = ObjectHelper.SerializeObject(config);
            // Deserializing the stored text gives an independent copy, so edits never alter the
            // baseline.
            _Appearances = ObjectHelper.DeserializeObject<PadAppearancesConfig>(_AppearancesOriginal)!;
        }
        // Round-trip copy so edits made before a cancel leave the caller's State untouched.
        SystemConfigurationState workingSettings = ObjectHelper.DeserializeObject<SystemConfigurationState>(
                                        ObjectHelper.SerializeObject(State)
                                    )!;

        _Manager = new ProductPageConfigurationStateManager(workingSettings);
        _Options = _Manager.ProductPageOptions;
        _KeyFontSize = KeyFontSize;
    }

    private async Task Submit()
    {
        // Cleared in finally, so early returns on error also reset it.
        _Saving = true;
        try
        {
            _Manager.Synchronize();
            ApiResult<SystemConfigurationState> result =
                await SystemConfigurationStateApiService.SaveSystemConfigurationStateApiAsync(_Manager.SystemConfigurationState);
            if (!result.IsSuccess)
            {
                Snackbar.Add($"{L["Error"]} : {result.ErrorMessage.ForDisplay()}", Severity.Error);
                return;
            }
            if (_PadBlobs is not null && _Appearances is not null
                && ObjectHelper.SerializeObject(_Appearances) != _AppearancesOriginal)
            {
                // Only modes whose row height differs from the original are copied onto the
                // freshly read config, so other values in it are kept; e.g. if only one mode went
                // from 40 to 48, only that mode is written.
                var edited = _Appearances;
                PadAppearancesConfig original = ObjectHelper.DeserializeObject<PadAppearancesConfig>(_AppearancesOriginal)!;
                var blob = await _PadBlobs.UpdatePadAppearancesConfigAsync(fresh =>
                {
                    // Distinct avoids visiting a mode twice when enum members share a value.
                    foreach (EPadAppearanceMode mode in Enum.GetValues<EPadAppearanceMode>().Distinct())
                    {
                        if (edited.GetAppearance(mode).ProductItemRowHeight
                            != original.GetAppearance(mode).ProductItemRowHeight)
                            fresh.GetAppearance(mode).ProductItemRowHeight
                                = edited.GetAppearance(mode).ProductItemRowHeight;
                    }
                });
                // The configuration is already saved here; a pad failure reports and keeps the
                // dialog open.
                if (!blob.IsSuccess)
                {
                    Snackbar.Add($"{L["Error"]} : {blob.ErrorMessage.ForDisplay()}", Severity.Error);
                    return;
                }
            }

            MudDialog.Close(DialogResult.Ok(new Result(result.Data ?? _Manager.SystemConfigurationState, _KeyFontSize, _PadMode)));
        }
        catch (Exception ex)
        {
            Snackbar.Add($"{L["Error"]} : {ex.Message}", Severity.Error);
        }
        finally
        {
            _Saving = false;
        }
    }
}
