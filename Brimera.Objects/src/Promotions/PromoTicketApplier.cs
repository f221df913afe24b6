/*
 * Recomputes promotional formulas on a sales ticket. Existing formula lines are first dissolved
 * back into ordinary lines. The remaining lines that are neither free nor discounted go to
 * PromoCalculator, and each group of identical formula instances becomes a new formula line with
 * the consumed lines attached as its elements. A line that gives only part of its quantity is
 * split, and the leftover stays in a working list that is merged with identical lines at the end.
 * All state lives in the PromoTicket: its Lines collection is edited in place, parent links go
 * through ParentSalesOrderDetailId, and tax-part lines are children whose unit prices are taken
 * out of their parent's price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimera.Objects.Extensions;
using Brimera.Objects.Services;

namespace Brimera.Objects.Promotions
{
    /// <summary>
    /// Holds no fields; every method works only through the ticket and the lists passed to it.
    /// </summary>
    public static class PromoTicketApplier
    {
        /// <summary>
        /// Annule les formules du ticket, applique les formules promo sur les lignes restantes, regroupe les
        /// lignes separees puis recalcule les totaux.
        /// </summary>
        public static void Compute(PromoTicket ticket, bool taxProrata)
        {
            // The list holds top-level, non-cancelled lines that are not formulas, plus the
            // elements released from dissolved formulas, each at most once. Free or discounted
            // lines dropped next stay on the ticket but are never offered to the calculator nor
            // regrouped.
            var degrouped = CancelFormulas(ticket);
            // on ne s'occupe pas des produits gratuits ni de ceux deja reduits
            degrouped.RemoveAll(sod => sod.IsFree || sod.DiscountValue != 0m);

            // degrouped is both input and output: lines consumed by formulas leave it and split
            // remainders join it, so afterwards it holds what Regroup merges.
            ComputeOn(ticket, degrouped, taxProrata);

            // Totals are refreshed over every ticket line, including the new formula and tax-part
            // lines, so this runs last.
            PromoTicketTotals.Refresh(ticket.Order, ticket.Lines);
        }

        // Applique les formules promo sur la liste `degrouped` (le panier a calculer) et regroupe.
        private static void ComputeOn(PromoTicket ticket, List<SalesOrderDetail> degrouped, bool taxProrata)
        {
            var catalog = ticket.Catalog;

            // Select is lazy, so the PromoLines are built when Build enumerates them. LineId is
            // the detail id as a string, the same key Apply uses in its rests dictionary.
            var ilines = degrouped.Select(sod => ToPromoLine(sod, catalog));

            // The promo date is the order's planned date when set, otherwise the ticket clock's
            // current date; the time part is dropped in both cases.
            var request = PromoRequestBuilder.Build(ilines, ticket.Order.PlanificationDate?.Date ?? ticket.Now().Date, taxProrata, catalog);
            // With no formula nothing is applied, but the lines still pass through Regroup below.
            if (request.Formulas.Count > 0)
            {
                var result = PromoCalculator.Compute(request);

                // Lookup produit par id pour les calculs ulterieurs, une fois.
                var products = request.Formulas.ToDictionary(formula => formula.ProductId,
                                                             formula => catalog.GetProduct(formula.ProductId));

                // The ToDictionary just above throws on a repeated key, so the request must list
                // each formula product once.
                Apply(ticket, degrouped, result, products);
            }

            // Rassemble les lignes identiques qui ont ete separees
            if (degrouped.Count > 0)
            {
                // Runs even when no formula applied, so remainders and released elements are still
                // combined with identical lines.
                Regroup(ticket, degrouped);
            }
        }

        private static PromoLine ToPromoLine(SalesOrderDetail sod, IPromoCatalog catalog)
        {
            // A line whose product is missing from the catalog is still sent, flagged HasProduct
            // false, typed as a plain product with a set price of 0.
            var product = catalog.GetProduct(sod.ProductId);
            return new PromoLine
            {
                LineId = sod.SalesOrderDetailId.ToString(),
                ProductId = sod.ProductId,
                ProductCode = sod.ProductCode,
                HasProduct = product != null,
                ProductType = product == null ? EProductType.Product : product.ProductType,
                SetUnitSellPrice = product == null ? 0m : product.SetUnitSellPrice,
                IsCancelled = sod.IsCancelled,
                IsFree = sod.IsFree,
                DiscountValue = sod.DiscountValue,
                Qty = sod.Qty,
                PriceType = sod.PriceType,
                UnitPrice = sod.UnitPrice,
                TaxRate = sod.TaxRate,
                XFlags = sod.xFlags,
            };
        }

        // Les formules du ticket sont annulees : leurs elements sont detaches, leur prix est retabli
        // d'apres les options de prix, et ils rejoignent les autres lignes a recalculer.
        private static List<SalesOrderDetail> CancelFormulas(PromoTicket ticket)
        {
            var degrouped = new List<SalesOrderDetail>();
            // ToArray snapshots the lines because formula lines and their tax parts are removed
            // from ticket.Lines inside the loop.
            foreach (var sod in ticket.Lines.ToArray())
            {
                // Child lines are skipped here; they are reached through their formula parent
                // below.
                if (sod.IsCancelled || sod.ParentSalesOrderDetailId != null)
                {
                    continue;
                }

                // A top-level line without the special-offer-set flag in ItemsCount is an ordinary
                // product line and goes straight into the basket.
                if (!SalesOrderDetail.ItemsCountHasSpecialOfferSetFlag(sod.ItemsCount))
                {
                    // les lignes de produits passent en revue
                    if (!degrouped.Contains(sod))
                    {
                        degrouped.Add(sod);
                    }
                    continue;
                }

                // formule : on retire d'abord les parts de TVA
                if (SalesOrderDetail.xFlagsHasContainsTaxPartRateFlag(sod.xFlags))
                {
                    // Tax-part children are removed from the ticket before the elements are
                    // released, so they are not put back into the basket as products.
                    foreach (var tp in ticket.ChildrenOf(sod))
                    {
                        if (SalesOrderDetail.ItemsCountHasTaxPartElementDetailFlag(tp.ItemsCount))
                        {
                            ticket.Lines.Remove(tp);
                        }
                    }
                }
                // objets de la formule promo a recalculer
                foreach (var spod in ticket.ChildrenOf(sod))
                {
                    // Cancelled elements are left as they are, still pointing to the formula line
                    // removed below.
                    if (spod.IsCancelled)
                    {
                        continue;
                    }
                    var product = ticket.Catalog.GetProduct(spod.ProductId);
                    // on enleve le lien avec la formule et on retablit le bon prix
                    spod.ParentSalesOrderDetailId = null;
                    // The price comes from the catalog pricing options for the line's price type,
                    // with default PricingOptions when the catalog returns none; this replaces the
                    // set price AddInSpecialOfferSet gave the element.
                    spod.UnitPrice = (ticket.Catalog.GetPricingOptions() ?? new PricingOptions()).GetPrice(spod.PriceType, product);
                    spod.RefreshProperties();
                    // Clearing the set-element flag turns the element back into an ordinary line
                    // for this pass and later ones.
                    spod.ItemsCount = SalesOrderDetail.RemoveSetElementDetailFlagToItemsCount(spod.ItemsCount);
                    if (!degrouped.Contains(spod))
                    {
                        // ajoute l'article a la liste des objets ou chercher les autres promo
                        degrouped.Add(spod);
                    }
                }
                // The formula line itself goes last, after its children have been detached or
                // removed.
                ticket.Lines.Remove(sod);
            }
            return degrouped;
        }

        // Cree une ligne de formule par groupe d'instances identiques, y rattache les unites consommees
        // et calcule la TVA (prorata ou parts de TVA du produit).
        private static void Apply(PromoTicket ticket, List<SalesOrderDetail> degrouped,
                                  PromoComputationResult result, Dictionary<Guid, Product> formulaProducts)
        {
            // reste de chaque ligne a mesure qu'on les consomme
            var rests = degrouped.ToDictionary(sod => sod.SalesOrderDetailId.ToString());
            // Instances are grouped by formula product plus the page-ordered ids of the lines they
            // use, so identical instances become one formula line. Example: three instances of one
            // formula each using lines A and B give one formula line with Qty 3, taking 3 units
            // from A and 3 from B.
            foreach (var group in result.Instances.GroupBy(instance =>
                instance.Formula.ProductId + "|" + string.Join(",", instance.Items.OrderBy(item => item.PageIndex).Select(item => item.Line.LineId))))
            {
                // Only the first instance is read: price, price type, tax mode and tax amounts of
                // the others in the group are not looked at.
                var instance = group.First();
                var count = group.Count();
                var product = formulaProducts[instance.Formula.ProductId];

                // unites consommees dans l'ordre des pages
                var items = instance.Items.OrderBy(item => item.PageIndex)
                    .Select(item => TakeUnits(ticket, rests, degrouped, item.Line.LineId, count))
                    .ToList();

                // Elements are linked only once the formula line exists, since
                // AddInSpecialOfferSet copies its id and adjusts its status, stock binding and
                // level.
                var formulaSod = NewFormulaDetail(ticket, product, count);
                foreach (var item in items)
                {
                    AddInSpecialOfferSet(ticket, formulaSod, item);
                }
                // Set after the elements are linked; ApplyTaxProrata may lower it again when it
                // splits out tax parts.
                formulaSod.UnitPrice = instance.FormulaPrice;
                formulaSod.PriceType = instance.PriceType;

                // Prorata spreads the formula price over the items' tax rates; any other mode uses
                // the formula product's own additional tax rates.
                if (instance.TaxMode == PromoTaxMode.Prorata)
                {
                    ApplyTaxProrata(ticket, formulaSod, product, instance, items);
                }
                else
                {
                    RecomputeTaxParts(ticket, formulaSod, product);
                }

                ticket.Order.ModifiedDate = ticket.Now();
                formulaSod.RefreshProperties();
            }
        }

        // Prend `units` unites sur la ligne : la ligne entiere si la quantite suffit juste, sinon un
        // morceau separe, le reste restant disponible.
        private static SalesOrderDetail TakeUnits(PromoTicket ticket, Dictionary<string, SalesOrderDetail> rests,
                                                  List<SalesOrderDetail> degrouped, string lineId, int units)
        {
            // rests maps each line id to the piece still available; after a split it points to the
            // remainder, so a later group using the same line takes from what is left.
            var sod = rests[lineId];
            // Asking for more than the remaining quantity throws rather than taking a partial
            // quantity.
            if (sod.Qty < units)
            {
                throw new InvalidOperationException($"Formule promo : {units} unité(s) demandée(s) sur la ligne {lineId}, {sod.Qty} disponible(s)");
            }
            // The consumed piece leaves the basket so Regroup will not merge it. Example: qty 5,
            // units 2: the line keeps 2 and is returned, and a copy with 3 joins the basket and
            // rests.
            degrouped.Remove(sod);
            if (sod.Qty == units)
            {
                rests.Remove(lineId);
                return sod;
            }
            var parts = SplitIn2(ticket, sod, units, sod.Qty - units);
            degrouped.Add(parts[1]);
            rests[lineId] = parts[1];
            return parts[0];
        }

        // Cree la ligne de la formule sur le ticket a partir du produit de la formule.
        private static SalesOrderDetail NewFormulaDetail(PromoTicket ticket, Product product, int count)
        {
            var now = ticket.Now();
            // Item rates are compared with this tax's rate in ApplyTaxProrata.
            var tax = PromoRequestBuilder.FormulaTax(product, ticket.Catalog);

            var formulaSod = new SalesOrderDetail
            {
                SalesOrderDetailId = ticket.NewId(),
                SalesOrderId = ticket.Order.SalesOrderId,
                CreateDate = now,
                IsCustomized = true,
                ItemsCount = 0
            };
            ticket.Lines.Add(formulaSod);
            // The special-offer-set flag is what CancelFormulas looks for on the next run to
            // dissolve this line; the contains-details flag marks it as having children.
            formulaSod.ItemsCount = SalesOrderDetail.SetSpecialOfferSetFlagToItemsCount(formulaSod.ItemsCount);
            formulaSod.ItemsCount = SalesOrderDetail.SetContainsDetailsFlagToItemsCount(formulaSod.ItemsCount);
            // Level starts at 0 and is overwritten by each element in AddInSpecialOfferSet, ending
            // at the last element's level.
            formulaSod.Level = 0;
            formulaSod.ModifiedDate = formulaSod.CreateDate;
            formulaSod.xModifiedDate = formulaSod.CreateDate;

            formulaSod.ProductCode = product.InternalCode;
            formulaSod.Name = product.Name;
            formulaSod.OrderDate = formulaSod.CreateDate;
            formulaSod.OrderPosMachineName = ticket.PosMachineName;
            formulaSod.OrderUserLogin = ticket.UserLogin;
            formulaSod.ProductId = product.ProductId;
            formulaSod.ProductType = (int)product.ProductType;
            formulaSod.AccountingAccountGroupCode = product.AccountingAccountGroupCode;
            formulaSod.InternalCode = product.InternalCode;
            formulaSod.Status = ESalesStatus.Shipped;
            formulaSod.SendStatus = 5;
            formulaSod.TaxId = tax.TaxId;
            formulaSod.TaxRate = tax.Value;
            formulaSod.TaxCode = tax.Code;
            // Qty is the number of identical instances merged into this line.
            formulaSod.Qty = count;
            return formulaSod;
        }

        // Lie la ligne a la formule ; son prix unitaire devient le prix de vente en set du catalogue.
        private static void AddInSpecialOfferSet(PromoTicket ticket, SalesOrderDetail formula, SalesOrderDetail element)
        {
            // The formula takes the element's status whenever its own compares greater through
            // ESendStatus.IsGreaterThan, and becomes stock-binding as soon as one element is.
            if (((ESendStatus)formula.Status).IsGreaterThan((int)element.Status))
            {
                formula.Status = element.Status;
            }
            if (!formula.IsStockBinding)
            {
                formula.IsStockBinding = element.IsStockBinding;
            }
            element.ParentSalesOrderDetailId = formula.SalesOrderDetailId;
            // The element's product must resolve in the catalog here. CancelFormulas later
            // replaces this set price with the price-type price.
            element.UnitPrice = ticket.Catalog.GetProduct(element.ProductId).SetUnitSellPrice;
            element.ItemsCount = SalesOrderDetail.SetSetElementDetailFlagToItemsCount(element.ItemsCount);
            element.RefreshProperties();
            formula.Level = element.Level;
        }

        // Pour chaque tranche de TVA differente de celle de la formule, l'ecart entre le montant de la
        // tranche et les prix catalogue des items devient une part de TVA de la formule.
        private static void ApplyTaxProrata(PromoTicket ticket, SalesOrderDetail formulaSod, Product product,
                                            PromoInstance instance, List<SalesOrderDetail> items)
        {
            PoseOperationCategory(ticket, formulaSod, product);

            // Formula and item rates go through the same Rate conversion before being compared
            // with the tax amounts' rates.
            var formulaRate = PromoRequestBuilder.Rate(formulaSod.TaxRate);
            decimal cancel = 0;
            // Slices at the formula's own rate stay on the formula line. Example: formula price
            // 10.00, another-rate slice of 4.00 whose items' set prices add to 3.00: difference
            // 1.00 becomes a tax part and the formula unit price drops to 9.00.
            foreach (var taxAmount in instance.TaxAmounts.Where(taxAmount => taxAmount.TaxRate != formulaRate))
            {
                // les items dont la TVA est dans la tranche
                var rateItems = items.Where(item => PromoRequestBuilder.Rate(item.TaxRate) == taxAmount.TaxRate).ToList();
                // difference entre le montant de la tranche et la somme des prix catalogue des items
                var difference = taxAmount.Amount - rateItems.Sum(item => ticket.Catalog.GetProduct(item.ProductId).SetUnitSellPrice);
                if (difference != 0)
                {
                    // The part takes the tax of the first item at that rate, so a slice with a
                    // nonzero difference needs at least one matching item.
                    AddTaxPart(ticket, formulaSod, ticket.Catalog.GetTax(rateItems[0].TaxId), difference);
                    cancel += difference;
                }
            }

            if (cancel != 0)
            {
                // Subtracting every part keeps formula line plus parts equal to the instance price
                // per unit.
                formulaSod.UnitPrice = instance.FormulaPrice - cancel;
                formulaSod.IsUnitPriceChanged = true;
                // The flag lets CancelTaxParts and CancelFormulas find and remove these parts
                // later.
                formulaSod.xFlags = SalesOrderDetail.xFlagsSetContainsTaxPartRateFlag(formulaSod.xFlags);
            }
        }

        // Pose la categorie d'operation : celle du parent si elle est connue, sinon celle du type de vente.
        private static void PoseOperationCategory(PromoTicket ticket, SalesOrderDetail line, Product product)
        {
            // An already set category is never overwritten.
            if (line == null || line.OperationCategory != null)
            {
                return;
            }
            // A child line takes its parent's category when the parent has one; otherwise it falls
            // through to the sales-type rule below.
            if (line.ParentSalesOrderDetailId != null)
            {
                var parentSod = ticket.ParentOf(line);
                if (parentSod?.OperationCategory != null)
                {
                    line.OperationCategory = parentSod.OperationCategory;
                    return;
                }
            }
            if (product == null)
            {
                return;
            }
            var type = ticket.Catalog.GetSalesType();
            // A missing sales type resolves as not on-site with no default category.
            line.OperationCategory = OperationCategories.Resolve(type?.IsOnSite == true, type?.DefaultOperationCategory);
        }

        /// <summary>
        /// Old parts are folded back into the unit price before new ones are split off, so repeated
        /// calls do not stack parts.
        /// </summary>
        private static void RecomputeTaxParts(PromoTicket ticket, SalesOrderDetail line, Product product)
        {
            PoseOperationCategory(ticket, line, product);

            // une part de TVA ne porte pas de parts
            if (SalesOrderDetail.ItemsCountHasTaxPartElementDetailFlag(line.ItemsCount))
            {
                return;
            }
            // Cancelling first restores the full unit price, so off-sales and free lines end with
            // no parts and their original price.
            CancelTaxParts(ticket, line);

            // Off sales ou Free : le prix ne change pas, la cancel suffit.
            if (SalesOrderDetail.xFlagsGetOffSales(line.xFlags))
            {
                return;
            }
            if (line.IsFree)
            {
                return;
            }
            var unitPrice = line.UnitPrice;
            var discountValue = line.DiscountValue;
            // A zero quantity would divide below; the line keeps its restored price with no parts.
            if (line.Qty == 0)
            {
                return;
            }
            // partUnit adds the per-unit share of the discount back to the unit price.
            var partUnit = unitPrice + discountValue / (decimal)line.Qty;

            var parts = new List<SalesOrderDetail>();
            // Indexes 0 to 3 match the four tax names in AddTaxPart. Example: unit price 10.00, no
            // discount, an additional rate of 0.2 at one index: a part of 2.00 is made and the
            // line drops to 8.00.
            for (int i = 0; i < 4; i++)
            {
                if (product.GetAdditionalTaxRate(i) != null)
                {
                    parts.Add(AddTaxPart(ticket, line, partUnit, product, i));
                }
            }
            if (parts.Count > 0)
            {
                // Per unit, the line plus its parts still add up to the restored unit price.
                line.UnitPrice = unitPrice - parts.Sum(part => part.UnitPrice);
                line.DiscountValue = discountValue;
                line.IsUnitPriceChanged = true;
                line.xFlags = SalesOrderDetail.xFlagsSetContainsTaxPartRateFlag(line.xFlags);
                line.RefreshProperties();
            }
        }

        private static void CancelTaxParts(PromoTicket ticket, SalesOrderDetail line)
        {
            // Undoes RecomputeTaxParts and ApplyTaxProrata: each tax-part child leaves the ticket
            // and its unit price is added back to the line.
            if (!SalesOrderDetail.xFlagsHasContainsTaxPartRateFlag(line.xFlags))
            {
                return;
            }
            var unitPrice = line.UnitPrice;
            foreach (var partSod in ticket.ChildrenOf(line))
            {
                if (SalesOrderDetail.ItemsCountHasTaxPartElementDetailFlag(partSod.ItemsCount))
                {
                    ticket.Lines.Remove(partSod);
                    unitPrice += partSod.UnitPrice;
                }
            }
            line.UnitPrice = unitPrice;
        }

        private static SalesOrderDetail AddTaxPart(PromoTicket ticket, SalesOrderDetail line, decimal unitPrice,
                                                   Product product, int taxPartIndex)
        {
            // The index picks the tax by name in this fixed order; the product's additional rate
            // at the same index sets the amount.
            string[] names = { Tax.Tax_TVAZERO, Tax.Tax_REDUIT, Tax.Tax_INTER, Tax.Tax_NORMAL };
            var tax = ticket.Catalog.GetActiveTaxByName(names[taxPartIndex]);
            if (tax == null)
            {
                // A missing active tax stops the computation, reporting the index that failed.
                throw new PromoTaxMissingException(taxPartIndex);
            }
            var additionalRate = product.GetAdditionalTaxRate(taxPartIndex);
            // Rounded to cents with halves away from zero: 12.35 at 0.1 gives 1.235, stored as
            // 1.24.
            var partUnitPrice = Math.Round(unitPrice * (decimal)additionalRate.Value, 2, MidpointRounding.AwayFromZero);
            return AddTaxPart(ticket, line, tax, partUnitPrice);
        }

        // Cree une part de TVA rattachee a la ligne, en recopiant ses proprietes.
        private static SalesOrderDetail AddTaxPart(PromoTicket ticket, SalesOrderDetail line, Tax tax, decimal partUnitPrice)
        {
            // The part is a child of the line and copies most of its descriptive fields from it.
            var taxPart = new SalesOrderDetail
            {
                SalesOrderId = ticket.Order.SalesOrderId,
                SalesOrderDetailId = ticket.NewId(),
                ParentSalesOrderDetailId = line.SalesOrderDetailId
            };

            // Marking the parent customized keeps IsRegroupable from ever merging it with another
            // line.
            line.IsCustomized = true;
            line.ItemsCount = SalesOrderDetail.SetContainsDetailsFlagToItemsCount(line.ItemsCount);

            taxPart.AdditionalInfo = line.AdditionalInfo;
            taxPart.AffectedGuestName = line.AffectedGuestName;
            taxPart.AffectedUserLogin = line.AffectedUserLogin;
            taxPart.CreateDate = line.CreateDate;
            taxPart.DataOrigin = line.DataOrigin;
            taxPart.IsCancelled = line.IsCancelled;
            taxPart.IsCustomized = line.IsCustomized;
            taxPart.IsFree = line.IsFree;
            taxPart.IsStockBinding = false;
            taxPart.IsUnitPriceChanged = true;
            taxPart.IsWoTax = line.IsWoTax;
            // This flag is how CancelTaxParts, CancelFormulas, Copy and ChangeQty tell parts from
            // other children.
            taxPart.ItemsCount = SalesOrderDetail.ItemsCountSetTaxPartElementDetailFlag(taxPart.ItemsCount);
            taxPart.Level = line.Level;
            taxPart.LevelInSet = line.LevelInSet;
            taxPart.ModifiedDate = line.ModifiedDate;
            taxPart.Name = $"PART {tax.Value:p} {line.Name}";
            taxPart.NegativeReason = line.NegativeReason;
            taxPart.OrderDate = line.OrderDate;
            taxPart.OrderPosMachineName = line.OrderPosMachineName;
            taxPart.OrderUserLogin = line.OrderUserLogin;
            // The current line count is the index the part takes once appended below.
            taxPart.Position = ticket.Lines.Count;
            taxPart.PriceType = line.PriceType;
            taxPart.PrintLocations = line.PrintLocations;
            taxPart.ProductCode = line.ProductCode;
            taxPart.ProductConfigurationId = line.ProductConfigurationId;
            taxPart.ProductId = line.ProductId;
            taxPart.Qty = line.Qty;
            taxPart.SalesAccountingAccountId = line.SalesAccountingAccountId;
            taxPart.SalesOrderDetailType = line.SalesOrderDetailType;
            taxPart.SendStatus = -1;
            taxPart.ShippedDate = line.ShippedDate;
            taxPart.Status = line.Status;
            // Totals are set here as RefreshProperties is not called on the part: SubTotal is Qty
            // times price rounded to cents, and DailyTaxHelper takes the tax out of TotalDue.
            taxPart.SubTotal = Math.Round((decimal)taxPart.Qty * partUnitPrice, 2, MidpointRounding.AwayFromZero);
            taxPart.TaxId = tax.TaxId;
            taxPart.TaxRate = tax.Value;
            taxPart.TaxAccountingAccountId = line.TaxAccountingAccountId;
            taxPart.TotalDue = taxPart.SubTotal - taxPart.DiscountValue;
            taxPart.TotalDueWoTax = DailyTaxHelper.ExcludingTax(taxPart.TotalDue, taxPart.TaxRate);
            taxPart.TaxAmount = taxPart.TotalDue - taxPart.TotalDueWoTax;
            taxPart.TaxCode = tax.Code;
            taxPart.UnitGuestValue = 0;
            taxPart.UnitPrice = partUnitPrice;
            taxPart.xModifiedDate = line.xModifiedDate;

            ticket.Lines.Add(taxPart);
            return taxPart;
        }

        // Separe la ligne en deux : la ligne garde la premiere quantite, une copie prend le reste.
        private static SalesOrderDetail[] SplitIn2(PromoTicket ticket, SalesOrderDetail line, double firstQty, double secondQty)
        {
            // The second quantity is derived from the line's own quantity so nothing is created or
            // lost; the check throws when the two do not add back to line.Qty, as when it has more
            // than three decimals.
            var firstQ = Math.Round(firstQty, 3);
            var secondQ = Math.Round(line.Qty, 3, MidpointRounding.AwayFromZero) - firstQ;
            if (firstQ + secondQ != line.Qty)
            {
                throw new InvalidOperationException($"QTES INCOHERENTES : {firstQ} + {secondQ} = {line.Qty}");
            }

            // Lines with the SPSet flag keep their children's quantities and are copied without
            // adjectives or other details; tax parts are copied either way.
            bool applyToDetails = !SalesOrderDetail.ItemsCountHasSPSetFlag(line.ItemsCount);

            // The quantity changes before the copy, so Copy scales from the reduced line. Example:
            // qty 3, discount 3.00, split 2 and 1: ChangeQty leaves 2 with 2.00, and the copy of 1
            // gets 2.00 × 1 / 2 = 1.00.
            ChangeQty(ticket, firstQ, line, applyToDetails);
            line.IsUnitPriceChanged = true;

            var newSod = Copy(ticket, line, secondQ, line.IsStockBinding, line.Status, line.SendStatus, applyToDetails);
            newSod.IsUnitPriceChanged = true;
            newSod.OrderUserLogin = ticket.UserLogin;
            // The copy and its cloned children join the ticket; the set link is copied afterwards.
            AttachToTicket(ticket, newSod);

            // si le produit a split fait partie d'un set on transmet le lien
            if (line.ParentSalesOrderDetailId != null)
            {
                newSod.ParentSalesOrderDetailId = line.ParentSalesOrderDetailId;
            }

            return new[] { line, newSod };
        }

        // Ajoute la ligne et ses details au ticket.
        private static void AttachToTicket(PromoTicket ticket, SalesOrderDetail line)
        {
            // Recursively appends the line and the clones held in SalesOrderDetails, then clears
            // that array so children are reached only through ticket.Lines and their parent ids.
            line.SalesOrderId = ticket.Order.SalesOrderId;
            ticket.Lines.Add(line);
            foreach (var subLine in line.SalesOrderDetails ?? new SalesOrderDetail[0])
            {
                AttachToTicket(ticket, subLine);
            }
            line.SalesOrderDetails = null;
            ticket.Order.ModifiedDate = ticket.Now();
        }

        // Copie la ligne pour la quantite donnee, avec ses parts de TVA et, si demande, ses adjectifs et
        // ses autres details.
        private static SalesOrderDetail Copy(PromoTicket ticket, SalesOrderDetail line, double qty,
                                             bool isStockBinding, ESalesStatus salesStatus, int sendStatus, bool copyDetails)
        {
            // The copy and its clones stay off the ticket until AttachToTicket adds them. The
            // discount is prorated on the copied quantity against line.Qty and rounded to cents.
            var now = ticket.Now();
            var product = ticket.Catalog.GetProduct(line.ProductId);

            var detailSod = new SalesOrderDetail
            {
                SalesOrderDetailId = ticket.NewId(),
                AdditionalInfo = line.AdditionalInfo,
                AffectedUserLogin = line.AffectedUserLogin,
                AffectedGuestName = line.AffectedGuestName,
                CreateDate = now,
                CustomerAccountingAccountId = line.CustomerAccountingAccountId,
                DiscountPercentInfo = line.DiscountPercentInfo,
                DiscountName = line.DiscountName,
                DiscountValue = Math.Round(line.DiscountValue * (decimal)qty / (decimal)line.Qty, 2, MidpointRounding.AwayFromZero),
                IsCustomized = line.IsCustomized,
                IsFree = line.IsFree,
                IsStockBinding = isStockBinding,
                IsWoTax = line.IsWoTax,
                IsUnitPriceChanged = line.IsUnitPriceChanged,
                ItemsCount = line.ItemsCount,
                UnitGuestValue = line.UnitGuestValue,
                Level = line.Level,
                LevelInSet = line.LevelInSet,
                ModifiedDate = now,
                Name = line.Name,
                NegativeReason = null,
                OrderDate = now,
                OrderPosMachineName = ticket.PosMachineName,
                OrderUserLogin = ticket.UserLogin,
                PrintLocations = line.PrintLocations,
                ProductCode = line.ProductCode,
                ProductId = line.ProductId,
                ProductConfigurationId = line.ProductConfigurationId,
                PriceType = line.PriceType,
                Qty = qty,
                SendStatus = sendStatus,
                Status = salesStatus,
                TaxId = line.TaxId,
                TaxRate = line.TaxRate,
                TaxCode = line.TaxCode,
                OperationCategory = line.OperationCategory,
                UnitPrice = line.UnitPrice,
                xFlags = line.xFlags,
                ProductType = line.ProductType,
                AccountingAccountGroupCode = line.AccountingAccountGroupCode,
                InternalCode = line.InternalCode
            };

            // Print locations are reset to the product's whenever the product exists and they
            // differ.
            if (product != null && detailSod.PrintLocations != (int)product.PrintLocations)
            {
                detailSod.PrintLocations = (int)product.PrintLocations;
            }

            var lstSPODClone = new List<SalesOrderDetail>();

            // recopie les parts de TVA
            foreach (var spod in ticket.ChildrenOf(line).Where(spod => SalesOrderDetail.ItemsCountHasTaxPartElementDetailFlag(spod.ItemsCount)))
            {
                // Each part keeps its ratio to the line: Qty 2 on a line of 2, copied for 1, gives
                // 1, rounded to three decimals.
                var newPartQty = Math.Round(qty * (spod.Qty / line.Qty), 3, MidpointRounding.AwayFromZero);
                var spodClone = Copy(ticket, spod, newPartQty, isStockBinding, salesStatus, sendStatus, true);
                spodClone.ParentSalesOrderDetailId = detailSod.SalesOrderDetailId;
                lstSPODClone.Add(spodClone);
            }

            // recopie les adjectifs et les autres details
            if (copyDetails)
            {
                // Each adjective gets a new id and points to the copy; the array grows by one per
                // adjective.
                foreach (var adjective in line.SalesOrderDetailAdjectives ?? new SalesOrderDetailAdjective[0])
                {
                    var adjectiveClone = new SalesOrderDetailAdjective
                    {
                        Index = adjective.Index,
                        Name = adjective.Name,
                        Qty = adjective.Qty,
                        SalesOrderDetailAdjectiveId = ticket.NewId(),
                        SalesOrderDetailId = detailSod.SalesOrderDetailId
                    };
                    detailSod.SalesOrderDetailAdjectives = (detailSod.SalesOrderDetailAdjectives ?? new SalesOrderDetailAdjective[0])
                        .Concat(new[] { adjectiveClone }).ToArray();
                }
                foreach (var spod in ticket.ChildrenOf(line).Where(spod => !SalesOrderDetail.ItemsCountHasTaxPartElementDetailFlag(spod.ItemsCount)))
                {
                    var newPartQty = Math.Round(qty * (spod.Qty / line.Qty), 3, MidpointRounding.AwayFromZero);
                    var spodClone = Copy(ticket, spod, newPartQty, isStockBinding, salesStatus, sendStatus, true);
                    spodClone.ParentSalesOrderDetailId = detailSod.SalesOrderDetailId;
                    // A child with no print location takes the copy's.
                    if (spodClone.PrintLocations == 0)
                    {
                        spodClone.PrintLocations = detailSod.PrintLocations;
                    }
                    lstSPODClone.Add(spodClone);
                }
            }

            // Clones stay in this array, not in ticket.Lines, until AttachToTicket moves them.
            detailSod.SalesOrderDetails = lstSPODClone.ToArray();

            detailSod.RefreshProperties();
            return detailSod;
        }

        // Change la quantite de la ligne : les parts de TVA sont retirees d'abord, une remise en
        // pourcentage est recalculee, sinon la remise est mise a l'echelle ; les parts sont ensuite
        // recalculees.
        private static void ChangeQty(PromoTicket ticket, double newQty, SalesOrderDetail line, bool applyToDetails)
        {
            // Parts are cancelled first so the unit price is the full price when the percent
            // discount is recomputed and when RecomputeTaxParts runs at the end.
            CancelTaxParts(ticket, line);
            double oldQty = line.Qty;
            line.Qty = newQty;

            // A percent discount is recomputed from price and new quantity; a fixed one is scaled,
            // so 3.00 at qty 3 becomes 2.00 at qty 2. A zero old quantity leaves a fixed discount
            // unchanged.
            if (line.DiscountPercentInfo.HasValue)
            {
                line.DiscountValue = SalesOrderDetailRules.PercentDiscount(line.DiscountPercentInfo.Value, line.UnitPrice, line.Qty);
            }
            else if (line.DiscountValue != 0 && oldQty != 0)
            {
                line.DiscountValue = Math.Round(line.DiscountValue / (decimal)oldQty * (decimal)newQty, 2, MidpointRounding.AwayFromZero);
            }

            line.ModifiedDate = ticket.Now();
            line.RefreshProperties();

            if (applyToDetails)
            {
                // Other children follow the same ratio, rounded to three decimals: a child of 4
                // under a line going from 2 to 1 becomes 2. The recursive call rebuilds their own
                // parts.
                foreach (var detail in ticket.ChildrenOf(line).Where(d => !SalesOrderDetail.ItemsCountHasTaxPartElementDetailFlag(d.ItemsCount)))
                {
                    ChangeQty(ticket, Math.Round(newQty * (detail.Qty / oldQty), 3, MidpointRounding.AwayFromZero), detail, applyToDetails);
                }
            }

            // Parts are rebuilt from the product for the new quantity and price.
            RecomputeTaxParts(ticket, line, ticket.Catalog.GetProduct(line.ProductId));
        }

        // Rassemble les lignes identiques pour avoir moins de lignes
        // a afficher a l'ecran.
        private static void Regroup(PromoTicket ticket, List<SalesOrderDetail> degrouped)
        {
            // A list of pairs keeps first-seen order: each line joins the first earlier key it can
            // merge with, otherwise it becomes a new key.
            var regrouped = new List<KeyValuePair<SalesOrderDetail, List<SalesOrderDetail>>>();
            foreach (var sod in degrouped)
            {
                var insideSod = regrouped.FirstOrDefault(key => IsRegroupable(key.Key, sod));
                if (insideSod.Key != null)
                {
                    insideSod.Value.Add(sod);
                }
                else
                {
                    regrouped.Add(new KeyValuePair<SalesOrderDetail, List<SalesOrderDetail>>(sod, new List<SalesOrderDetail>()));
                }
            }
            // Merged lines add their quantity to the key and leave the ticket; the key keeps its
            // own id, price and discount.
            foreach (var keyPair in regrouped)
            {
                foreach (var sod in keyPair.Value)
                {
                    keyPair.Key.Qty += sod.Qty;
                    ticket.Lines.Remove(sod);
                    keyPair.Key.RefreshProperties();
                }
            }
        }

        private static bool IsRegroupable(SalesOrderDetail a, SalesOrderDetail b)
        {
            // Customized lines, which include formula lines and lines carrying tax parts, and gift
            // cards never merge.
            if (a.IsCustomized || b.IsCustomized
                || SalesOrderDetail.xFlagsGiftCard(a.xFlags) || SalesOrderDetail.xFlagsGiftCard(b.xFlags))
            {
                return false;
            }
            // Fields are compared only when both lines have the same flag value and it is 1. Lines
            // of differing kinds, or with a value other than 1, never merge.
            if (a.ItemsCount == b.ItemsCount && b.ItemsCount == 1)
            {
                return a.Name == b.Name && a.UnitPrice == b.UnitPrice && a.DiscountValue == b.DiscountValue
                    && a.PriceType == b.PriceType && a.Level == b.Level
                    && a.OrderUserLogin == b.OrderUserLogin
                    && a.Status == b.Status && a.SendStatus == b.SendStatus && a.IsStockBinding == b.IsStockBinding
                    && a.IsFree == b.IsFree;
            }
            return false;
        }
    }
}
