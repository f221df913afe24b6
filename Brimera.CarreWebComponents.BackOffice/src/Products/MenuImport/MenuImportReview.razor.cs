/*
 * Code-behind of the Blazor component that lets the user review a MenuImportPlan section by
 * section before the import. It builds the localized category and status texts, and it edits lines
 * and sections through text, number and choice dialogs. Each edit changes the section or line in
 * place, or goes through Plan.Rename or Plan.RenameSection, and then raises OnChanged so the
 * parent can refresh. A dialog that is cancelled returns early without raising OnChanged.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.MenuImport.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.MenuImport
{
    [Authorize]
    public partial class MenuImportReview : ComponentBase
    {
        [Inject] private IDialogService DialogService { get; set; } = default!;
        [Inject] private IStringLocalizer<MenuImportText> M { get; set; } = default!;
        [Inject] private IStringLocalizer<ProductsText> L { get; set; } = default!;
        [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

        [Parameter, EditorRequired] public MenuImportPlan Plan { get; set; } = default!;

        /// <summary>Appelé après chaque changement.</summary>
        [Parameter] public EventCallback OnChanged { get; set; }

        /// <summary>
        /// The result is the localized line count followed by a second part. An unresolved section
        /// gets a prompt to name the category. A resolved section with a TargetCategory gets the
        /// existing-category text. A resolved section whose TargetCategory is null gets the
        /// category-to-create text with the section name.
        /// </summary>
        private string CategoryText(MenuImportSection section)
        {
            var count = M["LineCount", section.Lines.Count].Value;
            if (!section.IsResolved) return $"{count} · {M["NameTheCategory"]}";
            return count + " · " + (section.TargetCategory is not null
                ? M["ExistingCategory"].Value
                : M["CategoryToCreate", section.Name].Value);
        }

        /// <summary>
        /// Precondition: only call this for lines that have an existing product, because
        /// ExistingProduct is dereferenced with the null-forgiving operator. The text shows the
        /// existing price formatted by Currency, followed by whether the line will update that
        /// product or create a new one anyway.
        /// </summary>
        private string StatusText(MenuImportLine line)
        {
            var action = M[line.UpdateExisting ? "WillUpdate" : "WillCreateAnyway"];
            return $"{M["ExistsAlready", Currency.Format(line.ExistingProduct!.StandardUnitSellPrice)]} → {action}";
        }

        private Task ToggleAsync(MenuImportSection section)
        {
            section.IsExpanded = !section.IsExpanded;
            return OnChanged.InvokeAsync();
        }

        private Task SetSelectedAsync(MenuImportLine line, bool selected)
        {
            line.IsSelected = selected;
            return OnChanged.InvokeAsync();
        }

        private async Task EditNameAsync(MenuImportLine line)
        {
            var name = await TextPromptDialog.AskAsync(DialogService, M["ProductName"], M["ProductName"], line.Name);
            if (name is null) return;
            Plan.Rename(line, name);
            await OnChanged.InvokeAsync();
        }

        private async Task EditPriceAsync(MenuImportLine line)
        {
            // A line without a price opens the prompt at 0, and a cancelled prompt yields no
            // value.
            var price = await NumberPromptDialog.AskAsync(DialogService, M["UnitPriceTtc"], true, line.Price ?? 0);
            if (!price.HasValue) return;
            line.Price = price.Value;
            // If the new price makes HasPrice true, the line is also selected, so the user does
            // not have to tick it separately.
            if (line.HasPrice) line.IsSelected = true;
            await OnChanged.InvokeAsync();
        }

        private async Task EditDescriptionAsync(MenuImportLine line)
        {
            var description = await TextPromptDialog.AskAsync(DialogService, M["Description"], M["Description"], line.Description ?? string.Empty);
            if (description is null) return;
            // The answer is trimmed, so a blank answer stores an empty string rather than null.
            // Clearing the description to null is done by ClearDescriptionAsync.
            line.Description = description.Trim();
            await OnChanged.InvokeAsync();
        }

        private Task ClearDescriptionAsync(MenuImportLine line)
        {
            line.Description = null;
            return OnChanged.InvokeAsync();
        }

        private Task ToggleUpdateAsync(MenuImportLine line)
        {
            line.UpdateExisting = !line.UpdateExisting;
            return OnChanged.InvokeAsync();
        }

        /// <summary>
        /// The choice values are "create" (offered only for a resolved section), each category's
        /// ProductCategoryId as a string with categories sorted by name, and "rename", which is
        /// always offered last.
        /// </summary>
        private async Task ChooseCategoryAsync(MenuImportSection section)
        {
            var choices = new List<ChoiceDialog.Choice>();
            if (section.IsResolved)
                choices.Add(new ChoiceDialog.Choice(M["CreateCategory", section.Name], "create"));
            choices.AddRange(Plan.Categories
                .OrderBy(category => category.Name)
                .Select(category => new ChoiceDialog.Choice(category.Name, category.ProductCategoryId.ToString())));
            choices.Add(new ChoiceDialog.Choice(M["TypeCategoryName"], "rename"));

            var chosen = await ChoiceDialog.AskAsync(
                DialogService,
                M["WhereToPut", section.IsResolved ? section.HeaderText : M["NoSectionName"].Value],
                choices,
                columns: 1);
            if (chosen is null) return;

            if (chosen.Value == "rename")
            {
                var name = await TextPromptDialog.AskAsync(DialogService, M["CategoryName"], M["CategoryName"], section.Name ?? string.Empty);
                // A cancelled rename leaves the section unchanged, but OnChanged is still raised
                // below.
                if (name is not null) Plan.RenameSection(section, name);
            }
            else if (chosen.Value == "create")
            {
                // A null TargetCategory is what CategoryText reports as a category to create.
                section.TargetCategory = null;
            }
            else
            {
                // The chosen value is matched back to a category by its ID string. If nothing
                // matches, FirstOrDefault yields null, which has the same effect as "create".
                section.TargetCategory = Plan.Categories.FirstOrDefault(category => category.ProductCategoryId.ToString() == chosen.Value);
            }
            await OnChanged.InvokeAsync();
        }
    }
}
