using System;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brimera.Blazor.Core.Controls;

/// <summary>
/// Champ numérique dont le texte reste libre pendant la saisie, et la valeur n'est committée que sur un nombre valide.
/// </summary>
/// <typeparam name="TValue">
/// Type numérique du champ (entier ou décimal), éventuellement nullable. Quand il est nullable, vider le texte
/// efface la valeur au lieu d'indiquer une erreur.
/// </typeparam>
/// <remarks>
/// La valeur n'est écrite dans <see cref="Value"/> que sur une saisie valide et bornée : un texte invalide ou hors
/// bornes laisse <see cref="Value"/> à sa valeur précédente.
/// <para>
/// L'affichage ne suit pas <see cref="Value"/> en continu, il ne se resynchronise que quand <see cref="Value"/>
/// change vraiment : le re-rendu pendant la frappe n'écrase donc pas ce que l'utilisateur tape, y compris un
/// séparateur ou un zéro en suspens.
/// </para>
/// </remarks>
public class NumberField<TValue> : ComponentBase
{
	/// <summary> Type sous-jacent quand <typeparamref name="TValue"/> est un Nullable&lt;T&gt;, null sinon. </summary>
	static readonly Type S_Underlying = Nullable.GetUnderlyingType(typeof(TValue));

	/// <summary> Type numérique effectif, Nullable&lt;T&gt; déballé. </summary>
	static readonly Type S_Number = S_Underlying ?? typeof(TValue);

	/// <summary> Vrai pour un type intégral, qui interdit la virgule. </summary>
	static readonly bool S_IsInteger = S_Number == typeof(int) || S_Number == typeof(long) || S_Number == typeof(short) || S_Number == typeof(byte);

	/// <summary> Valeur initiale de <see cref="_Shown"/>, jamais égale à une <see cref="Value"/>, pour forcer la première synchronisation. </summary>
	static readonly object S_Sentinel = new();

	/// <summary>
	/// Free text shown in the field; it may differ from Value while the user types or while an
	/// error is shown.
	/// </summary>
	string _Text;
	/// <summary>
	/// Null while the input is valid; otherwise the InvalidText shown, which also keeps
	/// OnParametersSet from overwriting the typed text.
	/// </summary>
	string _Error;
	/// <summary> Dernière <see cref="Value"/> reflétée dans le texte ou committée par la saisie. </summary>
	object _Shown = S_Sentinel;

	[Parameter]
	public TValue Value { get; set; }

	[Parameter]
	public EventCallback<TValue> ValueChanged { get; set; }

	[Parameter]
	public string Label { get; set; }

	[Parameter]
	public string HelperText { get; set; }

	/// <summary> Format d'affichage de la valeur, appliqué avec la culture courante (ex. "C2", "D"), null pour le format général. </summary>
	[Parameter]
	public string Format { get; set; }

	/// <summary> Borne inférieure, null pour aucune. </summary>
	[Parameter]
	public decimal? Min { get; set; }

	/// <summary> Borne supérieure, null pour aucune. </summary>
	[Parameter]
	public decimal? Max { get; set; }

	/// <summary> Message affiché quand le texte ne s'analyse pas, n'est pas entier pour un type intégral, ou tombe hors de la plage [Min, Max]. </summary>
	[Parameter, EditorRequired]
	public string InvalidText { get; set; } = string.Empty;

	/// <summary> Transmis au champ texte : analyse à chaque frappe plutôt qu'à la perte du focus. </summary>
	[Parameter]
	public bool Immediate { get; set; }

	[Parameter]
	public bool AutoFocus { get; set; }

	[Parameter]
	public bool Disabled { get; set; }

	[Parameter]
	public Variant Variant { get; set; }

	[Parameter]
	public Margin Margin { get; set; }

	[Parameter]
	public string Class { get; set; }

	[Parameter]
	public string Style { get; set; }

	/// <summary> Déclenché sur Entrée seulement quand le champ est valide (<see cref="IsValid"/>), pour soumettre le formulaire. </summary>
	[Parameter]
	public EventCallback OnEnter { get; set; }

	/// <summary> Vrai quand la saisie courante est une valeur committée, pour que l'appelant gate par exemple un bouton soumettre. </summary>
	public bool IsValid => _Error is null;

