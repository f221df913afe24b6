/*
 * Builds an ESC/POS preparation ticket for a sales order claim by chaining formatting and write
 * calls on the EscPos writer passed in. The methods cover the parts of one ticket: a title, a copy
 * marker, a header with table, guests and customer, a level heading, one block per order line, an
 * optional framed message, and a footer that feeds two lines and calls PartialCut. Font size,
 * alignment, italic, strike and reverse live in the writer, so these settings carry from one call
 * into the next. Column widths are computed from CharCountPerLine after a font is chosen, so
 * widths follow the current font. Every method except WriteLevelName returns the same writer so
 * callers can chain calls.
 */
using System;
using Brimera.Common;
using Brimera.Objects;

namespace Brimera.Objects.Services
{
    /// <summary>
    /// All members are static and hold no state; everything that persists between calls is in the
    /// EscPos writer passed in.
    /// </summary>
    public static class EscPosClaimPreparationSalesOrderHelper
    {
        /// <summary>
        /// A null or empty message writes nothing; otherwise the message is framed between two star
        /// lines, centered in NormalPlus, with an extra blank line after the closing frame.
        /// </summary>
        public static EscPos WriteAdditionnalMessage(EscPos escPos, string additionnalMessage)
        {
            if (!string.IsNullOrEmpty(additionnalMessage))
            {
                // Normal font and left alignment are set before each star line, so both frame
                // lines share one style whatever the previous call left set.
                escPos.Normal().Left().LineWithStars();
                escPos.Center().NormalPlus().Write(additionnalMessage).CrLf();
                escPos.Normal().Left().LineWithStars().CrLf();
            }
            return escPos;
        }

        /// <summary>
        /// Picks one of three title layouts by comparing the order's PlanificationDate with the
        /// local machine date.
        /// </summary>
        public static EscPos WriteTitle(EscPos escPos, ClaimPreparationSalesOrder cps)
        {
            if (cps.SalesOrder.PlanificationDate != null)
            {
                // Only the date parts are compared: an order planned today at 23:30 gets the large
                // time-only title, while one planned for tomorrow at 00:15 takes the two-line
                // dated form below.
                if (cps.SalesOrder.PlanificationDate.Value.Date == DateTime.Now.Date)
                {
                    // HH:mm is a 24-hour time, so 14:05 prints as 'POUR 14:05' in double width and
                    // height, bold.
                    escPos.Center().DoubleWidthHeigth().BoldOn().Write("POUR {0}", cps.SalesOrder.PlanificationDate.Value.ToString("HH:mm")).BoldOff().CrLf();
                }
                else
                {
                    // The day and month names from 'ddd dd MMM yyyy' follow the current culture;
                    // this line uses WriteWithReplaceSpecialChars while the time on the next line
                    // uses plain Write.
                    escPos.Center().NormalPlus().WriteWithReplaceSpecialChars("Pour {0}", cps.SalesOrder.PlanificationDate.Value.ToString("ddd dd MMM yyyy")).Normal().CrLf();
                    escPos.NormalPlus().BoldOn().Write("{0}", cps.SalesOrder.PlanificationDate.Value.ToString("HH:mm")).BoldOff().CrLf();
                }
            }
            else
            {
                // With no planned date, the title names the claim options and stamps the current
                // time rather than a planned time.
                escPos.Center().NormalPlus().BoldOn().Write("RECLAME {0}", cps.Options.Name).BoldOff().CrLf();
                escPos.Center().NormalPlus().BoldOn().Write("{0}", DateTime.Now.ToString("HH:mm")).BoldOff().CrLf();
            }
            return escPos;
        }

        /// <summary>
        /// Writes the marker only when isCopy is true; otherwise the writer is returned unchanged.
        /// </summary>
        public static EscPos WriteDuplicataIndication(EscPos escPos, Boolean isCopy)
        {
            if (isCopy)
            {
                escPos.Center().NormalPlus().Write("DUPLICATA").CrLf();
            }
            return escPos;
        }


        /// <summary>
        /// Writes the table and guest line first, then the customer block if the order has a
        /// customer, and always ends with an underscore line in Normal, left-aligned style, so the
        /// following lines start from that state.
        /// </summary>
        public static EscPos WritePreparationHeader(EscPos escPos,ClaimPreparationSalesOrder cps)
        {
            //ecrit la table et le nombre de couverts.
            PrintPreparation_Name_Guest(escPos, cps);

            //Ecrit le client
            if (cps.SalesOrder.CustomerId != null)
            {
                escPos.Normal().Left();
                escPos.LineWithUnderscore();
                escPos.WriteLine("CLIENT : ");
                // A customer with an id but a null login still gets the separator line and the
                // 'CLIENT : ' label, with no name under it.
                if (cps.SalesOrder.CustomerLogin != null)
                {
                    escPos.Center().NormalPlus().Write("{0}", cps.SalesOrder.CustomerLogin).CrLf();
                }
            }

            //ligne + valignement à gauche
            escPos.Normal().Left();
            escPos.LineWithUnderscore();
            return escPos;
        }

