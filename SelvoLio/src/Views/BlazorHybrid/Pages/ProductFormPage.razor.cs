/*
 * Renders a product create/edit form page with MudBlazor components, built by hand with
 * RenderTreeBuilder instead of Razor markup. On initialization it wraps the injected source in a
 * ProductFormModel, loads the product for the optional route guid, and sets the layout title.
 * Rendering shows an alert until loading succeeds, then a form whose fields read from form.Product
 * and write back through setter lambdas or the model's Select methods. The small Add helpers wrap
 * each field in its own region so their inner sequence numbers can restart at 0.
 */
using SelvoLio.Views.BlazorHybrid.Layout;
using SelvoLio.Views.BlazorShared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Color = MudBlazor.Color;

namespace SelvoLio.Views.BlazorHybrid.Pages;

/// <summary>Fiche produit : création (<see cref="ProductId"/> nul) ou modification (route avec guid).</summary>
[Route("/product")]
[Route("/product/{ProductId:guid}")]
public class ProductFormPage : ComponentBase
{
    /// <summary>
    /// Built in OnInitializedAsync before the await, so it is already set when the first render
    /// happens during the load.
    /// </summary>
    private ProductFormModel? _Form;
    /// <summary>
    /// Stays false both while LoadAsync is pending and when it returns false, so either case
    /// renders the alert.
    /// </summary>
    private bool _Loaded;

    [Parameter]
    public Guid? ProductId { get; set; }

    [CascadingParameter]
    private AdminLayout? Layout { get; set; }

    [Inject]
    private ApiProductFormSource Source { get; set; } = null!;

