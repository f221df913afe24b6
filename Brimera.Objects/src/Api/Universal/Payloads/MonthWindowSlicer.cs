/*
 * Turns monthly summaries, each stored under Key and holding its series indexed by day of month,
 * into one WindowSummary per requested date window. The filter overload walks filter.Windows in
 * order and calls the window overload for each one. The window overload steps through every
 * calendar day of the window, looks up that day's month and adds its values into local totals.
 * Optional series go through the Add helpers, which report false when a series is missing on a day
 * with sales; the matching flag then clears and that output becomes null rather than a partial
 * sum. After the loop the totals are copied into the result, and named lists are ordered by
 * descending Ttc through Rank.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Brimera.Objects.Api.Universal.Payloads
{
   /// <summary>
   /// Slices the monthly summaries into the date windows
   /// named by 'filter.Windows'.<br/>
   /// Each monthly summary carries its series day by day,
   /// indexed by the day of the month.<br/>
   /// Ht arrays might be null: the corresponding
   /// totals then become null while the
   /// shape stays the same
   /// </summary>
   public static class MonthWindowSlicer
   {
      /// <summary>
      /// Formats the day as a four-digit year, a dash and a two-digit month using the invariant
      /// culture, so the key never depends on the current culture. The months dictionary must use
      /// exactly these keys, or every day of that month reads as missing.
      /// </summary>
      public static string Key(DateTime day) =>
         day.ToString("yyyy-MM", CultureInfo.InvariantCulture);

      /// <summary>
      /// The full answer: every asked window, one summary
      /// each, in the order of the filter.
      /// </summary>
      public static MonthSummariesResult Slice(MonthSummariesFilter filter,
         IReadOnlyDictionary<string, MonthSummary> months)
      {
         // Each window is sliced independently against the same months dictionary, so
         // result.Windows matches filter.Windows in count and order. An empty Windows list gives
         // an empty result.
         MonthSummariesResult result = new MonthSummariesResult();
         foreach (DateWindow range in filter.Windows)
            result.Windows.Add(Slice(range, months, filter));
         return result;
      }

      /// <summary>
      /// Sums every day the window covers; a day whose month is
      /// missing counts as zero. On the board, the daily series and
      /// the weekday-hour grid are only kept for detail or grid
      /// windows
      /// </summary>
      public static WindowSummary Slice(DateWindow window,
         IReadOnlyDictionary<string, MonthSummary> months,
         MonthSummariesFilter filter)
      {
         // Date drops the time of day on both ends, so the loop below covers whole days from begin
         // to end inclusive. If end is before begin, the loop never runs and every total keeps its
         // starting value.
         DateTime begin = window.BeginDate.Date;
         DateTime end = window.EndDate.Date;
         WindowSummary result = new WindowSummary
         {
            BeginDate = begin,
            EndDate = end
         };
         bool board = filter.WithBoard;
         // On the board, the day series needs Detail and the grid needs Detail or Grid; off the
         // board, WithDays and WithHours alone decide. Example: a board filter with WithDays and
         // WithHours, and a window with only Grid set, gives fullDays false and gridWanted true.
         bool fullDays = filter.WithDays && (!board || window.Detail);
         bool gridWanted = filter.WithHours && (!board ||
            window.Detail || window.Grid);

         decimal discountHt = 0;
         // When WithOffered is false, both offered totals start null and no later step can make
         // them non-null.
         decimal? offeredHt = filter.WithOffered ? 0 : null;
         decimal? offered = filter.WithOffered ? 0 : null;
         // Hour arrays are indexed by hour, 0 to 23. Grid rows are indexed by weekday with Monday
         // as 0, each row holding 24 hours, and the weekday arrays use the same Monday-first
         // order.
         decimal[] hoursTtc = new decimal[24];
         int[] hoursCount = new int[24];
         decimal[] hoursHt = new decimal[24];
         int[][] gridCount = Grid<int>();
         decimal[][] gridTtc = Grid<decimal>();
         decimal[][] gridHt = Grid<decimal>();
         int[] weekdayOpen = new int[7];
         decimal[] weekdayTtc = new decimal[7];
         decimal[] weekdayHt = new decimal[7];
         int[] weekdayTickets = new int[7];
         Dictionary<string, ProductSummary> products =
            new Dictionary<string, ProductSummary>();
         Dictionary<string, NamedSummary> users =
            new Dictionary<string, NamedSummary>();
         Dictionary<string, NamedSummary> payments =
            new Dictionary<string, NamedSummary>();
         Dictionary<string, NamedSummary> salesTypes =
            new Dictionary<string, NamedSummary>();
         SortedDictionary<decimal, VatRateSummary> rates =
            new SortedDictionary<decimal, VatRateSummary>();
         LostSummary losts = new LostSummary();
         IssueSummary issues = new IssueSummary();

         decimal loyalty = 0, tips = 0, negatives = 0,
            giftCardSold = 0, cashGap = 0,
            eveningTtc = 0, eveningHt = 0;
         int tables = 0, tableGuests = 0, visits = 0,
            cashGapZ = 0, eveningTickets = 0, eveningGuests = 0,
            ticketsTimed = 0, tablesTimed = 0;
         long ticketSeconds = 0, tableSeconds = 0;
         // Each flag turns false once a day with sales comes from a
         // month lacking the series; the matching totals then
         // stay null
         bool discountHtOk = true, tablesOk = true,
            visitsOk = true, withHoursOk = true, loyaltyOk = true,
            tipsOk = true, negativesOk = true, vatOk = true,
            lossesOk = true, issuesOk = true, eveningOk = true,
            usersOk = true, paymentsOk = true, gapsOk = true;
         // These are filled only on the board; off the board they stay empty and are never copied
         // to the result.
         Dictionary<string, NamedSummary> creators =
            new Dictionary<string, NamedSummary>();
         Dictionary<string, NamedSummary> channels =
            new Dictionary<string, NamedSummary>();
         List<CashGapSummary> gaps = new List<CashGapSummary>();

         for (DateTime day = begin; day <= end; day = day.AddDays(1))
         {
            // A missing month leaves month null. The day then adds nothing to any total, but still
            // yields a zeroed DaySummary when fullDays is set.
            months.TryGetValue(Key(day), out MonthSummary month);
            // This is the zero-based day index into every series; for example, the 31st reads
            // index 30. Each series therefore needs an entry for every day of its month.
            int d = day.Day - 1;
            if (month != null)
            {
               result.Total.Ttc += month.Days.Ttc[d];
               result.Total.Ht += month.Days.Ht[d];
               result.Total.Vat += month.Days.Vat[d];
               result.Total.Tickets += month.Days.Tickets[d];
               result.Total.Guests += month.Days.Guests[d];
               result.Total.Discount += month.Days.Discount[d];
               // Once either side is null, offered stays null for the rest of the window whether
               // or not the day had sales, unlike offeredHt below.
               offered = offered == null || month.Days.Offered == null
                  ? null : offered.Value + month.Days.Offered[d];
               if (month.Days.Tickets[d] > 0)
               {
                  // Maps DayOfWeek, where Sunday is 0, to a Monday-first index: Monday (1) becomes
                  // 0 and Sunday (0) becomes 6. Only days with tickets count as open days.
                  int weekday = ((int)day.DayOfWeek + 6) % 7;
                  weekdayOpen[weekday]++;
                  weekdayTtc[weekday] += month.Days.Ttc[d];
                  weekdayHt[weekday] += month.Days.Ht[d];
                  weekdayTickets[weekday] += month.Days.Tickets[d];
               }
            }
            if (fullDays)
            {
               DaySummary picked = new DaySummary { Date = day };
               if (month != null)
               {
                  picked.Ttc = month.Days.Ttc[d];
                  picked.Ht = month.Days.Ht[d];
                  picked.Vat = month.Days.Vat[d];
                  picked.Tickets = month.Days.Tickets[d];
                  picked.Guests = month.Days.Guests[d];
                  picked.Discount = month.Days.Discount[d];
               }
               result.Days.Add(picked);
            }
            if (month != null)
            {
               // A day with neither tickets nor amount counts as unsold, so a series missing on
               // that day does not make the matching total unknown.
               bool sold = month.Days.Tickets[d] != 0
                  || month.Days.Ttc[d] != 0;
               MonthDaySeries days = month.Days;
               // Each helper call comes before its flag in the && so that it always runs. The flag
               // only records whether some sold day lacked the series.
               discountHtOk = Add(ref discountHt, days.DiscountHt,
                  d, sold) && discountHtOk;
               // A missing series leaves offeredHt unchanged on an unsold day but turns it null on
               // a sold one. Null then holds for the rest of the window.
               offeredHt = offeredHt == null || days.OfferedHt == null
                  ? (sold ? null : offeredHt)
                  : offeredHt.Value + days.OfferedHt[d];
               // If the Tables series is missing, short-circuiting skips TableGuests for that day.
               // Both outputs become null anyway, since they share tablesOk.
               tablesOk = Add(ref tables, days.Tables, d, sold)
                  && Add(ref tableGuests, days.TableGuests, d, sold)
                  && tablesOk;
               visitsOk = Add(ref visits, days.Visits, d, sold) && visitsOk;
               loyaltyOk = Add(ref loyalty, days.OnAccount, d, sold)
                  && loyaltyOk;
               tipsOk = Add(ref tips, days.Tips, d, sold) && tipsOk;
               // NegativeTotal comes from the issue series, so a month without Issues counts as
               // missing for this total as well.
               negativesOk = Add(ref negatives,
                  month.Issues?.NegativeTotal, d, sold) && negativesOk;
               vatOk = AddVat(rates, month.VatRates, d, sold) && vatOk;
               lossesOk = AddLosts(losts, month.Losts, d, sold) && lossesOk;
               issuesOk = AddIssues(issues, month.Issues, d, sold)
                  && issuesOk;
               // Eleven series share one flag. If any of them is missing on a sold day, the rest
               // of this chain is skipped for that day and none of the eleven totals is written to
               // the result.
               eveningOk = Add(ref eveningTtc, days.EveningTtc, d, sold)
                  && Add(ref eveningHt, days.EveningHt, d, sold)
                  && Add(ref eveningTickets, days.EveningTickets, d, sold)
                  && Add(ref eveningGuests, days.EveningGuests, d, sold)
                  && Add(ref ticketSeconds, days.TicketSeconds, d, sold)
                  && Add(ref ticketsTimed, days.TicketsTimed, d, sold)
                  && Add(ref tableSeconds, days.TableSeconds, d, sold)
                  && Add(ref tablesTimed, days.TablesTimed, d, sold)
                  && Add(ref giftCardSold, days.GiftCardSold, d, sold)
                  && Add(ref cashGap, days.CashGap, d, sold)
                  && Add(ref cashGapZ, days.CashGapZ, d, sold)
                  && eveningOk;
               if (board)
               {
                  // A month without creator, channel or gap rows leaves
                  // those lists unknown as soon as one of its days had sales
                  usersOk = AccumulateKnown(creators, month.Creators,
                     d, sold) && usersOk;
                  paymentsOk = AccumulateKnown(channels, month.Channels,
                     d, sold) && paymentsOk;
                  // Gap rows carry a one-based day, which is matched against d + 1, and each
                  // copied gap takes the actual calendar date of the loop day.
                  if (month.Gaps != null)
                     gaps.AddRange(month.Gaps.Where(g => g.Day == d + 1)
                        .Select(g => new CashGapSummary
                        {
                           Report = g.Report,
                           Date = day,
                           Type = g.Type,
                           Gap = g.Gap
                        }));
                  else
                     gapsOk = !sold && gapsOk;
               }
               // The Ttc and Count hour series are read for every present month, indexed hour
               // first and then day; only Ht may be missing. A missing Ht on a sold day nulls the
               // Ht of every hour and of the grid. The grid is summed even when gridWanted is
               // false, and is then left out of the result.
               if (filter.WithHours)
               {
                  int weekday = ((int)day.DayOfWeek + 6) % 7;
                  bool known = month.Hours.Ht != null;
                  withHoursOk = withHoursOk && (known || !sold);
                  for (int h = 0; h < 24; h++)
                  {
                     hoursTtc[h] += month.Hours.Ttc[h][d];
                     hoursCount[h] += month.Hours.Count[h][d];
                     gridTtc[weekday][h] += month.Hours.Ttc[h][d];
                     gridCount[weekday][h] += month.Hours.Count[h][d];
                     if (known)
                     {
                        hoursHt[h] += month.Hours.Ht[h][d];
                        gridHt[weekday][h] += month.Hours.Ht[h][d];
                     }
                  }
               }
               if (filter.WithProducts)
               {
                  foreach (MonthProductRow row in month.Products)
                  {
                     // A row with nothing on this day is skipped, so a product with no activity
                     // anywhere in the window never gets an entry.
                     if (row.Ttc[d] == 0 && row.Qty[d] == 0
                        && row.Discount[d] == 0 && (row.Ht == null
                           || row.Ht[d] == 0))
                        continue;
                     // On the board the category is part of the key:
                     // the same code and label in two categories
                     // stay apart
                     string key = board
                        ? ProductSummary.KeyOf(row.Code, row.Label)
                           + "\u001F" + row.Category
                        : ProductSummary.KeyOf(row.Code, row.Label);
                     if (!products.TryGetValue(key, out ProductSummary product))
                     {
                        // On the board, only code, label and category are kept and Board is set;
                        // otherwise family, category and sub-category are copied. Ht starts at
                        // zero in both cases.
                        product = new ProductSummary();
                        {
                           product.Code = row.Code;
                           product.Label = row.Label;
                           if (!board)
                           {
                              product.Family = row.Family;
                              product.Category = row.Category;
                              product.SubCategory = row.SubCategory;
                              product.Ht = 0;
                           }
                           else
                           {
                              product.Category = row.Category;
                              product.Ht = 0;
                              product.Board = true;
                           }
                        }
                        products[key] = product;
                     }
                     product.Qty += row.Qty[d];
                     product.Ttc += row.Ttc[d];
                     // Discount is summed only off the board. Ht uses lifted nullable addition:
                     // once a contributing row lacks Ht, the product's Ht becomes null and stays
                     // null.
                     if (!board)
                        product.Discount += row.Discount[d];
                     product.Ht = row.Ht == null ? null
                        : product.Ht + row.Ht[d];
                     // Outside the board, the last non-empty category
                     // seen wins
                     if (!board && !string.IsNullOrEmpty(row.Category))
                     {
                        product.Category = row.Category;
                        product.SubCategory = row.SubCategory;
                     }
                  }
               }
               // Users and sales types keep Ht, while payments always leave it null.
               if (filter.WithUsers)
                  Accumulate(users, month.Users, d, true);
               if (filter.WithPayments)
                  Accumulate(payments, month.Payments, d, false);
               if (filter.WithSalesTypes)
                  Accumulate(salesTypes, month.SalesTypes, d, true);
            }
         }

         // Each total is written only when its flag held on every day; otherwise it is set to null
         // rather than to a partial sum.
         result.Total.Offered = offered;
         result.Total.OfferedHt = offeredHt;
         result.Total.DiscountHt = discountHtOk ? discountHt : null;
         result.Total.Tables = tablesOk ? tables : null;
         result.Total.TableGuests = tablesOk ? tableGuests : null;
         result.Total.Visits = visitsOk ? visits : null;
         result.Total.OnAccount = loyaltyOk ? loyalty : null;
         result.VatRates = vatOk ? rates.Values.ToList() : null;
         result.Losts = lossesOk ? losts : null;
         result.Total.Tips = tipsOk ? tips : null;
         // NegativeTotal is set only when the issue block is known, and it can still be null on
         // its own when its series was missing on a sold day.
         if (issuesOk) issues.NegativeTotal = negativesOk ? negatives : null;
         result.Issues = issuesOk ? issues : null;
         // When eveningOk is false, these eleven totals are not assigned and keep whatever value a
         // new WindowSummary gives them.
         if (eveningOk)
         {
            result.Total.EveningTtc = eveningTtc;
            result.Total.EveningHt = eveningHt;
            result.Total.EveningTickets = eveningTickets;
            result.Total.EveningGuests = eveningGuests;
            result.Total.TicketSeconds = ticketSeconds;
            result.Total.TicketsTimed = ticketsTimed;
            result.Total.TableSeconds = tableSeconds;
            result.Total.TablesTimed = tablesTimed;
            result.Total.GiftCardSold = giftCardSold;
            result.Total.CashGap = cashGap;
            result.Total.CashGapZ = cashGapZ;
         }
         if (board)
         {
            result.Creators = usersOk ? Rank(creators.Values
               .OrderByDescending(p => p.Ttc), 0) : null;
            result.Channels = paymentsOk ? Rank(channels.Values
               .OrderByDescending(p => p.Ttc), 0) : null;
            // Gaps are listed newest date first, then by report and type in ordinal order, so ties
            // sort the same way under any culture.
            result.Gaps = gapsOk ? gaps.OrderByDescending(g => g.Date)
               .ThenBy(g => g.Report, StringComparer.Ordinal)
               .ThenBy(g => g.Type, StringComparer.Ordinal)
               .ToList() : null;
         }
         if (filter.WithHours)
         {
            // There are always 24 entries, with hours that had no sales included as zeroes.
            for (int h = 0; h < 24; h++)
               result.Hours.Add(new HourSummary
               {
                  Hour = h,
                  Ttc = hoursTtc[h],
                  Count = hoursCount[h],
                  Ht = withHoursOk ? hoursHt[h] : null
               });
         }
         // The grid holds weekday-by-hour counts and amounts. Its Ht is null under the same rule
         // as the hourly Ht.
         if (gridWanted)
         {
            result.WeekHours = new WeekHourSummary
            {
               Count = gridCount,
               Ttc = gridTtc,
               Ht = withHoursOk ? gridHt : null
            };
         }
         if (board)
         {
            // One entry per weekday, Monday first, zeroes for
            // weekdays without sales
            result.Weekdays = Enumerable.Range(0, 7).Select(i =>
               new WeekdaySummary
               {
                  OpenDays = weekdayOpen[i],
                  Ttc = weekdayTtc[i],
                  Ht = weekdayHt[i],
                  Tickets = weekdayTickets[i]
               }).ToList();
            // The total number of open days counts the days, within present months, that had at
            // least one ticket.
            result.Total.OpenDays = weekdayOpen.Sum();
         }
         // Products are cut to the first TopProducts items by descending Ttc when that value is
         // above zero; every other list keeps all of its entries.
         result.Products = Rank(products.Values.OrderByDescending(p => p.Ttc),
            filter.TopProducts);
         result.Users = Rank(users.Values.OrderByDescending(p => p.Ttc), 0);
         result.Payments = Rank(payments.Values.OrderByDescending(p => p.Ttc), 0);
         result.SalesTypes = Rank(salesTypes.Values.OrderByDescending(
            p => p.Ttc), 0);
         return result;
      }

      /// <summary>
      /// Builds a 7 by 24 jagged array of default values, with one row per weekday in Monday-first
      /// order.
      /// </summary>
      private static T[][] Grid<T>()
      {
         T[][] grid = new T[7][];
         for (int weekday = 0; weekday < 7; weekday++)
            grid[weekday] = new T[24];
         return grid;
      }

      // Adds one day of a series; a missing series is only
      // acceptable on a day without sales
      private static bool Add(ref decimal total, decimal[] series, int day,
         bool sold)
      {
         // For a null series, this returns true without adding on an unsold day and false on a
         // sold day, which the caller turns into a null total. Otherwise it adds the day's value
         // and returns true.
         if (series == null) return !sold;
         total += series[day];
         return true;
      }

      private static bool Add(ref int total, int[] series, int day, bool sold)
      {
         // Follows the same rule as the decimal overload, for int series.
         if (series == null) return !sold;
         total += series[day];
         return true;
      }

      private static bool Add(ref long total, long[] series, int day, bool sold)
      {
         // Follows the same rule as the decimal overload, for long series.
         if (series == null) return !sold;
         total += series[day];
         return true;
      }

      private static bool AccumulateKnown(Dictionary<string, NamedSummary> totals,
         List<MonthNamedRow> rows, int day, bool sold)
      {
         // A null row list follows the Add rule; present rows are added with Ht kept.
         if (rows == null) return !sold;
         Accumulate(totals, rows, day, true);
         return true;
      }

      private static bool AddVat(SortedDictionary<decimal, VatRateSummary> totals,
         List<MonthVatRow> rows, int day, bool sold)
      {
         // A rate with nothing on this day is skipped, so a rate appears only if it had some
         // amount in the window. The sorted dictionary returns rates in ascending order.
         if (rows == null) return !sold;
         foreach (MonthVatRow row in rows)
         {
            if (row.Ht[day] == 0 && row.Vat[day] == 0)
               continue;
            if (!totals.TryGetValue(row.Rate, out VatRateSummary rate))
               totals[row.Rate] = rate = new VatRateSummary { Rate = row.Rate };
            rate.Ht += row.Ht[day];
            rate.Vat += row.Vat[day];
         }
         return true;
      }

      private static bool AddLosts(LostSummary total, MonthLostSeries series,
         int day, bool sold)
      {
         // Follows the Add rule; a present series has all five of its arrays read at the same day
         // index.
         if (series == null) return !sold;
         total.Ttc += series.Ttc[day];
         total.Ht += series.Ht[day];
         total.Qty += series.Qty[day];
         total.Lines += series.Lines[day];
         total.Tickets += series.Tickets[day];
         return true;
      }

      private static bool AddIssues(IssueSummary total, MonthIssueSeries series,
         int day, bool sold)
      {
         // Follows the Add rule for the six issue counters; NegativeTotal is summed separately
         // through Add.
         if (series == null) return !sold;
         total.Cancelled += series.Cancelled[day];
         total.Abandoned += series.Abandoned[day];
         total.Negative += series.Negative[day];
         total.ManualDrawer += series.ManualDrawer[day];
         total.Duplicata += series.Duplicata[day];
         total.LineCancelled += series.LineCancelled[day];
         return true;
      }

      private static void Accumulate(Dictionary<string, NamedSummary> totals,
         List<MonthNamedRow> rows, int day, bool withHt)
      {
         // A name with neither amount nor count on this day is skipped. Ht starts at zero only
         // when withHt is set, and becomes null for good once a row without Ht contributes.
         foreach (MonthNamedRow row in rows)
         {
            if (row.Ttc[day] == 0 && row.Count[day] == 0)
               continue;
            if (!totals.TryGetValue(row.Name, out NamedSummary total))
               totals[row.Name] = total = new NamedSummary
               {
                  Name = row.Name,
                  Ht = withHt ? 0 : null
               };
            total.Ttc += row.Ttc[day];
            total.Count += row.Count[day];
            total.Ht = withHt && row.Ht != null
               ? total.Ht + row.Ht[day] : null;
         }
      }

      /// <summary>
      /// A top of zero or less keeps every item; otherwise only the first top items of the given
      /// order are kept.
      /// </summary>
      private static List<T> Rank<T>(IEnumerable<T> ordered, int top) =>
         (top > 0 ? ordered.Take(top) : ordered).ToList();
   }
}
