/*
 * Edits one product configuration cell's bar code, sell price and cost in a dialog. Values are
 * copied from Cell into local fields on initialization, so edits stay local until submitted.
 * Submitting passes a request to the Save delegate, and a null result closes the dialog with an Ok
 * result.
 */
using System;
using System.Threading.Tasks;
using MudBlazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Brimera.Objects.Api.Universal.Payloads;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

[Authorize]
public partial class ProductConfigurationCellDialog : ComponentBase
{
	[CascadingParameter]
	IMudDialogInstance MudDialog { get; set; } = default!;
	
	[Inject]
	ISnackbar Snackbar { get; set; } = default!;
	
	[Parameter, EditorRequired]
	public ProductConfigurationCell Cell { get; set; } = default!;
	
	[Parameter]
	public decimal ProductPrice { get; set; }

	string _BarCode = String.Empty;
	bool _Custom;
	decimal _SellPrice;
	decimal? _Cost;
	bool _Busy;

	[Parameter, EditorRequired]
	public string Title { get; set; } = String.Empty;

	[Parameter, EditorRequired]
	public Func<ProductConfigurationCellRequest, Task<string?>> Save { get; set; } = null!;

	/// <summary>
	/// Stays unset unless the cell already exists, so deactivation is offered only for created
	/// cells.
	/// </summary>
	EventCallback _DeactivateCallback;

	protected override void OnInitialized()
	{
		_BarCode = Cell.BarCode ?? String.Empty;
		_Custom = Cell.IsCustomStandardUnitSellPrice;
		_SellPrice = Cell.StandardUnitSellPrice;
		_Cost = Cell.UnitCostPriceTaxExcluding;
		if (Cell.IsCreated)
			_DeactivateCallback = EventCallback.Factory.Create(this, () => SubmitAsync(true));
	}

	Task SaveAsync() => SubmitAsync(false);

	async Task SubmitAsync(bool deactivate)
	{
		_Busy = true;
		try
		{
			// Ratio needs a custom price and a positive cost, which avoids dividing by zero; a
			// sell price of 12 and a cost of 8 give 1.5.
			var request = new ProductConfigurationCellRequest
			{
				ProductConfigurationId = Cell.ProductConfigurationId,
				BarCode = _BarCode.Trim(),
				IsCustomStandardUnitSellPrice = _Custom,
				StandardUnitSellPrice = _SellPrice,
				UnitCostPriceTaxExcluding = _Cost,
				Ratio = _Custom && _Cost is > 0 ? Decimal.Round(_SellPrice / _Cost.Value, 4) : null,
				Deactivate = deactivate
			};
			var error = await Save(request);
			// On error the dialog stays open with the edits kept.
			if (error is not null)
			{
				Snackbar.Add($"{F["Error"]} : {error}", Severity.Error);
				return;
			}
			MudDialog.Close(DialogResult.Ok(true));
		}
		finally
		{
			// Cleared in finally so it resets even if Save throws.
			_Busy = false;
		}
	}
}
