/*
 * Turns one planified sales order document into a preparation holder that contains a single
 * preparation order, whose details are split into levels.
 * ConvertToOrderPreparationSalesOrderHolder fills the holder first. GetOrderPreparationSalesOrder
 * then creates an order that links back to that holder. BuildOrderPreparationSalesOrderLevels
 * reads the filter through that link. Holder, order and levels reference each other both ways, so
 * each new level can reach its order and, through it, the holder.
 */
using Brimera.ApplicationObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Services
{
    public static class OrderPreparationSalesOrderHolderService
    {
        public static OrderPreparationSalesOrderHolder ConvertToOrderPreparationSalesOrderHolder(PlanifiedSalesOrderDocument planifiedSalesOrderDocument, PreparationPrinterOrderScreenOptions options, string productNameFilter = null)
        {
            OrderPreparationSalesOrderHolder orderPreparationSalesOrderHolder = new OrderPreparationSalesOrderHolder();
            // Tag keeps the source document itself, while only its SalesOrder and UserStore are
            // copied into typed properties.
            orderPreparationSalesOrderHolder.Tag = planifiedSalesOrderDocument;
            // These properties must be set before the order is built below.
            // GetOrderPreparationSalesOrder takes its SalesOrder from RootSalesOrder, and the
            // level builder reads ProductNameFilter from the holder, so moving these lines after
            // the Add would leave those values unset.
            orderPreparationSalesOrderHolder.ProductNameFilter = productNameFilter;
            orderPreparationSalesOrderHolder.RootSalesOrder = planifiedSalesOrderDocument.SalesOrder;
            orderPreparationSalesOrderHolder.UserStore = planifiedSalesOrderDocument.UserStore;


            // Exactly one preparation order is added per call.
            orderPreparationSalesOrderHolder.OrderPreparationSalesOrders
                .Add(GetOrderPreparationSalesOrder(planifiedSalesOrderDocument, orderPreparationSalesOrderHolder, options));

            return orderPreparationSalesOrderHolder;
        }

        /// <summary>
        /// Builds an OrderPreparationSalesOrder containing its OrderPreparationSalesOrderLevel edit levels.
        /// </summary>
        private static OrderPreparationSalesOrder GetOrderPreparationSalesOrder(
            PlanifiedSalesOrderDocument planifiedSalesOrderDocument,
            OrderPreparationSalesOrderHolder holder,
            PreparationPrinterOrderScreenOptions options)
        {
            OrderPreparationSalesOrder orderPreparationSalesOrder = new OrderPreparationSalesOrder();
            orderPreparationSalesOrder.Options = options;
            // The order takes the holder's root sales order rather than reading it from the
            // document again.
            orderPreparationSalesOrder.SalesOrder = holder.RootSalesOrder;
            orderPreparationSalesOrder.OrderPreparationSalesOrderHolder = holder;
            // The modification date is stamped in local time, not UTC, at the moment the order is
            // built.
            orderPreparationSalesOrder.xModifiedDate = DateTime.Now;

            // Levels are built only after the holder link is set, because the builder reaches the
            // product filter through OrderPreparationSalesOrderHolder.
            BuildOrderPreparationSalesOrderLevels(planifiedSalesOrderDocument, orderPreparationSalesOrder);

            return orderPreparationSalesOrder;
        }

        /// <summary>
        /// Groups the SalesOrderDetails by their Level value and creates an OrderPreparationSalesOrderLevel for each group.
        /// When a ProductNameFilter is set on the holder, only matching SalesOrderDetails (comparison on Name) are kept.
        /// </summary>
        private static void BuildOrderPreparationSalesOrderLevels(
            PlanifiedSalesOrderDocument planifiedSalesOrderDocument,
            OrderPreparationSalesOrder orderPreparationSalesOrder)
        {
            string productNameFilter = orderPreparationSalesOrder.OrderPreparationSalesOrderHolder.ProductNameFilter;

            // A null or empty filter keeps every detail; otherwise Name must equal the filter
            // exactly, case-sensitive. Groups come out in ascending Level order. For example,
            // details at levels 2, 0, 2 give group 0 with one detail, then group 2 with two
            // details.
            IEnumerable<IGrouping<int, SalesOrderDetail>> groupedByLevel = planifiedSalesOrderDocument.SalesOrderDetails
                .Where(it => string.IsNullOrEmpty(productNameFilter) || it.Name == productNameFilter)
                .GroupBy(it => it.Level)
                .OrderBy(it => it.Key);

            foreach (IGrouping<int, SalesOrderDetail> group in groupedByLevel)
            {
                // GroupBy yields each key once, so within one call a level is created at most
                // once. The lookup reuses a level only if the order's list already held one with
                // that number.
                OrderPreparationSalesOrderLevel orderPreparationSalesOrderLevel = orderPreparationSalesOrder.OrderPreparationSalesOrderLevels
                    .Where(it => it.Level == group.Key)
                    .FirstOrDefault();

                if (orderPreparationSalesOrderLevel == null)
                {
                    orderPreparationSalesOrderLevel = new OrderPreparationSalesOrderLevel();
                    // The level date falls back to CreateDate when CurrentDate is null.
                    orderPreparationSalesOrderLevel.OrderDate = planifiedSalesOrderDocument.SalesOrder.CurrentDate ?? planifiedSalesOrderDocument.SalesOrder.CreateDate;
                    orderPreparationSalesOrderLevel.Level = group.Key;
                    orderPreparationSalesOrderLevel.OrderPreparationSalesOrder = orderPreparationSalesOrder;
                    // The Contains check keeps the document id from being listed twice on the
                    // level.
                    if (!orderPreparationSalesOrderLevel.OrderPreparationPrinterDocumentIds.Contains(planifiedSalesOrderDocument.DocumentId))
                    {
                        orderPreparationSalesOrderLevel.OrderPreparationPrinterDocumentIds.Add(planifiedSalesOrderDocument.DocumentId);
                    }
                    orderPreparationSalesOrder.OrderPreparationSalesOrderLevels.Add(orderPreparationSalesOrderLevel);
                }

                List<SalesOrderDetail> detailsInLevel = group.ToList();
                // Details are appended for both new and reused levels, in the same relative order
                // they had in SalesOrderDetails.
                OrderPreparationPrinterDocumentResult.AddSalesOrderDetailsInLevel(orderPreparationSalesOrderLevel, detailsInLevel);
            }
        }
    }
}
