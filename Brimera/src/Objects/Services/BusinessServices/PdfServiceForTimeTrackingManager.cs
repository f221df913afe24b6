/*
 * Builds time-tracking and user reports as PDF files. Each public Create method turns rows
 * supplied by the caller into a list of paragraphs and tables. It wraps that list in an A4
 * portrait document model with a printed-on footer, passes the model to the injected
 * IPdfGenerator, and writes the returned stream to the given path through SaveToFile. Every report
 * except the user list starts with BuildEstablishmentHeader. That method reads the business entity
 * through a delegate set by the constructor: either looked up in the config store on every call,
 * or fixed when the object is built. Task rows flag admin edits by searching each row's
 * additional-info text for set phrases and appending "(*)" to the begin, end or comment cell; the
 * footer legend explains the marker.
 */
using Brimera.Objects;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.BusinessServices;

public class PdfServiceForTimeTrackingManager
{
    /// <summary>
    /// Composite format for the footer's left text. string.Format is called here without a format
    /// provider, so the day and month names follow the current culture at the time the report is
    /// built, not a fixed French culture.
    /// </summary>
    private const string PrintedOnFormat = "Imprimé le {0:dddd dd MMMM yyyy HH:mm:ss}";
    private readonly IPdfGenerator _PdfGenerator;
    /// <summary>
    /// Resolves the business entity on demand. BuildEstablishmentHeader calls it once per report,
    /// so with the config-store constructor each report sees the configuration as it stands when
    /// that report is built. With the other constructor it always returns the captured value.
    /// </summary>
    private readonly Func<Brimera.Objects.BusinessEntity?> _BusinessEntity;
    /// <summary>
    /// Used for the left and right margins of every report. The top and bottom margins are set to 2
    /// separately in each document model, so changing this value leaves them unchanged.
    /// </summary>
    private const float PageMargin = 1f;
    /// <summary>
    /// In every main data table the column widths add up to this value, for example 4 + 5.5 + 5 +
    /// 2.5 + 2 = 19 in the dashboard. Keep that sum when adding, removing or resizing a column.
    /// </summary>
    private const float UsableWidth = 19f;

    /// <summary>
    /// Throws ArgumentNullException if either argument is null. The constructor captures the store
    /// itself, not a snapshot of its data, so GetConfigObject runs again on every header build. A
    /// null config, a null BusinessEntities collection or an empty one all yield a null entity, and
    /// the reports then have an empty establishment header.
    /// </summary>
    public PdfServiceForTimeTrackingManager(IPdfGenerator pdfGenerator, ConfigDataStore configDataStore)
    {
        _PdfGenerator = pdfGenerator ?? throw new ArgumentNullException(nameof(pdfGenerator));
        ArgumentNullException.ThrowIfNull(configDataStore);
        _BusinessEntity = () =>
        {
            var config = configDataStore.GetConfigObject();
            if (config == null) return null;
            return config.BusinessEntities?.FirstOrDefault();
        };
    }

    /// <summary>
    /// Captures the given entity once and never reads it again from anywhere. Null is accepted; it
    /// makes every report's establishment header empty instead of throwing.
    /// </summary>
    public PdfServiceForTimeTrackingManager(IPdfGenerator pdfGenerator, Brimera.Objects.BusinessEntity? businessEntity)
    {
        _PdfGenerator = pdfGenerator ?? throw new ArgumentNullException(nameof(pdfGenerator));
        _BusinessEntity = () => businessEntity;
    }

    /// <summary>
    /// These checks are ordinal, case-sensitive substring matches, and a hit anywhere in the text
    /// counts. Text containing "Début" with a capital D matches. "Heure de début" matches only
    /// through its own phrase. Every caller coalesces the info to an empty string first, because
    /// Contains cannot be called on a null string.
    /// </summary>
    private static bool IsBeginModified(string additionalInfo) =>
        additionalInfo.Contains("Heure de début") || additionalInfo.Contains("Début") || additionalInfo.Contains("Date de début");

    /// <summary>
    /// Uses the same substring rule as the begin check. The admin-closure sentence also counts, so
    /// a task closed by an admin gets the marker on its end cell even when none of the "fin"
    /// phrases appears.
    /// </summary>
    private static bool IsEndModified(string additionalInfo) =>
        additionalInfo.Contains("Heure de fin") || additionalInfo.Contains("Fin") ||
        additionalInfo.Contains("Date de fin") || additionalInfo.Contains("Tâche clôturée par Admin car non terminée.");

    /// <summary>
    /// Any occurrence of "Commentaire" flags the comment cell. Only the user-task and timesheet
    /// reports call this, because the dashboard and history layouts have no comment column to mark.
    /// </summary>
    private static bool IsCommentModified(string additionalInfo) =>
        additionalInfo.Contains("Commentaire");

