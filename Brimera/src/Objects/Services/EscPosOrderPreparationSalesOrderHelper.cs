/*
 * Builds a kitchen preparation ticket as ESC/POS output by chaining formatting and write calls on
 * one EscPos instance, and most writers return that same instance so calls can be chained. Font
 * size, alignment, italic, strike and reverse modes are printer state that carries over from call
 * to call, so each writer sets the modes it needs before writing. Column widths are read from
 * CharCountPerLine after the font is chosen, because the font changes how many characters fit on a
 * line. The footer feeds paper and issues a partial cut, so it closes a ticket.
 */
using Brimera.Objects;
using System;
namespace Brimera.Objects.Services;
public static class EscPosOrderPreparationSalesOrderHelper
{
    /// <summary>
    /// Frames a non-empty message between two star lines, with the text centred in the larger font.
    /// A null or empty message writes nothing and leaves the printer modes as they were.
    /// </summary>
    public static EscPos WriteAdditionnalMessage(EscPos escPos, string additionnalMessage)
    {
        if (!string.IsNullOrEmpty(additionnalMessage))
        {
            escPos.Normal().Left().LineWithStars();
            escPos.Center().NormalPlus().Write(additionnalMessage).CrLf();
            escPos.Normal().Left().LineWithStars().CrLf();
        }
        return escPos;
    }
    /// <summary>
    /// Prints nothing when ops.IsPreparingOrder is set. Otherwise it picks one of three titles: a
    /// large bold "POUR 12:30" when the planned date is today, the day and then the time on two
    /// lines for another day, or "COMMANDE" with the device name and the current time when no date
    /// is planned.
    /// </summary>
    public static EscPos WriteTitle(EscPos escPos, OrderPreparationSalesOrder ops)
    {
        if (!ops.IsPreparingOrder)
        {
            if (ops.SalesOrder.PlanificationDate is DateTime pdate)
            {
                // Only calendar dates are compared against local now, so an order planned for
                // 23:50 today still gets the short form.
                if (pdate.Date == DateTime.Now.Date)
                {
                    escPos.Center().DoubleWidthHeigth().BoldOn().Write("POUR {0}",
                    ops.SalesOrder.PlanificationDate.Value.ToString("HH:mm")).BoldOff().CrLf();
                }
                else
                {
                    // The day and month names come from the current culture's date format and go
                    // through the special-character replacement, unlike the all-digit time written
                    // below.
                    escPos.Center().NormalPlus().WriteWithReplaceSpecialChars("Pour {0}",
                    ops.SalesOrder.PlanificationDate.Value.ToString("ddd dd MMM yyyy")).Normal().CrLf();
                    escPos.NormalPlus().BoldOn().Write("{0}",
                    ops.SalesOrder.PlanificationDate.Value.ToString("HH:mm")).BoldOff().CrLf();
                }
            }
            else
            {
                escPos.Center().NormalPlus().BoldOn().Write("COMMANDE {0}",
                    ops.Options.Name).BoldOff().CrLf();
                escPos.Center().NormalPlus().BoldOn().Write("{0}",
                    DateTime.Now.ToString("HH:mm")).BoldOff().CrLf();
            }
        }
        return escPos;
    }
    /// <summary>
    /// Adds a centred DUPLICATA line only when isCopy is set.
    /// </summary>
    public static EscPos WriteDuplicataIndication(EscPos escPos, bool isCopy)
    {
        if (isCopy)
        {
            escPos.Center().NormalPlus().Write("DUPLICATA").CrLf();
        }
        return escPos;
    }
    /// <summary>
    /// Skipped entirely in production mode. It prints the name and guest line, then the customer
    /// line and the customer comment when their options are on, and closes with an underscore rule.
    /// </summary>
    public static EscPos WritePreparationHeader(EscPos escPos, OrderPreparationSalesOrder ops)
    {
        if (!ops.IsPreparingOrder)
        {
            PrintPreparation_Name_Guest(escPos, ops);
            // Both the option flag and a non-empty value are required, so an enabled option with
            // no login prints neither the rule nor the CLIENT line.
            if (ops.Options.PrintSalesOrderInformation && !string.IsNullOrEmpty(ops.SalesOrder.CustomerLoginInformation))
            {
                escPos.Normal().Left();
                escPos.LineWithUnderscore();
                if (ops.SalesOrder.CustomerLoginInformation != null)
                {
                    escPos.Left().NormalPlus().Write("CLIENT:{0}", ops.SalesOrder.CustomerLoginInformation).CrLf();
                }
            }
            // The comment goes under its own label in normal font, and this code does not wrap it.
            if (ops.Options.PrintCustomerComment && !string.IsNullOrEmpty(ops.SalesOrder.CustomerComment))
            {
                escPos.Normal().WriteLine("COMMENTAIRE:");
                escPos.Normal().WriteLine(ops.SalesOrder.CustomerComment);
            }
            // The closing rule is printed whether or not the optional blocks above were written,
            // which separates the header from the detail lines.
            escPos.Normal().Left();
            escPos.LineWithUnderscore();
        }
        return escPos;
    }
    // Imprime le nom et le nombre de couverts sur la même ligne.
    public static EscPos PrintPreparation_Name_Guest(EscPos escPos, OrderPreparationSalesOrder ops)
    {
        // a) définit le type de table
        String name;
        // Sales type code "SP" is labelled TABLE and every other type uses its own display name,
        // so the line reads, for example, "TABLE : 12".
        if (ops.SalesOrder.SalesTypeCode == "SP")
        {
            name = "TABLE";
        }
        else
        {
            name = ops.SalesOrder.SalesTypeName;
        }

        // b) définit la variable en string de l'intitulé
        string nameTable = name + " : " + ops.SalesOrder.Name;

        // c) définit la variable en string du nombre de personnes
        string guestNumber = String.Empty;
        // A null or zero guest count leaves the string empty, so only blank padding fills the
        // right column.
        if (ops.SalesOrder.GuestCount != null && ops.SalesOrder.GuestCount != 0)
        {
            guestNumber = "CV : " + ops.SalesOrder.GuestCount;
        }

        //Ecrit le résultat
        escPos.Left().NormalPlus();
        // The name takes every column except the last 7, and the guest count is right-aligned in
        // those 7. "CV : 12" is exactly 7 characters, so on a 48-column line the name gets 41
        // columns.
        escPos.WritePadRight(escPos.CharCountPerLine - 7, nameTable);
        escPos.WritePadLeft(7, guestNumber).CrLf();
        return escPos;
    }