    protected override async Task OnInitializedAsync()
    {
        _Form = new ProductFormModel(Source);
        // On the plain /product route ProductId is null, and LoadAsync receives that null. Its
        // boolean result alone picks the render branch.
        _Loaded = await _Form.LoadAsync(ProductId);
        // Layout is null when no AdminLayout cascades the value, and then no title is set. The
        // product name is used only after a successful load.
        Layout?.SetTitle(_Loaded ? _Form.Product!.Name : "Fiche produit", "/lab/products");
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!_Loaded)
        {
            builder.OpenComponent<MudAlert>(0);
            builder.AddComponentParameter(1, "Severity", Severity.Error);
            builder.AddComponentParameter(2, "Class", "ma-4");
            // Shows the model's Error text, or the loading text while Error is still null, for
            // example during the first render before the load completes.
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(content => content.AddContent(4, _Form?.Error ?? "Chargement…")));
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<MudContainer>(5);
        builder.AddComponentParameter(6, "MaxWidth", MaxWidth.Small);
        builder.AddComponentParameter(7, "Class", "py-3");
        // Passing BuildForm as the fragment means the form body is rebuilt each time the container
        // renders its content.
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)BuildForm);
        builder.CloseComponent();
    }

    private void BuildForm(RenderTreeBuilder builder)
    {
        // The null-forgiving operators in this method rely on BuildForm only being reached once
        // _Loaded is true.
        ProductFormModel form = _Form!;

        // Read once into a local so the lambda below shows the value taken at this render.
        string? timings = form.Timings;
        if (timings != null)
        {
            builder.OpenComponent<MudAlert>(0);
            builder.AddComponentParameter(1, "Severity", Severity.Info);
            builder.AddComponentParameter(2, "Dense", true);
            builder.AddComponentParameter(3, "Class", "mb-3");
            builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(content => content.AddContent(5, timings)));
            builder.CloseComponent();
        }

        // Region sequence numbers 10 to 25 sit above the alert's 0 to 5, so every frame at this
        // level has a fixed number. The sub-category's current value is the id turned into a
        // string to match the string-valued select.
        AddSelect(builder, 10, "Catégorie", form.SelectedCategoryId, form.SelectCategory, form.Categories);
        AddSelect(builder, 11, "Sous-catégorie", form.Product!.ProductSubCategoryId.ToString(), form.SelectSubCategory, form.SubCategories);

        AddTextField(builder, 12, "Nom", true, form.Product!.Name, value => form.Product!.Name = value);
        AddTextField(builder, 13, "Code interne", false, form.Product!.InternalCode, value => form.Product!.InternalCode = value);

        AddNumericField(builder, 14, "Prix TTC", true, form.Product!.StandardUnitSellPrice, value => form.Product!.StandardUnitSellPrice = value);
        AddNumericField(builder, 15, "Prix 1", false, form.Product!.HighUnitSellPrice, value => form.Product!.HighUnitSellPrice = value);
        AddNumericField(builder, 16, "Prix 2", false, form.Product!.LowUnitSellPrice, value => form.Product!.LowUnitSellPrice = value);
        // Prices 3 to 5 appear only when their PricingOptions flag is set. Their sequence numbers
        // stay fixed, so a hidden field does not shift how the fields after it are matched between
        // renders.
        if (form.PricingOptions.IsPrice3Enabled)
            AddNumericField(builder, 17, "Prix 3", false, form.Product!.UnitSellPrice3, value => form.Product!.UnitSellPrice3 = value);
        if (form.PricingOptions.IsPrice4Enabled)
            AddNumericField(builder, 18, "Prix 4", false, form.Product!.UnitSellPrice4, value => form.Product!.UnitSellPrice4 = value);
        if (form.PricingOptions.IsPrice5Enabled)
            AddNumericField(builder, 19, "Prix 5", false, form.Product!.UnitSellPrice5, value => form.Product!.UnitSellPrice5 = value);
        AddNumericField(builder, 20, "Prix formule", false, form.Product!.SetUnitSellPrice, value => form.Product!.SetUnitSellPrice = value);

        AddNumericField(builder, 21, "Dont éco-part DEEE", false, form.Product!.ExtraD1, value => form.Product!.ExtraD1 = value);
        AddNumericField(builder, 22, "Dont éco-part DEA", false, form.Product!.ExtraD2, value => form.Product!.ExtraD2 = value);

        // A null OffSales counts as not off-sales, so the TVA select is shown. It is left out only
        // when OffSales is exactly true.
        if (form.Product!.OffSales != true)
            AddSelect(builder, 23, "TVA", form.Product!.TaxCode, form.SelectTax, form.Taxes);

        AddSelect(builder, 24, "Type de bien", form.Product!.AccountingAccountGroupCode,
            value => form.Product!.AccountingAccountGroupCode = value, ProductFormModel.PropertyTypes);

        builder.OpenComponent<MudSwitch<bool>>(25);
        builder.AddComponentParameter(26, "Color", Color.Primary);
        builder.AddComponentParameter(27, "Label", "Hors CA");
        // The switch shows null as off. Any toggle stores a concrete true or false.
        builder.AddComponentParameter(28, "Value", form.Product!.OffSales == true);
        // Because the callback targets this page, the page re-renders after a toggle, and the TVA
        // select appears or disappears.
        builder.AddComponentParameter(29, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => form.Product!.OffSales = value));
        builder.CloseComponent();
    }

    /// <summary>
    /// Every select built here is marked Required. The choice values and the bound value are
    /// compared as strings.
    /// </summary>
    private void AddSelect(RenderTreeBuilder builder, int sequence, string label, string? value, Action<string> onChanged, ProductFormModel.Choice[] choices)
    {
        // The region gives the numbers 0 to 12 used below their own scope, so each call can reuse
        // them without clashing with other fields.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudSelect<string>>(0);
        builder.AddComponentParameter(1, "Value", value);
        // Made with this page as receiver, so after onChanged runs the page re-renders with the
        // updated model.
        builder.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<string>(this, onChanged));
        builder.AddComponentParameter(3, "Label", label);
        builder.AddComponentParameter(4, "Required", true);
        builder.AddComponentParameter(5, "Variant", Variant.Outlined);
        builder.AddComponentParameter(6, "Margin", Margin.Dense);
        builder.AddComponentParameter(7, "Class", "mb-3");
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(items =>
        {
            // Every item shares sequence 9, as frames emitted inside a loop do. Items render in
            // array order.
            foreach (ProductFormModel.Choice choice in choices)
            {
                items.OpenComponent<MudSelectItem<string>>(9);
                items.AddComponentParameter(10, "Value", choice.Value);
                items.AddComponentParameter(11, "ChildContent", (RenderFragment)(content => content.AddContent(12, choice.Label)));
                items.CloseComponent();
            }
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void AddTextField(RenderTreeBuilder builder, int sequence, string label, bool required, string? value, Action<string> onChanged)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTextField<string>>(0);
        builder.AddComponentParameter(1, "Label", label);
        builder.AddComponentParameter(2, "Required", required);
        builder.AddComponentParameter(3, "Variant", Variant.Outlined);
        builder.AddComponentParameter(4, "Margin", Margin.Dense);
        builder.AddComponentParameter(5, "Class", "mb-3");
        builder.AddComponentParameter(6, "Value", value);
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<string>(this, onChanged));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// T is inferred from the property and its setter lambda, so each field gets a MudNumericField
    /// of that property's own type.
    /// </summary>
    private void AddNumericField<T>(RenderTreeBuilder builder, int sequence, string label, bool required, T value, Action<T> onChanged)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudNumericField<T>>(0);
        builder.AddComponentParameter(1, "Label", label);
        builder.AddComponentParameter(2, "Required", required);
        builder.AddComponentParameter(3, "Variant", Variant.Outlined);
        builder.AddComponentParameter(4, "Margin", Margin.Dense);
        builder.AddComponentParameter(5, "Class", "mb-3");
        builder.AddComponentParameter(6, "Value", value);
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<T>(this, onChanged));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