    /// <summary>
    /// Returns a new list on each call, so every caller can append its own title and tables to the
    /// result. The list is returned empty when there is no entity or the entity has no header.
    /// Otherwise the method adds one left-aligned paragraph per non-empty field, then a trailing
    /// empty spacer.
    /// </summary>
    private List<IPdfElement> BuildEstablishmentHeader()
    {
        var entity = _BusinessEntity();
        var header = entity?.BusinessEntityHeader;
        var elements = new List<IPdfElement>();
        if (header == null) return elements;

        // NameAlias1 is used whenever it is non-empty; Name is the fallback. If both are empty, no
        // name line is printed and the block starts with the address.
        var name = !string.IsNullOrEmpty(header.NameAlias1) ? header.NameAlias1 : header.Name;
        if (!string.IsNullOrEmpty(name))
        {
            elements.Add(new PdfParagraph { Text = name, Style = new PdfTextStyle { FontSize = 13, Bold = true }, Alignment = PdfAlignment.Left, SpacingAfter = 0.05 });
        }
        if (!string.IsNullOrEmpty(header.AddressLine1))
        {
            elements.Add(new PdfParagraph { Text = header.AddressLine1, Alignment = PdfAlignment.Left, SpacingAfter = 0.05 });
        }
        if (!string.IsNullOrEmpty(header.AddressLine2))
        {
            elements.Add(new PdfParagraph { Text = header.AddressLine2, Alignment = PdfAlignment.Left, SpacingAfter = 0.05 });
        }
        // String concatenation treats a null part as empty. With PostalCode null and City "Lyon"
        // this gives " Lyon", trimmed to "Lyon". With both null it gives a single space, which
        // trims to empty, so the line is skipped.
        var cityLine = (header.PostalCode + " " + header.City).Trim();
        if (!string.IsNullOrEmpty(cityLine))
        {
            elements.Add(new PdfParagraph { Text = cityLine, Alignment = PdfAlignment.Left, SpacingAfter = 0.05 });
        }
        // The phone number is read from the entity itself rather than from its header, which is
        // why this condition checks the entity and not the header.
        if (entity != null && !string.IsNullOrEmpty(entity.Phone))
        {
            elements.Add(new PdfParagraph { Text = "Tél : " + entity.Phone, Alignment = PdfAlignment.Left, SpacingAfter = 0.05 });
        }
        if (!string.IsNullOrEmpty(header.AltId1))
        {
            elements.Add(new PdfParagraph { Text = "SIRET : " + header.AltId1, Alignment = PdfAlignment.Left, SpacingAfter = 0.05 });
        }
        // The combined line needs both AltId2 and AltId3. If only one of them is set, neither is
        // printed.
        if (!string.IsNullOrEmpty(header.AltId2) && !string.IsNullOrEmpty(header.AltId3))
        {
            elements.Add(new PdfParagraph { Text = "APE : " + header.AltId2 + " - TVA Intra : " + header.AltId3, Alignment = PdfAlignment.Left, SpacingAfter = 0.05 });
        }
        // The empty paragraph only adds vertical space between the establishment block and the
        // report title that follows it.
        elements.Add(new PdfParagraph { Text = string.Empty, SpacingAfter = 0.3 });
        return elements;
    }

    /// <summary>
    /// Lists one day's tasks in up to two tables: unfinished tasks first, then finished ones. A
    /// two-row totals table follows. totalEmployee and totalAmount are printed as passed in and are
    /// not recomputed from the rows. Both task tables share the same column list, header list and
    /// style instance.
    /// </summary>
    public void CreatePdfForManagerDashboard(
        List<(string Name, DateTime BeginDate, DateTime? EndDate, string DurationString, decimal CurrentAmount, bool IsFinish, string AdditionalInfo)> userTasks,
        DateTime currentDate,
        string filePath,
        decimal totalEmployee,
        decimal totalAmount)
    {
        // IsFinish alone decides which table a task goes to, so a task with an EndDate but
        // IsFinish false is still listed under "En cours". OrderBy is a stable sort, so tasks with
        // equal begin times keep their input order.
        var ongoingTasks = userTasks
            .Where(u => !u.IsFinish)
            .OrderBy(u => u.BeginDate)
            .ToList();
        var finishedTasks = userTasks
            .Where(u => u.IsFinish)
            .OrderBy(u => u.BeginDate)
            .ToList();

        // These five columns line up with the five cells BuildTableRows produces, in the same
        // order. A column added here needs a matching cell there, and the reverse.
        var columns = new List<PdfTableColumn>
        {
            new PdfTableColumn { Name = "Nom", Width = 4, Alignment = PdfAlignment.Center },
            new PdfTableColumn { Name = "Début", Width = 5.5, Alignment = PdfAlignment.Center },
            new PdfTableColumn { Name = "Fin", Width = 5, Alignment = PdfAlignment.Center },
            new PdfTableColumn { Name = "Durée", Width = 2.5, Alignment = PdfAlignment.Center },
            new PdfTableColumn { Name = "Montant", Width = 2, Alignment = PdfAlignment.Center }
        };
        // Header texts repeat the column names and must stay the same length and order as the
        // columns list.
        var headers = new List<string> { "Nom", "Début", "Fin", "Durée", "Montant" };
        var tableStyle = new PdfTableStyle
        {
            Borders = new PdfBorder { Width = 1, Color = PdfColor.Gray },
            HeaderBackgroundColor = PdfColor.LightGray,
            HeaderTextStyle = new PdfTextStyle { Bold = true },
            AlternateRowColors = true,
            AlternateRowColor = new PdfColor { R = 245, G = 245, B = 245 }
        };

        var contentElements = BuildEstablishmentHeader();

        // The interpolated date has no explicit culture, so it is written with the current
        // culture's day and month names.
        contentElements.Add(new PdfParagraph
        {
            Text = $"Pointages du {currentDate:dddd dd MMMM yyyy}",
            Style = new PdfTextStyle { FontSize = 14, Bold = true },
            Alignment = PdfAlignment.Center,
            SpacingAfter = 0.5
        });

        // An empty group adds no heading, table or spacer. For example, a day with only finished
        // tasks goes straight from the title to "Terminés".
        if (ongoingTasks.Count > 0)
        {
            contentElements.Add(new PdfParagraph
            {
                Text = "En cours",
                Style = new PdfTextStyle { FontSize = 12, Bold = true },
                SpacingAfter = 0.3
            });

            contentElements.Add(new PdfTable
            {
                Columns = columns,
                Headers = headers,
                Rows = BuildTableRows(ongoingTasks),
                Style = tableStyle
            });
            contentElements.Add(new PdfParagraph { Text = string.Empty, SpacingAfter = 0.5 });
        }
        // Finished tasks get the same heading, table and spacer pattern, reusing the columns,
        // headers and style defined above.
        if (finishedTasks.Count > 0)
        {
            contentElements.Add(new PdfParagraph
            {
                Text = "Terminés",
                Style = new PdfTextStyle { FontSize = 12, Bold = true },
                SpacingAfter = 0.3
            });

            contentElements.Add(new PdfTable
            {
                Columns = columns,
                Headers = headers,
                Rows = BuildTableRows(finishedTasks),
                Style = tableStyle
            });
            contentElements.Add(new PdfParagraph { Text = string.Empty, SpacingAfter = 0.5 });
        }

        // Synthèse
        contentElements.Add(new PdfTable
        {
            Columns = new List<PdfTableColumn>
            {
                new PdfTableColumn { Name = "Label", Width = 7, Alignment = PdfAlignment.Left },
                new PdfTableColumn { Name = "Valeur", Width = 3, Alignment = PdfAlignment.Right }
            },
            Headers = new List<string>(),
            Rows =
            [
                new PdfTableRow { Cells = [
                    new PdfTableCell { Content = "TOTAL EMPLOYÉS", Alignment = PdfAlignment.Left, Style = new PdfTextStyle { Bold = true } },
                new PdfTableCell { Content = totalEmployee.ToString(), Alignment = PdfAlignment.Right, Style = new PdfTextStyle { Bold = true } }
                ]},
                new PdfTableRow { Cells = [
                    new PdfTableCell { Content = "MONTANT TOTAL", Alignment = PdfAlignment.Left, Style = new PdfTextStyle { Bold = true } },
                new PdfTableCell { Content = totalAmount.ToString("C"), Alignment = PdfAlignment.Right, Style = new PdfTextStyle { Bold = true } }
                ]}
            ],
            Style = new PdfTableStyle
            {
                Borders = new PdfBorder { Width = 1, Color = PdfColor.Gray },
            }
        });

        // Construction du document
        var document = new PdfDocumentModel
        {
            Title = "Pointage en cours",
            Author = "Brimera",
            PageSettings = new PdfPageSettings
            {
                PageSize = PdfPageSize.A4,
                Orientation = PdfPageOrientation.Portrait,
                Margins = new PdfMargins { Left = PageMargin, Right = PageMargin, Top = 2, Bottom = 2 }
            },
            Sections =
            [
                new PdfSection
            {
                // DateTime.Now is read while the model is built, so the printed-on time is local
                // time just before rendering. The right-hand legend explains the "(*)" markers
                // added by the row builders.
                Settings = new PdfSectionSettings
                {
                    Footer = new PdfHeaderFooter
                    {
                        ShowPageNumber = true,
                        LeftText = string.Format(PrintedOnFormat, DateTime.Now),
                        RightText = "(*) : Information modifiée par Admin",
                        Style = new PdfTextStyle { FontSize = 9 }
                    }
                },
                Elements = contentElements
            }
            ]
        };

        // GeneratePdf runs before SaveToFile is entered, so an exception from rendering propagates
        // before the target file is created or overwritten.
        var pdfStream = _PdfGenerator.GeneratePdf(document);
        SaveToFile(pdfStream, filePath);
    }


