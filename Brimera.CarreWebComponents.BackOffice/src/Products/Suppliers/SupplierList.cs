/*
 * A routed page, open only to authorized users, that loads suppliers from the supplier API and
 * shows them as cards sorted by name. The cards can be filtered by a search text, and the user can
 * add a new supplier or open an existing one in a form dialog. LoadAsync sets _Suppliers, _Loading
 * and _LoadError. BuildRenderTree reads these fields to show a progress bar, an error panel with a
 * retry button, or the list. AddAsync asks for a unique name, saves the new supplier and passes it
 * to EditAsync, which reloads the list after the dialog closes.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Suppliers
{
    [Authorize]
    [Route("/products/suppliers")]
    public class SupplierList : ComponentBase
    {
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IDialogService DialogService { get; set; }
        [Inject] private NavigationOrchestratorService Navigation { get; set; }
        [Inject] private BackOfficeChanges Changes { get; set; }
        [Inject] private SupplierApiService SupplierApiService { get; set; }
        [Inject] private IStringLocalizer<ProductsText> L { get; set; }
        [Inject] private EstablishmentCurrency Currency { get; set; }

        /// <summary>
        /// Holds the last successfully loaded suppliers; a failed load leaves it unchanged, but the
        /// error panel then replaces the list.
        /// </summary>
        private List<Supplier> _Suppliers = new();
        private string _Search = string.Empty;
        private bool _Loading = true;
        private string _LoadError;

        /// <summary>
        /// Recomputed on every access. A blank search keeps every supplier, and a null Name never
        /// matches a non-blank search; for example, "ac" matches both "Acme" and "Lacroix".
        /// </summary>
        private List<Supplier> Filtered =>
            _Suppliers.Where(s => string.IsNullOrWhiteSpace(_Search)
                    || (s.Name?.Contains(_Search, StringComparison.CurrentCultureIgnoreCase) ?? false))
                .OrderBy(s => s.Name, StringComparer.CurrentCultureIgnoreCase).ToList();

        /// <summary>
        /// A new options object is built on each access. Escape and backdrop clicks do not close
        /// the form dialog, and it has no header.
        /// </summary>
        private static DialogOptions FormOptions => new()
        {CloseOnEscapeKey = false, BackdropClick = false, NoHeader = true};

        /// <summary>
        /// Blazor renders once before the awaited load finishes, showing the progress bar because
        /// _Loading starts true.
        /// </summary>
        protected override Task OnInitializedAsync() => LoadAsync();

        private async Task LoadAsync()
        {
            // Clearing the error before the call lets a retry from the error panel show the
            // progress bar instead of the old error.
            _Loading = true;
            _LoadError = null;
            ApiResult<Supplier[]> result = await SupplierApiService.GetSuppliersApiAsync();
            // A success without Data counts as a failure and sets the error message.
            if (result is { IsSuccess: true, Data: not null })
                _Suppliers = result.Data.ToList();
            else
                _LoadError = ApiMessages.ForDisplay(result.ErrorMessage);
            _Loading = false;
        }

        private async Task AddAsync()
        {
            // Keeps the last entered name so that, after a duplicate warning, the prompt opens
            // prefilled with it.
            string name = string.Empty;
            // Repeats until the name matches no existing supplier; a cancelled or blank prompt
            // leaves the method without saving.
            while (true)
            {
                // A null dialog result becomes null through the null-conditional operator, and
                // surrounding spaces are trimmed before the checks.
                string entered = (await TextPromptDialog.AskAsync(DialogService, L["NewSupplier"], L["EnterSupplierName"],
                    name))?.Trim();
                if (string.IsNullOrEmpty(entered))
                    return;

                // Checks against a freshly fetched list rather than _Suppliers, so suppliers saved
                // since the last load are also counted; a failed fetch aborts with an error
                // message.
                ApiResult<Supplier[]> existing = await SupplierApiService.GetSuppliersApiAsync();
                if (!existing.IsSuccess)
                {
                    Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(existing.ErrorMessage)}", Severity.Error);
                    return;
                }

                name = entered;
                // Existing names are trimmed and compared case-insensitively in the current
                // culture, so an existing " acme " blocks "ACME". Null Data counts as no
                // suppliers.
                if (!(existing.Data ?? Array.Empty<Supplier>()).Any(s =>
                        string.Equals(s.Name?.Trim(), name, StringComparison.CurrentCultureIgnoreCase)))
                    break;

                Snackbar.Add(L["SupplierExists", name], Severity.Warning);
            }

            // The identifier is generated here, and the modified date uses local time.
            Supplier supplier = new() {SupplierId = Guid.NewGuid(), Name = name, xModifiedDate = DateTime.Now};
            ApiResult<Supplier> saved = await SupplierApiService.SaveSupplierApiAsync(supplier);
            if (!saved.IsSuccess)
            {
                Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(saved.ErrorMessage)}", Severity.Error);
                return;
            }

            // The supplier change is marked only after the save succeeds.
            Changes.Mark(ETransferConfigDataFlag.Suppliers);
            // Falls back to the local object if the save returned no data. EditAsync reloads the
            // list, so AddAsync needs no reload of its own.
            await EditAsync(saved.Data ?? supplier);
        }

        private async Task EditAsync(Supplier supplier)
        {
            IDialogReference dialog =
                await DialogService.ShowAsync<SupplierFormDialog>(supplier.Name, new DialogParameters<SupplierFormDialog>
                {
                    {x => x.Supplier, supplier}
                }, FormOptions);
            // Waits for the dialog to close whatever its result, then reloads, so the list matches
            // the server after both saved and cancelled edits.
            await dialog.Result;
            await LoadAsync();
        }

        /// <summary>
        /// The render tree is built by hand. Each call site keeps a fixed sequence number, which
        /// Blazor's diffing uses to match frames between renders, so these numbers must stay
        /// constant and must not be computed.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, L["SuppliersTitle"].Value)));
            builder.CloseComponent();

            builder.OpenComponent<AppContent>(4);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)RenderContent);
            builder.CloseComponent();

            builder.OpenComponent<ListStyles>(78);
            builder.CloseComponent();
        }

        private void RenderContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageHeader>(6);
            builder.AddComponentParameter(7, "Title", L["SuppliersTitle"].Value);
            builder.AddAttribute(8, "LeftSection", (RenderFragment)RenderBackButton);
            builder.AddAttribute(13, "RightSection", (RenderFragment)RenderOptionsMenu);
            builder.CloseComponent();

            // While loading, only the header and an indeterminate progress bar are shown.
            if (_Loading)
            {
                builder.OpenComponent<MudProgressLinear>(22);
                builder.AddComponentParameter(23, "Color", Color.Primary);
                builder.AddComponentParameter(24, "Indeterminate", true);
                builder.CloseComponent();
                return;
            }

            if (_LoadError != null)
            {
                RenderLoadError(builder);
                return;
            }

            // Filtered is evaluated once per render, and both the cards and the footer count use
            // this result.
            List<Supplier> shown = Filtered;
            // Shows the search box when more than ten suppliers are loaded. The test uses the
            // total count, so with 11 suppliers and a search that leaves 2, the box stays visible.
            if (_Suppliers.Count > 10)
            {
                builder.OpenComponent<MudTextField<string>>(48);
                builder.AddComponentParameter(49, "Placeholder", L["Search"].Value);
                builder.AddComponentParameter(50, "Adornment", Adornment.Start);
                builder.AddComponentParameter(51, "AdornmentIcon", Icons.Material.Filled.Search);
                // Immediate updates _Search on each keystroke. The callback is bound to this
                // component, so each change re-renders it and reapplies the filter.
                builder.AddComponentParameter(52, "Immediate", true);
                builder.AddComponentParameter(53, "Clearable", true);
                builder.AddComponentParameter(54, "Variant", Variant.Outlined);
                builder.AddComponentParameter(55, "Margin", Margin.Dense);
                builder.AddComponentParameter(56, "Class", "mx-2 mt-1");
                builder.AddComponentParameter(57, "Value", _Search);
                builder.AddComponentParameter(58, "ValueChanged",
                    EventCallback.Factory.Create<string>(this, value => _Search = value));
                builder.CloseComponent();
            }

            builder.OpenElement(59, "div");
            builder.AddAttribute(60, "class", "bo-list");
            // The same empty message covers both an empty list and a search with no matches.
            if (shown.Count == 0)
            {
                builder.OpenComponent<ListEmpty>(61);
                builder.AddComponentParameter(62, "Icon", Icons.Material.Outlined.LocalShipping);
                builder.AddComponentParameter(63, "Text", L["NoSupplier"].Value);
                builder.CloseComponent();
            }

            foreach (Supplier item in shown)
            {
                builder.OpenComponent<ListCard>(64);
                builder.AddComponentParameter(65, "Title", item.Name);
                builder.AddComponentParameter(66, "Subtitle", item.ContactName);
                // Passes a badge text only when UseMilaNor is set, and null otherwise.
                builder.AddComponentParameter(67, "Badge", item.UseMilaNor ? L["FactoryConnection"].Value : null);
                // Each foreach iteration has its own item variable, so each card's click opens its
                // own supplier.
                builder.AddComponentParameter(68, "OnClick", EventCallback.Factory.Create(this, () => EditAsync(item)));
                builder.AddAttribute(69, "Info", (RenderFragment)(info =>
                {
                    // Email, phone and mobile appear in that order, each on its own line, and
                    // blank values are skipped.
                    foreach (string line in new[] {item.Email, item.Phone, item.Mobile}
                                 .Where(v => !string.IsNullOrWhiteSpace(v)))
                    {
                        info.OpenElement(70, "div");
                        info.AddAttribute(71, "class", "bo-card-meta");
                        info.AddContent(72, line);
                        info.CloseElement();
                    }
                }));
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.OpenElement(74, "div");
            builder.AddAttribute(75, "class", "bo-footer");
            // The count is of the filtered suppliers, not of all loaded ones.
            builder.AddContent(76, L["SuppliersCount", shown.Count].Value);
            builder.CloseElement();
        }

        private void RenderBackButton(RenderTreeBuilder builder)
        {
            builder.OpenComponent<HeaderButton>(9);
            builder.AddComponentParameter(10, "Icon", Icons.Material.Filled.ArrowBack);
            builder.AddComponentParameter(11, "Label", L["Back"].Value);
            // Going back is handed to the shared back-office navigation helper together with the
            // injected orchestrator.
            builder.AddComponentParameter(12, "OnClick",
                EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation)));
            builder.CloseComponent();
        }

        private void RenderOptionsMenu(RenderTreeBuilder builder)
        {
            builder.OpenComponent<HeaderMenu>(14);
            builder.AddComponentParameter(15, "Label", L["Options"].Value);
            // The menu, and so adding a supplier, is disabled while loading or after a load error.
            builder.AddComponentParameter(16, "Disabled", _Loading || _LoadError != null);
            builder.AddAttribute(17, "ChildContent", (RenderFragment)(menu =>
            {
                menu.OpenComponent<HeaderMenuItem>(18);
                menu.AddComponentParameter(19, "Icon", Icons.Material.Filled.Add);
                menu.AddComponentParameter(20, "Label", L["NewSupplier"].Value);
                menu.AddComponentParameter(21, "OnClick", EventCallback.Factory.Create(this, AddAsync));
                menu.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderLoadError(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudStack>(25);
            builder.AddComponentParameter(26, "AlignItems", (AlignItems?)AlignItems.Center);
            builder.AddComponentParameter(27, "Spacing", 4);
            builder.AddComponentParameter(28, "Class", "pa-8");
            builder.AddAttribute(29, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudText>(30);
                stack.AddComponentParameter(31, "Typo", Typo.h6);
                stack.AddComponentParameter(32, "Color", Color.Error);
                stack.AddAttribute(33, "ChildContent",
                    (RenderFragment)(text => text.AddContent(34, L["SuppliersLoadError"].Value)));
                stack.CloseComponent();

                stack.OpenComponent<MudText>(36);
                stack.AddComponentParameter(37, "Typo", Typo.body1);
                stack.AddAttribute(38, "ChildContent", (RenderFragment)(text => text.AddContent(39, _LoadError)));
                stack.CloseComponent();

                stack.OpenComponent<MudButton>(41);
                stack.AddComponentParameter(42, "Variant", Variant.Filled);
                stack.AddComponentParameter(43, "Color", Color.Primary);
                stack.AddComponentParameter(44, "StartIcon", Icons.Material.Filled.Refresh);
                // The typed callback wraps the parameterless LoadAsync, so Retry reloads and
                // re-renders when the load completes.
                stack.AddComponentParameter(45, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
                stack.AddAttribute(46, "ChildContent", (RenderFragment)(text => text.AddContent(47, L["Retry"].Value)));
                stack.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
