/*
 * Builds sample PdfDocumentModel trees in memory and returns them; nothing here renders or saves a
 * PDF. CreateReportExample builds one styled section whose last element is a two-column table
 * filled from the caller's dictionary. CreateMultiSectionExample uses only fixed text in two
 * sections, and the second section is forced onto a new page. Both follow the same steps: set the
 * document metadata, fill a section's style, settings and ordered element list, then add the
 * section to doc.Sections. Each call creates a fresh model, so callers can change the result
 * without affecting later calls.
 */
using Brimera.TechnicalServices;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Services.BusinessServices.Examples
{
    /// <summary>
    /// Exemples d'utilisation du service de génération de PDF professionnel
    /// </summary>
    public static class PdfExamples
    {
        /// <summary>
        /// Exemple de création d'un rapport professionnel avec plusieurs éléments
        /// </summary>
        public static PdfDocumentModel CreateReportExample(string title, Dictionary<string, string> data)
        {
            // The title is used twice: here as document metadata and below as the visible section
            // header. A null or empty title is passed unchanged to both.
            var doc = new PdfDocumentModel
            {
                Title = title,
                Author = "Brimera Analytics"
            };

            // Configuration de la page
            doc.PageSettings = new PdfPageSettings
            {
                PageSize = PdfPageSize.A4,
                Orientation = PdfPageOrientation.Portrait
            };

            // The elements are listed in this order: heading, highlighted summary box, key points
            // bullet list, separator line, detail heading, then the table. The header text takes
            // the date from DateTime.Now when this method runs, formatted day/month/year. That
            // string is fixed in the model, so a model built before midnight still carries the
            // earlier day.
            var section = new PdfSection
            {
                Header = title,
                HeaderStyle = new PdfTextStyle
                {
                    FontSize = 22,
                    Bold = true,
                    Color = new PdfColor { R = 51, G = 51, B = 51 }
                },
                Settings = new PdfSectionSettings
                {
                    Header = new PdfHeaderFooter
                    {
                        LeftText = "Brimera",
                        RightText = System.DateTime.Now.ToString("dd/MM/yyyy"),
                        Style = new PdfTextStyle { FontSize = 8, Color = PdfColor.Gray }
                    },
                    Footer = new PdfHeaderFooter
                    {
                        ShowPageNumber = true,
                        CenterText = "Confidentiel",
                        Style = new PdfTextStyle { FontSize = 8, Italic = true }
                    }
                },
                Elements = new List<IPdfElement>
                {
                    // Paragraphe d'introduction
                    new PdfParagraph
                    {
                        // SpacingBefore 1 and SpacingAfter 0.5 give this heading twice as much
                        // space above it as below it.
                        Text = "Résumé exécutif",
                        Style = new PdfTextStyle { FontSize = 16, Bold = true, Color = new PdfColor { R = 0, G = 102, B = 204 } },
                        SpacingBefore = 1,
                        SpacingAfter = 0.5
                    },
                    
                    // Zone de texte avec bordure
                    new PdfTextBox
                    {
                        Text = "Ce rapport présente les indicateurs clés de performance pour la période en cours. Les résultats montrent une tendance positive dans l'ensemble des départements.",
                        Style = new PdfTextStyle { FontSize = 11 },
                        BackgroundColor = new PdfColor { R = 230, G = 245, B = 255 },
                        Border = new PdfBorder
                        {
                            Width = 0,
                            Left = true,
                            Color = new PdfColor { R = 0, G = 102, B = 204 }
                        },
                        Padding = 15
                    },
                    
                    new PdfLineBreak { Count = 1 },
                    
                    // Liste des points clés
                    new PdfParagraph
                    {
                        Text = "Points clés:",
                        Style = new PdfTextStyle { FontSize = 14, Bold = true },
                        SpacingBefore = 0.5
                    },
                    
                    new PdfList
                    {
                        Items = new List<string>
                        {
                            "Augmentation des ventes de 15% ce trimestre",
                            "Satisfaction client à 92%",
                            "Réduction des coûts opérationnels de 8%",
                            "Lancement de 3 nouveaux produits"
                        },
                        ListStyle = PdfListStyle.Bullet,
                        TextStyle = new PdfTextStyle { FontSize = 11 }
                    },
                    
                    new PdfLineBreak { Count = 1 },
                    
                    // Ligne horizontale de séparation
                    new PdfHorizontalLine
                    {
                        Thickness = 1,
                        Color = PdfColor.LightGray
                    },
                    
                    // Tableau détaillé
                    new PdfParagraph
                    {
                        Text = "Données détaillées",
                        Style = new PdfTextStyle { FontSize = 14, Bold = true },
                        SpacingBefore = 1
                    },
                    
                    new PdfTable
                    {
                        Columns = new List<PdfTableColumn>
                        {
                            new PdfTableColumn { Name = "Métrique", Width = 10, Alignment = PdfAlignment.Left },
                            new PdfTableColumn { Name = "Valeur", Width = 7, Alignment = PdfAlignment.Right }
                        },
                        Headers = new List<string> { "Métrique", "Valeur" },
                        Rows = data.Select(kvp => new PdfTableRow
                        {
                            Cells = new List<PdfTableCell>
                            {
                                new PdfTableCell { Content = kvp.Key, Style = new PdfTextStyle { FontSize = 10 } },
                                new PdfTableCell 
                                { 
                                    Content = kvp.Value, 
                                    Alignment = PdfAlignment.Right,
                                    Style = new PdfTextStyle { FontSize = 10, Bold = true }
                                }
                            }
                        }).ToList(),
                        Style = new PdfTableStyle
                        {
                            Borders = new PdfBorder { Width = 0.5, Color = PdfColor.LightGray },
                            HeaderBackgroundColor = new PdfColor { R = 51, G = 51, B = 51 },
                            HeaderTextStyle = new PdfTextStyle { Bold = true, Color = PdfColor.White, FontSize = 11 },
                            AlternateRowColors = true
                        }
                    }
                }
            };

            // The table rows already exist at this point, because data.Select(...).ToList() runs
            // inside the initializer. A null dictionary throws ArgumentNullException before the
            // section is added. An empty dictionary gives a table with headers and no rows. Each
            // entry becomes one row in the dictionary's enumeration order, with the key at size 10
            // and the value right-aligned in bold. For example, {"Ventes": "120"} gives the single
            // row "Ventes" | "120". Add is called on Sections without creating it here, so the
            // model must supply that list.
            doc.Sections.Add(section);

            return doc;
        }

        /// <summary>
        /// Exemple avec plusieurs sections
        /// </summary>
        public static PdfDocumentModel CreateMultiSectionExample()
        {
            // No PageSettings are set, so this document keeps the model's default page size and
            // orientation, unlike the report example, which sets A4 portrait. The first section
            // below has no Settings, so this code gives it no header, footer or page break.
            var doc = new PdfDocumentModel
            {
                Title = "Documentation Technique",
                Author = "Brimera",
                Subject = "Guide d'utilisation"
            };

            // Section 1: Introduction
            doc.Sections.Add(new PdfSection
            {
                Header = "1. Introduction",
                HeaderStyle = new PdfTextStyle 
                { 
                    FontSize = 18, 
                    Bold = true, 
                    Color = new PdfColor { R = 0, G = 102, B = 204 } 
                },
                Elements = new List<IPdfElement>
                {
                    new PdfParagraph
                    {
                        Text = "Bienvenue dans ce guide complet qui vous accompagnera dans la découverte de notre solution.",
                        Style = new PdfTextStyle { FontSize = 11 },
                        SpacingAfter = 0.5
                    }
                }
            });

            // Section 2: Fonctionnalités
            doc.Sections.Add(new PdfSection
            {
                Settings = new PdfSectionSettings 
                { 
                    PageBreakBefore = true 
                },
                Header = "2. Fonctionnalités",
                HeaderStyle = new PdfTextStyle 
                { 
                    FontSize = 18, 
                    Bold = true, 
                    Color = new PdfColor { R = 0, G = 102, B = 204 } 
                },
                Elements = new List<IPdfElement>
                {
                    new PdfParagraph
                    {
                        // The second section sets PageBreakBefore, so it starts after a page
                        // break. Its list uses PdfListStyle.Number instead of the Bullet style
                        // used in the report example.
                        Text = "Notre solution offre:",
                        Style = new PdfTextStyle { FontSize = 12, Bold = true },
                        SpacingAfter = 0.3
                    },
                    new PdfList
                    {
                        Items = new List<string>
                        {
                            "Génération de PDF professionnels avec mise en page avancée",
                            "Support des tableaux complexes avec fusion de cellules",
                            "Insertion d'images avec gestion du ratio",
                            "Styles de texte riches (couleurs, polices, formatage)",
                            "En-têtes et pieds de page personnalisables"
                        },
                        ListStyle = PdfListStyle.Number,
                        TextStyle = new PdfTextStyle { FontSize = 10 }
                    }
                }
            });

            // Both section headers use the same style values, but each builds its own PdfTextStyle
            // instance, so changing one does not change the other.
            return doc;
        }
    }
}
