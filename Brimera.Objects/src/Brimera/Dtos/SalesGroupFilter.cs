/*
 * Plain filter object with no data contract attributes. It holds an optional date range, grouping
 * and time criteria strings, and selected values for nine dimensions such as product category,
 * area, user login and POS machine. Every property is null on a new instance.
 */
using System;

namespace Brimera.Dtos
{
    public class SalesGroupFilter
    {
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }

        public string GroupingCriteria { get; set; }
        public string TimeCriteria { get; set; }

        public string SelectedProductCategory { get; set; }
        public string SelectedProductSubCategory { get; set; }
        public string SelectedProductFamily { get; set; }
        public string SelectedArea { get; set; }
        public string SelectedUserLogin { get; set; }
        public string SelectedSalesChannel { get; set; }
        public string SelectedPosMachine { get; set; }
        public string SelectedSalesTypeName { get; set; }
        public string SelectedProductName { get; set; }
    }
}
