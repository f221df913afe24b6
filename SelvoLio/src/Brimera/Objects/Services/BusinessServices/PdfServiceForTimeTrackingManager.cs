/*
 * Builds the time-tracking PDF reports: a manager's day dashboard, one employee's check-ins, a
 * per-day history, a timesheet with change markers, a per-employee hours and cost summary, and a
 * list of user permissions. Each public method assembles a flat list of IPdfElement, mostly
 * starting with the establishment header drawn from configuration. It wraps that list in a
 * one-section A4 portrait PdfDocumentModel whose footer carries the print time and page numbers,
 * hands it to IPdfGenerator, and writes the returned stream to the given path. Calls share only
 * the two injected dependencies.
 */
using Brimera.Objects;
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using Brimera.TechnicalServices;
using System.Globalization;
using System.Text;

namespace Brimera.Objects.Services.BusinessServices
{
    /// <summary>
    /// Keeps no state between reports: every public method builds its own element list and document
    /// model, then writes the file before returning.
    /// </summary>
    public class PdfServiceForTimeTrackingManager
    {
        /// <summary>
        /// Turns the finished PdfDocumentModel into a stream; each public method calls GeneratePdf
        /// exactly once, just before SaveToFile.
        /// </summary>
        readonly IPdfGenerator _PdfGenerator;
        /// <summary>
        /// Queried on each BuildEstablishmentHeader call rather than read once in the constructor,
        /// so each report reads the configuration as it is at that moment.
        /// </summary>
        readonly ConfigDataStore _ConfigDataStore;

        /// <summary>
        /// Holds the same value as the Left and Right margins of 1 set in every page setting below.
        /// </summary>
        const float PageMargin = 1.0f;
        /// <summary>
        /// Holds the same value as the sum of each main table's column widths below, for example 4
        /// + 5.5 + 5 + 2.5 + 2 = 19 on the dashboard; resizing one column and not another changes
        /// that total.
        /// </summary>
        const float UsableWidth = 19f;

        /// <summary>
        /// Both dependencies are required up front, so a null is reported here instead of surfacing
        /// later inside a report method.
        /// </summary>
        public PdfServiceForTimeTrackingManager(IPdfGenerator pdfGenerator, ConfigDataStore configDataStore)
        {
            // The throw expressions make the assignment and the null check one step; neither field
            // can be null after construction.
            _PdfGenerator = pdfGenerator ?? throw new ArgumentNullException(nameof(pdfGenerator));
            _ConfigDataStore = configDataStore ?? throw new ArgumentNullException(nameof(configDataStore));
        }

        /// <summary>
        /// Returns a new list on each call, so callers can append their own elements to it
        /// directly. It holds up to seven text lines, one per non-empty value, followed by one
        /// spacer. When no header is configured, it returns an empty list with no spacer.
        /// </summary>
        private List<IPdfElement> BuildEstablishmentHeader()
        {
            // Each step of the chain is null-conditional, so a missing config, a missing entity
            // list or an empty list all end in a null header. Only the first business entity is
            // used.
            var config = _ConfigDataStore.GetConfigObject();
            var busEntity = config?.BusinessEntities?.FirstOrDefault();
            var busEntityHeader = busEntity?.BusinessEntityHeader;
            var elements = new List<IPdfElement>();

            // Returns before the spacer is added, so a report without a header starts directly
            // with its title.
            if (busEntityHeader is null) return elements;

            // A non-empty NameAlias1 wins over Name; for example, alias "Le Comptoir" and Name
            // "SARL X" print "Le Comptoir".
            var name = !string.IsNullOrEmpty(busEntityHeader.NameAlias1)
                ? busEntityHeader.NameAlias1
                : busEntityHeader.Name;

            // The name is the only header line printed larger and in bold; the other lines use the
            // generator's default style.
            if (!string.IsNullOrEmpty(name))
                elements.Add(new PdfParagraph
                {
                    Text = name,
                    Style = new PdfTextStyle { FontSize = 13, Bold = true },
                    Alignment = PdfAlignment.Left,
                    SpacingAfter = 0.05
                });

            // Empty address lines are skipped rather than printed as blank rows, so the header
            // shrinks when data is missing.
            if (!string.IsNullOrEmpty(busEntityHeader.AddressLine1))
                elements.Add(new PdfParagraph
                {
                    Text = busEntityHeader.AddressLine1,
                    Alignment = PdfAlignment.Left,
                    SpacingAfter = 0.05
                });

            if (!string.IsNullOrEmpty(busEntityHeader.AddressLine2))
                elements.Add(new PdfParagraph
                {
                    Text = busEntityHeader.AddressLine2,
                    Alignment = PdfAlignment.Left,
                    SpacingAfter = 0.05
                });

            // Trim drops the joining space when one part is empty: PostalCode "75001" with an
            // empty City gives "75001", and when both are empty the line becomes "" and is
            // skipped.
            var cityLine = $"{busEntityHeader.PostalCode} {busEntityHeader.City}".Trim();
            if (!string.IsNullOrEmpty(cityLine))
                elements.Add(new PdfParagraph
                {
                    Text = cityLine,
                    Alignment = PdfAlignment.Left,
                    SpacingAfter = 0.05
                });

            // The phone number is read from the business entity itself, not from its header
            // object, hence the separate null check on busEntity.
            if (busEntity is not null && !string.IsNullOrEmpty(busEntity.Phone))
                elements.Add(new PdfParagraph
                {
                    Text = $"Tél : {busEntity.Phone}",
                    Alignment = PdfAlignment.Left,
                    SpacingAfter = 0.05
                });

            // AltId1 is printed under the "SIRET" label; it is skipped when empty.
            if (!string.IsNullOrEmpty(busEntityHeader.AltId1))
                elements.Add(new PdfParagraph
                {
                    Text = $"SIRET : {busEntityHeader.AltId1}",
                    Alignment = PdfAlignment.Left,
                    SpacingAfter = 0.05
                });

            // AltId2 and AltId3 share one line, so it is printed only when both are non-empty; if
            // only one is set, neither appears.
            if (!string.IsNullOrEmpty(busEntityHeader.AltId2) && !string.IsNullOrEmpty(busEntityHeader.AltId3))
                elements.Add(new PdfParagraph
                {
                    Text = $"APE : {busEntityHeader.AltId2} - TVA Intra : {busEntityHeader.AltId3}",
                    Alignment = PdfAlignment.Left,
                    SpacingAfter = 0.05
                });

            // The spacer separates the header block from the report title that callers add next.
            elements.Add(new PdfParagraph { Text = string.Empty, SpacingAfter = 0.3 });

            return elements;
        }

