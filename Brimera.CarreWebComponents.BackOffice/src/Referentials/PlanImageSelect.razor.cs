using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Brimera.CarreWebComponents.BackOffice.Referentials;

[Authorize]
public partial class PlanImageSelect
{
	/// <summary>
	/// Valeur bindable : le chemin complet de l'illustration, forme et couleur assemblées, null si aucune, ou un chemin hors convention inchangé.
	/// </summary>
	[Parameter] public string? Value { get; set; }
	[Parameter] public EventCallback<string?> ValueChanged { get; set; }

	private string? _Shape;
	private string? _Color;

	/// <summary>La valeur dont les deux sélecteurs reflètent l'état.</summary>
	private string? _Read;
	private bool _HasRead;

	protected override void OnParametersSet()
	{
		// Skipping our own value keeps the pickers from being reset when the parent echoes it
		// back.
		if (_HasRead && Value == _Read) return; // notre propre valeur revenue du parent
		_HasRead = true;
		_Read = Value;

		_Color = null;
		if (Value is null or { Length: 0 })
		{
			_Shape = Value;
			return;
		}

		if (Value.StartsWith("V4/Table", StringComparison.Ordinal))
		{
			var rest = Value["V4/Table".Length..];
			_Shape = PlanImages.S_Shapes.FirstOrDefault(s => rest.StartsWith(s, StringComparison.Ordinal));
			_Color = _Shape == null ? null : PlanImages.S_Colors.FirstOrDefault(c => rest[_Shape.Length..] == c);
			// A table path with an unknown shape or colour leaves both pickers empty while Value
			// stays as it was.
			if (_Color == null) _Shape = null; // chemin hors convention
		}
		else
		{
			// A non-table path that matches no entry in S_Others also leaves the shape picker
			// empty.
			_Shape = PlanImages.S_Others.FirstOrDefault(o => Value == "V4/" + o);
		}
	}

	/// <summary>
	/// Only shapes outside S_Others take a colour; an empty or null shape takes none.
	/// </summary>
	private bool HasColor => _Shape is { Length: > 0 } s && Array.IndexOf(PlanImages.S_Others, s) < 0;

	private Task ShapeChangedAsync(string? shape)
	{
		_Shape = shape;
		// Picking a table shape with no colour yet selects the first colour, so the written path
		// is complete.
		if (HasColor && _Color == null) _Color = PlanImages.S_Colors[0];
		return WriteAsync();
	}

	private Task ColorChangedAsync(string? color)
	{
		_Color = color;
		return WriteAsync();
	}

	private Task WriteAsync()
	{
		// Storing the written value in _Read lets OnParametersSet recognise it when it comes back.
		_Read = _Shape switch
		{
			null or "" => _Shape,
			_ when !HasColor => "V4/" + _Shape,
			_ => "V4/Table" + _Shape + (_Color ?? PlanImages.S_Colors[0])
		};
		return ValueChanged.InvokeAsync(_Read);
	}
}
