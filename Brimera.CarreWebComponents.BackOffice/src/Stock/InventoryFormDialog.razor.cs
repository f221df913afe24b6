/*
 * Dialog that collects a campaign, a name and information for a new inventory, passes them to the
 * caller's Save callback, and closes with the generated id when the callback reports no error.
 * Campaign suggestions are filtered in memory from the Campaigns parameter, and _Busy stays true
 * while a save runs.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects.Api.Universal.Payloads;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brimera.CarreWebComponents.BackOffice.Stock.Resources;

namespace Brimera.CarreWebComponents.BackOffice.Stock
{
    [Authorize]
    public partial class InventoryFormDialog : ComponentBase
    {
        [Inject] private IStringLocalizer<StockText> L { get; set; } = null!;
        [Inject] private EstablishmentCurrency Currency { get; set; } = null!;
        [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;
        [Inject] private ISnackbar Snackbar { get; set; } = null!;

        /// <summary>Campagnes existantes, pour l'autocomplétion.</summary>
        [Parameter] public IReadOnlyList<string> Campaigns { get; set; } = Array.Empty<string>();
        [Parameter] public string? DefaultCampaign { get; set; }
        /// <summary>
        /// Returns an error message to show, or null on success.
        /// </summary>
        [Parameter, EditorRequired] public Func<InventoryNewFormRequest, Task<string?>> Save { get; set; } = null!;

        /// <summary>
        /// Created once per dialog instance, so a retry after an error sends the same id, and the
        /// OK result carries it.
        /// </summary>
        private readonly Guid _SalesOrderId = Guid.NewGuid();
        private string? _RefData;
        private string? _Name;
        private string? _Information;
        private bool _Busy;

        protected override void OnInitialized()
        {
            _RefData = DefaultCampaign;
        }

        /// <summary>
        /// Blank input lists every campaign; otherwise this keeps the entries that contain the
        /// text, ignoring case in the current culture, so "spr" matches "Spring".
        /// </summary>
        private Task<IEnumerable<string>> SearchCampaigns(string? text, CancellationToken cancellationToken)
            => Task.FromResult(Campaigns.Where(c => string.IsNullOrWhiteSpace(text)
                || c.Contains(text, StringComparison.CurrentCultureIgnoreCase)));

        private async Task SaveAsync()
        {
            _Busy = true;
            try
            {
                // The null-conditional trims keep unset fields null, while whitespace-only input
                // becomes an empty string.
                var req = new InventoryNewFormRequest
                {
                    SalesOrderId = _SalesOrderId,
                    RefData = _RefData?.Trim(),
                    Name = _Name?.Trim(),
                    Information = _Information?.Trim()
                };
                var error = await Save(req);
                if (error != null)
                {
                    Snackbar.Add(error, Severity.Error);
                    // Leaving the dialog open lets the user correct the fields and retry; the
                    // finally block still clears _Busy.
                    return;
                }
                MudDialog.Close(DialogResult.Ok(_SalesOrderId));
            }
            finally
            {
                _Busy = false;
            }
        }
    }
}