        /// <summary>
        /// Produces a one-day overview that splits the tasks into running and finished tables,
        /// followed by a totals table. Both totals are taken from the caller and not recomputed
        /// from userTaskModels, so they can differ from the rows shown.
        /// </summary>
        public void CreatePdfForManagerDashboard(
            List<UserTaskModel> userTaskModels,
            DateTime currentDate,
            string filePath,
            decimal totalEmployee,
            decimal totalAmount)
        {
            // Tasks with IsFinish false are the running ones; both lists are sorted by start time
            // so each table reads chronologically.
            var availlableTask = userTaskModels
                .Where(u => !u.IsFinish)
                .OrderBy(u => u.BeginDate)
                .ToList();

            // Sorting each partition separately keeps the running tasks grouped first, even when a
            // finished task started earlier.
            var finishedTask = userTaskModels
                .Where(u => u.IsFinish)
                .OrderBy(u => u.BeginDate)
                .ToList();

            // Local helper shared by both tables. It emits five cells in the same order as columns
            // and headers. Only the clock time is shown, because the date appears in the title. A
            // null EndDate prints "En cours", and amounts use the current culture's currency
            // format.
            List<PdfTableRow> ToRows(List<UserTaskModel> list) =>
                list.Select(u => new PdfTableRow
                {
                    Cells = new List<PdfTableCell>
                    {
                        new() { Content = u.Name ?? string.Empty,     Alignment = PdfAlignment.Center },
                        new() { Content = u.BeginDate.ToString("HH:mm:ss"), Alignment = PdfAlignment.Left },
                        new() { Content = u.EndDate?.ToString("HH:mm:ss") ?? "En cours", Alignment = PdfAlignment.Left },
                        new() { Content = u.TotalDurationString,      Alignment = PdfAlignment.Center },
                        new() { Content = u.TotalCurrentAmount.ToString("C"), Alignment = PdfAlignment.Center },
                    }
                }).ToList();

            // Widths sum to 19; the cell order in ToRows must match this order.
            var columns = new List<PdfTableColumn>
            {
                new() { Name = "Nom",     Width = 4.0, Alignment = PdfAlignment.Center },
                new() { Name = "Début",   Width = 5.5, Alignment = PdfAlignment.Center },
                new() { Name = "Fin",     Width = 5.0, Alignment = PdfAlignment.Center },
                new() { Name = "Durée",   Width = 2.5, Alignment = PdfAlignment.Center },
                new() { Name = "Montant", Width = 2.0, Alignment = PdfAlignment.Center },
            };

            // Header texts are passed separately from the column names, so the two lists must stay
            // in the same order and have the same count as the cells.
            var headers = new List<string>
            {
                "Nom", "Début", "Fin", "Durée", "Montant"
            };

            // One style instance is shared by both task tables so they render alike; the gray
            // value 245 tints every other row.
            var style = new PdfTableStyle
            {
                Borders = new PdfBorder { Width = 1, Color = PdfColor.Gray },
                HeaderBackgroundColor = PdfColor.LightGray,
                HeaderTextStyle = new PdfTextStyle { Bold = true },
                AlternateRowColors = true,
                AlternateRowColor = new PdfColor { R = 245, G = 245, B = 245 }
            };

            // The returned list is fresh, so appending the title and tables here does not affect
            // later reports.
            var elements = BuildEstablishmentHeader();
            // The title's day and month names come from the current culture, unlike the history
            // and timesheet day headings, which force fr-FR.
            elements.Add(new PdfParagraph
            {
                Text = $"Pointages du {currentDate:dddd dd MMMM yyyy}",
                Style = new PdfTextStyle { FontSize = 14, Bold = true },
                Alignment = PdfAlignment.Center,
                SpacingAfter = 0.5
            });

            // A section with no tasks is left out entirely, heading included, rather than shown as
            // an empty table.
            if (availlableTask.Count > 0)
            {
                elements.Add(new PdfParagraph
                {
                    Text = "En cours",
                    Style = new PdfTextStyle { FontSize = 12, Bold = true },
                    SpacingAfter = 0.3
                });
                // Rows are built here, at the moment the table is added, from the already sorted
                // running list.
                elements.Add(new PdfTable { Columns = columns, Headers = headers, Rows = ToRows(availlableTask), Style = style });
                // The trailing spacer keeps the next section heading or the totals table from
                // touching this table.
                elements.Add(new PdfParagraph { Text = string.Empty, SpacingAfter = 0.5 });
            }

            // Same layout as the running section; with no tasks at all, only the title and the
            // totals table remain.
            if (finishedTask.Count > 0)
            {
                elements.Add(new PdfParagraph
                {
                    Text = "Terminés",
                    Style = new PdfTextStyle { FontSize = 12, Bold = true },
                    SpacingAfter = 0.3
                });
                // Reuses the same columns, headers and style objects as the running table.
                elements.Add(new PdfTable { Columns = columns, Headers = headers, Rows = ToRows(finishedTask), Style = style });
                elements.Add(new PdfParagraph { Text = string.Empty, SpacingAfter = 0.5 });
            }

            // Summary table
            var summaryColumns = new List<PdfTableColumn>
            {
                new() { Name = "Label", Width = 7.0, Alignment = PdfAlignment.Left  },
                new() { Name = "Valeur", Width = 3.0, Alignment = PdfAlignment.Right },
            };

            // The totals table is always added, even when both task lists are empty. Its widths of
            // 7 + 3 are narrower than the task tables, and it is drawn with borders only, without
            // a header row or row shading.
            elements.Add(new PdfTable
            {
                Columns = summaryColumns,
                Headers = new List<string>(),   // no header for a two-col summary
                Rows = new List<PdfTableRow>
                {
                    new()
                    {
                        // decimal.ToString keeps the value's scale, so a count passed as 3.0m
                        // prints "3.0" rather than "3".
                        Cells = new List<PdfTableCell>
                        {
                            new() { Content = "TOTAL EMPLOYÉS",  Alignment = PdfAlignment.Left,  Style = new PdfTextStyle { Bold = true } },
                            new() { Content = totalEmployee.ToString(),  Alignment = PdfAlignment.Right, Style = new PdfTextStyle { Bold = true } },
                        }
                    },
                    new()
                    {
                        Cells = new List<PdfTableCell>
                        {
                            new() { Content = "MONTANT TOTAL",     Alignment = PdfAlignment.Left,  Style = new PdfTextStyle { Bold = true } },
                            new() { Content = totalAmount.ToString("C"), Alignment = PdfAlignment.Right, Style = new PdfTextStyle { Bold = true } },
                        }
                    },
                },
                Style = new PdfTableStyle { Borders = new PdfBorder { Width = 1, Color = PdfColor.Gray } }
            });

            // Page settings match every other report here: A4 portrait with margins of 1 on the
            // sides and 2 at the top and bottom.
            var document = new PdfDocumentModel
            {
                Title = "Pointage en cours",
                Author = "Brimera",
                PageSettings = new PdfPageSettings
                {
                    PageSize = PdfPageSize.A4,
                    Orientation = PdfPageOrientation.Portrait,
                    Margins = new PdfMargins { Left = 1, Right = 1, Top = 2, Bottom = 2 }
                },
                Sections = new List<PdfSection>
                {
                    new()
                    {
                        // The footer stamps DateTime.Now through AppRes.PrintedOnFormat, which is
                        // the moment of printing rather than currentDate.
                        Settings = new PdfSectionSettings
                        {
                            Footer = new PdfHeaderFooter
                            {
                                ShowPageNumber = true,
                                LeftText = string.Format(AppRes.PrintedOnFormat, DateTime.Now),
                                Style = new PdfTextStyle { FontSize = 9 }
                            }
                        },
                        Elements = elements
                    }
                }
            };

            // Generation happens only after the element list is complete; nothing is written when
            // GeneratePdf throws.
            var pdfStream = _PdfGenerator.GeneratePdf(document);
            // An existing file at filePath is overwritten.
            SaveToFile(pdfStream, filePath);
        }