    /// <summary>
    /// Renders one seller's tasks in the order given, with no sorting or grouping. With isManager
    /// true the layout gains a sixth Montant column and a total-amount line under the title. Both
    /// layouts' widths add to 19: 3.5+3.5+2+3+4+3 and 4.5+4.5+2.5+3+4.5.
    /// </summary>
    public void CreatePdfForUserTask(List<UserTask> userTasks, string name, DateTime currentDate, string filePath, decimal totalAmount, bool isManager)
    {
        // The columns and headers are picked once, before the rows are built, and the row lambda
        // tests isManager again so that each row's cell count matches the chosen layout.
        List<PdfTableColumn> columns;
        List<string> headers;

        if (isManager)
        {
            columns = new List<PdfTableColumn>
            {
                new PdfTableColumn { Name = "Début", Width = 3.5, Alignment = PdfAlignment.Left },
                new PdfTableColumn { Name = "Fin", Width = 3.5, Alignment = PdfAlignment.Left },
                new PdfTableColumn { Name = "Durée", Width = 2, Alignment = PdfAlignment.Center },
                new PdfTableColumn { Name = "Statut", Width = 3, Alignment = PdfAlignment.Center },
                new PdfTableColumn { Name = "Commentaire", Width = 4, Alignment = PdfAlignment.Left },
                new PdfTableColumn { Name = "Montant", Width = 3, Alignment = PdfAlignment.Center }
            };
            headers = new List<string> { "Début", "Fin", "Durée", "Statut", "Commentaire", "Montant" };
        }
        else
        {
            columns = new List<PdfTableColumn>
            {
                new PdfTableColumn { Name = "Début", Width = 4.5, Alignment = PdfAlignment.Left },
                new PdfTableColumn { Name = "Fin", Width = 4.5, Alignment = PdfAlignment.Left },
                new PdfTableColumn { Name = "Durée", Width = 2.5, Alignment = PdfAlignment.Center },
                new PdfTableColumn { Name = "Statut", Width = 3, Alignment = PdfAlignment.Center },
                new PdfTableColumn { Name = "Commentaire", Width = 4.5, Alignment = PdfAlignment.Left },
            };
            headers = new List<string> { "Début", "Fin", "Durée", "Statut", "Commentaire" };
        }

        // Each row builds five cells, plus an amount cell only in manager mode, matching the six
        // or five columns chosen above.
        List<PdfTableRow> tableRows = userTasks.Select(u =>
        {
            var info = u.AdditionalInfo ?? string.Empty;
            var beginModified = IsBeginModified(info);
            var endModified = IsEndModified(info);
            var commentModified = IsCommentModified(info);

            // Prints the full date and time. The escaped h is a literal character between hours
            // and minutes, so 14:05 renders as "14h05" after the current culture's day and month
            // names.
            var beginText = new System.Text.StringBuilder(u.BeginDate.ToString("dddd dd MMMM yyyy HH\\hmm"));
            if (beginModified)
            {
                beginText.Append(" (*)");
            }

            // A missing EndDate shows "En cours". The marker can still be appended to it, giving
            // "En cours (*)" when the info text names an end change.
            var endText = new System.Text.StringBuilder(u.EndDate.HasValue ? u.EndDate.Value.ToString("dddd dd MMMM yyyy HH\\hmm") : "En cours");
            if (endModified)
            {
                endText.Append(" (*)");
            }

            // A space goes before the marker only when the comment already has text. An empty or
            // null comment becomes just "(*)", and "Retard" becomes "Retard (*)".
            var commentText = new System.Text.StringBuilder(u.Comment ?? string.Empty);
            if (commentModified)
            {
                if (commentText.Length > 0) commentText.Append(" ");
                commentText.Append("(*)");
            }

            // The status cell follows IsFinish, not EndDate, the same rule the dashboard uses to
            // choose its table.
            var cells = new List<PdfTableCell>
            {
                new PdfTableCell { Content = beginText.ToString(), Alignment = PdfAlignment.Left },
                new PdfTableCell { Content = endText.ToString(), Alignment = PdfAlignment.Left },
                new PdfTableCell { Content = u.DurationString, Alignment = PdfAlignment.Center },
                new PdfTableCell { Content = u.IsFinish ? "Terminé" : "En cours", Alignment = PdfAlignment.Center },
                new PdfTableCell { Content = commentText.ToString(), Alignment = PdfAlignment.Left }
            };

            if (isManager)
            {
                cells.Add(new PdfTableCell { Content = u.CurrentAmount.ToString("C"), Alignment = PdfAlignment.Center });
            }

            return new PdfTableRow { Cells = cells };
        }).ToList();

        // The title shows currentDate to the second, formatted with the current culture, then the
        // seller line.
        var contentElements = BuildEstablishmentHeader();
        contentElements.AddRange(new List<IPdfElement>
        {
            new PdfParagraph
            {
                Text = $"Pointage en cours {currentDate:dddd dd MMMM yyyy HH:mm:ss}",
                Style = new PdfTextStyle { FontSize = 14, Bold = true },
                Alignment = PdfAlignment.Center,
                SpacingAfter = 0.5
            },
            new PdfParagraph
            {
                Text = "Vendeur : " + name,
                Style = new PdfTextStyle { FontSize = 14, Bold = true },
                Alignment = PdfAlignment.Center,
                SpacingAfter = 0.5
            },
        });

        // The total is supplied by the caller and formatted as current-culture currency. It is not
        // the sum of the row amounts, so the two can differ if the caller passes a different
        // figure.
        if (isManager)
        {
            contentElements.Add(new PdfParagraph
            {
                Text = $"Montant total : {totalAmount:C}",
                Style = new PdfTextStyle { FontSize = 14, Bold = true },
                Alignment = PdfAlignment.Center,
                SpacingAfter = 0.5
            });
        }

        contentElements.Add(new PdfTable
        {
            Columns = columns,
            Headers = headers,
            Rows = tableRows,
            Style = new PdfTableStyle
            {
                Borders = new PdfBorder { Width = 1, Color = PdfColor.Gray },
                HeaderBackgroundColor = PdfColor.LightGray,
                HeaderTextStyle = new PdfTextStyle { Bold = true },
                AlternateRowColors = true,
                AlternateRowColor = new PdfColor { R = 245, G = 245, B = 245 }
            }
        });

        // Création du document
        var document = new PdfDocumentModel
        {
            Title = "Pointage en cours",
            Author = "Brimera",
            PageSettings = new PdfPageSettings
            {
                PageSize = PdfPageSize.A4,
                Orientation = PdfPageOrientation.Portrait,
                Margins = new PdfMargins { Left = PageMargin, Right = PageMargin, Top = 2, Bottom = 2 }
            },
            Sections =
            [
                new PdfSection
                {
                    Settings = new PdfSectionSettings
                    {
                        Footer = new PdfHeaderFooter
                        {
                            ShowPageNumber = true,
                            LeftText = string.Format(PrintedOnFormat, DateTime.Now),
                            RightText = "(*) : Information modifiée par Admin",
                            Style = new PdfTextStyle { FontSize = 9 }
                        }
                    },
                    Elements = contentElements
                }
            ]
        };

        // Same output path as the other reports: rendering finishes first, then the file at
        // filePath is created or replaced.
        SaveToFile(_PdfGenerator.GeneratePdf(document), filePath);
    }

