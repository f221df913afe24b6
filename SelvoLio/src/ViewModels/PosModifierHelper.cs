/*
 * Converts between a saved order line with its modifier sub-lines and the editable per-unit model
 * the modifier screen binds to. CreateFromAddInfo builds one group model per usable product
 * modifier and fills each with the products on that modifier's page. When the parent's AddInfo
 * already holds sub-lines, it restores their quantities, prices and discounts divided by the
 * parent quantity. RecomputeAddInfo does the reverse: it multiplies the per-unit values back by
 * the parent quantity and rewrites model.AddInfo.Details in place. The two directions match
 * sub-lines through LevelInSet, which must equal the group's Index, and ProductId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimera.Objects;
using Brimera.Objects.Pos;
using Brimera.Objects.Services;
using SelvoLio.Views;

namespace SelvoLio.ViewModels;

public static class PosModifierHelper
{
    /// <summary>
    /// Recalcule l'AddSalesOrderDetailInfo à partir du modèle courant (quantité principale + toutes les modifications).
    /// </summary>
    public static AddSalesOrderDetailInfo RecomputeAddInfo(PosSalesOrderDetailWithModifierModel model)
    {
        // The returned object is model.AddInfo itself. Its Details list is cleared and rebuilt, so
        // any earlier sub-lines are replaced, not merged.
        var original = model.AddInfo;
        original.Details.Clear();
        foreach (var pmm in model.ProductModifierModels)
        {
            foreach (var mod in pmm.ModifierSalesOrderDetailModels)
            {
                // Choices left at zero produce no sub-line. On reload they are restored as 0
                // because no matching detail is found.
                if (mod.Qty == 0)
                    continue;

                var modInfo = new AddSalesOrderDetailInfo();
                modInfo.ForceNewSalesOrderDetail = true;
                // The per-unit modifier quantity is scaled to the whole line and rounded to a
                // whole number. Example: 1 per unit × 2.5 units gives 2.5, which rounds away from
                // zero to 3.
                modInfo.Qty = Math.Round(mod.Qty * model.Qty, 0, MidpointRounding.AwayFromZero);
                modInfo.ProductId = mod.Product.ProductId;
                modInfo.UnitPrice = mod.UnitPrice;
                // The model keeps the discount per parent unit, so it is scaled back to a line
                // total here and rounded to cents. Example: -0.25 × 3 gives -0.75.
                modInfo.DiscountValue = Math.Round(mod.DiscountValue * (decimal)model.Qty, 2, MidpointRounding.AwayFromZero);
                // FillProductModifierModel finds this sub-line again by matching LevelInSet to the
                // group index.
                modInfo.LevelInSet = pmm.Index;
                modInfo.ParentSalesOrderDetailId = model.SalesOrderDetailId;
                modInfo.DetailType = DetailTypeFlags.CompoElement;
                // Sub-lines that were loaded from saved data keep their flags, tax, price type and
                // nested details. Newly picked choices get only the fields set above.
                if (mod.AddInfo != null)
                {
                    modInfo.IsFree = mod.AddInfo.IsFree;
                    modInfo.Adjective1 = mod.AddInfo.Adjective1;
                    modInfo.Adjective2 = mod.AddInfo.Adjective2;
                    modInfo.Adjective3 = mod.AddInfo.Adjective3;
                    modInfo.SendStatus = mod.AddInfo.SendStatus;
                    modInfo.TaxId = mod.AddInfo.TaxId;
                    modInfo.PriceType = mod.AddInfo.PriceType;
                    modInfo.DiscountPercentInfo = mod.AddInfo.DiscountPercentInfo;
                    modInfo.Details.AddRange(mod.AddInfo.Details);
                }
                // Gives the new sub-line, and everything nested under it, the same Level as the
                // parent line.
                SetLevel(modInfo, original.Level);
                original.Details.Add(modInfo);
            }
        }

        return original;
    }

    /// <summary>
    /// Recurses depth-first through every nested Details list, giving each entry the same level.
    /// </summary>
    internal static void SetLevel(AddSalesOrderDetailInfo info, int level)
    {
        info.Level = level;
        foreach (var detail in info.Details)
        {
            SetLevel(detail, level);
        }
    }

    public static PosSalesOrderDetailWithModifierModel CreateFromAddInfo(
        AddSalesOrderDetailInfo addInfo,
        Product product,
        PosAppearanceConfig PosAppearanceConfig,
        ViewModelService viewModelService)
    {
        // SalesOrderDetailId comes from the line being replaced. RecomputeAddInfo later writes it
        // as ParentSalesOrderDetailId on each sub-line.
        var model = new PosSalesOrderDetailWithModifierModel
        {
            Name = ProductTranslationService.GetTranslatedName(product.ExternalRef ?? product.Name, product.Name ?? string.Empty),
            Qty = addInfo.Qty,
            AddInfo = addInfo,
            SalesOrderDetailId = addInfo.SalesOrderDetailIdToReplace
        };

        int indexPmm = 0;
        foreach (var pm in product.ProductModifiers)
        {
            // A modifier whose group or item maximum selection count is 0 is skipped without using
            // up an index. This keeps group indexes aligned with the LevelInSet values written by
            // RecomputeAddInfo.
            if (pm.GMaxSelCount == 0 || pm.IMaxSelCount == 0)
                continue;

            // The model is passed in as the parent before it is filled, so the fill step can read
            // the parent's Qty and AddInfo.Details.
            var pmm = new PosProductModifierModel(product, indexPmm++, pm, PosAppearanceConfig, model);
            FillProductModifierModel(pmm, viewModelService);
            model.ProductModifierModels.Add(pmm);
        }

        return model;
    }

    private static void FillProductModifierModel(PosProductModifierModel pmm, ViewModelService viewModelService)
    {
        // Takes the page's items that have a product, sorted by OrderingIndex, and keeps the first
        // item for each product id, so a product appears once per group.
        var alreadyProduct = viewModelService.ProductItemService.GetProductItemsById(pmm.ProductModifier.PageId)
            .Where(it => it.ProductId.HasValue)
            .OrderBy(it => it.OrderingIndex)
            .GroupBy(it => it.ProductId!.Value)
            .ToDictionary(g => g.Key, g => g.First()) // Ensure distinct ProductId
            .Values;
        
        foreach (var productItem in alreadyProduct)
        {
            var product = viewModelService.ProductService.GetProduct(productItem.ProductId!.Value);

            if (product == null)
                continue;

            var m = new PosModifierSalesOrderDetailModel(product, ProductTranslationService.GetTranslatedName(product.ExternalRef ?? product.Name, product.Name ?? string.Empty));
            // The modifier's extra price is added only when the modifier includes no free
            // quantity.
            if (pmm.ProductModifier.ExtraUnitPrice != decimal.Zero && pmm.ProductModifier.IncludingQty == 0)
            {
                m.UnitPrice = product.SetUnitSellPrice + pmm.ProductModifier.ExtraUnitPrice;
            }
            else
            {
                m.UnitPrice = product.SetUnitSellPrice;
            }

            // An existing line with saved sub-lines is restored from them. Otherwise, in the else
            // branch, default quantities apply.
            if (pmm.Parent != null && pmm.Parent.AddInfo.Details != null && pmm.Parent.AddInfo.Details.Count > 0)
            {
                var d = pmm.Parent.AddInfo.Details.FirstOrDefault(it => it.LevelInSet == pmm.Index && it.ProductId == product.ProductId);
                if (d != null)
                {
                    // Turns the stored line quantity back into a per-unit quantity. A parent
                    // quantity of 0 or less is treated as 1. Example: 6 stored for a parent
                    // quantity of 2 gives 3.
                    m.Qty = Math.Round(d.Qty / (pmm.Parent.Qty > 0 ? pmm.Parent.Qty : 1), 0, MidpointRounding.AwayFromZero);
                    m.UnitPrice = d.UnitPrice;
                    m.AddInfo = d;
                    m.DiscountValue = pmm.Parent.Qty > 0 ? d.DiscountValue / (decimal)pmm.Parent.Qty : d.DiscountValue;
                }
                else
                {
                    // A product with no saved sub-line starts at 0, not at the default quantity,
                    // so the previous selection is reproduced.
                    m.Qty = 0;
                }
            }
            else
            {
                // On a new line, only active products receive the modifier's default quantity.
                m.Qty = product.IsActive == true ? pmm.ProductModifier.IDefQty : 0;
            }

            pmm.ModifierSalesOrderDetailModels.Add(m);
        }

        // The group is marked loaded before the parent recomputes its total from the filled
        // choices.
        pmm.IsLoaded = true;
        pmm.Parent?.RefreshTotalPrice();
    }
}
