/*
 * Shows a MudBlazor dialog that edits one account number. AskAsync opens it with the label as
 * title, and OnInitialized copies Value into a private field. The text field writes each keystroke
 * back to that field. Enter or Save closes the dialog with the trimmed text, while Cancel or
 * dismissal gives the caller null.
 */
using Brimera.CarreWebComponents.BackOffice.Accounting.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Accounting;

/// <summary>
/// Asks the account number of one line of the accounting plan: the line's label as title, its
/// nature beside the field. Closes with the trimmed number (empty clears it), null when dismissed.
/// </summary>
public class AccountNumberDialog : ComponentBase
{
    /// <summary>
    /// AskAsync fills these three parameters through DialogParameters.
    /// </summary>
    [Parameter] public string Label { get; set; } = string.Empty;
    [Parameter] public string? Nature { get; set; }
    [Parameter] public string Value { get; set; } = string.Empty;

    /// <summary>
    /// The MudBlazor dialog host that ShowAsync creates supplies this instance. Close and Cancel go
    /// through it, so the component works only when shown as a dialog.
    /// </summary>
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;
    [Inject] private IStringLocalizer<AccountingText> L { get; set; } = null!;

    /// <summary>
    /// Working copy of the number. Edits go here, and the Value parameter is left as it was passed.
    /// </summary>
    private string _Value = string.Empty;

    /// <summary>
    /// This runs once, so a later parameter update does not reset what the user has typed.
    /// </summary>
    protected override void OnInitialized() => _Value = Value;

    /// <summary>
    /// The null check covers a field that has been cleared to null. Trimming turns " 401 " into
    /// "401", and whitespace alone into an empty string, which clears the number.
    /// </summary>
    private void Submit() => MudDialog.Close(DialogResult.Ok((_Value ?? string.Empty).Trim()));

    public static async Task<string?> AskAsync(IDialogService dialogService, string label, string? nature, string value)
    {
        var parameters = new DialogParameters<AccountNumberDialog>
        {
            { x => x.Label, label },
            { x => x.Nature, nature },
            { x => x.Value, value }
        };
        // The first await opens the dialog and gives back its reference. The second await waits
        // until the dialog closes.
        var result = await (await dialogService.ShowAsync<AccountNumberDialog>(label, parameters)).Result;
        // Cancel and dismissal give a canceled result, and so null. A result whose Data is not a
        // string also gives null.
        return result is { Canceled: false } ? result.Data as string : null;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "Class", "dlg-compact");
        builder.AddAttribute(2, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudText>(3);
            title.AddComponentParameter(4, "Typo", Typo.h6);
            title.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(6, Label)));
            title.CloseComponent();
        }));
        builder.AddAttribute(7, "DialogContent", (RenderFragment)(content =>
        {
            // The nature line is left out when Nature is null or empty.
            if (!string.IsNullOrEmpty(Nature))
            {
                content.OpenComponent<MudText>(8);
                content.AddComponentParameter(9, "Typo", Typo.body2);
                content.AddAttribute(10, "ChildContent", (RenderFragment)(text => text.AddContent(11, $"{L["PlanNature"].Value} : {Nature}")));
                content.CloseComponent();
            }
            content.OpenComponent<MudTextField<string>>(12);
            content.AddComponentParameter(13, "Label", L["PlanNumber"].Value);
            // With Immediate, ValueChanged fires on every keystroke, so _Value is already current
            // when Enter calls Submit.
            content.AddComponentParameter(14, "Immediate", true);
            content.AddComponentParameter(15, "Variant", Variant.Outlined);
            content.AddComponentParameter(16, "AutoFocus", true);
            content.AddComponentParameter(17, "OnKeyDown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
            {
                if (e.Key == "Enter") Submit();
            }));
            content.AddComponentParameter(18, "Value", _Value);
            content.AddComponentParameter(19, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Value = value));
            content.CloseComponent();
        }));
        builder.AddAttribute(20, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<EditDialogActions>(21);
            // Save is always enabled, because an empty number is a valid answer that clears the
            // account.
            actions.AddComponentParameter(22, "CanSave", true);
            actions.AddComponentParameter(23, "OnSave", EventCallback.Factory.Create(this, Submit));
            actions.AddComponentParameter(24, "OnCancel", EventCallback.Factory.Create(this, () => MudDialog.Cancel()));
            actions.AddComponentParameter(25, "SaveLabel", L["Save"].Value);
            actions.AddComponentParameter(26, "CancelLabel", L["Cancel"].Value);
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
