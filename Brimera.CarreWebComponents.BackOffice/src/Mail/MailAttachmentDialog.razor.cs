/*
 * A MudBlazor dialog that collects e-mail recipients for a generated attachment and hands
 * generation and sending to MailAttachment.SendAsync. Callers open it through ShowAsync, which
 * passes the file generator, subject, body, file name, size limit and prefilled recipients as
 * dialog parameters, then waits for the dialog to close. On every render the recipients text is
 * parsed and checked, which drives the field's error state and the save button. A successful send
 * closes the dialog. A failure or an oversized file only shows a snackbar and leaves the dialog
 * open for another try.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Mail;
using Brimera.CarreWebComponents.BackOffice.Mail.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.HtmlRendering;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Mail;

#pragma warning disable 1591

/// <summary>
/// Envoi d'une pièce jointe (PDF) par e-mail : le fichier est généré puis envoyé via le service
/// de mail.
/// </summary>
[Authorize]
public class MailAttachmentDialog : ComponentBase
{
    /// <summary>
    /// True only while SendAsync is running, and passed to the actions as Busy.
    /// </summary>
    private bool _Sending;
    /// <summary>
    /// Raw text of the field. It is split into addresses only when validated or sent.
    /// </summary>
    private string _Recipients = string.Empty;
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private MailApiService MailApi { get; set; }
    [Inject] private IStringLocalizer<MailText> L { get; set; }
    [Inject] private EstablishmentCurrency Currency { get; set; }

    /// <summary>
    /// Supplied by the dialog host. It is used to close the dialog after a successful send, and to
    /// cancel it.
    /// </summary>
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; }
    /// <summary>
    /// Invoked once per send attempt, so each click generates the file again.
    /// </summary>
    [Parameter, EditorRequired] public Func<Task<ApiResult<byte[]>>> Attachment { get; set; }
    [Parameter, EditorRequired] public string Subject { get; set; } = string.Empty;
    [Parameter, EditorRequired] public string Body { get; set; } = string.Empty;
    [Parameter, EditorRequired] public string AttachmentName { get; set; } = string.Empty;
    /// <summary>
    /// Byte limit. The warning shows it in kilobytes using integer division, so 524288 becomes 512.
    /// </summary>
    [Parameter] public int MaxBytes { get; set; } = MailAttachment.DefaultMaxBytes;
    [Parameter] public string InitialRecipients { get; set; } = string.Empty;

    /// <summary>
    /// Recomputed on each read. "a@b; c@d" is valid. An empty or separator-only text yields no
    /// recipients and is invalid.
    /// </summary>
    private bool IsValid => MailAttachment.IsValid(MailAttachment.Recipients(_Recipients));

    /// <summary>
    /// Falls back to empty because the parameter may be set to null, and later code reads
    /// _Recipients.Length.
    /// </summary>
    protected override void OnInitialized() => _Recipients = InitialRecipients ?? string.Empty;

    public static async Task ShowAsync(IDialogService dialogService,
        Func<Task<ApiResult<byte[]>>> attachment, string title, string subject, string body,
        string attachmentName, int maxBytes = MailAttachment.DefaultMaxBytes, string? recipients = null)
    {
        var parameters = new DialogParameters<MailAttachmentDialog>
        {
            { x => x.Attachment, attachment },
            { x => x.Subject, subject },
            { x => x.Body, body },
            { x => x.AttachmentName, attachmentName },
            { x => x.MaxBytes, maxBytes },
            { x => x.InitialRecipients, recipients ?? string.Empty },
        };
        var options = new DialogOptions { MaxWidth = MaxWidth.ExtraSmall, FullWidth = true, CloseButton = true };
        var dialog = await dialogService.ShowAsync<MailAttachmentDialog>(title, parameters, options);
        // Awaiting the result makes the caller resume only after the dialog is closed or
        // cancelled.
        await dialog.Result;
    }

    private async Task SendAsync()
    {
        _Sending = true;
        // The current text is parsed again here, the same way IsValid parses it.
        var result = await MailAttachment.SendAsync(MailApi, Attachment, MailAttachment.Recipients(_Recipients),
            Subject, Body, AttachmentName, MaxBytes);
        if (result.Sent)
        {
            Snackbar.Add(L["Sent"], Severity.Success);
            MudDialog.Close();
        }
        else if (result.TooLarge)
        {
            // Example: a 600000-byte file with the default limit shows 585 and 512.
            Snackbar.Add(L["TooLarge", result.Bytes / 1024, MaxBytes / 1024], Severity.Warning);
        }
        else
        {
            Snackbar.Add(L["Error", result.Error ?? string.Empty], Severity.Error);
        }
        // Reset after every outcome so the user can retry once a failure or size warning has been
        // shown.
        _Sending = false;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are constant literals and unique across the nested fragments, because
        // render-tree diffing matches frames by them.
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "ContentClass", "pa-2");
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudTextField<string>>(3);
            content.AddComponentParameter(4, "Label", (string)L["Recipients"]);
            content.AddComponentParameter(5, "InputType", InputType.Email);
            content.AddComponentParameter(6, "Immediate", true);
            content.AddComponentParameter(7, "Variant", Variant.Outlined);
            content.AddComponentParameter(8, "Margin", Margin.Dense);
            content.AddComponentParameter(9, "AutoFocus", true);
            // Flagged only when text is present, so an empty field is not shown in error on open.
            // Save stays disabled in that case anyway.
            content.AddComponentParameter(10, "Error", _Recipients.Length > 0 && !IsValid);
            content.AddComponentParameter(11, "Value", _Recipients);
            // With Immediate set, every keystroke updates _Recipients, so the error state and
            // CanSave follow the typing.
            content.AddComponentParameter(12, "ValueChanged",
                EventCallback.Factory.Create<string>(this, (string value) => _Recipients = value));
            content.CloseComponent();

            content.OpenComponent<MudText>(13);
            content.AddComponentParameter(14, "Typo", Typo.caption);
            content.AddComponentParameter(15, "Class", "mud-text-secondary");
            content.AddAttribute(16, "ChildContent", (RenderFragment)(text =>
                text.AddContent(17, (string)L["Attachment", AttachmentName])));
            content.CloseComponent();
        }));
        builder.AddAttribute(18, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<EditDialogActions>(19);
            // The save button is enabled only when every parsed address passes
            // MailAttachment.IsValid.
            actions.AddComponentParameter(20, "CanSave", IsValid);
            actions.AddComponentParameter(21, "Busy", _Sending);
            // Save runs SendAsync, which shows the result and closes the dialog only on success.
            actions.AddComponentParameter(22, "OnSave", EventCallback.Factory.Create(this, SendAsync));
            actions.AddComponentParameter(23, "OnCancel", EventCallback.Factory.Create(this, () => MudDialog.Cancel()));
            actions.AddComponentParameter(24, "SaveLabel", (string)L["Send"]);
            actions.AddComponentParameter(25, "CancelLabel", (string)L["Cancel"]);
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
