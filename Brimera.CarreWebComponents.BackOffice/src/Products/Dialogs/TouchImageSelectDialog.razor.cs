/*
 * Lets the user pick a preset product image from the TouchImages catalog, filtered by a search box
 * and shown as thumbnails grouped by category. A click marks an image as selected, and the Select
 * button returns that name. A double-click returns the clicked name at once. A separate button
 * returns an empty string to mean "remove the image", while Cancel closes the dialog as canceled.
 * The search text and current selection are private fields, and every render rebuilds the filtered
 * groups from them.
 */
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.CarreWebComponents.Catalog;
using Brimera.ApplicationObjects;
using MudBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Localization;
namespace Brimera.CarreWebComponents.BackOffice.Products.Dialogs
{
    [Authorize]
    public class TouchImageSelectDialog : ComponentBase
    {
        /// <summary>
        /// Bound to the search field. An empty or whitespace value disables filtering.
        /// </summary>
        private string _Search = string.Empty;
        /// <summary>
        /// Catalog name of the highlighted image. While null, the Select button is disabled.
        /// </summary>
        private string? _Selected;
        [CascadingParameter]
        private IMudDialogInstance MudDialog { get; set; } = null!;
        [Parameter]
        public string? SelectedName { get; set; }
        [Inject]
        private IStringLocalizer<ProductsText> L { get; set; } = null!;
        [Inject]
        private EstablishmentCurrency Currency { get; set; } = null!;
        protected override void OnInitialized()
        {
            // Normalises the incoming name to the catalog's own entry name. If Find yields no
            // entry, nothing is preselected.
            _Selected = TouchImages.Find(SelectedName)?.Name;
        }
        /// <summary>
        /// Computed on each access, so every render re-filters with the current search text. An
        /// image matches when its name or its category contains the text, ignoring case. For
        /// example, "ba" keeps both an image named "Banana" and any image in category "Bakery".
        /// LINQ GroupBy keeps groups in order of each category's first appearance in
        /// TouchImages.Products.
        /// </summary>
        private IEnumerable<IGrouping<string, TouchImageEntry>> Groups => TouchImages.Products
            .Where(image => string.IsNullOrWhiteSpace(_Search)
                            || image.Name.Contains(_Search, StringComparison.OrdinalIgnoreCase)
                            || image.Category.Contains(_Search, StringComparison.OrdinalIgnoreCase))
            .GroupBy(image => image.Category);
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "TitleContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.OpenComponent<MudText>(2);
                titleBuilder.AddComponentParameter(3, "Typo", Typo.h6);
                titleBuilder.AddAttribute(4, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(5, (string)L["SelectPresetImage"])));
                titleBuilder.CloseComponent();
            }));
            builder.AddAttribute(6, "DialogContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<MudTextField<string>>(7);
                contentBuilder.AddComponentParameter(8, "Label", (string)L["Search"]);
                contentBuilder.AddComponentParameter(9, "Adornment", Adornment.Start);
                contentBuilder.AddComponentParameter(10, "AdornmentIcon", Icons.Material.Filled.Search);
                // Immediate pushes each keystroke into _Search, so the grid below narrows while
                // typing.
                contentBuilder.AddComponentParameter(11, "Immediate", true);
                contentBuilder.AddComponentParameter(12, "Clearable", true);
                contentBuilder.AddComponentParameter(13, "Margin", Margin.Dense);
                contentBuilder.AddComponentParameter(14, "Variant", Variant.Outlined);
                contentBuilder.AddComponentParameter(15, "Class", "mb-2");
                contentBuilder.AddComponentParameter(16, "Style", "max-width: 300px;");
                contentBuilder.AddComponentParameter(17, "Value", _Search);
                contentBuilder.AddComponentParameter(18, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Search = value));
                contentBuilder.CloseComponent();

                contentBuilder.OpenComponent<MudPaper>(20);
                contentBuilder.AddComponentParameter(21, "Outlined", true);
                contentBuilder.AddComponentParameter(22, "Class", "pa-2 overflow-y-auto");
                contentBuilder.AddComponentParameter(23, "Style", "max-height: 420px;");
                contentBuilder.AddAttribute(24, "ChildContent", (RenderFragment)(paperBuilder =>
                {
                    // Enumerating Groups here runs the filter. If nothing matches, the paper
                    // renders empty.
                    foreach (var group in Groups)
                    {
                        paperBuilder.OpenComponent<MudText>(25);
                        paperBuilder.AddComponentParameter(26, "Typo", Typo.subtitle2);
                        paperBuilder.AddComponentParameter(27, "Class", "mt-2 mb-1");
                        // Each category heading is followed by a wrapping flex row of its
                        // thumbnails.
                        paperBuilder.AddAttribute(28, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(29, group.Key)));
                        paperBuilder.CloseComponent();
                        paperBuilder.OpenElement(30, "div");
                        paperBuilder.AddAttribute(31, "class", "d-flex flex-wrap");
                        foreach (var image in group)
                        {
                            // Case-insensitive, matching how the preselection and search compare
                            // names.
                            bool isSelected = string.Equals(image.Name, _Selected, StringComparison.OrdinalIgnoreCase);
                            paperBuilder.OpenElement(32, "div");
                            paperBuilder.AddAttribute(33, "class", "ma-1 pa-1 rounded cursor-pointer "
                                + (isSelected ? "border-2 border-solid mud-border-primary" : "border border-solid mud-border-lines-default"));
                            paperBuilder.AddAttribute(34, "title", image.Name);
                            // The foreach variable is a fresh copy on each iteration, so each
                            // handler captures its own image. A click only changes the highlight,
                            // and the event callback triggers the re-render that moves the border.
                            paperBuilder.AddAttribute<MouseEventArgs>(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _Selected = image.Name));
                            // A double-click skips the Select button and closes with this image's
                            // name, even if another image was highlighted.
                            paperBuilder.AddAttribute<MouseEventArgs>(36, "ondblclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog.Close(DialogResult.Ok(image.Name))));
                            paperBuilder.OpenElement(37, "img");
                            paperBuilder.AddAttribute(38, "src", image.Url);
                            paperBuilder.AddAttribute(39, "width", "64");
                            paperBuilder.AddAttribute(40, "height", "64");
                            paperBuilder.AddAttribute(41, "loading", "lazy");
                            paperBuilder.AddAttribute(42, "alt", image.Name);
                            paperBuilder.AddAttribute(43, "style", "object-fit: contain;");
                            paperBuilder.CloseElement();
                            paperBuilder.CloseElement();
                        }
                        paperBuilder.CloseElement();
                    }
                }));
                contentBuilder.CloseComponent();
            }));
            builder.AddAttribute(44, "DialogActions", (RenderFragment)(actionsBuilder =>
            {
                actionsBuilder.OpenComponent<MudButton>(45);
                actionsBuilder.AddComponentParameter(46, "Variant", Variant.Outlined);
                actionsBuilder.AddComponentParameter(47, "Color", Color.Error);
                actionsBuilder.AddComponentParameter(48, "Size", Size.Small);
                // Closes as OK with an empty string rather than canceling. This lets the caller
                // tell "clear the image" apart from "leave unchanged".
                actionsBuilder.AddComponentParameter(49, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog.Close(DialogResult.Ok(string.Empty))));
                actionsBuilder.AddAttribute(50, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(51, (string)L["RemoveImage"])));
                actionsBuilder.CloseComponent();

                actionsBuilder.OpenComponent<MudSpacer>(53);
                actionsBuilder.CloseComponent();

                actionsBuilder.OpenComponent<MudButton>(55);
                actionsBuilder.AddComponentParameter(56, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog.Cancel()));
                actionsBuilder.AddAttribute(57, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(58, (string)L["Cancel"])));
                actionsBuilder.CloseComponent();

                actionsBuilder.OpenComponent<MudButton>(60);
                actionsBuilder.AddComponentParameter(61, "Color", Color.Primary);
                actionsBuilder.AddComponentParameter(62, "Variant", Variant.Filled);
                // Disabled while nothing is selected, so the OK result below always carries a
                // catalog name.
                actionsBuilder.AddComponentParameter(63, "Disabled", _Selected == null);
                actionsBuilder.AddComponentParameter(64, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog.Close(DialogResult.Ok(_Selected))));
                actionsBuilder.AddAttribute(65, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(66, (string)L["Select"])));
                actionsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