    /// <summary>
    /// Builds a history across several people: a title and a period line, then one bold date
    /// heading and one table for each calendar day that has tasks, in ascending date order. There
    /// is no totals table. An empty list produces only the header and the two title lines.
    /// </summary>
    public void CreatePdfForUserTaskHistory(
        List<(string Name, DateTime BeginDate, DateTime? EndDate, string DurationString, string AdditionalInfo)> userTasks,
        DateTime dateMin, DateTime dateMax, string filePath)
    {
        var contentElements = BuildEstablishmentHeader();
        // The period line uses the current culture's day and month names, while the day headings
        // below force fr-FR explicitly.
        contentElements.AddRange(new List<IPdfElement>
        {
            new PdfParagraph
            {
                Text = "Historique pointage",
                Style = new PdfTextStyle { FontSize = 14, Bold = true },
                Alignment = PdfAlignment.Center,
                SpacingAfter = 0.5
            },
            new PdfParagraph
            {
                Text = $"Période : {dateMin:dddd dd MMMM yyyy} - {dateMax:dddd dd MMMM yyyy}",
                Style = new PdfTextStyle { FontSize = 14, Bold = true },
                Alignment = PdfAlignment.Center,
                SpacingAfter = 0.5
            }
        });

        // Grouper par date
        var tasksByDate = userTasks
            .GroupBy(u => u.BeginDate.Date)
            .OrderBy(g => g.Key);

        // Groups come from BeginDate.Date. A task that runs past midnight is listed under the day
        // it started, and its end cell shows only the clock time, with no date.
        foreach (var group in tasksByDate)
        {
            // Titre de date
            contentElements.Add(new PdfParagraph
            {
                Text = group.Key.ToString("dddd dd MMMM yyyy", System.Globalization.CultureInfo.GetCultureInfo("fr-FR")),
                Style = new PdfTextStyle { FontSize = 10, Bold = true },
                Alignment = PdfAlignment.Left,
                SpacingAfter = 0.1
            });

            // Tableau pour les pointages de cette date
            var tableRows = group
                .OrderBy(u => u.Name)
                .Select(u =>
                {
                    // Rows within a day are sorted by Name with the default string comparer.
                    // Because the sort is stable, one person's several tasks appear together and
                    // keep their input order among themselves.
                    var info = u.AdditionalInfo ?? string.Empty;
                    var beginModified = IsBeginModified(info);
                    var endModified = IsEndModified(info);

                    // Only the time is printed because the day already appears in the heading
                    // above the table.
                    var beginText = new System.Text.StringBuilder(u.BeginDate.ToString("HH:mm:ss"));
                    if (beginModified) beginText.Append(" (*)");

                    var endText = new System.Text.StringBuilder(u.EndDate.HasValue
                        ? u.EndDate.Value.ToString("HH:mm:ss")
                        : "En cours");
                    if (endModified) endText.Append(" (*)");

                    return new PdfTableRow
                    {
                        Cells =
                        [
                            new PdfTableCell { Content = u.Name, Alignment = PdfAlignment.Center },
                            new PdfTableCell { Content = beginText.ToString(), Alignment = PdfAlignment.Left },
                            new PdfTableCell { Content = endText.ToString(), Alignment = PdfAlignment.Left },
                            new PdfTableCell { Content = u.DurationString, Alignment = PdfAlignment.Center }
                        ]
                    };
                })
                .ToList();

            // Widths 3 + 5.5 + 5.5 + 5 sum to 19, for the four cells built above, in the same
            // order.
            contentElements.Add(new PdfTable
            {
                Columns =
                    [
                        new PdfTableColumn { Name = "Nom", Width = 3, Alignment = PdfAlignment.Center },
                        new PdfTableColumn { Name = "Début", Width = 5.5, Alignment = PdfAlignment.Center },
                        new PdfTableColumn { Name = "Fin", Width = 5.5, Alignment = PdfAlignment.Center },
                        new PdfTableColumn { Name = "Durée", Width = 5, Alignment = PdfAlignment.Center }
                    ],
                Headers = ["Nom", "Début", "Fin", "Durée"],
                Rows = tableRows,
                Style = new PdfTableStyle
                {
                    Borders = new PdfBorder { Width = 1, Color = PdfColor.Gray },
                    HeaderBackgroundColor = PdfColor.LightGray,
                    HeaderTextStyle = new PdfTextStyle { Bold = true },
                    AlternateRowColors = true,
                    AlternateRowColor = new PdfColor { R = 245, G = 245, B = 245 }
                }
            });

            // A spacer follows every day's table, including the last one.
            contentElements.Add(new PdfParagraph { Text = string.Empty, SpacingAfter = 0.4 });
        }

        // Construction du document PDF
        var document = new PdfDocumentModel
        {
            Title = "Historique pointage",
            Author = "Brimera",
            PageSettings = new PdfPageSettings
            {
                PageSize = PdfPageSize.A4,
                Orientation = PdfPageOrientation.Portrait,
                Margins = new PdfMargins { Left = PageMargin, Right = PageMargin, Top = 2, Bottom = 2 }
            },
            Sections =
            [
                new PdfSection
            {
                // Footer matching the other task reports, with the "(*)" legend for markers set in
                // the begin and end cells.
                Settings = new PdfSectionSettings
                {
                    Footer = new PdfHeaderFooter
                    {
                        ShowPageNumber = true,
                        LeftText = string.Format(PrintedOnFormat, DateTime.Now),
                        RightText = "(*) : Information modifiée par Admin",
                        Style = new PdfTextStyle { FontSize = 9 }
                    }
                },
                Elements = contentElements
            }
            ]
        };

        // The stream is rendered first and then copied to the file by SaveToFile.
        var pdfStream = _PdfGenerator.GeneratePdf(document);
        SaveToFile(pdfStream, filePath);
    }

