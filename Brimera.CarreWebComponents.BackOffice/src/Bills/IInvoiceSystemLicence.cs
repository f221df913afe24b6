namespace Brimera.CarreWebComponents.BackOffice.Bills;

/// <summary>Licence du module de facturation : débloquée ou non.</summary>
public interface IInvoiceSystemLicence
{
    Task<bool> IsDeblockedAsync(CancellationToken cancellationToken = default);
}
