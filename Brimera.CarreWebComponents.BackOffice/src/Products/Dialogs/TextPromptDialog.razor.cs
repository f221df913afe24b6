/*
 * Shows a modal dialog that asks for one line of text and hands back the trimmed answer, or null
 * when the user cancels. Callers use the static AskAsync, which passes title, label and starting
 * value as dialog parameters and waits for the dialog to close. The entered text lives in a
 * private copy that the text field updates on every keystroke. The Save button, the Enter key and
 * the Submit method all read that copy to decide whether the dialog may close.
 */
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.ApplicationObjects;
using MudBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Localization;
namespace Brimera.CarreWebComponents.BackOffice.Products.Dialogs
{
    [Authorize]
    public class TextPromptDialog : ComponentBase
    {
        [Parameter]
        public string Title { get; set; } = string.Empty;
        [Parameter]
        public string Label { get; set; } = string.Empty;
        [Parameter]
        public string Value { get; set; } = string.Empty;
        /// <summary>
        /// Working copy of the text. It is seeded from Value once, in OnInitialized, so later
        /// changes to the Value parameter do not overwrite what the user has typed.
        /// </summary>
        private string _Value = string.Empty;
        [CascadingParameter]
        private IMudDialogInstance MudDialog { get; set; } = null!;
        [Inject]
        private IStringLocalizer<ProductsText> L { get; set; } = null!;
        [Inject]
        private EstablishmentCurrency Currency { get; set; } = null!;
        protected override void OnInitialized()
        {
            _Value = Value;
        }
        private void Submit()
        {
            // Whitespace-only input keeps the dialog open. Otherwise the result is trimmed, so "
            // Soup  " closes the dialog with "Soup".
            if (string.IsNullOrWhiteSpace(_Value)) return;
            MudDialog.Close(DialogResult.Ok(_Value.Trim()));
        }
        /// <summary>
        /// Returns null both on cancel and when the result data is not a string. An empty or
        /// whitespace answer can never come back, because Submit refuses to close on it.
        /// </summary>
        public static async Task<string?> AskAsync(IDialogService dialogService, string title, string label, string value = "")
        {
            var parameters = new DialogParameters<TextPromptDialog>
            {
                { x => x.Title, title },
                { x => x.Label, label },
                { x => x.Value, value }
            };
            // The first await yields the dialog reference. The second waits on its Result task,
            // which completes only when the dialog closes.
            var result = await (await dialogService.ShowAsync<TextPromptDialog>(title, parameters)).Result;
            // The property pattern also rejects a null result, so only a non-canceled close yields
            // text.
            return result is { Canceled: false } ? result.Data as string : null;
        }
        /// <summary>
        /// Sequence numbers are fixed literals per call site so the renderer can diff between
        /// renders. Keep each one unique and constant when editing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddComponentParameter(1, "Class", "dlg-compact");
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
                contentBuilder.AddComponentParameter(9, "Label", Label);
                contentBuilder.AddComponentParameter(10, "Required", true);
                contentBuilder.AddComponentParameter(11, "RequiredError", (string)L["RequiredField"]);
                // Immediate makes ValueChanged fire on each keystroke rather than on blur. This
                // keeps _Value, and therefore CanSave, current while the user types.
                contentBuilder.AddComponentParameter(12, "Immediate", true);
                contentBuilder.AddComponentParameter(13, "Variant", Variant.Outlined);
                contentBuilder.AddComponentParameter(14, "AutoFocus", true);
                // Enter goes through Submit, so it obeys the same empty-input guard as the Save
                // button.
                contentBuilder.AddComponentParameter(15, "OnKeyDown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                {
                    if (e.Key == "Enter") Submit();
                }));
                contentBuilder.AddComponentParameter(16, "Value", _Value);
                contentBuilder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Value = value));
                contentBuilder.CloseComponent();
            }));
            builder.AddAttribute(18, "DialogActions", (RenderFragment)(actionsBuilder =>
            {
                actionsBuilder.OpenComponent<EditDialogActions>(19);
                // This is re-evaluated on every render, so the Save button enables as soon as a
                // non-blank character is entered.
                actionsBuilder.AddComponentParameter(20, "CanSave", !string.IsNullOrWhiteSpace(_Value));
                actionsBuilder.AddComponentParameter(21, "OnSave", EventCallback.Factory.Create(this, Submit));
                actionsBuilder.AddComponentParameter(22, "OnCancel", EventCallback.Factory.Create(this, () => MudDialog.Cancel()));
                actionsBuilder.AddComponentParameter(23, "SaveLabel", (string)L["Valid"]);
                actionsBuilder.AddComponentParameter(24, "CancelLabel", (string)L["Cancel"]);
                actionsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