    // Imprime le footer de l'impression sur le ticket de preparation
    public static EscPos WritePreparationFooter(EscPos escPos, OrderPreparationSalesOrder ops)
    {
        escPos.Normal();
        // Tire une ligne de soulignés
        escPos.Left();
        escPos.LineWithUnderscore();
        // The footer is written in the smallest font, and the column split below depends on the
        // width that font gives.
        escPos.NormalMinus();
        // A 52-column line gets labelled fields: "PAR : login" in 18 columns, "Le dd/MM/yyyy
        // HH:mm" (19 characters) right-aligned in 22, and the device name in 16.
        if (escPos.CharCountPerLine == 52)
        {
            // Ligne login
            if (ops.SalesOrder != null)
            {
                // When SalesOrder is null, blank padding is written instead of the login so the
                // date and name keep their columns.
                escPos.WritePadRight(18, "PAR : {0}", ops.SalesOrder.ActualUserLogin);
            }
            else
            {
                escPos.WritePadRight(18, " ");
            }
            // Date
            escPos.WritePadLeft(22, EscPos.ReplaceSpecialChars("Le {0:dd/MM/yyyy HH:mm}", DateTime.Now));

            // Nom tablette
            escPos.WritePadLeft(16, ops.Options.Name).CrLf();
        }
        else
        {
            // Ligne login
            if (ops.SalesOrder != null)
            {
                // Narrower lines drop the labels: the login gets 8 columns, the "dd/MM HH:mm"
                // stamp gets exactly its 11 characters, and the name gets the remaining
                // CharCountPerLine - 19. The three fields therefore fill the line; at 42 columns
                // the name gets 23.
                escPos.WritePadRight(8, "{0}", ops.SalesOrder.ActualUserLogin);
            }
            else
            {
                escPos.WritePadRight(8, " ");
            }
            // Date
            escPos.WritePadLeft(11, EscPos.ReplaceSpecialChars("{0:dd/MM HH:mm}", DateTime.Now));

            // Nom tablette
            escPos.WritePadLeft(escPos.CharCountPerLine - 19, ops.Options.Name).CrLf();
        }
        // Normal font is restored so the optional barcode and the text under it print at standard
        // size.
        escPos.Normal();
        // When enabled, the order name is printed as a Code 93 barcode, with the same name in
        // plain text underneath and both centred.
        if (ops.Options.PrintNameBarCode)
        {
            escPos.CrLf();
            escPos.Center().WriteCode93Barcode(ops.SalesOrder.Name);
            escPos.Center().Write(ops.SalesOrder.Name).CrLf();
            escPos.Left().Normal();
        }
        // pied de ticket personnalisé - défini dans le back-office
        if (!string.IsNullOrEmpty(ops.Options.PrintPreparation_Footer))
        {
            // The back-office footer text is centred, then alignment returns to left for the feed
            // and cut.
            escPos.Center().WriteLine(ops.Options.PrintPreparation_Footer).Left();
        }

        // Two line feeds push the last printed line clear before the partial cut ends the ticket.
        escPos.CrLf();
        escPos.CrLf();
        escPos.PartialCut();
        return escPos;
    }
    // Ecrit une ligne de commande à préparer, avec ses détails
    public static EscPos WritePreparationSalesOrderDetail(EscPos escPos, SalesOrderDetail sod, bool isSyncItem, bool isFirstSyncItem, OrderPreparationSalesOrder ops)
    {
        // A SendStatus below 1 means the line has not reached the sent status
        // (QueryHelper.SendStatus_Sended is 1), so only unsent cancellations are struck through.
        // The same test at the end of the method turns strike off again.
        if (sod.IsCancelled && (sod.SendStatus < 1))
        {
            escPos.StrikeOn();                          // barre une ligne annulée qui n'a pas encore été envoyée
        }
        // Applies to negative quantities whose SendStatus is below 2 (Requested). With
        // Behaviour_ReverseBlock set, reverse is turned off here and a line is fed, and the
        // matching test at the end turns reverse on. Without that option the pairing is the other
        // way round.
        if (sod.Qty < 0 && (sod.SendStatus < 2))            // si c'est un avoir, affiche l'impression en inversé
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
        if (isSyncItem)
        {
            // attributTab is the indent of detail lines under the root. Larger fonts give fewer
            // columns per line and use 5, while normal keeps 8.
            int attributTab = 8;                    // initialiser la taille des tabulations entre le root et ses attributs

            // Tiens compte du format de la ligne root
            if (ops.Options.PrintPreparation_IsSyncItemFontSizeEqualRoot)
            {
                if (ops.Options.IsNormalPlus_PrintPreparation_FontSize)
                {
                    escPos.NormalPlus();
                    escPos.Left().ItalicOn();
                    attributTab = 5;
                    if (isFirstSyncItem && ops.Options.Behaviour_PrintSyncDetails)
                    {
                        escPos.CrLf();
                        // The SYNCHRO banner appears only above the first sync item, and the
                        // larger fonts use shorter star runs.
                        escPos.WritePadRight(escPos.CharCountPerLine, "****************** SYNCHRO *").CrLf();
                    }
                }
                else if (ops.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                {
                    escPos.DoubleWidthHeigth();
                    escPos.Left().ItalicOn();
                    attributTab = 5;
                    if (isFirstSyncItem && ops.Options.Behaviour_PrintSyncDetails)
                    {
                        escPos.CrLf();
                        escPos.WritePadRight(escPos.CharCountPerLine, "*********** SYNCHRO *").CrLf();
                    }
                }
                else
                {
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
                escPos.Left().Normal().ItalicOn();
                if (isFirstSyncItem && ops.Options.Behaviour_PrintSyncDetails)
                {
                    escPos.CrLf();
                    escPos.WritePadRight(escPos.CharCountPerLine, "******************************** SYNCHRO *").CrLf();
                }
            }

            // n'imprime pas les détails si l'option est désactivée
            if (ops.Options.Behaviour_PrintSyncDetails)
            {
                // With details enabled, the sync item is laid out like a normal line. The quantity
                // is right-aligned in 3 columns with "0.###" (2 prints "2", 1.5 prints "1.5"),
                // followed by a space and the name in the remaining CharCountPerLine - 4 columns.
                escPos.Left();
                escPos.WritePadLeft(3, sod.Qty.ToString("0.###"));
                escPos.Write(" ");
                escPos.WritePadRight(escPos.CharCountPerLine - 4, GetSalesOrderDetailPreparationName(sod, ops)).CrLf();
                // Each detail is handled according to its runtime type. Nesting goes three levels
                // deep, indented at attributTab, attributTab + 2 and attributTab + 4.
                foreach (object o in (object[])sod.Details)
                {
                    var maxCharCount = escPos.CharCountPerLine;
                    if (o is SalesOrderDetailAdjective attribut)
                    {
                        // Adjective text is wrapped to the width left after the indent, minus 2
                        // for the "# " prefix. With 48 columns and an indent of 8, the text is
                        // split at 38 characters and each piece is padded to 40.
                        var nameAttributs = maxCharCount - attributTab;
                        foreach (string lineAttribut in Common.StringServices.SplitTextInLines(attribut.Name, nameAttributs - 2))
                        {
                            escPos.WritePadRight(attributTab, " ");
                            escPos.WritePadRight(nameAttributs, "# " + lineAttribut).CrLf();
                        }
                    }
                    else if (o is SalesOrderSeparator separator)
                    {
                        // The dash run is max - tab long and right-aligned to the full width, so
                        // it starts at the indent column.
                        escPos.WritePadLeft(maxCharCount, new string('-', maxCharCount - attributTab)).CrLf();
                    }
                    else if (o is SalesOrderDetailSalesOrderDetailAdjective rootAdjective)
                    {
                        var maxRootAdjectiveCount = maxCharCount - attributTab;
                        foreach (string lineRootAdjective in Common.StringServices.SplitTextInLines(rootAdjective.Name, maxRootAdjectiveCount - 2))
                        {
                            escPos.WritePadRight(attributTab, " ");
                            escPos.WritePadRight(maxRootAdjectiveCount, "# " + lineRootAdjective).CrLf();
                        }
                    }
                    else if (o is SalesOrderDetailItem enfant)
                    {
                        escPos.WritePadRight(attributTab, " ");
                        escPos.WritePadRight(maxCharCount - attributTab, GetDetailPreparationName(enfant, ops)).CrLf();
                        foreach (object attributEnfant in (object[])enfant.Details)
                        {
                            if (attributEnfant is SalesOrderDetailAdjective attributOption)
                            {
                                var maxOptionCount = maxCharCount - (attributTab + 2);
                                foreach (string lineOption in Common.StringServices.SplitTextInLines(attributOption.Name, maxOptionCount - 2))
                                {
                                    escPos.WritePadRight(attributTab + 2, " ");
                                    escPos.WritePadRight(maxOptionCount, "# " + lineOption).CrLf();
                                }
                            }
                            else if (attributEnfant is SalesOrderDetailItem enfant2)
                            {
                                escPos.WritePadRight(attributTab + 2, " ");
                                escPos.WritePadRight(maxCharCount - (attributTab + 2), GetDetailPreparationName(enfant2, ops)).CrLf();

                                foreach (object attributEnfant2 in (object[])enfant2.Details)
                                {
                                    // utiliser le paramètre détail de précision pour afficher la tabulation et la largeur de la ligne
                                    if (ops.Options.PrintPreparation_IsDetailFontSizeEqualRoot)
                                    {
                                        if (ops.Options.IsNormalPlus_PrintPreparation_FontSize)
                                        {
                                            escPos.NormalPlus();
                                            attributTab = 5;
                                            maxCharCount = escPos.CharCountPerLine;
                                        }
                                        else if (ops.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
                                        {
                                            escPos.DoubleWidthHeigth();
                                            attributTab = 5;
                                            maxCharCount = escPos.CharCountPerLine;
                                        }
                                        else
                                        {
                                            escPos.Normal();
                                            maxCharCount = escPos.CharCountPerLine;
                                        }
                                    }
                                    else
                                    {
                                        escPos.Normal();
                                        maxCharCount = escPos.CharCountPerLine;
                                    }

                                    if (attributEnfant2 is SalesOrderDetailAdjective attributOption1)
                                    {
                                        var maxOptionCount = maxCharCount - (attributTab + 4);
                                        foreach (string lineOption in Common.StringServices.SplitTextInLines(attributOption1.Name, maxOptionCount - 2))
                                        {
                                            escPos.WritePadRight(attributTab + 4, " ");
                                            escPos.WritePadRight(maxOptionCount, "# " + lineOption).CrLf();
                                        }
                                    }
                                    else if (attributEnfant2 is SalesOrderDetailItem enfant3)
                                    {
                                        escPos.WritePadRight(attributTab + 4, " ");
                                        escPos.WritePadRight(maxCharCount - (attributTab + 4), GetDetailPreparationName(enfant3, ops)).CrLf();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // With details disabled, only a one-line summary such as "* 2 Pizza *" is printed,
                // right-aligned. Lines of 40 columns or fewer drop the inner spaces to save two
                // characters.
                if (escPos.CharCountPerLine > 40)
                {
                    escPos.WritePadLeft(escPos.CharCountPerLine, "* {0} {1} *", sod.Qty, sod.Name).CrLf();
                }
                else
                {
                    escPos.WritePadLeft(escPos.CharCountPerLine, "*{0} {1}*", sod.Qty, sod.Name).CrLf();
                }
            }
            // Only italic is ended here; font and reverse or strike modes are reset after both
            // branches.
            escPos.ItalicOff();
        }
        else
        {
            // utiliser le paramètre de taille de police pour imprimer la ligne
            if (ops.Options.IsNormalPlus_PrintPreparation_FontSize)
            {
                // The root line of a non-sync item takes its font from the preparation font-size
                // options and defaults to normal.
                escPos.NormalPlus();
            }
            else if (ops.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
            {
                escPos.DoubleWidthHeigth();
            }
            else
            {
                escPos.Normal();
            }
            escPos.Left();                    // imprime les articles non synchro
            escPos.WritePadLeft(3, sod.Qty.ToString("0.###"));
            escPos.Write(" ");
            escPos.WritePadRight(escPos.CharCountPerLine - 4, GetSalesOrderDetailPreparationName(sod, ops)).CrLf();
            foreach (object o in (object[])sod.Details)
            {
                // These starting values are overwritten by the call below. That call also switches
                // to the detail font, so the root line above keeps the root font and the details
                // use their own.
                int tab = 8;
                int maxCharCount = escPos.CharCountPerLine;
                GetTabAndMaxCharCount(out tab, out maxCharCount, escPos, ops);
                if (o is SalesOrderDetailAdjective attribut)
                {
                    var nameAttributs = maxCharCount - tab;
                    // nameAttributs is fixed before wrapping, while the detail font is re-applied
                    // before each wrapped line is written.
                    foreach (string lineAttribut in Common.StringServices.SplitTextInLines(attribut.Name, nameAttributs - 2))
                    {
                        GetTabAndMaxCharCount(out tab, out maxCharCount, escPos, ops);
                        escPos.WritePadRight(tab, " ");
                        escPos.WritePadRight(nameAttributs, "# " + lineAttribut).CrLf();
                    }
                }
                else if (o is SalesOrderSeparator separator)
                {
                    // The dash run is right-aligned to the full width so that it starts at the
                    // detail indent.
                    escPos.WritePadLeft(maxCharCount, new string('-', maxCharCount - tab)).CrLf();
                }
                else if (o is SalesOrderDetailSalesOrderDetailAdjective rootAdjective)
                {
                    var maxRootAdjectiveCount = maxCharCount - tab;
                    foreach (string lineRootAdjective in Common.StringServices.SplitTextInLines(rootAdjective.Name, maxRootAdjectiveCount - 2))
                    {
                        GetTabAndMaxCharCount(out tab, out maxCharCount, escPos, ops);
                        escPos.WritePadRight(tab, " ");
                        escPos.WritePadRight(maxRootAdjectiveCount, "# " + lineRootAdjective).CrLf();
                    }
                }
                else if (o is SalesOrderDetailItem enfant)
                {
                    escPos.WritePadRight(tab, " ");
                    escPos.WritePadRight(maxCharCount - tab, GetDetailPreparationName(enfant, ops)).CrLf();
                    foreach (object attributEnfant in (object[])enfant.Details)
                    {
                        // The font, indent and width are refreshed for each child entry, so the
                        // widths below always match the font in use.
                        GetTabAndMaxCharCount(out tab, out maxCharCount, escPos, ops);
                        if (attributEnfant is SalesOrderDetailAdjective attributOption)
                        {
                            var maxOptionCount = maxCharCount - (tab + 2);
                            foreach (string lineOption in Common.StringServices.SplitTextInLines(attributOption.Name, maxOptionCount - 2))
                            {
                                GetTabAndMaxCharCount(out tab, out maxCharCount, escPos, ops);
                                escPos.WritePadRight(tab + 2, " ");
                                escPos.WritePadRight(maxOptionCount, "# " + lineOption).CrLf();
                            }
                        }
                        else if (attributEnfant is SalesOrderDetailItem enfant2)
                        {
                            escPos.WritePadRight(tab + 2, " ");
                            escPos.WritePadRight(maxCharCount - (tab + 2), GetDetailPreparationName(enfant2, ops)).CrLf();

                            foreach (object attributEnfant2 in (object[])enfant2.Details)
                            {
                                GetTabAndMaxCharCount(out tab, out maxCharCount, escPos, ops);
                                if (attributEnfant2 is SalesOrderDetailAdjective attributOption1)
                                {
                                    var maxOptionCount = maxCharCount - (tab + 4);
                                    foreach (string lineOption in Common.StringServices.SplitTextInLines(attributOption1.Name, maxOptionCount - 2))
                                    {
                                        GetTabAndMaxCharCount(out tab, out maxCharCount, escPos, ops);
                                        escPos.WritePadRight(tab + 4, " ");
                                        escPos.WritePadRight(maxOptionCount, "# " + lineOption).CrLf();
                                    }
                                }
                                else if (attributEnfant2 is SalesOrderDetailItem enfant3)
                                {
                                    escPos.WritePadRight(tab + 4, " ");
                                    escPos.WritePadRight(maxCharCount - (tab + 4), GetDetailPreparationName(enfant3, ops)).CrLf();
                                }
                            }
                        }
                    }
                }
            }
        }
        // Normal font is restored so the next writer starts from a known size, whatever size this
        // line used.
        escPos.Normal();
        if (sod.Qty < 0 && (sod.SendStatus < 2))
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
        if (sod.IsCancelled && (sod.SendStatus < 1))
        {
            escPos.StrikeOff();
        }
        return escPos;
    }

    // Applique la taille de police des détails et obtiens la tabulation et la largeur de la ligne
    private static void GetTabAndMaxCharCount(out int tab, out int maxCharCount, EscPos escPos, OrderPreparationSalesOrder ops)
    {
        // With PrintPreparation_IsDetailFontSizeEqualRoot set, the same size is chosen as for the
        // root line, with tab 5 for the two larger sizes and 8 for normal. Otherwise the font is
        // normal with tab 8. maxCharCount is read after the font change so that it matches the new
        // font.
        if (ops.Options.PrintPreparation_IsDetailFontSizeEqualRoot)
        {
            if (ops.Options.IsNormalPlus_PrintPreparation_FontSize)
            {
                escPos.NormalPlus();
                tab = 5;
                maxCharCount = escPos.CharCountPerLine;
                return;
            }
            if (ops.Options.IsDoubleWidthAndHeight_PrintPreparation_FontSize)
            {
                escPos.DoubleWidthHeigth();
                tab = 5;
                maxCharCount = escPos.CharCountPerLine;
                return;
            }
            escPos.Normal();
            tab = 8;
            maxCharCount = escPos.CharCountPerLine;
            return;
        }
        escPos.Normal();
        tab = 8;
        maxCharCount = escPos.CharCountPerLine;
    }

    // Obtiens le nom de l'article à préparer
    public static string GetSalesOrderDetailPreparationName(SalesOrderDetail salesOrderDetail, OrderPreparationSalesOrder ops)
    {
        // Returns PreparationName unless PrintInternalCode is set. With PrintName as well, the
        // result is "name:code", for example "Burger:B12". Without PrintName the code replaces the
        // name, falling back to the name when the code is null, empty or whitespace.
        string name = salesOrderDetail.PreparationName;
        if (ops.Options.PrintInternalCode)
        {
            if (ops.Options.PrintName)
            {
                name = string.Format("{0}:{1}", name, salesOrderDetail.InternalCode);
            }
            else
            {
                name = string.IsNullOrWhiteSpace(salesOrderDetail.InternalCode) ? name : salesOrderDetail.InternalCode;
            }
        }
        return name;
    }
    // Obtiens le nom du détail à préparer
    public static string GetDetailPreparationName(SalesOrderDetailItem salesOrderDetailItem, OrderPreparationSalesOrder ops)
    {
        // Works like the root name but uses "-" as separator, for example "Frites-F3". Without
        // PrintName only a null code falls back to the name; an empty code gives an empty string.
        string name = salesOrderDetailItem.DisplayPreparationName;
        if (ops.Options.PrintInternalCode)
        {
            if (ops.Options.PrintName)
            {
                name = string.Format("{0}-{1}", name, salesOrderDetailItem.InternalCode);
            }
            else
            {
                name = string.Format("{0}", (salesOrderDetailItem.InternalCode ?? name));
            }
        }
        return name;
    }
    // Ecrit le niveau de préparation
    public static void WriteLevelName(EscPos escPos, OrderPreparationSalesOrderLevel level)
    {
        // Production mode prints a PRODUCTION title and the planned day if there is one. It then
        // prints an underlined row with the preparation time in 12 columns and the article count
        // right-aligned across the rest, for example "14:05:32" then "3 ART".
        if (level.OrderPreparationSalesOrder.IsPreparingOrder)
        {
            escPos.NormalPlus().Center("PRODUCTION").CrLf();
            if (level.SalesOrder.PlanificationDate.HasValue)
                escPos.NormalPlus().Center($"{level.SalesOrder.PlanificationDate:ddd dd MMMM yyyy}").CrLf().CrLf();
            escPos.NormalPlus().Left().Underline2().WritePadRight(12, $"{level.PreparingDate:HH:mm:ss}");
            escPos.Left().WritePadLeft(escPos.CharCountPerLine - 12, $"{level.PreparationCount} ART");
            escPos.NormalPlus().UnderlineOff().CrLf().CrLf().Normal();
        }
        else
        {
            // Otherwise the level's display name from SalesOrderDetailLevel is centred and
            // underlined, followed by a blank line.
            if (level.Level == 0)
            {
                escPos.Center().NormalPlus().Underline2().Write("{0}",
                SalesOrderDetailLevel.GetLevelDisplayName(0, true)).UnderlineOff().CrLf().CrLf().Normal();
            }
            else
            {
                escPos.Center().NormalPlus().Underline2().Write("{0}",
                SalesOrderDetailLevel.GetLevelDisplayName(level.Level, true)).UnderlineOff().CrLf().CrLf().Normal();
            }
        }
    }
}
