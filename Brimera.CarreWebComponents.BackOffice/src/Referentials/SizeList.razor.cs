/*
 * Opens an edit dialog for one product size, either a blank new one or an existing one, and hands
 * the dialog callbacks that create, update or delete it through the reference-data API. The API
 * result goes through ReferenceEditDialog.Refusal before the dialog gets it. When the dialog
 * reports a save, the sizes are flagged as changed and the list reloads.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Referentials.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Referentials
{
    [Authorize]
    [Route("/products/sizes")]
    public partial class SizeList
    {
        /// <summary>
        /// Assigned after construction (null! only silences the warning) and used here solely to
        /// reload.
        /// </summary>
        private ConfigList<ProductSize> _List = null!;

        private async Task OpenAsync(ProductSize? size)
        {
            // Edits a serialized copy so the card keeps its old values if the dialog is cancelled
            // or the API refuses.
            ProductSize edited = size is null
                ? new ProductSize()
                : ObjectHelper.DeserializeObject<ProductSize>(ObjectHelper.SerializeObject(size, false), false)!;
            // Captured by the callbacks: it picks create or update, and a new size gets no delete
            // callback.
            bool isNew = size is null;
            bool saved = await ReferenceEditDialog.ShowAsync(DialogService, isNew ? L["NewSize"] : edited.Name,
                L["SizeName"], edited.Name, edited.Description, true,
                async (name, description) =>
                {
                    edited.Name = name;
                    // A missing description is stored as an empty string, not null.
                    edited.Description = description ?? string.Empty;
                    ApiResult<ProductSize> result = isNew ? await ReferenceData.CreateProductSizeApiAsync(edited)
                                                          : await ReferenceData.UpdateProductSizeApiAsync(edited);
                    return ReferenceEditDialog.Refusal(result);
                },
                isNew ? null : async () => ReferenceEditDialog.Refusal(await ReferenceData.DeleteProductSizeApiAsync(edited.ProductSizeId)));
            if (saved)
            {
                // Marks the sizes as changed before reloading so other screens see the change.
                Changes.Mark(ETransferConfigDataFlag.ProductSizes);
                await _List.ReloadAsync();
            }
        }
    }
}
