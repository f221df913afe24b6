/*
 * Builds the printable receipts and tickets for the app: a calibration page, a counter payment, a
 * cash count, time tracking reports, a clock-in/out slip, a barcode tally and a kiosk order
 * number. Each public method reads the data it is given and returns a new List<TextItem> in print
 * order. Rows are built with the inherited helpers GetTextItem and GetTextItemEmpty and the
 * dash-line helpers, plus fixed-width padding on a ruler of about 42 characters. compactMode is
 * passed to those helpers, and in the kiosk ticket it also picks 32 or 42 character columns.
 * Timestamps come from DateTime.Now when the list is built.
 */
using Brimera.ApplicationObjects;
using Brimera.BookTable.DTO.Model;
using Brimera.Objects;
using Brimera.Objects.Services;
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;

namespace SelvoLio.BusinessServices;

/// <summary>
/// Adds the app's receipt layouts to TextItemsHelper and reuses its row builders, so every layout
/// shares the base class's defaults for alignment, size, weight and section.
/// </summary>
public class TextItemsHelperForApp : TextItemsHelper
{
    /// <summary>
    /// Shared instance, created once when the type is initialized; callers use it instead of
    /// constructing their own.
    /// </summary>
    public static readonly TextItemsHelperForApp Default = new TextItemsHelperForApp();

    /// <summary>
    /// Calibration page. Each row's character count is the width one receipt line is expected to
    /// hold at that font size: 21 at Title, 28 at Header1, 42 at Normal and 52 at Small. Full, dash and digit rows
    /// show whether text wraps or gets cut at the edge.
    /// </summary>
    public List<TextItem> GetTextItemsForTestWidth()
    {
        // Rows run from the largest font to the smallest, with three or four rows per size, so the
        // first row that wraps or is cut on paper shows which width is too large.
        List<TextItem> textItems =
        [
            GetTextItem($"{DateTime.Now:ddd dd MMMM yyyy}", ETextAlignment.Center, EFontSize.Title, EFontWeight.Bold,
                section: ETextItemSection.Header),
            GetTextItem("A".PadRight(21, 'A'), fontSize: EFontSize.Title, fontWeight: EFontWeight.Bold),
            GetTextItem("-".PadRight(21, '-'), fontSize: EFontSize.Title, fontWeight: EFontWeight.Bold),
            GetTextItem("6".PadRight(21, '6'), fontSize: EFontSize.Title, fontWeight: EFontWeight.Bold),
            GetTextItem("R".PadRight(28, 'R'), fontSize: EFontSize.Header1, fontWeight: EFontWeight.Bold),
            GetTextItem("6".PadRight(28, '6'), fontSize: EFontSize.Header1, fontWeight: EFontWeight.Bold),
            GetTextItem("-".PadRight(28, '-'), fontSize: EFontSize.Header1, fontWeight: EFontWeight.Bold),
            GetTextItem("A".PadRight(42, 'A'), fontSize: EFontSize.Normal, fontWeight: EFontWeight.Bold),
            GetTextItem("_".PadRight(42, '_'), fontSize: EFontSize.Normal, fontWeight: EFontWeight.Bold),
            GetTextItem("C".PadRight(42, 'C'), fontSize: EFontSize.Normal, fontWeight: EFontWeight.Bold),
            GetTextItem("R".PadRight(42, 'R'), fontSize: EFontSize.Normal, fontWeight: EFontWeight.Bold),
            GetTextItem("A".PadRight(52, 'A'), fontSize: EFontSize.Small, fontWeight: EFontWeight.Bold),
            GetTextItem("-".PadRight(52, '-'), fontSize: EFontSize.Small, fontWeight: EFontWeight.Bold),
            GetTextItem("6".PadRight(52, '6'), fontSize: EFontSize.Small, fontWeight: EFontWeight.Bold),
        ];
        return textItems;
    }

