/*
 * Saves an edited plan location item through at most two API calls and returns either an error
 * text or the item last confirmed by the server. Business fields and geometry are compared with
 * previous separately, and a null group, colour or profile counts as empty. The update keeps the
 * old geometry, and the later move call applies the new one. Any failure stops the sequence and
 * returns the latest confirmed item.
 */
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using static Brimera.CarreWebComponents.BackOffice.Components.ApiMessages;

namespace Brimera.CarreWebComponents.BackOffice.Referentials;

/// <summary>
/// Enregistrement d'une case du menu d'actions du plan : les champs métier par un appel
/// <c>update</c>, puis la géométrie par un appel <c>move</c> seulement si elle a changé.
/// </summary>
internal static class PlanTableSave
{
    internal static async Task<(string? Error, SalesLocationItem Item)> RunAsync(
        SalesLocationItemApiService api, SalesLocationItem previous, SalesLocationItem edited)
    {
        bool placementChanged = edited.Top != previous.Top || edited.Left != previous.Left
            || edited.Width != previous.Width || edited.Height != previous.Height;
        bool fieldsChanged = edited.Name != previous.Name || edited.SalesTypeId != previous.SalesTypeId
            || edited.Capacity != previous.Capacity || (edited.Group ?? string.Empty) != (previous.Group ?? string.Empty)
            || edited.ImageSource != previous.ImageSource || (edited.ForeColor ?? string.Empty) != (previous.ForeColor ?? string.Empty)
            || (edited.ProfilId ?? string.Empty) != (previous.ProfilId ?? string.Empty);

        // Starts as previous so that a failure on the first call returns the unchanged item. When
        // nothing changed at all, the update is still sent.
        SalesLocationItem item = previous;
        // La mise à jour garde l'ancien placement ; elle n'est pas envoyée lorsque seul le placement a bougé.
        if (fieldsChanged || !placementChanged)
        {
            // The serialize and deserialize round trip produces a separate object, so resetting
            // its geometry leaves edited untouched for the move below.
            var toUpdate = ObjectHelper.DeserializeObject<SalesLocationItem>(
                ObjectHelper.SerializeObject(edited, excludeNull: false))!;
            toUpdate.Top = previous.Top;
            toUpdate.Left = previous.Left;
            toUpdate.Width = previous.Width;
            toUpdate.Height = previous.Height;
            ApiResult<SalesLocationItem> update = await api.UpdateSalesLocationItemApiAsync(toUpdate);
            // An empty string stands in for a missing message, which keeps the result a failure
            // for callers, since a null error means success.
            if (!update.IsSuccess || update.Data is null) return (update.ErrorMessage.ForDisplay() ?? string.Empty, item);
            item = update.Data;
        }

        if (placementChanged)
        {
            var placement = new SalesLocationItemPlacement
            {
                SalesLocationItemId = edited.SalesLocationItemId,
                Top = edited.Top,
                Left = edited.Left,
                Width = edited.Width,
                Height = edited.Height
            };
            ApiResult<SalesLocationItem[]> move = await api.MoveSalesLocationItemsApiAsync([placement]);
            // An empty result array counts as a failure; otherwise the first returned item
            // replaces the update's result.
            if (!move.IsSuccess || move.Data is not { Length: > 0 }) return (move.ErrorMessage.ForDisplay() ?? string.Empty, item);
            item = move.Data[0];
        }

        return (null, item);
    }
}
