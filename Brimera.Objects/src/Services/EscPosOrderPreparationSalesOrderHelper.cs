/*
 * Writes the sections of a sales-order preparation ticket onto an EscPos command builder: title,
 * duplicate marker, store address, order header, one block per order detail with its nested
 * sub-details, level headings, planning date, payment status, and a footer that ends in a partial
 * cut. Every method works on the one EscPos instance passed in, and its font, alignment and on/off
 * modes carry over from one call to the next, so each method sets the modes it needs first. The
 * title, both order headers and the payment status print nothing when ops.IsPreparingOrder is set,
 * while the level and planning-date methods print a "PRODUCTION" heading in that case instead.
 * Column widths are read from escPos.CharCountPerLine only after a font is chosen, because the
 * code treats that count as following the active font.
 */
using System;
using System.Collections.Generic;
using Brimera.Common;

namespace Brimera.Objects.Services
{
    public static class EscPosOrderPreparationSalesOrderHelper
    {
        /// <summary>
        /// Frames a non-empty message between two star rules, centred in NormalPlus; a null or
        /// empty message writes nothing, and the same builder is returned so calls can be chained.
        /// </summary>
        public static EscPos WriteAdditionnalMessage(EscPos escPos, string additionnalMessage)
        {
            if (!string.IsNullOrEmpty(additionnalMessage))
            {
                escPos.Normal().Left().LineWithStars();
                escPos.Center().NormalPlus().Write(additionnalMessage).CrLf();
                // The trailing CrLf leaves a blank line after the closing rule, and the builder is
                // left in Normal and left-aligned.
                escPos.Normal().Left().LineWithStars().CrLf();
            }
            return escPos;
        }

        /// <summary>
        /// Picks one of three titles for orders that are not being prepared: planned for today
        /// gives a large bold "POUR 14:30", planned for another day gives the formatted day on one
        /// line and the bold time under it, and unplanned gives "COMMANDE" with the options' Name
        /// and the current local time.
        /// </summary>
        public static EscPos WriteTitle(EscPos escPos, OrderPreparationSalesOrder ops)
        {
            if (!ops.IsPreparingOrder)
            {
                if (ops.SalesOrder.PlanificationDate.HasValue)
                {
                    // Only the date parts are compared, against the local clock, so an order
                    // planned for 23:00 today takes the large format while one planned for 00:30
                    // tomorrow takes the two-line format.
                    if (ops.SalesOrder.PlanificationDate.Value.Date == DateTime.Now.Date)
                    {
                        escPos.Center().DoubleWidthHeigth().BoldOn().Write("POUR {0}", ops.SalesOrder.PlanificationDate.Value.ToString("HH:mm")).BoldOff().CrLf();
                    }
                    else
                    {
                        // The "ddd dd MMM yyyy" format yields day and month names from the current
                        // culture, which is why this line goes through the special-character
                        // replacement variant, while the digits-only "HH:mm" lines use plain
                        // Write.
                        escPos.Center().NormalPlus().WriteWithReplaceSpecialChars("Pour {0}", ops.SalesOrder.PlanificationDate.Value.ToString("ddd dd MMM yyyy")).Normal().CrLf();
                        escPos.Center().NormalPlus().BoldOn().Write("{0}", ops.SalesOrder.PlanificationDate.Value.ToString("HH:mm")).BoldOff().CrLf();
                    }
                }
                else
                {
                    escPos.Center().NormalPlus().BoldOn().Write("COMMANDE {0}", ops.Options.Name).BoldOff().CrLf();
                    escPos.Center().NormalPlus().BoldOn().Write("{0}", DateTime.Now.ToString("HH:mm")).BoldOff().CrLf();
                }
            }
            return escPos;
        }

        public static EscPos WriteDuplicataIndication(EscPos escPos, bool isCopy)
        {
            if (isCopy)
            {
                escPos.Center().NormalPlus().Write("DUPLICATA").CrLf();
            }
            return escPos;
        }

        /// <summary>
        /// Prints the store block only when both the holder and its UserStore are set: the display
        /// name, each address line that is not null or empty, and then the postal code and city
        /// line, which is always written.
        /// </summary>
        public static EscPos WriteUserStore(EscPos escPos, OrderPreparationSalesOrder ops)
        {
            if (ops.OrderPreparationSalesOrderHolder != null && ops.OrderPreparationSalesOrderHolder.UserStore != null)
            {
                escPos.Normal().Center().WriteLine(ops.OrderPreparationSalesOrderHolder.UserStore.Info.DisplayName);
                if (!string.IsNullOrEmpty(ops.OrderPreparationSalesOrderHolder.UserStore.Info.AddressLine1))
                {
                    escPos.Normal().Center().WriteLine(ops.OrderPreparationSalesOrderHolder.UserStore.Info.AddressLine1);
                }
                if (!string.IsNullOrEmpty(ops.OrderPreparationSalesOrderHolder.UserStore.Info.AddressLine2))
                {
                    escPos.Normal().Center().WriteLine(ops.OrderPreparationSalesOrderHolder.UserStore.Info.AddressLine2);
                }
                // The postal code and city are joined with one space even when either is empty, so
                // two empty values print a line holding a single space.
                string address3 = ops.OrderPreparationSalesOrderHolder.UserStore.Info.PostalCode + " " + ops.OrderPreparationSalesOrderHolder.UserStore.Info.City;
                escPos.Normal().Center().WriteLine(address3);
                escPos.CrLf();
            }
            return escPos;
        }

