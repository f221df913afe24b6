/*
 * Shows the back-office role list to administrators and lets them pick which roles are active.
 * OnInitializedAsync first decides whether the user is an admin and loads roles only in that case.
 * LoadAsync fills _Roles and _Choices, and every later action reloads through it. The list and
 * card clicks lead to EditAsync, and the touch dialog's submit leads to SaveActiveAsync. The tree
 * is built by hand in BuildRenderTree and its helpers, and what they show depends on the _IsAdmin,
 * _LoadError, _Loading and _Choosing fields.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Administration.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Administration.Roles
{
    [Authorize]
    [Route("/administration/roles")]
    public class RoleList : ComponentBase
    {
        /// <summary>
        /// The provider is injected so that an optional IBackOfficeRole can be resolved with
        /// GetService; when it is absent, the user is treated as non-admin instead of injection
        /// failing.
        /// </summary>
        [Inject] private IServiceProvider Services { get; set; } = null!;
        [Inject] private ISnackbar Snackbar { get; set; } = null!;
        [Inject] private IDialogService DialogService { get; set; } = null!;
        [Inject] private NavigationOrchestratorService Navigation { get; set; } = null!;
        [Inject] private BackOfficeChanges Changes { get; set; } = null!;
        [Inject] private RoleApiService RoleApiService { get; set; } = null!;
        [Inject] private IStringLocalizer<AdministrationText> L { get; set; } = null!;
        [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

        /// <summary>
        /// Nombre maximal de rôles proposés dans le choix tactile.
        /// </summary>
        private const int ChoosableCount = 7;

        private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";
        private const string ChooseIcon = "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,7h-9v2h9V7z M22,15h-9v2h9V15z M5.54,11L2,7.46l1.41-1.41l2.12,2.12l4.24-4.24l1.41,1.41L5.54,11z M5.54,19L2,15.46 l1.41-1.41l2.12,2.12l4.24-4.24l1.41,1.41L5.54,19z\"/>";
        private const string RetryIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";
        private const string EmptyIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\" y=\"0\"/></g><g><g><rect height=\"1.5\" width=\"4\" x=\"14\" y=\"12\"/><rect height=\"1.5\" width=\"4\" x=\"14\" y=\"15\"/><path d=\"M20,7h-5V4c0-1.1-0.9-2-2-2h-2C9.9,2,9,2.9,9,4v3H4C2.9,7,2,7.9,2,9v11c0,1.1,0.9,2,2,2h16c1.1,0,2-0.9,2-2V9 C22,7.9,21.1,7,20,7z M11,7V4h2v3v2h-2V7z M20,20H4V9h5c0,1.1,0.9,2,2,2h2c1.1,0,2-0.9,2-2h5V20z\"/><circle cx=\"9\" cy=\"13.5\" r=\"1.5\"/><path d=\"M11.08,16.18C10.44,15.9,9.74,15.75,9,15.75s-1.44,0.15-2.08,0.43C6.36,16.42,6,16.96,6,17.57V18h6v-0.43 C12,16.96,11.64,16.42,11.08,16.18z\"/></g></g>";

        /// <summary>
        /// Holds every loaded role except SysAdmin, active or not. The page lists only the active
        /// ones.
        /// </summary>
        private List<Role> _Roles = new();
        /// <summary>
        /// The roles offered in the touch dialog, at most ChoosableCount, each carrying its Role as
        /// Value. SaveActiveAsync casts those values back to Role.
        /// </summary>
        private List<ChoiceOption> _Choices = new();
        /// <summary>
        /// Null until OnInitializedAsync has checked the role. While it is null, no admin alert and
        /// no options menu are rendered.
        /// </summary>
        private bool? _IsAdmin;
        /// <summary>
        /// Starts true so the progress bar shows before the first load. For non-admins it is never
        /// cleared, but the admin alert returns before it is read.
        /// </summary>
        private bool _Loading = true;
        private bool _Choosing;
        private string? _LoadError;

        private IEnumerable<Role> ActiveRoles => _Roles.Where(r => r.IsActive);

        /// <summary>
        /// Non-admins never call LoadAsync, so their list stays empty and they only see the
        /// AdminOnly alert.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            var role = Services.GetService(typeof(IBackOfficeRole)) as IBackOfficeRole;
            // A missing IBackOfficeRole service gives false, not null, so the page settles on the
            // non-admin branch.
            _IsAdmin = role != null && await role.IsAdminAsync();
            Services.ObservePermission(UserPermission.OTI_EDIT_USERS, _IsAdmin == true, "Roles.Access");
            if (_IsAdmin == true)
                await LoadAsync();
        }

        /// <summary>
        /// Shared by the first load, the retry button, EditAsync and SaveActiveAsync. It sets
        /// _Loading and clears _LoadError before awaiting, so a render during the call shows the
        /// progress bar rather than the old error.
        /// </summary>
        private async Task LoadAsync()
        {
            _Loading = true;
            _LoadError = null;
            var r = await RoleApiService.GetAllRolesAsync();
            if (r.IsSuccess)
            {
                // SysAdmin n'est ni modifiable ni choisissable.
                _Roles = (r.Data ?? new()).Where(x => x.RoleId != Role.SysAdmin).ToList();
                // Roles keep the API order after SysAdmin is removed, and only the first seven
                // become choices. With ten roles, the last three never appear in the dialog and
                // SaveActiveAsync cannot change them.
                _Choices = _Roles.Take(ChoosableCount).Select(role => new ChoiceOption(role.Name, role.Description, null, role)).ToList();
            }
            else
                _LoadError = r.ErrorMessage;
            _Loading = false;
        }

        /// <summary>
        /// The dialog gets the names of every other role, with the edited one left out. The list is
        /// reloaded after the dialog closes, whatever the dialog did.
        /// </summary>
        private async Task EditAsync(Role role)
        {
            await RoleFormDialog.OpenAsync(DialogService, role,
                _Roles.Where(r => r != role).Select(r => r.Name).ToList());
            await LoadAsync();
        }

        /// <summary>
        /// Valide le choix tactile : bascule le bit d'inactivité de chaque rôle
        /// dont l'état change, puis enregistre ce rôle.
        /// Au moins un rôle actif est obligatoire.
        /// </summary>
        private async Task SaveActiveAsync(IReadOnlyList<ChoiceOption> chosen)
        {
            // _Choosing stays true here, so the dialog remains open after the warning and the user
            // can correct the selection.
            if (chosen.Count == 0)
            {
                Snackbar.Add(L["AtLeastOneRole"], Severity.Warning);
                return;
            }

            _Choosing = false;
            Services.ObservePermission(UserPermission.OTI_EDIT_USERS, true, "Roles.SaveActive");
            // Chosen options carry the same Role instances as _Choices, so Contains matches them
            // by the roles' own equality.
            var active = chosen.Select(c => (Role)c.Value!).ToHashSet();
            // Only roles whose IsActive differs from their chosen state are saved. With A and B
            // active, C inactive and the choice {A, C}, B and C are saved and A is left alone.
            foreach (var role in _Choices.Select(c => (Role)c.Value!).Where(r => r.IsActive != active.Contains(r)))
            {
                // Bit 1 of xFlags1 is cleared for a role made active and set for one made
                // inactive. For example, 4 becomes 5 when deactivated, and 5 becomes 4 when
                // reactivated.
                role.xFlags1 = active.Contains(role) ? role.xFlags1 & ~1 : role.xFlags1 | 1;
                var save = await RoleApiService.SaveRoleApiAsync(role);
                if (!save.IsSuccess)
                {
                    Snackbar.Add($"{L["Error"]} : {save.ErrorMessage}", Severity.Error);
                    // The loop stops at the first failed save, and roles already saved stay saved.
                    // The change mark and the reload below still run, so the page shows the
                    // server's actual state.
                    break;
                }
            }
            Changes.Mark(ETransferConfigDataFlag.ETCD_ROLES, null);
            await LoadAsync();
        }

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diff can match frames between renders.
        /// They must stay unique and unchanged within each builder.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(title => title.AddContent(0, L["RolesTitle"].Value)));
            builder.CloseComponent();

            builder.OpenComponent<AppContent>(2);
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)BuildContent);
            builder.CloseComponent();

            // The dialog is always in the tree, and only the Visible flag shows or hides it.
            // InitialSelection is rebuilt from IsActive on each render, so it reflects the last
            // load.
            builder.OpenComponent<TouchChoiceDialog>(4);
            builder.AddComponentParameter(5, "Visible", _Choosing);
            builder.AddComponentParameter(6, "Title", L["ChooseActiveRoles"].Value);
            builder.AddComponentParameter(7, "Multiple", true);
            builder.AddComponentParameter(8, "RequireSelection", false);
            builder.AddComponentParameter(9, "Options", _Choices);
            builder.AddComponentParameter(10, "InitialSelection", _Choices.Where(c => ((Role)c.Value!).IsActive).ToList());
            builder.AddComponentParameter(11, "ConfirmText", L["Valid"].Value);
            builder.AddComponentParameter(12, "CancelText", L["Cancel"].Value);
            // Cancel only hides the dialog. No role is modified.
            builder.AddComponentParameter(13, "OnCancel", EventCallback.Factory.Create(this, () => { _Choosing = false; }));
            builder.AddComponentParameter(14, "OnSubmit", EventCallback.Factory.Create<IReadOnlyList<ChoiceOption>>(this, SaveActiveAsync));
            builder.CloseComponent();

            builder.OpenComponent<ListStyles>(15);
            builder.CloseComponent();
        }

        private void BuildContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageHeader>(0);
            builder.AddComponentParameter(1, "Title", L["RolesTitle"].Value);
            builder.AddComponentParameter(2, "LeftSection", (RenderFragment)(left =>
            {
                left.OpenComponent<HeaderButton>(0);
                left.AddComponentParameter(1, "Icon", BackIcon);
                left.AddComponentParameter(2, "Label", L["Back"].Value);
                // The handler returns the task from BackAsync, so the callback awaits the
                // navigation.
                left.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation)));
                left.CloseComponent();
            }));
            builder.AddComponentParameter(3, "RightSection", (RenderFragment)(right =>
            {
                // The options menu is hidden both while _IsAdmin is still null and for non-admins.
                if (_IsAdmin != true)
                    return;
                right.OpenComponent<HeaderMenu>(0);
                right.AddComponentParameter(1, "Label", L["Options"].Value);
                right.AddComponentParameter(2, "ChildContent", (RenderFragment)(menu =>
                {
                    menu.OpenComponent<HeaderMenuItem>(0);
                    menu.AddComponentParameter(1, "Icon", ChooseIcon);
                    menu.AddComponentParameter(2, "Label", L["ChooseUsableRoles"].Value);
                    menu.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create(this, () => { _Choosing = true; }));
                    menu.CloseComponent();
                }));
                right.CloseComponent();
            }));
            builder.CloseComponent();

            // Compared with false, not with != true, so a user whose check is still pending sees
            // the loading bar rather than the alert.
            if (_IsAdmin == false)
            {
                builder.OpenComponent<MudAlert>(4);
                builder.AddComponentParameter(5, "Severity", Severity.Warning);
                builder.AddComponentParameter(6, "Class", "ma-4");
                builder.AddComponentParameter(7, "ChildContent", (RenderFragment)(alert => alert.AddContent(0, L["AdminOnly"].Value)));
                builder.CloseComponent();
                return;
            }

            // A load error takes the whole content area and returns early, so the list and the
            // total are not shown.
            if (_LoadError != null)
            {
                builder.OpenComponent<MudStack>(8);
                builder.AddComponentParameter(9, "AlignItems", (AlignItems?)AlignItems.Center);
                builder.AddComponentParameter(10, "Spacing", 4);
                builder.AddComponentParameter(11, "Class", "pa-8");
                builder.AddComponentParameter(12, "ChildContent", (RenderFragment)BuildLoadError);
                builder.CloseComponent();
                return;
            }

            // No early return here. During a reload, the bar sits above the list from the previous
            // load.
            if (_Loading)
            {
                builder.OpenComponent<MudProgressLinear>(13);
                builder.AddComponentParameter(14, "Color", Color.Primary);
                builder.AddComponentParameter(15, "Indeterminate", true);
                builder.CloseComponent();
            }

            // Inactive roles are neither listed nor counted in the total, so they cannot be opened
            // for editing from this page.
            var roles = ActiveRoles.ToList();
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "bo-list");
            // The empty state waits until loading has finished, so it does not flash during the
            // first load.
            if (!_Loading && roles.Count == 0)
            {
                builder.OpenComponent<ListEmpty>(18);
                builder.AddComponentParameter(19, "Icon", EmptyIcon);
                builder.AddComponentParameter(20, "Text", L["NoRole"].Value);
                builder.CloseComponent();
            }
            foreach (var role in roles)
            {
                builder.OpenComponent<ListCard>(21);
                builder.AddComponentParameter(22, "Title", role.Name);
                builder.AddComponentParameter(23, "Subtitle", role.Description);
                // A foreach variable is new on each iteration, so each card's lambda edits its own
                // role.
                builder.AddComponentParameter(24, "OnClick", EventCallback.Factory.Create(this, () => EditAsync(role)));
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "bo-footer");
            builder.AddContent(27, L["Total"].Value);
            builder.AddContent(28, " ");
            builder.OpenElement(29, "b");
            // This counts the active roles only, not all of _Roles.
            builder.AddContent(30, roles.Count);
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The retry button calls LoadAsync directly and ignores the mouse arguments. On success,
        /// the next render replaces this error block with the list.
        /// </summary>
        private void BuildLoadError(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddComponentParameter(1, "Typo", Typo.h6);
            builder.AddComponentParameter(2, "Color", Color.Error);
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, L["PosUnreachable"].Value)));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(4);
            builder.AddComponentParameter(5, "Typo", Typo.body1);
            builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(text => text.AddContent(0, _LoadError)));
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(7);
            builder.AddComponentParameter(8, "Variant", Variant.Filled);
            builder.AddComponentParameter(9, "Color", Color.Primary);
            builder.AddComponentParameter(10, "StartIcon", RetryIcon);
            builder.AddComponentParameter(11, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
            builder.AddComponentParameter(12, "ChildContent", (RenderFragment)(text => text.AddContent(0, L["Retry"].Value)));
            builder.CloseComponent();
        }
    }
}