    /// <summary>
    /// Builds a timesheet for one person. It uses the same per-day grouping as the history, but
    /// rows within a day are ordered by begin time and include a comment column. A two-row summary
    /// closes the report; totalCheck and totalHours are printed exactly as the caller supplied
    /// them.
    /// </summary>
    public void CreatePdfForUserTaskTimeSheet(
        List<(DateTime BeginDate, DateTime? EndDate, string DurationString, string AdditionalInfo, string Comment)> userTasks,
        string userName,
        DateTime dateMin, DateTime dateMax, string filePath,
        decimal totalCheck, string totalHours)
    {
        // PdfContent avec sections
        var contentElements = BuildEstablishmentHeader();
        // The seller name is printed larger (18) than the title and period lines (14). The period
        // dates use the current culture.
        contentElements.AddRange(new List<IPdfElement>
        {
            new PdfParagraph
            {
                Text = "Feuille de temps",
                Style = new PdfTextStyle { FontSize = 14, Bold = true },
                Alignment = PdfAlignment.Center,
                SpacingAfter = 0.5
            },
            new PdfParagraph
            {
                Text = $"Période : {dateMin:dddd dd MMMM yyyy} - {dateMax:dddd dd MMMM yyyy}",
                Style = new PdfTextStyle { FontSize = 14, Bold = true },
                Alignment = PdfAlignment.Center,
                SpacingAfter = 0.3
            },
            new PdfParagraph
            {
                Text = "Vendeur : " + userName,
                Style = new PdfTextStyle { FontSize = 18, Bold = true },
                Alignment = PdfAlignment.Center,
                SpacingAfter = 0.5
            }
        });

        // An empty task list yields no day sections, only the header, the three title lines and
        // the summary table.
        var tasksByDate = userTasks
            .GroupBy(u => u.BeginDate.Date)
            .OrderBy(g => g.Key);

        // Each day heading is forced to fr-FR, as in the history report.
        foreach (var group in tasksByDate)
        {
            contentElements.Add(new PdfParagraph
            {
                Text = group.Key.ToString("dddd dd MMMM yyyy", System.Globalization.CultureInfo.GetCultureInfo("fr-FR")),
                Style = new PdfTextStyle { FontSize = 10, Bold = true },
                Alignment = PdfAlignment.Left,
                SpacingAfter = 0.1
            });

            var tableRows = new List<PdfTableRow>();
            // Sorted by BeginDate here, unlike the history, which sorts by Name. Tasks with equal
            // begin times keep their input order.
            foreach (var u in group.OrderBy(u => u.BeginDate))
            {
                var info = u.AdditionalInfo ?? string.Empty;
                var beginModified = IsBeginModified(info);
                var endModified = IsEndModified(info);
                var commentModified = IsCommentModified(info);

                var beginText = new System.Text.StringBuilder(u.BeginDate.ToString("HH:mm:ss"));
                if (beginModified) beginText.Append(" (*)");

                var endText = new System.Text.StringBuilder(u.EndDate.HasValue ? u.EndDate.Value.ToString("HH:mm:ss") : "En cours");
                if (endModified) endText.Append(" (*)");

                // Same marker rule as in the user-task report: a space only before existing text,
                // so an empty comment becomes "(*)".
                var commentText = new System.Text.StringBuilder(u.Comment ?? string.Empty);
                if (commentModified)
                {
                    if (commentText.Length > 0) commentText.Append(" ");
                    commentText.Append("(*)");
                }

                tableRows.Add(new PdfTableRow
                {
                    Cells =
                        [
                            new PdfTableCell { Content = beginText.ToString(), Alignment = PdfAlignment.Left },
                            new PdfTableCell { Content = endText.ToString(), Alignment = PdfAlignment.Left },
                            new PdfTableCell { Content = u.DurationString, Alignment = PdfAlignment.Center },
                            new PdfTableCell { Content = commentText.ToString(), Alignment = PdfAlignment.Left }
                        ]
                });
            }

            // Widths 5.5 + 5.5 + 3.5 + 4.5 sum to 19, one column per cell built above.
            contentElements.Add(new PdfTable
            {
                Columns =
                    [
                        new PdfTableColumn { Name = "Début", Width = 5.5, Alignment = PdfAlignment.Center },
                        new PdfTableColumn { Name = "Fin", Width = 5.5, Alignment = PdfAlignment.Center },
                        new PdfTableColumn { Name = "Durée", Width = 3.5, Alignment = PdfAlignment.Center },
                        new PdfTableColumn { Name = "Commentaire", Width = 4.5, Alignment = PdfAlignment.Center }
                    ],
                Headers = ["Début", "Fin", "Durée", "Commentaire"],
                Rows = tableRows,
                Style = new PdfTableStyle
                {
                    Borders = new PdfBorder { Width = 1, Color = PdfColor.Gray },
                    HeaderBackgroundColor = PdfColor.LightGray,
                    HeaderTextStyle = new PdfTextStyle { Bold = true },
                    AlternateRowColors = true,
                    AlternateRowColor = new PdfColor { R = 245, G = 245, B = 245 }
                }
            });

            // A spacer follows each day's table, so the last one also separates the days from the
            // summary table.
            contentElements.Add(new PdfParagraph { Text = string.Empty, SpacingAfter = 0.4 });
        }

        // Synthèse
        contentElements.Add(new PdfTable
        {
            Columns =
                [
                    new PdfTableColumn { Name = "Label", Width = 7, Alignment = PdfAlignment.Left },
                    new PdfTableColumn { Name = "Valeur", Width = 3, Alignment = PdfAlignment.Right }
                ],
            Headers = [],
            Rows =
            [
                new PdfTableRow { Cells = [
                    new PdfTableCell { Content = "NOMBRE DE POINTAGE", Style = new PdfTextStyle { Bold = true } },
                    new PdfTableCell { Content = totalCheck.ToString(), Alignment = PdfAlignment.Right, Style = new PdfTextStyle { Bold = true } }
                    ]},
                new PdfTableRow { Cells = [
                    new PdfTableCell { Content = "TOTAL HEURE", Style = new PdfTextStyle { Bold = true } },
                    new PdfTableCell { Content = totalHours, Alignment = PdfAlignment.Right, Style = new PdfTextStyle { Bold = true } }
                    ]}
            ],
            Style = new PdfTableStyle
            {
                Borders = new PdfBorder { Width = 1, Color = PdfColor.Gray },
            }
        });

        // Construction du document
        var document = new PdfDocumentModel
        {
            Title = "Feuille de temps",
            Author = "Brimera",
            PageSettings = new PdfPageSettings
            {
                PageSize = PdfPageSize.A4,
                Orientation = PdfPageOrientation.Portrait,
                Margins = new PdfMargins { Left = PageMargin, Right = PageMargin, Top = 2, Bottom = 2 }
            },
            Sections =
            [
                new PdfSection
                {
                    // The footer carries the "(*)" legend because begin, end and comment cells can
                    // all be marked here.
                    Settings = new PdfSectionSettings
                    {
                        Footer = new PdfHeaderFooter
                        {
                            ShowPageNumber = true,
                            LeftText = string.Format(PrintedOnFormat, DateTime.Now),
                            RightText = "(*) : Information modifiée par Admin",
                            Style = new PdfTextStyle { FontSize = 9 }
                        }
                    },
                    Elements = contentElements
                }
            ]
        };

        // The stream is rendered before the file at filePath is created or replaced.
        SaveToFile(_PdfGenerator.GeneratePdf(document), filePath);
    }