        /// <summary>
        /// Writes the order header for preparation tickets: the name and guest line, then an
        /// underscore rule with the client login when PrintSalesOrderInformation is on and the
        /// login is not empty, then the customer comment when PrintCustomerComment is on. The
        /// closing underscore rule is left out when IsProductCategoryVisible is set.
        /// </summary>
        public static EscPos WritePreparationHeader(EscPos escPos, OrderPreparationSalesOrder ops)
        {
            if (!ops.IsPreparingOrder)
            {
                PrintPreparation_Name_Guest(escPos, ops);

                if (ops.Options.PrintSalesOrderInformation && !string.IsNullOrEmpty(ops.SalesOrder.CustomerLoginInformation))
                {
                    escPos.Normal().Left();
                    escPos.LineWithUnderscore();
                    if (ops.SalesOrder.CustomerLoginInformation != null)
                    {
                        // WriteMultiLine lets a long "CLIENT:" text wrap over several left-aligned
                        // lines instead of one padded line.
                        escPos.Left().NormalPlus().WriteMultiLine("CLIENT:" + ops.SalesOrder.CustomerLoginInformation, ETextAlignment.Left, 0, 0);
                    }
                }
                if (ops.Options.PrintCustomerComment && !string.IsNullOrEmpty(ops.SalesOrder.CustomerComment))
                {
                    escPos.Normal().WriteLine("COMMENTAIRE:");
                    escPos.Normal().WriteLine(ops.SalesOrder.CustomerComment);
                }

                escPos.Normal().Left();
                if (!ops.Options.IsProductCategoryVisible)
                {
                    escPos.LineWithUnderscore();
                }

            }
            return escPos;
        }
      
        /// <summary>
        /// Same header as WritePreparationHeader, except that the first line comes from
        /// PrintCustomerOrder_Name_Guest, which labels every order that is not "SP" as "CMD" rather
        /// than with its sales type name.
        /// </summary>
        public static EscPos WriteCustomerOrderHeader(EscPos escPos, OrderPreparationSalesOrder ops)
        {
            if (!ops.IsPreparingOrder)
            {
                PrintCustomerOrder_Name_Guest(escPos, ops);

                if (ops.Options.PrintSalesOrderInformation && !string.IsNullOrEmpty(ops.SalesOrder.CustomerLoginInformation))
                {
                    escPos.Normal().Left();
                    escPos.LineWithUnderscore();
                    escPos.Left().NormalPlus().WriteMultiLine("CLIENT:" + ops.SalesOrder.CustomerLoginInformation, ETextAlignment.Left, 0, 0);
                }
                if (ops.Options.PrintCustomerComment && !string.IsNullOrEmpty(ops.SalesOrder.CustomerComment))
                {
                    escPos.Normal().WriteLine("COMMENTAIRE:");
                    escPos.Normal().WriteLine(ops.SalesOrder.CustomerComment);
                }
                escPos.Normal().Left();
                if (!ops.Options.IsProductCategoryVisible)
                {
                    escPos.LineWithUnderscore();
                }
            }
            return escPos;
        }

        /// <summary>
        /// Builds one NormalPlus line holding "&lt;type&gt; : &lt;order name&gt;" on the left and
        /// the guest count on the right. Sales type code "SP" is labelled "TABLE"; any other code
        /// uses the order's SalesTypeName.
        /// </summary>
        public static EscPos PrintPreparation_Name_Guest(EscPos escPos, OrderPreparationSalesOrder ops)
        {
            // first line note the guest
            string typeString = null;
            if (ops.SalesOrder.SalesTypeCode == "SP")
            {
                typeString = "TABLE";
            }
            else
            {
                typeString = ops.SalesOrder.SalesTypeName;
            }
            string nameString = typeString + " : " + ops.SalesOrder.Name;
            string guestString = string.Empty;
            // A null or zero GuestCount leaves guestString empty, so the right-hand 7 columns
            // print as blanks.
            if (ops.SalesOrder.GuestCount != null && !(ops.SalesOrder.GuestCount == 0))
            {
                guestString = "CV : " + ops.SalesOrder.GuestCount.Value;
            }
            // The font is set before CharCountPerLine is read on the next line, so the split is
            // measured in NormalPlus columns: with 24 columns the name gets 17 and "CV : 4" is
            // right-aligned in the last 7.
            escPos.Left().NormalPlus();
            escPos.WritePadRight(escPos.CharCountPerLine - 7, nameString);
            escPos.WritePadLeft(7, guestString).CrLf();
            return escPos;
        }
        
        public static EscPos PrintCustomerOrder_Name_Guest(EscPos escPos, OrderPreparationSalesOrder ops)
        {
            // first line note the guest
            string typeString = null;
            if (ops.SalesOrder.SalesTypeCode == "SP")
            {
                typeString = "TABLE";
            }
            else
            {
                typeString = "CMD";
            }
            string nameString = typeString + " : " + ops.SalesOrder.Name;
            string guestString = string.Empty;
            if (ops.SalesOrder.GuestCount != null && !(ops.SalesOrder.GuestCount == 0))
            {
                guestString = "CV : " + ops.SalesOrder.GuestCount.Value;
            }

            escPos.Left().NormalPlus();
            escPos.WritePadRight(escPos.CharCountPerLine - 7, nameString);
            escPos.WritePadLeft(7, guestString).CrLf();
            return escPos;
        }

