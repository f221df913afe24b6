/*
 * Search criteria for suppliers: free-text keywords plus an optional product Guid.
 */
using System;

namespace Brimera.Objects
{
    public class SupplierFilters
    {
        public string Keywords { get; set; }
        public Guid? ProductId { get; set; }
    }
}
