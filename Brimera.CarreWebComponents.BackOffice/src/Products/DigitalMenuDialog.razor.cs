/*
 * Hosts a MudBlazor dialog that steps through a list of product lines, loading each product in
 * full through the product API and letting the user edit its long name, menu description and
 * image. When a product loads, its serialized form is stored, and that copy is later compared with
 * the current object to tell whether anything changed. Moving to another product or quitting first
 * calls SaveCurrentAsync, and a failed save keeps the user on the current product. Any successful
 * save sets a flag that the dialog returns to OpenAsync when it closes, and it also marks POS data
 * as changed in the shared BackOfficeChanges service. The render tree is built by hand in code.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products;

/// <summary>
/// Digital menu editor, carousel mode: the product sheets of every filtered product are
/// edited one after the other without returning to the list. Switching to another product
/// saves the current one on the spot (<see cref="SaveCurrentAsync"/>). Quitting tells the
/// caller whether something was saved.
/// </summary>
[Authorize]
public class DigitalMenuDialog : ComponentBase
{
    /// <summary>
    /// Cascaded by the MudBlazor dialog host; QuitAsync uses it to close the dialog with the
    /// changed flag as its result.
    /// </summary>
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = null!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IDialogService DialogService { get; set; } = null!;

    /// <summary>
    /// Marked with POSData after each successful save, so other back-office parts can see that the
    /// data needs to be transferred.
    /// </summary>
    [Inject]
    private BackOfficeChanges Changes { get; set; } = null!;

    [Inject]
    private AIService AIService { get; set; } = null!;

    [Inject]
    private ProductApiService ProductApiService { get; set; } = null!;

    [Inject]
    private BackOfficeFeatures Features { get; set; } = null!;

    [Inject]
    private IStringLocalizer<ProductsText> L { get; set; } = null!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>Products to step through, in display order.</summary>
    [Parameter, EditorRequired]
    public IReadOnlyList<ProductLine> Products { get; set; } = Array.Empty<ProductLine>();

    /// <summary>
    /// Opens the digital menu editor over <paramref name="products"/>, returning whether
    /// something actually changed (so the list knows if it has to refresh).
    /// </summary>
    public static async Task<bool> OpenAsync(IDialogService dialogService, IReadOnlyList<ProductLine> products)
    {
        // An empty list never opens the dialog, because LoadAsync and the header would index
        // Products[0].
        if (products.Count == 0)
        {
            return false;
        }

        DialogParameters parameters = new() { { nameof(Products), products } };
        // Escape and backdrop clicks are turned off and the header is hidden, so closing goes
        // through the back action wired to QuitAsync, which saves first.
        DialogOptions options = new()
        {
            MaxWidth = MaxWidth.Large,
            FullWidth = true,
            NoHeader = true,
            CloseOnEscapeKey = false,
            BackdropClick = false
        };

        // The first await gets the dialog reference, and the second waits until the dialog is
        // closed.
        DialogResult result = await (await dialogService.ShowAsync<DigitalMenuDialog>(null, parameters, options)).Result;
        // Only an Ok result carrying true gives true; a cancel, a null result or data that isn't a
        // bool all give false.
        return result is not null && !result.Canceled && result.Data is bool changed && changed;
    }

    /// <summary>
    /// Null until a load succeeds, and null again after a failed load, which hides the sheet and
    /// makes saving a no-op.
    /// </summary>
    private Product? _Product;
    /// <summary>
    /// Position in Products; it changes only after the current product has been saved or found
    /// unchanged.
    /// </summary>
    private int _Index;
    /// <summary>
    /// While set, it disables the inputs and navigation and shows the progress bar.
    /// </summary>
    private bool _Busy;
    /// <summary>
    /// Once set by a successful save it stays set for the rest of the dialog, even if later
    /// products are left unsaved.
    /// </summary>
    private bool _Changed;
    /// <summary>
    /// Serialized form of the product as loaded; empty when nothing was loaded.
    /// </summary>
    private string _Snapshot = string.Empty;
    private string? _LoadError;
    /// <summary>
    /// Cleared on every load, so one product's AI message doesn't carry over to the next.
    /// </summary>
    private string? _AiStatus;
    /// <summary>
    /// Appended after the AI button label; stays empty when AI is disabled.
    /// </summary>
    private string _AiQualifier = string.Empty;
    /// <summary>
    /// Passed as the Cache of every ProductThumb for the dialog's lifetime, so it is shared across
    /// all products stepped through.
    /// </summary>
    private readonly Dictionary<string, string> _Thumbs = new();

    protected override async Task OnInitializedAsync()
    {
        // The product loads before the AI qualifier is fetched, so a slow qualifier call doesn't
        // delay the sheet.
        await LoadAsync();

        if (Features.AiEnabled)
        {
            _AiQualifier = await AIService.GetAiSourceQualifierAsync();
        }
    }

    /// <summary>
    /// Loads the current product fully (the list only carries a subset of the columns, so
    /// catalog sheet and image are fetched here) and snapshots it for change detection.
    /// </summary>
    private async Task LoadAsync()
    {
        // The error and AI status are reset before fetching, so a stale message isn't shown next
        // to the new product.
        _Busy = true;
        _LoadError = null;
        _AiStatus = null;

        try
        {
            ApiResult<Product> result = await ProductApiService.GetProductApiAsync(Products[_Index].ProductId);

            // A missing result, an unsuccessful result or null data all leave _Product null.
            _Product = result?.IsSuccess == true && result.Data is not null ? result.Data : null;
            // The API's error message is shaped by ApiMessages.ForDisplay, even when the result
            // itself is null.
            _LoadError = _Product is null ? $"{L["Error"]} : {ApiMessages.ForDisplay(result?.ErrorMessage)}" : null;
            _Snapshot = _Product is null ? string.Empty : ObjectHelper.SerializeObject(_Product);
        }
        finally
        {
            _Busy = false;
        }
    }

    /// <summary>
    /// Saves the product currently on screen if it changed since it was loaded. Returns true
    /// when there is nothing more to save (no change, or a successful save), false when the
    /// save failed and the caller has to stay where it is.
    /// </summary>
    private async Task<bool> SaveCurrentAsync()
    {
        // Change detection compares serialized text. For example, typing into LongName and then
        // restoring its original text gives an identical string, so no save is made.
        if (_Product is null || ObjectHelper.SerializeObject(_Product) == _Snapshot)
        {
            return true;
        }

        _Busy = true;

        try
        {
            // An exception from this call is not caught here, but the finally block still clears
            // _Busy.
            ApiResult<Product> result = await ProductApiService.SaveProductApiAsync(_Product);
            // On failure the snapshot is left as it was, so the next navigation or quit tries the
            // save again.
            if (!result.IsSuccess)
            {
                Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(result.ErrorMessage)}", Severity.Error);
                return false;
            }

            Changes.Mark(ETransferConfigDataFlag.POSData);
            _Changed = true;
            return true;
        }
        finally
        {
            _Busy = false;
        }
    }

    private async Task GoToAsync(int index)
    {
        // An out-of-range index returns before any save. For example, with 3 products, index 3 or
        // -1 does nothing; a failed save also blocks the move.
        if (index < 0 || index >= Products.Count || !await SaveCurrentAsync())
        {
            return;
        }

        // The index advances only after the save succeeded, and LoadAsync then replaces both the
        // product and the snapshot.
        _Index = index;
        await LoadAsync();
    }

    private async Task QuitAsync()
    {
        // Short-circuit: the confirmation box appears only when the save fails. A null answer from
        // dismissing the box counts as no, through the comparison with true.
        bool quit = await SaveCurrentAsync() || await DialogService.ShowMessageBoxAsync(
            L["Confirm"], L["QuitWithoutSaving"], L["Yes"], null, L["No"]) == true;
        if (quit)
        {
            // Reports whether any earlier save succeeded, even when the current product's edits
            // are being abandoned.
            MudDialog.Close(DialogResult.Ok(_Changed));
        }
    }

    private async Task DescribeWithAiAsync()
    {
        if (_Product is null)
        {
            return;
        }

        _Busy = true;

        try
        {
            // Only the product's name is sent to describe it.
            string? description = await AIService.DescribeProductAsync(_Product.Name);

            if (string.IsNullOrWhiteSpace(description))
            {
                _AiStatus = L["NoAiDescription"];
            }
            else
            {
                // Writing into the product changes its serialized form, so the generated text is
                // saved on the next navigation or quit.
                _Product.CatalogDescription = description;
                _AiStatus = L["DescriptionGenerated"];
            }
        }
        catch (Exception exception)
        {
            // Failures are shown in the status caption instead of being thrown to the event
            // handler.
            _AiStatus = $"{L["Error"]} : {exception.Message}";
        }
        finally
        {
            _Busy = false;
        }
    }

    /// <summary>
    /// Opens the image picker and puts the chosen code in the product; cancelling keeps the
    /// current image.
    /// </summary>
    private async Task SelectImageAsync()
    {
        if (_Product is null)
        {
            return;
        }

        // The picker opens with the product's current image preselected.
        DialogParameters parameters = new()
        {
            { nameof(ImagePickerDialog.Category), "ProductNormal" },
            { nameof(ImagePickerDialog.SelectedCode), _Product.ImagePath }
        };

        DialogResult result = await (await DialogService.ShowAsync<ImagePickerDialog>(
            L["SelectImage"], parameters, new DialogOptions { MaxWidth = MaxWidth.ExtraExtraLarge, FullWidth = true })).Result;

        // An empty string is treated like a cancel, so the current image stays.
        if (result is not null && !result.Canceled && result.Data is string picked && picked.Length > 0)
        {
            _Product.ImagePath = picked;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The sequence numbers are fixed per call site so Blazor can match frames between renders;
        // branches and helpers use separate ranges.
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "ContentClass", "pa-0");
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<FormDialogHeader>(3);
            content.AddComponentParameter(4, "Busy", _Busy);
            content.AddComponentParameter(5, "Overline", (string)L["DigitalMenu"]);
            // The title comes from the list line rather than the loaded product, so it still shows
            // when loading failed.
            content.AddComponentParameter(6, "Title", Products[_Index].Name);
            content.AddComponentParameter(7, "OnBack", EventCallback.Factory.Create(this, QuitAsync));
            content.AddComponentParameter(8, "BackLabel", (string)L["Back"]);
            // Navigation is rendered by BuildNavigation inside the header's Actions slot.
            content.AddAttribute(9, "Actions", (RenderFragment)BuildNavigation);
            content.CloseComponent();

            content.OpenElement(29, "div");
            content.AddAttribute(30, "class", "pa-4");

            if (_Busy)
            {
                content.OpenComponent<MudProgressLinear>(31);
                content.AddComponentParameter(32, "Color", Color.Primary);
                content.AddComponentParameter(33, "Indeterminate", true);
                content.AddComponentParameter(34, "Class", "mb-2");
                content.CloseComponent();
            }

            // A load error replaces the sheet, so there are no inputs bound to a null product.
            if (_LoadError != null)
            {
                content.OpenComponent<MudText>(35);
                content.AddComponentParameter(36, "Color", Color.Error);
                content.AddAttribute(37, "ChildContent", (RenderFragment)(text => text.AddContent(38, _LoadError)));
                content.CloseComponent();
            }
            else if (_Product is Product product)
            {
                BuildSheet(content, product);
            }

            content.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>Previous / position / next controls, shown only when there is more than one product.</summary>
    private void BuildNavigation(RenderTreeBuilder builder)
    {
        // With a single product, the header shows no navigation at all.
        if (Products.Count <= 1)
        {
            return;
        }

        builder.OpenComponent<MudIconButton>(10);
        builder.AddComponentParameter(11, "Icon", Icons.Material.Filled.ChevronLeft);
        // Disabled at the first product, mirroring the bounds check in GoToAsync.
        builder.AddComponentParameter(12, "Disabled", _Busy || _Index == 0);
        builder.AddComponentParameter(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GoToAsync(_Index - 1)));
        builder.AddComponentParameter(14, "aria-label", L["Previous"].Value);
        builder.CloseComponent();

        builder.OpenComponent<MudText>(16);
        builder.AddComponentParameter(17, "Typo", Typo.body2);
        builder.AddAttribute(18, "ChildContent", (RenderFragment)(text =>
        {
            // The position is shown one-based: _Index 0 of 5 products displays as "1 / 5".
            text.AddContent(19, _Index + 1);
            text.AddContent(20, " / ");
            text.AddContent(21, Products.Count);
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudIconButton>(23);
        builder.AddComponentParameter(24, "Icon", Icons.Material.Filled.ChevronRight);
        // Disabled at the last product; with 5 products that is _Index 4.
        builder.AddComponentParameter(25, "Disabled", _Busy || _Index == Products.Count - 1);
        builder.AddComponentParameter(26, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GoToAsync(_Index + 1)));
        builder.AddComponentParameter(27, "aria-label", L["Next"].Value);
        builder.CloseComponent();
    }

    /// <summary>Catalog sheet (long name, menu description, AI) and digital menu image of the product.</summary>
    private void BuildSheet(RenderTreeBuilder builder, Product product)
    {
        builder.OpenComponent<MudText>(39);
        builder.AddComponentParameter(40, "Typo", Typo.subtitle2);
        builder.AddComponentParameter(41, "Class", "mb-1");
        builder.AddAttribute(42, "ChildContent", (RenderFragment)(text => text.AddContent(43, (string)L["CatalogSheet"])));
        builder.CloseComponent();

        builder.OpenComponent<MudTextField<string>>(45);
        builder.AddComponentParameter(46, "Label", (string)L["LongName"]);
        builder.AddComponentParameter(47, "Disabled", _Busy);
        builder.AddComponentParameter(48, "Margin", Margin.Dense);
        builder.AddComponentParameter(49, "Variant", Variant.Outlined);
        builder.AddComponentParameter(50, "Class", "mb-2");
        builder.AddComponentParameter(51, "Value", product.LongName);
        // Edits go straight into the loaded product, and that makes its serialization differ from
        // the snapshot.
        builder.AddComponentParameter(52, "ValueChanged", EventCallback.Factory.Create<string>(this, value => product.LongName = value));
        builder.CloseComponent();

        builder.OpenComponent<MudTextField<string>>(54);
        builder.AddComponentParameter(55, "Label", (string)L["MenuDescription"]);
        builder.AddComponentParameter(56, "Disabled", _Busy);
        builder.AddComponentParameter(57, "Lines", 4);
        builder.AddComponentParameter(58, "Margin", Margin.Dense);
        builder.AddComponentParameter(59, "Variant", Variant.Outlined);
        builder.AddComponentParameter(60, "Class", "mb-2");
        builder.AddComponentParameter(61, "Value", product.CatalogDescription);
        // Also the field that DescribeWithAiAsync overwrites, so a generated text shows up here
        // after the re-render.
        builder.AddComponentParameter(62, "ValueChanged", EventCallback.Factory.Create<string>(this, value => product.CatalogDescription = value));
        builder.CloseComponent();

        if (Features.AiEnabled)
        {
            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "class", "d-flex align-center mb-4");

            builder.OpenComponent<MudButton>(65);
            builder.AddComponentParameter(66, "Variant", Variant.Outlined);
            builder.AddComponentParameter(67, "StartIcon", Icons.Material.Filled.AutoAwesome);
            builder.AddComponentParameter(68, "Disabled", _Busy);
            builder.AddComponentParameter(69, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DescribeWithAiAsync));
            builder.AddComponentParameter(70, "Class", "mr-2");
            builder.AddAttribute(71, "ChildContent", (RenderFragment)(label =>
            {
                label.AddContent(72, (string)L["DescribeWithAi"]);
                label.AddContent(73, " ");
                label.AddContent(74, _AiQualifier);
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(76);
            builder.AddComponentParameter(77, "Typo", Typo.caption);
            // Shows the result of the last AI request, or nothing after a load.
            builder.AddAttribute(78, "ChildContent", (RenderFragment)(text => text.AddContent(79, _AiStatus)));
            builder.CloseComponent();

            builder.CloseElement();
        }

        builder.OpenComponent<MudText>(80);
        builder.AddComponentParameter(81, "Typo", Typo.subtitle2);
        builder.AddComponentParameter(82, "Class", "mb-1");
        builder.AddAttribute(83, "ChildContent", (RenderFragment)(text => text.AddContent(84, (string)L["DigitalMenuImage"])));
        builder.CloseComponent();

        builder.OpenElement(86, "div");
        builder.AddAttribute(87, "class", "d-flex align-center");

        builder.OpenComponent<ProductThumb>(88);
        builder.AddComponentParameter(89, "ImageSource", product.ImagePath);
        builder.AddComponentParameter(90, "Size", 96);
        // The cache shared with ProductThumb persists across product switches.
        builder.AddComponentParameter(91, "Cache", _Thumbs);
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(93);
        builder.AddComponentParameter(94, "Variant", Variant.Outlined);
        builder.AddComponentParameter(95, "StartIcon", Icons.Material.Filled.FolderOpen);
        builder.AddComponentParameter(96, "Disabled", _Busy);
        builder.AddComponentParameter(97, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectImageAsync));
        builder.AddComponentParameter(98, "Class", "mx-2");
        builder.AddAttribute(99, "ChildContent", (RenderFragment)(label =>
            label.AddContent(100, string.IsNullOrEmpty(product.ImagePath) ? (string)L["SelectImage"] : product.ImagePath)));
        builder.CloseComponent();

        builder.OpenComponent<MudIconButton>(102);
        builder.AddComponentParameter(103, "Icon", Icons.Material.Filled.Delete);
        // Disabled when there is no image to remove.
        builder.AddComponentParameter(104, "Disabled", _Busy || string.IsNullOrEmpty(product.ImagePath));
        builder.AddComponentParameter(105, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
        {
            // Clearing the path counts as a change and is saved with the product on the next
            // navigation or quit.
            product.ImagePath = string.Empty;
        }));
        builder.AddComponentParameter(106, "aria-label", L["RemoveImage"].Value);
        builder.CloseComponent();

        builder.CloseElement();
    }
}