        /// <summary>
        /// Lists one employee's raw UserTask records with full dates. isManager adds an amount
        /// column and a total line. totalAmount is taken as given and not summed from the rows.
        /// </summary>
        public void CreatePdfForUserTask(
            List<UserTask> userTasks,
            string name,
            DateTime currentDate,
            string filePath,
            decimal totalAmount,
            bool isManager)
        {
            List<PdfTableColumn> columns;
            List<string> headers;

            // The column layout is chosen once, and the row builder below must append the matching
            // sixth cell under the same flag.
            if (isManager)
            {
                // Manager widths: 3.5 + 3.5 + 2 + 3 + 4 + 3 = 19, making room for the amount
                // column.
                columns = new List<PdfTableColumn>
                {
                    new() { Name = "Début",       Width = 3.5, Alignment = PdfAlignment.Left   },
                    new() { Name = "Fin",         Width = 3.5, Alignment = PdfAlignment.Left   },
                    new() { Name = "Durée",       Width = 2,   Alignment = PdfAlignment.Center },
                    new() { Name = "Statut",      Width = 3,   Alignment = PdfAlignment.Center },
                    new() { Name = "Commentaire", Width = 4,   Alignment = PdfAlignment.Left   },
                    new() { Name = "Montant",     Width = 3,   Alignment = PdfAlignment.Center },
                };
                headers = new List<string> { "Début", "Fin", "Durée", "Statut", "Commentaire", "Montant" };
            }
            else
            {
                // Non-manager widths: 4.5 + 4.5 + 2.5 + 3 + 4.5 = 19, so the space the amount
                // column would take is spread over the other columns.
                columns = new List<PdfTableColumn>
                {
                    new() { Name = "Début",       Width = 4.5, Alignment = PdfAlignment.Left   },
                    new() { Name = "Fin",         Width = 4.5, Alignment = PdfAlignment.Left   },
                    new() { Name = "Durée",       Width = 2.5, Alignment = PdfAlignment.Center },
                    new() { Name = "Statut",      Width = 3,   Alignment = PdfAlignment.Center },
                    new() { Name = "Commentaire", Width = 4.5, Alignment = PdfAlignment.Left   },
                };
                headers = new List<string> { "Début", "Fin", "Durée", "Statut", "Commentaire" };
            }

            // Rows keep the order of userTasks; unlike the other reports, nothing is sorted here.
            var rows = userTasks.Select(u =>
            {
                // In "HH\\hmm" the escaped h is printed literally, so 14:05 becomes "14h05" after
                // the culture's day and month names.
                var cells = new List<PdfTableCell>
                {
                    new() { Content = u.BeginDate.ToString("dddd dd MMMM yyyy HH\\hmm"),                  Alignment = PdfAlignment.Left   },
                    new() { Content = u.EndDate?.ToString("dddd dd MMMM yyyy HH\\hmm") ?? "En cours",     Alignment = PdfAlignment.Left  },
                    new() { Content = u.DurationString,                                                     Alignment = PdfAlignment.Center },
                    new() { Content = u.IsFinish ? "Terminé" : "En cours",                                  Alignment = PdfAlignment.Center },
                    new() { Content = u.Comment ?? string.Empty,                                            Alignment = PdfAlignment.Left   },
                };
                // Appended last, so it lines up with the "Montant" column that the manager layout
                // puts at the end.
                if (isManager)
                    cells.Add(new PdfTableCell { Content = u.CurrentAmount.ToString("C"), Alignment = PdfAlignment.Center });

                return new PdfTableRow { Cells = cells };
            }).ToList();

            // The header comes first, then the timestamped title and the employee name.
            var elements = BuildEstablishmentHeader();
            elements.AddRange(new List<IPdfElement>
            {
                new PdfParagraph { Text = $"Pointage en cours {currentDate:dddd dd MMMM yyyy HH:mm:ss}", Style = new PdfTextStyle { FontSize = 14, Bold = true }, Alignment = PdfAlignment.Center, SpacingAfter = 0.5 },
                new PdfParagraph { Text = "Vendeur : " + name, Style = new PdfTextStyle { FontSize = 14, Bold = true }, Alignment = PdfAlignment.Center, SpacingAfter = 0.5 },
            });

            // The total line appears between the employee name and the table, only when the amount
            // column is also shown.
            if (isManager)
                elements.Add(new PdfParagraph { Text = $"Montant total : {totalAmount:C}", Style = new PdfTextStyle { FontSize = 14, Bold = true }, Alignment = PdfAlignment.Center, SpacingAfter = 0.5 });

            // A single table holds every task; there is no per-day grouping and no totals table in
            // this report.
            elements.Add(new PdfTable
            {
                Columns = columns,
                Headers = headers,
                Rows = rows,
                Style = new PdfTableStyle
                {
                    Borders = new PdfBorder { Width = 1, Color = PdfColor.Gray },
                    HeaderBackgroundColor = PdfColor.LightGray,
                    HeaderTextStyle = new PdfTextStyle { Bold = true },
                    AlternateRowColors = true,
                    AlternateRowColor = new PdfColor { R = 245, G = 245, B = 245 }
                }
            });

            // The document title is the same as the dashboard's title, although the content
            // differs.
            var document = new PdfDocumentModel
            {
                Title = "Pointage en cours",
                Author = "Brimera",
                PageSettings = new PdfPageSettings
                {
                    PageSize = PdfPageSize.A4,
                    Orientation = PdfPageOrientation.Portrait,
                    Margins = new PdfMargins { Left = 1, Right = 1, Top = 2, Bottom = 2 }
                },
                Sections = new List<PdfSection>
                {
                    new()
                    {
                        Settings = new PdfSectionSettings
                        {
                            Footer = new PdfHeaderFooter
                            {
                                ShowPageNumber = true,
                                LeftText = string.Format(AppRes.PrintedOnFormat, DateTime.Now),
                                Style = new PdfTextStyle { FontSize = 9 }
                            }
                        },
                        Elements = elements
                    }
                }
            };

            // Same generate-then-save sequence as every other report.
            var pdfStream = _PdfGenerator.GeneratePdf(document);
            SaveToFile(pdfStream, filePath);
        }

