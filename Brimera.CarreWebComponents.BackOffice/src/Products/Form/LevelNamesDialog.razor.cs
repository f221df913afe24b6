/*
 * Dialog for editing the display names of sales-order detail levels. OnInitializedAsync loads the
 * current names into _Names. SaveAsync writes every level into a freshly loaded manager,
 * synchronizes it, and saves the system configuration state through the API, closing with the
 * names on success. ShowAsync opens the dialog and returns those names.
 */
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Linq;
using System.Threading.Tasks;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

[Authorize]
public partial class LevelNamesDialog : ComponentBase
{
    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private SystemConfigurationStateApiService SystemConfigurationStateApiService { get; set; } = null!;

    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = null!;

    /// <summary>
    /// Indexed by level number, and SaveAsync reads one entry for each level in LevelNames.All.
    /// </summary>
    private string[]? _Names;
    private bool _Saving;

    protected override async Task OnInitializedAsync()
    {
        var manager = await LevelNames.GetLevelNameManagerAsync(SystemConfigurationStateApiService);
        _Names = SalesOrderDetailLevel.GetLevelNames(manager.Names).ToArray();
    }

    private async Task SaveAsync()
    {
        _Saving = true;
        var manager = await LevelNames.GetLevelNameManagerAsync(SystemConfigurationStateApiService);
        foreach (int level in LevelNames.All)
            manager.Names.Set(level, _Names![level]);
        manager.Synchronize();
        var result = await SystemConfigurationStateApiService.SaveSystemConfigurationStateApiAsync(manager.SystemConfigurationState);
        // Reset on both success and failure, before the result is checked.
        _Saving = false;
        if (result.IsSuccess)
            MudDialog.Close(DialogResult.Ok(manager.Names));
        else
            Snackbar.Add($"{F["Error"]} : {ApiMessages.ForDisplay(result.ErrorMessage)}", Severity.Error);
    }

    public static async Task<NameDictionary?> ShowAsync(IDialogService dialogService, string title)
    {
        var dialog = await dialogService.ShowAsync<LevelNamesDialog>(title, new DialogOptions { MaxWidth = MaxWidth.Small, FullWidth = true });
        var result = await dialog.Result;
        // Null when the dialog is dismissed or cancelled, or when its data is not a
        // NameDictionary.
        return result is not null && !result.Canceled ? result.Data as NameDictionary : null;
    }
}