    /// <summary>
    /// Counter payment ticket: a title and an order header, then one padded row per order detail,
    /// then the subtotal and total block, then a footer with the print time and a thank-you line.
    /// </summary>
    public List<TextItem> GetTextItemsForCounterPayment(OpSalesOrder opSalesOrder, bool compactMode)
    {
        List<TextItem> textItems = new List<TextItem>();
        textItems.Add(GetTextItem($"ENCAISSER {opSalesOrder.SalesOrder.Name}", ETextAlignment.Center, EFontSize.Title,
            EFontWeight.Bold, EFontStyle.Normal, false));
        textItems.Add(GetTextItemEmpty(compactMode));
        textItems.Add(GetTextItem($"{opSalesOrder.SalesOrder.SalesTypeName} {opSalesOrder.SalesOrder.Name}",
            ETextAlignment.Center, EFontSize.Header2, EFontWeight.Bold));
        textItems.Add(GetTextItemEmpty(compactMode));
        textItems.Add(GetTextItem($" Le {opSalesOrder.SalesOrder.CreateDate:dd/MM/yyyy HH:mm}",
            ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal));
        textItems.Add(GetTextItemEmpty(compactMode));
        textItems.Add(GetTextItemForLineWithMinus(compactMode, ETextItemSection.Header));

        // Rows follow the enumeration order of SalesOrderDetails.Values; an order with no details
        // prints its header and totals with nothing between the dash lines.
        foreach (var salePosRequestDetail in opSalesOrder.SalesOrderDetails.Values)
        {
            // Quantity and unit price use their default ToString formatting, not
            // SystemConfig.FormatDeviceAmount.
            string qty = salePosRequestDetail.Qty.ToString();
            string productName = salePosRequestDetail.Name;
            string price = salePosRequestDetail.UnitPrice.ToString();
            // The name and quantity are padded to 25 characters and the price is right-aligned in
            // 10, giving 35 columns. For example, "Tea x2" (6 chars) gets 19 spaces, then "2.5"
            // gets 7 leading spaces. A name part longer than 25 is not cut, so it pushes the price
            // to the right.
            string productLine =
                $"{productName} x{qty}".PadRight(25) + price.PadLeft(10);
            textItems.Add(GetTextItem(productLine, fontSize: EFontSize.Normal));
        }

        textItems.Add(GetTextItemForLineWithMinus(compactMode));

        textItems.Add(GetTextItem($"SOUS-TOTAL : {opSalesOrder.SalesOrder.TotalDue}", ETextAlignment.Right));

        textItems.Add(GetTextItemForMiLineWithMinus(compactMode, ETextItemSection.Footer));

        textItems.Add(GetTextItem($"TOTAL TTC (EUR) : {opSalesOrder.SalesOrder.TotalDue}",
            ETextAlignment.Right, EFontSize.Header2, EFontWeight.Bold));

        textItems.Add(GetTextItemForMiLineWithMinus(compactMode, ETextItemSection.Footer));
        textItems.Add(GetTextItemEmpty(compactMode));
        textItems.Add(GetTextItem($"Imprimé le {DateTime.Now:dd/MM/yyyy} à {DateTime.Now:HH:mm:ss}",
            ETextAlignment.Center, EFontSize.Small, EFontWeight.Normal, EFontStyle.Normal, false,
            false, ETextItemSection.Footer));

        textItems.Add(GetTextItem("MERCI DE VOTRE VISITE", ETextAlignment.Center, EFontSize.Normal,
            EFontWeight.Bold, section: ETextItemSection.Footer));
        textItems.Add(GetTextItemEmpty(compactMode));
        return textItems;
    }