        /// <summary>
        /// Prints every task grouped by calendar day, with no amounts and no totals. dateMin and
        /// dateMax only label the period; the list is not filtered against them.
        /// </summary>
        public void CreatePdfForUserTaskHistory(
            List<UserTaskModel> userTaskModels,
            DateTime dateMin,
            DateTime dateMax,
            string filePath)
        {
            // The two title lines follow the header; the period line formats its dates with the
            // current culture.
            var elements = BuildEstablishmentHeader();
            elements.AddRange(new List<IPdfElement>
            {
                new PdfParagraph { Text = "Historique pointage", Style = new PdfTextStyle { FontSize = 14, Bold = true }, Alignment = PdfAlignment.Center, SpacingAfter = 0.5 },
                new PdfParagraph { Text = $"Période : {dateMin:dddd dd MMMM yyyy} - {dateMax:dddd dd MMMM yyyy}", Style = new PdfTextStyle { FontSize = 14, Bold = true }, Alignment = PdfAlignment.Center, SpacingAfter = 0.5 },
            });

            // Grouping on BeginDate.Date puts a task that runs past midnight under its start day;
            // the groups are ordered from oldest to newest.
            foreach (var group in userTaskModels.GroupBy(u => u.BeginDate.Date).OrderBy(g => g.Key))
            {
                // The day heading forces fr-FR, so the day names stay French whatever the machine
                // culture.
                elements.Add(new PdfParagraph
                {
                    Text = group.Key.ToString("dddd dd MMMM yyyy", CultureInfo.GetCultureInfo("fr-FR")),
                    Style = new PdfTextStyle { FontSize = 10, Bold = true },
                    Alignment = PdfAlignment.Left,
                    SpacingAfter = 0.1
                });

                // Within a day, rows are sorted by Name, so one person's entries sit together; the
                // four cells match the four columns.
                var rows = group.OrderBy(u => u.Name).Select(u => new PdfTableRow
                {
                    Cells = new List<PdfTableCell>
                    {
                        new() { Content = u.Name,       Alignment = PdfAlignment.Center },
                        new() { Content = u.BeginDate.ToString("HH:mm:ss"), Alignment = PdfAlignment.Left   },
                        new() { Content = u.EndDate?.ToString("HH:mm:ss") ?? "En cours", Alignment = PdfAlignment.Left },
                        new() { Content = u.TotalDurationString, Alignment = PdfAlignment.Center },
                    }
                }).ToList();

                // Widths of 3 + 5.5 + 5.5 + 5 sum to 19.
                elements.Add(new PdfTable
                {
                    Columns = new List<PdfTableColumn>
                    {
                        new() { Name = "Nom",   Width = 3.0, Alignment = PdfAlignment.Center },
                        new() { Name = "Début", Width = 5.5, Alignment = PdfAlignment.Center },
                        new() { Name = "Fin",   Width = 5.5, Alignment = PdfAlignment.Center },
                        new() { Name = "Durée", Width = 5.0, Alignment = PdfAlignment.Center },
                    },
                    Headers = new List<string> { "Nom", "Début", "Fin", "Durée" },
                    Rows = rows,
                    Style = new PdfTableStyle
                    {
                        Borders = new PdfBorder { Width = 1, Color = PdfColor.Gray },
                        HeaderBackgroundColor = PdfColor.LightGray,
                        HeaderTextStyle = new PdfTextStyle { Bold = true },
                        AlternateRowColors = true,
                        AlternateRowColor = new PdfColor { R = 245, G = 245, B = 245 }
                    }
                });
                // A spacer follows each day's table, including the last.
                elements.Add(new PdfParagraph { Text = string.Empty, SpacingAfter = 0.4 });
            }

            // Footer and page layout are the same as in the other reports.
            var document = new PdfDocumentModel
            {
                Title = "Historique pointage",
                Author = "Brimera",
                PageSettings = new PdfPageSettings
                {
                    PageSize = PdfPageSize.A4,
                    Orientation = PdfPageOrientation.Portrait,
                    Margins = new PdfMargins { Left = 1, Right = 1, Top = 2, Bottom = 2 }
                },
                Sections = new List<PdfSection>
                {
                    new()
                    {
                        Settings = new PdfSectionSettings
                        {
                            Footer = new PdfHeaderFooter
                            {
                                ShowPageNumber = true,
                                LeftText = string.Format(AppRes.PrintedOnFormat, DateTime.Now),
                                Style = new PdfTextStyle { FontSize = 9 }
                            }
                        },
                        Elements = elements
                    }
                }
            };

            // An empty userTaskModels still produces a PDF with only the header and the title
            // lines.
            var pdfStream = _PdfGenerator.GeneratePdf(document);
            SaveToFile(pdfStream, filePath);
        }

