/*
 * Shows a bilingual help message about off-sales and checks whether the feature is switched on.
 * The language is chosen from the current UI culture on every access, so the title and body always
 * follow the same culture. The body is split into lines, HTML-encoded and rejoined with breaks
 * before being shown in a wide message box.
 */
using MudBlazor;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;

namespace Brimera.CarreWebComponents.BackOffice.Products;

public static partial class OffSalesHelp
{
    /// <summary>
    /// Returns false when the response is null, unsuccessful or carries no data, so only a stored
    /// product-page state can enable the feature.
    /// </summary>
    public static async Task<bool> IsEnabledAsync(SystemConfigurationStateApiService configurationApiService)
    {
        var result = await configurationApiService.GetBusinessEntitySystemConfigurationStateApiAsync(
            SystemConfigurationItem.ProductPage.Code);
        return result != null
            && result.IsSuccess
            && result.Data != null
            && new ProductPageConfigurationStateManager(result.Data).ProductPageOptions.OffSalesEnabled;
    }

    /// <summary>
    /// Any English culture counts, since en-US and en-GB both give "en"; every other culture gets
    /// the French text.
    /// </summary>
    private static bool IsEnglish => System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en";

    /// <summary>
    /// Read at display time, so a culture change takes effect on the next ShowAsync.
    /// </summary>
    private static string Text => IsEnglish ? EnglishText : FrenchText;

    /// <summary>Title of the help, in the same language as its text.</summary>
    public static string Title => IsEnglish ? "Off-sales" : "Hors CA";

    private const string FrenchText = "Le chiffre d'affaires, c'est ce que vous vendez pour vous-même (une baguette, un café) : vous encaissez le prix et reversez la TVA.\n\nLe hors CA, c'est de l'argent encaissé pour le compte d'un autre : vous n'êtes qu'intermédiaire.\nPresse : pour l'éditeur, vous gardez une commission.\nTimbres, recharges, jeux : pour la Poste, l'opérateur ou la FDJ.\nDébours : une dépense avancée au nom de votre client et remboursée au centime. Les débours sont un cas particulier du hors CA.\n\nRÈGLES DE LA CAISSE\nUn ticket avec du hors CA se règle en entier, au comptant.\nIl ne va ni en compte client ni sur une facture (une facture présenterait cet argent comme votre vente, et un compte vous ferait faire crédit sur l'argent d'un autre).\nPour un client professionnel, mettez le hors CA sur un ticket à part.\nLes retours restent possibles.";

    private const string EnglishText = "Turnover is what you sell for yourself (a baguette, a coffee): you collect the price and pay the VAT over.\n\nOff-sales is money collected on behalf of someone else: you are only an intermediary.\nPress: for the publisher, you keep a commission.\nStamps, top-ups, lottery: for the Post Office, the operator or the lottery operator.\nDisbursements: an expense paid in your customer's name and refunded to the cent. Disbursements are a particular case of off-sales.\n\nREGISTER RULES\nA ticket with off-sales is paid in full, at once.\nIt goes neither on a customer account nor on an invoice (an invoice would present this money as your sale, and an account would make you give credit on someone else's money).\nFor a professional customer, put off-sales on a separate ticket.\nReturns remain possible.";

    /// <summary>
    /// Encoding each line before joining keeps characters such as "&amp;" or "&lt;" as text, while
    /// the inserted &lt;br/&gt; tags stay markup. A "\n\n" yields an empty segment, so paragraphs
    /// get a double break. Only an OK button is shown.
    /// </summary>
    public static Task ShowAsync(IDialogService dialogService) => dialogService.ShowMessageBoxAsync(
        Title, new MarkupString(string.Join("<br/>",
            Text.Split('\n').Select(System.Net.WebUtility.HtmlEncode))), "OK", null, null,
        new DialogOptions { MaxWidth = MaxWidth.ExtraLarge, FullWidth = true });
}
