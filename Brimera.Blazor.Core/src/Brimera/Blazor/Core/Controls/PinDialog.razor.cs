using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Brimera.Blazor.Core.Controls;

/// <summary>
/// Dialog de saisie du code PIN : un champ masqué à clavier numérique, remis à vide à chaque ouverture pour que
/// deux déblocages consécutifs ne traînent pas l'ancien code. Validation à l'Entrée ou via le bouton confirmer
/// du <see cref="TouchDialog"/>.
/// </summary>
public class PinDialog : ComponentBase
{
	/// <summary>
	/// Captured at render; only usable after the input has been rendered at least once.
	/// </summary>
	ElementReference _PinInputRef;
	string _PinInput = string.Empty;
	/// <summary>
	/// Tracks the last Visible value so the PIN is cleared only on the false-to-true transition,
	/// not on every parent render while open.
	/// </summary>
	bool _PreviousVisible;
	bool _ShouldFocus;

	[Parameter]
	public bool Visible { get; set; }

	[Parameter]
	public string Title { get; set; } = "Code PIN requis";

	[Parameter]
	public string Message { get; set; } = "Accès restreint";

	/// <summary>
	/// Message d'erreur affiché sous le champ de saisie (string.Empty masque la zone).
	/// </summary>
	[Parameter]
	public string Error { get; set; } = string.Empty;

	/// <summary>
	/// Couleur d'accent transmise au <see cref="TouchDialog"/>.
	/// </summary>
	[Parameter]
	public string AccentColor { get; set; }

	[Parameter]
	public int MaxLength { get; set; } = 4;

	[Parameter]
	public string Placeholder { get; set; } = "••••";

	[Parameter]
	public string ConfirmText { get; set; } = "Valider";

	[Parameter]
	public string CancelText { get; set; } = "Annuler";

	[Parameter]
	public EventCallback OnCancel { get; set; }

	[Parameter]
	public EventCallback<string> OnSubmit { get; set; }

	protected override void OnParametersSet()
	{
		// Au passage visible false → true, vider le PIN et demander le focus : le focus, lui, se fait après le rendu,
		// car on ne peut pas focus un élément pas encore assemblé.
		if (Visible && !_PreviousVisible)
		{
			_PinInput = string.Empty;
			_ShouldFocus = true;
		}

		// Updated on every call, including while hidden, so the next opening is detected again.
		_PreviousVisible = Visible;
	}

	/// <summary>
	/// The flag, not firstRender, drives focus: the dialog may become visible long after the first
	/// render.
	/// </summary>
	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		if (!_ShouldFocus)
			return;

		// Cleared before the await so a re-render during focusing does not try again.
		_ShouldFocus = false;

		try
		{
			await _PinInputRef.FocusAsync();
		}
		// Focus au mieux : l'élément peut avoir disparu entre-temps.
		catch
		{
		}
	}

	/// <summary>
	/// The typed PIN is sent as is; MaxLength only limits the browser input, and no digit check is
	/// done here.
	/// </summary>
	Task HandleSubmit() =>
		OnSubmit.InvokeAsync(_PinInput);

	Task HandleCancel() =>
		OnCancel.InvokeAsync();

	/// <summary>
	/// Enter submits even an empty or short PIN; checking it is up to the OnSubmit handler.
	/// </summary>
	async Task OnKeyDown(KeyboardEventArgs e)
	{
		if (e.Key == "Enter")
			await HandleSubmit();
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<TouchDialog>(0);
		builder.AddComponentParameter(1, "Visible", Visible);
		builder.AddComponentParameter(2, "Title", Title);
		builder.AddComponentParameter(3, "Message", Message);
		builder.AddComponentParameter(4, "AccentColor", AccentColor);
		builder.AddComponentParameter(5, "Centered", true);
		builder.AddComponentParameter(6, "ConfirmText", ConfirmText);
		builder.AddComponentParameter(7, "CancelText", CancelText);
		builder.AddComponentParameter(8, "OnCancel", EventCallback.Factory.Create(this, HandleCancel));
		builder.AddComponentParameter(9, "OnConfirm", EventCallback.Factory.Create(this, HandleSubmit));
		builder.AddAttribute(10, "ChildContent", (RenderFragment)(content =>
		{
			content.OpenElement(11, "input");
			content.AddAttribute(12, "type", "password");
			content.AddAttribute(13, "class", "pd-input");
			content.AddAttribute(14, "inputmode", "numeric");
			content.AddAttribute(15, "maxlength", MaxLength);
			content.AddAttribute(16, "placeholder", Placeholder);
			// Bound one way with oninput updating _PinInput, so a re-render writes back the same
			// text and clearing on open empties the browser field.
			content.AddAttribute(17, "value", _PinInput);
			content.AddAttribute(18, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
			{
				// Set without calling StateHasChanged being needed for display, since the browser
				// already shows the typed characters.
				_PinInput = e.Value?.ToString() ?? string.Empty;
			}));
			content.AddAttribute(19, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDown));
			content.AddElementReferenceCapture(20, value => _PinInputRef = value);
			content.CloseElement();

			if (!string.IsNullOrEmpty(Error))
			{
				content.OpenElement(21, "span");
				content.AddAttribute(22, "class", "pd-error");
				content.AddContent(23, Error);
				content.CloseElement();
			}
		}));
		builder.CloseComponent();

		builder.AddMarkupContent(25, """
			<style>
			    .pd-input {
			        display: block;
			        width: 100%;
			        min-height: 48px;
			        box-sizing: border-box;
			        padding: 0 16px;
			        border: 1px solid var(--td-border);
			        border-radius: 10px;
			        background-color: var(--td-surface);
			        color: var(--td-fg);
			        font-family: inherit;
			        font-size: 22px;
			        font-weight: 700;
			        letter-spacing: 6px;
			        text-align: center;
			        outline: none;
			    }

			    .pd-error {
			        display: block;
			        margin-top: 8px;
			        font-size: 13px;
			        font-weight: 600;
			        text-align: center;
			        color: var(--td-error);
			    }
			</style>
			""");
	}
}