    /// <summary>
    /// Aggregates per employee. Entries whose Name is equal under the default ordinal,
    /// case-sensitive string comparison are merged, so "Alice" and "alice" stay separate rows.
    /// Count, Duration and Amount are summed per name, and the rows are ordered by name.
    /// </summary>
    public void CreatePdfForEmployeeSummary(
        List<(string Name, int Count, TimeSpan Duration, decimal Amount)> userTasks,
        DateTime dateMin, DateTime dateMax, string filePath)
    {
        // Several input entries may share a name. Grouping folds them into one row, so the output
        // can have fewer rows than the input.
        var summaries = userTasks
            .GroupBy(u => u.Name)
            .OrderBy(g => g.Key)
            .Select(g =>
            {
                // Enumerable.Sum has no TimeSpan overload, so durations are added with Aggregate,
                // starting from zero.
                var totalDuration = g.Aggregate(TimeSpan.Zero, (acc, u) => acc + u.Duration);
                // DurationLabel prints whole total hours, then the leftover minutes, and drops
                // seconds. For example, 1 day 2 h 30 min 45 s is 26.51 total hours and gives "26h
                // 30m". D2 pads to at least two digits but does not cap, so 120 hours prints
                // "120h".
                return new
                {
                    Name = g.Key,
                    Count = g.Sum(u => u.Count),
                    TotalDuration = totalDuration,
                    TotalAmount = g.Sum(u => u.Amount),
                    DurationLabel = $"{(int)totalDuration.TotalHours:D2}h {totalDuration.Minutes:D2}m"
                };
            })
            .ToList();

        // The grand totals are summed from the per-employee results; grouping loses nothing, so
        // they equal totals over the raw list. The total duration is later printed in the same
        // hours-and-minutes format as each row.
        var overallTotal = summaries.Aggregate(TimeSpan.Zero, (acc, e) => acc + e.TotalDuration);
        var overallAmount = summaries.Sum(e => e.TotalAmount);
        var overallCount = summaries.Sum(e => e.Count);

        var contentElements = BuildEstablishmentHeader();
        // Dates in this report's period line use dd/MM/yyyy, unlike the other reports, which spell
        // out day and month names.
        contentElements.AddRange(new List<IPdfElement>
        {
            new PdfParagraph
            {
                Text = "Synthèse des heures et coûts par employé",
                Style = new PdfTextStyle { FontSize = 14, Bold = true },
                Alignment = PdfAlignment.Center,
                SpacingAfter = 0.3
            },
            new PdfParagraph
            {
                Text = $"Période : {dateMin:dd/MM/yyyy} - {dateMax:dd/MM/yyyy}",
                Style = new PdfTextStyle { FontSize = 12, Bold = true },
                Alignment = PdfAlignment.Center,
                SpacingAfter = 0.5
            }
        });

        // One row per employee, taken in the name order set above. The amount is formatted as
        // current-culture currency.
        var tableRows = summaries
            .Select(e => new PdfTableRow
            {
                Cells =
                [
                    new PdfTableCell { Content = e.Name, Alignment = PdfAlignment.Left },
                    new PdfTableCell { Content = e.Count.ToString(), Alignment = PdfAlignment.Center },
                    new PdfTableCell { Content = e.DurationLabel, Alignment = PdfAlignment.Center },
                    new PdfTableCell { Content = e.TotalAmount.ToString("C"), Alignment = PdfAlignment.Right }
                ]
            })
            .ToList();

        // Widths 6 + 3 + 5 + 5 sum to 19, matching the four cells per row.
        contentElements.Add(new PdfTable
        {
            Columns =
                [
                    new PdfTableColumn { Name = "Employé", Width = 6, Alignment = PdfAlignment.Left },
                    new PdfTableColumn { Name = "Pointages", Width = 3, Alignment = PdfAlignment.Center },
                    new PdfTableColumn { Name = "Heures totales", Width = 5, Alignment = PdfAlignment.Center },
                    new PdfTableColumn { Name = "Coût estimé", Width = 5, Alignment = PdfAlignment.Right }
                ],
            Headers = ["Employé", "Pointages", "Heures totales", "Coût estimé"],
            Rows = tableRows,
            Style = new PdfTableStyle
            {
                Borders = new PdfBorder { Width = 1, Color = PdfColor.Gray },
                HeaderBackgroundColor = PdfColor.LightGray,
                HeaderTextStyle = new PdfTextStyle { Bold = true },
                AlternateRowColors = true,
                AlternateRowColor = new PdfColor { R = 245, G = 245, B = 245 }
            }
        });

        // Spacer between the employee table and the totals table.
        contentElements.Add(new PdfParagraph { Text = string.Empty, SpacingAfter = 0.4 });

        // NOMBRE D'EMPLOYÉS is the number of distinct names after grouping, not the number of
        // input entries.
        contentElements.Add(new PdfTable
        {
            Columns =
                [
                    new PdfTableColumn { Name = "Label", Width = 7, Alignment = PdfAlignment.Left },
                    new PdfTableColumn { Name = "Valeur", Width = 5, Alignment = PdfAlignment.Right }
                ],
            Headers = [],
            Rows =
            [
                new PdfTableRow { Cells = [
                    new PdfTableCell { Content = "NOMBRE D'EMPLOYÉS", Style = new PdfTextStyle { Bold = true } },
                    new PdfTableCell { Content = summaries.Count.ToString(), Alignment = PdfAlignment.Right, Style = new PdfTextStyle { Bold = true } }
                    ]},
                new PdfTableRow { Cells = [
                    new PdfTableCell { Content = "NOMBRE DE POINTAGES", Style = new PdfTextStyle { Bold = true } },
                    new PdfTableCell { Content = overallCount.ToString(), Alignment = PdfAlignment.Right, Style = new PdfTextStyle { Bold = true } }
                    ]},
                new PdfTableRow { Cells = [
                    new PdfTableCell { Content = "NOMBRE D'HEURES TOTAL", Style = new PdfTextStyle { Bold = true } },
                    new PdfTableCell { Content = $"{(int)overallTotal.TotalHours:D2}h {overallTotal.Minutes:D2}m", Alignment = PdfAlignment.Right, Style = new PdfTextStyle { Bold = true } }
                    ]},
                new PdfTableRow { Cells = [
                    new PdfTableCell { Content = "COÛT TOTAL ESTIMÉ", Style = new PdfTextStyle { Bold = true } },
                    new PdfTableCell { Content = overallAmount.ToString("C"), Alignment = PdfAlignment.Right, Style = new PdfTextStyle { Bold = true } }
                    ]}
            ],
            Style = new PdfTableStyle
            {
                Borders = new PdfBorder { Width = 1, Color = PdfColor.Gray },
            }
        });

        // This footer has no "(*)" legend because no cell in this report carries the marker.
        var document = new PdfDocumentModel
        {
            Title = "Synthèse employés",
            Author = "Brimera",
            PageSettings = new PdfPageSettings
            {
                PageSize = PdfPageSize.A4,
                Orientation = PdfPageOrientation.Portrait,
                Margins = new PdfMargins { Left = PageMargin, Right = PageMargin, Top = 2, Bottom = 2 }
            },
            Sections =
            [
                new PdfSection
                {
                    // Footer with the printed-on time and page numbers only.
                    Settings = new PdfSectionSettings
                    {
                        Footer = new PdfHeaderFooter
                        {
                            ShowPageNumber = true,
                            LeftText = string.Format(PrintedOnFormat, DateTime.Now),
                            Style = new PdfTextStyle { FontSize = 9 }
                        }
                    },
                    Elements = contentElements
                }
            ]
        };

        SaveToFile(_PdfGenerator.GeneratePdf(document), filePath);
    }

