/*
 * Shows a modal dialog for editing one tax's code, name and rate. OnInitialized copies the Tax
 * into private fields, the form edits only those fields, and SaveAsync writes them back to the Tax
 * and calls the API. The rate is held as a 0–1 value on the Tax and as a percentage in the form.
 * SaveAsync checks the code against every tax from the API, saves, and on failure restores the
 * Tax's earlier values. OpenAsync is the static entry point: it shows the dialog and returns true
 * only when a save succeeded.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice.Administration.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.Objects;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Administration.Taxes
{
	[Authorize]
	public class TaxFormDialog : ComponentBase
	{
		[CascadingParameter]
		private IMudDialogInstance MudDialog { get; set; } = null!;

		[Parameter, EditorRequired]
		public Tax Item { get; set; } = null!;

		[Parameter]
		public string Title { get; set; } = string.Empty;

		// Valeurs éditées
		private string _Code = string.Empty;
		/// <summary>
		/// The edits stay apart from Item until SaveAsync, so Cancel leaves the Tax unchanged.
		/// </summary>
		private string _Name = string.Empty;
		private decimal _Percent;
		/// <summary>
		/// Feeds the Busy flag of the action buttons; ComponentBase re-renders when an event
		/// handler first awaits, so it shows while each API call runs.
		/// </summary>
		private bool _Saving;

		#region Injections

		[Inject] private IServiceProvider Services { get; set; }
		[Inject] private ISnackbar Snackbar { get; set; }
		[Inject] private BackOfficeChanges Changes { get; set; }
		[Inject] private TaxApiService TaxApiService { get; set; }
		[Inject] private IStringLocalizer<AdministrationText> L { get; set; }
		[Inject] private EstablishmentCurrency Currency { get; set; }

		#endregion

		#region Cycle de vie

		protected override void OnInitialized()
		{
			_Code = Item.Code;
			_Name = Item.Name;
			// For example, a Value of 0.2 becomes 20.0000.
			_Percent = Math.Round((decimal)Item.Value * 100m, 4); // valeur métier 0–1 → pourcentage affiché
		}

		#endregion

		#region Rendu

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			// The sequence numbers are fixed literals, one per call site, so the renderer's diff
			// can match frames; a new call needs its own unused number.
			builder.OpenComponent<MudBlazor.MudDialog>(0);
			builder.AddComponentParameter(1, "Class", "dlg-compact");
			builder.AddAttribute(2, "TitleContent", (RenderFragment)(title =>
			{
				title.OpenComponent<MudText>(3);
				title.AddComponentParameter(4, "Typo", Typo.h6);
				title.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(6, Title)));
				title.CloseComponent();
			}));
			builder.AddAttribute(7, "DialogContent", (RenderFragment)(content =>
			{
				content.OpenComponent<MudStack>(8);
				content.AddComponentParameter(9, "Spacing", 2);
				content.AddAttribute(10, "ChildContent", (RenderFragment)(fields =>
				{
					// This uses the stored Item.Name, not the edited _Name, so the read-only state
					// does not change while the user types.
					bool fixedTax = Tax.IsFixedTax(Item.Name);

					fields.OpenComponent<MudTextField<string>>(11);
					fields.AddComponentParameter(12, "Label", L["TaxCode"].Value);
					fields.AddComponentParameter(13, "Variant", Variant.Outlined);
					fields.AddComponentParameter(14, "Margin", Margin.Dense);
					fields.AddComponentParameter(15, "Value", _Code);
					fields.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Code = value));
					fields.CloseComponent();

					fields.OpenComponent<MudTextField<string>>(18);
					fields.AddComponentParameter(19, "Label", L["TaxName"].Value);
					fields.AddComponentParameter(20, "ReadOnly", fixedTax);
					fields.AddComponentParameter(21, "HelperText", fixedTax ? L["FixedTax"].Value : null);
					fields.AddComponentParameter(22, "Variant", Variant.Outlined);
					fields.AddComponentParameter(23, "Margin", Margin.Dense);
					fields.AddComponentParameter(24, "Value", _Name);
					fields.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Name = value));
					fields.CloseComponent();

					fields.OpenComponent<NumberField<decimal>>(27);
					fields.AddComponentParameter(28, "Label", L["TaxRatePercent"].Value);
					fields.AddComponentParameter(29, "InvalidText", L["InvalidRate"].Value);
					// The field shows at most two decimals, while _Percent may hold four from
					// OnInitialized. Min and Max of 0–100 correspond to a stored value of 0–1.
					fields.AddComponentParameter(30, "Format", "0.##");
					fields.AddComponentParameter(31, "Min", (decimal?)0m);
					fields.AddComponentParameter(32, "Max", (decimal?)100m);
					fields.AddComponentParameter(33, "Variant", Variant.Outlined);
					fields.AddComponentParameter(34, "Margin", Margin.Dense);
					fields.AddComponentParameter(35, "Value", _Percent);
					fields.AddComponentParameter(36, "ValueChanged", EventCallback.Factory.Create<decimal>(this, value => _Percent = value));
					fields.CloseComponent();
				}));
				content.CloseComponent();
			}));
			builder.AddAttribute(37, "DialogActions", (RenderFragment)(actions =>
			{
				actions.OpenComponent<EditDialogActions>(38);
				// Save is always enabled; the required-field and duplicate-code checks run in
				// SaveAsync and report through the snackbar.
				actions.AddComponentParameter(39, "CanSave", true);
				actions.AddComponentParameter(40, "Busy", _Saving);
				actions.AddComponentParameter(41, "OnSave", EventCallback.Factory.Create(this, SaveAsync));
				actions.AddComponentParameter(42, "OnCancel", EventCallback.Factory.Create(this, () => MudDialog.Cancel()));
				actions.AddComponentParameter(43, "SaveLabel", L["Save"].Value);
				actions.AddComponentParameter(44, "CancelLabel", L["Cancel"].Value);
				actions.CloseComponent();
			}));
			builder.CloseComponent();
		}

		#endregion

		#region Sauvegarde

		private async Task SaveAsync()
		{
			// A code or name made only of whitespace counts as missing.
			if (string.IsNullOrWhiteSpace(_Code) || string.IsNullOrWhiteSpace(_Name))
			{
				Snackbar.Add(L["TaxCodeNameRequired"], Severity.Warning);
				return;
			}

			// Le code est unique, y compris parmi les taxes désactivées
			_Saving = true;
			// The full list is fetched for each save, so the check also sees taxes added since the
			// dialog opened.
			ApiResult<Tax[]> existing = await TaxApiService.GetTaxesApiAsync();
			_Saving = false;

			if (!existing.IsSuccess)
			{
				Snackbar.Add($"{L["Error"]} : {existing.ErrorMessage}", Severity.Error);
				return;
			}

			// A null Data counts as an empty list. The tax being edited is skipped by TaxId. Both
			// codes are trimmed and compared case-insensitively, so a stored " tva20" blocks a
			// typed "TVA20 ". A tax with a null code never matches.
			if ((existing.Data ?? []).Any(t => t.TaxId != Item.TaxId && string.Equals(t.Code?.Trim(), _Code.Trim(), StringComparison.CurrentCultureIgnoreCase)))
			{
				Snackbar.Add(L["TaxCodeExists", _Code.Trim()], Severity.Warning);
				return;
			}

			(string OldCode, string OldName, double OldValue, DateTime OldModified) original = (Item.Code, Item.Name, Item.Value, Item.xModifiedDate);
			Item.Code = _Code.Trim();
			Item.Name = _Name.Trim();
			// For example, 5.5 percent is stored as 0.055.
			Item.Value = (double)(_Percent / 100m);
			Item.xModifiedDate = DateTime.Now;

			_Saving = true;
			this.Services.ObservePermission(UserPermission.TaxOptions, true, "Tax.Save");
			ApiResult<Tax> result = await TaxApiService.SaveTaxApiAsync(Item);
			_Saving = false;
			if (!result.IsSuccess)
			{
				Item.Code = original.OldCode; Item.Name = original.OldName; Item.Value = original.OldValue; Item.xModifiedDate = original.OldModified;
				Snackbar.Add($"{L["Error"]} : {result.ErrorMessage}", Severity.Error);
				return;
			}

			Changes.Mark(ETransferConfigDataFlag.OptionsDataChanged);
			// OpenAsync turns this non-cancelled result into true.
			MudDialog.Close(DialogResult.Ok(true));
		}

		#endregion

		#region Ouverture

		/// <summary>Ouvre la boîte de dialogue d'un taux. Renvoie true si le taux a été enregistré.</summary>
		public static async Task<bool> OpenAsync(IDialogService dialogService, Tax tax, string title)
		{
			DialogParameters<TaxFormDialog> parameters = new DialogParameters<TaxFormDialog>
			{
				{ x => x.Item, tax },
				{ x => x.Title, title }
			};
			// With backdrop clicks disabled, the dialog closes only through Save or Cancel.
			DialogOptions options = new DialogOptions { MaxWidth = MaxWidth.ExtraSmall, FullWidth = true, BackdropClick = false };
			IDialogReference? dialog = await dialogService.ShowAsync<TaxFormDialog>(title, parameters, options);
			DialogResult? result = await dialog.Result;
			// A null result and a cancelled result both give false.
			return result is not null && !result.Canceled;
		}

		#endregion
	}
}
