using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects;

/// <summary>
/// Regles applicables a la transformation d'une vente en une autre (ticket en devis par exemple). Evaluees depuis la vente visee 
/// </summary>
public static class SalesOrderTransformationRule
{
    //identifiant de motifs stables pour regrouper les compteurs côté service/administration
    public const string SavedReason = "VENTE DÉJÀ ENREGISTRÉE";
    /// <summary>
    /// Reason values are kept stable because counters group on them; changing one splits the
    /// counts.
    /// </summary>
    public const string SentToPreparationReason = "ARTICLES PARTIS EN PRÉPARATION";
    public const string NotePrintedReason = "NOTE DÉJÀ IMPRIMÉE";

    public const string SavedMessage = "TRANSFORMATION IMPOSSIBLE : VENTE DÉJÀ ENREGISTRÉE.\nNOT ALLOWED: THE SALE HAS ALREADY BEEN SAVED.";
    public const string SentToPreparationMessage = "TRANSFORMATION IMPOSSIBLE : ARTICLES PARTIS EN PRÉPARATION.\nNOT ALLOWED: ITEMS HAVE BEEN SENT TO PREPARATION.";
    public const string NotePrintedMessage = "TRANSFORMATION IMPOSSIBLE : NOTE DÉJÀ IMPRIMÉE.\nNOT ALLOWED: A BILL HAS BEEN PRINTED.";

    /// <param name="isSaved">Vente déjà enregistrée (hors brouillon).</param>
    /// <param name="isSentToPreparation">Articles déjà envoyés en préparation.</param>
    /// <param name="isNotePrinted">Une note a déjà été imprimée.</param>
    /// <returns>Le motif de refus, ou null si la transformation est autorisée.</returns>
    public static TransformationRefusal Refusal(bool isSaved, bool isSentToPreparation, bool isNotePrinted)
    {
        // Checks run in a fixed order, so a sale both saved and with a printed note reports only
        // the saved reason.
        if (isSaved)
            return S_Saved;
        if (isSentToPreparation)
            return S_SentToPreparation;
        if (isNotePrinted)
            return S_NotePrinted;
        return null;
    }

    /// <summary>
    /// Evaluation depuis les donnees sources (statut/date/type sur la vente, etats envoyes/en erreur sur les lignes).
    /// </summary>
    public static TransformationRefusal Refusal(DateTime? orderDate, string documentType, int status, int? noteCount, DateTime? sendToPreparationDate, IEnumerable<int> lineSendStatuses, bool existedBeforeRequest, string quotationNumber = null)
    {
        // A quotation number bypasses every other check and always allows the change.
        if (!string.IsNullOrEmpty(quotationNumber))
            return null; // deja converti en commande
        // Any one sign counts as saved: existing before the request, an order date, a status of 7
        // or above, or a non-empty document type.
        bool saved = existedBeforeRequest || orderDate.HasValue || status >= 7 || !string.IsNullOrEmpty(documentType);
        // Line states 0 and -1 do not count as sent; any other state, or a preparation date, does.
        bool sentToPreparation = sendToPreparationDate.HasValue || (lineSendStatuses != null && lineSendStatuses.Any(s => s != 0 && s != -1));
        // A missing note count is treated as zero.
        bool notePrinted = (noteCount ?? 0) > 0;
        return Refusal(saved, sentToPreparation, notePrinted);
    }

    public static TransformationRefusal Refusal(SalesOrder salesOrder, bool asQuotation = false)
    {
        // A null sale is allowed rather than refused.
        if (salesOrder == null)
            return null;
        // Line states are not passed and the sale is not treated as pre-existing, so only header
        // fields decide; the quotation number counts only when asQuotation is set.
        return Refusal(salesOrder.OrderDate, salesOrder.DocumentType, (int)salesOrder.Status, salesOrder.SalesOrderNoteCount, salesOrder.SendToPreparationDate, null, false, asQuotation ? salesOrder.QuotationNumber : null);
    }

    /// <summary>
    /// The refusals are shared single instances, so callers can compare them by reference.
    /// </summary>
    static readonly TransformationRefusal S_Saved = new TransformationRefusal(SavedMessage, SavedReason);
    static readonly TransformationRefusal S_SentToPreparation = new TransformationRefusal(SentToPreparationMessage, SentToPreparationReason);
    static readonly TransformationRefusal S_NotePrinted = new TransformationRefusal(NotePrintedMessage, NotePrintedReason);
}

/// <summary>
/// Motif d'interdiction de la transformation d'une vente : message utilisateur + identifiant de motif stable pour les compteurs
/// </summary>
public sealed class TransformationRefusal
{
    public TransformationRefusal(string message, string reason) { Message = message; Reason = reason; }
    public string Message { get; }
    public string Reason { get; }
}