    /// <summary>
    /// Lists users in the given order, each with its Login and nine OUI/NON permission lines.
    /// Unlike the other reports, it has no establishment header, so it does not read the business
    /// entity at all. An empty list produces only the title.
    /// </summary>
    public void CreatePdfForUserList(List<Brimera.Objects.User> users, string filePath)
    {
        var contentElements = new List<IPdfElement>();

        contentElements.Add(new PdfParagraph
        {
            Text = "Liste des utilisateurs",
            Style = new PdfTextStyle { FontSize = 14, Bold = true },
            Alignment = PdfAlignment.Center,
            SpacingAfter = 0.5
        });


        // Each user adds a bold login line, the permission lines and a trailing spacer, all as
        // plain paragraphs with no table.
        foreach (var user in users)
        {
            // Utilisateur
            contentElements.Add(new PdfParagraph
            {
                Text = user.Login,
                Style = new PdfTextStyle { FontSize = 14, Bold = true },
                Alignment = PdfAlignment.Left,
                SpacingAfter = 0.2
            });

            // Each label is paired with one boolean on User. Showing another permission takes one
            // more entry in this array and nothing else.
            var permissionsList = new[]
            {
                $"Administrateur : {(user.IsAdmin ? "OUI" : "NON")}",
                $"Gestion de la vente : {(user.SalesManagement ? "OUI" : "NON")}",
                $"Gestion des produits : {(user.ProductManagement ? "OUI" : "NON")}",
                $"Gestion de l'entreprise : {(user.BusinessManagement ? "OUI" : "NON")}",
                $"Gestion des évènements : {(user.LogManagement ? "OUI" : "NON")}",
                $"Gestion de la clôture : {(user.EndOfServiceManagement ? "OUI" : "NON")}",
                $"Gestion des utilisateurs : {(user.UserManagement ? "OUI" : "NON")}",
                $"Administration technique : {(user.TechAdmin ? "OUI" : "NON")}",
                $"Gestion des stocks : {(user.StockManagement ? "OUI" : "NON")}"
            };

            foreach (var permission in permissionsList)
            {
                contentElements.Add(new PdfParagraph
                {
                    Text = permission,
                    Style = new PdfTextStyle { FontSize = 10 },
                    Alignment = PdfAlignment.Left,
                    SpacingAfter = 0.05
                });
            }

            // The spacer separates one user's block from the next.
            contentElements.Add(new PdfParagraph
            {
                Text = string.Empty,
                SpacingAfter = 0.3
            });
        }


        // Création du document PDF
        var document = new PdfDocumentModel
        {
            Title = "Liste des utilisateurs",
            Author = "Brimera",
            PageSettings = new PdfPageSettings
            {
                PageSize = PdfPageSize.A4,
                Orientation = PdfPageOrientation.Portrait,
                Margins = new PdfMargins { Left = PageMargin, Right = PageMargin, Top = 2, Bottom = 2 }
            },
            Sections =
            [
                new PdfSection
                {
                    // No "(*)" legend, since this report shows no task data.
                    Settings = new PdfSectionSettings
                    {
                        Footer = new PdfHeaderFooter
                        {
                            ShowPageNumber = true,
                            LeftText = string.Format(PrintedOnFormat, DateTime.Now),
                            Style = new PdfTextStyle { FontSize = 9 }
                        }
                    },
                    Elements = contentElements
                }
            ]
        };

        // Rendered and written like the other reports; an existing file at filePath is replaced.
        SaveToFile(_PdfGenerator.GeneratePdf(document), filePath);
    }


