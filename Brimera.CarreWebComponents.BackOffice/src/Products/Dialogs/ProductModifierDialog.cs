/*
 * A MudBlazor dialog for editing a product's modifiers. Each modifier is bound to a page of the
 * modifier page type and carries a title and selection and quantity settings. On initialization it
 * copies the incoming list by serializing and deserializing each item, then loads the
 * establishment's modifier pages sorted by name, reporting any failure in a snackbar. The render
 * tree is built by hand: a header with an add menu and a help toggle, then a spinner, the help
 * text, an empty message and one row per modifier. Row controls change the copied modifiers in
 * place, and Submit, wired to the header's back action, fills blank titles and closes the dialog
 * with the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects;
using Brimera.Objects.ApiClient;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using MudBlazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Products.Dialogs;

/// <summary>
/// Modifier management dialog MudBlazor
/// </summary>
[Authorize]
public class ProductModifierDialog : ComponentBase
{
    /// <summary>
    /// Number of help lines shown, read from localized keys ModifierHelp1 through ModifierHelp10 in
    /// order.
    /// </summary>
    const int HelpLineCount = 10;

    /// <summary>
    /// Cascaded by the MudBlazor dialog host. Submit dereferences it with the null-forgiving
    /// operator, so the component has to be shown as a dialog.
    /// </summary>
    [CascadingParameter] IMudDialogInstance? MudDialog { get; set; }
    [Parameter] public string? ProductName { get; set; }
    /// <summary>
    /// Input only. A null value is treated as an empty list, and edits are made on the
    /// round-tripped copies in _Modifiers.
    /// </summary>
    [Parameter] public List<ProductModifier>? Modifiers { get; set; }

    [Inject] MudBlazor.ISnackbar Snackbar { get; set; } = null!;

    [Inject] ProductPageApiService ProductPageApiService { get; set; } = null!;

    [Inject] IStringLocalizer<ProductsText> L { get; set; } = null!;

    [Inject] EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Working list rendered as rows and handed back by Submit. List order is the displayed order,
    /// and Move swaps entries in it.
    /// </summary>
    List<ProductModifier> _Modifiers = new();
    /// <summary>
    /// Modifier pages for the add menu and the per-row selects. It stays empty when loading fails,
    /// and the add menu then shows a single disabled item.
    /// </summary>
    List<ProductPage> _Pages = new();
    /// <summary>
    /// Starts true so that the render Blazor performs while OnInitializedAsync awaits the API call
    /// shows the spinner instead of rows with no page choices.
    /// </summary>
    bool _Loading = true;
    bool _HelpVisible;

    protected override async Task OnInitializedAsync()
    {
        // The modifiers are copied before the page request, so they are ready to render even if
        // that request fails or throws.
        _Modifiers = (Modifiers ?? new()).Select(Clone).ToList();
        try
        {
            // Restricts the request to pages of the modifier page type. The enum is cast because
            // the filter holds the type as an int.
            var filter = new ProductPageFilter { ProductPageTypeValue = (int)EProductPageType.ProductModifier };
            var result = await ProductPageApiService.GetProductPagesApiAsync(filter);
            // A failed result and a successful one with null data both take the error branch. The
            // display message is coalesced to an empty string so the localized format always
            // receives an argument.
            if (result.IsSuccess && result.Data != null)
                _Pages = result.Data.OrderBy(it => it.Name).ToList();
            else
                Snackbar.Add(L["ModifierPagesLoadError", ApiMessages.ForDisplay(result.ErrorMessage) ?? string.Empty], Severity.Error);
        }
        catch (Exception alert)
        {
            // Exceptions from the call are caught and shown with their raw message, so the dialog
            // stays open and usable with an empty page list.
            Snackbar.Add(L["ModifierPagesLoadError", alert.Message], Severity.Error);
        }
        finally
        {
            // Runs on success, failure and exception alike, so the spinner is replaced by the
            // content in every case.
            _Loading = false;
        }
    }

    /// <summary>
    /// Copies a modifier through a serialize and deserialize round trip. The null-forgiving
    /// operator assumes deserialization of freshly serialized data yields a value.
    /// </summary>
    static ProductModifier Clone(ProductModifier source) => ProductModifier.Deserialize(ProductModifier.Serialize(source))!;

    // Page selectable items for one row : every modifier page of the establishment, completed with
    // bound page if it left the allowed set, so MudSelect bound value stays valid.
    List<ProductPage> PageItemsFor(ProductModifier modifier)
    {
        // Returns the shared _Pages list when the row is unbound (Guid.Empty) or its page is still
        // loaded. For example, a row bound to page X that is absent from _Pages gets [X built from
        // the stored PageId and PageName, then every loaded page], with X listed first.
        if (modifier.PageId == Guid.Empty || _Pages.Any(p => p.ProductPageId == modifier.PageId)) return _Pages;
        return
        [
            new ProductPage { ProductPageId = modifier.PageId, Name = modifier.PageName },
            .._Pages
        ];
    }

    // Adds a modifier bound to the selected repeated page ; its default label is the page name.
    void AddModifier(ProductPage page) => _Modifiers.Add(new ProductModifier
    {
        Title = page.Name,
        PageName = page.Name,
        PageId = page.ProductPageId
    });

    // Changes the bound repeated page ; keeps custom label unchanged unless untouched page name.
    void SetPage(ProductModifier modifier, Guid pageId)
    {
        // The select can raise the id of the extra entry added by PageItemsFor. That id is not in
        // _Pages, so the lookup yields null and the row is left unchanged.
        var page = _Pages.FirstOrDefault(p => p.ProductPageId == pageId);
        if (page is null) return;
        // The title follows the page only while it still equals the old page name. For example,
        // Title "Sauces" with PageName "Sauces" becomes "Sides" when the page changes to "Sides",
        // while a Title of "Pick a sauce" stays as typed.
        if (modifier.Title == modifier.PageName) modifier.Title = page.Name;
        modifier.PageId = page.ProductPageId;
        modifier.PageName = page.Name;
    }

    /// <summary>
    /// Swaps two adjacent rows: index 2 with offset -1 swaps rows 2 and 1. There is no bounds check
    /// here, because the row buttons are disabled on the first and last rows, which keeps the
    /// target inside the list.
    /// </summary>
    void Move(int index, int offset)
    {
        var target = index + offset;
        (_Modifiers[index], _Modifiers[target]) = (_Modifiers[target], _Modifiers[index]);
    }

    /// <summary>
    /// Blank titles (null, empty or whitespace) fall back to the page name before closing. The
    /// working list itself is returned as the dialog result, with no further checks on the numeric
    /// fields.
    /// </summary>
    void Submit()
    {
        foreach (var modifier in _Modifiers.Where(m => string.IsNullOrWhiteSpace(m.Title)))
            modifier.Title = modifier.PageName;
        MudDialog!.Close(DialogResult.Ok(_Modifiers));
    }

    /// <summary>
    /// Sequence numbers are fixed literals in source order, as the Blazor diff expects. The dialog
    /// body is passed as a RenderFragment so it renders in MudDialog's DialogContent slot.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "ContentClass", "pa-0");
        builder.AddAttribute(2, "DialogContent", (RenderFragment)BuildDialogContent);
        builder.CloseComponent();
    }

    void BuildDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormDialogHeader>(3);
        builder.AddComponentParameter(4, "Overline", (string)L["ModifiersTitle"]);
        builder.AddComponentParameter(5, "Title", ProductName);
        // The header's back action is the only call to Submit in this component, so leaving
        // through it returns the edited list.
        builder.AddComponentParameter(6, "OnBack", EventCallback.Factory.Create(this, Submit));
        builder.AddComponentParameter(7, "BackLabel", (string)L["Back"]);
        builder.AddAttribute(8, "Actions", (RenderFragment)BuildHeaderActions);
        builder.CloseComponent();

        // Sequence numbers resume at 34 because 9 to 32 are used by BuildHeaderActions, whose
        // fragment is passed at sequence 8.
        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "pa-4");
        if (_Loading)
        {
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "d-flex justify-center pa-8");
            builder.OpenComponent<MudProgressCircular>(38);
            builder.AddComponentParameter(39, "Color", Color.Primary);
            builder.AddComponentParameter(40, "Indeterminate", true);
            builder.AddComponentParameter(41, "Size", Size.Medium);
            builder.CloseComponent();
            builder.CloseElement();
        }
        else
        {
            // Help panel toggled from the header button. It sits above the rows and renders one
            // caption per help key.
            if (_HelpVisible)
            {
                builder.OpenComponent<MudPaper>(42);
                builder.AddComponentParameter(43, "Outlined", true);
                builder.AddComponentParameter(44, "Class", "pa-3 mb-2");
                builder.AddAttribute(45, "ChildContent", (RenderFragment)(helpBuilder =>
                {
                    for (var line = 1; line <= HelpLineCount; line++)
                    {
                        // The key is copied into a per-iteration local because the inner fragment
                        // runs after the loop ends. Capturing the shared for variable would make
                        // every caption read the key for 11.
                        var helpKey = $"ModifierHelp{line}";
                        helpBuilder.OpenComponent<MudText>(46);
                        helpBuilder.AddComponentParameter(47, "Typo", Typo.caption);
                        helpBuilder.AddComponentParameter(48, "Class", "d-block mb-1");
                        helpBuilder.AddAttribute(49, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(50, (string)L[helpKey])));
                        helpBuilder.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }
            // Shown only when there are no rows; the loop below then renders nothing.
            if (_Modifiers.Count == 0)
            {
                builder.OpenComponent<MudText>(51);
                builder.AddComponentParameter(52, "Typo", Typo.body2);
                builder.AddComponentParameter(53, "Class", "pa-4 text-center mud-text-secondary");
                builder.AddAttribute(54, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(55, (string)L["NoModifier"])));
                builder.CloseComponent();
            }
            for (var index = 0; index < _Modifiers.Count; index++)
            {
                // These per-iteration copies exist for the same reason as helpKey. The row
                // fragment runs later, when the loop index already equals _Modifiers.Count.
                var currentIndex = index;
                var currentModifier = _Modifiers[index];
                builder.OpenComponent<MudPaper>(56);
                builder.AddComponentParameter(57, "Outlined", true);
                builder.AddComponentParameter(58, "Class", "pa-2 mb-2");
                builder.AddAttribute(59, "ChildContent", (RenderFragment)(rowBuilder => BuildModifierRow(rowBuilder, currentIndex, currentModifier)));
                builder.CloseComponent();
            }
        }
        builder.CloseElement();
    }

    void BuildHeaderActions(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudMenu>(9);
        builder.AddComponentParameter(10, "Icon", Icons.Material.Filled.Add);
        builder.AddComponentParameter(11, "Color", Color.Primary);
        builder.AddComponentParameter(12, "Size", Size.Small);
        builder.AddComponentParameter(13, "Dense", true);
        builder.AddComponentParameter(14, "title", (string)L["AddModifier"]);
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(menuBuilder =>
        {
            // With no loaded pages, whether the list is empty or loading failed, the menu holds
            // one disabled explanatory item and returns before the page loop.
            if (_Pages.Count == 0)
            {
                menuBuilder.OpenComponent<MudMenuItem>(16);
                menuBuilder.AddComponentParameter(17, "Disabled", true);
                menuBuilder.AddComponentParameter(18, "aria-label", (string)L["NoModifierPage"]);
                menuBuilder.AddAttribute(19, "ChildContent", (RenderFragment)(itemBuilder => itemBuilder.AddContent(20, (string)L["NoModifierPage"])));
                menuBuilder.CloseComponent();
                return;
            }
            foreach (var pageItem in _Pages)
            {
                menuBuilder.OpenComponent<MudMenuItem>(21);
                // Clicking a page appends a new row bound to it. The foreach variable is a fresh
                // variable each iteration, so each lambda captures its own page.
                menuBuilder.AddComponentParameter(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddModifier(pageItem)));
                menuBuilder.AddComponentParameter(23, "aria-label", pageItem.Name);
                menuBuilder.AddAttribute(24, "ChildContent", (RenderFragment)(itemBuilder => itemBuilder.AddContent(25, pageItem.Name)));
                menuBuilder.CloseComponent();
            }
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudIconButton>(27);
        builder.AddComponentParameter(28, "Icon", Icons.Material.Filled.HelpOutline);
        // The help button is highlighted while the help panel is shown.
        builder.AddComponentParameter(29, "Color", _HelpVisible ? Color.Primary : Color.Default);
        builder.AddComponentParameter(30, "Size", Size.Small);
        builder.AddComponentParameter(31, "title", (string)L["Help"]);
        // Toggles the flag. The EventCallback re-renders this component, which shows or hides the
        // panel.
        builder.AddComponentParameter(32, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _HelpVisible = !_HelpVisible));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders one row as two flex lines: the title, page select, move and delete buttons first,
    /// then the numeric settings. The index is captured at render time and is current again after
    /// each re-render that follows Move or RemoveAt.
    /// </summary>
    void BuildModifierRow(RenderTreeBuilder builder, int index, ProductModifier modifier)
    {
        builder.OpenElement(60, "div");
        builder.AddAttribute(61, "class", "d-flex flex-wrap align-center");

        builder.OpenComponent<MudTextField<string>>(62);
        builder.AddComponentParameter(63, "Label", (string)L["ModifierTitle"]);
        builder.AddComponentParameter(64, "Variant", Variant.Text);
        builder.AddComponentParameter(65, "Margin", Margin.Dense);
        builder.AddComponentParameter(66, "Class", "flex-grow-1 mr-2");
        builder.AddComponentParameter(67, "Value", modifier.Title);
        // Writes straight into the modifier held in _Modifiers. The caller sees the change only
        // through the list returned by Submit.
        builder.AddComponentParameter(68, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { modifier.Title = value; }));
        builder.CloseComponent();

        builder.OpenComponent<MudSelect<Guid>>(70);
        // Items come from PageItemsFor, so the bound PageId has a matching item even when its page
        // is no longer among the loaded pages.
        builder.AddComponentParameter(71, "Value", modifier.PageId);
        builder.AddComponentParameter(72, "ValueChanged", EventCallback.Factory.Create<Guid>(this, id => SetPage(modifier, id)));
        builder.AddComponentParameter(73, "Label", (string)L["ModifierPage"]);
        builder.AddComponentParameter(74, "Variant", Variant.Text);
        builder.AddComponentParameter(75, "Margin", Margin.Dense);
        builder.AddComponentParameter(76, "Class", "mr-2");
        builder.AddComponentParameter(77, "Style", "width:200px; max-width:100%");
        builder.AddAttribute(78, "ChildContent", (RenderFragment)(selectBuilder =>
        {
            foreach (var pageItem in PageItemsFor(modifier))
            {
                selectBuilder.OpenComponent<MudSelectItem<Guid>>(79);
                selectBuilder.AddComponentParameter(80, "Value", pageItem.ProductPageId);
                selectBuilder.AddAttribute(81, "ChildContent", (RenderFragment)(itemBuilder => itemBuilder.AddContent(82, pageItem.Name)));
                selectBuilder.CloseComponent();
            }
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudIconButton>(84);
        builder.AddComponentParameter(85, "Icon", Icons.Material.Filled.ArrowUpward);
        builder.AddComponentParameter(86, "Size", Size.Small);
        builder.AddComponentParameter(87, "title", (string)L["MoveUp"]);
        // The up button is disabled on the first row and the down button on the last. With a
        // single row both are disabled, which keeps Move's target in range.
        builder.AddComponentParameter(88, "Disabled", index == 0);
        builder.AddComponentParameter(89, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Move(index, -1)));
        builder.CloseComponent();

        builder.OpenComponent<MudIconButton>(91);
        builder.AddComponentParameter(92, "Icon", Icons.Material.Filled.ArrowDownward);
        builder.AddComponentParameter(93, "Size", Size.Small);
        builder.AddComponentParameter(94, "title", (string)L["MoveDown"]);
        builder.AddComponentParameter(95, "Disabled", index == _Modifiers.Count - 1);
        builder.AddComponentParameter(96, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Move(index, +1)));
        builder.CloseComponent();

        builder.OpenComponent<MudIconButton>(98);
        builder.AddComponentParameter(99, "Icon", Icons.Material.Filled.Delete);
        builder.AddComponentParameter(100, "Color", Color.Error);
        builder.AddComponentParameter(101, "Size", Size.Small);
        builder.AddComponentParameter(102, "title", (string)L["Delete"]);
        // Removes the row at the index captured when the row was rendered. The list shrinks and
        // the remaining rows are rendered again with new indexes.
        builder.AddComponentParameter(103, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _Modifiers.RemoveAt(index)));
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenElement(105, "div");
        builder.AddAttribute(106, "class", "d-flex flex-wrap");

        builder.OpenComponent<NumberField<int>>(107);
        builder.AddComponentParameter(108, "Label", (string)L["GMinSelCount"]);
        // Both minimum-selection fields accept 0 to 50. The maximum-selection fields below have a
        // floor of -1 and no upper bound, and this dialog does not compare minimums with maximums.
        builder.AddComponentParameter(109, "Min", (decimal?)0m);
        builder.AddComponentParameter(110, "Max", (decimal?)50m);
        builder.AddComponentParameter(111, "Variant", Variant.Text);
        builder.AddComponentParameter(112, "Margin", Margin.Dense);
        builder.AddComponentParameter(113, "Class", "mr-2");
        builder.AddComponentParameter(114, "Style", "width:110px");
        builder.AddComponentParameter(115, "InvalidText", (string)L["InvalidNumber"]);
        builder.AddComponentParameter(116, "Value", modifier.GMinSelCount);
        builder.AddComponentParameter(117, "ValueChanged", EventCallback.Factory.Create<int>(this, value => { modifier.GMinSelCount = value; }));
        builder.CloseComponent();

        builder.OpenComponent<NumberField<int>>(119);
        builder.AddComponentParameter(120, "Label", (string)L["GMaxSelCount"]);
        // Floor of -1, unlike the minimum field, which starts at 0.
        builder.AddComponentParameter(121, "Min", (decimal?)(-1m));
        builder.AddComponentParameter(122, "Variant", Variant.Text);
        builder.AddComponentParameter(123, "Margin", Margin.Dense);
        builder.AddComponentParameter(124, "Class", "mr-2");
        builder.AddComponentParameter(125, "Style", "width:110px");
        builder.AddComponentParameter(126, "InvalidText", (string)L["InvalidNumber"]);
        builder.AddComponentParameter(127, "Value", modifier.GMaxSelCount);
        builder.AddComponentParameter(128, "ValueChanged", EventCallback.Factory.Create<int>(this, value => { modifier.GMaxSelCount = value; }));
        builder.CloseComponent();

        builder.OpenComponent<NumberField<int>>(130);
        builder.AddComponentParameter(131, "Label", (string)L["IncludingQty"]);
        builder.AddComponentParameter(132, "Min", (decimal?)0m);
        builder.AddComponentParameter(133, "Variant", Variant.Text);
        builder.AddComponentParameter(134, "Margin", Margin.Dense);
        builder.AddComponentParameter(135, "Class", "mr-2");
        builder.AddComponentParameter(136, "Style", "width:110px");
        builder.AddComponentParameter(137, "InvalidText", (string)L["InvalidNumber"]);
        builder.AddComponentParameter(138, "Value", modifier.IncludingQty);
        builder.AddComponentParameter(139, "ValueChanged", EventCallback.Factory.Create<int>(this, value => { modifier.IncludingQty = value; }));
        builder.CloseComponent();

        builder.OpenComponent<NumberField<decimal>>(141);
        builder.AddComponentParameter(142, "Label", (string)L["ExtraUnitPrice"]);
        builder.AddComponentParameter(143, "Min", (decimal?)0m);
        // The F2 format displays the price with two decimal places.
        builder.AddComponentParameter(144, "Format", "F2");
        builder.AddComponentParameter(145, "Variant", Variant.Text);
        builder.AddComponentParameter(146, "Margin", Margin.Dense);
        builder.AddComponentParameter(147, "Class", "mr-2");
        builder.AddComponentParameter(148, "Style", "width:110px");
        builder.AddComponentParameter(149, "InvalidText", (string)L["InvalidNumber"]);
        builder.AddComponentParameter(150, "Value", modifier.ExtraUnitPrice);
        builder.AddComponentParameter(151, "ValueChanged", EventCallback.Factory.Create<decimal>(this, value => { modifier.ExtraUnitPrice = value; }));
        builder.CloseComponent();

        builder.OpenComponent<NumberField<int>>(153);
        builder.AddComponentParameter(154, "Label", (string)L["IDefQty"]);
        builder.AddComponentParameter(155, "Min", (decimal?)0m);
        builder.AddComponentParameter(156, "Variant", Variant.Text);
        builder.AddComponentParameter(157, "Margin", Margin.Dense);
        builder.AddComponentParameter(158, "Class", "mr-2");
        builder.AddComponentParameter(159, "Style", "width:110px");
        builder.AddComponentParameter(160, "InvalidText", (string)L["InvalidNumber"]);
        builder.AddComponentParameter(161, "Value", modifier.IDefQty);
        builder.AddComponentParameter(162, "ValueChanged", EventCallback.Factory.Create<int>(this, value => { modifier.IDefQty = value; }));
        builder.CloseComponent();

        builder.OpenComponent<NumberField<int>>(164);
        builder.AddComponentParameter(165, "Label", (string)L["IMinSelCount"]);
        builder.AddComponentParameter(166, "Min", (decimal?)0m);
        builder.AddComponentParameter(167, "Max", (decimal?)50m);
        builder.AddComponentParameter(168, "Variant", Variant.Text);
        builder.AddComponentParameter(169, "Margin", Margin.Dense);
        builder.AddComponentParameter(170, "Class", "mr-2");
        builder.AddComponentParameter(171, "Style", "width:110px");
        builder.AddComponentParameter(172, "InvalidText", (string)L["InvalidNumber"]);
        builder.AddComponentParameter(173, "Value", modifier.IMinSelCount);
        builder.AddComponentParameter(174, "ValueChanged", EventCallback.Factory.Create<int>(this, value => { modifier.IMinSelCount = value; }));
        builder.CloseComponent();

        builder.OpenComponent<NumberField<int>>(176);
        builder.AddComponentParameter(177, "Label", (string)L["IMaxSelCount"]);
        builder.AddComponentParameter(178, "Min", (decimal?)(-1m));
        builder.AddComponentParameter(179, "Variant", Variant.Text);
        builder.AddComponentParameter(180, "Margin", Margin.Dense);
        // There is no right margin class here because this is the last field on the line.
        builder.AddComponentParameter(181, "Style", "width:110px");
        builder.AddComponentParameter(182, "InvalidText", (string)L["InvalidNumber"]);
        builder.AddComponentParameter(183, "Value", modifier.IMaxSelCount);
        builder.AddComponentParameter(184, "ValueChanged", EventCallback.Factory.Create<int>(this, value => { modifier.IMaxSelCount = value; }));
        builder.CloseComponent();

        builder.CloseElement();
    }

}
