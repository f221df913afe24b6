/*
 * Brand record with an id, a name and a sequence of store identifiers.
 */
using System.Collections.Generic;

namespace Brimera.Objects.api.DTO
{
    public class MenuManagerBrand
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public IEnumerable<string> Stores { get; set; }
    }
}
