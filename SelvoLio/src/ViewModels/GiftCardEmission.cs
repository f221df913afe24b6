/*
 * Runs the point-of-sale flow that issues a gift card. It checks the licence, loads the gift card
 * products and lets the user pick one. It asks for an amount and a message when the product
 * requires them, creates the sale on the server, then hands it to the cash-in workflow. RunAsync
 * drives this sequence: IssueAsync repeats the server call for as long as the user chooses Retry,
 * PayAsync turns the callback-based cash-in workflow into a task, and CancelAsync asks the server
 * to cancel an unpaid sale. Every prompt goes through the ViewModelService of the page passed to
 * the constructor, and Tr picks the French or English text for the current language.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.Views;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels;

/// <summary>
/// Emission de cartes cadeaux au point de vente : choix d'un article carte cadeau
/// de la gamme, montant si requis, message optionnel, creation cote serveur
/// (NewSalesOrderGiftCardTransaction), puis encaissement. Une carte non reglee
/// peut etre annulee.
/// </summary>
public sealed class GiftCardEmission
{
    PosOrderViewModel Page;

    public GiftCardEmission(PosOrderViewModel page)
    {
        Page = page;
    }

    SelvoLio.Views.ViewModelService ViewModelService => Page.ViewModelService;

    /// <summary>
    /// This is read again on each access, so a language change takes effect at the next Tr call.
    /// </summary>
    static bool French => BusinessContext.Current.CurrentLanguage == EAppLanguage.FR;

    static string Tr(string french, string english) => French ? french : english;

    /// <summary>
    /// Returns true only after PayAsync reports success. Every refusal, user cancel or cancellation
    /// of the unpaid card returns false. Once IssueAsync has returned a document, the method can
    /// only leave through a payment or a confirmed cancellation.
    /// </summary>
    public async Task<bool> RunAsync()
    {
        string title = Tr("CARTES CADEAUX", "GIFT CARDS");
        if (!Page.CurrentLicence.IsGiftCardSystemDeblocked)
        {
            await ShowAsync(title, Tr(
                "VOTRE LICENCE NE PERMET PAS D'ACCEDER AUX CARTES CADEAUX",
                "YOUR LICENCE DOES NOT INCLUDE GIFT CARDS"));
            return false;
        }

        ApiResult<GiftCardProduct[]> productsResult =
            await ViewModelService.GiftCardService.GetGiftCardProducts(new GiftCardProductFilter());

        // productsResult may itself be null, so the error text below reads its message through a
        // null-conditional access.
        if (productsResult == null || !productsResult.IsSuccess || productsResult.Data == null)
        {
            await ShowAsync(title, ApiMessages.RefusalText(productsResult?.ErrorMessage,
                Tr("La caisse n'a pas rendu les cartes cadeaux.",
                    "The register did not return the gift cards.")));
            return false;
        }

        GiftCardProduct[] products = productsResult.Data;
        if (products.Length == 0)
        {
            await ShowAsync(title, Tr("AUCUNE CARTE CADEAU", "NO GIFT CARD"));
            return false;
        }

        // Products are listed by name. Fixed-price products show their formatted price after the
        // name, and products that need an entered amount show the name alone. Value holds the
        // ProductId as a string, which is matched back just below.
        ChoiceItem chosen = await ViewModelService.AskChoiceAsync(
            Tr("CHOISIR LA CARTE CADEAU", "CHOOSE THE GIFT CARD"),
            null,
            null,
            products.OrderBy(product => product.Name).Select(product => new ChoiceItem
            {
                Name = product.IsPriceRequired
                    ? product.Name
                    : product.Name + "  ·  " + SystemConfig.FormatAmount(product.StandardUnitSellPrice),
                Value = product.ProductId.ToString()
            }).ToArray(),
            1);
        if (chosen == null)
            return false;

        // A null card means the chosen value matches no loaded product, and the flow quietly
        // returns false.
        GiftCardProduct card = products.FirstOrDefault(
            product => product.ProductId.ToString() == chosen.Value);
        if (card == null)
            return false;

        // Fixed-price cards keep this standard price; only cards with IsPriceRequired replace it
        // with an entered amount.
        decimal amount = card.StandardUnitSellPrice;
        if (card.IsPriceRequired)
        {
            double? result = await ViewModelService.AskNumberAsync(
                Tr("MONTANT DE LA CARTE CADEAU", "GIFT CARD AMOUNT"),
                card.Name,
                string.Empty,
                true,
                false,
                false);
            if (!result.HasValue)
                return false;
            // The entered double is rounded to two decimals, away from zero. For example, 12.345
            // becomes 12.35 and 0.004 becomes 0.00, which the check below then refuses.
            amount = Math.Round((decimal)result.Value, 2, MidpointRounding.AwayFromZero);
            if (amount <= 0)
            {
                await ShowAsync(title, Tr("MONTANT OBLIGATOIRE", "AMOUNT REQUIRED"));
                return false;
            }
        }

        string guestName = null;
        // The message goes into GuestName. A null reply means the user cancelled, an empty text is
        // accepted, and anything past the first 100 characters is dropped.
        if (card.IsAdjectiveRequired)
        {
            guestName = await ViewModelService.AskTextAsync(
                Tr("ENTRER UN MESSAGE (100 CAR MAX)", "ENTER A MESSAGE (100 CHARS MAX)"),
                string.Empty,
                false,
                null,
                ESystemKeyboardType.Text);
            if (guestName == null)
                return false;
            guestName = guestName.Length > 100 ? guestName.Substring(0, 100) : guestName;
        }

        // SalesOrderId is generated once here, so every retry in IssueAsync sends the same object
        // with the same id.
        var transaction = new SalesOrderGiftCardTransaction
        {
            ProductId = card.ProductId,
            Amount = amount,
            GuestName = guestName,
            UserLogin = ViewModelService.UserService.GetCurrentUserLogin(),
            PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName(),
            BusinessEntityBrimeraCode = BusinessContext.Current.BusinessEntityBrimeraCode,
            SalesOrderId = Guid.NewGuid()
        };

        SalesOrder document = await IssueAsync(title, transaction);
        if (document == null)
            return false;

        // Answering No, or closing the box (null), brings the payment back. If the cancellation
        // fails, its error is shown and the payment is offered again.
        while (true)
        {
            if (await PayAsync(document))
            {
                await ViewModelService.ShowToastAsync(
                    Tr("CARTE CADEAU EMISE", "GIFT CARD ISSUED"));
                return true;
            }

            bool? cancel = await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Warning,
                title,
                Tr("ANNULER LA CARTE CADEAU ?", "CANCEL THE GIFT CARD?"),
                null,
                Tr("Oui", "Yes"),
                Tr("Non", "No"),
                Page.PosAppearanceConfig.General.Palette);
            if (cancel != true)
                continue;

            string cancelError = await CancelAsync(document);
            if (cancelError == null)
                return false;
            await ShowAsync(title, cancelError);
        }
    }

    /// <summary>
    /// Returns the SalesOrder created by the server, or null when the user picks Cancel after a
    /// refusal. Exceptions are logged and their message is shown as the refusal.
    /// </summary>
    async Task<SalesOrder> IssueAsync(string title, SalesOrderGiftCardTransaction transaction)
    {
        while (true)
        {
            string refusal;
            try
            {
                ApiResult<SalesOrderGiftCardResult> result =
                    await ViewModelService.GiftCardService.NewSalesOrderGiftCardTransaction(transaction);
                // A successful result without a SalesOrder is treated as a refusal.
                if (result != null && result.IsSuccess && result.Data is { SalesOrder: not null } payload)
                    return payload.SalesOrder;
                refusal = ApiMessages.RefusalText(result?.ErrorMessage,
                    Tr("La caisse n'a pas confirmé la carte cadeau.",
                        "The register did not confirm the gift card."));
            }
            catch (Exception exception)
            {
                ViewModelService.Logger.LogError(exception, "GiftCardEmission");
                refusal = exception.Message;
            }

            bool? retry = await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Warning,
                title,
                refusal,
                null,
                Tr("Réessayer", "Retry"),
                Tr("Annuler", "Cancel"),
                Page.PosAppearanceConfig.General.Palette);
            if (retry != true)
                return null;
        }
    }

    /// <summary>
    /// Only an explicit true from the workflow counts as paid; false and null both mean unpaid.
    /// TrySetResult ignores any callback after the first. If the workflow never calls back, the
    /// task never completes.
    /// </summary>
    Task<bool> PayAsync(SalesOrder document)
    {
        var done = new TaskCompletionSource<bool>();
        new CashInSalesOrderWorkflow(document, Page.PosAppearanceConfig, Page)
            .Run(result => done.TrySetResult(result == true));
        return done.Task;
    }

    /// <summary>
    /// Returns null only when the server confirms IsCancelled. Otherwise it returns the server's
    /// Data.ErrorMessage, falling back to a refusal text built from the result's error, or to the
    /// exception message.
    /// </summary>
    async Task<string> CancelAsync(SalesOrder document)
    {
        try
        {
            SalesOrderService service = ViewModelService.SalesOrderService;
            var request = new CancelSalesOrderRequest();
            request.SalesOrderId = document.SalesOrderId;
            request.Reason = Tr("CARTE CADEAU NON REGLEE", "GIFT CARD NOT PAID");
            request.UserLogin = ViewModelService.UserService.GetCurrentUserLogin();
            request.PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName();
            ApiResult<CancelSalesOrderResult> result = await service.CancelSalesOrderAsync(request);
            if (result != null && result.IsSuccess
                && result.Data is { IsCancelled: true })
                return null;
            return result?.Data?.ErrorMessage ?? ApiMessages.RefusalText(result?.ErrorMessage,
                Tr("Annulation refusée par la caisse.", "Cancellation refused by the register."));
        }
        catch (Exception exception)
        {
            ViewModelService.Logger.LogError(exception, "GiftCardEmission");
            return exception.Message;
        }
    }

    /// <summary>
    /// Shows an information box with a single OK button; callers await it, so the flow resumes once
    /// the box is dismissed.
    /// </summary>
    Task ShowAsync(string title, string message)
    {
        return ViewModelService.ShowMessageBoxOverlayAsync(
            MessageBoxType.Info, title, message, null, "OK", null);
    }
}
