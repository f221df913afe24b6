/*
 * A Blazor dialog that edits a deep copy of a product category and then saves or deletes it
 * through API services. OnInitialized stores the incoming category as serialized text and builds
 * the working copy from that same text, and HasChanges compares against it. The header's back
 * action runs SaveAndClose and its delete action runs Delete. Both set _Saving, which the header
 * receives as Busy. The dialog closes with Ok(true) after a successful save or delete, and with
 * Ok(false) when nothing was edited.
 */
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Categories;

/// <summary>Create or edit a product category. Returns <c>true</c> when saved or deleted.</summary>
[Authorize]
public class CategoryFormDialog : ComponentBase
{
	[CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;
	[Inject] private ISnackbar Snackbar { get; set; } = null!;
	[Inject] private IDialogService DialogService { get; set; } = null!;
	[Inject] private BackOfficeChanges Changes { get; set; } = null!;
	[Inject] private ProductApiService ProductApiService { get; set; } = null!;
	[Inject] private ProductCategoryApiService CategoryApiService { get; set; } = null!;
	[Inject] private IStringLocalizer<ProductsText> L { get; set; } = null!;
	[Inject] private Brimera.ApplicationObjects.EstablishmentCurrency Currency { get; set; } = null!;

	[Parameter, EditorRequired] public ProductCategory Category { get; set; } = null!;

	/// <summary>
	/// Working copy bound to the form fields. Only this object is sent on save, so the Category
	/// parameter passed in by the caller is never modified.
	/// </summary>
	private ProductCategory _Category = new ProductCategory();
	private string? _NameError;
	private bool _Saving;
	/// <summary>
	/// Serialized snapshot of the Category parameter, taken once, which is the baseline for
	/// HasChanges.
	/// </summary>
	private string _Original = string.Empty;
	private string _Title = string.Empty;

	private bool NameMissing => string.IsNullOrWhiteSpace(_Category.Name);
	/// <summary>
	/// Compares serialized text, so any property difference counts as a change, including one that
	/// is only a trailing space typed in the name.
	/// </summary>
	private bool HasChanges => ObjectHelper.SerializeObject(_Category) != _Original;

	protected override void OnInitialized()
	{
		// Deserializing the snapshot gives an independent copy. Because the copy and the snapshot
		// come from the same text, HasChanges starts out false.
		_Original = ObjectHelper.SerializeObject(Category);
		_Category = ObjectHelper.DeserializeObject<ProductCategory>(_Original)!;
		// The title uses the original name and does not follow edits to the name field.
		_Title = L["CategoryTitle", Category.Name];
	}

	private async Task SaveAndClose()
	{
		// Returns without closing; the name field already shows its required error.
		if (NameMissing)
			return;

		if (!HasChanges)
		{
			// Nothing was edited, so the dialog closes with false and no API call is made.
			MudDialog.Close(DialogResult.Ok(false));
			return;
		}

		_Saving = true;
		try
		{
			// All categories are fetched to check for duplicate names. If the fetch fails, a
			// snackbar is shown and the dialog stays open.
			var categories = await CategoryApiService.GetProductCategoriesApiAsync();
			if (!categories.IsSuccess)
			{
				Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(categories.ErrorMessage)}", Severity.Error);
				return;
			}

			// Trimming happens after the HasChanges check, so an edit that only adds spaces still
			// reaches the save call.
			_Category.Name = _Category.Name.Trim();
			_Category.AccountingAccountGroupCode = CategoryAccount.Clean(_Category.AccountingAccountGroupCode);

			// Excludes the category itself by id and compares trimmed names case-insensitively in
			// the current culture. For example, an existing " Drinks" blocks a save of "drinks".
			var exists = (categories.Data ?? Array.Empty<ProductCategory>()).Any(c =>
				c.ProductCategoryId != _Category.ProductCategoryId
				&& string.Equals(c.Name?.Trim(), _Category.Name, StringComparison.CurrentCultureIgnoreCase));
			if (exists)
			{
				// The duplicate message is shown on the name field, and the dialog stays open.
				_NameError = L["CategoryExists", _Category.Name];
				return;
			}

			ApiResult<ProductCategory> result;
			// Retry loop: each failed save asks the user. Yes saves again, No cancels the dialog,
			// and dismissing the box (a null answer) returns with the dialog still open. A null
			// result exits the loop and is handled like a success.
			do
			{
				result = await CategoryApiService.SaveProductCategoryApiAsync(_Category);
				if (result == null || result.IsSuccess)
					break;

				var retry = await DialogService.ShowMessageBoxAsync(
					L["SaveError"],
					L["RetrySave", ApiMessages.ForDisplay(result.ErrorMessage) ?? string.Empty],
					yesText: L["Yes"], noText: L["No"]);
				// Cancelling closes the dialog, and the following check then returns, since false
				// is not true.
				if (retry == false)
					MudDialog.Cancel();
				if (retry != true)
					return;
			}
			while (true);

			// Records that product configuration changed before the dialog closes.
			Changes.Mark(ETransferConfigDataFlag.Products);
			MudDialog.Close(DialogResult.Ok(true));
		}
		finally { _Saving = false; }
	}