        /// <summary>
        /// Closes the ticket: an underscore rule, one NormalMinus info row with the user login, the
        /// current time and the options' Name, an optional Code 93 barcode of the order name, an
        /// optional footer text, two line feeds and a partial cut.
        /// </summary>
        public static EscPos WritePreparationFooter(EscPos escPos, OrderPreparationSalesOrder ops)
        {
            escPos.Normal();
            escPos.Left();
            escPos.LineWithUnderscore();
            escPos.NormalMinus();
            // The width is tested after NormalMinus is applied, so 52 is the NormalMinus column
            // count; that layout gives 18 columns to "PAR : login", 22 to the full date and time
            // and 16 to the options' Name.
            if (escPos.CharCountPerLine == 52)
            {
                if (ops.SalesOrder != null)
                {
                    escPos.WritePadRight(18, "PAR : {0}", ops.SalesOrder.ActualUserLogin);
                }
                else
                {
                    escPos.WritePadRight(18, " ");
                }

                escPos.WritePadLeft(22, EscPos.ReplaceSpecialChars("Le {0:dd/MM/yyyy HH:mm}", DateTime.Now));
                escPos.WritePadLeft(16, ops.Options.Name).CrLf();
            }
            else
            {
                // On any other width the row is 8 columns of login, 11 of "dd/MM HH:mm" and the
                // rest for the name, so 42 columns give 8 + 11 + 23 and the row fills the line
                // exactly.
                if (ops.SalesOrder != null)
                {
                    escPos.WritePadRight(8, "{0}", ops.SalesOrder.ActualUserLogin);
                }
                else
                {
                    escPos.WritePadRight(8, " ");
                }

                escPos.WritePadLeft(11, EscPos.ReplaceSpecialChars("{0:dd/MM HH:mm}", DateTime.Now));
                escPos.WritePadLeft(escPos.CharCountPerLine - 19, ops.Options.Name).CrLf();
            }

            escPos.Normal();
            if (ops.Options.PrintNameBarCode)
            {
                escPos.CrLf();
                // The barcode is followed by the same order name as text, centred, so it can still
                // be read by eye.
                escPos.Center().WriteCode93Barcode(ops.SalesOrder.Name);
                escPos.Center().Write(ops.SalesOrder.Name).CrLf();
                escPos.Left().Normal();
            }
            if (!string.IsNullOrEmpty(ops.Options.PrintPreparation_Footer))
            {
                escPos.Center().WriteLine(ops.Options.PrintPreparation_Footer).Left();
            }
            // Two line feeds come before the partial cut; anything written to this builder after
            // this call lands after the cut.
            escPos.CrLf();
            escPos.CrLf();
            escPos.PartialCut();
            return escPos;
        }

