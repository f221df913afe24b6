/*
 * Shows a VirtualKeyboard inside a TouchDialog and keeps the typed text in _Value until the user
 * confirms. OnParametersSet loads InitialValue only at the moment the dialog goes from hidden to
 * visible. Each key press comes back through ValueChangedAsync, which stores the new text and can
 * submit on its own once MaxLength is reached. Both the Confirm button and that automatic path go
 * through SubmitAsync, which passes _Value to OnSubmit only when CanSubmit holds. The component
 * never changes Visible itself, so closing the dialog after submit or cancel is up to the parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brimera.Blazor.Core.Controls;

/// <summary>
/// Saisie au <see cref="VirtualKeyboard"/> dans un <see cref="TouchDialog"/> ancré en bas : la valeur repart
/// de <see cref="InitialValue"/> à chaque ouverture et n'est rendue qu'à la validation.
/// </summary>
public class VirtualKeyboardDialog : ComponentBase
{
    /// <summary>
    /// The dialog owns the text being typed: the keyboard receives it as Value and reports each
    /// change through ValueChanged, and the display box shows it.
    /// </summary>
    private string _Value = string.Empty;
    /// <summary>
    /// Visible as seen at the previous parameter set, used to detect the opening edge.
    /// </summary>
    private bool _WasVisible;

    [Parameter]
    public bool Visible { get; set; }

    [Parameter]
    public string Title { get; set; } = string.Empty;

    [Parameter]
    public string? Message { get; set; }

    /// <summary>Valeur proposée à l'ouverture.</summary>
    [Parameter]
    public string? InitialValue { get; set; }

    /// <summary>Texte montré tant que la valeur est vide.</summary>
    [Parameter]
    public string? Placeholder { get; set; }

    [Parameter]
    public EVirtualKeyboardLayout Layout { get; set; } = EVirtualKeyboardLayout.Azerty;

    /// <summary>Longueur maximale ; 0 : aucune limite.</summary>
    [Parameter]
    public int MaxLength { get; set; }

    [Parameter]
    public bool AllowNewLine { get; set; }

    /// <summary>Masque les caractères saisis.</summary>
    [Parameter]
    public bool IsPassword { get; set; }

    /// <summary>Valider reste grisé tant que la valeur est vide.</summary>
    [Parameter]
    public bool RequireValue { get; set; } = true;

    /// <summary>Valide dès que la valeur atteint <see cref="MaxLength"/>.</summary>
    [Parameter]
    public bool ConfirmOnMaxLength { get; set; }

    /// <summary>Grise Valider, quelle que soit la valeur.</summary>
    [Parameter]
    public bool SubmitDisabled { get; set; }

    /// <inheritdoc cref="TouchDialog.AccentColor" />
    [Parameter]
    public string? AccentColor { get; set; }

    [Parameter]
    public string ConfirmText { get; set; } = "Valider";

    [Parameter]
    public string CancelText { get; set; } = "Annuler";

    /// <summary>Reçoit la valeur validée.</summary>
    [Parameter]
    public EventCallback<string> OnSubmit { get; set; }

    [Parameter]
    public EventCallback OnCancel { get; set; }

    /// <summary>
    /// With RequireValue on and an empty value this is false, so Confirm is greyed; with
    /// RequireValue off, an empty string can be submitted; SubmitDisabled overrides both.
    /// </summary>
    private bool CanSubmit => !SubmitDisabled && (!RequireValue || _Value.Length > 0);

    protected override void OnParametersSet()
    {
        // The value is reset only when the dialog opens, so parent renders while open keep the typing.
        if (Visible && !_WasVisible)
            _Value = InitialValue ?? string.Empty;

        // Recorded even while hidden, so closing and then reopening the dialog resets the value
        // again.
        _WasVisible = Visible;
    }

    private async Task ValueChangedAsync(string value)
    {
        _Value = value;
        // With MaxLength 4 and ConfirmOnMaxLength set, typing "1234" submits at once; a MaxLength
        // of 0 turns this off.
        if (ConfirmOnMaxLength && MaxLength > 0 && value.Length >= MaxLength)
            await SubmitAsync();
    }

    /// <summary>
    /// The check is repeated here because the automatic submit does not go through the greyed
    /// button, so SubmitDisabled and RequireValue still hold for it.
    /// </summary>
    private Task SubmitAsync() => CanSubmit ? OnSubmit.InvokeAsync(_Value) : Task.CompletedTask;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TouchDialog>(0);
        builder.AddComponentParameter(1, "Visible", Visible);
        builder.AddComponentParameter(2, "Title", Title);
        builder.AddComponentParameter(3, "Message", Message);
        builder.AddComponentParameter(4, "AccentColor", AccentColor);
        builder.AddComponentParameter(5, "ConfirmText", ConfirmText);
        builder.AddComponentParameter(6, "CancelText", CancelText);
        // Recomputed on every render, so the button follows the value as it is typed.
        builder.AddComponentParameter(7, "ConfirmDisabled", !CanSubmit);
        builder.AddComponentParameter(8, "OnCancel", OnCancel);
        builder.AddComponentParameter(9, "OnConfirm", EventCallback.Factory.Create(this, SubmitAsync));
        // The fragment runs at render time and so reads the current _Value.
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(content =>
        {
            bool empty = _Value.Length == 0;
            content.OpenElement(11, "div");
            content.AddAttribute(12, "class", empty ? "vkd-value vkd-placeholder" : "vkd-value");
            // The placeholder shows when the value is empty; in password mode each character is
            // shown as one bullet, so the length stays visible but the text does not.
            content.AddContent(13, empty ? Placeholder : IsPassword ? new string('•', _Value.Length) : _Value);
            content.CloseElement();

            content.OpenComponent<VirtualKeyboard>(14);
            // The keyboard edits the dialog's copy and sends back the full new value.
            content.AddComponentParameter(15, "Value", _Value);
            content.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<string>(this, ValueChangedAsync));
            content.AddComponentParameter(17, "Layout", Layout);
            content.AddComponentParameter(18, "MaxLength", MaxLength);
            content.AddComponentParameter(19, "AllowNewLine", AllowNewLine);
            content.CloseComponent();
        }));
        builder.CloseComponent();

        // This style block is emitted after the dialog on every render and takes its colours from
        // the --td-* custom properties.
        builder.AddMarkupContent(20, """
            <style>
                .vkd-value {
                    min-height: 48px;
                    margin-bottom: 8px;
                    padding: 10px 16px;
                    box-sizing: border-box;
                    border: 1px solid var(--td-border);
                    border-radius: 10px;
                    background-color: var(--td-surface);
                    color: var(--td-fg);
                    font-size: 22px;
                    font-weight: 700;
                    white-space: pre-wrap;
                    overflow-wrap: anywhere;
                }

                .vkd-placeholder {
                    color: var(--td-muted);
                    font-weight: 400;
                }
            </style>
            """);
    }
}