    /// <summary>
    /// Cash count report: the grand total is shown first as a title, then one value × quantity =
    /// total row per cash item, then a dash line and the generation time.
    /// </summary>
    public List<TextItem> GetTextItemsForCashCounter(List<CashItemModel> cashItems, bool compactMode)
    {
        List<TextItem> textItems = new List<TextItem>();
        // The total is summed over all items before the loop, so it heads the page; an empty list
        // prints the formatted zero amount and no rows.
        string totalAmount = SystemConfig.FormatDeviceAmount(cashItems.Sum(item => item.Total));
        textItems.Add(GetTextItem($"{CarreAppRes.Total} : {totalAmount}", ETextAlignment.Center, EFontSize.Title,
            EFontWeight.Bold, EFontStyle.Normal, false, false, ETextItemSection.Header));
        textItems.Add(GetTextItemEmpty(compactMode));
        foreach (var cashItem in cashItems)
        {
            // Columns are value (12) + "  x  " (5) + quantity (5) + "   =   " (7) + total (12) =
            // 41 characters, one less than the 42 the calibration page expects at Normal size.
            // Longer formatted amounts shift the later columns instead of being cut.
            string total = SystemConfig.FormatDeviceAmount(cashItem.Total).PadLeft(12, ' ');
            string multy = "  x  ";
            string equa = "   =   ";
            string quantity = cashItem.Quantity.ToString().PadLeft(5, ' ');
            string value = SystemConfig.FormatDeviceAmount(cashItem.Value).PadLeft(12, ' ');
            string line = value + multy + quantity + equa + total;
            textItems.Add(GetTextItem(line, fontSize: EFontSize.Normal));
            // Each row is followed by a spacer item.
            textItems.Add(GetTextItemEmpty(compactMode));
        }

        textItems.Add(GetTextItemForLineWithMinus(compactMode, ETextItemSection.Footer));
        // The GenerationDateFormat resource receives the day text as argument 0 and the clock time
        // as argument 1.
        textItems.Add(GetTextItem(string.Format(AppRes.GenerationDateFormat, DateTime.Now.ToString("ddd dd MMM yyyy"),
            DateTime.Now.ToString("HH:mm:ss")), ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal,
            EFontStyle.Normal, false,
            false, ETextItemSection.Footer));
        textItems.Add(GetTextItemEmpty(compactMode));
        return textItems;
    }

    /// <summary>
    /// Time tracking report: the total is the sum of TotalCurrentAmount over the user models, and
    /// each line shows one task's CurrentAmount. Models with no UserTasks add to the total but
    /// print nothing.
    /// </summary>
    public List<TextItem> GetTextItemsForTimeTrackingManager(List<UserTaskModel> timeCashItems, bool compactMode)
    {
        List<TextItem> textItems = new List<TextItem>();
        string totalAmount =
            SystemConfig.FormatDeviceAmount(timeCashItems.Sum(item => item.TotalCurrentAmount));

        // En-tête général
        textItems.Add(GetTextItem("Pointage", ETextAlignment.Center, EFontSize.Title,
            EFontWeight.Bold, EFontStyle.Normal, false, false, ETextItemSection.Header));
        textItems.Add(GetTextItemEmpty(compactMode));
        textItems.Add(GetTextItem($"Montant total {totalAmount}", ETextAlignment.Center, EFontSize.Header2,
            EFontWeight.Bold, EFontStyle.Normal, false, false, ETextItemSection.Header));
        textItems.Add(GetTextItemEmpty(compactMode));

        // Parcours de chaque tâche individuelle
        foreach (var timeCashItem in timeCashItems)
        {
            foreach (var userTask in timeCashItem.UserTasks)
            {
                // Labels alignés : 10 caractères pour chaque label
                string employeeLine = "Employé : ".PadLeft(10, ' ') + (string.IsNullOrEmpty(timeCashItem.User?.Login) ? string.Empty : timeCashItem.User.Login.ToString().PadLeft(2, ' '));
                string dateDebutLine = $"Début  " + " : " + $"{userTask.BeginDate:dddd dd MMMM yyyy HH\\hmm}".PadLeft(10, ' ');
                // A task without EndDate, still running, prints the "Fin" label with nothing after
                // it.
                string dateFinLine = "Fin   " + "  : " + $"{(userTask.EndDate.HasValue ? userTask.EndDate.Value.ToString("dddd dd MMMM yyyy HH\\hmm").PadLeft(10, ' ') : "")}";
                string dureeLine = $"Durée   : " + $"{userTask.DurationString.PadLeft(2, ' ')}";
                string statutLine = $"Statut  : " + $"{userTask.ValidationStatus.GetDisplayName().PadLeft(2, ' ')}";
                // The amount uses SystemConfig.FormatDeviceAmount, the same formatter as the total
                // in the header.
                string montantLine = $"Montant : " + $"{SystemConfig.FormatDeviceAmount(userTask.CurrentAmount).PadLeft(4, ' ')}";

                textItems.Add(GetTextItem(employeeLine, fontWeight: EFontWeight.Bold));
                textItems.Add(GetTextItem(dateDebutLine));
                textItems.Add(GetTextItem(dateFinLine));
                textItems.Add(GetTextItem(dureeLine));
                textItems.Add(GetTextItem(statutLine));
                textItems.Add(GetTextItem(montantLine));
                textItems.Add(GetTextItemEmpty(compactMode));

                // Je met deux lignes vides pour bien séparer les infos de chaque pointage
                textItems.Add(GetTextItemEmpty(compactMode));
            }
        }
        // The footer (dash line and generation time) is added once, after all tasks.
        textItems.Add(GetTextItemForLineWithMinus(compactMode, ETextItemSection.Footer));
        textItems.Add(GetTextItem(string.Format(AppRes.GenerationDateFormat, DateTime.Now.ToString("ddd dd MMM yyyy"),
            DateTime.Now.ToString("HH:mm:ss")), ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal,
            EFontStyle.Normal, false,
            false, ETextItemSection.Footer));
        textItems.Add(GetTextItemEmpty(compactMode));
        return textItems;
    }

