/*
 * Decides whether an API request targets one of a fixed set of read routes. The request URL and
 * every listed route go through the same normalization: the query string is dropped and trailing
 * slashes are trimmed. The result is then looked up in a case-insensitive set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Api.Universal
{
    public static class ApiBackupReads
    {
        /// <summary>
        /// Entries are normalized when the set is built, so "/FiscalArchive/GetPeriodGrandTotals/"
        /// is stored without its slash. OrdinalIgnoreCase means "/stat/statdata" matches
        /// "/Stat/StatData".
        /// </summary>
        static readonly HashSet<string> S_Routes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            Normalize("/Stat/StatData"),
            Normalize("/Stat/MonthSummaries"),
            Normalize("/Stat/MonthSummaryLines"),
            Normalize("/RealTimeData/RealTimeData"),
            Normalize("/Export/ExportLineData"),
            Normalize("/GroupData/GetGroupData"),
            Normalize("/FiscalArchive/GetPeriodGrandTotals/"),
            Normalize("/ZReport/CashDrawerReports"),
            Normalize("/ZReport/Sections"),
            Normalize("/ZReport/ExportPdf"),
            Normalize("/SalesData/Current"),
            Normalize("/SalesData/CashInPerUser"),
            Normalize("/SalesOrder/ClosedSalesOrders"),
            Normalize("/SalesOrder/ArchivedSalesOrders"),
            Normalize("/SalesOrder/SalesOrderObjectData"),
            Normalize("/PosMachine/PosMachines"),
            Normalize("/User/Users"),
            Normalize("/SystemConfigurationState/BusinessEntitySystemConfigurationState"),
            Normalize("/BusinessEntity/CurrentBusinessEntityHeader")
        };

        /// <summary>
        /// A null request returns false. For example, "/Stat/StatData/?from=1" normalizes to
        /// "/Stat/StatData" and is found.
        /// </summary>
        public static bool IsRead(ApiRequest request)
        {
            return request != null && S_Routes.Contains(Normalize(request.Url));
        }

        /// <summary>
        /// A null route becomes empty. Only the text before the first '?' is kept, and every
        /// trailing '/' is removed, so "/" becomes "" and "/a//" becomes "/a".
        /// </summary>
        static string Normalize(string route)
        {
            return (route ?? String.Empty).Split('?')[0].TrimEnd('/');
        }
    }
}