        /// <summary>
        /// Builds one NormalPlus line, with the sales type and order name on the left and the guest
        /// count right-aligned in the last seven columns.
        /// </summary>
        public static EscPos PrintPreparation_Name_Guest(EscPos escPos, ClaimPreparationSalesOrder cps)
        {
            //Ecrit la table 
            String line = string.Empty;

            String tableName = null;
            // Only the code 'SP' is relabelled TABLE; any other code shows the sales type's own
            // name, so a null SalesTypeName leaves just ' : ' before the order name.
            if (cps.SalesOrder.SalesTypeCode == "SP")
            {
                tableName = "TABLE";
            }
            else
            {
                tableName = cps.SalesOrder.SalesTypeName;
            }
            line += tableName + " : " + cps.SalesOrder.Name;

            //Ecrit le nb de couverts
            String nbCouvert = string.Empty;
            // A null or zero guest count leaves nbCouvert empty, so the right column prints as
            // blanks; a count of 12 gives 'CV : 12', exactly seven characters.
            if (cps.SalesOrder.GuestCount != null && cps.SalesOrder.GuestCount != 0) nbCouvert = "CV : " + cps.SalesOrder.GuestCount.ToString();

            escPos.Left().NormalPlus();
            // CharCountPerLine is read after NormalPlus is set, and the two widths add up to it:
            // on a 24-column line the name part takes 17 columns and the guest count 7.
            escPos.WritePadRight(escPos.CharCountPerLine - 7, line);
            escPos.WritePadLeft(7, nbCouvert).CrLf();

            return escPos;
        }


        /// <summary>
        /// Prints the signature row with user, timestamp and options name, an optional barcode of
        /// the order name, optional footer text, then two line feeds and a partial cut.
        /// </summary>
        public static EscPos WritePreparationFooter(EscPos escPos, ClaimPreparationSalesOrder cps)
        {
            escPos.Normal();

            escPos.Left();
            escPos.LineWithUnderscore();
            // NormalMinus is set before CharCountPerLine is tested, so the width checked is the
            // width in that font.
            escPos.NormalMinus();
            // A 52-column line gets fixed columns of 18, 22 and 16 with a 'PAR : ' prefix and a
            // full date; every other width uses the short layout in the else branch.
            if(escPos.CharCountPerLine == 52)
            {
                if (cps.SalesOrder != null)
                {
                    escPos.WritePadRight(18, "PAR : {0}", cps.SalesOrder.ActualUserLogin);
                }
                else
                {
                    // A blank column of the same width keeps the date and name columns in place
                    // when there is no sales order.
                    escPos.WritePadRight(18, " ");
                }
                // ReplaceSpecialChars receives a composite format and DateTime.Now, producing 'Le
                // ' followed by dd/MM/yyyy HH:mm, right-aligned in 22 columns.
                escPos.WritePadLeft(22, EscPos.ReplaceSpecialChars("Le {0:dd/MM/yyyy HH:mm}", DateTime.Now));
                escPos.WritePadLeft(16, cps.Options.Name).CrLf();
            }
            else
            {
                if (cps.SalesOrder != null)
                {
                    // In the short layout the login has no prefix and gets eight columns.
                    escPos.WritePadRight(8, "{0}", cps.SalesOrder.ActualUserLogin);
                }
                else
                {
                    escPos.WritePadRight(8, " ");
                }
                escPos.WritePadLeft(11, EscPos.ReplaceSpecialChars("{0:dd/MM HH:mm}", DateTime.Now));
                // The three widths sum to CharCountPerLine: on a 32-column line they are 8, 11 and
                // 13, with the options name right-aligned in the last column.
                escPos.WritePadLeft(escPos.CharCountPerLine-19, cps.Options.Name).CrLf(); 
            }
            escPos.Normal();
            // The barcode and the name under it both use the order name. This path is skipped
            // when SalesOrder is null, like the user column above.
            if (cps.Options.PrintNameBarCode && cps.SalesOrder != null)
            {
                escPos.CrLf();
                escPos.Center().WriteCode93Barcode(cps.SalesOrder.Name);
                escPos.Center().Write(cps.SalesOrder.Name).CrLf();

                // Left alignment and Normal font are restored after the centered barcode and name.
                escPos.Left().Normal();
            }
            if (!String.IsNullOrEmpty(cps.Options.PrintPreparation_Footer))
            {
                // The footer text is centered, then alignment goes back to left.
                escPos.Center().WriteLine(cps.Options.PrintPreparation_Footer).Left();
            }
            escPos.CrLf();
            escPos.CrLf();
            // Two empty lines are fed before PartialCut; anything written to this writer after
            // this method follows the cut.
            escPos.PartialCut();
            return escPos;
        }


