using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using Brimera.Objects;
using Brimera.Objects.Pad;
using Brimera.Objects.Pos;
using Brimera.TechnicalServices;
using Microsoft.Extensions.DependencyInjection;

namespace SelvoLio.Services;

/// <summary>
/// Saves the shared product keyboard preference from the handheld PAD.
/// </summary>
/// <remarks>Provides one write path so edit and move never store conflicting geometries.</remarks>
public static class ProductGridSetting
{
    /// <summary>
    /// Persists the selected product keyboard style.
    /// </summary>
    /// <remarks>Updates the retained configuration and the live order view so they match the saved layout.</remarks>
    public static async Task<ApiResult<BlobData>> SaveAsync(ViewModelService services, EPadKeyboardStyle style)
    {
        var blobs = services.PosConfigBlobService;
        // A forced read loads the stored configuration, so the change applies to the latest saved
        // values for every appearance.
        var config = await blobs.GetPosAppearancesConfigAsync(forceReload: true);
        // Only the current appearance mode's order style changes; other modes keep theirs.
        config.GetAppearance(PosLaunchContext.Instance.AppearanceMode).Order.ProductKeyboardStyle = style;
        var result = await blobs.SavePosAppearancesConfigAsync(config, canOverride: true);
        if (result.IsSuccess)
        {
            // The cached copy and the live order view change only after a successful save, so a
            // failed write leaves the displayed layout as it was.
            blobs.GetPosAppearanceConfig(PosLaunchContext.Instance.AppearanceMode, forceReload: false).Order.ProductKeyboardStyle = style;
            if (services.ServiceProvider.GetService<PosOrderViewModel>()?.PosAppearanceConfig?.Order is { } live)
                live.ProductKeyboardStyle = style;
        }
        return result;
    }

    /// <summary>
    /// Lets an administrator choose between flow ordering and the compatible fixed placement.
    /// </summary>
    public static async Task ChooseAsync(ViewModelService services)
    {
        var user = services.UserService.GetCurrentUser();
        // A null user is treated as a non-administrator.
        if (user is not { IsAdmin: true })
        {
            await services.DisplayInformationAsync(AppRes.ProductGridAdminOnly);
            return;
        }
        var choices = new List<ChoiceItem>
        {
            new() { Name = AppRes.ProductGridFlow, Tag = EPadKeyboardStyle.Flow },
            new() { Name = AppRes.ProductGridDefault, Value = AppRes.ProductGridDefault, Tag = EPadKeyboardStyle.Pos }
        };
        // The dialog preselects the default fixed placement.
        await services.ShowChoiceDialog(AppRes.ProductGridTitle, string.Empty, AppRes.ProductGridDefault, choices, 1, async (result, choice) =>
        {
            // Cancelling or choosing an entry with no style tag saves nothing.
            if (result != true || choice?.Tag is not EPadKeyboardStyle style) return;
            var save = await SaveAsync(services, style);
            if (!save.IsSuccess) await services.DisplayInformationAsync($"{AppRes.ProductGridSaveFailed} {save.ErrorMessage}");
        });
    }
}
