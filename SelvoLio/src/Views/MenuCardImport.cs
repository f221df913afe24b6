using Brimera.CarreWebComponents.BackOffice;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects.Services.ApiServices;
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using Microsoft.Extensions.Localization;

namespace SelvoLio.Views;

/// <summary>
/// Shell MAUI d'import de carte fondé sur <see cref="IBackOfficeProductActions"/> :
/// ajoute une action "Importer une carte" en tête de la liste produits. L'action ouvre la
/// boîte de dialogue de scan (<see cref="MenuScanDialog"/>, capture caméra ou image choisie),
/// puis un sélecteur de taux de TVA (identique au KM côté Blazor), puis une confirmation,
/// et navigue enfin vers l'écran "ProductMenuImportView" (analyse + création des produits).
/// </summary>
public sealed class MenuCardImport : IBackOfficeProductActions
{
    private const string Title = "Importer une carte";

    private readonly ViewModelService viewModelService;

    private readonly IStringLocalizer<ProductsText> localizer;

    private readonly TaxApiService taxApi;

    private readonly BackOfficeFeatures features;

    public MenuCardImport(ViewModelService viewModelService, IStringLocalizer<ProductsText> text, TaxApiService taxApi, BackOfficeFeatures features)
    {
        this.viewModelService = viewModelService;
        localizer = text;
        this.taxApi = taxApi;
        this.features = features;
    }

    /// <summary>
    /// The native action is offered only when the Blazor import feature is off, so the two imports
    /// are never listed together.
    /// </summary>
    public IReadOnlyList<BackOfficeHostAction> ProductListActions
        => !features.MenuImportBlazor
            ? new[]
              {
                  new BackOfficeHostAction(
                      localizer["ImportMenuCard"],
                      "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M7,3H4v3H2V1h5V3z M22,6V1h-5v2h3v3H22z M7,21H4v-3H2v5h5V21z M20,18v3h-3v2h5v-5H20z M19,18c0,1.1-0.9,2-2,2H7 c-1.1,0-2-0.9-2-2V6c0-1.1,0.9-2,2-2h10c1.1,0,2,0.9,2,2V18z M15,8H9v2h6V8z M15,11H9v2h6V11z M15,14H9v2h6V14z\"/>",
                      ImportAsync)
              }
            : Array.Empty<BackOfficeHostAction>();

    private async Task ImportAsync()
    {
        var choice = await ChooseAsync(Title, "Photographiez la carte ou choisissez une image existante.", new List<ChoiceItem>
        {
            new ChoiceItem { Name = "Prendre une photo", Value = "camera" },
            new ChoiceItem { Name = "Importer une image", Value = "file" }
        });

        // Any other picker result, including a dismissed chooser with a null choice, yields null,
        // so the import stops at the empty-image check below.
        byte[]? imageBytes = choice?.Value switch
        {
            "camera" => await ScanAsync(),
            "file" => await PickAsync(),
            _ => null
        };

        // Scan/choix annulé ou illisible : l'erreur éventuelle est déjà affichée par MenuScanDialog.
        if (imageBytes is not { Length: > 0 })
        {
            return;
        }

        // Sélecteur de TVA : choix obligatoire, l'annulation interrompt l'import.
        var tax = await AskTaxAsync();
        if (tax is null)
        {
            return;
        }

        if (!await ConfirmAsync(tax))
        {
            return;
        }

        // The target view reads these two keys by name; renaming either breaks the hand-off.
        await viewModelService.VisitFromBackOfficeAsync("ProductMenuImportView", new Dictionary<string, object>
        {
            ["ImageBytes"] = imageBytes,
            ["Tax"] = tax
        });
    }

    /// <summary>
    /// Ouvre la boîte de dialogue de scan puis attend qu'elle émette son résultat (null si annulé
    /// ou en cas d'échec, dont le message d'erreur est affiché par le composant).
    /// </summary>
    private Task<byte[]?> ScanAsync()
    {
        // RunContinuationsAsynchronously keeps the awaiting import from resuming inside the
        // dialog's callback; TrySetResult ignores a second callback instead of throwing.
        var scanned = new TaskCompletionSource<byte[]?>(TaskCreationOptions.RunContinuationsAsynchronously);
        // A callback that reports failure yields null even when bytes are supplied, so only a
        // successful scan can continue the import.
        viewModelService.ShowMenuScanDialog("Scanner une carte", (ok, bytes) => scanned.TrySetResult(ok ? bytes : null));
        return scanned.Task;
    }

    /// <summary>
    /// Sélecteur d'image ; une erreur éventuelle est affichée dans une boîte d'information.
    /// Sur annulation : null sans message.
    /// </summary>
    private async Task<byte[]?> PickAsync()
    {
        string? error = null;
        // The error callback only records the message; it is shown after the picker returns so the
        // info dialog never opens while the picker is still up.
        var picked = await MenuScanDialog.PickMenuImageAsync(message => error = message);

        if (error is not null)
        {
            await viewModelService.ShowInfoDialog(Title, error, AppRes.Ok, null);
        }

        return picked;
    }

    /// <summary>
    /// Sélecteur de TVA : même choix que le dialogue Blazor (taux actifs, hors "No Tax").
    /// Retourne null si l'utilisateur annule.
    /// </summary>
    private async Task<Brimera.Objects.Tax?> AskTaxAsync()
    {
        var taxes = await taxApi.GetTaxesApiAsync();
        if (!taxes.IsSuccess || taxes.Data is null)
        {
            await viewModelService.ShowInfoDialog(Title, taxes.ErrorMessage ?? "TVA indisponibles / Taxes unavailable", AppRes.Ok, null);
            return null;
        }

        // Only active rates other than the empty tax id are offered, sorted by rate then code, so
        // equal rates list in a stable order. The whole tax object travels in Tag so the caller
        // gets it back without a lookup.
        var choices = taxes.Data
            .Where(it => it.IsActive && it.TaxId != Brimera.Objects.Tax.EmptyTaxId)
            .OrderBy(it => it.Value)
            .ThenBy(it => it.Code)
            .Select(it => new ChoiceItem { Value = it.Code, Name = $"{it.Name} : {it.Value.ToString("P2")}", Tag = it })
            .ToList();

        // With no usable rate the import cannot apply a VAT to its products, so it stops here with
        // a message rather than offering an empty choice.
        if (choices.Count == 0)
        {
            await viewModelService.ShowInfoDialog("Aucune TVA", "Aucun taux de TVA actif n'est configuré : impossible d'importer une carte.", "OK", null);
            return null;
        }

        var choice = await ChooseAsync("TVA des produits importés", "Ce taux sera appliqué à tous les produits lus sur la carte.", choices);
        // A cancelled choice, or a Tag that is not a Tax, returns null, which ends the import.
        return choice?.Tag as Brimera.Objects.Tax;
    }

    private async Task<bool> ConfirmAsync(Brimera.Objects.Tax tax)
    {
        var confirmed = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        viewModelService.ShowConfirmDialog(
            "Importer les produits de cette carte ?",
            "TVA : " + tax.Name,
            "Les catégories seront déduites des sections de la carte.\nLa lecture peut prendre plusieurs minutes.",
            "Annuler",
            "Confirmer",
            c => confirmed.TrySetResult(c ?? false));
        return await confirmed.Task;
    }

    private Task<ChoiceItem?> ChooseAsync(string title, string message, List<ChoiceItem> choices)
        => viewModelService.AskChoiceAsync(title, message, null, choices);
}
