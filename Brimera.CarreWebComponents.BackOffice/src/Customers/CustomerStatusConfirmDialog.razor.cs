/*
 * Asks the back-office user to confirm deactivating or reactivating a customer account and reports
 * the answer as a boolean. Callers use the static AskAsync, which packs the customer details into
 * dialog parameters, shows this component through MudBlazor's dialog service and awaits its
 * result. The component builds its own render tree. The title and the confirm button change
 * wording and color with Deactivate. The body lists the name, account, type and optional e-mail.
 * The two buttons either cancel or close the cascaded MudDialog instance with an Ok result.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Customers.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

/// <summary>
/// Dialog de confirmation de la désactivation/réactivation d'un compte client.
/// Le résultat est booléen.
/// </summary>
[Authorize]
public class CustomerStatusConfirmDialog : ComponentBase
{
    /// <summary>Wrapper statique centralisant l'ouverture du dialog.</summary>
    public static async Task<bool> AskAsync(
        IDialogService dialogService, bool deactivate, string name, string account, string typeLabel, string email)
    {
        // Each lambda names one of the [Parameter] properties below, so renaming a property is
        // caught at compile time instead of silently dropping a value.
        var parameters = new DialogParameters<CustomerStatusConfirmDialog>
        {
            { x => x.Deactivate, deactivate },
            { x => x.Name, name },
            { x => x.Account, account },
            { x => x.TypeLabel, typeLabel },
            { x => x.Email, email },
        };
        // BackdropClick = false stops a click outside the dialog from dismissing it, so the answer
        // comes from one of the two buttons.
        var options = new DialogOptions { MaxWidth = MaxWidth.ExtraExtraLarge, FullWidth = true, BackdropClick = false };
        // The title argument is left empty because TitleContent in BuildRenderTree supplies the
        // title.
        var dialog = await dialogService.ShowAsync<CustomerStatusConfirmDialog>(string.Empty, parameters, options);
        var result = await dialog.Result;
        // Only the confirm button closes with a non-cancelled result; Cancel or a null result
        // yields false, and the Ok payload itself is never read.
        return result != null && !result.Canceled;
    }

    /// <summary>
    /// Every text shown by the dialog is looked up by key in the CustomersText resources through
    /// this localizer.
    /// </summary>
    [Inject] private IStringLocalizer<CustomersText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>Instance du dialog en cascade.</summary>
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;

    /// <summary>true = désactiver, false = réactiver.</summary>
    [Parameter] public bool Deactivate { get; set; }
    /// <summary>Nom affiché du client.</summary>
    [Parameter] public string Name { get; set; } = string.Empty;
    /// <summary>N° de compte affiché.</summary>
    [Parameter] public string Account { get; set; } = string.Empty;
    /// <summary>Libellé du type de compte affiché.</summary>
    [Parameter] public string TypeLabel { get; set; } = string.Empty;
    /// <summary>E-mail principal affiché (optionnel — omettre la ligne quand il est vide).</summary>
    [Parameter] public string? Email { get; set; }

    /// <summary>
    /// Sequence numbers 0 to 39 are fixed per call site so Blazor's diff can match nodes between
    /// renders; a new node needs its own unused number rather than a renumbering.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "Class", "dlg-compact");

        // The lambdas are cast to RenderFragment so they are passed as MudDialog's named content
        // slots.
        builder.AddAttribute(2, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudText>(3);
            title.AddComponentParameter(4, "Typo", Typo.h6);
            title.AddComponentParameter(5, "Class", "font-weight-bold");
            title.AddAttribute(6, "ChildContent", (RenderFragment)(text =>
                text.AddContent(7, L[Deactivate ? "DeactivateTitle" : "ReactivateTitle"].Value)));
            title.CloseComponent();
        }));

        builder.AddAttribute(8, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudText>(9);
            content.AddComponentParameter(10, "Typo", Typo.subtitle1);
            content.AddComponentParameter(11, "Class", "font-weight-bold");
            content.AddAttribute(12, "ChildContent", (RenderFragment)(text => text.AddContent(13, Name)));
            content.CloseComponent();
            // This is whitespace text between the MudText blocks and only separates them in the
            // output.
            content.AddMarkupContent(14, "\r\n        ");

            content.OpenComponent<MudText>(15);
            content.AddComponentParameter(16, "Typo", Typo.body2);
            content.AddAttribute(17, "ChildContent", (RenderFragment)(text =>
                text.AddContent(18, L["AccountLine", Account].Value)));
            content.CloseComponent();
            content.AddMarkupContent(19, "\r\n        ");

            content.OpenComponent<MudText>(20);
            content.AddComponentParameter(21, "Typo", Typo.body2);
            content.AddAttribute(22, "ChildContent", (RenderFragment)(text =>
                text.AddContent(23, L["TypeLine", TypeLabel].Value)));
            content.CloseComponent();

            // An Email that is null, empty or only whitespace drops the whole line; numbers 24 to
            // 27 are used only inside this branch.
            if (!string.IsNullOrWhiteSpace(Email))
            {
                content.OpenComponent<MudText>(24);
                content.AddComponentParameter(25, "Typo", Typo.body2);
                content.AddAttribute(26, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(27, L["EmailLine", Email].Value)));
                content.CloseComponent();
            }
        }));

        builder.AddAttribute(28, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(29);
            actions.AddComponentParameter(30, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog.Cancel()));
            actions.AddAttribute(31, "ChildContent", (RenderFragment)(text => text.AddContent(32, L["Cancel"].Value)));
            actions.CloseComponent();
            actions.AddMarkupContent(33, "\r\n        ");

            actions.OpenComponent<MudButton>(34);
            actions.AddComponentParameter(35, "Variant", Variant.Filled);
            // The Error color marks deactivation as the destructive choice; reactivation uses
            // Primary.
            actions.AddComponentParameter(36, "Color", Deactivate ? Color.Error : Color.Primary);
            actions.AddComponentParameter(37, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog.Close(DialogResult.Ok(true))));
            actions.AddAttribute(38, "ChildContent", (RenderFragment)(text =>
                text.AddContent(39, L[Deactivate ? "DeactivateAction" : "ReactivateAction"].Value)));
            actions.CloseComponent();
        }));

        // Closes the MudDialog opened at sequence 0; each OpenComponent needs a matching
        // CloseComponent.
        builder.CloseComponent();
    }
}