	/// <summary>
	/// Runs after every parent render, including the one caused by our own ValueChanged, so the
	/// comparison against _Shown is what keeps the typed text intact.
	/// </summary>
	protected override void OnParametersSet()
	{
		// Ne resynchroniser le texte que quand Value a vraiment changé : pendant la frappe, CommitAsync a déjà aligné
		// _Shown, donc le texte saisi (zéro en suspens, décimale à mi-frappe) reste intact, tandis qu'un vrai
		// changement de Value venu de l'extérieur reformate. Tant qu'une erreur est affichée, le texte invalide est conservé.
		if (_Error is null && !object.Equals(_Shown, Value))
		{
			_Shown = Value;
			// A null Value (nullable TValue) is not IFormattable, so the text becomes null and the
			// field shows empty.
			_Text = (Value as IFormattable)?.ToString(Format, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// Validation runs on every text change; only a committed value reaches the parent, invalid
	/// text just sets _Error and waits.
	/// </summary>
	async Task OnTextChanged(string text)
	{
		_Text = text;

		// Champ vidé, et c'est accepté (ex. montant d'une option optionnelle laissé à blanc) : effacer la valeur plutôt
		// que de signaler une erreur, sinon on n'a pas moyen de redescendre de 0 à null.
		if (string.IsNullOrWhiteSpace(text) && S_Underlying is not null)
		{
			// Only reached for a nullable TValue, where default is null; for a non-nullable type
			// empty text falls through to TryParse, which reads it as zero.
			await CommitAsync(default!);
			return;
		}

		// Nombre valide, entier pour un type intégral, et dans les bornes : committé ; sinon erreur affichée et la valeur précédente reste.
		if (TryParse(text, out var number) && (!S_IsInteger || decimal.Truncate(number) == number) && (Min is not { } min || number >= min) && (Max is not { } max || number <= max))
		{
			TValue value;

			try
			{
				// A value in [Min, Max] can still exceed the target type, e.g. 300 for a byte with
				// no Max, which throws OverflowException here.
				value = (TValue)Convert.ChangeType(number, S_Number, CultureInfo.InvariantCulture);
			}
			catch (OverflowException) // hors de la plage du type numérique
			{
				_Error = InvalidText;
				return;
			}

			await CommitAsync(value);
			return;
		}

		_Error = InvalidText;
	}

	/// <summary>
	/// Clearing _Error and setting _Shown before invoking the callback means the parent's re-render
	/// finds _Shown equal to Value and leaves _Text alone.
	/// </summary>
	async Task CommitAsync(TValue value)
	{
		_Error = null;
		_Shown = value;
		await ValueChanged.InvokeAsync(value);
	}

	/// <summary>
	/// Enter is ignored while the text is invalid, so OnEnter never submits a stale committed value
	/// behind an error message.
	/// </summary>
	async Task OnKeyDown(KeyboardEventArgs e)
	{
		if (e.Key == "Enter" && IsValid)
			await OnEnter.InvokeAsync();
	}

	/// <summary>
	/// Analyse le texte en ignorant espaces et séparateurs de milliers, mais accepte la virgule ou le point comme
	/// séparateur décimal : quelle que soit la culture courante, l'utilisateur tape ce qu'il veut et le parse
	/// convertit derrière.
	/// </summary>
	/// <remarks>
	/// Le séparateur retenu est le dernier de la chaîne (celui qui précède les chiffres décimaux) et les autres, que ce
	/// soit des séparateurs de milliers ou le marqueur décimal de la culture locale tapé par erreur, sont retirés puis le
	/// marqueur invariant <c>.</c> réinjecté.
	/// </remarks>
	public static bool TryParse(string text, out decimal number)
	{
		// Whitespace, including thin or non-breaking spaces used as group separators, is removed
		// before anything else.
		var normalized = new string((text ?? string.Empty).Where(c => !char.IsWhiteSpace(c)).ToArray());

		// A null or blank input parses as zero; callers that want empty to mean null must check
		// for it first, as OnTextChanged does.
		if (normalized.Length == 0) // vide : vaut zéro
		{
			number = 0;
			return true;
		}

		// Only the last '.' or ',' counts as the decimal point: "1.234,5" becomes "1234.5" and
		// "1,234" becomes "1.234", never 1234.
		var last = normalized.LastIndexOfAny(['.', ',']);

		if (last >= 0)
			normalized =
				normalized[..last].Replace(".", string.Empty).Replace(",", string.Empty) +
				"." +
				normalized[(last + 1)..];

		// Thousands separators were already removed, so AllowThousands is not needed; exponents
		// and currency symbols are rejected.
		return decimal.TryParse(normalized, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number);
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<MudTextField<string>>(0);
		builder.AddComponentParameter(1, "Value", _Text);
		builder.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<string>(this, OnTextChanged));
		builder.AddComponentParameter(3, "Immediate", Immediate);
		builder.AddComponentParameter(4, "Label", Label);
		builder.AddComponentParameter(5, "HelperText", HelperText);
		builder.AddComponentParameter(6, "Variant", Variant);
		builder.AddComponentParameter(7, "Margin", Margin);
		builder.AddComponentParameter(8, "Class", Class);
		builder.AddComponentParameter(9, "Style", Style);
		builder.AddComponentParameter(10, "Disabled", Disabled);
		builder.AddComponentParameter(11, "AutoFocus", AutoFocus);
		// Numeric keypad for integers, decimal keypad (with a separator key) otherwise, on touch
		// devices.
		builder.AddComponentParameter(12, "InputMode", S_IsInteger ? InputMode.numeric : InputMode.@decimal);
		builder.AddComponentParameter(13, "Error", _Error is not null);
		builder.AddComponentParameter(14, "ErrorText", _Error);
		builder.AddComponentParameter(15, "OnKeyDown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDown));
		builder.CloseComponent();
	}
}
