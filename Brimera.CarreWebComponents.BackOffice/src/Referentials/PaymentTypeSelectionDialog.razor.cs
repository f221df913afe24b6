/*
 * Lets the user pick which payment types are selected and in what order. Toggling or moving an
 * item keeps the selected rows first, in selection order, followed by the rest. Saving passes the
 * ordered ids to the caller's Save callback, and the dialog closes only when that callback returns
 * null.
 */
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Referentials;

[Authorize]
public partial class PaymentTypeSelectionDialog
{
	[CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;
	[Inject] private ISnackbar Snackbar { get; set; } = null!;

	/// <summary>Tous les modes de l'établissement.</summary>
	[Parameter, EditorRequired]
	public IReadOnlyList<PaymentType> PaymentTypes { get; set; } = Array.Empty<PaymentType>();

	/// <summary>Sélection initiale, dans l'ordre à adopter.</summary>
	[Parameter]
	public IReadOnlyList<Guid> Selected { get; set; } = Array.Empty<Guid>();

	/// <summary>Applique la sélection (ordre préservé) ; null si tout va bien, sinon le message d'erreur.</summary>
	[Parameter, EditorRequired]
	public Func<IReadOnlyList<Guid>, Task<string?>> Save { get; set; } = null!;

	private List<PaymentType> _Rows = new();
	private List<Guid> _Selected = new();
	private List<Guid> _Initial = new();
	private bool _Busy;

	protected override void OnInitialized()
	{
		// Two payment types with the same id make ToDictionary throw.
		var known = PaymentTypes.ToDictionary(p => p.PaymentTypeId);
		// Selected ids with no matching payment type are dropped. An empty Selected falls back to
		// the active types, ordered by Index.
		_Initial = Selected.Count > 0
			? Selected.Where(known.ContainsKey).ToList()
			: PaymentTypes.Where(p => p.IsActive).OrderBy(p => p.Index).Select(p => p.PaymentTypeId).ToList();
		_Selected = new List<Guid>(_Initial);
		_Rows = _Initial.Select(id => known[id])
			.Concat(PaymentTypes.Where(p => !_Initial.Contains(p.PaymentTypeId)).OrderBy(p => p.Index))
			.ToList();
	}

	/// <summary>
	/// Saving needs at least one selected id, and the selection must differ from the initial one in
	/// membership or in order.
	/// </summary>
	private bool CanSave => !_Busy && _Selected.Count > 0 && !_Selected.SequenceEqual(_Initial);

	private void Toggle(PaymentType payment, bool selected)
	{
		if (selected) _Selected.Add(payment.PaymentTypeId);
		else _Selected.Remove(payment.PaymentTypeId);
		// Rows are rebuilt as the selected rows in selection order, then the unselected rows in
		// their previous order.
		_Rows = _Selected.Select(id => _Rows.First(r => r.PaymentTypeId == id))
			.Concat(_Rows.Where(r => !_Selected.Contains(r.PaymentTypeId)))
			.ToList();
	}

	private void Move(PaymentType payment, int step)
	{
		// The payment must be selected and i + step must stay inside the list; for example, step
		// -1 swaps it with the item above.
		var i = _Selected.IndexOf(payment.PaymentTypeId);
		(_Selected[i], _Selected[i + step]) = (_Selected[i + step], _Selected[i]);
		_Rows = _Selected.Select(id => _Rows.First(r => r.PaymentTypeId == id))
			.Concat(_Rows.Where(r => !_Selected.Contains(r.PaymentTypeId)))
			.ToList();
	}

	private async Task SaveAsync()
	{
		_Busy = true;
		try
		{
			var message = await Save(_Selected);
			if (message != null)
			{
				Snackbar.Add(message, Severity.Error);
				// The dialog stays open so the user can retry, and the finally block still clears
				// _Busy.
				return;
			}

			MudDialog.Close(DialogResult.Ok(true));
		}
		finally
		{
			_Busy = false;
		}
	}
}