	private async Task Delete()
	{
		// A category flagged IsNone cannot be deleted; an information box explains why.
		if (Category.IsNone)
		{
			await DialogService.ShowMessageBoxAsync(L["Information"], L["CannotDeleteCategory"], "OK");
			return;
		}

		// Anything other than an explicit Valid answer, including Cancel or dismissing the box,
		// aborts the delete.
		if (await DialogService.ShowMessageBoxAsync(L["Confirm"], L["DeleteCategoryConfirm", Category.Name],
			    yesText: L["Valid"], cancelText: L["Cancel"]) != true)
			return;

		_Saving = true;
		try
		{
			// Loads product lines with a default filter so the category can be checked for use
			// before deleting it.
			var lines = await ProductApiService.GetProductLinesApiAsync(new ProductFilters());
			if (!lines.IsSuccess)
			{
				Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(lines.ErrorMessage)}", Severity.Error);
				return;
			}

			// Usage is detected by an ordinal, case-sensitive name comparison against the original
			// category name, not by id.
			if ((lines.Data?.ProductLines ?? Array.Empty<ProductLine>()).Any(p => p.ProductCategoryName == Category.Name))
			{
				await DialogService.ShowMessageBoxAsync(L["Error"], L["CategoryHasProducts"], "OK");
				return;
			}

			// Deletes by the id of the original parameter, not the edited copy.
			var result = await CategoryApiService.DeleteProductCategoryApiAsync(Category.ProductCategoryId);
			if (!result.IsSuccess)
			{
				await DialogService.ShowMessageBoxAsync(L["Error"], ApiMessages.ForDisplay(result.ErrorMessage) ?? string.Empty, "OK");
				return;
			}

			Changes.Mark(ETransferConfigDataFlag.Products);
			Snackbar.Add(L["Deleted", Category.Name], Severity.Success);
			MudDialog.Close(DialogResult.Ok(true));
		}
		finally { _Saving = false; }
	}

	/// <summary>
	/// The render tree is built by hand. Sequence numbers are fixed per source position, which the
	/// renderer relies on when diffing.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<MudDialog>(0);
		builder.AddComponentParameter(1, "ContentClass", "pa-0");
		builder.AddAttribute(2, "DialogContent", (RenderFragment)BuildDialogContent);
		builder.CloseComponent();
	}

	private void BuildDialogContent(RenderTreeBuilder content)
	{
		content.OpenComponent<FormDialogHeader>(3);
		content.AddComponentParameter(4, "Busy", _Saving);
		content.AddComponentParameter(5, "Overline", L["Modify"].Value);
		content.AddComponentParameter(6, "Title", _Title);
		// Back saves rather than discarding, so leaving the dialog always goes through
		// SaveAndClose.
		content.AddComponentParameter(7, "OnBack", EventCallback.Factory.Create(this, SaveAndClose));
		content.AddComponentParameter(8, "OnDelete", EventCallback.Factory.Create(this, Delete));
		content.AddComponentParameter(9, "BackLabel", L["Back"].Value);
		content.AddComponentParameter(10, "DeleteLabel", L["Delete"].Value);
		content.CloseComponent();

		content.OpenElement(11, "div");
		content.AddAttribute(12, "class", "pa-4");

		content.OpenComponent<MudTextField<string>>(13);
		content.AddComponentParameter(14, "Label", L["Code"].Value);
		content.AddComponentParameter(15, "HelperText", L["CategoryCodeHelp"].Value);
		content.AddComponentParameter(16, "Variant", Variant.Outlined);
		content.AddComponentParameter(17, "Margin", Margin.Dense);
		content.AddComponentParameter(18, "Class", "mb-2");
		content.AddComponentParameter(19, "Value", _Category.Code);
		content.AddComponentParameter(20, "ValueChanged",
			EventCallback.Factory.Create<string>(this, value => _Category.Code = value));
		content.CloseComponent();

		content.OpenComponent<MudTextField<string>>(21);
		content.AddComponentParameter(22, "Label", L["Name"].Value);
		content.AddComponentParameter(23, "Required", true);
		content.AddComponentParameter(24, "RequiredError", L["RequiredField"].Value);
		content.AddComponentParameter(25, "Immediate", true);
		content.AddComponentParameter(26, "AutoFocus", true);
		// The field shows an error when the name is blank or when the duplicate check failed. The
		// blank-name message takes priority in ErrorText.
		content.AddComponentParameter(27, "Error", NameMissing || _NameError != null);
		content.AddComponentParameter(28, "ErrorText", NameMissing ? L["NameRequired"].Value : _NameError);
		content.AddComponentParameter(29, "Variant", Variant.Outlined);
		content.AddComponentParameter(30, "Margin", Margin.Dense);
		content.AddComponentParameter(31, "Class", "mb-2");
		content.AddComponentParameter(32, "Value", _Category.Name);
		content.AddComponentParameter(33, "ValueChanged",
			EventCallback.Factory.Create<string>(this, value =>
			{
				_Category.Name = value;
				// Any edit clears the duplicate message, so it only reappears after the next save
				// attempt.
				_NameError = null;
			}));
		content.CloseComponent();

		content.OpenComponent<MudTextField<string>>(34);
		content.AddComponentParameter(35, "Label", L["AccountNumber"].Value);
		content.AddComponentParameter(36, "HelperText", L["CategoryAccountHelp"].Value);
		content.AddComponentParameter(37, "Variant", Variant.Outlined);
		content.AddComponentParameter(38, "Margin", Margin.Dense);
		content.AddComponentParameter(39, "Class", "mb-2");
		content.AddComponentParameter(40, "Value", _Category.AccountingAccountGroupCode);
		content.AddComponentParameter(41, "ValueChanged",
			EventCallback.Factory.Create<string>(this, value => _Category.AccountingAccountGroupCode = value));
		content.CloseComponent();

		content.OpenComponent<MudTextField<string>>(42);
		content.AddComponentParameter(43, "Label", L["ReferentialName"].Value);
		content.AddComponentParameter(44, "Variant", Variant.Outlined);
		content.AddComponentParameter(45, "Margin", Margin.Dense);
		content.AddComponentParameter(46, "Value", _Category.ExternalRef);
		content.AddComponentParameter(47, "ValueChanged",
			EventCallback.Factory.Create<string>(this, value => _Category.ExternalRef = value));
		content.CloseComponent();

		content.OpenComponent<MudText>(48);
		content.AddComponentParameter(49, "Typo", Typo.caption);
		content.AddComponentParameter(50, "Class", "d-block mt-3");
		content.AddAttribute(51, "ChildContent", (RenderFragment)(text => text.AddContent(52, L["StockTracking"].Value)));
		content.CloseComponent();

		content.OpenComponent<MudText>(53);
		content.AddComponentParameter(54, "Typo", Typo.button);
		content.AddComponentParameter(55, "Class", "d-block mb-1");
		content.AddAttribute(56, "ChildContent", (RenderFragment)(text => text.AddContent(57, L["StockTrackingHelp"].Value)));
		content.CloseComponent();

		content.OpenComponent<MudToggleGroup<int>>(58);
		content.AddComponentParameter(59, "Value", _Category.StockTrackingMode);
		content.AddComponentParameter(60, "ValueChanged",
			EventCallback.Factory.Create<int>(this, v => _Category.StockTrackingMode = v));
		content.AddComponentParameter(61, "Color", Color.Primary);
		content.AddComponentParameter(62, "Size", Size.Small);
		content.AddAttribute(63, "ChildContent", (RenderFragment)(items =>
		{
			// Renders four toggle items with values 0 to 3, each labeled by the localized
			// StockMode key with that number. The sequence numbers repeat on each pass because
			// they mark the same source position.
			for (int i = 0; i <= 3; i++)
			{
				items.OpenComponent<MudToggleItem<int>>(64);
				items.AddComponentParameter(65, "Value", i);
				items.AddComponentParameter(66, "Text", L[$"StockMode{i}"].Value);
				items.CloseComponent();
			}
		}));
		content.CloseComponent();

		content.CloseElement();
	}
}
