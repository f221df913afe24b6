/*
 * Edits one user in a MudBlazor dialog, covering roles, application rights and weekly service
 * schedules. Initialization makes sure Options and UserRoles are not null and copies the planning
 * entries into a working list. It then loads, in parallel, the product pages for every keyboard
 * type, the product page options and the keyboard names. Saving needs at least one role, writes
 * the working planning back onto the user, calls the user API and, on success, records the change
 * and closes the dialog with an Ok result, which OpenAsync reports as true.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice.Administration.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Keyboards;
using Brimera.Objects;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;
using Newtonsoft.Json;

namespace Brimera.CarreWebComponents.BackOffice.Administration.Users;

/// <summary>Dialog d'édition d'un utilisateur : identité, rôle unique (catalogue tenant-aware), badges applications et services/horaires.</summary>
public partial class UserFormDialog
	: ComponentBase
{
	#region Parameters && Cascading values

	/// <summary>
	/// Closing through this instance with DialogResult.Ok(true) is what makes OpenAsync return
	/// true.
	/// </summary>
	[CascadingParameter] private IMudDialogInstance MudDialog { get; set; }

	[Parameter, EditorRequired] public User User { get; set; }

	/// <summary>Catalogue des rôles disponibles (fourni par la liste).</summary>
	[Parameter] public IReadOnlyList<Role> Roles { get; set; } = Array.Empty<Role>();

	/// <summary>Dialog d'ajout.</summary>
	[Parameter] public bool IsNew { get; set; }

	/// <summary>Le tenant est configuré en sécurité par rôles : sélecteur libre et pas de badges d'applications.</summary>
	[Parameter] public bool UseRoleSecurity { get; set; }

	private const int MaxServices = 4;

	private List<PlanningEntry> _Planning = new();
	private List<EProductPageType> _Keyboards = new();
	private KeyboardNameConfig _KeyboardNames = new();
	private ProductPageOptions? _PageOptions;
	private bool _KeyboardsLoaded;
	private bool _Saving;

	private static readonly int[] S_PendingCounts = { 0, 1, 2, 3, 4, 10, 50, 100 };

	/// <summary>
	/// Each entry pairs a localization key with the EUserApplication value that its switch toggles.
	/// </summary>
	private static readonly (string LocKey, EUserApplication Bit)[] S_Apps =
	{
		("UserAppSales", EUserApplication.Sales),
		("UserAppEndOfService", EUserApplication.EoS),
		("UserAppProducts", EUserApplication.ManageProducts),
		("UserAppUsers", EUserApplication.ManageUsers),
		("UserAppBusiness", EUserApplication.BusinessParameters),
		("UserAppTechAdmin", EUserApplication.TechAdmin),
		("UserAppLog", EUserApplication.LogConsult),
		("UserAppStock", EUserApplication.ManageStock)
	};

	/// <summary>
	/// Pairs for the utility rights, in the same key and value form as S_Apps.
	/// </summary>
	private static readonly (string LocKey, EUserApplication Bit)[] S_Utils =
	{
		("UserUtilCashDrawer", EUserApplication.CashDrawer),
		("UserUtilQuit", EUserApplication.Quit),
		("UserUtilCashCounter", EUserApplication.CashCounter),
		("UserUtilCalc", EUserApplication.Calculator)
	};

	/// <summary>
	/// Getter and setter pair so that the seven day properties of an entry can be bound in one
	/// loop.
	/// </summary>
	private sealed record DayFlag(Func<bool> Get, Action<bool> Set);

	/// <summary>Rôles sélectionnables : Admin, Manager et User en mode classique, le catalogue actif en mode rôles (+ rôle déjà attribué).</summary>
	private IEnumerable<Role> SelectableRoles => UseRoleSecurity
		? Roles.Where(r => r.IsActive || (User.UserRoles?.Contains(r.RoleId) ?? false))
		: Roles.Where(r => r.RoleId is Role.Admin or Role.Manager or Role.User);

	/// <summary>
	/// Creates fresh closures over e on every call, with Day1 as Monday through Day7 as Sunday.
	/// </summary>
	private IEnumerable<(DayFlag Flag, string Label)> Days(PlanningEntry e)
	{
		yield return (new DayFlag(() => e.Day1, v => e.Day1 = v), L["Monday"]);
		yield return (new DayFlag(() => e.Day2, v => e.Day2 = v), L["Tuesday"]);
		yield return (new DayFlag(() => e.Day3, v => e.Day3 = v), L["Wednesday"]);
		yield return (new DayFlag(() => e.Day4, v => e.Day4 = v), L["Thursday"]);
		yield return (new DayFlag(() => e.Day5, v => e.Day5 = v), L["Friday"]);
		yield return (new DayFlag(() => e.Day6, v => e.Day6 = v), L["Saturday"]);
		yield return (new DayFlag(() => e.Day7, v => e.Day7 = v), L["Sunday"]);
	}

	#endregion

	#region Ctor && injections

	[Inject] private IServiceProvider Services { get; set; } = default!;
	[Inject] private ISnackbar Snackbar { get; set; } = default!;
	[Inject] private IDialogService DialogService { get; set; } = default!;
	[Inject] private BackOfficeChanges Changes { get; set; } = default!;
	[Inject] private SystemConfigurationStateApiService ConfigApi { get; set; } = default!;
	[Inject] private ProductPageApiService ProductPageApiService { get; set; } = default!;
	[Inject] private UserApiService UserApiService { get; set; } = default!;
	[Inject] private IStringLocalizer<AdministrationText> L { get; set; } = default!;
	[Inject] private EstablishmentCurrency Currency { get; set; } = default!;

	#endregion

	#region Methods

	protected override async Task OnInitializedAsync()
	{
		// Later code reads these without null checks, for example SaveAsync reads UserRoles.Count.
		User.Options ??= new();
		User.UserRoles ??= new();
		// ToList makes a separate list, so adding or removing services does not touch
		// User.UserPlanning until ApplyPlanning runs.
		_Planning = User.UserPlanning.PlanningEntries.ToList();

		ApiResult<ProductPage[]>[] pages = await Task.WhenAll(KeyboardBoard.S_KeyboardTypes
			.Select(type => ProductPageApiService.GetProductPagesApiAsync(new ProductPageFilter
			{
				ProductPageTypeValue = (int)type
			})));
		// Task.WhenAll keeps input order, so pages[index] matches the keyboard type at the same
		// index. For example, with types A, B and C, if B fails or returns no pages, _Keyboards
		// becomes A and C.
		_Keyboards = KeyboardBoard.S_KeyboardTypes
			.Where((_, index) => pages[index] is { IsSuccess: true, Data: { Length: > 0 } })
			.ToList();

		ApiResult<SystemConfigurationState> pageConfig =
			await ConfigApi.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.ProductPage.Code);
		// If the configuration has no data, _PageOptions stays null.
		if (pageConfig.Data is not null)
			_PageOptions = new ProductPageConfigurationStateManager(pageConfig.Data).ProductPageOptions;

		_KeyboardNames = (await KeyboardNames.GetKeyboardNameManagerAsync(ConfigApi)).Config;
		// Set only after all of the lookups above have finished.
		_KeyboardsLoaded = true;
	}

	/// <summary>Ouvre le dialog ; retourne true si l'utilisateur a été enregistré.</summary>
	public static async Task<bool> OpenAsync(IDialogService dialogService, User user, IReadOnlyList<Role> roles, bool isNew, bool useRoleSecurity)
	{
		DialogParameters<UserFormDialog> parameters = new()
		{
			{ x => x.User, user },
			{ x => x.Roles, roles },
			{ x => x.IsNew, isNew },
			{ x => x.UseRoleSecurity, useRoleSecurity }
		};
		// BackdropClick false stops a click outside the dialog from closing it.
		DialogOptions options = new() { MaxWidth = MaxWidth.Medium, FullWidth = true, BackdropClick = false };
		IDialogReference dialog = await dialogService.ShowAsync<UserFormDialog>(user.Login, parameters, options);
		DialogResult? result = await dialog.Result;
		// Returns false when the dialog is canceled and when the result is null.
		return result is { Canceled: false };
	}

	private void AddService() => _Planning.Add(new PlanningEntry { Name = L["DefaultService"] });

	private async Task RemoveServiceAsync(PlanningEntry service)
	{
		// The message box returns true only for the Delete button, and null or false for other
		// answers, so only an explicit confirmation removes the entry.
		bool? confirmed = await DialogService.ShowMessageBoxAsync(
			L["DeleteService"], L["DeleteServiceConfirm", service.Name], L["Delete"], null, L["Cancel"]);
		if (confirmed == true)
			_Planning.Remove(service);
	}

	/// <summary>
	/// Serializes the working list with ToString and stamps it with the current time.
	/// </summary>
	private void ApplyPlanning(User user) => user.PlanningValue = new UserPlanning { PlanningEntries = _Planning, ModifiedDate = DateTime.Now }.ToString();

	private async Task SaveAsync()
	{
		// A user without a role is never saved, and the dialog stays open.
		if (User.UserRoles.Count == 0)
		{
			Snackbar.Add(L["RoleRequired"], Severity.Warning);
			return;
		}

		// The planning must be written before the API call, or the schedule edits would not be
		// sent.
		ApplyPlanning(User);
		User.ModifiedDate = DateTime.Now;
		if (await SaveUserAsync(User))
			MudDialog.Close(DialogResult.Ok(true));
	}

	private async Task<bool> SaveUserAsync(User user)
	{
		Services.ObservePermission(UserPermission.Admin, true, "UserForm.Save");
		// True only while the API call is pending.
		_Saving = true;
		ApiResult<User> result = await UserApiService.SaveUserApiAsync(user);
		_Saving = false;
		if (!result.IsSuccess)
		{
			Snackbar.Add($"{L["Error"]} : {result.ErrorMessage}", Severity.Error);
			return false;
		}

		// The change is recorded only after a successful save, and it is marked with the User
		// flag.
		Changes.Mark(ETransferConfigDataFlag.User);
		return true;
	}

	#endregion
}