        /// <summary>
        /// Prints one employee's timesheet grouped by day. Values changed by an administrator are
        /// flagged with "(*)", and the footer explains the marker. totalCheck and totalHours are
        /// printed as received.
        /// </summary>
        public void CreatePdfForUserTaskTimeSheet(
            List<UserTaskModel> userTaskModels,
            string userName,
            DateTime dateMin,
            DateTime dateMax,
            string filePath,
            decimal totalCheck,
            string totalHours)
        {
            // The name line uses size 18, larger than the other titles, so the employee is easy to
            // spot.
            var elements = BuildEstablishmentHeader();
            elements.AddRange(new List<IPdfElement>
            {
                new PdfParagraph { Text = "Feuille de temps", Style = new PdfTextStyle { FontSize = 14, Bold = true }, Alignment = PdfAlignment.Center, SpacingAfter = 0.5 },
                new PdfParagraph { Text = $"Période : {dateMin:dddd dd MMMM yyyy} - {dateMax:dddd dd MMMM yyyy}", Style = new PdfTextStyle { FontSize = 14, Bold = true }, Alignment = PdfAlignment.Center, SpacingAfter = 0.3 },
                new PdfParagraph { Text = "Vendeur : " + userName, Style = new PdfTextStyle { FontSize = 18, Bold = true }, Alignment = PdfAlignment.Center, SpacingAfter = 0.5 },
            });

            // Same day grouping as the history report: one task spanning midnight is listed under
            // its start day.
            foreach (var group in userTaskModels.GroupBy(u => u.BeginDate.Date).OrderBy(g => g.Key))
            {
                elements.Add(new PdfParagraph
                {
                    Text = group.Key.ToString("dddd dd MMMM yyyy", CultureInfo.GetCultureInfo("fr-FR")),
                    Style = new PdfTextStyle { FontSize = 10, Bold = true },
                    Alignment = PdfAlignment.Left,
                    SpacingAfter = 0.1
                });

                var rows = new List<PdfTableRow>();
                // Rows within a day are ordered by start time.
                foreach (var userTask in group.OrderBy(u => u.BeginDate))
                {
                    // Only the first non-empty AdditionalInfo among the model's UserTasks is
                    // inspected for markers; later ones are ignored.
                    var comment = userTask.UserTasks.Select(t => t.AdditionalInfo).FirstOrDefault(a => !string.IsNullOrEmpty(a)) ?? string.Empty;
                    // Plain substring tests, case-sensitive. For example, AdditionalInfo "Heure de
                    // fin modifiée" sets only hasEndHourChange, so only the end cell gets " (*)".
                    var hasStartHourChange = comment.Contains("Heure de début") || comment.Contains("Date de début");
                    var hasEndHourChange = comment.Contains("Heure de fin") || comment.Contains("Date de fin");
                    var hasCommentChange = comment.Contains("Commentaire");

                    // The marker is appended after the time, as in "08:30:00 (*)".
                    var startContent = new StringBuilder(userTask.BeginDate.ToString("HH:mm:ss"));
                    if (hasStartHourChange) startContent.Append(" (*)");

                    // A null EndDate prints "En cours" and can still carry the marker.
                    var endText = userTask.EndDate?.ToString("HH:mm:ss") ?? "En cours";
                    var endContent = new StringBuilder(endText);
                    if (hasEndHourChange) endContent.Append(" (*)");

                    // Non-empty comments are joined with " | ", for example "Retard | Pause
                    // longue".
                    var commentContent = new StringBuilder(string.Join(" | ", userTask.UserTasks.Where(t => !string.IsNullOrEmpty(t.Comment)).Select(t => t.Comment)));
                    // When comments exist, a space separates them from the marker ("Retard (*)");
                    // with no comments the cell is just "(*)".
                    if (hasCommentChange)
                    {
                        if (commentContent.Length > 0) commentContent.Append(" ");
                        commentContent.Append("(*)");
                    }

                    // Cell order must match the four columns defined below.
                    rows.Add(new PdfTableRow
                    {
                        Cells = new List<PdfTableCell>
                        {
                            new() { Content = startContent.ToString(),            Alignment = PdfAlignment.Left   },
                            new() { Content = endContent.ToString(),              Alignment = PdfAlignment.Left   },
                            new() { Content = userTask.TotalDurationString,       Alignment = PdfAlignment.Center },
                            new() { Content = commentContent.ToString(),          Alignment = PdfAlignment.Left   },
                        }
                    });
                }

                // Widths: 5.5 + 5.5 + 3.5 + 4.5 = 19.
                elements.Add(new PdfTable
                {
                    Columns = new List<PdfTableColumn>
                    {
                        new() { Name = "Début",       Width = 5.5, Alignment = PdfAlignment.Center },
                        new() { Name = "Fin",         Width = 5.5, Alignment = PdfAlignment.Center },
                        new() { Name = "Durée",       Width = 3.5, Alignment = PdfAlignment.Center },
                        new() { Name = "Commentaire", Width = 4.5, Alignment = PdfAlignment.Center },
                    },
                    Headers = new List<string> { "Début", "Fin", "Durée", "Commentaire" },
                    Rows = rows,
                    Style = new PdfTableStyle
                    {
                        Borders = new PdfBorder { Width = 1, Color = PdfColor.Gray },
                        HeaderBackgroundColor = PdfColor.LightGray,
                        HeaderTextStyle = new PdfTextStyle { Bold = true },
                        AlternateRowColors = true,
                        AlternateRowColor = new PdfColor { R = 245, G = 245, B = 245 }
                    }
                });
                // A spacer follows each day's table before the next day heading or the totals
                // table.
                elements.Add(new PdfParagraph { Text = string.Empty, SpacingAfter = 0.4 });
            }

            // Summary table
            elements.Add(new PdfTable
            {
                Columns = new List<PdfTableColumn>
                {
                    new() { Name = "Label",  Width = 7.0, Alignment = PdfAlignment.Left  },
                    new() { Name = "Valeur", Width = 3.0, Alignment = PdfAlignment.Right },
                },
                Headers = new List<string>(),
                Rows = new List<PdfTableRow>
                {
                    new() { Cells = new List<PdfTableCell>
                    {
                        new() { Content = "NOMBRE DE POINTAGE",  Style = new PdfTextStyle { Bold = true } },
                        new() { Content = totalCheck.ToString(),   Alignment = PdfAlignment.Right, Style = new PdfTextStyle { Bold = true } }
                    }},
                    new() { Cells = new List<PdfTableCell>
                    {
                        new() { Content = "TOTAL HEURE",  Style = new PdfTextStyle { Bold = true } },
                        new() { Content = totalHours,         Alignment = PdfAlignment.Right, Style = new PdfTextStyle { Bold = true } }
                    }},
                },
                Style = new PdfTableStyle { Borders = new PdfBorder { Width = 1, Color = PdfColor.Gray } }
            });

            // This footer adds RightText beside the print time; it explains the "(*)" marker.
            var document = new PdfDocumentModel
            {
                Title = "Feuille de temps",
                Author = "Brimera",
                PageSettings = new PdfPageSettings
                {
                    PageSize = PdfPageSize.A4,
                    Orientation = PdfPageOrientation.Portrait,
                    Margins = new PdfMargins { Left = 1, Right = 1, Top = 2, Bottom = 2 }
                },
                Sections = new List<PdfSection>
                {
                    new()
                    {
                        // The legend is printed on every page's footer, not only on pages that
                        // contain a marker.
                        Settings = new PdfSectionSettings
                        {
                            Footer = new PdfHeaderFooter
                            {
                                ShowPageNumber = true,
                                LeftText = string.Format(AppRes.PrintedOnFormat, DateTime.Now),
                                RightText = "(*) : Information modifiée par Admin",
                                Style = new PdfTextStyle { FontSize = 9 }
                            }
                        },
                        Elements = elements
                    }
                }
            };

            // Same generate-then-save sequence as every other report.
            var pdfStream = _PdfGenerator.GeneratePdf(document);
            SaveToFile(pdfStream, filePath);
        }

