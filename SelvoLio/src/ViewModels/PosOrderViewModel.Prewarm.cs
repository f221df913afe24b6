using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.Objects.Pos;
using SelvoLio.Models;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels;

public partial class PosOrderViewModel : BasePosPageViewModel
{
    #region methods

    /// <summary>
    /// Pré-chauffe en arrière-plan les deux chemins chauds du POS.
    /// </summary>
    /// <remarks>
    /// Le travail consommé la première fois qu'un chemin de code s'exécute tombe ici,
    /// en tâche de fond, au lieu de coûter au premier usage réel :
    /// - le chemin critique d'ajout produit, rejoué sur une copie de la commande ;
    /// - la construction du ViewModel du paiement.
    /// </remarks>
    private async Task PrewarmCriticalPath(SalesOrder salesOrder, Guid productId, int priceType, PosAppearanceConfig appearance)
    {
        Stopwatch sw = Stopwatch.StartNew();
        try
        {
            // 1. Chemin critique d'ajout produit : on rejoue l'ajout d'un produit sur une
            //    copie de la commande. Rien n'est ajouté à la commande réelle.
            SalesOrder? orderCopy = ObjectHelper.DeserializeObject<SalesOrder>(
                ObjectHelper.SerializeObject(salesOrder, false), false);
            // The order is copied by a serialize/deserialize round trip so the replayed add never
            // touches the real order. If the copy comes back null, the exception is caught below
            // and only logged.
            OpSalesOrder order = new OpSalesOrder(orderCopy!);

            // A forced new line makes the warm-up go through line creation rather than merging
            // into an existing line.
            AddSalesOrderDetailInfo info = new AddSalesOrderDetailInfo
                {
                    ProductId = productId,
                    Qty = 1d,
                    PriceType = priceType,
                    ForceNewSalesOrderDetail = true
                };

            SalesOrderDetailsResult result = await ViewModelService.SalesOrderDetailService
                .AddProductToSalesOrder(info, order, null, null);

            SalesOrderDetail? detail = result.SalesOrderDetails?.FirstOrDefault();
            if (detail is not null)
            {
                // The item model is built on a non-null set hierarchy, so an empty child list
                // replaces a null one.
                detail.SalesOrderDetails ??= []; // la hiérarchie de sets est systématiquement instanciée

                // The item model is built and thrown away; only the cost of its first construction
                // matters.
                _ = new PosSalesOrderItemModel(
                    new PosSalesOrderDetailModel(detail, PlusCommand, MinusCommand, DeleteCommand, EditItemCommand, appearance)
                    {
                        EffectiveQty = detail.Qty
                    }, false);
            }

            ViewModelService.Logger.LogInformation("[ajout produit] Préchauffage : {Ms} ms",
                sw.Elapsed.TotalMilliseconds.ToString("F0"));

            // 2. Chemin critique du paiement : instanciation du ViewModel seul.
            //    L'instance est abandonnée aussitôt.
            sw.Restart();
            // Empty title, zero amount and a no-op callback are enough, since only construction is
            // exercised.
            _ = new PosPaymentOverlayViewModel(
                ViewModelService,
                string.Empty,
                decimal.Zero,
                PosContext,
                appearance,
                _ => { },
                true);
            ViewModelService.Logger.LogInformation("[encaissement] Préchauffage : {Ms} ms",
                sw.Elapsed.TotalMilliseconds.ToString("F0"));
        }
        catch(Exception ex)
        {
            // Warm-up failures are logged and swallowed, so the caller never sees them. The tag
            // reads "add product" even when the payment step is the one that failed.
            ViewModelService.Logger.LogWarning(ex, "[ajout produit] Préchauffage en échec");
        }
    }

    /// <summary>
    /// Ajoute un produit configuré sous une ligne parente, puis applique récursivement
    /// les adjectifs choisis sur les lignes enfants créées.
    /// </summary>
    private async Task AddConfiguredProductAsync(AddSalesOrderDetailInfo info, OpSalesOrder order, SalesOrderDetail parent)
    {
        SalesOrderDetailsResult result = await ViewModelService.SalesOrderDetailService
            .AddProductsToSalesOrder([info], order, parent, parent);

        foreach (SalesOrderDetail detail in result.SalesOrderDetails ?? [])
        {
            ApplyAdjectives(detail, info);
        }

        void ApplyAdjectives(SalesOrderDetail current, AddSalesOrderDetailInfo configured)
        {
            foreach (SalesOrderDetail child in current.SalesOrderDetails ?? [])
            {
                // Children are matched to their configuration by product and set level. With
                // duplicates, the first match wins. A child with no match is skipped along with
                // its whole subtree.
                AddSalesOrderDetailInfo? childInfo = configured.Details
                    .FirstOrDefault(candidate => candidate.ProductId == child.ProductId
                                                 && candidate.LevelInSet == child.LevelInSet);
                if (childInfo is null)
                {
                    continue;
                }

                // Empty or blank adjective slots are dropped, and slots 1 to 3 keep their order.
                string[] adjectives = new string[] { childInfo.Adjective1, childInfo.Adjective2, childInfo.Adjective3 }
                    .Where(name => !string.IsNullOrWhiteSpace(name))
                    .ToArray();
                if (adjectives.Length != 0)
                {
                    ViewModelService.SalesOrderDetailService.AddAdjectivesOffline(child, adjectives, order, current);
                }

                // Recursion pairs each child with its own configuration, so descent stops wherever
                // either hierarchy ends.
                ApplyAdjectives(child, childInfo);
            }
        }
    }

    /// <summary>
    /// Crée une entrée de formule unitaire (quantité 1, nouvelle ligne forcée) à partir des informations d'ajout
    /// </summary>
    private PosSetDraftEntry NewSingleUnitFormulaEntry(Product product, AddSalesOrderDetailInfo addInfo)
    {
        // Only these fields are copied. Sub-details and adjectives from the source info are not
        // carried over.
        AddSalesOrderDetailInfo SingleUnitInfo() => new AddSalesOrderDetailInfo
        {
            ProductId = addInfo.ProductId,
            PriceType = addInfo.PriceType,
            UnitPrice = addInfo.UnitPrice,
            Level = addInfo.Level,
            Qty = 1d,
            ForceNewSalesOrderDetail = true
        };

        return NewFormulaEntry(product, SingleUnitInfo(), 1d, null);
    }

    #endregion
}
