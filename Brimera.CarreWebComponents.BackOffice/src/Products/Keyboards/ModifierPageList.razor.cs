/*
 * Lists the product pages whose type is IdPOSKeyboard and lets the user open one or create one.
 * OnInitializedAsync runs LoadAsync, which sets _Pages on success or _LoadError on failure, and
 * lowers _Loading in both cases. AddAsync asks for a name, saves a new page of that type, flags
 * the change with BackOfficeChanges, and then opens the new group's page.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Keyboards;

/// <summary>
/// The modifier-group list : a modifier group is a ProductPage whose Type is
/// IdPOSKeyboard = 26, and each one is opened from here on its own page.
/// </summary>
[Authorize]
[Route("/products/modifiers")]
public partial class ModifierPageList : ComponentBase
{
	private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";

	private const string AddIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13h-6v6h-2v-6H5v-2h6V5h2v6h6v2z\"/>";

	private const string RetryIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";

	private const string EmptyIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M3 17v2h6v-2H3zM3 5v2h10V5H3zm10 16v-2h8v-2h-8v-2h-2v6h2zM7 9v2H3v2h4v2h2V9H7zm14 4v-2H11v2h10zm-6-4h2V7h4V5h-4V3h-2v6z\"/>";

	[Inject]
	private ISnackbar Snackbar { get; set; } = default!;

	[Inject]
	private IDialogService DialogService { get; set; } = default!;

	[Inject]
	private NavigationOrchestratorService Navigation { get; set; } = default!;

	[Inject]
	private NavigationManager NavigationManager { get; set; } = default!;

	[Inject]
	private BackOfficeChanges Changes { get; set; } = default!;

	[Inject]
	private ProductPageApiService ProductPageApiService { get; set; } = default!;

	[Inject]
	private IStringLocalizer<Resources.ProductsText> L { get; set; } = default!;

	[Inject]
	private EstablishmentCurrency Currency { get; set; } = default!;

	/// <summary>
	/// Replaced in full on each successful load; a failed load leaves the previous list as it was.
	/// </summary>
	private List<ProductPage> _Pages = new List<ProductPage>();

	private bool _Loading = true;

	private string? _LoadError;

	protected override Task OnInitializedAsync() => LoadAsync();

	private async Task LoadAsync()
	{
		// Reset at the start so a repeated call does not show a stale error alongside the spinner.
		_Loading = true;
		_LoadError = null;

		// The modifier groups are exactly the pages of keyboard type.
		var lResult = await ProductPageApiService.GetProductPagesApiAsync(new ProductPageFilter
		{
			ProductPageTypeValue = (int)EProductPageType.IdPOSKeyboard,
		});

		if (lResult.IsSuccess)
		{
			// A null Data yields an empty list, so the page shows no groups rather than failing.
			_Pages = [.. (lResult.Data ?? [])];
		}
		else
		{
			_LoadError = Components.ApiMessages.ForDisplay(lResult.ErrorMessage);
		}

		// Runs after either branch, so the loading state always ends.
		_Loading = false;
	}

	private void Open(ProductPage page)
	{
		if (page != null)
		{
			// Relative path, so NavigationManager resolves it against the app's base URI.
			NavigationManager.NavigateTo($"products/modifiers/{page.ProductPageId}");
		}
	}

	private async Task AddAsync()
	{
		string? name = await Products.Dialogs.TextPromptDialog.AskAsync(
			DialogService, L["AddModifierGroup"], L["EnterModifierGroupName"], "Option");

		// A null name ends the add with nothing saved.
		if (name == null)
		{
			return;
		}

		// The id is made here, so Open can navigate using it without reading anything back from
		// the save result.
		var page = new ProductPage
		{
			ProductPageId = Guid.NewGuid(),
			Name = name,
			PageType = EProductPageType.IdPOSKeyboard,
			xModifiedDate = DateTime.Now,
		};

		var lResult = await ProductPageApiService.SaveProductPageApiAsync(page);

		if (!lResult.IsSuccess)
		{
			Snackbar.Add($"{L["Error"]} : {Components.ApiMessages.ForDisplay(lResult.ErrorMessage)}", Severity.Error);
			return;
		}

		// Reached only after a successful save.
		Changes.Mark(ETransferConfigDataFlag.DisplayName);

		Open(page);
	}
}