        /// <summary>
        /// Sums hours, check-ins and amounts per employee name and adds grand totals. Every figure
        /// is computed here from userTaskModels; the dates only label the period.
        /// </summary>
        public void CreatePdfForEmployeeSummary(
            List<UserTaskModel> userTaskModels,
            DateTime dateMin,
            DateTime dateMax,
            string filePath)
        {
            // Grouping is by Name, so two people who share a name merge into one row; the groups
            // are sorted by name.
            var grouped = userTaskModels
                .GroupBy(u => u.Name)
                .OrderBy(g => g.Key)
                .Select(g =>
                {
                    // TimeSpan values are summed with Aggregate because Sum has no TimeSpan
                    // overload; an empty group cannot occur.
                    var totalDuration = g.Aggregate(TimeSpan.Zero, (acc, u) => acc + u.TotalDuration);
                    // Count adds up the inner UserTasks of each model rather than counting models.
                    // The duration label uses whole hours plus leftover minutes, and seconds are
                    // dropped: 1 day 3 h 30 min 45 s gives TotalHours 27.51, printed as "27h 30m".
                    return (Name: g.Key,
                            Count: g.Sum(u => u.UserTasks.Count),
                            TotalDuration: totalDuration,
                            TotalAmount: g.Sum(u => u.TotalCurrentAmount),
                            DurationLabel: $"{(int)totalDuration.TotalHours:D2}h {totalDuration.Minutes:D2}m");
                }).ToList();

            // The grand totals are rebuilt from the per-employee tuples, so they always agree with
            // the rows above.
            var grandTotalDuration = grouped.Aggregate(TimeSpan.Zero, (acc, e) => acc + e.TotalDuration);
            var grandTotalAmount = grouped.Sum(e => e.TotalAmount);
            var grandTotalCount = grouped.Sum(e => e.Count);

            // This period line uses numeric dd/MM/yyyy dates, unlike the long dates in the other
            // reports.
            var elements = BuildEstablishmentHeader();
            elements.AddRange(new List<IPdfElement>
            {
                new PdfParagraph { Text = "Synthèse des heures et coûts par employé", Style = new PdfTextStyle { FontSize = 14, Bold = true }, Alignment = PdfAlignment.Center, SpacingAfter = 0.3 },
                new PdfParagraph { Text = $"Période : {dateMin:dd/MM/yyyy} - {dateMax:dd/MM/yyyy}", Style = new PdfTextStyle { FontSize = 12, Bold = true }, Alignment = PdfAlignment.Center, SpacingAfter = 0.5 },
            });

            // One row per employee; the amount is right-aligned with the current culture's
            // currency format.
            var rows = grouped.Select(e => new PdfTableRow
            {
                Cells = new List<PdfTableCell>
                {
                    new() { Content = e.Name,                          Alignment = PdfAlignment.Left   },
                    new() { Content = e.Count.ToString(),              Alignment = PdfAlignment.Center },
                    new() { Content = e.DurationLabel,                 Alignment = PdfAlignment.Center },
                    new() { Content = e.TotalAmount.ToString("C"),     Alignment = PdfAlignment.Right  },
                }
            }).ToList();

            // Widths: 6 + 3 + 5 + 5 = 19.
            elements.Add(new PdfTable
            {
                Columns = new List<PdfTableColumn>
                {
                    new() { Name = "Employé",        Width = 6.0, Alignment = PdfAlignment.Left   },
                    new() { Name = "Pointages",      Width = 3.0, Alignment = PdfAlignment.Center },
                    new() { Name = "Heures totales", Width = 5.0, Alignment = PdfAlignment.Center },
                    new() { Name = "Coût estimé",    Width = 5.0, Alignment = PdfAlignment.Right  },
                },
                Headers = new List<string> { "Employé", "Pointages", "Heures totales", "Coût estimé" },
                Rows = rows,
                Style = new PdfTableStyle
                {
                    Borders = new PdfBorder { Width = 1, Color = PdfColor.Gray },
                    HeaderBackgroundColor = PdfColor.LightGray,
                    HeaderTextStyle = new PdfTextStyle { Bold = true },
                    AlternateRowColors = true,
                    AlternateRowColor = new PdfColor { R = 245, G = 245, B = 245 }
                }
            });

            // The spacer keeps the totals table apart from the employee table.
            elements.Add(new PdfParagraph { Text = string.Empty, SpacingAfter = 0.4 });
            // The totals table is widened to 10 + 9 = 19, the full width, unlike the narrower
            // summaries in the other reports. With no input it shows 0, 0, "00h 00m" and a zero
            // amount.
            elements.Add(new PdfTable
            {
                Columns = new List<PdfTableColumn>
                {
                    new() { Name = "Label",  Width = 10.0, Alignment = PdfAlignment.Left  },
                    new() { Name = "Valeur", Width = 9.0,  Alignment = PdfAlignment.Right },
                },
                Headers = new List<string>(),
                Rows = new List<PdfTableRow>
                {
                    new() { Cells = new List<PdfTableCell>
                    {
                        new() { Content = "TOTAL EMPLOYÉS", Style = new PdfTextStyle { Bold = true } },
                        new() { Content = grouped.Count.ToString(),       Alignment = PdfAlignment.Right, Style = new PdfTextStyle { Bold = true } }
                    }},
                    new() { Cells = new List<PdfTableCell>
                    {
                        new() { Content = "TOTAL POINTAGES",   Style = new PdfTextStyle { Bold = true } },
                        new() { Content = grandTotalCount.ToString(),     Alignment = PdfAlignment.Right, Style = new PdfTextStyle { Bold = true } }
                    }},
                    new() { Cells = new List<PdfTableCell>
                    {
                        new() { Content = "TOTAL HEURES",    Style = new PdfTextStyle { Bold = true } },
                        new() { Content = $"{(int)grandTotalDuration.TotalHours:D2}h {grandTotalDuration.Minutes:D2}m", Alignment = PdfAlignment.Right, Style = new PdfTextStyle { Bold = true } }
                    }},
                    new() { Cells = new List<PdfTableCell>
                    {
                        new() { Content = "COÛT TOTAL ESTIMÉ",      Style = new PdfTextStyle { Bold = true } },
                        new() { Content = grandTotalAmount.ToString("C"), Alignment = PdfAlignment.Right, Style = new PdfTextStyle { Bold = true } }
                    }},
                },
                Style = new PdfTableStyle { Borders = new PdfBorder { Width = 1, Color = PdfColor.Gray } }
            });

            // Footer and page layout are the same as in the other reports.
            var document = new PdfDocumentModel
            {
                Title = "Synthèse employés",
                Author = "Brimera",
                PageSettings = new PdfPageSettings
                {
                    PageSize = PdfPageSize.A4,
                    Orientation = PdfPageOrientation.Portrait,
                    Margins = new PdfMargins { Left = 1, Right = 1, Top = 2, Bottom = 2 }
                },
                Sections = new List<PdfSection>
                {
                    new()
                    {
                        Settings = new PdfSectionSettings
                        {
                            Footer = new PdfHeaderFooter
                            {
                                ShowPageNumber = true,
                                LeftText = string.Format(AppRes.PrintedOnFormat, DateTime.Now),
                                Style = new PdfTextStyle { FontSize = 9 }
                            }
                        },
                        Elements = elements
                    }
                }
            };

            // Same generate-then-save sequence as every other report.
            var pdfStream = _PdfGenerator.GeneratePdf(document);
            SaveToFile(pdfStream, filePath);
        }