    /// <summary>
    /// Returns "Gender Name" when a gender is set. For example, "Mme" and "Name" give "Mme Name";
    /// otherwise it returns the name alone. Both values are read from booking.Infos without a null
    /// check on Infos.
    /// </summary>
    public string GetCustomerFullName(Booking booking)
    {
        if (string.IsNullOrEmpty(booking.Infos.CustomerGender))
        {
            return booking.Infos.CustomerName;
        }

        return booking.Infos.CustomerGender + " " + booking.Infos.CustomerName;
    }

    /// <summary>
    /// Builds the same sequence of rows as GetTextItemsForTimeTrackingManager from the same input.
    /// The two bodies are separate copies, so a layout change made to one is not carried to the
    /// other.
    /// </summary>
    public List<TextItem> GetTextItemsForSystemConfig(List<UserTaskModel> timeCashItems, bool compactMode)
    {
        List<TextItem> textItems = new List<TextItem>();
        string totalAmount =
            SystemConfig.FormatDeviceAmount(timeCashItems.Sum(item => item.TotalCurrentAmount));

        textItems.Add(GetTextItem("Pointage", ETextAlignment.Center, EFontSize.Title,
            EFontWeight.Bold, EFontStyle.Normal, false, false, ETextItemSection.Header));
        textItems.Add(GetTextItemEmpty(compactMode));
        textItems.Add(GetTextItem($"Montant total {totalAmount}", ETextAlignment.Center, EFontSize.Header2,
            EFontWeight.Bold, EFontStyle.Normal, false, false, ETextItemSection.Header));
        textItems.Add(GetTextItemEmpty(compactMode));

        // Parcours de chaque tâche individuelle
        foreach (var timeCashItem in timeCashItems)
        {
            foreach (var userTask in timeCashItem.UserTasks)
            {
                // Labels alignés : 10 caractères pour chaque label
                string employeeLine = "Employé : ".PadLeft(10, ' ') + (string.IsNullOrEmpty(timeCashItem.User?.Login) ? string.Empty : timeCashItem.User.Login.ToString().PadLeft(2, ' '));
                string dateDebutLine = $"Début  " + " : " + $"{userTask.BeginDate:dddd dd MMMM yyyy HH\\hmm}".PadLeft(10, ' ');
                string dateFinLine = "Fin   " + "  : " + $"{(userTask.EndDate.HasValue ? userTask.EndDate.Value.ToString("dddd dd MMMM yyyy HH\\hmm").PadLeft(10, ' ') : "")}";
                string dureeLine = $"Durée   : " + $"{userTask.DurationString.PadLeft(2, ' ')}";
                string statutLine = $"Statut  : " + $"{userTask.ValidationStatus.GetDisplayName().PadLeft(2, ' ')}";
                string montantLine = $"Montant : " + $"{SystemConfig.FormatDeviceAmount(userTask.CurrentAmount).PadLeft(4, ' ')}";

                textItems.Add(GetTextItem(employeeLine, fontWeight: EFontWeight.Bold));
                textItems.Add(GetTextItem(dateDebutLine));
                textItems.Add(GetTextItem(dateFinLine));
                textItems.Add(GetTextItem(dureeLine));
                textItems.Add(GetTextItem(statutLine));
                textItems.Add(GetTextItem(montantLine));
                textItems.Add(GetTextItemEmpty(compactMode));

                // Je met deux lignes vides pour bien séparer les infos de chaque pointage
                textItems.Add(GetTextItemEmpty(compactMode));
            }
        }
        textItems.Add(GetTextItemForLineWithMinus(compactMode, ETextItemSection.Footer));
        textItems.Add(GetTextItem(string.Format(AppRes.GenerationDateFormat, DateTime.Now.ToString("ddd dd MMM yyyy"),
            DateTime.Now.ToString("HH:mm:ss")), ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal,
            EFontStyle.Normal, false,
            false, ETextItemSection.Footer));
        textItems.Add(GetTextItemEmpty(compactMode));
        return textItems;
    }

