/*
 * Shows a modal dialog where the user ticks stores in a checklist, and hands the chosen strings
 * back to the caller. Callers use the static AskAsync, which passes the store list and the current
 * selection as parameters and awaits the dialog's result. Inside, the component keeps its own
 * working selection. It is seeded from Selected on initialization and replaced each time the
 * checklist reports a change. The confirm button closes the dialog with that selection, while
 * cancel or Escape yields null.
 */
using System.Collections.Generic;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Reports;
using Brimera.CarreWebComponents.BackOffice.Stores.Resources;
using Brimera.Objects.api.DTO;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stores;

[Authorize]
public class FactorySitesDialog : ComponentBase
{
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;
    [Parameter] public IReadOnlyList<UserStore> Stores { get; set; } = [];
    [Parameter] public IReadOnlyList<string> Selected { get; set; } = [];

    /// <summary>
    /// Working selection shown and edited by the checklist; it is the value returned on confirm, so
    /// Selected itself is only read once.
    /// </summary>
    private IReadOnlyList<string> _Selected = [];

    /// <summary>
    /// Runs once per dialog instance, so a later change to the Selected parameter does not
    /// overwrite edits already made.
    /// </summary>
    protected override void OnInitialized()
        => _Selected = Selected;

    public static async Task<IReadOnlyList<string>?> AskAsync(
        IDialogService dialogService,
        string title,
        IReadOnlyList<UserStore> stores,
        IReadOnlyList<string> selected)
    {
        var parameters = new DialogParameters<FactorySitesDialog>
        {
            { dialog => dialog.Stores, stores },
            { dialog => dialog.Selected, selected },
        };

        // The outer await gets the dialog reference once it is shown; the inner await on Result
        // waits until it is closed.
        var result = await (await dialogService.ShowAsync<FactorySitesDialog>(
            title,
            parameters,
            new DialogOptions
            {
                MaxWidth = MaxWidth.Large,
                FullWidth = true,
                CloseOnEscapeKey = true
            })).Result;

        // Cancel, Escape, or a result whose data is not a list of strings all become null.
        return result is { Canceled: false, Data: IReadOnlyList<string> selectedStores }
            ? selectedStores
            : null;
    }

    [Inject] private IStringLocalizer<StoresText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<SiteChecklist>(2);
            content.AddComponentParameter(3, "Stores", Stores);
            content.AddComponentParameter(4, "Selected", _Selected);
            // Created with this as receiver so the dialog re-renders after each change and the
            // checklist receives the updated list.
            content.AddComponentParameter(5, "SelectedChanged",
                EventCallback.Factory.Create<IReadOnlyList<string>>(this, selected => _Selected = selected));
            content.CloseComponent();
        }));
        builder.AddAttribute(6, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(7);
            actions.AddComponentParameter(8, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog.Cancel()));
            actions.AddAttribute(9, "ChildContent", (RenderFragment)(text =>
                text.AddContent(10, L["Cancel"].Value)));
            actions.CloseComponent();

            actions.OpenComponent<MudButton>(12);
            actions.AddComponentParameter(13, "Color", Color.Primary);
            actions.AddComponentParameter(14, "Variant", Variant.Filled);
            actions.AddComponentParameter(15, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog.Close(DialogResult.Ok(_Selected))));
            actions.AddAttribute(16, "ChildContent", (RenderFragment)(text =>
                text.AddContent(17, L["Valid"].Value)));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