        /// <summary>
        /// Lists each user's login followed by nine yes/no permission lines. It uses no
        /// establishment header and no tables.
        /// </summary>
        public void CreatePdfForUserList(List<User> users, string filePath)
        {
            // The list starts with the title only; an empty users list yields a single-line PDF.
            var elements = new List<IPdfElement>
            {
                new PdfParagraph { Text = "Liste des utilisateurs", Style = new PdfTextStyle { FontSize = 14, Bold = true }, Alignment = PdfAlignment.Center, SpacingAfter = 0.5 }
            };

            foreach (var user in users)
            {
                // The login serves as each user's heading, with the same size as the document
                // title but left-aligned.
                elements.Add(new PdfParagraph { Text = user.Login, Style = new PdfTextStyle { FontSize = 14, Bold = true }, Alignment = PdfAlignment.Left, SpacingAfter = 0.2 });

                // Each flag prints "OUI" when true and "NON" when false; the order here is the
                // printed order.
                var flags = new[]
                {
                    $"Administrateur : {(user.IsAdmin ? "OUI" : "NON")}",
                    $"Gestion de la vente : {(user.SalesManagement ? "OUI" : "NON")}",
                    $"Gestion des produits : {(user.ProductManagement ? "OUI" : "NON")}",
                    $"Gestion de l'entreprise : {(user.BusinessManagement ? "OUI" : "NON")}",
                    $"Gestion des évènements : {(user.LogManagement ? "OUI" : "NON")}",
                    $"Gestion de la clôture : {(user.EndOfServiceManagement ? "OUI" : "NON")}",
                    $"Gestion des utilisateurs : {(user.UserManagement ? "OUI" : "NON")}",
                    $"Administration technique : {(user.TechAdmin ? "OUI" : "NON")}",
                    $"Gestion des stocks : {(user.StockManagement ? "OUI" : "NON")}",
                };

                // Tight spacing of 0.05 keeps the nine lines together as one block per user.
                foreach (var flag in flags)
                    elements.Add(new PdfParagraph { Text = flag, Style = new PdfTextStyle { FontSize = 10 }, Alignment = PdfAlignment.Left, SpacingAfter = 0.05 });

                // The larger spacer separates one user's block from the next.
                elements.Add(new PdfParagraph { Text = string.Empty, SpacingAfter = 0.3 });
            }

            // Page layout and footer are the same as in the other reports.
            var document = new PdfDocumentModel
            {
                Title = "Liste des utilisateurs",
                Author = "Brimera",
                PageSettings = new PdfPageSettings
                {
                    PageSize = PdfPageSize.A4,
                    Orientation = PdfPageOrientation.Portrait,
                    Margins = new PdfMargins { Left = 1, Right = 1, Top = 2, Bottom = 2 }
                },
                Sections = new List<PdfSection>
                {
                    new()
                    {
                        Settings = new PdfSectionSettings
                        {
                            Footer = new PdfHeaderFooter
                            {
                                ShowPageNumber = true,
                                LeftText = string.Format(AppRes.PrintedOnFormat, DateTime.Now),
                                Style = new PdfTextStyle { FontSize = 9 }
                            }
                        },
                        Elements = elements
                    }
                }
            };

            // Same generate-then-save sequence as every other report.
            var pdfStream = _PdfGenerator.GeneratePdf(document);
            SaveToFile(pdfStream, filePath);
        }

        /// <summary>
        /// Writes the generated PDF to disk synchronously and disposes only the file stream it
        /// opens; pdfStream is left open for the caller.
        /// </summary>
        private static void SaveToFile(Stream pdfStream, string filePath)
        {
            // File.Create creates the file or truncates an existing one, so a repeated export
            // replaces the earlier PDF.
            using var fileStream = File.Create(filePath);
            // CopyTo reads from the stream's current position to its end, so the generator's
            // stream must be positioned at the start of the PDF data.
            pdfStream.CopyTo(fileStream);
        }
    }
}
