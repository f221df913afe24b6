namespace Brimera.CarreWebComponents.BackOffice.Quotations;

/// <summary>La caisse hôte, quand elle sait ouvrir la commande tirée d'un devis.</summary>
public interface IQuotationHost
{
    bool CanOpenOrder { get; }

    Task OpenOrderAsync(Guid salesOrderId);
}
