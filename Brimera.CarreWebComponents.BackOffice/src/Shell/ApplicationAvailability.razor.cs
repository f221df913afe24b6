using System.Threading;
using System.Threading.Tasks;

using Brimera.CarreWebComponents.BackOffice.Shell.Resources;
using Brimera.ApplicationObjects;

using MudBlazor;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>
/// Rend la <see cref="BackOfficeAppFilterResult"/> : l'état des services connectés, celui des
/// applications du profil, puis une ligne par application proposée avec sa disponibilité —
/// atténuée quand elle n'est pas disponible.
/// </summary>
[Authorize]
public partial class ApplicationAvailability : ComponentBase, System.IDisposable
{
	/// <summary>Les possibilités à rendre. Nul se les fait fournir par le service.</summary>
	[Parameter] public BackOfficeAppFilterResult Result { get; set; }

	/// <summary>Les possibilités du service, quand rien n'est passé.</summary>
	private BackOfficeAppFilterResult _Result;
	/// <summary>
	/// The token is cancelled on Dispose, so a fetch still running when the component is removed is
	/// abandoned.
	/// </summary>
	private readonly CancellationTokenSource _Cancellation = new();

	protected override async Task OnInitializedAsync()
	{
		// The service is queried only when no Result is passed in, and only once, at
		// initialisation. A Result passed later does not trigger a new fetch. Without the filter
		// service, nothing is rendered.
		if (this.Result is null
			&& this.Services.GetService(typeof(IBackOfficeAppFilter)) is IBackOfficeAppFilter filter)
		{
			_Result = await filter.GetAsync(_Cancellation.Token);
		}
	}

	public void Dispose()
	{
		_Cancellation.Cancel();
		_Cancellation.Dispose();
	}
}
