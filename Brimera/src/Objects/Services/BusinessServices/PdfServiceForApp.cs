/*
 * Builds a one-section report PDF from a title and key/value pairs, and hands it to an injected
 * generator that produces the output stream. The constructor rejects a null generator.
 * GenerateReport assembles the whole document model on each call, so no state is shared between
 * reports. The static Default property is not set anywhere here and stays null until a caller
 * assigns an instance.
 */
using System;
using System.IO;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.BusinessServices
{
    /// <summary>
    /// Service PDF pour les opérations de l'application
    /// </summary>
    /// <remarks>
    /// Ce service fournit une interface simplifiée pour générer des PDF
    /// spécifiques à l'application (rapports)
    /// </remarks>
    public class PdfServiceForApp
    {
        /// <summary>
        /// Every report produced by this class goes through this generator, which turns the
        /// document model into bytes.
        /// </summary>
        private readonly IPdfGenerator _PdfGenerator;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="pdfGenerator">Générateur PDF</param>
        public PdfServiceForApp(IPdfGenerator pdfGenerator)
        {
            // Failing at construction surfaces a missing generator immediately, rather than as a
            // NullReferenceException on the first GenerateReport call.
            _PdfGenerator = pdfGenerator ?? throw new ArgumentNullException(nameof(pdfGenerator));
        }

        /// <summary>
        /// Instance statique par défaut
        /// </summary>
        public static PdfServiceForApp Default { get; set; }

        /// <summary>
        /// Génère un PDF de rapport simple
        /// </summary>
        /// <param name="title">Titre du rapport</param>
        /// <param name="data">Données du rapport (clé-valeur)</param>
        /// <returns>Stream contenant le PDF généré</returns>
        public Stream GenerateReport(string title, System.Collections.Generic.Dictionary<string, string> data)
        {
            // The data argument must not be null, because Enumerable.Select throws on a null
            // source. Each dictionary entry becomes one table row, in the dictionary's enumeration
            // order. An empty dictionary still yields a document with the heading, timestamp, line
            // and a header-only table.
            var document = new PdfDocumentModel
            {
                Title = title,
                Author = "Brimera",
                Sections = new System.Collections.Generic.List<PdfSection>
                {
                    new PdfSection
                    {
                        // The title serves twice: as document metadata above and as the visible
                        // section heading here.
                        Header = title,
                        HeaderStyle = new PdfTextStyle
                        {
                            FontSize = 20,
                            Bold = true,
                            Color = new PdfColor { R = 51, G = 51, B = 51 }
                        },
                        Elements = new System.Collections.Generic.List<IPdfElement>
                        {
                            new PdfParagraph
                            {
                                // The timestamp is taken from the local clock when the report is
                                // built, formatted as day/month/year followed by 24-hour time.
                                Text = $"Généré le {DateTime.Now:dd/MM/yyyy à HH:mm}",
                                Style = new PdfTextStyle { FontSize = 10, Italic = true, Color = PdfColor.Gray },
                                SpacingAfter = 1
                            },
                            new PdfHorizontalLine
                            {
                                Color = PdfColor.LightGray,
                                SpacingAfter = 1
                            },
                            new PdfTable
                            {
                                Columns = new System.Collections.Generic.List<PdfTableColumn>
                                {
                                    new PdfTableColumn { Name = "Élément", Width = 10, Alignment = PdfAlignment.Left },
                                    new PdfTableColumn { Name = "Valeur", Width = 7, Alignment = PdfAlignment.Right }
                                },
                                Headers = new System.Collections.Generic.List<string> { "Élément", "Valeur" },
                                Rows = System.Linq.Enumerable.ToList(
                                    System.Linq.Enumerable.Select(data, kvp => new PdfTableRow
                                    {
                                        Cells = new System.Collections.Generic.List<PdfTableCell>
                                        {
                                            new PdfTableCell { Content = kvp.Key },
                                            new PdfTableCell { Content = kvp.Value, Alignment = PdfAlignment.Right, Style = new PdfTextStyle { Bold = true } }
                                        }
                                    })
                                ),
                                Style = new PdfTableStyle
                                {
                                    HeaderBackgroundColor = PdfColor.LightGray,
                                    HeaderTextStyle = new PdfTextStyle { Bold = true },
                                    AlternateRowColors = true
                                }
                            }
                        }
                    }
                }
            };

            // The generator's stream is returned as-is, with no copy or position change made here.
            return _PdfGenerator.GeneratePdf(document);
        }
    }
}
