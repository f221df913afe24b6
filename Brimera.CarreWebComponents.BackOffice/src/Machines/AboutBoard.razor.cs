using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Build;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Machines.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Licences;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Machines
{
	/// <summary>Rangée « infos » : logiciel, postes, licence, serveur, NF525.</summary>
	[Authorize]
	public partial class AboutBoard : ComponentBase
	{
		[Inject] private IServiceProvider Services { get; set; } = default!;
		[Inject] private NavigationOrchestratorService Navigation { get; set; } = default!;
		[Inject] private IPosContext PosContext { get; set; } = default!;
		[Inject] private BusinessEntityApiService BusinessEntityApi { get; set; } = default!;
		[Inject] private PosMachineApiService PosMachineApi { get; set; } = default!;
		[Inject] private IStringLocalizer<MachinesText> L { get; set; } = default!;
		[Inject] private EstablishmentCurrency Currency { get; set; } = default!;

        private bool _Loading = true;
        private BusinessEntity? _Entity;
        private BusinessEntityHeader? _Header;
        private LicenceReader? _Licence;
        private MachineDiagnostics? _Diagnostics;
		/// <summary>Mode backup : (fichier présent, date du fichier) ; pas de diagnostics sur le poste de consultation.</summary>
		private (bool Present, DateTimeOffset? Date)? _Backup;
		private string? _Error;

		/// <summary>
		/// _Loading is cleared on both paths; an exception from an API call leaves it set.
		/// </summary>
		protected override async Task OnInitializedAsync()
		{
			_Entity = (await BusinessEntityApi.GetDefaultBusinessEntityAsync()).Data;
			_Header = (await BusinessEntityApi.GetCurrentBusinessEntityHeaderAsync()).Data;
			// The server machine is matched by name, ignoring case; the first match wins.
			var machine = (await PosMachineApi.GetPosMachinesApiAsync()).Data?.FirstOrDefault(m =>
				string.Equals(m.Name, PosContext.ServerMachineName, StringComparison.OrdinalIgnoreCase));
			_Licence = LicenceOf(machine);

			// Backup : aucun côté serveur — état et date du fichier de sauvegarde de la boutique courante.
			if (Services.GetService(typeof(IBackOfficeBackupStores)) is IBackOfficeBackupStores backupStores && backupStores.IsBackup)
			{
				var store = (Services.GetService(typeof(IBackOfficeStores)) as IBackOfficeStores)?.Current;
				// With no current store the page still shows the backup section, with the "saved
				// at unknown" text instead of a date.
				_Backup = store is null ? (true, null) : await backupStores.GetBackupAsync(store);
				_Loading = false;
				return;
			}

			// Diagnostics are read only on a non-backup station; a failed call still keeps any
			// returned data and adds a warning above the page.
			var diag = await PosMachineApi.GetDiagnosticsApiAsync();
			_Diagnostics = diag.Data;
			if (!diag.IsSuccess)
				_Error = L["DiagnosticsFailed", diag.ErrorMessage ?? string.Empty];
			_Loading = false;
		}

		private static LicenceReader? LicenceOf(PosMachine? machine)
		{
			// A machine that is missing, or has an empty key, shows "no licence" instead of
			// throwing.
			if (string.IsNullOrEmpty(machine?.LicenceKey)) return null;
			// A key the reader rejects is treated the same as no key, so a bad licence never
			// breaks the page.
			try { return new LicenceReader(machine.LicenceKey); }
			catch (Exception) { return null; }
		}

		/// <summary>
		/// Divides by 1024 three times, so 2147483648 bytes shows as "2.0 Go" (group and decimal
		/// signs follow the current culture).
		/// </summary>
		private static string Size(long bytes) => $"{bytes / 1024.0 / 1024.0 / 1024.0:N1} Go";
	}
}