    /// <summary>
    /// File.Create creates the file, or truncates it if it already exists, and the using
    /// declaration closes it when the method returns. CopyTo reads from the stream's current
    /// position onward, so the generator must return the stream positioned at its start.
    /// </summary>
    private static void SaveToFile(Stream pdfStream, string filePath)
    {
        using var fileStream = File.Create(filePath);
        pdfStream.CopyTo(fileStream);
    }

    /// <summary>
    /// Shared row builder for the dashboard's two tables. It produces five cells in the order of
    /// that layout's columns, shows times without dates, prints a null Name as empty, and formats
    /// the amount as current-culture currency. Input order is kept, and the dashboard sorts by
    /// begin time before calling it.
    /// </summary>
    internal static List<PdfTableRow> BuildTableRows(IEnumerable<(string Name, DateTime BeginDate, DateTime? EndDate, string DurationString, decimal CurrentAmount, bool IsFinish, string AdditionalInfo)> list)
    {
        return list.Select(u =>
        {
            // Same null coalescing as the other row builders, because the modification checks call
            // Contains on this text.
            var info = u.AdditionalInfo ?? string.Empty;
            var beginModified = IsBeginModified(info);
            var endModified = IsEndModified(info);

            // Only the time is shown. The dashboard covers a single day, which its title already
            // states.
            var beginText = new System.Text.StringBuilder(u.BeginDate.ToString("HH:mm:ss"));
            if (beginModified) beginText.Append(" (*)");

            // A missing EndDate shows "En cours", and the end marker may still be appended to it.
            var endText = new System.Text.StringBuilder(u.EndDate.HasValue
                ? u.EndDate.Value.ToString("HH:mm:ss")
                : "En cours");
            if (endModified) endText.Append(" (*)");

            return new PdfTableRow
            {
                Cells =
                [
                    new PdfTableCell { Content = u.Name ?? string.Empty, Alignment = PdfAlignment.Center },
                    new PdfTableCell { Content = beginText.ToString(), Alignment = PdfAlignment.Left },
                    new PdfTableCell { Content = endText.ToString(), Alignment = PdfAlignment.Left },
                    new PdfTableCell { Content = u.DurationString, Alignment = PdfAlignment.Center },
                    new PdfTableCell { Content = u.CurrentAmount.ToString("C"), Alignment = PdfAlignment.Center }
                ]
            };
        }).ToList();
    }
}
