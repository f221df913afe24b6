/*
 * Rebuilds the documents of a parsed fiscal archive and derives recaps from them. BuildDocuments
 * runs Build once per kind (tickets, notes, vouchers). Build joins each header row to the line,
 * VAT, amount, payment, grand total and, for tickets, invoice complement rows, through per-call
 * indexes keyed on Numero_document. Vouchers and notes are then linked to their tickets in both
 * directions. Summarize takes the archive and the list BuildDocuments returned, grouping
 * Total_ticket rows by rate and Reglement_ticket rows by payment label. AnalyzeJournal counts
 * events without using the documents.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>
/// Rebuilds the documents of a parsed fiscal archive and computes its recaps: VAT per rate, payments per method (the change
/// given folded into cash, see <see cref="FoldChangeIntoCash"/>) and the event journal counts.
/// </summary>
public static class FiscalArchiveAnalyzer
{
    /// <summary>
    /// The join key for every section indexed in Build.
    /// </summary>
    private const string DocumentNumberColumn = "Numero_document";
    /// <summary>
    /// The label that payment methods naming the change given are merged into.
    /// </summary>
    private const string CashMethod = "ESPECES";

    public static List<FiscalDocument> BuildDocuments(ParsedFiscalArchive archive)
    {
        var documents = new List<FiscalDocument>();
        // The AddRange order fixes the result order: all tickets, then notes, then vouchers, each
        // in header row order. Notes pass null for VAT, payment and grand total, so those fields
        // stay empty or null, and vouchers get no grand total.
        documents.AddRange(Build(archive, FiscalDocumentKind.Ticket, "Entete_ticket", "Ligne_ticket", "Total_ticket", "Montant_total_ticket", "Reglement_ticket", "Grand_total_ticket"));
        documents.AddRange(Build(archive, FiscalDocumentKind.Note, "Entete_note", "Ligne_note", null, "Montant_total_note", null, null));
        documents.AddRange(Build(archive, FiscalDocumentKind.Voucher, "Entete_justif", "Ligne_justif", "Total_justif", "Montant_total_justif", "Reglement_justif", null));

        // TryAdd keeps the first ticket when a number appears twice, so only that ticket receives
        // links; the match here ignores case.
        var tickets = new Dictionary<string, FiscalDocument>(StringComparer.OrdinalIgnoreCase);
        foreach (var ticket in documents.Where(document => document.Kind == FiscalDocumentKind.Ticket))
            tickets.TryAdd(ticket.Number, ticket);
        // Vouchers are linked before notes, so a ticket's LinkedDocuments lists its vouchers
        // first.
        LinkToTickets(documents, FiscalDocumentKind.Voucher, tickets);
        LinkToTickets(documents, FiscalDocumentKind.Note, tickets);

        return documents;
    }

    /// <summary>
    /// The VAT and payment recaps from the Total_ticket and Reglement_ticket tables. The grand total is the sum of the VAT
    /// recap, or of the tickets' totals when the archive holds no VAT rows. Payment methods naming the change given are
    /// counted as cash (see <see cref="FoldChangeIntoCash"/>).
    /// </summary>
    public static FiscalArchiveSummary Summarize(ParsedFiscalArchive archive, IReadOnlyList<FiscalDocument> documents)
    {
        var vatLines = archive.Rows("Total_ticket")
            .GroupBy(row => FiscalArchiveTxtParser.ParseVatRate(row.GetValueOrDefault("Taux_TVA")))
            .Select(group =>
            {
                // Rows are summed per rate before the base is derived, so rounding happens once
                // per rate, not per ticket.
                var ttc = group.Sum(row => FiscalArchiveTxtParser.ParseAmount(row.GetValueOrDefault("Total_TTC")));
                // For 120.00 at rate 20 the base is 120 / 1.20 = 100.00 and the VAT 20.00; for
                // 10.00 at 5.5 it is 9.4786… rounded to 9.48, leaving 0.52 VAT, so base plus VAT
                // always equals the TTC.
                var baseHt = Round(ttc / (1m + group.Key / 100m));

                return new FiscalVatLine(group.Key, baseHt, ttc - baseHt, ttc);
            })
            .OrderByDescending(line => line.Rate)
            .ToList();
        // The key is the label, else the code, else "Autre", with blank values skipped; a "Rendu
        // monnaie" row then becomes ESPECES and merges into the cash line, adding to its count and
        // sums.
        var paymentLines = archive.Rows("Reglement_ticket")
            .GroupBy(row => FoldChangeIntoCash(Coalesce(row.GetValueOrDefault("Libelle_reglement"), row.GetValueOrDefault("Code_reglement"), "Autre")))
            .Select(group => new FiscalPaymentLine(
                group.Key,
                group.Sum(row => FiscalArchiveTxtParser.ParseAmount(row.GetValueOrDefault("Montant"))),
                group.Count(),
                group.Sum(row => FiscalArchiveTxtParser.ParseAmount(row.GetValueOrDefault("MontantPourboire"))),
                group.Sum(row => FiscalArchiveTxtParser.ParseAmount(row.GetValueOrDefault("MontantExcedent")))))
            .OrderByDescending(line => line.Net)
            .ToList();
        var vatBaseHt = vatLines.Sum(line => line.BaseHt);
        var vatAmount = vatLines.Sum(line => line.Amount);

        // With no VAT rows the total falls back to the tickets' Total_TTC amounts.
        var grandTotalTtc = vatLines.Count > 0
            ? vatLines.Sum(line => line.Ttc)
            : documents.Where(document => document.Kind == FiscalDocumentKind.Ticket).Sum(document => document.TotalTtc);

        // Missing metadata gives empty strings and unreadable dates give null; the last count is
        // of tickets that have an invoice complement.
        return new FiscalArchiveSummary(
            archive.Metadata.GetValueOrDefault("Societe", string.Empty),
            archive.Metadata.GetValueOrDefault("Machine", string.Empty),
            archive.Metadata.GetValueOrDefault("Identifiant", string.Empty),
            archive.Metadata.GetValueOrDefault("Logiciel", string.Empty),
            archive.Metadata.GetValueOrDefault("Version", string.Empty),
            archive.Metadata.GetValueOrDefault("Signature", string.Empty),
            ReadDate(archive, "Periode_debut"),
            ReadDate(archive, "Periode_fin"),
            ReadDate(archive, "Date_creation_archive"),
            grandTotalTtc,
            vatBaseHt,
            vatAmount,
            documents.Count(document => document.Kind == FiscalDocumentKind.Ticket),
            documents.Count(document => document.Kind == FiscalDocumentKind.Note),
            documents.Count(document => document.Kind == FiscalDocumentKind.Voucher),
            documents.Count(document => document.Kind == FiscalDocumentKind.Ticket && document.InvoiceComplement is not null),
            vatLines,
            paymentLines);
    }

    /// <summary>
    /// Substring match ignoring case, so any label containing "rendu" anywhere, such as "RENDU CB",
    /// becomes cash.
    /// </summary>
    private static string FoldChangeIntoCash(string method) =>
        method.Contains("rendu", StringComparison.OrdinalIgnoreCase) ? CashMethod : method;

    /// <summary>Counts the audit trail and technical journal events per operation code and per user.</summary>
    public static FiscalJournalAnalysis AnalyzeJournal(ParsedFiscalArchive archive)
    {
        // Both journals feed the same two tallies, so a code used in both is counted once per row
        // across them.
        var analysis = new FiscalJournalAnalysis { AuditEvents = archive.Rows("Piste_audit"), TechnicalEvents = archive.Rows("Journal_technique") };
        foreach (var row in analysis.AuditEvents.Concat(analysis.TechnicalEvents))
        {
            // A row without the column is counted under "?".
            var code = row.GetValueOrDefault("Code_operation", "?");
            // GetValueOrDefault gives 0 for an unseen key, so the first occurrence stores 1.
            analysis.EventsByCode[code] = analysis.EventsByCode.GetValueOrDefault(code) + 1;

            var user = row.GetValueOrDefault("Code_utilisateur", "?");
            analysis.OperatorActivity[user] = analysis.OperatorActivity.GetValueOrDefault(user) + 1;
        }
        return analysis;
    }

    /// <summary>
    /// Away from zero, 2.345 becomes 2.35 rather than the banker's 2.34.
    /// </summary>
    private static decimal Round(decimal value) => decimal.Round(value, 2, MidpointRounding.AwayFromZero);

    /// <summary>The first non-empty candidate.</summary>
    private static string Coalesce(params string[] candidates) => candidates.FirstOrDefault(value => !string.IsNullOrWhiteSpace(value)) ?? string.Empty;

    /// <summary>
    /// Missing or unparseable dates become null instead of failing.
    /// </summary>
    private static DateTime? ReadDate(ParsedFiscalArchive archive, string metadataName) => FiscalArchiveTxtParser.TryParseFiscalDate(archive.Metadata.GetValueOrDefault(metadataName), out var date) ? date : null;

    /// <summary>
    /// Joins the sections of a document into <see cref="FiscalDocument"/> instances, preserving source order. Rows are
    /// matched on Numero_document: the sections are written separately, so their row order must not be assumed to follow the
    /// document order of another section.
    /// </summary>
    private static IEnumerable<FiscalDocument> Build(
        ParsedFiscalArchive archive,
        FiscalDocumentKind kind,
        string headerSection,
        string lineSection,
        string? vatSection,
        string? amountSection,
        string? paymentSection,
        string? grandTotalSection)
    {
        // Every index is built before the header loop, so each section is scanned once rather than
        // once per document; a null section name yields an empty index.
        var lines = IndexBy(archive, lineSection, DocumentNumberColumn);
        var vatRows = IndexBy(archive, vatSection, DocumentNumberColumn);
        var amountRows = IndexBy(archive, amountSection, DocumentNumberColumn);
        var paymentRows = IndexBy(archive, paymentSection, DocumentNumberColumn);
        var grandTotalRows = IndexBy(archive, grandTotalSection, DocumentNumberColumn);
        // Only tickets carry invoice complements; other kinds get an empty index.
        var complements = kind == FiscalDocumentKind.Ticket ? IndexComplementsByTicket(archive) : new Dictionary<string, List<Dictionary<string, string>>>();
        
        foreach (var header in archive.Rows(headerSection))
        {
            var number = header.GetValueOrDefault(DocumentNumberColumn, string.Empty);
            // A header without a number is skipped, so rows in other sections naming it are never
            // attached.
            if (string.IsNullOrEmpty(number))
                continue;

            var document = new FiscalDocument
            {
                Kind = kind,
                Number = number,
                Header = header,
                Timestamp = header.GetValueOrDefault("GDH", string.Empty),
                Lines = Where(lines, number),
                VatBreakdown = Where(vatRows, number),
                Amounts = First(amountRows, number),
                Payments = Where(paymentRows, number),
                GrandTotal = First(grandTotalRows, number),
                InvoiceComplement = First(complements, number),
            };
            // TotalTtc is read from the first amount row's Total_TTC.
            document.TotalTtc = FiscalArchiveTxtParser.ParseAmount(document.Amounts?.GetValueOrDefault("Total_TTC"));

            // Build is lazy; BuildDocuments runs it once through AddRange.
            yield return document;
        }
    }

    private static Dictionary<string, List<Dictionary<string, string>>> IndexComplementsByTicket(ParsedFiscalArchive archive)
    {
        var index = new Dictionary<string, List<Dictionary<string, string>>>(StringComparer.Ordinal);
        foreach (var row in archive.Rows("Complement_facture"))
        {
            // a complement names the tickets it covers ("ticketA/ticketB"), or else only its invoice number
            var ticketNumber = row.GetValueOrDefault("Numero_ticket");
            // "T1/T2" is indexed under T1 and T2, empty pieces from "T1//T2" are dropped, and
            // without Numero_ticket the row is keyed by Numero_facture, which only matches a
            // ticket bearing that same number.
            var ticketNumbers = (string.IsNullOrEmpty(ticketNumber) ? [row.GetValueOrDefault("Numero_facture") ?? string.Empty] : ticketNumber.Split('/')).Where(number => !string.IsNullOrEmpty(number));
            foreach (var number in ticketNumbers)
            {
                // One complement row can sit in several buckets, one per ticket it names.
                if (!index.TryGetValue(number, out var bucket))
                    index[number] = bucket = [];
                bucket.Add(row);
            }
        }
        return index;
    }

    private static Dictionary<string, List<Dictionary<string, string>>> IndexBy(ParsedFiscalArchive archive, string? sectionName, string numberColumn)
    {
        var index = new Dictionary<string, List<Dictionary<string, string>>>(StringComparer.Ordinal);
        if (sectionName is null)
            return index;

        foreach (var row in archive.Rows(sectionName))
        {
            var number = row.GetValueOrDefault(numberColumn);
            // Rows without a number cannot be joined and are dropped.
            if (string.IsNullOrEmpty(number))
                continue;

            if (!index.TryGetValue(number, out var bucket))
                index[number] = bucket = [];

            // Rows keep their source order within a bucket, which First relies on.
            bucket.Add(row);
        }

        return index;
    }

    /// <summary>
    /// An unknown number gets a fresh empty list, never a shared one.
    /// </summary>
    private static List<Dictionary<string, string>> Where(Dictionary<string, List<Dictionary<string, string>>> index, string number) =>
        index.GetValueOrDefault(number) ?? [];

    /// <summary>
    /// Only the first row in source order is used; further rows for the same number are ignored.
    /// </summary>
    private static Dictionary<string, string>? First(Dictionary<string, List<Dictionary<string, string>>> index, string number) =>
        index.GetValueOrDefault(number) is [var row, ..] ? row : null;

    /// <summary>
    /// Links the documents of the given kind to the ticket named by their Numero_ticket, in both directions.
    /// </summary>
    private static void LinkToTickets(List<FiscalDocument> documents, FiscalDocumentKind kind, Dictionary<string, FiscalDocument> tickets)
    {
        foreach (var document in documents.Where(item => item.Kind == kind))
        {
            var ticketNumber = document.Header.GetValueOrDefault("Numero_ticket", string.Empty);
            // A document naming an unknown ticket, or none, gets no link and the ticket is not
            // updated.
            if (!string.IsNullOrEmpty(ticketNumber) && tickets.TryGetValue(ticketNumber, out var ticket))
            {
                document.LinkedDocuments.Add(new FiscalDocumentLink(ticket.Number, ticket.Kind, ticket.Label));
                // The reverse link makes the ticket list every note and voucher that points to it.
                ticket.LinkedDocuments.Add(new FiscalDocumentLink(document.Number, document.Kind, document.Label));
            }
        }
    }
}
