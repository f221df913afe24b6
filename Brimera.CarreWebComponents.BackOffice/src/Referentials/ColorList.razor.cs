/*
 * Lists the product colors through the shared ConfigList, searchable by name and sorted by name,
 * and opens an edit dialog for a new or clicked color. OpenAsync edits a copy and saves it through
 * the reference-data API with create, update or delete. On success it marks the colors data as
 * changed and reloads the list through the reference captured in BuildRenderTree. Editing is only
 * wired when the "colors-edit" feature is supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Referentials.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Referentials;

/// <summary>Back-office screen for the product colors (<see cref="ProductColor"/>); the empty-id row is not listed.</summary>
[Authorize]
[Route("/products/colors")]
public class ColorList : ComponentBase
{
    /// <summary>
    /// Passed to ConfigList as EmptyIcon for the empty-list state.
    /// </summary>
    private const string PaletteIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><g><g><path d=\"M12,22C6.49,22,2,17.51,2,12S6.49,2,12,2s10,4.04,10,9c0,3.31-2.69,6-6,6h-1.77c-0.28,0-0.5,0.22-0.5,0.5 c0,0.12,0.05,0.23,0.13,0.33c0.41,0.47,0.64,1.06,0.64,1.67C14.5,20.88,13.38,22,12,22z M12,4c-4.41,0-8,3.59-8,8s3.59,8,8,8 c0.28,0,0.5-0.22,0.5-0.5c0-0.16-0.08-0.28-0.14-0.35c-0.41-0.46-0.63-1.05-0.63-1.65c0-1.38,1.12-2.5,2.5-2.5H16 c2.21,0,4-1.79,4-4C20,7.14,16.41,4,12,4z\"/><circle cx=\"6.5\" cy=\"11.5\" r=\"1.5\"/><circle cx=\"9.5\" cy=\"7.5\" r=\"1.5\"/><circle cx=\"14.5\" cy=\"7.5\" r=\"1.5\"/><circle cx=\"17.5\" cy=\"11.5\" r=\"1.5\"/></g></g></g></g>";

    [Inject] private IPosFeatures Features { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private BackOfficeChanges Changes { get; set; } = null!;
    [Inject] private ReferenceDataApiService ReferenceData { get; set; } = null!;
    [Inject] private IStringLocalizer<ReferentialsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Set by the reference capture at the end of BuildRenderTree; OpenAsync reloads through it
    /// after a save or delete.
    /// </summary>
    private ConfigList<ProductColor>? _List;

    /// <summary>
    /// Returns EventCallback.Empty when "colors-edit" is unsupported, so the New button and card
    /// clicks do nothing; a null color means a new one.
    /// </summary>
    private EventCallback Open(ProductColor? color)
    {
        if (!Features.Supports("colors-edit"))
        {
            return EventCallback.Empty;
        }

        return EventCallback.Factory.Create(this, () => OpenAsync(color));
    }

    private async Task OpenAsync(ProductColor? color)
    {
        // An existing color is copied by a serialization round trip, so the save callback changes
        // the copy and the object shown on the card stays as it was until the list reloads.
        ProductColor edited = color is null ? new ProductColor() : ObjectHelper.DeserializeObject<ProductColor>(ObjectHelper.SerializeObject(color))!;
        bool isNew = color is null;
        if (await ReferenceEditDialog.ShowAsync(
                DialogService,
                isNew ? L["NewColor"].Value : edited.Name,
                L["ColorName"].Value,
                edited.Name,
                edited.Description,
                true,
                async (name, description) =>
                {
                    edited.Name = name;
                    // A null description is stored as an empty string.
                    edited.Description = description ?? string.Empty;
                    var saved = isNew ? await ReferenceData.CreateProductColorApiAsync(edited) : await ReferenceData.UpdateProductColorApiAsync(edited);
                    return ReferenceEditDialog.Refusal(saved);
                },
                isNew ? null : async () => ReferenceEditDialog.Refusal(await ReferenceData.DeleteProductColorApiAsync(edited.ProductColorId))))
        {
            // Runs only when ShowAsync returns true; the colors flag is marked before the list
            // reloads.
            Changes.Mark(ETransferConfigDataFlag.Colors);
            await _List!.ReloadAsync();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ConfigList<ProductColor>>(0);
        builder.AddComponentParameter(1, "Title", L["ColorsTitle"].Value);
        builder.AddComponentParameter(2, "Flags", ETransferConfigDataFlag.Colors);
        builder.AddComponentParameter(3, "TotalKey", "TotalColors");
        builder.AddComponentParameter(4, "Select", (Func<ConfigObject, IEnumerable<ProductColor>?>)(config =>
            config.ProductColors?.Where(c => c.ProductColorId != Guid.Empty)));
        builder.AddComponentParameter(5, "EmptyText", L["NoColor"].Value);
        builder.AddComponentParameter(6, "EmptyIcon", PaletteIcon);
        builder.AddComponentParameter(7, "SearchText", (Func<ProductColor, string>)(c => c.Name));
        builder.AddComponentParameter(8, "Sort", (Func<IEnumerable<ProductColor>, IEnumerable<ProductColor>>)(items =>
            items.OrderBy(c => c.Name, StringComparer.CurrentCultureIgnoreCase)));
        // Open(null) is evaluated on each render, so the feature check is repeated every time the
        // list renders.
        builder.AddComponentParameter(9, "OnNew", EventCallback.Factory.Create(this, Open(null)));
        builder.AddComponentParameter(10, "NewLabel", L["NewColor"].Value);
        builder.AddAttribute(11, "Card", (RenderFragment<ProductColor>)(color => card =>
        {
            card.OpenComponent<ListCard>(12);
            card.AddComponentParameter(13, "Title", color.Name);
            card.AddComponentParameter(14, "Subtitle", color.Description);
            card.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create(this, Open(color)));
            card.CloseComponent();
        }));
        // Captures the rendered ConfigList instance so OpenAsync can call ReloadAsync on it.
        builder.AddComponentReferenceCapture(16, list => _List = (ConfigList<ProductColor>)list);
        builder.CloseComponent();
    }
}
