/*
 * Modal dialog for editing a name and an optional description, driven by caller-supplied Save and
 * Delete callbacks that return null on success or an error text on failure. ShowAsync passes the
 * parameters, waits for the dialog result and returns true only when it closed with Ok, which
 * SaveAsync and DeleteAsync do after a successful callback. On failure the error goes to a
 * snackbar and the dialog stays open. Refusal turns an ApiResult into that contract: success gives
 * null, and failure gives the display message, or an empty string when none exists, so a failure
 * is never mistaken for success.
 */
namespace Brimera.CarreWebComponents.BackOffice.Referentials;

using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Referentials.Resources;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

[Authorize]
public class ReferenceEditDialog : ComponentBase
{
    #region parameters / dependency injection

    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = null!;

    [Parameter]
    [EditorRequired]
    public string Title { get; set; } = string.Empty;
    [Parameter]
    [EditorRequired]
    public string NameLabel { get; set; } = string.Empty;
    [Parameter]
    public string? Name { get; set; }
    [Parameter]
    public string? Description { get; set; }
    [Parameter]
    public bool ShowDescription { get; set; }
    // Sauvegarde ; retourne null en cas de reussite, sinon le message d'erreur.
    [Parameter]
    [EditorRequired]
    public Func<string, string, Task<string?>> Save { get; set; } = null!;
    // Suppression ; null si non proposee ; retourne null en cas de reussite.
    [Parameter]
    public Func<Task<string?>>? Delete { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;
    [Inject]
    private IDialogService DialogService { get; set; } = null!;
    [Inject]
    private IStringLocalizer<ReferentialsText> L { get; set; } = null!;
    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    #endregion parameters / dependency injection

    #region private members

    /// <summary>
    /// Raised while a save or delete callback runs and passed to EditDialogActions as Busy; the
    /// finally blocks clear it even when the callback throws.
    /// </summary>
    private bool _Busy;
    private string _Name = string.Empty;
    private string _Description = string.Empty;
    /// <summary>
    /// Stays default, with no delegate, when no Delete callback was supplied.
    /// </summary>
    private EventCallback _DeleteCallback;

    #endregion private members

    #region public operations

    // Ouvre le dialogue ; true s'il a debouche sur une sauvegarde ou une suppression.
    public static async Task<bool> ShowAsync(IDialogService dialogs, string title, string nameLabel, string name, string? description,
        bool showDescription, Func<string, string, Task<string?>> save, Func<Task<string?>>? delete)
    {
        var parameters = new DialogParameters<ReferenceEditDialog>
        {
            { x => x.Title, title },
            { x => x.NameLabel, nameLabel },
            { x => x.Name, name },
            { x => x.Description, description },
            { x => x.ShowDescription, showDescription },
            { x => x.Save, save },
            { x => x.Delete, delete }
        };
        // The first await opens the dialog and the second waits for it to close; a null result
        // counts as not saved.
        DialogResult? outcome = await (await dialogs.ShowAsync<ReferenceEditDialog>(title, parameters,
            new DialogOptions { MaxWidth = MaxWidth.Small, FullWidth = true, CloseOnEscapeKey = true })).Result;
        return outcome is not null && !outcome.Canceled;
    }

    // Message d'erreur a afficher (si besoin) a partir du resultat d'une operation de l'API.
    public static string? Refusal<T>(ApiResult<T> result)
        => result.IsSuccess ? null : ApiMessages.ForDisplay(result.ErrorMessage) ?? string.Empty;

    #endregion public operations

    #region event / overrides

    /// <summary>
    /// Saving needs a non-blank name and a change from the initial values. For example, with Name
    /// "Oui", no Description and nothing typed, both comparisons match and CanSave is false.
    /// </summary>
    private bool CanSave => !string.IsNullOrWhiteSpace(_Name) && (_Name != (Name ?? string.Empty) || _Description != (Description ?? string.Empty));

    /// <summary>
    /// Parameters are copied into the editable fields only once, so a later re-render with new
    /// parameters does not overwrite what the user typed.
    /// </summary>
    protected override void OnInitialized()
    {
        _Name = Name ?? string.Empty;
        _Description = Description ?? string.Empty;
        if (Delete is not null)
            _DeleteCallback = EventCallback.Factory.Create(this, DeleteAsync);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "Class", "dlg-compact");
        // Sequence numbers carry on through the nested fragments and stay constant for each source
        // location, which Blazor's render diffing relies on.
        builder.AddAttribute(2, "TitleContent", (RenderFragment)(titleBuilder =>
        {
            titleBuilder.OpenComponent<MudText>(3);
            titleBuilder.AddComponentParameter(4, "Typo", Typo.h6);
            titleBuilder.AddAttribute(5, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(6, Title)));
            titleBuilder.CloseComponent();
        }));
        builder.AddAttribute(7, "DialogContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.OpenComponent<MudTextField<string>>(8);
            contentBuilder.AddComponentParameter(9, "Label", NameLabel);
            contentBuilder.AddComponentParameter(10, "Required", true);
            contentBuilder.AddComponentParameter(11, "RequiredError", (string)L["RequiredField"]);
            contentBuilder.AddComponentParameter(12, "Immediate", true);
            contentBuilder.AddComponentParameter(13, "AutoFocus", true);
            contentBuilder.AddComponentParameter(14, "Variant", Variant.Outlined);
            contentBuilder.AddComponentParameter(15, "Margin", Margin.Dense);
            contentBuilder.AddComponentParameter(16, "Class", "mb-2");
            contentBuilder.AddComponentParameter(17, "Value", _Name);
            // With Immediate set, each keystroke updates _Name, so CanSave is recomputed on every
            // re-render.
            contentBuilder.AddComponentParameter(18, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Name = value));
            contentBuilder.CloseComponent();
            // When this field is hidden, SaveAsync passes null as the description instead of the
            // stored text.
            if (ShowDescription)
            {
                contentBuilder.OpenComponent<MudTextField<string>>(19);
                contentBuilder.AddComponentParameter(20, "Label", (string)L["Description"]);
                contentBuilder.AddComponentParameter(21, "Immediate", true);
                contentBuilder.AddComponentParameter(22, "Variant", Variant.Outlined);
                contentBuilder.AddComponentParameter(23, "Margin", Margin.Dense);
                contentBuilder.AddComponentParameter(24, "Value", _Description);
                contentBuilder.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Description = value));
                contentBuilder.CloseComponent();
            }
        }));
        builder.AddAttribute(26, "DialogActions", (RenderFragment)(actionsBuilder =>
        {
            actionsBuilder.OpenComponent<EditDialogActions>(27);
            actionsBuilder.AddComponentParameter(28, "CanSave", CanSave);
            actionsBuilder.AddComponentParameter(29, "Busy", _Busy);
            actionsBuilder.AddComponentParameter(30, "OnSave", EventCallback.Factory.Create(this, SaveAsync));
            // Cancel closes the dialog as cancelled, so ShowAsync returns false.
            actionsBuilder.AddComponentParameter(31, "OnCancel", EventCallback.Factory.Create(this, () => MudDialog.Cancel()));
            actionsBuilder.AddComponentParameter(32, "OnDelete", _DeleteCallback);
            actionsBuilder.AddComponentParameter(33, "SaveLabel", (string)L["Save"]);
            actionsBuilder.AddComponentParameter(34, "CancelLabel", (string)L["Cancel"]);
            actionsBuilder.AddComponentParameter(35, "DeleteLabel", (string)L["Delete"]);
            actionsBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    #endregion event / overrides

    #region private member methods

    private async Task SaveAsync()
    {
        _Busy = true;
        try
        {
            // The name is trimmed before saving, while CanSave compares the untrimmed text, so
            // adding only trailing spaces still enables saving.
            string? error = await Save(_Name.Trim(), ShowDescription ? _Description.Trim() : null!);
            // An empty error string still counts as a failure here: the snackbar shows the Error
            // label with nothing after the colon, and the dialog stays open.
            if (error is not null)
            {
                Snackbar.Add($"{L["Error"]} : {error}", Severity.Error);
                return;
            }
            MudDialog.Close(DialogResult.Ok(true));
        }
        finally
        {
            _Busy = false;
        }
    }

    private async Task DeleteAsync()
    {
        // The confirmation shows the initial Name, not the edited text, and only an explicit Yes
        // (true) continues; No or closing the box (null) stops here.
        bool? confirmation = await DialogService.ShowMessageBoxAsync(L["Confirm"], L["DeleteConfirm", Name ?? string.Empty], L["Yes"], L["No"]);
        if (confirmation != true)
            return;
        _Busy = true;
        try
        {
            // The null-forgiving call holds because _DeleteCallback, the only path here, is
            // created only when Delete is not null.
            string? error = await Delete!();
            if (error is not null)
            {
                Snackbar.Add($"{L["Error"]} : {error}", Severity.Error);
                return;
            }
            MudDialog.Close(DialogResult.Ok(true));
        }
        finally
        {
            _Busy = false;
        }
    }

    #endregion private member methods
}
