using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects;
using Brimera.Objects.api.DTO;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stores
{
	/// <summary>
	/// Opens a store. The store list and each card of it open the same way, so the offer to
	/// read an offline shop's backup lives here instead of being repeated per place.
	/// </summary>
	public sealed class StoreOpener
	{
		private readonly IBackOfficeStores _Host;
		private readonly IBackOfficeBackupStores? _Backup;
		private readonly IDialogService _Dialogs;
		private readonly IStringLocalizer<Resources.StoresText> _Text;
		private bool _Opening;

		public StoreOpener(IBackOfficeStores host, IBackOfficeBackupStores? backup,
			IDialogService dialogs, IStringLocalizer<Resources.StoresText> text)
		{
			_Host = host;
			_Backup = backup;
			_Dialogs = dialogs;
			_Text = text;
		}

		/// <summary>
		/// True while the pre-navigation check is running.
		/// </summary>
		public bool Checking { get; private set; }

		public async Task OpenAsync(UserStore store, bool isGroupMode, Action changed,
			CancellationToken cancellationToken, bool askBackup = true, string? route = null)
		{
			// A second open while one is in progress is dropped, so a double click cannot open a
			// store twice.
			if (_Opening)
			{
				return;
			}
		
			_Opening = true;
			try
			{
				// Only an offline store that can be kept offline is checked for a backup;
				// otherwise it opens directly.
				if (!store.Online && store.AvailableOffline && _Backup is not null
				    && await OfferBackupAsync(store, _Backup, changed, askBackup, cancellationToken))
				{
					return;
				}
			
				await _Host.OpenAsync(store, isGroupMode, route);
			}
			finally
			{
				// Checking is cleared here too, because OfferBackupAsync returns false with
				// Checking still set.
				_Opening = Checking = false;
			}
		}		

		/// <summary>
		/// False when the store answers live or has no backup, so it opens as usual. True when a
		/// backup was found and offered, the store then being handled here.
		/// </summary>
		private async Task<bool> OfferBackupAsync(UserStore store, IBackOfficeBackupStores backupStores,
			Action changed, bool ask, CancellationToken cancellationToken)
		{
			(bool Found, DateTimeOffset? Saved) found = default;
			Checking = true;
			changed();

			// Both requests start before either is awaited so they run together; a live answer
			// wins even when a backup exists.
			Task<ApiResult<RealTimeData>> live = _Host.GetRealTimeDataAsync(store, cancellationToken);
			Task<(bool Found, DateTimeOffset? Saved)> saved = backupStores.GetBackupAsync(store, cancellationToken);
			// When live succeeds the backup task is left unobserved and its result ignored.
			if ((await live).IsSuccess
			    || !(found = await saved).Found)
			{
				return false;
			}
		
			Checking = false;
			changed();

			LocalizedString offline = found.Saved is { } backup
				? _Text["BackupOffer", BackupDates.Format(backup)]
				: _Text["BackupOfferUndated"];
		
			// With ask false the backup opens without a prompt; a cancelled dialog still returns
			// true, so the store does not open live.
			if (!ask || await _Dialogs.ShowMessageBoxAsync(
				    store.Info.DisplayName ?? store.PosId, offline, _Text["BackupConsult"], cancelText: _Text["Cancel"]) == true)
			{
				await backupStores.OpenBackupAsync(store);
			}
		
			return true;
		}
	}
}
