/*
 * Serves products, taxes, pricing options, the sales type and formula rows out of one
 * ConfigObject. Product and tax lookups and the formula row list are built on first use and then
 * kept, so changes made to the config's arrays afterwards are not seen. Null arrays in the config
 * are read as empty. SalesTypeCode must be set before GetSalesType or GetSalesTypeTax, because it
 * is matched exactly against each SalesType.Code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Promotions
{
    public sealed class ConfigObjectPromoCatalog : IPromoCatalog
    {
        private readonly ConfigObject _Config;
        /// <summary>
        /// Null until the first GetProduct call, which also happens inside GetFormulaRows.
        /// </summary>
        private Dictionary<Guid, Product> _Products;
        private Dictionary<Guid, Tax> _Taxes;
        private List<PromoFormulaRow> _FormulaRows;

        public ConfigObjectPromoCatalog(ConfigObject config)
        {
            _Config = config;
        }

        public string SalesTypeCode { get; set; }

        public Product GetProduct(Guid productId)
        {
            if (_Products == null)
                _Products = Index(_Config.Products, p => p.ProductId);
            Product product;
            return _Products.TryGetValue(productId, out product) ? product : null;
        }

        public PricingOptions GetPricingOptions()
        {
            // Takes the first non-null state carrying the pricing manager code. If there is no
            // such state, or its options are null, a default PricingOptions is returned, so
            // callers never get null.
            var state = (_Config.BusinessEntitySystemConfigurationStates ?? new SystemConfigurationState[0])
                .FirstOrDefault(s => s != null && s.SystemConfigurationItemCode == SystemConfigurationItem.PricingManager.Code);
            if (state == null) return new PricingOptions();
            return new PricingSystemConfigurationStateManager(state).PricingOptions ?? new PricingOptions();
        }

        public Tax GetTax(Guid taxId)
        {
            Tax tax;
            return Taxes().TryGetValue(taxId, out tax) ? tax : null;
        }

        public Tax GetActiveTaxByName(string name)
        {
            // Scans the tax values in dictionary order. If several active taxes share a name,
            // whichever is enumerated first wins.
            return Taxes().Values.FirstOrDefault(t => t.Name == name && t.IsActive);
        }

        public Tax GetSalesTypeTax()
        {
            var salesType = GetSalesType();
            // Null when no sales type matches SalesTypeCode, or when its TaxId is not among the
            // configured taxes.
            return salesType == null ? null : GetTax(salesType.TaxId);
        }

        public SalesType GetSalesType()
        {
            return (_Config.SalesTypes ?? new SalesType[0])
                .FirstOrDefault(s => s.Code == SalesTypeCode);
        }

        // ProductSet + ProductSetPage + ProductItem, joints en mémoire à partir de la configuration.
        public IEnumerable<PromoFormulaRow> GetFormulaRows()
        {
            // Later calls get back the same cached list instance.
            if (_FormulaRows != null) return _FormulaRows;

            var activeFormulas = new Dictionary<Guid, ProductSet>();
            foreach (var set in _Config.ProductSets ?? new ProductSet[0])
            {
                // A set id that is absent from the products gives GetProduct a null result, and
                // that null is passed to IsActiveFormula as is.
                if (set.ProductSetType == ProductSet.Set && PromoRequestBuilder.IsActiveFormula(GetProduct(set.ProductId)))
                    activeFormulas[set.ProductSetId] = set;
            }

            // Items without a ProductId are dropped. The lookup yields an empty sequence for a
            // page with no items, so the inner loop needs no check.
            var itemsByPage = (_Config.ProductItemsFromSets ?? new ProductItem[0])
                .Where(item => item.ProductId.HasValue)
                .ToLookup(item => item.ProductPageId);

            var rows = new List<PromoFormulaRow>();
            foreach (var page in _Config.ProductSetPages ?? new ProductSetPage[0])
            {
                ProductSet formula;
                if (!activeFormulas.TryGetValue(page.ProductSetId, out formula)) continue;
                foreach (var item in itemsByPage[page.ProductPageId])
                {
                    // One row per item per page. For example, page P at Index 1 of an active set
                    // whose product is F, holding items A and B, gives (F,1,P,A) and (F,1,P,B).
                    rows.Add(new PromoFormulaRow
                    {
                        FormulaId = formula.ProductId,
                        Index = page.Index,
                        ProductPageId = page.ProductPageId,
                        ProductId = item.ProductId.Value
                    });
                }
            }
            _FormulaRows = rows;
            return rows;
        }

        private Dictionary<Guid, Tax> Taxes()
        {
            if (_Taxes == null)
                _Taxes = Index(_Config.Taxes, t => t.TaxId);
            return _Taxes;
        }

        private static Dictionary<Guid, T> Index<T>(T[] items, Func<T, Guid> key)
        {
            var result = new Dictionary<Guid, T>();
            foreach (var item in items ?? new T[0])
                result[key(item)] = item;
            return result;
        }
    }
}