    /// <summary>
    /// Clock-in/clock-out slip for one task. isCheckOut decides whether the end time and duration
    /// appear and which farewell line closes the slip. The header, employee and date are printed in
    /// both cases.
    /// </summary>
    public List<TextItem> GetTextItemsForTimeTrackerResumeTracking(UserTask userTask, bool compactMode, string storeName, bool isCheckOut)
    {
        var items = new List<TextItem>();

        // Header
        items.Add(GetTextItem("CARRÉPOS POINTEUSE", ETextAlignment.Center, EFontSize.Title, EFontWeight.Bold, EFontStyle.Normal, false, false, ETextItemSection.Header));
        // A null store name prints an empty centered line rather than failing.
        items.Add(GetTextItem(storeName ?? string.Empty, ETextAlignment.Center, EFontSize.Normal, EFontWeight.Normal, EFontStyle.Normal, false, false, ETextItemSection.Header));
        items.Add(GetTextItemForLineWithMinus(compactMode, ETextItemSection.Header));

        // Employé
        var employee = userTask.AffectedUserLogin ?? string.Empty;
        items.Add(GetTextItem($"EMPLOYÉ :        {employee}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, EFontStyle.Normal, false, false, ETextItemSection.Body));

        // Date
        items.Add(GetTextItem($"DATE :           {userTask.BeginDate:dd/MM/yyyy}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, EFontStyle.Normal, false, false, ETextItemSection.Body));

        items.Add(GetTextItemForLineWithMinus(compactMode, ETextItemSection.Body));

        // Heures
        var startTime = userTask.BeginDate.ToString("HH:mm:ss");
        // The dash placeholder for a missing end time only reaches the paper on a check-out, since
        // the FIN row is added only then.
        var endTime = userTask.EndDate.HasValue ? userTask.EndDate.Value.ToString("HH:mm:ss") : "—";

        items.Add(GetTextItem($"DÉBUT :        {startTime}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, EFontStyle.Normal, false, false, ETextItemSection.Body));
        if (isCheckOut)
        {
            // Duration comes from DurationString on the task, already formatted; no time
            // arithmetic is done here.
            items.Add(GetTextItem($"FIN :         {endTime}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, EFontStyle.Normal, false, false, ETextItemSection.Body));
            items.Add(GetTextItem($"DURÉE :          {userTask.DurationString}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Bold, EFontStyle.Normal, false, false, ETextItemSection.Body));
        }

        // Commentaire optionnel
        if (!string.IsNullOrWhiteSpace(userTask.Comment))
        {
            // A comment that is null, empty or only whitespace adds no row.
            items.Add(GetTextItem($"COMMENTAIRE :    {userTask.Comment}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, EFontStyle.Normal, false, false, ETextItemSection.Body));
        }

        items.Add(GetTextItemForLineWithMinus(compactMode, ETextItemSection.Footer));

        // Pied selon action
        if (!isCheckOut)
        {
            // Shown when clocking in; the else branch prints the check-out farewell.
            items.Add(GetTextItem("Bon travail !", ETextAlignment.Center, EFontSize.Normal, EFontWeight.Normal, EFontStyle.Normal, false, false, ETextItemSection.Footer));
        }
        else
        {
            items.Add(GetTextItem("Merci et à bientôt !", ETextAlignment.Center, EFontSize.Normal, EFontWeight.Normal, EFontStyle.Normal, false, false, ETextItemSection.Footer));
        }

        items.Add(GetTextItemEmpty(compactMode));

        // Date d'impression
        items.Add(GetTextItem(string.Format(AppRes.GenerationDateFormat, DateTime.Now.ToString("ddd dd MMM yyyy"), DateTime.Now.ToString("HH:mm:ss")),
                              ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, EFontStyle.Normal, false, false, ETextItemSection.Footer));
        return items;
    }

    /// <summary>
    /// Barcode tally: a date header, the total scanned quantity, then a block per scan item. The
    /// date argument is not read; the header and footer both use DateTime.Now.
    /// </summary>
    public List<TextItem> GetTextItemsForBarCodeList(List<ScanItemModel> scanItemModel, DateTime date,
        bool compactMode)
    {
        List<TextItem> textItems =
        [
            GetTextItem($"{DateTime.Now:ddd dd MMMM yyyy}",
                ETextAlignment.Center, EFontSize.Title, EFontWeight.Bold, section: ETextItemSection.Header)
        ];

        // The count sums Quantity, not the number of entries. For example, two entries with
        // quantities 3 and 2 print "5 Codes barres".
        int itemCount = 0;
        foreach (var scanItem in scanItemModel)
        {
            itemCount += scanItem.Quantity;
        }

        textItems.Add(GetTextItem($"{itemCount} Codes barres", ETextAlignment.Center,
            EFontSize.Header1, EFontWeight.Bold, section: ETextItemSection.Body));
        // Each entry gets a blank item before, between and after its barcode and quantity rows, so
        // two consecutive entries are separated by two blank items.
        foreach (var scanItem in scanItemModel)
        {
            textItems.Add(GetTextItemEmpty(compactMode));
            textItems.Add(GetTextItem($"Code barres : {scanItem.BarCode}", fontSize: EFontSize.Normal));
            textItems.Add(GetTextItemEmpty(compactMode));
            textItems.Add(GetTextItem($"Quantité : {scanItem.Quantity}", fontSize: EFontSize.Normal));
            textItems.Add(GetTextItemEmpty(compactMode));
        }

        textItems.Add(GetTextItemForLineWithMinus(compactMode));
        // The format specifier " HH:mm:ss" includes a leading space, so the time follows the date
        // after two spaces.
        textItems.Add(GetTextItem($"Le {DateTime.Now:ddd dd MMM yyyy} {DateTime.Now: HH:mm:ss}",
            fontSize: EFontSize.Normal));
        textItems.Add(GetTextItemEmpty(compactMode));
        return textItems;
    }

    /// <summary>
    /// Kiosk order ticket built with TextItem initializers directly, so any property not set keeps
    /// TextItem's own default. It prints the order number large, then the sales type, a kiosk/date
    /// row, and optional customer and instruction blocks.
    /// </summary>
    public List<TextItem> GetTextItemsForKioskOrderNumber(PosMachine posMachine, SalesOrder salesOrder,
        bool compactMode)
    {
        var textItems = new List<TextItem>();
        textItems.Add(new TextItem()
        {
            FontSize = EFontSize.ExtraLarge,
            TextAlignment = ETextAlignment.Center,
            FontWeight = EFontWeight.Bold,
            Text = string.Format("#{0}", salesOrder.Name)
        });
        textItems.Add(new TextItem()
        {
            FontSize = EFontSize.Header1,
            TextAlignment = ETextAlignment.Center,
            Text = string.Format("{0}", salesOrder.SalesTypeName)
        });
        // Compact widths are 12 + 20 = 32 characters, and the normal widths are 22 + 20 = 42
        // characters. These match the 32 and 42 wrap limits used below.
        if (compactMode)
        {
            // PadRight then Substring forces the label to exactly 12 characters: a short name is
            // filled with spaces and a long one is cut. The date "dd/MM/yyyy HH:mm:ss" is 19
            // characters, so PadLeft(20) adds one leading space.
            textItems.Add(new TextItem()
            {
                TextAlignment = ETextAlignment.Left,
                FontSize = EFontSize.Normal,
                Text = string.Format("Kiosk:{0}", posMachine.Name).PadRight(12, ' ').Substring(0, 12) +
                       string.Format("{0:dd/MM/yyyy HH:mm:ss}", salesOrder.OrderDate).PadLeft(20, ' ').Substring(0, 20)
            });
        }
        else
        {
            // Same layout with the longer "Kiosk : " label and a 22-character field for it.
            textItems.Add(new TextItem()
            {
                TextAlignment = ETextAlignment.Left,
                FontSize = EFontSize.Normal,
                Text = string.Format("Kiosk : {0}", posMachine.Name).PadRight(22, ' ').Substring(0, 22) +
                       string.Format("{0:dd/MM/yyyy HH:mm:ss}", salesOrder.OrderDate).PadLeft(20, ' ').Substring(0, 20)
            });
        }

        // The CLIENT line is added only when Information has text; it is not wrapped, so long text
        // relies on the printer.
        if (!string.IsNullOrEmpty(salesOrder.Information))
        {
            textItems.Add(new TextItem()
            {
                FontSize = EFontSize.Normal,
                TextAlignment = ETextAlignment.Left,
                Text = string.Format("CLIENT: {0}", salesOrder.Information)
            });
        }

        // The INSTRUCTIONS heading and the wrapped comment appear only when CustomerComment has
        // text, with one spacer item before them.
        if (!string.IsNullOrEmpty(salesOrder.CustomerComment))
        {
            textItems.Add(GetTextItemEmpty(compactMode));
            textItems.Add(new TextItem()
            {
                FontSize = EFontSize.Header2,
                 TextAlignment = ETextAlignment.Left,
                Text = string.Format("INSTRUCTIONS", salesOrder.Information)
            });
            
            
            string textItem = salesOrder.CustomerComment;
            if (!string.IsNullOrEmpty(textItem))
            {
                // The limit is counted in characters, as it is compared with line.Length below,
                // not in words.
                int wordsPerLine = compactMode ? 32 : 42;
                // Each '\n' starts a new paragraph that is wrapped on its own. An empty paragraph
                // yields one empty word, which leaves the builder empty, so blank lines in the
                // comment print nothing.
                string[] paragraphs = textItem.Split('\n');
                foreach (var paragraph in paragraphs)
                {
                    // Splitting on single spaces means repeated spaces become empty words, and
                    // each adds one separator.
                    string[] words = paragraph.Split(' ');
                    System.Text.StringBuilder line = new System.Text.StringBuilder();
                    foreach (string word in words)
                    {
                        // The +1 counts the space that would join the word to the line. For
                        // example, with limit 32, a line of 28 characters and a 4-character word
                        // gives 33 > 32, so the line is flushed. A single word longer than the
                        // limit is never split; it starts its own line and overflows it.
                        if (word.Length + line.Length + 1 > wordsPerLine)
                        {
                            textItems.Add(new TextItem()
                            {
                                FontSize = EFontSize.Normal,
                                TextAlignment = ETextAlignment.Left,
                                Text = line.ToString()
                            });
                            // After flushing, the word that did not fit starts the next line.
                            line.Clear();
                            line.Append(word);
                        }
                        else
                        {
                            // No leading space is added to the first word of a line.
                            if (line.Length > 0)
                                line.Append(" ");
                            line.Append(word);
                        }
                    }

                    // Flushes the last partial line of the paragraph, which the loop leaves
                    // unprinted, and clears it before the next paragraph.
                    if (line.Length > 0)
                    {
                        textItems.Add(new TextItem()
                        {
                            FontSize = EFontSize.Normal,
                            TextAlignment = ETextAlignment.Left,
                            Text = line.ToString()
                        });
                        line.Clear();
                    }
                }
                
            }
        }

        return textItems;
    }
}
