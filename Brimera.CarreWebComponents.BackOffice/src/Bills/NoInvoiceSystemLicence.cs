using System.Threading;
using System.Threading.Tasks;

namespace Brimera.CarreWebComponents.BackOffice.Bills;

/// <summary>
/// The licence used where the invoice system is not unlocked: it never reports it as
/// unlocked.
/// </summary>
public sealed class NoInvoiceSystemLicence : IInvoiceSystemLicence {

	/// <summary>
	/// Completes synchronously and ignores the token.
	/// </summary>
	public Task<bool> IsDeblockedAsync(CancellationToken cancellationToken = default) => Task.FromResult(false);
}
