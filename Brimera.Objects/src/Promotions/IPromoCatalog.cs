using System;
using System.Collections.Generic;

namespace Brimera.Objects.Promotions
{
    public interface IPromoCatalog
    {
        /// <summary>Produit du catalogue.</summary>
        Product GetProduct(Guid productId);

        /// <summary>Paramétrage actif de la taxe d'un produit / de la remise.</summary>
        Tax GetTax(Guid taxId);
        /// <summary>
        /// Looks up the active tax by name rather than by identifier.
        /// </summary>
        Tax GetActiveTaxByName(string name);

        /// <summary>Taxe de la Business Entity lorsqu'elle porte directement la ventilation
        /// (régimes dérogatoires) ; null sinon.</summary>
        Tax GetSalesTypeTax();

        /// <summary>Type de vente de la Business Entity.</summary>
        SalesType GetSalesType();

        /// <summary>Paramétrage de la formule de calcul du prix promotionnel.</summary>
        PricingOptions GetPricingOptions();

        /// <summary>Lignes de la formule de calcul de la remise.</summary>
        IEnumerable<PromoFormulaRow> GetFormulaRows();
    }
}
