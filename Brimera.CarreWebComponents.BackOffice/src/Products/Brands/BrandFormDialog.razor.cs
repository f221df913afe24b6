/*
 * Edits a single brand in a MudBlazor dialog and lists the product lines that belong to it.
 * Initialization serializes the incoming Brand into a snapshot and deserializes that snapshot into
 * _Brand, so the form edits only the copy. HasChanges compares the copy against the snapshot.
 * Saving checks the name, skips the API call when nothing changed, rejects names already used by
 * another brand, and saves with a retry prompt. A successful save or delete marks naming
 * information as changed and closes the dialog with Ok(true).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Form;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Brands
{
	[Authorize]
	public partial class BrandFormDialog : ComponentBase
	{
		private string _NameError;
		private bool _Saving;

		[CascadingParameter]
		private IMudDialogInstance MudDialog { get; set; }
		[Parameter(CaptureUnmatchedValues = false)][EditorRequired]
		public Brand Brand { get; set; }
		[Inject]
		private ISnackbar Snackbar { get; set; }
		[Inject]
		private IDialogService DialogService { get; set; }
		[Inject]
		private BackOfficeChanges Changes { get; set; }
		[Inject]
		private ProductApiService ProductApiService { get; set; }
		[Inject]
		private BrandApiService BrandApiService { get; set; }
		[Inject]
		private IStringLocalizer<ProductsText> L { get; set; }
		[Inject]
		private EstablishmentCurrency Currency { get; set; }

		private Brand _Brand = new Brand();
		private string _Original = string.Empty;
		private string _Title = string.Empty;
		private string _Search = string.Empty;
		private List<ProductLine> _Products;
		/// <summary>
		/// Only the search text is passed as a filter; a product list that has not loaded yet gives
		/// an empty result.
		/// </summary>
		private List<ProductLine> FilteredProducts => ProductLineFilter.Apply(_Products ?? new List<ProductLine>(), null, null, _Search);
		private bool NameMissing => string.IsNullOrWhiteSpace(_Brand.Name);
		/// <summary>
		/// Any field that differs from the snapshot counts as a change, so adding only spaces to
		/// the name also enables saving.
		/// </summary>
		private bool HasChanges => ObjectHelper.SerializeObject(_Brand, false) != _Original;

		protected override async Task OnInitializedAsync()
		{
			_Original = ObjectHelper.SerializeObject(Brand, false);
			// The serialize and deserialize round trip gives the form its own copy, so the Brand
			// parameter is never edited directly.
			_Brand = ObjectHelper.DeserializeObject<Brand>(_Original, false);
			// The title keeps the brand's name as it was when the dialog opened.
			_Title = L[nameof(ProductsText.BrandTitle), Brand.Name].Value;
			await LoadProductsAsync();
		}

		private async Task LoadProductsAsync()
		{
			ApiResult<ProductLineResult> Result = await ProductApiService.GetProductLinesApiAsync(new ProductFilters());
			if (!Result.IsSuccess)
			{
				Snackbar.Add($"{L[nameof(ProductsText.Error)]} : {ApiMessages.ForDisplay(Result.ErrorMessage)}", Severity.Error);
				_Products = new List<ProductLine>();
				return;
			}
			// Products are matched on the original brand name with an exact, case-sensitive
			// comparison, then sorted by name ignoring case.
			_Products = (Result.Data?.ProductLines ?? Array.Empty<ProductLine>())
				.Where(P => P.BrandName == Brand.Name)
				.OrderBy(P => P.Name, StringComparer.CurrentCultureIgnoreCase)
				.ToList();
		}

		private async Task EditProductAsync(ProductLine product)
		{
			// The list is reloaded only when the product dialog reports true.
			if (await ProductFormDialog.OpenAsync(DialogService, product.ProductId, product.Name ?? string.Empty))
				await LoadProductsAsync();
		}

		private async Task SaveAndClose()
		{
			if (NameMissing)
				return;
			if (!HasChanges)
			{
				// Ok(false) closes the dialog and tells the caller that nothing was saved.
				MudDialog.Close(DialogResult.Ok(false));
				return;
			}
			_Saving = true;
			try
			{
				ApiResult<Brand[]> Brands = await BrandApiService.GetBrandsApiAsync();
				if (!Brands.IsSuccess)
				{
					Snackbar.Add($"{L[nameof(ProductsText.Error)]} : {ApiMessages.ForDisplay(Brands.ErrorMessage)}", Severity.Error);
					return;
				}
				// The name is trimmed before the check, so " Acme " clashes with an existing
				// "acme", but the brand's own id never counts as a clash.
				_Brand.Name = _Brand.Name.Trim();
				if ((Brands.Data ?? Array.Empty<Brand>()).Any(B => B.BrandId != _Brand.BrandId && string.Equals(B.Name?.Trim(), _Brand.Name, StringComparison.CurrentCultureIgnoreCase)))
				{
					// The error is shown and the dialog stays open so the name can be fixed.
					_NameError = L[nameof(ProductsText.BrandExists), _Brand.Name].Value;
					return;
				}
				ApiResult<Brand> Result;
				bool? RetryResult;
				// After a failed save, Yes tries again and No cancels the dialog. Closing the
				// prompt without answering gives null, which leaves the loop with the dialog still
				// open.
				do
				{
					Result = await BrandApiService.SaveBrandApiAsync(_Brand);
					if (Result == null)
						break;
					if (Result.IsSuccess)
						break;
					RetryResult = await DialogService.ShowMessageBoxAsync(L[nameof(ProductsText.SaveError)], L[nameof(ProductsText.RetrySave), ApiMessages.ForDisplay(Result.ErrorMessage) ?? string.Empty], L[nameof(ProductsText.Yes)], L[nameof(ProductsText.No)]);
					if (RetryResult == false)
						MudDialog.Cancel();
				}
				while (RetryResult == true);
				// Any failure ends here without closing the dialog, because a No answer has
				// already cancelled it.
				if (Result == null || !Result.IsSuccess)
					return;
				Changes.Mark(ETransferConfigDataFlag.NamingInformation);
				MudDialog.Close(DialogResult.Ok(true));
			}
			finally { _Saving = false; }
		}

		private async Task Delete()
		{
			if (await DialogService.ShowMessageBoxAsync(L[nameof(ProductsText.Confirm)], L[nameof(ProductsText.DeleteBrandConfirm), Brand.Name], L[nameof(ProductsText.Yes)], L[nameof(ProductsText.No)]) != true)
				return;
			_Saving = true;
			// The delete uses the id of the Brand parameter, not the edited copy.
			ApiResult<bool> Result = await BrandApiService.DeleteBrandApiAsync(Brand.BrandId);
			_Saving = false;
			if (!Result.IsSuccess)
			{
				Snackbar.Add(L[nameof(ProductsText.BrandDeleteFailed), ApiMessages.ForDisplay(Result.ErrorMessage) ?? string.Empty], Severity.Error);
				return;
			}
			Changes.Mark(ETransferConfigDataFlag.NamingInformation);
			Snackbar.Add(L[nameof(ProductsText.BrandDeleted), Brand.Name], Severity.Success);
			MudDialog.Close(DialogResult.Ok(true));
		}
	}
}
