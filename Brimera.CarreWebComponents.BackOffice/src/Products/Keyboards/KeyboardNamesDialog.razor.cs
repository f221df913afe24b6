/*
 * Lets a user edit the display names of keyboard pages and saves them into the system
 * configuration state, inside a MudBlazor dialog. On initialization it loads the current names
 * through a keyboard-name manager, falling back to the Fallback options. Rendering shows a
 * progress bar until those names arrive, then one text field per name, bound by position into
 * _Names. Saving writes each name back against KeyboardNameConfig.KeyboardPageTypes in the same
 * order, persists the state, and either closes with the updated config or shows an error snackbar.
 * ShowAsync opens the dialog and returns that config, or null when nothing was saved.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Keyboards;

[Authorize]
public class KeyboardNamesDialog : ComponentBase
{
    /// <summary>
    /// Built once per type with a null fallback and used only as placeholder text, indexed with the
    /// same position as _Names.
    /// </summary>
    private static readonly string[] S_Defaults = new KeyboardNameConfig().GetAllNames(null);

    /// <summary>
    /// Stays null until OnInitializedAsync finishes, and both the table and the Save button check
    /// for null to detect loading.
    /// </summary>
    private string[]? _Names;

    /// <summary>
    /// Disables Save while the request runs and is reset before the result is checked, so a failed
    /// save lets the user retry.
    /// </summary>
    private bool _Saving;


    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = null!;

    [Parameter]
    public ProductPageOptions? Fallback { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private SystemConfigurationStateApiService SystemConfigurationStateApiService { get; set; } = null!;

    [Inject]
    private IStringLocalizer<ProductsText> L { get; set; } = null!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;


    protected override async Task OnInitializedAsync()
    {
        KeyboardNameConfigurationStateManager manager = await KeyboardNames.GetKeyboardNameManagerAsync(SystemConfigurationStateApiService);

        _Names = manager.Config.GetAllNames(Fallback);
    }

    private async Task SaveAsync()
    {
        _Saving = true;

        // Fetches a fresh manager rather than keeping the one from initialization, then applies
        // the edited names onto it.
        KeyboardNameConfigurationStateManager manager = await KeyboardNames.GetKeyboardNameManagerAsync(SystemConfigurationStateApiService);

        // Position i in _Names is paired with KeyboardPageTypes[i], whose value cast to int is the
        // key passed to SetName.
        for (int i = 0; i < _Names!.Length; i++)
        {
            manager.Config.SetName((int)KeyboardNameConfig.KeyboardPageTypes[i], _Names[i]);
        }

        // Runs after every name is set and before manager.SystemConfigurationState is sent, so the
        // saved state follows the edits.
        manager.Synchronize();

        ApiResult<SystemConfigurationState> Result = await SystemConfigurationStateApiService.SaveSystemConfigurationStateApiAsync(manager.SystemConfigurationState);

        _Saving = false;

        if (Result.IsSuccess)
        {
            // The updated Config becomes the dialog's data, which ShowAsync unwraps for the
            // caller.
            MudDialog.Close(DialogResult.Ok(manager.Config));
        }
        else
        {
            Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(Result.ErrorMessage)}", Severity.Error);
        }
    }

    public static async Task<KeyboardNameConfig?> ShowAsync(IDialogService dialogService, string title, ProductPageOptions? fallback)
    {
        DialogParameters<KeyboardNamesDialog> Parameters = new()
                                                           {
                                                               { x => x.Fallback, fallback }
                                                           };

        // The first await returns the dialog reference, and the second waits on its Result, which
        // completes only when the dialog closes.
        DialogResult? Result = await (await dialogService.ShowAsync<KeyboardNamesDialog>(title, Parameters, new DialogOptions()
                                                                                                           {
                                                                                                            MaxWidth = MaxWidth.Small, FullWidth = true
                                                                                                           })).Result;

        // Cancel, a missing result or data of another type all give null; only a successful save
        // yields a KeyboardNameConfig.
        return Result is not null && !Result.Canceled && Result.Data is KeyboardNameConfig Config ? Config : null;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "ContentClass", "pa-2");
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
        {
            // While names are still loading, only an indeterminate progress bar is rendered.
            if (_Names == null)
            {
                content.OpenComponent<MudProgressLinear>(3);
                content.AddComponentParameter(4, "Color", Color.Primary);
                content.AddComponentParameter(5, "Indeterminate", true);
                content.CloseComponent();
                return;
            }

            content.OpenComponent<MudSimpleTable>(6);
            content.AddComponentParameter(7, "Dense", true);
            content.AddComponentParameter(8, "Elevation", 0);
            content.AddAttribute(9, "ChildContent", (RenderFragment)(table =>
            {
                table.OpenElement(10, "tbody");

                for (int i = 0; i < _Names!.Length; i++)
                {
                    // Copied per iteration so each ValueChanged callback updates its own row;
                    // capturing i would leave every callback holding _Names.Length, which is out
                    // of range.
                    int index = i;

                    table.OpenElement(11, "tr");

                    table.OpenElement(12, "td");
                    table.AddAttribute(13, "class", "mud-text-secondary");
                    // Row labels are 1-based, so the first page shows 1.
                    table.AddContent(14, index + 1);
                    table.CloseElement();

                    table.OpenElement(16, "td");
                    table.OpenComponent<MudTextField<string>>(17);
                    table.AddComponentParameter(18, "Placeholder", S_Defaults[index]);
                    table.AddComponentParameter(19, "Margin", Margin.Dense);
                    table.AddComponentParameter(20, "Clearable", true);
                    table.AddComponentParameter(21, "Value", _Names[index]);
                    table.AddComponentParameter(22, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Names[index] = value));
                    table.CloseComponent();
                    table.CloseElement();

                    table.CloseElement();
                }

                table.CloseElement();
            }));
            content.CloseComponent();
        }));
        builder.AddAttribute(23, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(24);
            // Closing as cancelled makes ShowAsync return null.
            actions.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog.Cancel()));
            actions.AddAttribute(26, "ChildContent", (RenderFragment)(text => text.AddContent(27, L["Cancel"].Value)));
            actions.CloseComponent();

            actions.OpenComponent<MudButton>(29);
            actions.AddComponentParameter(30, "Color", Color.Primary);
            // Blocks saving before _Names exists and repeated clicks while a save is in flight.
            actions.AddComponentParameter(31, "Disabled", _Names == null || _Saving);
            actions.AddComponentParameter(32, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveAsync));
            actions.AddAttribute(33, "ChildContent", (RenderFragment)(text => text.AddContent(34, L["Save"].Value)));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
