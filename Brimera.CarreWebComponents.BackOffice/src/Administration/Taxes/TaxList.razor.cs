/*
 * Shows the back-office page that lists active taxes. On first load it asks an optional role
 * service whether the user is an admin, records the tax-options permission with that answer, and
 * loads the taxes. Rendering depends on the state that LoadAsync sets: a progress bar while
 * loading, an error panel with a retry button, or the tax cards with a count footer. Clicking a
 * card opens TaxFormDialog on that Tax and then reloads the list, whatever the dialog's result.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice;
using Brimera.CarreWebComponents.BackOffice.Administration.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.Objects;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Administration.Taxes
{
	/// <summary>Options &gt; TVA : liste modifiable des taux de TVA actifs.</summary>
	[Authorize]
	[Route("/administration/taxes")]
	public class TaxList : ComponentBase
	{
		private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";
		private const string RetryIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";
		private const string EmptyIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><g><path d=\"M7.5,4C5.57,4,4,5.57,4,7.5S5.57,11,7.5,11S11,9.43,11,7.5S9.43,4,7.5,4z M7.5,9C6.67,9,6,8.33,6,7.5S6.67,6,7.5,6 S9,6.67,9,7.5S8.33,9,7.5,9z M16.5,13c-1.93,0-3.5,1.57-3.5,3.5s1.57,3.5,3.5,3.5s3.5-1.57,3.5-3.5S18.43,13,16.5,13z M16.5,18 c-0.83,0-1.5-0.67-1.5-1.5s0.67-1.5,1.5-1.5s1.5,0.67,1.5,1.5S17.33,18,16.5,18z M5.41,20L4,18.59L18.59,4L20,5.41L5.41,20z\"/></g></g></g>";

		#region Injections

		[Inject] private IServiceProvider Services { get; set; }
		[Inject] private IDialogService DialogService { get; set; }
		[Inject] private Brimera.CarreWebComponents.Services.NavigationOrchestratorService Navigation { get; set; }
		[Inject] private TaxApiService TaxApiService { get; set; }
		[Inject] private IStringLocalizer<AdministrationText> L { get; set; }
		[Inject] private EstablishmentCurrency Currency { get; set; }

		#endregion

		#region Session

		private List<Tax> _Taxes = new List<Tax>();
		/// <summary>
		/// Starts true so that the first render, which happens at the first await in
		/// OnInitializedAsync, shows the progress bar.
		/// </summary>
		private bool _Loading = true;
		/// <summary>
		/// A non-null value selects the error view; LoadAsync clears it before each fetch.
		/// </summary>
		private string? _LoadError;

		#endregion

		#region Cycle de vie

		/// <summary>Relève le droit d'administration du back-office, puis charge les taux.</summary>
		protected override async Task OnInitializedAsync()
		{
			// The role service is optional here: if it is not registered, GetService gives null
			// and isAdmin is false.
			Shell.IBackOfficeRole? role = this.Services.GetService(typeof(Shell.IBackOfficeRole)) as Shell.IBackOfficeRole;
			bool isAdmin = role != null && await role.IsAdminAsync();
			this.Services.ObservePermission(UserPermission.TaxOptions, isAdmin, "Taxes.Options");
			await LoadAsync();
		}

		#endregion

		#region Rendu

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<PageTitle>(0);
			builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, L["TaxesTitle"].Value)));
			builder.CloseComponent();

			builder.OpenComponent<AppContent>(4);
			builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
			{
				content.OpenComponent<PageHeader>(6);
				content.AddComponentParameter(7, "Title", L["TaxesTitle"].Value);
				content.AddAttribute(8, "LeftSection", (RenderFragment)(left =>
				{
					left.OpenComponent<HeaderButton>(9);
					left.AddComponentParameter(10, "Icon", BackIcon);
					left.AddComponentParameter(11, "Label", L["Back"].Value);
					left.AddComponentParameter(12, "OnClick", EventCallback.Factory.Create(this, () => Shell.BackOfficeNavigation.BackAsync(Navigation)));
					left.CloseComponent();
				}));
				content.CloseComponent();

				// This return leaves only the AppContent body lambda, so ListStyles below is still
				// rendered in every state.
				if (_Loading)
				{
					content.OpenComponent<MudProgressLinear>(13);
					content.AddComponentParameter(14, "Color", Color.Primary);
					content.AddComponentParameter(15, "Indeterminate", true);
					content.CloseComponent();
					return;
				}

				if (_LoadError != null)
				{
					content.OpenComponent<MudStack>(16);
					content.AddComponentParameter(17, "AlignItems", (AlignItems?)AlignItems.Center);
					content.AddComponentParameter(18, "Spacing", 4);
					content.AddComponentParameter(19, "Class", "pa-8");
					content.AddAttribute(20, "ChildContent", (RenderFragment)(error =>
					{
						error.OpenComponent<MudText>(21);
						error.AddComponentParameter(22, "Typo", Typo.h6);
						error.AddComponentParameter(23, "Color", Color.Error);
						error.AddAttribute(24, "ChildContent", (RenderFragment)(text => text.AddContent(25, L["PosUnreachable"].Value)));
						error.CloseComponent();

						error.OpenComponent<MudText>(27);
						error.AddComponentParameter(28, "Typo", Typo.body1);
						error.AddAttribute(29, "ChildContent", (RenderFragment)(text => text.AddContent(30, _LoadError)));
						error.CloseComponent();

						error.OpenComponent<MudButton>(32);
						error.AddComponentParameter(33, "Variant", Variant.Filled);
						error.AddComponentParameter(34, "Color", Color.Primary);
						error.AddComponentParameter(35, "StartIcon", RetryIcon);
						// Retry runs LoadAsync again; _Loading becomes true, so the progress bar
						// replaces the error panel until the fetch ends.
						error.AddComponentParameter(36, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
						error.AddAttribute(37, "ChildContent", (RenderFragment)(text => text.AddContent(38, L["Retry"].Value)));
						error.CloseComponent();
					}));
					content.CloseComponent();
					return;
				}

				content.OpenElement(39, "div");
				content.AddAttribute(40, "class", "bo-list");
				// The empty message shares the list container, and the footer below still renders,
				// showing the "TaxCountMany" text with 0.
				if (_Taxes.Count == 0)
				{
					content.OpenComponent<ListEmpty>(41);
					content.AddComponentParameter(42, "Icon", EmptyIcon);
					content.AddComponentParameter(43, "Text", L["NoTax"].Value);
					content.CloseComponent();
				}
				foreach (Tax item in _Taxes)
				{
					Tax tax = item;
					content.OpenComponent<ListCard>(44);
					content.AddComponentParameter(45, "Title", tax.Name);
					content.AddComponentParameter(46, "Subtitle", tax.Code);
					// Value is the stored 0–1 rate, and "P2" multiplies it by 100. For example,
					// 0.055 shows as 5.50 with a percent sign placed according to the current
					// culture.
					content.AddComponentParameter(47, "Value", tax.Value.ToString("P2"));
					content.AddComponentParameter(48, "OnClick", EventCallback.Factory.Create(this, () => EditAsync(tax)));
					content.CloseComponent();
				}
				content.CloseElement();

				content.OpenElement(50, "div");
				content.AddAttribute(51, "class", "bo-footer");
				// Only a count of exactly 1 uses "TaxCountOne"; 0 and higher counts use
				// "TaxCountMany".
				content.AddContent(52, L[_Taxes.Count == 1 ? "TaxCountOne" : "TaxCountMany", _Taxes.Count].Value);
				content.CloseElement();
			}));
			builder.CloseComponent();

			builder.OpenComponent<ListStyles>(54);
			builder.CloseComponent();
		}

		#endregion

		#region Chargement / édition

		private async Task LoadAsync()
		{
			// If the previous load failed, the old _Taxes list is kept, but it is hidden while
			// _LoadError is set.
			_Loading = true;
			_LoadError = null;
			ApiResult<Tax[]> result = await TaxApiService.GetTaxesApiAsync();
			if (result.IsSuccess)
			{
				// La taxe vide et les taxes inactives ne sont pas affichées
				_Taxes = (result.Data ?? [])
					.Where(t => t.TaxId != Tax.EmptyTaxId && t.IsActive)
					.OrderBy(t => t.Value)
					.ThenBy(t => t.Name)
					.ToList();
			}
			else _LoadError = result.ErrorMessage;
			// This runs after both outcomes, so exactly one of the list view or the error view
			// follows.
			_Loading = false;
		}

		/// <summary>
		/// The dialog's bool result is ignored. The list is always fetched again, so the order
		/// reflects a changed rate, and a failed or cancelled edit shows the server's values.
		/// </summary>
		private async Task EditAsync(Tax tax)
		{
			await TaxFormDialog.OpenAsync(DialogService, tax, tax.Name);
			await LoadAsync();
		}

		#endregion
	}
}