        //CP0520
        public static EscPos WritePreparationSalesOrderDetail(EscPos escPos, SalesOrderDetail sod,bool isSyncItem, bool isFirstSyncItem, ClaimPreparationSalesOrder cps)
        {
            // Synchro 
            if (sod.IsCancelled && sod.SendStatus < 1) escPos.StrikeOn();
            // A negative quantity with SendStatus below 2 marks the whole block with
            // white-on-black reverse; the same test near the end of the method undoes it, so both
            // tests must stay identical or the style carries into the next block.
            if (sod.Qty < 0 && sod.SendStatus < 2)
            {
                // With Behaviour_ReverseBlock the pair is inverted: reverse is switched off here
                // with a line feed, and switched on at the end.
                if (cps.Options.Behaviour_ReverseBlock) escPos.WhiteBlackReverseOff().CrLf();
                else escPos.WhiteBlackReverseOn();
            }

            // Sync items print in italic, either as a full listing or as one compact line,
            // depending on Behaviour_PrintSyncDetails.
            if (isSyncItem)
            {
                // Indent for detail lines: 8 columns by default, 5 with the larger fonts. It is
                // declared outside the detail loop, so a value set at a deeper level stays in
                // force for the later details of this item.
                Int32 tab_n = 8;
                // When IsSyncItemFontSizeEqualRoot is set, the sync item uses the preparation font
                // option; only NormalPlus and double size shorten the indent to 5.
                if (cps.Options.PrintPreparation_IsSyncItemFontSizeEqualRoot)
                {
                    if (cps.Options.IsNormalPlus_PrintPreparation_FontSize)
                    {
                        escPos.NormalPlus();
                        escPos.Left().ItalicOn();
                        tab_n = 5;

                        // The SYNCHRO banner appears before the first sync item only, and only
                        // when details are printed; the larger the font, the shorter the star
                        // string.
                        if (isFirstSyncItem && cps.Options.Behaviour_PrintSyncDetails)
                        {
                            escPos.CrLf();
                            escPos.WritePadRight(escPos.CharCountPerLine, "****************** SYNCHRO *").CrLf();
                        }
                    }
                    else if (cps.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                    {
                        escPos.DoubleWidthHeigth();
                        escPos.Left().ItalicOn();
                        tab_n = 5;
                        if (isFirstSyncItem && cps.Options.Behaviour_PrintSyncDetails)
                        {
                            escPos.CrLf();
                            escPos.WritePadRight(escPos.CharCountPerLine, "*********** SYNCHRO *").CrLf();
                        }
                    }
                    else
                    {
                        escPos.Normal();
                        escPos.Left().ItalicOn();
                        if (isFirstSyncItem && cps.Options.Behaviour_PrintSyncDetails)
                        {
                            escPos.CrLf();
                            escPos.WritePadRight(escPos.CharCountPerLine, "******************************** SYNCHRO *").CrLf();
                        }
                    }
                }
                else
                {
                    // Without the root font link, a sync item always prints in Normal with the
                    // default 8-column indent.
                    escPos.Left().Normal().ItalicOn();
                    if (isFirstSyncItem && cps.Options.Behaviour_PrintSyncDetails)
                    {
                        escPos.CrLf();
                        escPos.WritePadRight(escPos.CharCountPerLine, "******************************** SYNCHRO *").CrLf();
                    }
                }

                if (cps.Options.Behaviour_PrintSyncDetails)
                {
                    escPos.Left();
                    // '0.###' keeps up to three decimals and drops trailing zeros (2.5 prints
                    // '2.5', 2 prints '2'); Kg quantities keep three decimals (2.5 prints
                    // '2.500').
                    String formatDecimal = "0.###";
                    if (sod.UnitCode == UnitCode.Kg.Code) formatDecimal = "0.000";
                    // Quantity right-aligned in 3 columns, a space, then the name padded to
                    // CharCountPerLine - 4, so the row fills the line: 3 + 1 + 38 on a 42-column
                    // line.
                    escPos.WritePadLeft(3, sod.Qty.ToString(formatDecimal));
                    escPos.Write(" ");
                    escPos.WritePadRight(escPos.CharCountPerLine - 4, GetSalesOrderDetailPreparationName(sod, cps));
                    escPos.CrLf();
                    foreach (var salesOrderDetailItem in sod.Details)
                    {

                        // Read inside the loop, so it follows the width of whatever font is
                        // current.
                        Int32 max_nbcar = escPos.CharCountPerLine;
                        //properties choice
                        if (salesOrderDetailItem is SalesOrderDetailAdjective)
                        {
                            // The text column starts after the indent; wrapping at two less than
                            // its width leaves room for the '# ' prefix. With indent 8 on a
                            // 42-column line, names wrap at 32 characters and each row is '# '
                            // plus up to 32, or 34 columns.
                            Int32 sousMax_nbcar = max_nbcar - tab_n;
                            foreach (String subLine in StringServices.SplitTextInLines((salesOrderDetailItem as SalesOrderDetailAdjective).Name, sousMax_nbcar - 2, 0, 0)) //-2 pour les 2 espaces entre les deux cols
                            {
                                escPos.WritePadRight(tab_n, " ");
                                escPos.WritePadRight(sousMax_nbcar, "# " + subLine).CrLf();
                            }
                        }
                        //separator
                        else if (salesOrderDetailItem is SalesOrderSeparator)
                        {
                            // The dash run is max_nbcar - tab_n long and padded on the left to the
                            // full line, so it starts exactly at the indent: 8 spaces then 34
                            // dashes on a 42-column line.
                            escPos.WritePadLeft(max_nbcar, new String('-', max_nbcar - tab_n)).CrLf();
                        }

                        //Line properties
                        else if (salesOrderDetailItem is SalesOrderDetailSalesOrderDetailAdjective)
                        {
                            Int32 sousMax_nbcar = max_nbcar - tab_n;
                            foreach (String subLine in StringServices.SplitTextInLines((salesOrderDetailItem as SalesOrderDetailSalesOrderDetailAdjective).Name, sousMax_nbcar - 2, 0, 0)) //-2 pour les 2 espaces entre les deux cols
                            {
                                escPos.WritePadRight(tab_n, " ");
                                escPos.WritePadRight(sousMax_nbcar, "# " + subLine).CrLf();
                            }
                        }
                        //un item
                        else if (salesOrderDetailItem is SalesOrderDetailItem)
                        {
                            escPos.WritePadRight(tab_n, " ");
                            // Item names come from GetDetailPreparationName, which applies the
                            // internal code options with a hyphen separator.
                            escPos.WritePadRight(max_nbcar - tab_n, GetDetailPreparationName(salesOrderDetailItem as SalesOrderDetailItem, cps)).CrLf();

                            //sous-items eventuels  ex -> sauce salade entre guillemets
                            foreach (var salesOrderDetailItem2Level in (salesOrderDetailItem as SalesOrderDetailItem).Details)
                            {
                                //properties choice
                                if (salesOrderDetailItem2Level is SalesOrderDetailAdjective)
                                {
                                    // Second-level entries sit two columns further in, and the
                                    // wrap width shrinks by the same two.
                                    Int32 sousMax_nbcar = max_nbcar - (tab_n + 2);
                                    foreach (String subLine in StringServices.SplitTextInLines((salesOrderDetailItem2Level as SalesOrderDetailAdjective).Name, sousMax_nbcar - 2, 0, 0)) //-2 pour les 2 espaces entre les deux cols
                                    {
                                        escPos.WritePadRight(tab_n + 2, " ");
                                        escPos.WritePadRight(sousMax_nbcar, "# " + subLine).CrLf();
                                    }
                                }
                                //un item
                                else if (salesOrderDetailItem2Level is SalesOrderDetailItem)
                                {
                                    escPos.WritePadRight(tab_n + 2, " ");
                                    escPos.WritePadRight(max_nbcar - (tab_n + 2), GetDetailPreparationName(salesOrderDetailItem2Level as SalesOrderDetailItem, cps)).CrLf();

                                    //sous-items eventuels  ex -> sauce salade entre guillemets
                                    foreach (var salesOrderDetailItem3Level in (salesOrderDetailItem2Level as SalesOrderDetailItem).Details)
                                    {
                                        // Before each third-level entry the font is reapplied and
                                        // tab_n and max_nbcar are refreshed from it, overwriting
                                        // the values shared by the rest of this sync item.
                                        if (cps.Options.PrintPreparation_IsDetailFontSizeEqualRoot)
                                        {
                                            if (cps.Options.IsNormalPlus_PrintPreparation_FontSize)
                                            {
                                                escPos.NormalPlus();
                                                tab_n = 5;
                                                max_nbcar = escPos.CharCountPerLine;
                                            }
                                            else if (cps.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                                            {
                                                escPos.DoubleWidthHeigth();
                                                tab_n = 5;
                                                max_nbcar = escPos.CharCountPerLine;
                                            }
                                            else
                                            {
                                                escPos.Normal();
                                                max_nbcar = escPos.CharCountPerLine;
                                            }
                                        }
                                        else
                                        {
                                            escPos.Normal();
                                            max_nbcar = escPos.CharCountPerLine;
                                        }

                                        //properties choice
                                        if (salesOrderDetailItem3Level is SalesOrderDetailAdjective)
                                        {
                                            // Third-level entries sit four columns past tab_n;
                                            // with indent 8 on a 42-column line the text column is
                                            // 30 wide and wraps at 28.
                                            Int32 sousMax_nbcar = max_nbcar - (tab_n + 4);
                                            foreach (String subLine in StringServices.SplitTextInLines((salesOrderDetailItem3Level as SalesOrderDetailAdjective).Name, sousMax_nbcar - 2, 0, 0)) //-2 pour les 2 espaces entre les deux cols
                                            {
                                                escPos.WritePadRight(tab_n + 4, " ");
                                                escPos.WritePadRight(sousMax_nbcar, "# " + subLine).CrLf();
                                            }
                                        }
                                        //un item
                                        else if (salesOrderDetailItem3Level is SalesOrderDetailItem)
                                        {
                                            escPos.WritePadRight(tab_n + 4, " ");
                                            escPos.WritePadRight(max_nbcar - (tab_n + 4), GetDetailPreparationName(salesOrderDetailItem3Level as SalesOrderDetailItem, cps)).CrLf();
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
                else
                {
                    // Compact form: quantity and name between stars, right-aligned to the full
                    // line; the spaces just inside the stars are left out at 40 columns or fewer.
                    if (escPos.CharCountPerLine > 40)
                    {
                        // Qty is formatted here with its default ToString, not with the '0.###' or
                        // '0.000' pattern of the detailed form.
                        escPos.WritePadLeft(escPos.CharCountPerLine, "* {0} {1} *", sod.Qty, sod.Name).CrLf();
                    }
                    else
                    {
                        escPos.WritePadLeft(escPos.CharCountPerLine, "*{0} {1}*", sod.Qty, sod.Name).CrLf();
                    }
                }

                // Italic is turned off once, after every line of the sync block.
                escPos.ItalicOff();
            }
            else
            // Not a sync item
            {
                // The main line of a regular item uses the configured preparation font:
                // NormalPlus, double size, or Normal when neither option is set.
                if (cps.Options.IsNormalPlus_PrintPreparation_FontSize)
                {
                    escPos.NormalPlus();
                }
                else if (cps.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                {
                    escPos.DoubleWidthHeigth();
                }
                else
                {
                    escPos.Normal();
                }
                escPos.Left();
                String formatQty = "0.###";
                if (sod.UnitCode == UnitCode.Kg.Code) formatQty = "0.000";
                // Same row layout as the detailed sync form: 3-column quantity, a space, and the
                // name over the remaining CharCountPerLine - 4 columns.
                escPos.WritePadLeft(3, sod.Qty.ToString(formatQty));
                escPos.Write(" ");
                escPos.WritePadRight(escPos.CharCountPerLine - 4, GetSalesOrderDetailPreparationName(sod, cps));
                escPos.CrLf();

                //Ligne détail
                foreach (var salesOrderDetailItem in sod.Details)
                {
                    // Indent and width are reset for every detail entry, then adjusted for the
                    // font chosen below.
                    Int32 tab_n = 8;
                    Int32 max_nbcar = escPos.CharCountPerLine;
                    // With PrintPreparation_IsDetailFontSizeEqualRoot, detail lines use the main
                    // line's font and a 5-column indent for the larger fonts; otherwise details
                    // print in Normal with an 8-column indent.
                    if (cps.Options.PrintPreparation_IsDetailFontSizeEqualRoot)
                    {
                        if (cps.Options.IsNormalPlus_PrintPreparation_FontSize)
                        {
                            escPos.NormalPlus();
                            tab_n = 5;
                            max_nbcar = escPos.CharCountPerLine;
                        }
                        else if (cps.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                        {
                            escPos.DoubleWidthHeigth();
                            tab_n = 5;
                            max_nbcar = escPos.CharCountPerLine;
                        }
                        else
                        {
                            escPos.Normal();
                            tab_n = 8;
                            max_nbcar = escPos.CharCountPerLine;
                        }
                    }
                    else
                    {
                        escPos.Normal();
                        tab_n = 8;
                        max_nbcar = escPos.CharCountPerLine;
                    }

                    //properties choice
                    if (salesOrderDetailItem is SalesOrderDetailAdjective)
                    {
                        // sousMax_nbcar is fixed here from the values before the loop; the font
                        // reset on each wrapped line refreshes tab_n and max_nbcar but not this
                        // width.
                        Int32 sousMax_nbcar = max_nbcar - tab_n;
                        foreach (String subLine in StringServices.SplitTextInLines((salesOrderDetailItem as SalesOrderDetailAdjective).Name, sousMax_nbcar - 2, 0, 0)) //-2 pour les 2 espaces entre les deux cols
                        {
                            if (cps.Options.PrintPreparation_IsDetailFontSizeEqualRoot)
                            {
                                if (cps.Options.IsNormalPlus_PrintPreparation_FontSize)
                                {
                                    escPos.NormalPlus();
                                    tab_n = 5;
                                    max_nbcar = escPos.CharCountPerLine;
                                }
                                else if (cps.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                                {
                                    escPos.DoubleWidthHeigth();
                                    tab_n = 5;
                                    max_nbcar = escPos.CharCountPerLine;
                                }
                                else
                                {
                                    escPos.Normal();
                                    tab_n = 8;
                                    max_nbcar = escPos.CharCountPerLine;
                                }
                            }
                            else
                            {
                                escPos.Normal();
                                tab_n = 8;
                                max_nbcar = escPos.CharCountPerLine;
                            }
                            // The indent is written with the tab_n just recomputed, while the text
                            // column keeps the width fixed before the loop.
                            escPos.WritePadRight(tab_n, " ");
                            escPos.WritePadRight(sousMax_nbcar, "# " + subLine).CrLf();
                        }
                    }
                    //separator
                    else if (salesOrderDetailItem is SalesOrderSeparator)
                    {
                        // Same separator layout as in the sync branch: dashes start at the indent
                        // and run to the end of the line.
                        escPos.WritePadLeft(max_nbcar, new String('-', max_nbcar - tab_n)).CrLf();
                    }
                    //Line properties
                    else if (salesOrderDetailItem is SalesOrderDetailSalesOrderDetailAdjective)
                    {
                        Int32 sousMax_nbcar = max_nbcar - tab_n;
                        foreach (String subLine in StringServices.SplitTextInLines((salesOrderDetailItem as SalesOrderDetailSalesOrderDetailAdjective).Name, sousMax_nbcar - 2, 0, 0)) //-2 pour les 2 espaces entre les deux cols
                        {
                            if (cps.Options.PrintPreparation_IsDetailFontSizeEqualRoot)
                            {
                                if (cps.Options.IsNormalPlus_PrintPreparation_FontSize)
                                {
                                    escPos.NormalPlus();
                                    tab_n = 5;
                                    max_nbcar = escPos.CharCountPerLine;
                                }
                                else if (cps.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                                {
                                    escPos.DoubleWidthHeigth();
                                    tab_n = 5;
                                    max_nbcar = escPos.CharCountPerLine;
                                }
                                else
                                {
                                    escPos.Normal();
                                    tab_n = 8;
                                    max_nbcar = escPos.CharCountPerLine;
                                }
                            }
                            else
                            {
                                escPos.Normal();
                                tab_n = 8;
                                max_nbcar = escPos.CharCountPerLine;
                            }
                            escPos.WritePadRight(tab_n, " ");
                            escPos.WritePadRight(sousMax_nbcar, "# " + subLine).CrLf();
                        }
                    }
                    //un item
                    else if (salesOrderDetailItem is SalesOrderDetailItem)
                    {
                        escPos.WritePadRight(tab_n, " ");
                        // Top-level items are indented by tab_n and named through
                        // GetDetailPreparationName.
                        escPos.WritePadRight(max_nbcar - tab_n, GetDetailPreparationName(salesOrderDetailItem as SalesOrderDetailItem, cps)).CrLf();

                        //sous-items eventuels  ex -> sauce salade entre guillemets
                        foreach (var salesOrderDetailItem2Level in (salesOrderDetailItem as SalesOrderDetailItem).Details)
                        {
                            // Each second-level entry reapplies the detail font and resets tab_n
                            // and max_nbcar before it is indented by tab_n + 2.
                            if (cps.Options.PrintPreparation_IsDetailFontSizeEqualRoot)
                            {
                                if (cps.Options.IsNormalPlus_PrintPreparation_FontSize)
                                {
                                    escPos.NormalPlus();
                                    tab_n = 5;
                                    max_nbcar = escPos.CharCountPerLine;
                                }
                                else if (cps.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                                {
                                    escPos.DoubleWidthHeigth();
                                    tab_n = 5;
                                    max_nbcar = escPos.CharCountPerLine;
                                }
                                else
                                {
                                    escPos.Normal();
                                    tab_n = 8;
                                    max_nbcar = escPos.CharCountPerLine;
                                }
                            }
                            else
                            {
                                escPos.Normal();
                                tab_n = 8;
                                max_nbcar = escPos.CharCountPerLine;
                            }
                            //properties choice
                            if (salesOrderDetailItem2Level is SalesOrderDetailAdjective)
                            {
                                // The wrap width for second-level adjectives is two columns
                                // narrower than for top-level ones, matching the extra indent.
                                Int32 sousMax_nbcar = max_nbcar - (tab_n + 2);
                                foreach (String subLine in StringServices.SplitTextInLines((salesOrderDetailItem2Level as SalesOrderDetailAdjective).Name, sousMax_nbcar - 2, 0, 0)) //-2 pour les 2 espaces entre les deux cols
                                {
                                    if (cps.Options.PrintPreparation_IsDetailFontSizeEqualRoot)
                                    {
                                        if (cps.Options.IsNormalPlus_PrintPreparation_FontSize)
                                        {
                                            escPos.NormalPlus();
                                            tab_n = 5;
                                            max_nbcar = escPos.CharCountPerLine;
                                        }
                                        else if (cps.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                                        {
                                            escPos.DoubleWidthHeigth();
                                            tab_n = 5;
                                            max_nbcar = escPos.CharCountPerLine;
                                        }
                                        else
                                        {
                                            escPos.Normal();
                                            tab_n = 8;
                                            max_nbcar = escPos.CharCountPerLine;
                                        }
                                    }
                                    else
                                    {
                                        escPos.Normal();
                                        tab_n = 8;
                                        max_nbcar = escPos.CharCountPerLine;
                                    }
                                    escPos.WritePadRight(tab_n + 2, " ");
                                    escPos.WritePadRight(sousMax_nbcar, "# " + subLine).CrLf();
                                }
                            }
                            //un item
                            else if (salesOrderDetailItem2Level is SalesOrderDetailItem)
                            {
                                escPos.WritePadRight(tab_n + 2, " ");
                                escPos.WritePadRight(max_nbcar - (tab_n + 2), GetDetailPreparationName(salesOrderDetailItem2Level as SalesOrderDetailItem, cps)).CrLf();

                                //sous-items eventuels  ex -> sauce salade entre guillemets
                                foreach (var salesOrderDetailItem3Level in (salesOrderDetailItem2Level as SalesOrderDetailItem).Details)
                                {
                                    // Third-level entries repeat the same font and width reset
                                    // before being indented by tab_n + 4.
                                    if (cps.Options.PrintPreparation_IsDetailFontSizeEqualRoot)
                                    {
                                        if (cps.Options.IsNormalPlus_PrintPreparation_FontSize)
                                        {
                                            escPos.NormalPlus();
                                            tab_n = 5;
                                            max_nbcar = escPos.CharCountPerLine;
                                        }
                                        else if (cps.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                                        {
                                            escPos.DoubleWidthHeigth();
                                            tab_n = 5;
                                            max_nbcar = escPos.CharCountPerLine;
                                        }
                                        else
                                        {
                                            escPos.Normal();
                                            tab_n = 8;
                                            max_nbcar = escPos.CharCountPerLine;
                                        }
                                    }
                                    else
                                    {
                                        escPos.Normal();
                                        tab_n = 8;
                                        max_nbcar = escPos.CharCountPerLine;
                                    }


                                    //properties choice
                                    if (salesOrderDetailItem3Level is SalesOrderDetailAdjective)
                                    {
                                        // With indent 8 on a 42-column line this text column is 30
                                        // wide, so names wrap at 28 characters.
                                        Int32 sousMax_nbcar = max_nbcar - (tab_n + 4);
                                        foreach (String subLine in StringServices.SplitTextInLines((salesOrderDetailItem3Level as SalesOrderDetailAdjective).Name, sousMax_nbcar - 2, 0, 0)) //-2 pour les 2 espaces entre les deux cols
                                        {
                                            if (cps.Options.PrintPreparation_IsDetailFontSizeEqualRoot)
                                            {
                                                if (cps.Options.IsNormalPlus_PrintPreparation_FontSize)
                                                {
                                                    escPos.NormalPlus();
                                                    tab_n = 5;
                                                    max_nbcar = escPos.CharCountPerLine;
                                                }
                                                else if (cps.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                                                {
                                                    escPos.DoubleWidthHeigth();
                                                    tab_n = 5;
                                                    max_nbcar = escPos.CharCountPerLine;
                                                }
                                                else
                                                {
                                                    escPos.Normal();
                                                    tab_n = 8;
                                                    max_nbcar = escPos.CharCountPerLine;
                                                }
                                            }
                                            else
                                            {
                                                escPos.Normal();
                                                tab_n = 8;
                                                max_nbcar = escPos.CharCountPerLine;
                                            }
                                            escPos.WritePadRight(tab_n + 4, " ");
                                            escPos.WritePadRight(sousMax_nbcar, "# " + subLine).CrLf();
                                        }
                                    }
                                    //un item
                                    else if (salesOrderDetailItem3Level is SalesOrderDetailItem)
                                    {
                                        escPos.WritePadRight(tab_n + 4, " ");
                                        // Third-level items are the deepest level written; their
                                        // own Details are not read.
                                        escPos.WritePadRight(max_nbcar - (tab_n + 4), GetDetailPreparationName(salesOrderDetailItem3Level as SalesOrderDetailItem, cps)).CrLf();
                                    }
                                }
                            }
                        }
                    } //fin d'un detail
                }
            }
            // Normal font is restored before the reverse and strike flags are undone, so the next
            // block starts at normal size.
            escPos.Normal();
            // Repeats the opening test so every reverse change made at the start is reversed here.
            if (sod.Qty < 0 && sod.SendStatus < 2)
            {
                if (cps.Options.Behaviour_ReverseBlock) escPos.WhiteBlackReverseOn();
                else escPos.WhiteBlackReverseOff();
            }
            // Strike-through, turned on only for cancelled lines with SendStatus below 1, is
            // turned off under the same condition.
            if (sod.IsCancelled && sod.SendStatus < 1) escPos.StrikeOff();
            return escPos;
        }


        /// <summary>
        /// Name for an order line's main row: PreparationName unless PrintInternalCode is set.
        /// </summary>
        public static String GetSalesOrderDetailPreparationName(SalesOrderDetail salesOrderDetail, ClaimPreparationSalesOrder cps)
        {
            string preparationName = salesOrderDetail.PreparationName;

            if (cps.Options.PrintInternalCode)
            {
                if (cps.Options.PrintName)
                {
                    // With both options set, name and code are joined by a colon, e.g. 'Burger'
                    // and 'B12' give 'Burger:B12'; a null code leaves the name followed by a bare
                    // colon.
                    preparationName = String.Format("{0}:{1}", preparationName, salesOrderDetail.InternalCode);
                }
                else
                {
                    // Code only: falls back to the name when the code is null, empty or
                    // whitespace.
                    preparationName = String.IsNullOrWhiteSpace(salesOrderDetail.InternalCode) ? preparationName : salesOrderDetail.InternalCode;
                }
            }
            return preparationName;
        }

        /// <summary>
        /// Same choice for nested items, starting from DisplayPreparationName and joining with a
        /// hyphen, e.g. 'Frites' and 'F2' give 'Frites-F2'.
        /// </summary>
        public static String GetDetailPreparationName(SalesOrderDetailItem salesOrderDetailItem, ClaimPreparationSalesOrder cps)
        {
            string preparationName = salesOrderDetailItem.DisplayPreparationName;

            if (cps.Options.PrintInternalCode)
            {
                if (cps.Options.PrintName)
                {
                    preparationName = String.Format("{0}-{1}", preparationName, salesOrderDetailItem.InternalCode);
                }
                else
                {
                    // Only a null code falls back to the name here; an empty or whitespace code is
                    // printed as is, unlike the main-row version.
                    preparationName = String.Format("{0}", salesOrderDetailItem.InternalCode ?? preparationName);
                }
            }
            return preparationName;
        }


        //CP0520
        public static void WriteLevelName(EscPos escPos, ClaimPreparationSalesOrder cps)
        {
            // A missing level and level 0 both print the display name of level 0.
            if (cps.Level == null || cps.Level.Value == 0)
            {
                // The heading is centered in NormalPlus and underlined, followed by a blank line,
                // with the font put back to Normal; the method returns nothing, so it cannot be
                // chained.
                escPos.Center().NormalPlus().Underline2().Write("{0}", SalesOrderDetailLevel.GetLevelDisplayName(0, true)).UnderlineOff().CrLf().CrLf().Normal();
            }
            else
            {
                escPos.Center().NormalPlus().Underline2().Write("{0}", SalesOrderDetailLevel.GetLevelDisplayName(cps.Level.Value, true)).UnderlineOff().CrLf().CrLf().Normal();
            }
        }




    }
}