        /// <summary>
        /// Writes one order detail with its sub-details down to three nested levels. The root line
        /// shows the quantity and preparation name; adjectives are wrapped and prefixed "# ", items
        /// show their display name, and separators draw a dash rule. Sub-details are indented by
        /// printMargin at the first level, printMargin + 2 at the second and printMargin + 4 at the
        /// third. Strike-through, reverse video and italics are switched on at the start under the
        /// conditions below and switched back at the end under the same tests, so the pairs match.
        /// </summary>
        public static EscPos WritePreparationSalesOrderDetail(EscPos escPos, SalesOrderDetail sod, bool isSyncItem, bool isFirstSyncItem, OrderPreparationSalesOrder ops)
        {
            // On souligne pour annulation
            if (sod.IsCancelled && sod.SendStatus < SalesOrderDetailSendStatus.CancelPrintingOrderPrinted)
            {
                // SendStatus is compared by enum order, so strike-through applies to a cancelled
                // detail only while its status is below CancelPrintingOrderPrinted; the same test
                // is repeated at the end to turn it off.
                escPos.StrikeOn();
            }

            // A negative quantity whose status is below NormalDetailPrintingOrderPrinted is
            // printed in the opposite reverse mode to the text around it. With
            // Behaviour_ReverseBlock, reverse is turned off here after a line feed and turned back
            // on at the end; without it, reverse is turned on here and off at the end.
            if (sod.Qty < 0 && sod.SendStatus < SalesOrderDetailSendStatus.NormalDetailPrintingOrderPrinted)
            {
                if (ops.Options.Behaviour_ReverseBlock)
                {
                    escPos.WhiteBlackReverseOff().CrLf();
                }
                else
                {
                    escPos.WhiteBlackReverseOn();
                }
            }

            // printMargin is the indent, in columns, of the first sub-detail level. It is 8 by
            // default and 5 when sub-details use an enlarged font with fewer columns. As a method
            // local, a value set inside the loops carries over to later sub-details in the same
            // call.
            int printMargin;
            // Sync items are printed in italics, with a "SYNCHRO" banner before the first sync
            // item when Behaviour_PrintSyncDetails is on. They get either the full tree or a
            // single compact starred line.
            if (isSyncItem)
            {
                // Synchro style
                printMargin = 8;
                // With PrintPreparation_IsSyncItemFontSizeEqualRoot, sync items take the same font
                // option as normal detail lines, and the enlarged fonts use the narrower margin of
                // 5; otherwise they are always Normal with a margin of 8.
                if (ops.Options.PrintPreparation_IsSyncItemFontSizeEqualRoot)
                {
                    if (ops.Options.IsNormalPlus_PrintPreparation_FontSize)
                    {
                        // On le grise le texte de la synchro
                        escPos.NormalPlus();
                        escPos.Left().ItalicOn();
                        // On reduit la marge des sous details
                        printMargin = 5;
                        if (isFirstSyncItem && ops.Options.Behaviour_PrintSyncDetails)
                        {
                            escPos.CrLf();
                            // Each font has its own banner length, and WritePadRight pads it to
                            // the full CharCountPerLine of that font.
                            escPos.WritePadRight(escPos.CharCountPerLine, "****************** SYNCHRO *").CrLf();
                        }
                    }
                    else if (ops.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                    {
                        // On le grise le texte de la synchro
                        escPos.DoubleWidthHeigth();
                        escPos.Left().ItalicOn();
                        // On reduit la marge des sous details
                        printMargin = 5;
                        if (isFirstSyncItem && ops.Options.Behaviour_PrintSyncDetails)
                        {
                            escPos.CrLf();
                            escPos.WritePadRight(escPos.CharCountPerLine, "*********** SYNCHRO *").CrLf();
                        }
                    }
                    else
                    {
                        // On le grise le texte de la synchro
                        escPos.Normal();
                        escPos.Left().ItalicOn();
                        if (isFirstSyncItem && ops.Options.Behaviour_PrintSyncDetails)
                        {
                            escPos.CrLf();
                            escPos.WritePadRight(escPos.CharCountPerLine, "******************************** SYNCHRO *").CrLf();
                        }
                    }
                }
                else
                {
                    // On le grise le texte de la synchro
                    escPos.Left().Normal().ItalicOn();
                    if (isFirstSyncItem && ops.Options.Behaviour_PrintSyncDetails)
                    {
                        escPos.CrLf();
                        escPos.WritePadRight(escPos.CharCountPerLine, "******************************** SYNCHRO *").CrLf();
                    }
                }
                if (ops.Options.Behaviour_PrintSyncDetails)
                {
                    escPos.Left();
                    // Quantities use "0.###" (2 prints "2", 1.5 prints "1.5"), and kilogram units
                    // use "0.000" (1.5 prints "1.500"). The quantity is padded into 3 columns,
                    // then one space, then the name in the remaining CharCountPerLine - 4, which
                    // fills the whole line.
                    string qtyFormat = "0.###";
                    if (sod.UnitCode == UnitCode.Kg.Code)
                    {
                        qtyFormat = "0.000";
                    }
                    escPos.WritePadLeft(3, sod.Qty.ToString(qtyFormat));
                    escPos.Write(" ");
                    escPos.WritePadRight(escPos.CharCountPerLine - 4, GetSalesOrderDetailPreparationName(sod, ops));
                    escPos.CrLf();
                    // Details is a mixed list that is dispatched by runtime type: adjectives,
                    // separators, detail-adjectives and items. Entries of any other type are
                    // skipped without output.
                    foreach (object detail in sod.Details)
                    {
                        // The width is captured again for each detail because the third-level
                        // branch below can switch the font, and so the column count, partway
                        // through.
                        int maxCharCountPerLine = escPos.CharCountPerLine;
                        if (detail is SalesOrderDetailAdjective)
                        {
                            // Text fills the columns after the margin, and it is wrapped 2 columns
                            // narrower to leave room for the "# " prefix. With 42 columns and a
                            // margin of 8 that gives 34 text columns, each chunk up to 32
                            // characters, each line printed after 8 spaces.
                            int textCharCountPerLine = maxCharCountPerLine - printMargin;
                            IList<string> subStrings = StringServices.SplitTextInLines((detail as SalesOrderDetailAdjective).Name, textCharCountPerLine - 2, 0, 0);
                            foreach (string s in subStrings)
                            {
                                escPos.WritePadRight(printMargin, " ");
                                escPos.WritePadRight(textCharCountPerLine, "# " + s).CrLf();
                            }
                        }
                        else if (detail is SalesOrderSeparator)
                        {
                            // The rule has width - margin dashes and is right-aligned over the
                            // full width, so it starts at the margin: 42 columns and a margin of 8
                            // give 8 spaces then 34 dashes.
                            escPos.WritePadLeft(maxCharCountPerLine, new string('-', maxCharCountPerLine - printMargin)).CrLf();
                        }
                        else if (detail is SalesOrderDetailSalesOrderDetailAdjective)
                        {
                            int textCharCountPerLine = maxCharCountPerLine - printMargin;
                            IList<string> subStrings = StringServices.SplitTextInLines((detail as SalesOrderDetailSalesOrderDetailAdjective).Name, textCharCountPerLine - 2, 0, 0);
                            foreach (string s in subStrings)
                            {
                                escPos.WritePadRight(printMargin, " ");
                                escPos.WritePadRight(textCharCountPerLine, "# " + s).CrLf();
                            }
                        }
                        else if (detail is SalesOrderDetailItem)
                        {
                            // An item writes its own name at the margin, then walks its own
                            // Details at margin + 2, and items found there walk theirs at margin +
                            // 4.
                            escPos.WritePadRight(printMargin, " ");
                            escPos.WritePadRight(maxCharCountPerLine - printMargin, GetDetailPreparationName(detail as SalesOrderDetailItem, ops)).CrLf();
                            foreach (object detailDetail in (detail as SalesOrderDetailItem).Details)
                            {
                                if (detailDetail is SalesOrderDetailAdjective)
                                {
                                    int textCharCountPerLine = maxCharCountPerLine - (printMargin + 2);
                                    IList<string> subStrings = StringServices.SplitTextInLines((detailDetail as SalesOrderDetailAdjective).Name, textCharCountPerLine - 2, 0, 0);
                                    foreach (string s in subStrings)
                                    {
                                        escPos.WritePadRight(printMargin + 2, " ");
                                        escPos.WritePadRight(textCharCountPerLine, "# " + s).CrLf();
                                    }
                                }
                                else if (detailDetail is SalesOrderDetailItem)
                                {
                                    escPos.WritePadRight(printMargin + 2, " ");
                                    escPos.WritePadRight(maxCharCountPerLine - (printMargin + 2), GetDetailPreparationName(detailDetail as SalesOrderDetailItem, ops)).CrLf();
                                    foreach (object detailDetailDetail in (detailDetail as SalesOrderDetailItem).Details)
                                    {
                                        // At the third level the font is chosen again for each
                                        // entry: the root font option when
                                        // PrintPreparation_IsDetailFontSizeEqualRoot is set,
                                        // otherwise Normal. The margin and width are updated to
                                        // match, and the new printMargin stays in effect for the
                                        // later siblings and details in this call.
                                        if (ops.Options.PrintPreparation_IsDetailFontSizeEqualRoot)
                                        {
                                            if (ops.Options.IsNormalPlus_PrintPreparation_FontSize)
                                            {
                                                escPos.NormalPlus();
                                                printMargin = 5;
                                                maxCharCountPerLine = escPos.CharCountPerLine;
                                            }
                                            else if (ops.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                                            {
                                                escPos.DoubleWidthHeigth();
                                                printMargin = 5;
                                                maxCharCountPerLine = escPos.CharCountPerLine;
                                            }
                                            else
                                            {
                                                escPos.Normal();
                                                maxCharCountPerLine = escPos.CharCountPerLine;
                                            }
                                        }
                                        else
                                        {
                                            escPos.Normal();
                                            maxCharCountPerLine = escPos.CharCountPerLine;
                                        }

                                        if (detailDetailDetail is SalesOrderDetailAdjective)
                                        {
                                            int textCharCountPerLine = maxCharCountPerLine - (printMargin + 4);
                                            IList<string> subStrings = StringServices.SplitTextInLines((detailDetailDetail as SalesOrderDetailAdjective).Name, textCharCountPerLine - 2, 0, 0);
                                            foreach (string s in subStrings)
                                            {
                                                escPos.WritePadRight(printMargin + 4, " ");
                                                escPos.WritePadRight(textCharCountPerLine, "# " + s).CrLf();
                                            }
                                        }
                                        else if (detailDetailDetail is SalesOrderDetailItem)
                                        {
                                            escPos.WritePadRight(printMargin + 4, " ");
                                            escPos.WritePadRight(maxCharCountPerLine - (printMargin + 4), GetDetailPreparationName(detailDetailDetail as SalesOrderDetailItem, ops)).CrLf();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The compact form is right-aligned over the full width, and the quantity uses
                    // its default ToString rather than the unit format. Lines wider than 40
                    // columns get spaces inside the stars: quantity 2 of "X" prints "* 2 X *" on
                    // wide paper and "*2 X*" on narrow paper.
                    if (escPos.CharCountPerLine > 40)
                    {
                        escPos.WritePadLeft(escPos.CharCountPerLine, "* {0} {1} *", sod.Qty, sod.Name).CrLf();
                    }
                    else
                    {
                        escPos.WritePadLeft(escPos.CharCountPerLine, "*{0} {1}*", sod.Qty, sod.Name).CrLf();
                    }
                }
                // Italics end here for every sync path, before the shared Normal reset after this
                // branch.
                escPos.ItalicOff();
            }
            else
            {
                // Normal style
                if (ops.Options.IsNormalPlus_PrintPreparation_FontSize)
                {
                    // Normal detail lines start in the root font chosen in the options
                    // (NormalPlus, double width and height, or Normal), each with a margin of 8.
                    escPos.NormalPlus();
                    printMargin = 8;

                }
                else if (ops.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                {
                    escPos.DoubleWidthHeigth();
                    printMargin = 8;
                }
                else
                {
                    escPos.Normal();
                    printMargin = 8;
                }

                escPos.Left();
                string qtyFormat = "0.###";
                if (sod.UnitCode == UnitCode.Kg.Code)
                {
                    qtyFormat = "0.000";
                }
                escPos.WritePadLeft(3, sod.Qty.ToString(qtyFormat));
                escPos.Write(" ");
                // The name is measured with the root font's CharCountPerLine, because the
                // sub-detail font is only applied inside the loop that follows.
                escPos.WritePadRight(escPos.CharCountPerLine - 4, GetSalesOrderDetailPreparationName(sod, ops));
                escPos.CrLf();
                foreach (object detail in sod.Details)
                {
                    int maxCharCountPerLine = escPos.CharCountPerLine;

                    // Before each sub-detail is measured, the font switches to the sub-detail
                    // font: the root option when PrintPreparation_IsDetailFontSizeEqualRoot is
                    // set, with a margin of 5 for the enlarged fonts and 8 for Normal, otherwise
                    // Normal with 8. Reading CharCountPerLine after the switch makes the widths
                    // match the font that prints the text.
                    if (ops.Options.PrintPreparation_IsDetailFontSizeEqualRoot)
                    {
                        if (ops.Options.IsNormalPlus_PrintPreparation_FontSize)
                        {
                            escPos.NormalPlus();
                            printMargin = 5;
                            maxCharCountPerLine = escPos.CharCountPerLine;
                        }
                        else if (ops.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                        {
                            escPos.DoubleWidthHeigth();
                            printMargin = 5;
                            maxCharCountPerLine = escPos.CharCountPerLine;
                        }
                        else
                        {
                            escPos.Normal();
                            printMargin = 8;
                            maxCharCountPerLine = escPos.CharCountPerLine;
                        }
                    }
                    else
                    {
                        escPos.Normal();
                        printMargin = 8;
                        maxCharCountPerLine = escPos.CharCountPerLine;
                    }

                    if (detail is SalesOrderDetailAdjective)
                    {
                        int textCharCountPerLine = maxCharCountPerLine - printMargin;
                        // textCharCountPerLine is fixed here, before the chunk loop. The block
                        // inside the loop repeats the same option tests, so it selects the same
                        // font, margin and width on every pass.
                        IList<string> subStrings = StringServices.SplitTextInLines((detail as SalesOrderDetailAdjective).Name, textCharCountPerLine - 2, 0, 0);
                        foreach (string s in subStrings)
                        {
                            if (ops.Options.PrintPreparation_IsDetailFontSizeEqualRoot)
                            {
                                if (ops.Options.IsNormalPlus_PrintPreparation_FontSize)
                                {
                                    escPos.NormalPlus();
                                    printMargin = 5;
                                    maxCharCountPerLine = escPos.CharCountPerLine;
                                }
                                else if (ops.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                                {
                                    escPos.DoubleWidthHeigth();
                                    printMargin = 5;
                                    maxCharCountPerLine = escPos.CharCountPerLine;
                                }
                                else
                                {
                                    escPos.Normal();
                                    printMargin = 8;
                                    maxCharCountPerLine = escPos.CharCountPerLine;
                                }
                            }
                            else
                            {
                                escPos.Normal();
                                printMargin = 8;
                                maxCharCountPerLine = escPos.CharCountPerLine;
                            }
                            escPos.WritePadRight(printMargin, " ");
                            escPos.WritePadRight(textCharCountPerLine, "# " + s).CrLf();
                        }
                    }
                    else if (detail is SalesOrderSeparator)
                    {
                        // Same dash rule as in the sync branch, starting at the margin and
                        // measured in the sub-detail font.
                        escPos.WritePadLeft(maxCharCountPerLine, new string('-', maxCharCountPerLine - printMargin)).CrLf();
                    }
                    else if (detail is SalesOrderDetailSalesOrderDetailAdjective)
                    {
                        int textCharCountPerLine = maxCharCountPerLine - printMargin;
                        IList<string> subStrings = StringServices.SplitTextInLines((detail as SalesOrderDetailSalesOrderDetailAdjective).Name, textCharCountPerLine - 2, 0, 0);
                        foreach (string s in subStrings)
                        {
                            if (ops.Options.PrintPreparation_IsDetailFontSizeEqualRoot)
                            {
                                if (ops.Options.IsNormalPlus_PrintPreparation_FontSize)
                                {
                                    escPos.NormalPlus();
                                    printMargin = 5;
                                    maxCharCountPerLine = escPos.CharCountPerLine;
                                }
                                else if (ops.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                                {
                                    escPos.DoubleWidthHeigth();
                                    printMargin = 5;
                                    maxCharCountPerLine = escPos.CharCountPerLine;
                                }
                                else
                                {
                                    escPos.Normal();
                                    printMargin = 8;
                                    maxCharCountPerLine = escPos.CharCountPerLine;
                                }
                            }
                            else
                            {
                                escPos.Normal();
                                printMargin = 8;
                                maxCharCountPerLine = escPos.CharCountPerLine;
                            }
                            escPos.WritePadRight(printMargin, " ");
                            escPos.WritePadRight(textCharCountPerLine, "# " + s).CrLf();
                        }
                    }
                    else if (detail is SalesOrderDetailItem)
                    {
                        escPos.WritePadRight(printMargin, " ");
                        // The item's name takes every column after the margin, and its own Details
                        // are walked at the next indent.
                        escPos.WritePadRight(maxCharCountPerLine - printMargin, GetDetailPreparationName(detail as SalesOrderDetailItem, ops)).CrLf();
                        foreach (object detailDetail in (detail as SalesOrderDetailItem).Details)
                        {
                            if (ops.Options.PrintPreparation_IsDetailFontSizeEqualRoot)
                            {
                                if (ops.Options.IsNormalPlus_PrintPreparation_FontSize)
                                {
                                    escPos.NormalPlus();
                                    printMargin = 5;
                                    maxCharCountPerLine = escPos.CharCountPerLine;
                                }
                                else if (ops.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                                {
                                    escPos.DoubleWidthHeigth();
                                    printMargin = 5;
                                    maxCharCountPerLine = escPos.CharCountPerLine;
                                }
                                else
                                {
                                    escPos.Normal();
                                    printMargin = 8;
                                    maxCharCountPerLine = escPos.CharCountPerLine;
                                }
                            }
                            else
                            {
                                escPos.Normal();
                                printMargin = 8;
                                maxCharCountPerLine = escPos.CharCountPerLine;
                            }

                            if (detailDetail is SalesOrderDetailAdjective)
                            {
                                // At the second level the text area shrinks by 2 more columns;
                                // with 42 columns and a margin of 8 that leaves 32, and chunks are
                                // wrapped at 30.
                                int textCharCountPerLine = maxCharCountPerLine - (printMargin + 2);
                                IList<string> subStrings = StringServices.SplitTextInLines((detailDetail as SalesOrderDetailAdjective).Name, textCharCountPerLine - 2, 0, 0);
                                foreach (string s in subStrings)
                                {
                                    if (ops.Options.PrintPreparation_IsDetailFontSizeEqualRoot)
                                    {
                                        if (ops.Options.IsNormalPlus_PrintPreparation_FontSize)
                                        {
                                            escPos.NormalPlus();
                                            printMargin = 5;
                                            maxCharCountPerLine = escPos.CharCountPerLine;
                                        }
                                        else if (ops.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                                        {
                                            escPos.DoubleWidthHeigth();
                                            printMargin = 5;
                                            maxCharCountPerLine = escPos.CharCountPerLine;
                                        }
                                        else
                                        {
                                            escPos.Normal();
                                            printMargin = 8;
                                            maxCharCountPerLine = escPos.CharCountPerLine;
                                        }
                                    }
                                    else
                                    {
                                        escPos.Normal();
                                        printMargin = 8;
                                        maxCharCountPerLine = escPos.CharCountPerLine;
                                    }
                                    escPos.WritePadRight(printMargin + 2, " ");
                                    escPos.WritePadRight(textCharCountPerLine, "# " + s).CrLf();
                                }
                            }
                            else if (detailDetail is SalesOrderDetailItem)
                            {
                                escPos.WritePadRight(printMargin + 2, " ");
                                escPos.WritePadRight(maxCharCountPerLine - (printMargin + 2), GetDetailPreparationName(detailDetail as SalesOrderDetailItem, ops)).CrLf();
                                foreach (object detailDetailDetail in (detailDetail as SalesOrderDetailItem).Details)
                                {
                                    if (ops.Options.PrintPreparation_IsDetailFontSizeEqualRoot)
                                    {
                                        if (ops.Options.IsNormalPlus_PrintPreparation_FontSize)
                                        {
                                            escPos.NormalPlus();
                                            printMargin = 5;
                                            maxCharCountPerLine = escPos.CharCountPerLine;
                                        }
                                        else if (ops.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                                        {
                                            escPos.DoubleWidthHeigth();
                                            printMargin = 5;
                                            maxCharCountPerLine = escPos.CharCountPerLine;
                                        }
                                        else
                                        {
                                            escPos.Normal();
                                            printMargin = 8;
                                            maxCharCountPerLine = escPos.CharCountPerLine;
                                        }
                                    }
                                    else
                                    {
                                        escPos.Normal();
                                        printMargin = 8;
                                        maxCharCountPerLine = escPos.CharCountPerLine;
                                    }

                                    if (detailDetailDetail is SalesOrderDetailAdjective)
                                    {
                                        // At the third level the text area is width - (margin +
                                        // 4); 42 columns and a margin of 8 leave 30, wrapped at 28
                                        // for the "# " prefix.
                                        int textCharCountPerLine = maxCharCountPerLine - (printMargin + 4);
                                        IList<string> subStrings = StringServices.SplitTextInLines((detailDetailDetail as SalesOrderDetailAdjective).Name, textCharCountPerLine - 2, 0, 0);
                                        foreach (string s in subStrings)
                                        {
                                            if (ops.Options.PrintPreparation_IsDetailFontSizeEqualRoot)
                                            {
                                                if (ops.Options.IsNormalPlus_PrintPreparation_FontSize)
                                                {
                                                    escPos.NormalPlus();
                                                    printMargin = 5;
                                                    maxCharCountPerLine = escPos.CharCountPerLine;
                                                }
                                                else if (ops.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                                                {
                                                    escPos.DoubleWidthHeigth();
                                                    printMargin = 5;
                                                    maxCharCountPerLine = escPos.CharCountPerLine;
                                                }
                                                else
                                                {
                                                    escPos.Normal();
                                                    printMargin = 8;
                                                    maxCharCountPerLine = escPos.CharCountPerLine;
                                                }
                                            }
                                            else
                                            {
                                                escPos.Normal();
                                                printMargin = 8;
                                                maxCharCountPerLine = escPos.CharCountPerLine;
                                            }
                                            escPos.WritePadRight(printMargin + 4, " ");
                                            escPos.WritePadRight(textCharCountPerLine, "# " + s).CrLf();
                                        }
                                    }
                                    else if (detailDetailDetail is SalesOrderDetailItem)
                                    {
                                        escPos.WritePadRight(printMargin + 4, " ");
                                        escPos.WritePadRight(maxCharCountPerLine - (printMargin + 4), GetDetailPreparationName(detailDetailDetail as SalesOrderDetailItem, ops)).CrLf();
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Normal is restored before the reverse and strike modes are undone, so the next
            // detail starts from the same base font whichever branch ran.
            escPos.Normal();
            // On rétabli le Black/White
            if (sod.Qty < 0 && sod.SendStatus < SalesOrderDetailSendStatus.NormalDetailPrintingOrderPrinted)
            {
                if (ops.Options.Behaviour_ReverseBlock)
                {
                    escPos.WhiteBlackReverseOn();
                }
                else
                {
                    escPos.WhiteBlackReverseOff();
                }
            }
            // on retire le souligne (Rq: il doit être ce faire sur la fin car le texte ne peut pas etre sur 2 lignes)
            if (sod.IsCancelled && sod.SendStatus < SalesOrderDetailSendStatus.CancelPrintingOrderPrinted)
            {
                escPos.StrikeOff();
            }

            return escPos;
        }

        /// <summary>
        /// Returns the text for a root detail line. It starts from PreparationName. When
        /// PrintInternalCode and PrintName are both set it gives "name:code", for example
        /// "Burger:B12". With PrintInternalCode alone it gives the code, falling back to the name
        /// when the code is null or whitespace. PrintName has no effect unless PrintInternalCode is
        /// set.
        /// </summary>
        public static string GetSalesOrderDetailPreparationName(SalesOrderDetail salesOrderDetail, OrderPreparationSalesOrder ops)
        {
            string nameString = salesOrderDetail.PreparationName;

            if (ops.Options.PrintInternalCode)
            {
                if (ops.Options.PrintName)
                {
                    nameString = string.Format("{0}:{1}", nameString, salesOrderDetail.InternalCode);
                }
                else
                {
                    nameString = string.IsNullOrWhiteSpace(salesOrderDetail.InternalCode) ? nameString : salesOrderDetail.InternalCode;
                }
            }

            return nameString;
        }

        /// <summary>
        /// Returns the text for a nested item, based on DisplayPreparationName and joined with "-"
        /// ("Sauce-S1") when both flags are set. With PrintInternalCode alone, only a null code
        /// falls back to the name, so an empty code yields an empty name.
        /// </summary>
        public static string GetDetailPreparationName(SalesOrderDetailItem salesOrderDetailItem, OrderPreparationSalesOrder ops)
        {
            string nameString = salesOrderDetailItem.DisplayPreparationName;

            if (ops.Options.PrintInternalCode)
            {
                if (ops.Options.PrintName)
                {
                    nameString = string.Format("{0}-{1}", nameString, salesOrderDetailItem.InternalCode);
                }
                else
                {
                    nameString = string.Format("{0}", salesOrderDetailItem.InternalCode ?? nameString);
                }
            }

            return nameString;
        }

        /// <summary>
        /// Writes the heading for one preparation level. For orders being prepared it prints
        /// "PRODUCTION", the planned date when there is one, and an underlined row with the
        /// preparing time and the article count. Otherwise it prints the level's display name,
        /// centred and underlined, followed by a blank line.
        /// </summary>
        public static void WriteLevelName(EscPos escPos, OrderPreparationSalesOrderLevel level)
        {
            if (level.OrderPreparationSalesOrder.IsPreparingOrder)
            {
                escPos.NormalPlus().Center("PRODUCTION").CrLf();
                if (level.SalesOrder.PlanificationDate.HasValue)
                {
                    escPos.NormalPlus().Center($"{level.SalesOrder.PlanificationDate:ddd dd MMMM yyyy}").CrLf().CrLf();
                }

                escPos.NormalPlus().Left().Underline2().WritePadRight(12, $"{level.PreparingDate:HH:mm:ss}");
                // The time takes the first 12 columns and "N ART" is right-aligned in the rest, so
                // 24 columns give 12 and 12, for example "5 ART" ending at the right edge.
                escPos.Left().WritePadLeft(escPos.CharCountPerLine - 12, $"{level.PreparationCount} ART");
                escPos.NormalPlus().UnderlineOff().CrLf().CrLf().Normal();
            }
            else
            {
                if (level.Level == 0)
                {
                    escPos.Center().NormalPlus().Underline2().Write("{0}", SalesOrderDetailLevel.GetLevelDisplayName(0, true)).UnderlineOff().CrLf().CrLf().Normal();
                }
                else
                {
                    escPos.Center().NormalPlus().Underline2().Write("{0}", SalesOrderDetailLevel.GetLevelDisplayName(level.Level, true)).UnderlineOff().CrLf().CrLf().Normal();
                }
            }
        }

        /// <summary>
        /// For orders being prepared it prints "PRODUCTION" and, when there is one, the long
        /// planned date. Otherwise it prints the planned date and then the time as "14H30".
        /// </summary>
        public static void WritePlanificationDate(EscPos escPos, OrderPreparationSalesOrder ops)
        {
            if (ops.IsPreparingOrder)
            {
                escPos.NormalPlus().Center("PRODUCTION").CrLf();
                if (ops.SalesOrder.PlanificationDate.HasValue)
                {
                    escPos.NormalPlus().Center($"{ops.SalesOrder.PlanificationDate:ddd dd MMMM yyyy}").CrLf().CrLf().Normal();
                }
            }
            else
            {
                if (ops.SalesOrder.PlanificationDate.HasValue)
                {
                    escPos.NormalPlus().Center($"{ops.SalesOrder.PlanificationDate:ddd dd MMMM yyyy}").CrLf();
                }
                // Formatting a null nullable DateTime gives an empty string, so an order without a
                // planification date prints only "H" on this line.
                escPos.NormalPlus().Center().Write($"{ops.SalesOrder.PlanificationDate:HH}H{ops.SalesOrder.PlanificationDate:mm}");
                escPos.CrLf().CrLf().Normal();
            }
        }

        /// <summary>
        /// Prints "PAYEE" or "NON PAYEE" from SalesOrder.IsPaid in NormalPlus, then returns to
        /// Normal; orders being prepared print nothing.
        /// </summary>
        public static void WriteCashInStatus(EscPos escPos, OrderPreparationSalesOrder ops)
        {
            if (!ops.IsPreparingOrder)
            {
                if (ops.SalesOrder.IsPaid) escPos.NormalPlus().Center("PAYEE").CrLf();
                else escPos.NormalPlus().Center("NON PAYEE").CrLf();
                escPos.Normal();
            }
        }
    }
}
