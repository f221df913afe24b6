/*
 * Shows a square box of Size pixels holding a product image, or a small placeholder icon when no
 * URL is known. Each time parameters are set, ImageSource is turned into a URL by
 * ProductImages.ResolveAsync, using the injected blob service and the Cache dictionary supplied by
 * the parent, and the URL is kept in _Url for rendering. _Loaded holds the last source handled, so
 * setting the same non-null source again skips the lookup.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;

using MudBlazor;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Products;

/// <summary>
/// Miniature standardisee d'une image produit.
/// </summary>
[Authorize]
public class ProductThumb : ComponentBase
{
    /// <summary>
    /// Source de l'image a alimenter.
    /// </summary>
    [Parameter]
    public string? ImageSource { get; set; }

    /// <summary>
    /// Dimension de la miniature (carree).
    /// </summary>
    [Parameter]
    public int Size { get; set; } = 52;

    /// <summary>
    /// Cache partage des images deja resolues.
    /// </summary>
    [Parameter, EditorRequired]
    public Dictionary<string, string> Cache { get; set; } = [];

    [Inject]
    private BlobDataApiService? BlobDataApiService { get; set; }

    [Inject]
    private IStringLocalizer<ProductsText>? L { get; set; }

    [Inject]
    private EstablishmentCurrency? Currency { get; set; }

    private string? _Loaded;
    private string? _Url;

    protected override async Task OnParametersSetAsync()
    {
        // The lookup is skipped only when the source is unchanged and not null. For example,
        // setting "a" and then "a" again skips the second lookup, but a null source is looked up
        // on every parameter set because _Loaded is also null.
        if (ImageSource == _Loaded && _Loaded is not null) return;

        // _Loaded is set before the await, so a repeat parameter set with the same source that
        // arrives while the lookup is still pending returns early.
        _Loaded = ImageSource;
        _Url = await ProductImages.ResolveAsync(BlobDataApiService, ImageSource, Cache);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex align-center justify-center rounded mud-background-gray pa-1");
        // Size is used for both width and height, so the box stays square; the default 52 gives
        // "width: 52px; height: 52px". Flex-shrink 0 stops a flex row from narrowing it.
        builder.AddAttribute(2, "style", $"width: {Size}px; height: {Size}px; flex-shrink: 0;");
        // _Url stays null until a lookup returns a value, so the icon shows at first and whenever
        // the lookup yields null.
        if (_Url is not null)
        {
            builder.OpenElement(3, "img");
            builder.AddAttribute(4, "src", _Url);
            builder.AddAttribute(5, "alt");
            // Caps the image at the box size and keeps its aspect ratio, so a wide image is
            // letterboxed rather than stretched.
            builder.AddAttribute(6, "style", "max-width: 100%; max-height: 100%; object-fit: contain;");
            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<MudIcon>(7);
            builder.AddComponentParameter(8, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M19 5v14H5V5h14m0-2H5c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h14c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2zm-4.86 8.86l-3 3.87L9 13.14 6 17h12l-3.86-5.14z\"/>");
            builder.AddComponentParameter(9, "Color", Color.Default);
            builder.AddComponentParameter(10, "Size", MudBlazor.Size.Small);
            builder.CloseComponent();
        }
        builder.CloseElement();
    }
}
