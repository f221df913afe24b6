using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Quotations.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Quotations;

/// <summary>
/// Modale qui demande a l'utilisateur le delai (en jours) apres lequel le script
/// de relance envoie un e-mail pour un devis non converti. Renvoie le
/// <see cref="QuotationSettings"/> mis a jour a l'appelant via ShowAsync.
/// </summary>
[Authorize]
public partial class QuotationReminderDialog : ComponentBase
{
    #region Injections

    [Inject] private QuotationApiService QuotationApi { get; set; } = default!;
    [Inject] private IStringLocalizer<QuotationsText> L { get; set; } = default!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    #endregion

    #region Parametres et etat

    /// <summary>Dialogue MudBlazor (fourni via le cascading parameter).</summary>
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = default!;

    /// <summary>Delai courant (pre-remplissage du champ).</summary>
    [Parameter] public int Days { get; set; }

    private int _Days;
    private bool _Saving;
    private string? _Error;

    protected override void OnInitialized()
    {
        // Copied once so typing in the field does not change the caller's value until the save
        // succeeds.
        _Days = Days;
    }

    #endregion

    #region Enregistrement

    /// <summary>Envoie le nouveau delai a l'API et ferme la modale avec le resultat.</summary>
    private async Task SaveAsync()
    {
        // Disables the field and both buttons so the delay cannot be edited or submitted twice
        // while the call is pending; the error from a previous attempt is cleared first.
        _Saving = true;
        _Error = null;

        try
        {
            var r = await QuotationApi.SetReminderDaysApiAsync(_Days);

            // The dialog closes only when the API reports success with data, so the caller never
            // receives a null settings object on the Ok path.
            if (r is not null && r.IsSuccess && r.Data is not null)
            {
                MudDialog.Close(DialogResult.Ok(r.Data));
            }
            else
            {
                // r may be null here, so a null message is passed on and L.ApiErrorText decides
                // the text shown.
                _Error = L.ApiErrorText(r?.ErrorMessage);
            }
        }
        finally
        {
            // Runs even if the API call throws, so the controls never stay locked.
            _Saving = false;
        }
    }

    #endregion

    /// <summary>Ouvre la modale et renvoie la configuration mise a jour, ou null si annule.</summary>
    public static async Task<QuotationSettings?> ShowAsync(IDialogService dialogService, string title, int days)
    {
        var parameters = new DialogParameters<QuotationReminderDialog>
        {
            { x => x.Days, days }
        };

        var r = await (await dialogService.ShowAsync<QuotationReminderDialog>(
            title,
            parameters,
            new DialogOptions
            {
                MaxWidth = MaxWidth.ExtraExtraLarge,
                FullWidth = true,
                BackdropClick = false
            })).Result;

        // Cancel, a failed cast or a missing result all yield null.
        return r is not null && !r.Canceled ? r.Data as QuotationSettings : null;
    }
}
